/*
 * Shared, lazily created holder of the latest guild and whisper chat message lists, which raises
 * events when they are refreshed. Initialize must be given a chat manager before any refresh can
 * happen. It subscribes to new-message notifications and fetches both channels at once. Each
 * refresh replaces a stored list with whatever the manager returns, and a guild change from
 * RemoteDataModel clears the guild list.
 */
using System.Collections.Generic;
using System.ComponentModel;

using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.chat;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.chat
{
    public class ChatNotificationProxy
    {
        public event PropertyChangedEventHandler GuildChatMessagesUpdated;
        public event PropertyChangedEventHandler WhisperChatMessagesUpdated;

        private static ChatNotificationProxy _instance;
        private IChatManager _chatManager = null;
        private List<ChatMessage> _guildChatMessages;
        private List<ChatMessage> _whisperChatMessages;

		public ChatNotificationProxy()
		{
			_guildChatMessages = new List<ChatMessage>();
			_whisperChatMessages = new List<ChatMessage>();
            RemoteDataModel.Instance.GuildChanged += OnGuildChanged;
		}

        /// <summary>
        /// The constructor is also public, so other instances can exist besides this shared one,
        /// and each subscribes to GuildChanged.
        /// </summary>
        public static ChatNotificationProxy Instance
        {
            get 
            {
                if (_instance == null)
                {
                    _instance = new ChatNotificationProxy();
                }

                return _instance;
            }
        }

        public void Initialize(IChatManager chatManager)
        {
            _chatManager = chatManager;

            // Each call adds another handler, so calling Initialize twice makes every received
            // message trigger two refreshes.
            _chatManager.ChatMessageRecieved += ((name, messages) => UpdateMessageCounts());

            // Fills both lists right away instead of waiting for the first message.
            UpdateMessageCounts();
        }

		/// <summary>
		/// Drops messages from the previous guild without raising an event; the list fills again on
		/// the next refresh.
		/// </summary>
		private void OnGuildChanged(object sender, PropertyChangedEventArgs e)
		{
			_guildChatMessages = new List<ChatMessage>();
		}

        /// <summary>
        /// Requests both channels through callbacks. Each callback replaces its list before firing
        /// its event, so handlers read the new list through GuildChatMessages or
        /// WhisperChatMessages.
        /// </summary>
        private void UpdateMessageCounts()
        {
            _chatManager.MessagesForChannel(
                PubnubUtil.ChannelNameForType(ChannelType.Guild),
                messages =>
                {
                    _guildChatMessages = messages;

                    if (GuildChatMessagesUpdated != null)
                    {
                        GuildChatMessagesUpdated(this, new PropertyChangedEventArgs("guildChatMessages"));
                    }
                }
            );

            _chatManager.MessagesForChannel(
                PubnubUtil.ChannelNameForType(ChannelType.Whisper),
                messages =>
                {
                    _whisperChatMessages = messages;

                    if (WhisperChatMessagesUpdated != null)
                    {
                        WhisperChatMessagesUpdated(this, new PropertyChangedEventArgs("whisperChatMessages"));
                    }
                }
            );
        }

        /// <summary>
        /// Returns the stored list itself, not a copy; a later refresh assigns a new reference
        /// instead.
        /// </summary>
        public List<ChatMessage> GuildChatMessages()
        {
            return _guildChatMessages;
        }

        public List<ChatMessage> WhisperChatMessages()
        {
            return _whisperChatMessages;
        }
    }
}
