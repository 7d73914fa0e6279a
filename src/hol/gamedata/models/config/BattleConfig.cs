/*
 * Builds the setup for each battle: arena size, enemy and player sides as BattleHeroConfig lists,
 * display name, time limit and raid damage cap. The static CreateFrom factories make one
 * BattleConfig per battle through one of four private Initialize overloads: normal dungeon, raid
 * boss, PvP or personal boss. These overloads read live state from RemoteDataModel and static
 * tables from StaticDataModel. Within one dungeon or raid, the player list built for the first
 * battle is handed on to every later battle. An instance holding only stored ids builds its lists
 * lazily on the first getter call.
 */
using mastermind.core.util;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.pvp;
using mastermind.hol.gamedata.models.raidboss;
using ProtoBuf;
using System.Collections.Generic;
using System.Linq;
using Assets.Plugins.privevel.gamedata.models.guild;
 
namespace mastermind.hol.gamedata.models.config
{
    [ProtoContract]
    public class BattleConfig : StaticModel, IBattleConfig
    {
        /// <summary>
        /// Null means not yet built, and the getters below use that to trigger Initialize. Neither
        /// list is a proto member, so a deserialized instance starts with both null.
        /// </summary>
        private List<BattleHeroConfig> _playerHeroConfigs;
        private List<BattleHeroConfig> _nonPlayerHeroConfigs;

        [ProtoMember(01)]
        public int ArenaWidth { get; set; }

        [ProtoMember(02)]
        public int ArenaHeight { get; set; }

        [ProtoMember(03)]
        public int BattleIndex { get; set; }

        [ProtoMember(04)]
        public int PlayerDungeonUniqueId { get; set; }

        [ProtoMember(05)]
        public int PlayerDungeonBattleUniqueId { get; set; }

        /// <summary>
        /// Hides the base DisplayName with its own field, so here there is no fallback to Name and
        /// no filtering of the text "null". Code holding the object as a StaticModel still reads
        /// and writes the base property.
        /// </summary>
        [ProtoMember(07)]
        public new string DisplayName { get { return _displayName; } set { _displayName = value; } }
        private string _displayName;

        [ProtoMember(09)]
        public int RaidBossDungeonUniqueId { get; set; }

        [ProtoMember(10)]
        public int RaidBossDungeonBattleUniqueId { get; set; }

        [ProtoMember(11)]
        public int RaidBossDifficultyStaticId { get; set; }

        [ProtoMember(12)]
        public int PlayerRaidBossDungeonUniqueId { get; set; }

        [ProtoMember(13)]
        public int PlayerRaidBossBattleUniqueId { get; set; }

        [ProtoMember(14)]
        public int TimeLimit { get; set; }

        [ProtoMember(15)]
        public List<StaticAffixGroup> NonPlayerHeroAffixes { get; set; }

        [ProtoMember(16)]
        public List<StaticAffixGroup> PlayerHeroAffixes { get; set; }

        /// <summary>
        /// Set only by the normal-dungeon path, and not serialized.
        /// </summary>
        public string MapDisplayName { get; set; }

        /// <summary>
        /// Set only by the two raid-boss paths, from the difficulty table; it stays 0 for normal
        /// dungeons and PvP. It is not serialized, but a lazy Initialize on a raid battle sets it
        /// again.
        /// </summary>
        public int DamageCap { get; private set; }

        /// <summary>
        /// When this instance was not filled by a factory, the first call builds both lists through
        /// Initialize and later calls return the cached list. Initialize throws if no battle kind
        /// can be identified.
        /// </summary>
        public List<BattleHeroConfig> GetPlayerHeroConfigs()
        {
            if (_playerHeroConfigs == null)
                Initialize();

            return _playerHeroConfigs;
        }

        public List<BattleHeroConfig> GetNonPlayerHeroConfigs()
        {
            if (_nonPlayerHeroConfigs == null)
                Initialize();

            return _nonPlayerHeroConfigs;
        }

