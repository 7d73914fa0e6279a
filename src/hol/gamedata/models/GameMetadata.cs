using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models
{
	/// <summary>
	/// Server metadata about the game's data, such as where its static data is published.
	/// </summary>
	public class GameMetadata : RemoteModel
	{
		public string HolDbUrl { get; set; }
	}
}
