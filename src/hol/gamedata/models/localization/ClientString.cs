/*
 * Holds the client's localization keys as string constants, each value spelled exactly like its
 * own identifier. The values are plain key strings of the kind ILocalizationModel.Get takes, and
 * no display text is stored here. Keys are grouped by a shared prefix, and declaration order has
 * no effect on behavior. Because the members are const, C# copies their values into calling code
 * at compile time, so changing a value means rebuilding every assembly that uses it.
 */
namespace mastermind.hol.gamedata.models.localization
{
	/// <summary>
	/// Static with only const members, so there is nothing to instantiate or initialize. Each value
	/// can also serve as a switch case label or an attribute argument. Renaming an identifier while
	/// keeping its string keeps the same lookup key, but editing the string changes the key itself.
	/// </summary>
	public static class ClientString
	{
		/// <summary>
		/// Three attempt-adding keys: the general one, a HARVESTER variant and a PERSONAL_BOSS
		/// variant.
		/// </summary>
		public const string ADD_ATTEMPTS_MSG = "ADD_ATTEMPTS_MSG";
		public const string ADD_HARVESTER_ATTEMPTS_MSG = "ADD_HARVESTER_ATTEMPTS_MSG";
		public const string ADD_PERSONAL_BOSS_ATTEMPTS_MSG = "ADD_PERSONAL_BOSS_ATTEMPTS_MSG";

		public const string APP_QUIT_PROMPT = "APP_QUIT_PROMPT";

		/// <summary>
		/// Thirteen BATTLE_ keys in alphabetical order. The four BATTLE_TARGET_ keys form a set:
		/// ALLY, AREA, ENEMY and NOT_AVAILABLE.
		/// </summary>
		public const string BATTLE_AUTO_BATTLE_ACTIVE = "BATTLE_AUTO_BATTLE_ACTIVE";
		public const string BATTLE_CASTING = "BATTLE_CASTING";
		public const string BATTLE_CHANNELING = "BATTLE_CHANNELING";
		public const string BATTLE_CLICKANYWHERE = "BATTLE_CLICKANYWHERE";
		public const string BATTLE_CRITICAL = "BATTLE_CRITICAL";
		public const string BATTLE_INFO = "BATTLE_INFO";
		public const string BATTLE_MISS = "BATTLE_MISS";
		public const string BATTLE_RESIST = "BATTLE_RESIST";
		public const string BATTLE_SELECT_HERO = "BATTLE_SELECT_HERO";
		public const string BATTLE_TARGET_ALLY = "BATTLE_TARGET_ALLY";
		public const string BATTLE_TARGET_AREA = "BATTLE_TARGET_AREA";
		public const string BATTLE_TARGET_ENEMY = "BATTLE_TARGET_ENEMY";
		public const string BATTLE_TARGET_NOT_AVAILABLE = "BATTLE_TARGET_NOT_AVAILABLE";

		
		/// <summary>
		/// This pair mirrors UNBLOCK_CONFIRM_HEADER and UNBLOCK_CONFIRM_MSG further down. Each pair
		/// keeps the header and the message as separate keys.
		/// </summary>
		public const string BLOCK_CONFIRM_HEADER = "BLOCK_CONFIRM_HEADER";
		public const string BLOCK_CONFIRM_MSG = "BLOCK_CONFIRM_MSG";

		public const string BUY_HARVESTER_REFRESH_LABEL = "BUY_HARVESTER_REFRESH_LABEL";

		public const string CANCEL_BUTTON = "CANCEL_BUTTON";

