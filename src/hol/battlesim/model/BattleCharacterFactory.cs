/*
 * Builds battle characters from hero configs, attaches their animation data and registers them
 * with a battle model, reporting completion through callbacks. A character is made by
 * CreateBattleCharacter and Configure, added to the model, given animation data from the shared
 * AnimationDataModel.Instance (JSON is read only for names not yet held there), then handed to
 * CreateGameObjectAndAddToScene. The virtual members are hooks for subclasses: the base versions
 * read JSON from disk, report scene creation as successful at once, or do nothing.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

using mastermind.core.util;
using mastermind.hol.gamedata.models.animation;

using UnityEngine;

using mastermind.hol.gamedata.models.config;

namespace mastermind.hol.battlesim.model
{
    public class BattleCharacterFactory : IBattleCharacterFactory
    {
        public BattleCharacterFactory()
        {
        }

        /// <summary>
        /// On a later wave, surviving player characters are reused rather than rebuilt. Only
        /// non-player heroes without spawn conditions are created here, and the callback fires once
        /// every created character has reached the scene, or at once when none is created.
        /// </summary>
        public void CreateCharactersAndAddToBattle(IBattleConfig battleConfig, IBattleModel battleModel, double now,
                                                   Action<List<IBattleCharacter>, bool> callback)
        {
            // Holds only characters built in this call; reused player characters are never added,
            // so the callback's list contains new characters only.
            List<IBattleCharacter> characters = new List<IBattleCharacter>();

            // An empty player list marks the first wave, when player heroes are built from config;
            // otherwise the existing ones are reset in place, dead ones included.
            if (battleModel.PlayerCharacters.Count == 0)
            {
                characters.AddRange(CharactersWithConfigs(battleConfig.GetPlayerHeroConfigs()));
            }
            else
            {
                battleModel.PlayerCharacters.ForEach(x =>
                {
                    if (!x.IsDead)
                    {
                        // Living characters return to their configured start position and face the
                        // origin before the new wave.
                        x.Position = x.BattleHeroConfig.Position;
                        x.RotateTowards(new MMVector3(0, 0, 0));   
                    }

                    // Stopping the running command and discarding the pending one keeps an action
                    // from the previous wave from carrying into this one.
                    if (x.CurrentCommand != null)
                    {
                        x.CurrentCommand.Stop();
                        x.CurrentCommand = null;
                    }
                    // The returned pending command is ignored, which only clears the slot; it is
                    // not stopped here.
                    battleModel.DequeueNextCharacterCommand(x);
                });
            }

            foreach (var heroConfig in battleConfig.GetNonPlayerHeroConfigs())
            {
                // A hero is deferred when its category has a non-empty SpawnPrereqs list or a
                // MinSpawnDelaySeconds above double.Epsilon; for example a delay of 0 spawns now,
                // 2.5 goes to the waiting list. A null category always spawns now.
                if ((heroConfig.BattleCategory != null) &&
                    ((heroConfig.BattleCategory.SpawnPrereqs != null &&
                      heroConfig.BattleCategory.SpawnPrereqs.Count > 0) ||
                     (heroConfig.BattleCategory.MinSpawnDelaySeconds > double.Epsilon)))
                {
                    battleModel.WaitingNonPlayerCharacters.Add(heroConfig);
                }
                else
                {
                    characters.Add(CharacterWithConfig(heroConfig));
                }
            }

            int count = 0;
            bool allSuccess = true;
            // With nothing created, the callback fires here with an empty list and true; the loop
            // below then does nothing.
            if (characters.Count == 0)
            {
                callback(characters, allSuccess);
            }
            foreach (IBattleCharacter character in characters)
            {
                // Adding before animation loading means battle IDs follow list order, whatever
                // order the loads finish in.
                battleModel.AddCharacterToBattle(character, now);
                LoadAnimationData(character, (loadedCharacter) =>
                {
                    CreateGameObjectAndAddToScene(loadedCharacter, ((x, success) =>
                    {
                        // Shared by every completion closure, so a single failed scene creation
                        // makes the final result false.
                        allSuccess = allSuccess && success;
                        x.RotateTowards(new MMVector3(0, 0, 0));
                        // Counts completions; the callback runs once, when the last character
                        // finishes.
                        if (++count == characters.Count)
                        {
                            callback(characters, allSuccess);
                        }
                    }));
                });
            }
        }

        public IBattleCharacter CreateCharacter(BattleHeroConfig battleHeroConfig, IBattleModel battleModel, double now,
                                                Action<IBattleCharacter> callback)
        {
            // The character is returned at once but joins the battle only inside the load
            // callback; with the base loader, which calls back synchronously, that happens before
            // this method returns.
            IBattleCharacter battleCharacter = CharacterWithConfig(battleHeroConfig);

            LoadAnimationData(battleCharacter, character =>
            {
                battleModel.AddCharacterToBattle(character, now);
                callback(character);
            });

            return battleCharacter;
        }

        /// <summary>
        /// The base version creates nothing and reports success immediately.
        /// </summary>
        public virtual void CreateGameObjectAndAddToScene(IBattleCharacter character,
                                                          Action<IBattleCharacter, bool> callback)
        {
            callback(character, true);
        }

        /// <summary>
        /// The base version does nothing and does not invoke the callback.
        /// </summary>
        public virtual void CreateCharacterGameObject(BattleHeroConfig battleHeroConfig, GameObject parent,
                                                      bool useCache,
                                                      Action<BattleHeroConfig, GameObject, bool> callback)
        {
        }

        private List<IBattleCharacter> CharactersWithConfigs(List<BattleHeroConfig> configs)
        {
            return configs.Select(x => CharacterWithConfig(x)).ToList();
        }

        public IBattleCharacter CharacterWithConfig(BattleHeroConfig battleHeroConfig)
        {
            // Going through the virtual CreateBattleCharacter lets a subclass supply its own
            // character type while still receiving the config here.
            IBattleCharacter battleCharacter = CreateBattleCharacter();
            battleCharacter.Configure(battleHeroConfig);
            return battleCharacter;
        }

        public void LoadAnimationData(IBattleCharacter battleCharacter, Action<IBattleCharacter> callback)
        {
            // Animation data is cached by character name, so the second hero with the same name
            // skips the JSON read.
            if (!AnimationDataModel.Instance.ContainsCharacter(battleCharacter.BattleHeroConfig.Character))
            {
                LoadAnimationJson(battleCharacter.BattleHeroConfig.Character, (json) =>
                    {
                        // Null or empty JSON, as from a failed read, leaves the model unchanged;
                        // the lookup and callback still run.
                        if (!String.IsNullOrEmpty(json))
                        {
                            AnimationDataModel.Instance.LoadJSONForCharacterName(json, battleCharacter.BattleHeroConfig.Character);
                        }

                        battleCharacter.Character = AnimationDataModel.Instance.CharacterByName(battleCharacter.BattleHeroConfig.Character);
                        callback(battleCharacter);
                    });
            }
            else
            {
                battleCharacter.Character = AnimationDataModel.Instance.CharacterByName(battleCharacter.BattleHeroConfig.Character);
                callback(battleCharacter);
            }
        }

        protected virtual void LoadAnimationJson(string characterName, Action<string> callback)
        {
            string serverBaseDir = PathUtil.BaseDirectoryNamed("holclient");
            // The character name fills three slots: a name n gives
            // .../bundles/hero/n/character/n/n_data.json under the "holclient" base directory.
            string animationDataPath = Path.GetFullPath(String.Format("{0}/hol/holunittests/resources/bundles/hero/{1}/character/{1}/{1}_data.json", serverBaseDir, characterName));

            string json = null;
            // IOException, which covers missing files and directories, leaves json null; any other
            // exception propagates out of this method.
            try
            {
                json = File.ReadAllText(animationDataPath);
			}
			catch(IOException)
			{
			}
            callback(json);
        }

        protected virtual IBattleCharacter CreateBattleCharacter()
        {
            return new BattleCharacter();
        }

        /// <summary>
        /// The base versions of the release and cache-clearing hooks below do nothing.
        /// </summary>
        public virtual void ReleaseCharacterGameObject(IBattleCharacter battleCharacter)
        {

        }

        public virtual void ReleaseCharacterGameObject(string cacheKey, GameObject heroGameObject)
        {

        }

        public virtual void ClearCharacterCache()
        {

        }
    }
}
