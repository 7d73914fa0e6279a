/*
 * Base for server-supplied models, holding a string Id, a numeric UniqueId, a client type and a
 * creation time. It derives MenuId from those ids.
 */
using System;
using Newtonsoft.Json;

using mastermind.gamedata.models.common;
using mastermind.gamedata.models.harvester;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.leaderboard;
using mastermind.hol.gamedata.models.iap;
using mastermind.hol.gamedata.models.local_notifications;
using mastermind.hol.gamedata.models.news;

namespace mastermind.hol.gamedata.models.common
{
	public class RemoteModel : IHolModel, IRemoteModel
	{
		public RemoteModel()
		{

		}

		public String Id { get; set; }
				
		public Int32 UniqueId { get; set; }
				
		public String ClientType { get; set; }

		public DateTime TimeCreated { get; set; }

		[JsonIgnore]
		public virtual string MenuId
		{
			get
			{
				// A positive UniqueId wins, then an Id other than null or "0". With neither, a
				// warning is logged and "0" is returned, so all such models share that menu id.
				if (this.UniqueId > 0)
				{
					return this.UniqueId.ToString();
				}
				if (this.Id != "0" && this.Id != null)
				{
					return this.Id;
				}
				mastermind.core.util.Logger.Warn("[{0} Doesn\'t have a unique id, please override MenuId in Subclass]", this);
				return "0";
			}
		}
	}
}