		/// <summary>
		/// Thirteen CASTLE_ keys. Requirement labels come in base and BONUS forms (CAPTURE_REQ and
		/// CAPTURE_BONUS_REQ, RAIDER_REQ and RAIDER_BONUS_REQ), and reward labels split by GUILD
		/// and GUILDMATE. CASTLE_OWNED_COUNT sits between the GUILD and GUILDMATE entries, which
		/// changes nothing.
		/// </summary>
		public const string CASTLE_CAPTURE_BONUS_REQ_LABEL = "CASTLE_CAPTURE_BONUS_REQ_LABEL";
		public const string CASTLE_CAPTURE_REQ_LABEL = "CASTLE_CAPTURE_REQ_LABEL";
		public const string CASTLE_CLUSTER_BONUS_REWARD_LABEL = "CASTLE_CLUSTER_BONUS_REWARD_LABEL";
		public const string CASTLE_GUILD_CAPTURE_BONUS_REWARD_LABEL = "CASTLE_GUILD_CAPTURE_BONUS_REWARD_LABEL";
		public const string CASTLE_GUILD_CAPTURE_REWARD_LABEL = "CASTLE_GUILD_CAPTURE_REWARD_LABEL";
		public const string CASTLE_GUILD_CLUSTER_BONUS_REWARD_LABEL = "CASTLE_GUILD_CLUSTER_BONUS_REWARD_LABEL";
		public const string CASTLE_OWNED_COUNT = "CASTLE_OWNED_COUNT";
		public const string CASTLE_GUILDMATE_CLUSTER_BONUS_REWARD_LABEL = "CASTLE_GUILDMATE_CLUSTER_BONUS_REWARD_LABEL";
		public const string CASTLE_GUILDMATE_REWARD_LABEL = "CASTLE_GUILDMATE_REWARD_LABEL";
		public const string CASTLE_RAIDER_BONUS_REQ_LABEL = "CASTLE_RAIDER_BONUS_REQ_LABEL";
		public const string CASTLE_RAIDER_REQ_LABEL = "CASTLE_RAIDER_REQ_LABEL";
		public const string CASTLE_REWARD_RATE_LABEL = "CASTLE_REWARD_RATE_LABEL";
		public const string CASTLE_REWARD_PER_MIN = "CASTLE_REWARD_PER_MIN";

		/// <summary>
		/// CHAT_FROM and CHAT_TO form a direction pair. The CHANGE_ key sorts before CHAT_ but is
		/// declared after it, so search by name rather than relying on order.
		/// </summary>
		public const string CHAT_FROM = "CHAT_FROM";
		public const string CHAT_JOINGUILD = "CHAT_JOINGUILD";
		public const string CHAT_JOINERROR = "CHAT_JOINERROR";
		public const string CHAT_TO = "CHAT_TO";

		public const string CHANGE_LEADER_MSG = "CHANGE_LEADER_MSG";

		/// <summary>
		/// The header and the message are separate constants, the same split used by the block
		/// confirms.
		/// </summary>
		public const string CLIENT_UPDATED_HEADER = "CLIENT_UPDATED_HEADER";
		public const string CLIENT_UPDATED_MSG = "CLIENT_UPDATED_MSG";

		public const string CONTINUE_DUNGEON_MSG = "CONTINUE_DUNGEON_MSG";

		/// <summary>
		/// Like RECOMMENDED_LABEL_PREFIX further down, this constant holds only the key; any prefix
		/// text comes from the lookup.
		/// </summary>
		public const string COST_LABEL_PREFIX = "COST_LABEL_PREFIX";

		public const string EDIT_GUILD_TAG_INPUT = "EDIT_GUILD_TAG_INPUT";

		/// <summary>
		/// These two keys differ only in a singular versus plural stem, so use the exact identifier
		/// rather than retyping the string.
		/// </summary>
		public const string ENCHANT_DETAILS_LABEL = "ENCHANT_DETAILS_LABEL";
		public const string ENCHANTS_LABEL = "ENCHANTS_LABEL";

		public const string ENEMY_MINES_REFRESH_LABEL = "ENEMY_MINES_REFRESH_LABEL";

		/// <summary>
		/// These ENHANCE_ keys are separate from ENHANCE_LEVEL_LABEL and ENHANCE_MAX_LEVEL_LABEL,
		/// which are declared after the EQUIPMENT_ block.
		/// </summary>
		public const string ENHANCE_AT_MAX_LEVEL = "ENHANCE_AT_MAX_LEVEL";
		public const string ENHANCE_MATERIAL_STACK_DEPLETED = "ENHANCE_MATERIAL_STACK_DEPLETED";

