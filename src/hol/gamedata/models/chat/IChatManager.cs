/*
 * Chat layer over channels that subscribes, publishes, fetches history, unsubscribes and closes,
 * reporting results through callbacks and raising ChatMessageRecieved with lists of ChatMessage.
 * Because MessageReceivedHandler requires IPubSubMessage, ChatMessage must implement it.
 */
using System;
using System.Collections.Generic;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.chat
{
    public interface IChatManager
    {
        event MessageReceivedHandler<ChatMessage> ChatMessageRecieved;

        void Subscribe( string channelName, System.Action<bool> callback );
        void Subscribe( List<string> channelNames, System.Action<bool> callback );

        /// <summary>
        /// forceWhisper defaults to false, so callers may omit it.
        /// </summary>
        void Publish( string channelName, ChatMessage message, System.Action<bool> callback, bool forceWhisper = false );

        void MessagesForChannels( List<string> channelNames, System.Action<List<ChatMessage>> callback );
        void MessagesForChannel( string channelName, System.Action<List<ChatMessage>> callback );

        void UnsubscribeAll();

        void Close();

        string WhisperCommandForPlayerName( string playerName );

        ChannelType ChannelTypeForMessage( ChatMessage chatMessage );
    }
}
