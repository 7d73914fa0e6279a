/*
 * Signature for callbacks that are handed one received socket message as text.
 */
namespace socketservertest
{
public delegate void SocketMessageReceivedHandler( string message );
}
