/*
 * Event delegate that delivers a channel name and a batch of messages constrained to
 * IPubSubMessage.
 */
using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.chat
{
    public delegate void MessageReceivedHandler<T>( string channelName, List<T> messages ) where T : IPubSubMessage;
}
