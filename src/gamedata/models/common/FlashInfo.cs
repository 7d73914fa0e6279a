/*
 * Plain data models for what a player gained or had change at once. This covers salvaged loot,
 * before-and-after values for league, trophies, level and VIP state, XP totals, and lists of
 * earned currency, items, equipment and resources. Each earned entry carries a Source that records
 * its origin as ids such as crate, dungeon or goal, plus a SourceType. StateChange keeps its
 * values as strings and turns them into 64-bit numbers only when asked.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.castles;
using Attributes = mastermind.hol.gamedata.models.common;

namespace mastermind.gamedata.models.common
{
	public class SalvageLootInfo : RemoteModel
    {
		public SalvageLootInfo(): base()
		{

		}

		public Int32 RewardUniqueId { get; set; }
		public mastermind.hol.gamedata.models.loot.LootType LootType { get; set; }
		public Int32 DuplicateRewardStaticId { get; set; }
	}
		
	public class StateChange : RemoteModel
    {
		public StateChange() : base()
		{

		}

        public String OldValue { get; set; }
        public String NewValue { get; set; }

        /// <summary>
        /// New value minus old value, each parsed on demand. A missing side counts as 0, so old "5"
        /// and new null gives -5.
        /// </summary>
        public long GetDiffAsLong()
        {
            return GetNewValueAsLong() - GetOldValueAsLong();
        }

        public long GetOldValueAsLong()
        {
            // Null or empty reads as 0. Other non-numeric text makes Int64.Parse throw
            // FormatException, and values outside the Int64 range throw OverflowException.
            return string.IsNullOrEmpty(OldValue) ? 0 : Int64.Parse(OldValue);
        }

        public long GetNewValueAsLong()
        {
            return string.IsNullOrEmpty(NewValue) ? 0 : Int64.Parse(NewValue);
        }

        /// <summary>
        /// True only when both sides are non-empty. GetDiffAsLong does not check this and reads a
        /// missing side as 0.
        /// </summary>
        public bool HasValues()
        {
            return !string.IsNullOrEmpty(OldValue) && !string.IsNullOrEmpty(NewValue);
        }
    }

	/// <summary>
	/// Does not derive from RemoteModel like the other classes here, so it has no Id or MenuId, and
	/// base() is simply the object constructor.
	/// </summary>
	public class Source
    {
		public Source() : base()
		{
		}

		public Boolean AutoClaimed { get; set; }

		public Int32 CrateId { get; set; }

		public Int32 DungeonId { get; set; }

		public Int32 GoalId { get; set; }

		public String IapProductId { get; set; }

		public Int32 ItemId { get; set; }

		public Int32 LeaderboardId { get; set; }

		public Int32 LeagueId { get; set; }

		public Int32 PvpHarvesterId { get; set; }

	    public Int32 MonsterId { get; set; }

        public Int32 BattleCategoryId { get; set; }

        public SourceType SourceType { get; set; }

    }
		
	public class CurrencyEarned : Attributes.RemoteModel, IFlashInfoEarnedItem
    {
		public CurrencyEarned() :
			base()
		{

        }

		public CurrencyType CurrencyType { get; set; }

		/// <summary>
		/// This Amount is 64-bit, while ResourceEarned.Amount is 32-bit.
		/// </summary>
		public Int64 Amount { get; set; }

		public Source Source { get; set; }
    }

	public class EquipmentEarned : Attributes.RemoteModel, IFlashInfoEarnedItem
    {
		public EquipmentEarned() :
			base()
		{

		}

		public Int32 EquipmentUniqueId { get; set; }

		public Source Source { get; set; }
    }

	public class ItemEarned : Attributes.RemoteModel, IFlashInfoEarnedItem
	{
		public ItemEarned() : base()
		{

		}
		public Int32 StaticId { get; set; }

		public Int32 Quantity { get; set; }

		public Source Source { get; set; }
		/// <summary>
		/// Gets the static item.
		/// </summary>
		/// <value>The static item.</value>
		public mastermind.hol.gamedata.models.item.IStaticItem StaticItem
		{
			// Resolved through StaticDataModel.Instance by StaticId on every read, with nothing
			// cached here.
			get { return mastermind.hol.gamedata.models.StaticDataModel.Instance.Get<mastermind.hol.gamedata.models.item.IStaticItem>(this.StaticId); }
		}
	}
		
	public class ResourceEarned : Attributes.RemoteModel, IFlashInfoEarnedItem
    {
		public ResourceEarned() : base()
		{

		}
		public Int32 Amount { get; set; }

		public ResourceType ResourceType { get; set; }

		public Source Source { get; set; }
    }
		
	public class FlashInfo : Attributes.RemoteModel
    {
		public FlashInfo() : base()
		{

		}

		public List<SalvageLootInfo> SalvagedLoot { get; set; }

        public StateChange ChangedLeague { get; set; }

		public StateChange ChangedTrophies { get; set; }

		public StateChange LeveledUp { get; set; }

		public StateChange VipLeveledUp { get; set; }

		public StateChange ChangedVipModeEndTime { get; set; }

		public int EarnedEnhanceRandomXp { get; set; }

		public List<CurrencyEarned> CurrencyEarned { get; set; }

		public int EarnedXp { get; set; }
		
		public int EarnedVipXp { get; set; }

		public List<ItemEarned> ItemsEarned { get; set; }

		public List<EquipmentEarned> EquipmentEarned { get; set; }

		public List<ResourceEarned> ResourcesEarned { get; set; }

		public bool RewardPopupWasShownHack { get; set; }
    }
}
