/*
 * Holds one prize tier of an event leaderboard: the currency and loot rewards for a rank range,
 * plus a menu id and a localized title derived from a zero-based unique id. Fill both reward lists
 * before calling Initialize, because it copies the rank range from the first currency reward, or
 * else from the first loot reward. Featured loot is expanded from each loot reward's static loot
 * category and sorted for display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.loot;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.leaderboard.view
{
	public class MainEventReward : IHolModel, IMainEventReward
	{
		
		private int _uniqueId;
		
		private List<LeaderboardTierCurrencyReward> _currencyRewards = new List<LeaderboardTierCurrencyReward>();
		
		public List<LeaderboardTierLootReward> LootRewards = new List<LeaderboardTierLootReward>();

		
		public MainEventReward()
		{
		}

		public string MenuId
		{
			get
			{
				return _uniqueId.ToString();
			}
		}

		public List<LeaderboardTierCurrencyReward> CurrencyRewards
		{
			get
			{
				return _currencyRewards;
			}
		}

		public string DisplayName
		{
			get
			{
				// The id is zero-based, so id 0 fills the RANK_PRIZE pattern with the ordinal of 1
				// and id 2 with the ordinal of 3.
				return string.Format(LocalizationModel.Instance.Get("RANK_PRIZE"), StringUtil.AddOrdinal(_uniqueId + 1));
			}
		}

		public bool HasLoot
		{
			get
			{
				return LootRewards.Any();
			}
		}

		public int MinRank { get; private set; }

		public int MaxRank { get; private set; }

		public void Initialize(int uniqueId)
		{
			_uniqueId = uniqueId;
			// The range comes from the first currency reward even when loot rewards exist. With
			// both lists empty, MinRank and MaxRank keep their previous values, which is 0 on a
			// new object.
			if (CurrencyRewards.Any())
			{
				MinRank = CurrencyRewards[0].MinRank;
				MaxRank = CurrencyRewards[0].MaxRank;
			}
			else if (LootRewards.Any())
			{
				MinRank = LootRewards[0].MinRank;
				MaxRank = LootRewards[0].MaxRank;
			}
		}

		public List<IStaticLoot> GetFeaturedLoot()
		{
			List<IStaticLoot> staticLoots = new List<IStaticLoot>();
			foreach (LeaderboardTierLootReward lootReward in LootRewards)
			{
				// Loot from every category is appended, so an entry found in two categories
				// appears twice.
				staticLoots.AddRange(StaticLootCategory.GetLootInCategory(lootReward.StaticLootGroupCategoryId));
			}
			// OrderBy is a stable sort, so entries with equal DisplayOrder keep their category
			// order.
			return staticLoots.OrderBy(x => x.DisplayOrder).ToList();
		}

		public int GetCurrencyReward(CurrencyType currencyType)
		{
			// The first reward of the requested type wins, and later entries of the same type are
			// ignored. A type with no entry returns 0.
			foreach (LeaderboardTierCurrencyReward currencyReward in CurrencyRewards)
			{
				if (currencyReward.Type != currencyType)
				{
					continue;
				}
				return currencyReward.Amount;
			}
			return 0;
		}
	}
}
