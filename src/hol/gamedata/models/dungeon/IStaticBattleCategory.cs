/*
 * Static battle category model that ties a battle number within a dungeon and battle group to
 * loot, raid boss difficulty and currency reward data, with a spawn limit, a spawn delay range,
 * prerequisites and a world icon.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;

namespace mastermind.hol.gamedata.models.dungeon
{
    public interface IStaticBattleCategory : IHolModel, IStaticModel
    {
        int ActiveMonstersSpawnLimit { get; }

        int DungeonId { get; }

        int BattleGroupId { get; }

        int BattleNum { get; }

        List<StaticCurrencyRewardsRef> CurrencyRewards { get; }

        /// <summary>
        /// Description is the only settable member here.
        /// </summary>
        string Description { get; set; }

        int LootCategoryGroupId { get; }

        double MinSpawnDelaySeconds { get; }
        double MaxSpawnDelaySeconds { get; }

        int RaidBossDifficultyGroupId { get; }

        List<int> SpawnPrereqs { get; }

        string WorldIcon { get; }
    }
}