		/// <summary>
		/// Twenty-one EQUIPMENT_ keys: three AFFIX states (NEW, REMOVED, UNLOCKED), LEVEL_MAX,
		/// LOCKED_STATS, twelve STAT_ keys, two UNIT_ keys (DISTANCE, TIME) and the XP_BONUS and
		/// XP_DIFF pair.
		/// </summary>
		public const string EQUIPMENT_AFFIX_NEW = "EQUIPMENT_AFFIX_NEW";
		public const string EQUIPMENT_AFFIX_REMOVED = "EQUIPMENT_AFFIX_REMOVED";
		public const string EQUIPMENT_AFFIX_UNLOCKED = "EQUIPMENT_AFFIX_UNLOCKED";
		public const string EQUIPMENT_LEVEL_MAX = "EQUIPMENT_LEVEL_MAX";
		public const string EQUIPMENT_LOCKED_STATS = "EQUIPMENT_LOCKED_STATS";
		public const string EQUIPMENT_STAT_ATTACK = "EQUIPMENT_STAT_ATTACK";
		public const string EQUIPMENT_STAT_CASTINGTIME = "EQUIPMENT_STAT_CASTINGTIME";
		public const string EQUIPMENT_STAT_CHANNELINGTIME = "EQUIPMENT_STAT_CHANNELINGTIME";
		public const string EQUIPMENT_STAT_COOLDOWN = "EQUIPMENT_STAT_COOLDOWN";
		public const string EQUIPMENT_STAT_EVOLEVEL = "EQUIPMENT_STAT_EVOLEVEL";
		public const string EQUIPMENT_STAT_HEALTH = "EQUIPMENT_STAT_HEALTH";
		public const string EQUIPMENT_STAT_HEALING = "EQUIPMENT_STAT_HEALING";
		public const string EQUIPMENT_STAT_LEVEL = "EQUIPMENT_STAT_LEVEL";
		public const string EQUIPMENT_STAT_MANACOST = "EQUIPMENT_STAT_MANACOST";
		public const string EQUIPMENT_STAT_POWER = "EQUIPMENT_STAT_POWER";
		public const string EQUIPMENT_STAT_RANGE = "EQUIPMENT_STAT_RANGE";
		public const string EQUIPMENT_STAT_STATBOOST = "EQUIPMENT_STAT_STATBOOST";
		public const string EQUIPMENT_UNIT_DISTANCE = "EQUIPMENT_UNIT_DISTANCE";
		public const string EQUIPMENT_UNIT_TIME = "EQUIPMENT_UNIT_TIME";
		public const string EQUIPMENT_XP_BONUS = "EQUIPMENT_XP_BONUS";
		public const string EQUIPMENT_XP_DIFF = "EQUIPMENT_XP_DIFF";

		public const string ENHANCE_LEVEL_LABEL = "ENHANCE_LEVEL_LABEL";
		public const string ENHANCE_MAX_LEVEL_LABEL = "ENHANCE_MAX_LEVEL_LABEL";

		/// <summary>
		/// ERROR_CANTCONNECT has both a BODY key and a TITLE key; ERROR_LOGINFAILED has only a
		/// TITLE key here.
		/// </summary>
		public const string ERROR_CANTCONNECT_BODY = "ERROR_CANTCONNECT_BODY";
		public const string ERROR_CANTCONNECT_TITLE = "ERROR_CANTCONNECT_TITLE";
		public const string ERROR_LOGINFAILED_TITLE = "ERROR_LOGINFAILED_TITLE";

		/// <summary>
		/// Three EVENTS_ rank-state keys: fetching, not rankable and not ranked.
		/// </summary>
		public const string EVENTS_FETCHING_RANK = "EVENTS_FETCHING_RANK";
		public const string EVENTS_NOT_RANKABLE = "EVENTS_NOT_RANKABLE";
		public const string EVENTS_NOT_RANKED = "EVENTS_NOT_RANKED";

		public const string EVOLVE_MATERIALS_LABEL = "EVOLVE_MATERIALS_LABEL";
		public const string EVOLVE_SUCCESS_FLOATY_TEXT = "EVOLVE_SUCCESS_FLOATY_TEXT";

		public const string FINISHED_LABEL = "FINISHED_LABEL";
		public const string FIRST_COMPLETE_REWARD_LABEL = "FIRST_COMPLETE_REWARD_LABEL";
		public const string FLOATYTEXT_DUPLICATE = "FLOATYTEXT_DUPLICATE";
		public const string FREE_LABEL = "FREE_LABEL";