        private PlayerDungeon PlayerDungeon { get { return RemoteDataModel.Instance.PlayerDungeonList.Dungeons.Find(x => x.UniqueId == PlayerDungeonUniqueId); } }
        private RaidBossDungeon RaidBossDungeon { get { return RemoteDataModel.Instance.RaidBossDungeonList.RaidBossDungeons.Find(x => x.UniqueId == RaidBossDungeonUniqueId); } }
        private PlayerPvpBattle PlayerPvpBattle { get { return RemoteDataModel.Instance.PlayerPvpBattle; } }
        private PlayerRaidBossDungeon PlayerRaidBossDungeon { get { return RemoteDataModel.Instance.PlayerRaidBossDungeon; } }

        /// <summary>
        /// Checks the battle kinds in a fixed order and returns the entry time of the first that
        /// applies; for a raid boss this is when the raid started. Returns -1 when nothing matches.
        /// It does not build the hero lists.
        /// </summary>
        public int GetTimeEntered()
        {
            if (this.PlayerDungeonUniqueId > 0)
                return PlayerDungeon.TimeEntered;
            if (RaidBossDungeonBattleUniqueId > 0)
                return RaidBossDungeon.TimeRaidStarted;
            if (PlayerPvpBattle != null)
                return PlayerPvpBattle.TimeEntered;
            if (PlayerRaidBossDungeonUniqueId > 0)
                return PlayerRaidBossDungeon.TimeEntered;
            return -1;
        }

        /// <summary>
        /// True only after the PvP path has run; not serialized.
        /// </summary>
        public bool IsPvp { get; private set; }

        /// <summary>
        /// Picks the battle kind from the stored ids, and the first match wins: normal dungeon id,
        /// then raid-boss dungeon id, then a current PvP battle in RemoteDataModel, then
        /// personal-boss dungeon id. Each branch looks up the live objects again by id and calls
        /// its overload with no preset player configs, so the player side is rebuilt from the
        /// current hero list.
        /// </summary>
        private void Initialize()
        {
            if (this.PlayerDungeonUniqueId > 0)
            {
                var playerDungeon = this.PlayerDungeon;
                var playerBattle = playerDungeon.Battles.Find(x => x.UniqueId == PlayerDungeonBattleUniqueId);

                Initialize(playerDungeon, playerBattle);
            }

            else if (RaidBossDungeonUniqueId > 0)
            {
                var raidBossDungeon = this.RaidBossDungeon;
                var raidBossBattle = raidBossDungeon.Battles.Find(x => x.UniqueId == RaidBossDungeonBattleUniqueId);

                Initialize(raidBossDungeon, raidBossBattle, this.RaidBossDifficultyStaticId);
            }

            else if (PlayerPvpBattle != null)
            {
                // PvP stores no ids of its own. It relies on the kept time limit and affix lists,
                // which are proto members, and on RemoteDataModel still holding the match.
                Initialize(this.PlayerPvpBattle, this.TimeLimit, this.NonPlayerHeroAffixes, this.PlayerHeroAffixes);
            }

            else if (PlayerRaidBossDungeonUniqueId > 0)
            {
                var playerRaidBossDungeon = this.PlayerRaidBossDungeon;
                var playerRaidBossBattle = playerRaidBossDungeon.Battles.Find(x => x.UniqueId == PlayerRaidBossBattleUniqueId);

                Initialize(playerRaidBossDungeon, playerRaidBossBattle, this.RaidBossDifficultyStaticId);
            }

            else
            {
                // Reached when every id is 0 and no PvP battle is current.
                throw new System.Exception("BattleConfig Initialization failed");
            }
        }

        /// <summary>
        /// Copies only the arena size from the dungeon.
        /// </summary>
        private void InitializeDungeon(IStaticDungeon dungeon)
        {
            ArenaWidth = dungeon.ArenaWidth;
            ArenaHeight = dungeon.ArenaHeight;
        }

