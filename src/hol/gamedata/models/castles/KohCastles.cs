/*
 * Pub/sub message carrying a snapshot of all Koh castles, their guild ranking scores and the world
 * name.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.chat;

namespace mastermind.hol.gamedata.models.castles
{
	public class KohCastles : PubSubMessage
	{
		public KohCastles() :
			base()
		{

		}

		public List<KohCastle> Castles { get; set; }
				
		public List<KohGuildRanking> GuildRankings { get; set; }
				
		public String WorldName;
	}
}
