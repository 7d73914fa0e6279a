/*
 * Reads a player's equipment whole, filtered through a Predicate, or as one entry looked up by
 * passing a PlayerEquipment.
 */
using System;
using System.Collections.Generic;

using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.equipment
{
	public interface IPlayerEquipmentList : IHolModel, IRemoteModel
	{
		List<PlayerEquipment> GetEquipments();
		List<PlayerEquipment> GetEquipments (Predicate<PlayerEquipment> filterFunc);
		PlayerEquipment GetEquipment (PlayerEquipment playerEquipment);
	}
}
