/*
 * Maps a pub/sub message type string to the class it deserializes into and to whether a contract
 * resolver is used. The lookup dictionary is built from the static table on the first call and
 * shared by all instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using mastermind.gamedata.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.chat;
using mastermind.hol.gamedata.models.castles;

namespace mastermind.hol.gamedata.models.chat
{
    public class HolPubsubMessageMapping : IPubsubMessageMapping
    {
		private static Dictionary<string, IPubsubMessageMap> _pubSub = null;
		/// <summary>
		/// Each entry is a key, a target type and a resolver flag. Keys must be unique, or
		/// ToDictionary throws on the first lookup.
		/// </summary>
		private static TripList<string, Type, bool> _mapping = new TripList<string, Type, bool>()
		{
            { ChatMessage.ChatMessageClientType, typeof(ChatMessage), false },
            { "koh_castles", typeof(KohCastles), true },
			{ "koh_castle", typeof(KohCastle), true }
        };

        public IPubsubMessageMap GetMapping(string messageType)
        {
			
            if (_pubSub == null)
			{
                _pubSub = _mapping.ToDictionary(x => x.Item1, x => (IPubsubMessageMap)new HolPubsubMessage() {Type = x.Item2, UseContractResolver = x.Item3});

			}

			// Unknown message types return null instead of throwing.
			if (_pubSub.ContainsKey(messageType))
			{
                return _pubSub[messageType];
			}

			return null;
		}
    }
}