        private void InitializeNonPlayerCharacters(IEnumerable<PlayerBattleMonster> monsters)
        {
            // One enemy config per monster, in source order until the sort below reorders them.
            var enemyHeroConfigs = new List<BattleHeroConfig>();
            foreach (var playerBattleMonster in monsters)
                enemyHeroConfigs.Add(BattleHeroConfig.CreateFromPlayerBattleMonster(playerBattleMonster));

            _nonPlayerHeroConfigs = enemyHeroConfigs;

            // Sorts enemies into a stable order: by spawn delay, then category id, then cache key,
            // then the text of the position. This makes the order repeatable across runs. Enemies
            // without a category come before those with one.
            _nonPlayerHeroConfigs.Sort((x, y) =>
            {
                // false.CompareTo(true) is negative, which is how configs with no category sort
                // first.
                int result = (x.BattleCategory != null).CompareTo(y.BattleCategory != null);
                if (result != 0)
                    return result;
                if (x.BattleCategory != null)
                {
                    // Example: with MinSpawnDelaySeconds of 0 and 5, the 0-delay enemy comes
                    // first, whatever the category ids are.
                    result = x.BattleCategory.MinSpawnDelaySeconds.CompareTo(y.BattleCategory.MinSpawnDelaySeconds);
                    if (result != 0)
                        return result;
                    result = x.BattleCategory.Id.CompareTo(y.BattleCategory.Id);
                    if (result != 0)
                        return result;
                }
                result = string.Compare(x.CacheKey, y.CacheKey, System.StringComparison.Ordinal);
                if (result != 0)
                    return result;
                // The last tie-breaker compares positions by their ToString text with ordinal
                // rules.
                return string.Compare(x.Position.ToString(), y.Position.ToString(), System.StringComparison.Ordinal);
            });
        }

        /// <summary>
        /// Builds the defending side of a PvP match from the opponent's heroes. Each is combined
        /// with the opponent's equipment, items, guild item ranks, VIP level and the extra affixes.
        /// Unlike the monster path, this list is not sorted and keeps the order of the hero list.
        /// </summary>
        private void InitializeNonHeroPvpConfigs(List<DefenderHero> nonPlayerHeroes, IStaticDungeon dungeon, List<PlayerEquipment> matchPlayerEquipment, List<PlayerItem> matchPlayerItems, List<GuildItemRank> guildItemRanks, int matchPlayerVipLevel, List<StaticAffixGroup> additionalAffixes)
        {
            var heroConfigs = new List<BattleHeroConfig>();
            foreach (DefenderHero hero in nonPlayerHeroes)
            {
                var config = BattleHeroConfig.CreateFromMatchPlayerHero(hero, matchPlayerEquipment, matchPlayerItems, guildItemRanks, dungeon, matchPlayerVipLevel, additionalAffixes);
                // Placed at the dungeon's enemy starting position for that hero, or at
                // MMVector3.zero if the dungeon lists none.
                config.Position = PositionForStaticHeroId(hero.StaticId, dungeon.EnemyHeroStartingPositions);
                heroConfigs.Add(config);
            }

            _nonPlayerHeroConfigs = heroConfigs;
        }

