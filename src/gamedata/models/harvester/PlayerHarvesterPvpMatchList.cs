/*
 * Models the harvester PvP target lists. PlayerHarvesterPvpMatchList holds a regular battle list,
 * a revenge list and the next refresh time. Each PlayerHarvesterBattleListItem wraps another
 * player's PlayerHarvester together with that player's name, tag and team power. The item takes
 * its static record and attackable locations from the wrapped harvester, so Harvester must be set
 * before those members are read. GetStealablePercent turns the harvester's growth and earlier
 * theft into the share that can be taken now, bounded by the static record's limits.
 */
using System;
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.core.util;
using mastermind.gamedata.models.harvester;

namespace mastermind.gamedata.models.harvester
{
    public class PlayerHarvesterPvpMatchList : RemoteModel
    {
        public PlayerHarvesterPvpMatchList()
        {
        }

        public List<PlayerHarvesterBattleListItem> HarvesterBattleList { get; set; }

        public int BattleListNextRefreshTime { get; set; }

        public List<PlayerHarvesterBattleListItem> RevengeBattleList { get; set; }
    }

    public class PlayerHarvesterBattleListItem : RemoteModel , IPlayerHarvester
    {
        public PlayerHarvesterBattleListItem()
        {
        }
        
        public string Name { get; set; }

        public string DisplayName
        {
            get { return PlayerInfo.GetDisplayPlayerName(GuildTag, Name); }
        }

        public string GuildTag { get; set; }

        public int TeamPower { get; set; }

        public int StealReportUniqueId { get; set; }

        public List<IStaticWorldLocation>WorldLocations
        {
            // These are the attackable locations, while PlayerHarvester itself exposes the
            // harvestable ones.
            get { return Harvester.StaticHarvester.AttackableWorldLocations; }
        }

        public PlayerHarvester Harvester { get; set; }

        public IStaticHarvester StaticHarvester
        {
            get
            {
                return Harvester.StaticHarvester;
            }
        }

        /// <summary>
        /// Example: with 4 hours the duration is 14400 s; 3600 s left gives 0.75 grown, minus 0.1
        /// already stolen gives 0.65, minus 0.2 protected gives 0.45. A WinMaxStealablePercent of
        /// 0.3 caps that at 0.3, and a MinStealablePercent of 0.05 leaves it at 0.3.
        /// </summary>
        public float GetStealablePercent(MmDateTime mmDateTime)
        {
            var duration = StaticHarvester.HarvestDurationHours * 60 * 60;
            var timeRemaining = Harvester.GetTimeRemaining(mmDateTime);
            // GetTimeRemaining stops at zero, so growth reaches exactly 1 at the end time;
            // Math.Min keeps it from going above 1.
            var grownPercent = Math.Min((float)(duration - timeRemaining.TotalSeconds) / duration, 1);
            var unstolenPercent = grownPercent - Harvester.StolenPercentage;
            var stealablePercent = unstolenPercent - StaticHarvester.ProtectedPercent;
            var cappedPercent = Math.Min(stealablePercent, StaticHarvester.WinMaxStealablePercent);
            // The floor is applied last, so MinStealablePercent wins over both the cap and a
            // negative remainder.
            return Math.Max(cappedPercent, StaticHarvester.MinStealablePercent);
        }

        public string MineKey()
        {
            return UniqueId.ToString() + "_" + TimeCreated.ToUniversalTime();
        }

        public bool IsPvp
        {
            get { return true; }
        }
    }
}