		/// <summary>
		/// Like ITUNES_URL below, this holds the key string, not a web address; any address would
		/// come from the looked-up text.
		/// </summary>
		public const string GOOGLEPLAY_URL = "GOOGLEPLAY_URL";
		/// <summary>
		/// Seventeen GUILD_ keys. GUILD_AUTO_JOIN has separate _OFF and _ON variants, and the group
		/// includes three CONFIRM_ message keys and seven RESTOCK_ keys.
		/// </summary>
		public const string GUILD_AUTO_JOIN = "GUILD_AUTO_JOIN";
		public const string GUILD_AUTO_JOIN_OFF = "GUILD_AUTO_JOIN_OFF";
		public const string GUILD_AUTO_JOIN_ON = "GUILD_AUTO_JOIN_ON";
		public const string GUILD_CASTLE_RANKING_HEADER = "GUILD_CASTLE_RANKING_HEADER";
		public const string GUILD_CONFIRM_DELETE_POST_MSG = "GUILD_CONFIRM_DELETE_POST_MSG";
		public const string GUILD_CONFIRM_KICK_MSG = "GUILD_CONFIRM_KICK_MSG";
		public const string GUILD_CONFIRM_LEAVE_MSG = "GUILD_CONFIRM_LEAVE_MSG";
		public const string GUILD_INFO_LEADER = "GUILD_INFO_LEADER";
		public const string GUILD_MOTD_CLICK = "GUILD_MOTD_CLICK";
		public const string GUILD_RECRUITMENT_MSG_CLICK = "GUILD_RECRUITMENT_MSG_CLICK";
		public const string GUILD_RESTOCK_MAX_LEVEL = "GUILD_RESTOCK_MAX_LEVEL";
		public const string GUILD_RESTOCK_MOREINFO_ITEM = "GUILD_RESTOCK_MOREINFO_ITEM";
		public const string GUILD_RESTOCK_NEXT_COST = "GUILD_RESTOCK_NEXT_COST";
		public const string GUILD_RESTOCK_NEXT_POWER = "GUILD_RESTOCK_NEXT_POWER";
		public const string GUILD_RESTOCK_UNLOCK = "GUILD_RESTOCK_UNLOCK";
		public const string GUILD_RESTOCK_UPGRADE = "GUILD_RESTOCK_UPGRADE";
		public const string GUILD_RESTOCK_UPGRADED = "GUILD_RESTOCK_UPGRADED";

		/// <summary>
		/// A win and loss outcome pair under the HARVESTER_PVP_ prefix.
		/// </summary>
		public const string HARVESTER_PVP_WIN = "HARVESTER_PVP_WIN";
		public const string HARVESTER_PVP_LOSS = "HARVESTER_PVP_LOSS";
		public const string HOURS_LABEL = "HOURS_LABEL";

		public const string IAP_EXTRA = "IAP_EXTRA";
		public const string ITUNES_URL = "ITUNES_URL";

		/// <summary>
		/// The LEVELUP_ keys come in three pairs, each a resource and its MAX form: ENERGY, SPIRIT
		/// and STAMINA.
		/// </summary>
		public const string LEVEL_LABEL = "LEVEL_LABEL";
		public const string LEVELUP_ENERGY = "LEVELUP_ENERGY";
		public const string LEVELUP_MAXENERGY = "LEVELUP_MAXENERGY";
		public const string LEVELUP_MAXSPIRIT = "LEVELUP_MAXSPIRIT";
		public const string LEVELUP_MAXSTAMINA = "LEVELUP_MAXSTAMINA";
		public const string LEVELUP_SPIRIT = "LEVELUP_SPIRIT";
		public const string LEVELUP_STAMINA = "LEVELUP_STAMINA";
		public const string LINKPLAYER_PLAYERINFO = "LINKPLAYER_PLAYERINFO";
		/// <summary>
		/// Four LOADING_ keys: DATA, DUNGEON, GAME and SERVER.
		/// </summary>
		public const string LOADING_DATA = "LOADING_DATA";
		public const string LOADING_DUNGEON = "LOADING_DUNGEON";
		public const string LOADING_GAME = "LOADING_GAME";
		public const string LOADING_SERVER = "LOADING_SERVER";
		public const string LOCKED_ITEM_DESC = "LOCKED_ITEM_DESC";

		/// <summary>
		/// MINUTES_LABEL and HOURS_LABEL (above) are unit labels kept apart from the TIME_AGO_
		/// family below.
		/// </summary>
		public const string MAX_LABEL = "MAX_LABEL";
		public const string MEMBER_COUNT_LABEL = "MEMBER_COUNT_LABEL";
		public const string MINES_REFRESH_LABEL = "MINES_REFRESH_LABEL";
		public const string MINUTES_LABEL = "MINUTES_LABEL";
		public const string MORE_IN = "MORE_IN";

		public const string NEXT_PAGE_BUTTON = "NEXT_PAGE_BUTTON";