        /// <summary>
        /// A non-null list is taken as is, without applying timeEntered or additionalAffixes again,
        /// and that same list object becomes this battle's player side. This is how the factories
        /// carry one team through consecutive battles, so changes to the list or its entries show
        /// in every battle holding it.
        /// </summary>
        private void InitializePlayerConfigs(List<BattleHeroConfig> playerConfigs, IStaticDungeon staticDungeon, int timeEntered, List<StaticAffixGroup> additionalAffixes)
        {
            if (playerConfigs == null)
            {
                var playerHeroes = RemoteDataModel.Instance.PlayerHeroList.Heroes;
                playerConfigs = new List<BattleHeroConfig>();
                foreach (PlayerHero playerHero in playerHeroes)
                {
                    // Only heroes the dungeon allows are included; an empty Heroes collection
                    // gives an empty player side.
                    if (staticDungeon.Heroes.Contains(playerHero.StaticHero))
                    {
                        BattleHeroConfig playerBattleConfig = BattleHeroConfig.CreateFromPlayerHero(playerHero, timeEntered, staticDungeon, additionalAffixes);
                        playerBattleConfig.Position = PositionForStaticHeroId(playerHero.StaticId, staticDungeon.HeroStartingPositions);
                        playerConfigs.Add(playerBattleConfig);
                    }
                }
            }
            
            _playerHeroConfigs = playerConfigs;
        }

        private void Initialize(PlayerDungeon playerDungeon, PlayerDungeonBattle playerDungeonBattle, List<BattleHeroConfig> playerConfigs = null)
        {
            this.PlayerDungeonUniqueId = playerDungeon.UniqueId;
            this.PlayerDungeonBattleUniqueId = playerDungeonBattle.UniqueId;
            // IndexOf gives the battle's place in the dungeon, for example 0 for the first, and
            // returns -1 if the battle is not in that list.
            this.BattleIndex = playerDungeon.Battles.IndexOf(playerDungeonBattle);

            InitializeDungeon(playerDungeon.StaticDungeon);
            InitializeNonPlayerCharacters(playerDungeonBattle.Monsters);
            // Normal dungeons add no extra hero affixes.
            InitializePlayerConfigs(playerConfigs, playerDungeon.StaticDungeon, playerDungeon.TimeEntered, null);

            this.DisplayName = playerDungeon.StaticDungeon.DisplayName;
            this.MapDisplayName = playerDungeon.StaticDungeon.MapDisplayName;
        }

        private void Initialize(RaidBossDungeon raidbossDungeon, RaidBossBattle raidBossBattle, int raidBossDifficultyStaticId, List<BattleHeroConfig> playerConfigs = null)
        {
            this.RaidBossDungeonUniqueId = raidbossDungeon.UniqueId;
            this.RaidBossDungeonBattleUniqueId = raidBossBattle.UniqueId;
            this.RaidBossDifficultyStaticId = raidBossDifficultyStaticId;
  
            // The difficulty supplies the hero affixes, damage cap, time limit and the affix sets
            // for tracked and untracked monsters.
            var raidBossDifficulty = StaticDataModel.Instance.Get<IStaticRaidBossDifficulty>(raidBossDifficultyStaticId);
            var staticDungeon = raidbossDungeon.StaticDungeon;

            InitializeDungeon(staticDungeon);
            InitializeNonPlayerCharacters(raidBossBattle.Monsters.Cast<PlayerBattleMonster>());
            // The player's time here is when the raid started, and raid heroes get the
            // difficulty's hero affixes.
            InitializePlayerConfigs(playerConfigs, staticDungeon, raidbossDungeon.TimeRaidStarted, raidBossDifficulty.HeroAffixes);

            this.DisplayName = raidBossBattle.StaticBattleCategory.DisplayName;
            this.DamageCap = raidBossDifficulty.DamageCap;
            this.TimeLimit = raidBossDifficulty.DurationSeconds;

            // Matches each enemy config back to its monster by static id, copying the monster's
            // Damage as StartDamage and its TrackHealth flag. Find takes the first monster with
            // that id, so configs whose monsters share a static id all get the first one's Damage.
            foreach (var nonPlayerHeroConfig in _nonPlayerHeroConfigs)
            {
                var raidBossMonster = raidBossBattle.Monsters.Find(x => x.StaticId == nonPlayerHeroConfig.TypeId);
                nonPlayerHeroConfig.StartDamage = raidBossMonster.Damage;
                nonPlayerHeroConfig.TrackHealth = raidBossMonster.StaticMonster.TrackHealth;
                if (raidBossMonster.StaticMonster.TrackHealth)
                {
                    nonPlayerHeroConfig.AdditionalAffixes = raidBossDifficulty.TrackedMonsterAffixes;
                }
                else
                {
                    nonPlayerHeroConfig.AdditionalAffixes = raidBossDifficulty.UntrackedMonsterAffixes;
                }
            }
        }

