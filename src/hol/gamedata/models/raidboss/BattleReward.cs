/*
 * Server-sent record of a boss battle reward, tied to a player and a battle category, with an
 * activation time and a reward percentage. Claimability comes from the static battle category: the
 * reward counts as one claimable item only for the current player, and only when the category has
 * loot or currency rewards.
 */
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.loot;

namespace mastermind.hol.gamedata.models.raidboss {
	public class BattleReward : RemoteModel, IClaimableModel {
		public string PlayerId { get; set; }
		public int BattleCategoryId { get; set; }
		public int TimeActivated { get; set; }
		public float RewardPercentage { get; set; }

		// Cached Values
		public IStaticBattleCategory StaticBattleCategory {
			get {
				var staticBattleCategory = StaticDataModel.Instance.Get<IStaticBattleCategory>(BattleCategoryId);
				// A missing category is logged and null is returned, which makes NumClaimable
				// return 0.
				if (staticBattleCategory == null) {
					Logger.Error("Unable to display battle reward for player id: {0}, since battle category with id: {1} is null", PlayerId, BattleCategoryId);
				}
				return staticBattleCategory;
			}
		}
		
		public bool IsClaimable() {
			return NumClaimable() > 0;
		}


		public int NumClaimable()
		{
            // Each access to StaticBattleCategory repeats the lookup, so a valid category is
            // fetched up to three times in one call.
            if (PlayerId == RemoteDataModel.Instance.Player.Id && StaticBattleCategory != null) {
				var lootsInCategory = StaticLootCategory.GetLootInCategory(StaticBattleCategory.LootCategoryGroupId);

				if (lootsInCategory != null && lootsInCategory.Count > 0)
				{
					// Returns at most 1, however many loot entries or currency rewards exist.
					return 1;
				}
				
				var currencyRewards = StaticBattleCategory.CurrencyRewards;
				if (currencyRewards != null && currencyRewards.Count > 0) {
					return 1;
				}
			}

			return 0;
		}

	}
}
