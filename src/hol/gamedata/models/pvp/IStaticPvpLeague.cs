/*
 * Static PvP league data (rank, trophy bounds, KFactor, StaticEventField rewards and an icon) plus
 * PvpMatchType, whose members have fixed explicit numbers.
 */
using mastermind.hol.gamedata.models.common;
using UnityEngine;

namespace mastermind.hol.gamedata.models.pvp
{
	public interface IStaticPvpLeague : IHolModel, IStaticModel
	{
		int Rank { get; set; }
		int MinTrophies { get; set; }
		int MaxTrophies { get; set; }
		int KFactor { get; set; }

		StaticEventField<float> SoftCurrencyReward { get; }
		StaticEventField<float> PlayerXpReward { get; }
		StaticEventField<float> LootCategoryGroupId { get; }

		string Icon { get; }
		string DisplayMultiplier { get; set; }
	}

	public enum PvpMatchType
	{
		/// <summary>
		/// The values are explicit and non-contiguous, so casting any other int, such as 3, gives
		/// an unnamed value.
		/// </summary>
		Pvp = 2,
		Harvester = 15,
		PlayerKoh = 26,
		GuildKoh = 29
	}
}
