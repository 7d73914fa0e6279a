/*
 * Describes one named animation with a duration in seconds and a float value for each
 * CharacterAnimationEvent key.
 */
using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.animation
{
    public interface ICharacterAnimation
    {
        string Name { get; }
        Dictionary<CharacterAnimationEvent, float> Events { get; }
        double DurationSeconds { get; }
    }
}
