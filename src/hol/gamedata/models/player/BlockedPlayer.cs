/*
 * A remote model naming one blocked player by id and by name.
 */
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.player
{
  public class BlockedPlayer : RemoteModel
  {
    public BlockedPlayer()
    {
    }

    public string BlockedPlayerId { get; set; }
    public string BlockedPlayerName { get; set; }
  }
}
