/*
 * A guild summary for lists: name, level, trophies, member count, leader and recruitment message.
 * Display names for the guild and its leader are built from the guild tag on each read.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.player;

namespace mastermind.hol.gamedata.models.guild
{
    public class GuildInfo : RemoteModel
    {
        /// <summary>
        /// Starts as true, so a GuildInfo whose Autojoin is never assigned reports auto-join as on;
        /// an auto-property would default to false.
        /// </summary>
        private bool _autojoin = true;

        public GuildInfo ()
        {
            
        }

        public string Name { get; set; }

        public string DisplayName
        {
            get { return PlayerInfo.GetDisplayPlayerName(GuildTag, Name); }
        }

        public int Level { get; set; }

        public int Trophies { get; set; }

        public int MemberCount { get; set; }

        public string LeaderName { get; set; }

        public string DisplayLeaderName
        {
            get { return PlayerInfo.GetDisplayPlayerName(GuildTag, LeaderName); }
        }

        public string GuildTag { get; set; }

        public string RecruitmentMsg { get; set; }

        public bool Autojoin
        {
            get { return _autojoin; }
            set { _autojoin = value; }
        }
    }
}
