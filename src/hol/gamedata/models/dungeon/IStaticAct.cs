/*
 * Static act model: map label and pan bounds as MMVector3, active and unlocked flags, a dungeon
 * type, and a rarity given both as an object and as an id.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.loot;
using mastermind.core.util;

namespace mastermind.hol.gamedata.models.dungeon
{
    public interface IStaticAct : IHolModel, IStaticModel
    {
        MMVector3 LabelPosition { get; }
        MMVector3 PanTopRight { get; }
        MMVector3 PanBottomLeft { get; }
        bool IsActive { get; }

        DungeonType DungeonType { get; }

        IStaticRarity Rarity { get; }
        int RarityId { get; }
        
        bool IsUnlocked { get; }

        /// <summary>
        /// The outer list holds groups, and each inner list holds the dungeons of one group.
        /// </summary>
        List<List<IStaticDungeon>> DungeonGroups { get; }
    }
}
