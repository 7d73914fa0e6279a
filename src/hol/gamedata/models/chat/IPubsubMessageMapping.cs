/*
 * Looks up the IPubsubMessageMap for a message type string.
 */
namespace mastermind.hol.gamedata.models.chat
{
    public interface IPubsubMessageMapping
    {
        IPubsubMessageMap GetMapping( string messageType );
    }
}
