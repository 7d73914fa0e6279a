/*
 * Treats a player's Koh reward as a named score record that always reports exactly one claimable
 * unit.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models;
using Attributes = mastermind.hol.gamedata.models.common;

namespace Assets.Plugins.privevel.gamedata.models.castles
{
	public class KohPlayerReward : AtomicScoreTracker, IClaimableModel
	{
		public KohPlayerReward() :
			base()
		{

		}

        public int NumClaimable()
        {
            // Fixed at 1 whatever the score holds.
            return 1;
        }
	}
}