		public const string OK_BUTTON = "OK_BUTTON";

		/// <summary>
		/// ORDINAL_FIRST, SECOND and THIRD cover three cases, and ORDINAL_DEFAULT is a fourth key.
		/// Nothing here maps a number to one of these keys; the caller chooses.
		/// </summary>
		public const string ORDINAL_DEFAULT = "ORDINAL_DEFAULT";
		public const string ORDINAL_FIRST = "ORDINAL_FIRST";
		public const string ORDINAL_SECOND = "ORDINAL_SECOND";
		public const string ORDINAL_THIRD = "ORDINAL_THIRD";

		/// <summary>
		/// By its REWARD_ prefix this key would sort into the REWARD_ group below, but its position
		/// changes nothing.
		/// </summary>
		public const string REWARD_PERSONAL_RAIDBOSS_TITLE = "REWARD_PERSONAL_RAIDBOSS_TITLE";

		/// <summary>
		/// Paired with NEXT_PAGE_BUTTON above. The extra space before the equals sign does not
		/// affect the value.
		/// </summary>
		public const string PREVIOUS_PAGE_BUTTON  = "PREVIOUS_PAGE_BUTTON";
		public const string PRIVACY_POLICY_BUTTON = "PRIVACY_POLICY_BUTTON";
		/// <summary>
		/// Four PROFILE_STAT_ keys: DAMAGE, DETAILED_STATS, HEALING and HEALTH.
		/// </summary>
		public const string PROFILE_STAT_DAMAGE = "PROFILE_STAT_DAMAGE";
		public const string PROFILE_STAT_DETAILED_STATS = "PROFILE_STAT_DETAILED_STATS";
		public const string PROFILE_STAT_HEALING = "PROFILE_STAT_HEALING";
		public const string PROFILE_STAT_HEALTH = "PROFILE_STAT_HEALTH";
		public const string PURCHASE_DUNGEON_HEADER = "PURCHASE_DUNGEON_HEADER";
		public const string PVP_REWARD_MULTIPLIER = "PVP_REWARD_MULTIPLIER";
		public const string PVP_WIN_STREAK = "PVP_WIN_STREAK";

		/// <summary>
		/// Four RAIDBOSS_ state keys: damage cap reached, heroes defeated, in progress and out of
		/// time.
		/// </summary>
		public const string RAIDBOSS_DAMAGE_CAP_REACHED = "RAIDBOSS_DAMAGE_CAP_REACHED";
		public const string RAIDBOSS_HEROES_DEFEATED = "RAIDBOSS_HEROES_DEFEATED";
		public const string RAIDBOSS_IN_PROGRESS = "RAIDBOSS_IN_PROGRESS";
		public const string RAIDBOSS_OUT_OF_TIME = "RAIDBOSS_OUT_OF_TIME";

		public const string RANK_PRIZE = "RANK_PRIZE";

