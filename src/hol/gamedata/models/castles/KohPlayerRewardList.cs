/*
 * Remote model wrapping the list of Koh player rewards, each a named score claimable once.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models;
using Assets.Plugins.privevel.gamedata.models.castles;

namespace mastermind.hol.gamedata.models.castles
{
	public class KohPlayerRewardList : RemoteModel
	{
		public KohPlayerRewardList() :
			base()
		{

		}

		public List<KohPlayerReward> PlayerRewards { get; set; }
				
	}
}
