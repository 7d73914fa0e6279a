/*
 * Hero class data: settable affixes, character, icon, death sounds and equip animation; equipment
 * and items reference it as HeroClass.
 */
using System.Collections.Generic;

using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.hero
{
	public interface IStaticHero : IHolModel, IStaticModel
	{
		// Static Data
		List<StaticAffixGroup> Affixes { get; set; }
		string Character { get; }
		string Icon { get; }
		List<IStaticSoundFx> DeathSfx { get; }
		string EquipAnim { get; }
	}
}