        private void Initialize(PlayerPvpBattle pvpBattle, int timeLimit, List<StaticAffixGroup> nonPlayerHeroAffixes, List<StaticAffixGroup> playerHeroAffixes)
        {
            // A PvP match is a single battle, so its index is 0 and no dungeon or battle ids are
            // stored.
            this.BattleIndex = 0;
            this.IsPvp = true;

            this.TimeLimit = timeLimit;
            NonPlayerHeroAffixes = nonPlayerHeroAffixes;
            PlayerHeroAffixes = playerHeroAffixes;

            // The arena comes from static data by the match's dungeon id rather than from a player
            // dungeon.
            var staticDungeon = StaticDataModel.Instance.Get<IStaticDungeon>(pvpBattle.DungeonId);

            InitializeDungeon(staticDungeon);
            InitializeNonHeroPvpConfigs(pvpBattle.MatchPlayerHeroes, staticDungeon, pvpBattle.MatchPlayerEquipment, pvpBattle.MatchPlayerEnchants, pvpBattle.MatchPlayerGuildItemRanks, pvpBattle.MatchPlayerVipLevel, nonPlayerHeroAffixes);
            // Passing null forces the player side to be built fresh from the current hero list,
            // with the PvP player affixes.
            InitializePlayerConfigs(null, staticDungeon, pvpBattle.TimeEntered, playerHeroAffixes);

            this.DisplayName = pvpBattle.DisplayMatchPlayerName;
        }

        /// <summary>
        /// Same steps as the raid-boss overload, except that the player's time is the personal
        /// dungeon's entry time and player heroes get no difficulty affixes.
        /// </summary>
        private void Initialize(PlayerRaidBossDungeon raidbossDungeon, PlayerRaidBossBattle raidBossBattle, int raidBossDifficultyStaticId, List<BattleHeroConfig> playerConfigs = null)
        {
            this.PlayerRaidBossDungeonUniqueId = raidbossDungeon.UniqueId;
            this.PlayerRaidBossBattleUniqueId = raidBossBattle.UniqueId;
            this.RaidBossDifficultyStaticId = raidBossDifficultyStaticId;

            var raidBossDifficulty = StaticDataModel.Instance.Get<IStaticRaidBossDifficulty>(raidBossDifficultyStaticId);
            var staticDungeon = raidbossDungeon.StaticDungeon;

            InitializeDungeon(staticDungeon);
            InitializeNonPlayerCharacters(raidBossBattle.Monsters.Cast<PlayerBattleMonster>());
            InitializePlayerConfigs(playerConfigs, staticDungeon, raidbossDungeon.TimeEntered, null);

            this.DisplayName = raidBossBattle.StaticBattleCategory.DisplayName;
            this.DamageCap = raidBossDifficulty.DamageCap;
            this.TimeLimit = raidBossDifficulty.DurationSeconds;

            foreach (var nonPlayerHeroConfig in _nonPlayerHeroConfigs)
            {
                var raidBossMonster = raidBossBattle.Monsters.Find(x => x.StaticId == nonPlayerHeroConfig.TypeId);
                nonPlayerHeroConfig.StartDamage = raidBossMonster.Damage;
                nonPlayerHeroConfig.TrackHealth = raidBossMonster.StaticMonster.TrackHealth;
                if (raidBossMonster.StaticMonster.TrackHealth)
                {
                    nonPlayerHeroConfig.AdditionalAffixes = raidBossDifficulty.TrackedMonsterAffixes;
                }
                else
                {
                    nonPlayerHeroConfig.AdditionalAffixes = raidBossDifficulty.UntrackedMonsterAffixes;
                }
            }
        }

