using mastermind.hol.gamedata.models;

namespace mastermind.hol.gamedata.util
{
	public static class StaticDataUtil
	{
		/// <summary>
		/// Where the server publishes the static data database in use; null before metadata
		/// arrives.
		/// </summary>
		public static string GetHolDbUrl(GameMetadata metadata)
		{
			return metadata != null ? metadata.HolDbUrl : null;
		}
	}
}
