/*
 * Keeps animation data per character name, parsed from JSON on demand, and answers lookups for a
 * character's settings or for one of its clips through the shared Instance.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models.battle;

namespace mastermind.hol.gamedata.models.animation
{
    public class AnimationDataModel : IAnimationDataModel
    {
        public AnimationDataModel()
        {
            Characters = new Dictionary<string, AnimationData>();
        }

        private static IAnimationDataModel instance = new AnimationDataModel();

        public static IAnimationDataModel Instance
        {
            get { return instance; }
            set { instance = value; }
        }

        /// <summary>
        /// The JSON name lets the whole map be serialized with JSON.NET under NameToCharacter.
        /// </summary>
        [JsonProperty("NameToCharacter")]
        public Dictionary<string, AnimationData> Characters { get; set; }

        public bool ContainsCharacter(string characterName)
        {
            return Characters.ContainsKey(characterName);
        }

        public void LoadJSONForCharacterName(string source, string characterName)
        {
            // The first load for a name wins; later calls with the same name skip parsing
            // entirely.
            if (!Characters.ContainsKey(characterName))
            {
                var animData = JsonConvert.DeserializeObject<AnimationData>(source);
                Characters.Add(characterName, animData);
            }
        }

        public ICharacterAnimation CharacterAnimationForType(string characterName, string clipName)
        {
            ICharacterAnimation anim = null;
            AnimationData animData;
            // A null name, an unknown character or an unknown clip each end in an error log and a
            // null result, whereas CharacterByName below returns null without logging.
            if (characterName != null && clipName != null && Characters.TryGetValue(characterName, out animData))
            {
                anim = animData.GetCharacterAnim(clipName);
            }

            if (anim == null)
            {
                Logger.Error("{0} failed to get ICharacterAnimation for {1} : {2}", this, characterName, clipName);
            }

            return anim;
        }

        public ICharacter CharacterByName(string name)
        {
            AnimationData animData;
            if (name != null && Characters.TryGetValue(name, out animData))
            {
                return animData.Character;
            }

            return null;
        }
    }
}
