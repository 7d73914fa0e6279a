/*
 * A guild's full record as received from the server. It holds auto-join settings, currency,
 * trophies, tag, members, pending join requests and messages. GetMotd puts a localized prompt in
 * place of an empty message of the day when the viewer may edit it.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.localization;

namespace mastermind.hol.gamedata.models.guild
{
    public class Guild : RemoteModel
    {
        public Guild ()
        {
        }

        public bool Autojoin { get; set; }

        public int AutojoinMinLevel { get; set; }

        public int AutojoinNumTrophies { get; set; }

        public int Currency { get; set; }

        public string GuildName { get; set; }

        public List<GuildJoinRequester> JoinRequests { get; set; }

        public int KohOptInId { get; set; }

        public List<GuildMember> Members { get; set; }

        public string Motd { get; set; }

        public int Trophies { get; set; }

        public string RecruitmentMsg { get; set; }

        public string GuildTag { get; set; }

        /// <summary>
        /// A null or empty Motd gives the GUILD_MOTD_CLICK text for editors and an empty string for
        /// anyone else; a Motd that is set is returned as it is.
        /// </summary>
        public string GetMotd(bool canEditMotd)
        {
            var motd = Motd;
            if (string.IsNullOrEmpty(motd))
            {
                motd = canEditMotd ? LocalizationModel.Instance.Get("GUILD_MOTD_CLICK") : string.Empty;
            }
            return motd;
        }
    }
}
