/*
 * Gathers player, guild, castle, leaderboard, harvester, PvP, raid boss, chat and user data behind
 * one interface, each as a get/set property, with helper queries over that data. PopulateModel is
 * the entry point that takes a batch of IRemoteModel results. The properties are the typed slots a
 * caller reads back, and the change events let listeners react to the sections that declare one.
 */
using System.Collections.Generic;
using System.ComponentModel;
using mastermind.hol.gamedata.models.castles;
using mastermind.hol.gamedata.models.chat;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.harvester;
using mastermind.gamedata.models.harvester;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.leaderboard;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.pvp;
using mastermind.hol.gamedata.models.raidboss;
using Newtonsoft.Json.Linq;

namespace mastermind.hol.gamedata.models
{
	public interface IRemoteDataModel
	{
		/// <summary>
		/// These change events use System.ComponentModel's PropertyChangedEventHandler and cover
		/// only some of the properties below. User, UserList, GameMetadata, PlayerHeroList and
		/// PlayerItemList, among others, have no event of their own here, so a listener cannot
		/// subscribe to those through this interface.
		/// </summary>
		event PropertyChangedEventHandler GuildChanged;
		event PropertyChangedEventHandler GuildGoalListChanged;
		event PropertyChangedEventHandler GuildInfoListChanged;
		event PropertyChangedEventHandler GuildStoreChanged;
		event PropertyChangedEventHandler GuildWallChanged;
		event PropertyChangedEventHandler KohCastleChanged;
		event PropertyChangedEventHandler KohCastlesChanged;
		event PropertyChangedEventHandler KohPlayerRewardListChanged;
		event PropertyChangedEventHandler LeaderboardListChanged;
		event PropertyChangedEventHandler LeaderboardPageChanged;
		event PropertyChangedEventHandler PlayerChanged;
		event PropertyChangedEventHandler PlayerEquipmentListChanged;
		event PropertyChangedEventHandler PlayerGoalListChanged;
		event PropertyChangedEventHandler PlayerHarvesterListChanged;
		event PropertyChangedEventHandler PlayerPvpHarvesterListChanged;
		event PropertyChangedEventHandler PlayerPvpReportListChanged;
		event PropertyChangedEventHandler PlayerRaidBossDungeonChanged;
		event PropertyChangedEventHandler PubnubChannelsChanged;
		event PropertyChangedEventHandler RaidBossDungeonListChanged;
		GameMetadata GameMetadata { get; set; }
		Guild Guild { get; set; }
		GuildGoalList GuildGoalList { get; set; }
		GuildInfoList GuildInfoList { get; set; }
		GuildLeaderboardStatusList GuildLeaderboardStatusList { get; set; }
		GuildStore GuildStore { get; set; }
		GuildWall GuildWall { get; set; }
		KohCastle KohCastle { get; set; }
		KohCastles KohCastles { get; set; }
		KohPlayerRewardList KohPlayerRewardList { get; set; }
		LeaderboardList LeaderboardList { get; set; }
		LeaderboardPage LeaderboardPage { get; set; }
		Player Player { get; set; }
		PlayerChatBlockList PlayerChatBlockList { get; set; }
		PlayerDungeonList PlayerDungeonList { get; set; }
		IPlayerEquipmentList PlayerEquipmentList { get; set; }
		PlayerGoalList PlayerGoalList { get; set; }
		PlayerHarvesterList PlayerHarvesterList { get; set; }
		PlayerHarvesterPvpMatchList PlayerHarvesterPvpMatchList { get; set; }
		PlayerHeroList PlayerHeroList { get; set; }
		PlayerItemList PlayerItemList { get; set; }
		PlayerLeaderboardStatusList PlayerLeaderboardStatusList {get;set;}
		PlayerPvpBattle PlayerPvpBattle { get; set; }
		PlayerPvpReportList PlayerPvpReportList { get; set; }
		PlayerRaidBossDungeon PlayerRaidBossDungeon { get; set; }

		ProfanityPattern ProfanityPattern { get; set; }
		PubnubChannels PubnubChannels { get; set; }
		RaidBossDungeonList RaidBossDungeonList { get; set; }
		User User { get; set; }
		UserList UserList { get; set; }
		GuildMember GetGuildMemberInfo();
		/// <summary>
		/// Looks a hero up by its static id, the same key PlayerEquipmentForHero takes, so both
		/// calls can be made for one hero with a single id.
		/// </summary>
		PlayerHero GetPlayerHero( int playerHeroStaticId );
		int GetPlayerPower();
		bool HasEnhancedEquipment();
		bool HasEvolvedEquipment();
		List<PlayerEquipment> PlayerEquipmentForHero( int playerHeroStaticId );
		/// <summary>
		/// Takes a static item id and returns an int count.
		/// </summary>
		int PlayerQuantityForItemId( int staticId );
		/// <summary>
		/// Takes a whole list of IRemoteModel results in one call. It is the only member here that
		/// accepts results in that untyped form; the property setters take one typed model each.
		/// </summary>
		void PopulateModel( List<IRemoteModel> serverResultObjects );


	}
}
