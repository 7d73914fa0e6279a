/*
 * Gives each slot a SlotType; the enum starts at Weapon = 1, so default(SlotType), 0, names no
 * slot.
 */
using Newtonsoft.Json;

using mastermind.hol.gamedata.util;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.equipment
{
	public interface IStaticEquipmentSlot : IHolModel, IStaticModel
	{
		SlotType Type { get; }
	}

	[JsonConverter (typeof (HolEnumConverter))]
	public enum SlotType
	{
		Weapon = 1,
		Armor,
		Helm,
		Accessory,
	}
}
