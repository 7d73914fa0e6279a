/*
 * Chat message sent between players over pub/sub, with optional recipient fields. Every
 * constructor stamps the same version and client type. That client type string is also the key
 * HolPubsubMessageMapping uses to deserialize incoming chat messages into this class. The text is
 * stored as given and filtered only when it is read.
 */
using System;
using Newtonsoft.Json;
using System.Text.RegularExpressions;

using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.property;

namespace mastermind.hol.gamedata.models.chat
{
	public class ChatMessage : PubSubMessage
	{
		public const int ChatMessageVersion = 2;
		/// <summary>
		/// Changing this value changes which incoming pub/sub messages are mapped to ChatMessage.
		/// </summary>
		public const string ChatMessageClientType = "chat_message";

		public ChatMessage() : base()
		{
			this.Version = ChatMessageVersion;
			this.ClientType = ChatMessageClientType;
		}

		/// <summary>
		/// Leaves all recipient fields null, for a message with no addressee.
		/// </summary>
		public ChatMessage(string channel, string locale, string senderPlayerId, string senderPlayerName, string senderPlayerGuildTag, string message) : this(channel, locale, senderPlayerId, senderPlayerName, senderPlayerGuildTag, null, null, null, message)
		{

		}

		/// <summary>
		/// Passes the channel to the PubSubMessage base. The parameterless constructor leaves the
		/// channel at the base default.
		/// </summary>
		public ChatMessage(string channel, string locale, string senderPlayerId, string senderPlayerName, string senderPlayerGuildTag, string recipientPlayerId, string recipientPlayerName, string recipientPlayerGuildTag, string message) : base(channel)
		{
			this.Locale = locale;
			this.SenderPlayerId = senderPlayerId;
			this.SenderPlayerName = senderPlayerName;
			this.SenderPlayerGuildTag = senderPlayerGuildTag;
			this.Message = message;
			this.RecipientPlayerId = recipientPlayerId;
			this.RecipientPlayerName = recipientPlayerName;
			this.RecipientPlayerGuildTag = recipientPlayerGuildTag;
			this.Version = ChatMessageVersion;
			this.ClientType = ChatMessageClientType;
		}

		public string SenderPlayerId { get; set; }
		public string SenderPlayerName { get; set; }
		public string SenderPlayerGuildTag { get; set; }
		public string RecipientPlayerId { get; set; }
		public string RecipientPlayerName { get; set; }
		public string RecipientPlayerGuildTag { get; set; }
		public string Locale { get; set; }

		private string _message;

		public string Message 
		{
			// The stored text is never changed, and censoring and trimming run on every read.
			// Changes to the profanity pattern or the length limit therefore apply to messages
			// already held. A null message reads as null.
			get
			{
				string input = _message;
				if (input == null)
				{
					return null;
				}
                // Each match of the current pattern becomes four asterisks, and then the text is
                // cut to ChatMaxMessageLength characters. Because censoring runs first, the limit
                // counts the asterisks, so a 10-letter match takes up 4 characters.
                string pattern = RemoteDataModel.Instance.ProfanityPattern.Pattern;

                // detect profanity
				string censoredWith = Regex.Replace(input, pattern, "****");

				// Trim this chat
				string output = censoredWith.Substring(0, Math.Min(censoredWith.Length, StaticGameProp.ChatMaxMessageLength));

				return output;
			}

			set 
			{
				_message = value;
			}
		}

		/**
		 * toString is used for debugging and logging.
		 */
		public override string ToString() {
			// Reads Message through its getter, so logs show the censored, trimmed text rather
			// than the stored value.
			return String.Format("ChatMessage: Id: {0}, Channel: {1}, SenderPlayerId: {2}, SenderPlayerName: {3}, SenderPlayerGuildTag: {4}, RecipientPlayerId: {5}, RecipientPlayerName: {6}, RecipientPlayerGuildTag: {7}, Message: {8}, TimeCreated: {9}, Version: {10}", Id, Channel, SenderPlayerId, SenderPlayerName, SenderPlayerGuildTag, RecipientPlayerId, RecipientPlayerName, RecipientPlayerGuildTag, Message, TimeCreated, Version);
		}
	}
}
