/*
 * A player's raid boss dungeon holding its battles; it decides whether the raid is still running
 * from the entry time and the difficulty's duration looked up in static data.
 */
using System.Collections.Generic;
using Assets.Plugins.privevel.gamedata.models.raidboss;

namespace mastermind.hol.gamedata.models.raidboss
{
    public class PlayerRaidBossDungeon : BossDungeonBase
    {
        public List<PlayerRaidBossBattle> Battles { get; set; }

        public bool IsActive()
        {
            // TimeEntered of zero or less means the dungeon was never entered, so it is inactive.
            return TimeEntered > 0 && !RaidExpired();
        }

        private bool RaidExpired()
        {
            if (RaidBossDifficultyId > 0 && TimeEntered > 0)
            {
                var difficulty = StaticDataModel.Instance.Get<IStaticRaidBossDifficulty>(RaidBossDifficultyId);

                // Example: entered at 1000 with a 600-second difficulty gives an expiry of 1660.
                var timeExpiration = TimeEntered + difficulty.DurationSeconds +
                                     60; // add 1 minute
                return core.util.MmDateTime.Now.UnixTime >= timeExpiration;
            }

            return false;
        }
    }
}
