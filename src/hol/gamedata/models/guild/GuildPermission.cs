/*
 * String constants naming guild permissions; IStaticGuildRank.Permissions is a list of strings,
 * and these consts give callers fixed names to compare with instead of repeating literals.
 */
namespace mastermind.hol.gamedata.models.guild
{
	public static class GuildPermission
	{
		public const string AcceptJoinRequest = "accept_join_request";
		public const string ChangeAutojoinSetting = "change_autojoin_setting";
		public const string EditMotd = "edit_motd";
		public const string DeleteWallPost = "delete_wall_post";
		public const string KickMember = "kick_member";
		public const string GuildStoreRestock = "guild_store_restock";
		public const string DisbandGuild = "disband_guild";
		public const string ChangeRank = "change_rank";
		public const string ChangeLeader = "change_leader";
	}
}
