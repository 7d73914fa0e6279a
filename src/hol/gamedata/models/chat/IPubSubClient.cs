/*
 * Generic publish/subscribe client. Initialize takes publish, subscribe and secret keys plus an
 * IPubsubMessageMapping, and every generic call is constrained to IPubSubMessage types. Results
 * come back through callbacks, and incoming messages arrive through MessageReceived.
 */
using System;
using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.chat
{
    public interface IPubSubClient
    {
        event MessageReceivedHandler<IPubSubMessage> MessageReceived;

        void Initialize( string pubKey, string subKey, string secretKey, IPubsubMessageMapping classMap );

        /// <summary>
        /// The single-channel fetch passes a success flag along with its list, while the
        /// multi-channel fetch takes a count per channel and passes back only the list.
        /// </summary>
        void MessagesForChannel<T>( string channelName, int count, Action<bool, List<T>> callback ) where T : IPubSubMessage;
        void MessagesForChannels<T>( List<string> channelNames, int countPerChannel, Action<List<T>> callback ) where T : IPubSubMessage;

        void Publish<T>( string channelName, T message, Action<bool> callback ) where T : IPubSubMessage;

        void Subscribe<T>( List<string> channelNames, Action<bool> callback ) where T : IPubSubMessage;
        void Subscribe<T>( string channelName, Action<bool> callback ) where T : IPubSubMessage;
        void Unsubscribe( string channelName, Action<bool> callback );

        void UnsubscribeAll();

        void Close();
    }
}
