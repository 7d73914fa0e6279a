using mastermind.hol.gamedata.models;

namespace mastermind.hol.gamedata.util
{
	public static class PubnubUtil
	{
		/// <summary>
		/// The channel the server gave for the type; whispers arrive on the player's own channel.
		/// Null before the server has sent the channels.
		/// </summary>
		public static string ChannelNameForType(ChannelType type)
		{
			var channels = RemoteDataModel.Instance.PubnubChannels;
			if (channels == null)
			{
				return null;
			}
			switch (type)
			{
			case ChannelType.Guild:
				return channels.GuildChannel;
			case ChannelType.Whisper:
				return channels.PlayerChannel;
			case ChannelType.Koh:
				return channels.KohChannel;
			default:
				return channels.WorldChannel;
			}
		}
	}
}
