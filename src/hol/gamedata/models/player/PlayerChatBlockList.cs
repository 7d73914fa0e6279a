/*
 * A remote model holding the player's chat block list; the constructor starts the list empty
 * rather than null.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.player
{
  public class PlayerChatBlockList : RemoteModel
  {
    public PlayerChatBlockList()
    {
      BlockedPlayers = new List<BlockedPlayer>();
    }

    public List<BlockedPlayer> BlockedPlayers { get; set; }
  }
}
