/*
 * A named visual cue: emitter names, start and end locations with bone lists, an offset, beam and
 * fade timings, an authored radius, camera shake, and whether it follows the character.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.core.util;

namespace mastermind.hol.gamedata.models.battle
{
    public interface IStaticVisualFx : IHolModel, IStaticModel
    {
        List<string> Emitters { get; }

        /// <summary>
        /// Location and EndLocation both use VisualFxLocation, whose members are single bits, and
        /// each has its own bone list: BoneList and EndLocationBoneList.
        /// </summary>
        VisualFxLocation Location { get; }

        VisualFxLocation EndLocation { get; }

        List<string> BoneList { get; }
        List<string> EndLocationBoneList { get; }

        MMVector3 Offset { get; }

        bool RespectCharacterRadius { get; }

        double BeamDurationSeconds { get; }
        double FadeTimeSeconds { get; }

        float AuthorRadius { get; }

        float CameraShakeRadius { get; }
        double CameraShakeDurationSeconds { get; }

        bool FollowsCharacter { get; }
    }
}
