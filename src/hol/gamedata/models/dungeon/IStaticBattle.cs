/*
 * Static battle model with spawn settings from ISpawnParams, a group id, a monster category group
 * id, a starting position, and min and max spawn start locations.
 */
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.core.util;

namespace mastermind.hol.gamedata.models.dungeon
{
    public interface IStaticBattle : IHolModel, ISpawnParams, IStaticModel
    {
        int GroupId { get; }

        MMVector3 MaxSpawnStartLocation { get; }
        MMVector3 MinSpawnStartLocation { get; }

        int MonsterCategoryGroupId { get; }

        MMVector3 StartingPosition { get; }
    }
}