		public const string RECOMMENDED_LABEL_PREFIX = "RECOMMENDED_LABEL_PREFIX";
		/// <summary>
		/// Fifteen REFILL_ keys, three per resource (DESC, HEADER, HEADER_ERR) for ENERGY,
		/// KOHENERGY, RAIDBOSS, SPIRIT and STAMINA. IStaticPlayerLevel has a max value for each of
		/// the same five resources.
		/// </summary>
		public const string REFILL_ENERGY_DESC = "REFILL_ENERGY_DESC";
		public const string REFILL_ENERGY_HEADER = "REFILL_ENERGY_HEADER";
		public const string REFILL_ENERGY_HEADER_ERR = "REFILL_ENERGY_HEADER_ERR";
		public const string REFILL_KOHENERGY_DESC = "REFILL_KOHENERGY_DESC";
		public const string REFILL_KOHENERGY_HEADER = "REFILL_KOHENERGY_HEADER";
		public const string REFILL_KOHENERGY_HEADER_ERR = "REFILL_KOHENERGY_HEADER_ERR";
		public const string REFILL_RAIDBOSS_DESC = "REFILL_RAIDBOSS_DESC";
		public const string REFILL_RAIDBOSS_HEADER = "REFILL_RAIDBOSS_HEADER";
		public const string REFILL_RAIDBOSS_HEADER_ERR = "REFILL_RAIDBOSS_HEADER_ERR";
		public const string REFILL_SPIRIT_DESC = "REFILL_SPIRIT_DESC";
		public const string REFILL_SPIRIT_HEADER = "REFILL_SPIRIT_HEADER";
		public const string REFILL_SPIRIT_HEADER_ERR = "REFILL_SPIRIT_HEADER_ERR";
		public const string REFILL_STAMINA_DESC = "REFILL_STAMINA_DESC";
		public const string REFILL_STAMINA_HEADER = "REFILL_STAMINA_HEADER";
		public const string REFILL_STAMINA_HEADER_ERR = "REFILL_STAMINA_HEADER_ERR";
		public const string RETRY_BUTTON = "RETRY_BUTTON";
		/// <summary>
		/// This REWARD_ block holds eight _TITLE keys plus label keys. REWARD_STAT_BOOST and
		/// REWARD_STAT_BOOST_MAX are a base and max pair, and REWARDS_AVAILABLE sorts in by its
		/// plural stem.
		/// </summary>
		public const string REWARD_CONTINUE_DESC = "REWARD_CONTINUE_DESC";
		public const string REWARD_DAMAGE_LABEL = "REWARD_DAMAGE_LABEL";
		public const string REWARD_DEFEAT_TITLE = "REWARD_DEFEAT_TITLE";
		public const string REWARD_DUNGEON_TITLE = "REWARD_DUNGEON_TITLE";
		public const string REWARD_EVENT_TITLE = "REWARD_EVENT_TITLE";
		public const string REWARD_GOAL_TITLE = "REWARD_GOAL_TITLE";
		public const string REWARD_LABEL = "REWARD_LABEL";
		public const string REWARD_PURCHASE_TITLE = "REWARD_PURCHASE_TITLE";
		public const string REWARD_RAIDBOSS_TITLE = "REWARD_RAIDBOSS_TITLE";
		public const string REWARD_REWARDS_TITLE = "REWARD_REWARDS_TITLE";
		public const string REWARD_STAT_BOOST = "REWARD_STAT_BOOST";
		public const string REWARD_STAT_BOOST_MAX = "REWARD_STAT_BOOST_MAX";
		public const string REWARD_TOTAL_DAMAGE_LABEL = "REWARD_TOTAL_DAMAGE_LABEL";
		public const string REWARDS_AVAILABLE = "REWARDS_AVAILABLE";
		public const string REWARD_VICTORY_TITLE = "REWARD_VICTORY_TITLE";
		
		/// <summary>
		/// Eighteen SETTINGS_ keys. SETTINGS_VERSION, ASSETSVERSION and DATAVERSION are lookup
		/// keys, not version numbers, and SHOWCRIT has a separate SHOWCRIT_ALLY variant.
		/// </summary>
		public const string SETTINGS_ASSETSVERSION = "SETTINGS_ASSETSVERSION";
		public const string SETTINGS_BGM = "SETTINGS_BGM";
		public const string SETTINGS_CHANGELOCALE = "SETTINGS_CHANGELOCALE";
		public const string SETTINGS_CHANGENAME = "SETTINGS_CHANGENAME";
		public const string SETTINGS_CONNECTED = "SETTINGS_CONNECTED";
		public const string SETTINGS_DATAVERSION = "SETTINGS_DATAVERSION";
		public const string SETTINGS_DISCONNECTED = "SETTINGS_DISCONNECTED";
		public const string SETTINGS_GOOGLEPLAY_ACHIEVEMENTS = "SETTINGS_GOOGLEPLAY_ACHIEVEMENTS";
		public const string SETTINGS_GOOGLEPLAY_SIGNIN = "SETTINGS_GOOGLEPLAY_SIGNIN";
		public const string SETTINGS_PLAYER = "SETTINGS_PLAYER";
		public const string SETTINGS_POPUP_TITLE = "SETTINGS_POPUP_TITLE";
		public const string SETTINGS_SFX = "SETTINGS_SFX";
		public const string SETTINGS_SHOWCOMBAT = "SETTINGS_SHOWCOMBAT";
		public const string SETTINGS_SHOWCRIT = "SETTINGS_SHOWCRIT";
		public const string SETTINGS_SHOWCRIT_ALLY = "SETTINGS_SHOWCRIT_ALLY";
		public const string SETTINGS_SHOWDAMAGE = "SETTINGS_SHOWDAMAGE";
		public const string SETTINGS_SHOWSKILL = "SETTINGS_SHOWSKILL";
		public const string SETTINGS_VERSION = "SETTINGS_VERSION";

