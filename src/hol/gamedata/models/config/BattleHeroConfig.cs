/*
 * Describes one combatant in a battle, either a player hero or a monster, as set up by the static
 * factory methods from the local player's data, a match opponent's data or a dungeon battle
 * monster. Type decides how TypeId is read, and most look and stat values are fetched from static
 * data by that pair. The character, scale, cache key, affix list and skill list are worked out on
 * first read and then kept. Type and TypeId must therefore be set before any of them is read. The
 * affix list joins base static affixes, unlocked equipment affixes, item affixes, extra affixes
 * and VIP affixes, and marks each one persistent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Plugins.privevel.gamedata.models.guild;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.animation;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.config;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.player;
using UnityEngine;

namespace mastermind.hol.gamedata.models.config {
    public class BattleHeroConfig {
        public override string ToString() {
            return string.Format ("BattleHeroConfig({0} IsPlayer:{1}, IsSelected:{2}, Position:{3}, TypeId:{4})", DisplayName, IsPlayer, IsSelected, Position, TypeId);
        }

        /// <summary>
        /// Built once on first read and kept. The parts are the character, the texture, then the
        /// static ids of the first armor, weapon, helm and accessory, with "0" for an empty slot,
        /// joined with "_". For example, character "c" with no texture and only armor 12 gives
        /// "c_12_0_0_0". With Equipment null, only the character and texture parts are used.
        /// </summary>
        private string _cacheKey;
        public string CacheKey {
            get {
                if (_cacheKey == null) {
                    var cacheParts = new List<string>();
                    if (Character != null) cacheParts.Add(Character);
                    if (Texture != null) cacheParts.Add(Texture);
                    if (Equipment != null) {
                        var armor = Equipment.FirstOrDefault(x => x.StaticEquipment.Slot.Type == SlotType.Armor);
                        cacheParts.Add(armor == null ? "0" : armor.StaticId.ToString());
                        var weapon = Equipment.FirstOrDefault(x => x.StaticEquipment.Slot.Type == SlotType.Weapon);
                        cacheParts.Add(weapon == null ? "0" : weapon.StaticId.ToString());
                        var helm = Equipment.FirstOrDefault(x => x.StaticEquipment.Slot.Type == SlotType.Helm);
                        cacheParts.Add(helm == null ? "0" : helm.StaticId.ToString());
                        var accessory = Equipment.FirstOrDefault(x => x.StaticEquipment.Slot.Type == SlotType.Accessory);
                        cacheParts.Add(accessory == null ? "0" : accessory.StaticId.ToString());
                    }
                    _cacheKey = string.Join("_", cacheParts.ToArray());
                }
                return _cacheKey;
            }
        }
        
        public bool DebugLog { get; set; }
        /// <summary>
        /// These lists have private setters, so only the factory initializers below fill them. Any
        /// of them may be null, and the affix and skill builders check for that.
        /// </summary>
        public List<PlayerEquipment> Equipment { get; private set; }
        public List<PlayerItem> Items { get; private set; }
        public List<GuildItemRank> GuildItemRanks { get; private set; }
        public List<StaticAffixGroup> VipAffixes { get; private set; }
        public bool IsSelected { get; set; }
        public bool IsPlayer { get; set; }
        public MMVector3 Position { get; set; }
        public MonsterRank MonsterRank { get; set; }
        
        /// <summary>
        /// Caches for GetAllAffixes and GetAllSkills. Once filled, the same list instance is
        /// returned on every later call.
        /// </summary>
        private List<LeveledAffix> allAffixes;

        private List<LeveledSkill> allSkills;
        
        private string character;
        /// <summary>
        /// The setter overrides the value. Otherwise the name is read once from the static hero or
        /// monster for TypeId. For any other Type it stays null and is looked up again on the next
        /// read.
        /// </summary>
        public string Character {
            get {
                if (character != null) {
                    return character;
                } else {
                    if (Type == BattleHeroType.Hero) {
                        character = StaticDataModel.Instance.Get<IStaticHero>(TypeId).Character;
                    }
                    if (Type == BattleHeroType.Monster) {
                        character = StaticDataModel.Instance.Get<IStaticMonster>(TypeId).Character;
                    }
                }
                return character;
            }
            set {
                character = value;
            }
        }

        /// <summary>
        /// -1 marks the scale as not yet worked out, since a real scale is never negative.
        /// </summary>
        private float _characterScale = -1.0f;
        public float CharacterScale {
            get {
                if (_characterScale < 0.0f) {
                    if (Type == BattleHeroType.Hero) {
                        // Hero scale comes from animation data looked up by Character, so this can
                        // trigger the Character lookup as well.
                        _characterScale = AnimationDataModel.Instance.CharacterByName(Character).Scale;
                    } else if (Type == BattleHeroType.Monster) {
                        var staticMonster = StaticDataModel.Instance.Get<IStaticMonster>(TypeId);
                        // A monster with no static record, or with a scale of zero or less, falls
                        // back to 1.
                        if (staticMonster != null && staticMonster.Scale > 0.0f) {
                            _characterScale = staticMonster.Scale;
                        } else {
                            _characterScale = 1.0f;    
                        }
                    }
                }
                return _characterScale;
            }
        }
        
        private string texture;
        public string Texture {
            get {
                if (texture != null) {
                    return texture;
                } else {
                    // Heroes have no texture, so the value stays null and this branch runs again
                    // on each read.
                    if (Type == BattleHeroType.Hero) {
                        texture = null;
                    }
                    if (Type == BattleHeroType.Monster) {
                        texture = StaticDataModel.Instance.Get<IStaticMonster>(TypeId).Texture;
                    }
                }
                return texture;
            }
            private set {
                texture = value;
            }
        }

        public int TypeId { get; set; }  //  Could be a HeroId or a MonsterId
        public BattleHeroType Type { get; set; }
        /// <summary>
        /// Not cached: each read does a fresh static lookup. Types other than hero or monster get
        /// null.
        /// </summary>
        public List<IStaticSoundFx> DeathSfx {
            get {
                if (Type == BattleHeroType.Hero) {
                    return StaticDataModel.Instance.Get<IStaticHero>(TypeId).DeathSfx;
                }
                if (Type == BattleHeroType.Monster) {
                    return StaticDataModel.Instance.Get<IStaticMonster>(TypeId).DeathSfx;
                }
                return null;
            }
        }
        
        public string DisplayName {
            get {
                // Null when Type is neither hero nor monster or when the static lookup finds
                // nothing.
                IStaticModel typeData = null;
                if (Type == BattleHeroType.Hero) {
                    typeData = StaticDataModel.Instance.Get<IStaticHero>(TypeId);
                } else if (Type == BattleHeroType.Monster) {
                    typeData = StaticDataModel.Instance.Get<IStaticMonster>(TypeId);
                }
                return typeData == null ? null : typeData.DisplayName;
            }
        }
        public List<StaticAffixGroup> AdditionalAffixes { get; set; }

        private int displayLevel;
        public int DisplayLevel {
            get {
                // A monster's level always comes from static data. Other types return the backing
                // field, which only the private setter changes.
                return Type == BattleHeroType.Monster 
                       ? StaticDataModel.Instance.Get<IStaticMonster>(TypeId).DisplayLevel 
                       : displayLevel;
            }
            private set { displayLevel = value; }
        }

        public ISpawnParams SpawnParams { get; set; }
        public IStaticBattle Battle { get; private set; }
        public IStaticBattleCategory BattleCategory { get; private set; }
        public int BattleCategoryId {
            get {
                // 0 stands for no category, which holds for every hero config made here.
                return BattleCategory == null ? 0 : BattleCategory.Id;
            }
        }

        public double SpawnDelaySeconds { get; set; }

        public BattleHeroConfig() {
        }

        /// <summary>
        /// Built once and kept. The order is base affixes from the static hero or monster, then
        /// unlocked equipment affixes, item affixes, AdditionalAffixes and VipAffixes. Each affix
        /// group adds one LeveledAffix per id at the group's level, so a group at level 3 with two
        /// ids adds two level-3 entries.
        /// </summary>
        public List<LeveledAffix> GetAllAffixes () {
            if (allAffixes == null) {
                allAffixes = new List<LeveledAffix> ();
                if (Type == BattleHeroType.Monster) {
                    var staticMonster = StaticDataModel.Instance.Get<IStaticMonster> (TypeId);
                    if (staticMonster != null && staticMonster.Affixes != null) {
                        foreach (var affixGroup in staticMonster.Affixes) {
                            foreach (var affixId in affixGroup.StaticAffixIds) {
                                allAffixes.Add (new LeveledAffix (affixId, affixGroup.Level, affixGroup));
                            }
                        }
                    }
                } else if (Type == BattleHeroType.Hero) {
                    var staticHero = StaticDataModel.Instance.Get<IStaticHero> (TypeId);
                    if (staticHero != null && staticHero.Affixes != null) {
                        foreach (var affixGroup in staticHero.Affixes) {
                            foreach (var affixId in affixGroup.StaticAffixIds) {
                                allAffixes.Add (new LeveledAffix (affixId, affixGroup.Level, affixGroup));
                            }
                        }
                    }
                }
                if (Equipment != null) {
                    foreach (var playerEquipment in Equipment) {
                        // Only affixes the piece has unlocked are kept. A piece with 2 unlocked
                        // keeps affixes that need 0, 1 or 2 and drops one that needs 3.
                        allAffixes.AddRange(playerEquipment.Affixes.Where(affix => affix.NumAffixesUnlockedReq <= playerEquipment.NumAffixesUnlocked));
                    }
                }
                if (Items != null) {
                    foreach (var playerItem in Items) {
                        // Each item works out its own affixes, given the guild item ranks passed
                        // in by the factory.
                        allAffixes.AddRange(playerItem.GetAffixes(GuildItemRanks));
                    }
                }
                if (AdditionalAffixes != null) {
                    foreach (var affixGroup in AdditionalAffixes) {
                        foreach (var affixId in affixGroup.StaticAffixIds) {
                            allAffixes.Add(new LeveledAffix(affixId, affixGroup.Level, affixGroup));
                        }
                    }
                }
                if (VipAffixes != null) {
                    foreach (var affixGroup in VipAffixes) {
                        foreach (var affixId in affixGroup.StaticAffixIds) {
                            allAffixes.Add(new LeveledAffix(affixId, affixGroup.Level, affixGroup));
                        }
                    }
                }
                // Every gathered affix is marked persistent, including those from equipment and
                // items.
                foreach (var leveledAffix in allAffixes) {
                	leveledAffix.IsPersistentAffix = true;	
                }
            }
            return allAffixes;
        }

        /// <summary>
        /// Built once and kept. Monsters get their static leveled skills. For heroes only equipment
        /// skills are gathered, and every type adds the skills of all its equipment.
        /// </summary>
        public virtual List<LeveledSkill> GetAllSkills () {
            if (allSkills == null) {
                allSkills = new List<LeveledSkill> ();
                if (Type == BattleHeroType.Monster) {
                    var monster = StaticDataModel.Instance.Get<IStaticMonster> (TypeId);
                    if (monster != null && monster.Skills != null) {
                        allSkills.AddRange (monster.GetLeveledSkills ());
                    }
                }
                if (Equipment != null) {
                    foreach (var playerEquipment in Equipment) {
                        allSkills.AddRange (playerEquipment.Skills);
                    }
                }
            }
            return allSkills;
        }

        /// <summary>
        /// Sums the attack of all equipment pieces, giving 0 when Equipment is null or empty. For
        /// example, pieces with 10 and 5.5 give 15.5. The health and healing sums below work the
        /// same way.
        /// </summary>
        public float EquipmentAttackStat ()
        {
            var attackStat = 0f;

            if (Equipment != null && Equipment.Count > 0) {
                foreach (var equipment in Equipment) {
                    attackStat += equipment.AttackStat;
                }
            }

            return attackStat;
        }

        public float EquipmentHealthStat ()
        {
            var healthStat = 0f;

            if (Equipment != null && Equipment.Count > 0) {
                foreach (var equipment in Equipment) {
                    healthStat += equipment.HealthStat;
                }
            }

            return healthStat;
        }

        public float EquipmentHealingStat ()
        {
            var healingStat = 0f;

            if (Equipment != null && Equipment.Count > 0) {
                foreach (var equipment in Equipment) {
                    healingStat += equipment.HealingStat;
                }
            }

            return healingStat;
        }
        
        /// <summary>
        /// A player who is not VIP is treated as level 0. They still get any level-0 VIP affixes
        /// and any dungeon affixes with a minimum VIP level of 0 or less. For example, VIP level 3
        /// with VIP inactive counts as 0.
        /// </summary>
        private static List<StaticAffixGroup> GetVipAffixes(bool isVip, int vipLevel, IStaticDungeon dungeon) {
            var allAffixes = new List<StaticAffixGroup>();
            // don't show when not vip
            vipLevel = isVip ? vipLevel : 0; 
            allAffixes.AddRange(VipAffixesForLevel(vipLevel));
            allAffixes.AddRange(VipAffixesForDungeon(dungeon, vipLevel));

            return allAffixes;
        }
        
        private static List<StaticAffixGroup> VipAffixesForLevel(int level) {
            // Takes the first static VIP level whose Level matches, and returns an empty list when
            // none does. The returned list is a new list, so adding to it leaves the static list
            // untouched.
            var vipLevel = StaticDataModel.Instance.GetWhere<mastermind.gamedata.models.vip_level.IStaticVipLevel>(x => x.Level == level).FirstOrDefault();
            return vipLevel == null ? new List<StaticAffixGroup>() : new List<StaticAffixGroup>(vipLevel.Affixes);
        }
        
        private static List<StaticAffixGroup> VipAffixesForDungeon(IStaticDungeon dungeon, int level) {
            var affixes = new List<StaticAffixGroup>();
            if (dungeon != null && dungeon.HeroAffixes != null && dungeon.HeroAffixes.Count > 0) {
                foreach (var heroAffix in dungeon.HeroAffixes) {
                    // Keeps a dungeon hero affix when the level reaches its minimum. At level 2,
                    // affixes needing 0, 1 or 2 are kept and one needing 3 is dropped.
                    if (level >= heroAffix.MinVipLevel) {
                        affixes.Add(heroAffix);
                    }
                }
            }
            return affixes;
        }
        
        public static BattleHeroConfig CreateFromPlayerHeroId(int playerHeroStaticId, int timeEntered) {
            // Looks up the player hero and builds it with no dungeon and no extra affixes, so only
            // the level-based VIP affixes apply.
            return CreateFromPlayerHero(RemoteDataModel.Instance.GetPlayerHero(playerHeroStaticId), timeEntered);
        }
        
        /// <summary>
        /// Builds the local player's hero. Items are limited to enchants active at timeEntered, and
        /// the list is null when the remote item list is missing. VIP status is also judged at
        /// timeEntered. Position and StartHealthPercent keep their defaults.
        /// </summary>
        public static BattleHeroConfig CreateFromPlayerHero(PlayerHero playerHero, int timeEntered, IStaticDungeon dungeon = null, List<StaticAffixGroup> additionalAffixes = null) {
            var playerEquipment = RemoteDataModel.Instance.PlayerEquipmentForHero(playerHero.StaticId);
            var playerItems = RemoteDataModel.Instance.PlayerItemList == null || RemoteDataModel.Instance.PlayerItemList.Items == null ? 
                null : RemoteDataModel.Instance.PlayerItemList.Items.FindAll(x => x.IsActiveEnchant(timeEntered));
            var player = RemoteDataModel.Instance.Player;
            var heroConfig = new BattleHeroConfig {
                Type = BattleHeroType.Hero,
                TypeId = playerHero.StaticId,
                Equipment = playerEquipment,
                Items = playerItems,
                IsPlayer = true,
                VipAffixes = GetVipAffixes(player.IsVip(timeEntered), player.VipLevel, dungeon),
                GuildItemRanks = GuildStore.PlayerItemRanks,
                AdditionalAffixes = additionalAffixes,
            };

           return heroConfig;
        }

        public static BattleHeroConfig CreateFromMatchPlayerHero(DefenderHero hero,
            List<PlayerEquipment> matchPlayerEquipment, List<PlayerItem> matchPlayerEnchants, List<GuildItemRank> guildItemRanks,
            IStaticDungeon dungeon, int vipLevel, List<StaticAffixGroup> additionalAffixes) {

            // The opponent's equipment list covers all their heroes, so it is cut down to the
            // pieces whose hero class id equals this hero's static id.
            var playerEquipment = matchPlayerEquipment.Where(playerEquipment => playerEquipment.StaticEquipment.HeroClass.Id == hero.StaticId).ToList();
            // VIP is always treated as active at the given level. IsPlayer stays false. Health is
            // read as a percentage and turned into a fraction, so 75 becomes 0.75.
            var heroConfig = new BattleHeroConfig {
                Type = BattleHeroType.Hero,
                TypeId = hero.StaticId,
                Equipment = playerEquipment,
                Items = matchPlayerEnchants,
                GuildItemRanks = guildItemRanks,
                VipAffixes = GetVipAffixes(true, vipLevel, dungeon),
                AdditionalAffixes = additionalAffixes,
                StartHealthPercent = hero.Health / 100f,
            };

            return heroConfig;
        }

        public static BattleHeroConfig CreateFromPlayerBattleMonster(PlayerBattleMonster monster) {
            // Everything comes from the monster's static battle, which also serves as the spawn
            // params. Position is the battle's starting position, and StaticBattleId and UniqueId
            // are set only here.
            var heroConfig = new BattleHeroConfig {
                Type = BattleHeroType.Monster,
                TypeId = monster.StaticMonster.Id,
                Position = monster.StaticBattle.StartingPosition,
                StaticBattleId = monster.StaticBattleId,
                UniqueId = monster.UniqueId,
                BattleCategory = monster.StaticBattleCategory,
                Battle = monster.StaticBattle,
                SpawnParams = monster.StaticBattle,
                MonsterRank = monster.StaticMonster.Rank,
            };

            return heroConfig;
        }

        public long StartDamage { get; set; }
        public bool TrackHealth { get; set; }
        /// <summary>
        /// 1.0 means full health. Only the match factory sets a lower value.
        /// </summary>
        private float _startHealthPercent = 1.0f;
        public float StartHealthPercent {
            get {
                return _startHealthPercent;
            }
            set {
                _startHealthPercent = value;
            }
        }
        /// <summary>
        /// Left at 0 for hero configs, because only the monster factory sets these.
        /// </summary>
        public int StaticBattleId { get; private set; }
        public int UniqueId { get; private set; }
    }
}
