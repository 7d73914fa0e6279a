/*
 * Named score record whose Name serves as its menu id, replacing RemoteModel's choice based on
 * ids.
 */
using System;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.common
{
	public class AtomicScoreTracker : RemoteModel
	{
		public AtomicScoreTracker() :
			base()
		{

		}

		public String Name { get; set; }

		public Int64 Score { get; set; }

		[JsonIgnore]
		public override string MenuId
		{
			get
			{
				return this.Name;
			}
		}
	}
}
