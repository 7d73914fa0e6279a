/*
 * Plain value carrying a requested clip's name, priority, id and a function supplying its speed.
 */
using System;
using mastermind.core.util;

namespace mastermind.hol.gamedata.models.animation
{
    public struct CharacterAnimationRequest
    {
        public string Name { get; set; }
        public Func<float> AnimationSpeed { get; set; }
        public int Priority { get; set; }
        public uint AnimationId { get; set; }
    }
}
