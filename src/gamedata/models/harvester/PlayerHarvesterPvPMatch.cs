/*
 * Carries the server's snapshot of one harvester PvP match. It holds the dungeon fought in, the
 * opponent's identity, heroes, equipment, enchants and guild item ranks, and the entry time and
 * outcome. The dungeon record is resolved from DungeonId on each read. The opponent's display name
 * is built from the guild tag and the player name.
 */
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.player;
using Assets.Plugins.privevel.gamedata.models.guild;

namespace mastermind.gamedata.models.harvester
{
    public class PlayerHarvesterPvPMatch : RemoteModel
    {
        public PlayerHarvesterPvPMatch()
        {
        }

        public int DungeonId { get; set; }

        public IStaticDungeon StaticDungeon
        {
            get
            {
                return StaticDataModel.Instance.Get<IStaticDungeon>(DungeonId);
            }
        }

        public int HarvesterUniqueId { get; set; }

        public string MatchPlayerId { get; set; }

        public string MatchPlayerName { get; set; }
        public string DisplayMatchPlayerName
        {
            // Rebuilt on every read, so it follows any later change to MatchPlayerGuildTag or
            // MatchPlayerName.
            get { return PlayerInfo.GetDisplayPlayerName(MatchPlayerGuildTag, MatchPlayerName); }
        }

        public string MatchPlayerGuildTag { get; set; }

        public List<DefenderHero> MatchPlayerHeroes { get; set; }

        public List<PlayerEquipment> MatchPlayerEquipment { get; set; }

        public List<PlayerItem> MatchPlayerEnchants { get; set; }

        /// <summary>
        /// This is the same GuildItemRank type the guild store holds, so each opponent rank
        /// resolves its upgrade record through the same static lookup.
        /// </summary>
        public List<GuildItemRank> MatchPlayerGuildItemRanks { get; set; }

        public int MatchPlayerTeamPower { get; set; }

        public int MatchPlayerVipLevel { get; set; }

        public bool IsMatchOver { get; set; }

        public bool Won { get; set; }

        public int TimeEntered { get; set; }
    }
}