        /// <summary>
        /// Creates one config per dungeon battle, in order. The first battle builds the player side
        /// from the hero list, and each later battle reuses that same list. A dungeon with no
        /// battles gives an empty result.
        /// </summary>
        public static List<IBattleConfig> CreateFromPlayerDungeon(PlayerDungeon playerDungeon)
        {
            var battleConfigs = new List<IBattleConfig>();

            List<BattleHeroConfig> playerHeroConfigs = null;
            foreach (var playerDungeonBattle in playerDungeon.Battles)
            {
                var battleConfig = new BattleConfig();
                battleConfig.Initialize(playerDungeon, playerDungeonBattle, playerHeroConfigs);

                battleConfigs.Add(battleConfig);

                playerHeroConfigs = battleConfig.GetPlayerHeroConfigs();
            }

            return battleConfigs;
        }

        /// <summary>
        /// Wraps the single PvP battle in a one-element list to match the other factories.
        /// </summary>
        public static List<IBattleConfig> CreateFromPvpBattle(PlayerPvpBattle pvpBattle, int timeLimit, List<StaticAffixGroup> nonPlayerHeroAffixes, List<StaticAffixGroup> playerHeroAffixes)
        {
            var battleConfig = new BattleConfig();
            battleConfig.Initialize(pvpBattle, timeLimit, nonPlayerHeroAffixes, playerHeroAffixes);
            return new List<IBattleConfig> { battleConfig };
        }

        /// <summary>
        /// Uses the battles passed in rather than the dungeon's own list, each with the same
        /// difficulty. The player side is shared as in CreateFromPlayerDungeon.
        /// </summary>
        public static List<IBattleConfig> CreateFromRaidBoss(RaidBossDungeon raidBossDungeon, List<RaidBossBattle> raidBossBattles, int staticRaidBossDifficultyId)
        {
            var battleConfigs = new List<IBattleConfig>();

            List<BattleHeroConfig> playerHeroConfigs = null;
            foreach (var raidBossBattle in raidBossBattles)
            {
                var battleConfig = new BattleConfig();
                battleConfig.Initialize(raidBossDungeon, raidBossBattle, staticRaidBossDifficultyId, playerHeroConfigs);

                battleConfigs.Add(battleConfig);

                playerHeroConfigs = battleConfig.GetPlayerHeroConfigs();
            }

            return battleConfigs;
        }
        
        /// <summary>
        /// Personal-boss counterpart of CreateFromRaidBoss, with the same sharing of the player
        /// side.
        /// </summary>
        public static List<IBattleConfig> CreateFromPersonalBoss(PlayerRaidBossDungeon playerRaidBossDungeon, List<PlayerRaidBossBattle> bossBattles, int staticDifficultyId)
        {
            var battleConfigs = new List<IBattleConfig>();

            List<BattleHeroConfig> playerHeroConfigs = null;
            foreach (var playerRaidBossBattles in bossBattles)
            {
                var battleConfig = new BattleConfig();
                battleConfig.Initialize(playerRaidBossDungeon, playerRaidBossBattles, staticDifficultyId, playerHeroConfigs);

                battleConfigs.Add(battleConfig);

                playerHeroConfigs = battleConfig.GetPlayerHeroConfigs();
            }

            return battleConfigs;
        }

        /// <summary>
        /// Linear scan that returns the first matching hero's position, or MMVector3.zero when no
        /// entry names that hero.
        /// </summary>
        private static MMVector3 PositionForStaticHeroId(int staticHeroId, List<HeroStartingPosition> startingPositions)
        {
            foreach (HeroStartingPosition element in startingPositions)
            {
                if (element.Hero.Id == staticHeroId)
                {
                    return element.Position;
                }
            }
            return MMVector3.zero;
        }
    }
}