		/// <summary>
		/// Five STORE_ keys; STORE_GUILD_POINTS_HEADER has a separate _MEMBER variant.
		/// </summary>
		public const string STORE_INSTOCK = "STORE_INSTOCK";
		public const string STORE_GUILD_POINTS_HEADER = "STORE_GUILD_POINTS_HEADER";
		public const string STORE_GUILD_POINTS_HEADER_MEMBER = "STORE_GUILD_POINTS_HEADER_MEMBER";
		public const string STORE_GUILD_RESTOCK = "STORE_GUILD_RESTOCK";
		public const string STORE_JOIN_GUILD = "STORE_JOIN_GUILD";

		public const string SUPPORT_BUTTON = "SUPPORT_BUTTON";

		/// <summary>
		/// TIME_AGO_MONTH and TIME_AGO_MONTHS are distinct keys, so the caller picks the singular
		/// or plural form by identifier.
		/// </summary>
		public const string TIME_AGO_DAYS = "TIME_AGO_DAYS";
		public const string TIME_AGO_HOURS = "TIME_AGO_HOURS";
		public const string TIME_AGO_MINUTES = "TIME_AGO_MINUTES";
		public const string TIME_AGO_MONTH = "TIME_AGO_MONTH";
		public const string TIME_AGO_MONTHS = "TIME_AGO_MONTHS";
		public const string TIME_AGO_SECONDS = "TIME_AGO_SECONDS";
		public const string TIME_AGO_YEAR = "TIME_AGO_YEAR";
		/// <summary>
		/// Four more TIME_ keys, outside the AGO family: available, expired, finished label and
		/// time-left label.
		/// </summary>
		public const string TIME_AVAILABLE = "TIME_AVAILABLE";
		public const string TIME_EXPIRED = "TIME_EXPIRED";
		public const string TIME_FINISHED_LABEL = "TIME_FINISHED_LABEL";
		public const string TIME_LEFT_LABEL = "TIME_LEFT_LABEL";

		/// <summary>
		/// Ten TOWN_ keys. TOS_BUTTON follows them only by alphabetical position.
		/// </summary>
		public const string TOWN_CASTLE = "TOWN_CASTLE";
		public const string TOWN_CASTLE_GUILD = "TOWN_CASTLE_GUILD";
		public const string TOWN_DUNGEONS = "TOWN_DUNGEONS";
		public const string TOWN_ELITE = "TOWN_ELITE";
		public const string TOWN_GUILD = "TOWN_GUILD";
		public const string TOWN_HARVESTER = "TOWN_HARVESTER";
		public const string TOWN_HEROES = "TOWN_HEROES";
		public const string TOWN_MULTIPLAYER = "TOWN_MULTIPLAYER";
		public const string TOWN_PERSONALBOSS = "TOWN_PERSONALBOSS";
		public const string TOWN_RAIDBOSS = "TOWN_RAIDBOSS";
		public const string TOS_BUTTON = "TOS_BUTTON";

		public const string UNBLOCK_CONFIRM_HEADER = "UNBLOCK_CONFIRM_HEADER";
		public const string UNBLOCK_CONFIRM_MSG = "UNBLOCK_CONFIRM_MSG";
		/// <summary>
		/// UNLOCK_BUTTON and UNLOCKS_IN_LABEL differ by one letter in the stem; use the identifiers
		/// to avoid mixing them up.
		/// </summary>
		public const string UNLOCK_BUTTON = "UNLOCK_BUTTON";
		public const string UNLOCKS_IN_LABEL = "UNLOCKS_IN_LABEL";
		public const string UPDATE_BUTTON = "UPDATE_BUTTON";
		public const string UPGRADE_BUTTON = "UPGRADE_BUTTON";
		/// <summary>
		/// The digit in the name is also in the value, which matches the identifier character for
		/// character.
		/// </summary>
		public const string UPGRADE_LEVEL0_ITEM_HEADER = "UPGRADE_LEVEL0_ITEM_HEADER";

		/// <summary>
		/// Four VIP_ keys. ACTIVATE and ACTIVATED differ only by their suffix.
		/// </summary>
		public const string VIP_ACTIVATE = "VIP_ACTIVATE";
		public const string VIP_ACTIVATED = "VIP_ACTIVATED";
		public const string VIP_ADD_TIME = "VIP_ADD_TIME";
		public const string VIP_EXTENDED = "VIP_EXTENDED";
		}
	}
