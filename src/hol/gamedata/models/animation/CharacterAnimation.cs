using Newtonsoft.Json;
using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.animation
{
    /// <summary>
    /// A Model object that represents a character animation and any events that occur within that animation.
    /// </summary>
    public class CharacterAnimation : ICharacterAnimation
    {
        /// <summary>
        /// Duration of the clip, in seconds.
        /// </summary>
        [JsonProperty("duration_seconds")]
        public double DurationSeconds { get; set; }

        /// <summary>
        /// A dictionary of character events that may occur within this animation. Each entry has a name and a duration offset, which indicates where in the animation this event should be fired.
        /// </summary>
        [JsonProperty("events")]
        public Dictionary<CharacterAnimationEvent, float> Events { get; set; }

        /// <summary>
        /// The name of this animation.
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}
