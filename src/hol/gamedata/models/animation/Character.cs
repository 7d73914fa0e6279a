using Newtonsoft.Json;
using mastermind.core.util;
using mastermind.hol.gamedata.models.battle;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.animation
{
    /// <summary>
    /// A game character; this data describes properties for animating characters in Unity, as well as some properties that should be available for any kind of game character.
    /// </summary>
    public class Character : ICharacter
    {
        /// <summary>
        /// Height multiplied by Scale; not serialized, so a missing "scale" value in JSON gives 0.
        /// </summary>
        [JsonIgnore]
        public float ScaledHeight
        {
            get { return Height * Scale; }
        }

        [JsonIgnore]
        public float ScaledRadius
        {
            get { return Radius * Scale; }
        }

        /// <summary>
        /// The character height; should probably only be used for game purposes.
        /// </summary>
        [JsonProperty("height")]
        public float Height { get; set; }

        /// <summary>
        /// The offset for an attack projectile, used with a character object as an origin.  <see cref="MMVector3"/>
        /// </summary>
        [JsonProperty("projectile_offset")]
        public MMVector3 ProjectileOffset { get; set; }

        /// <summary>
        /// The character's collision radius.
        /// </summary>
        [JsonProperty("radius")]
        public float Radius { get; set; }

        /// <summary>
        /// The character's rotation speed, measured in degrees per second.
        /// </summary>
        [JsonProperty("rotate_speed")]
        public float RotateSpeed { get; set; }

        /// <summary>
        /// A speed to play any "run" animations at; different from the combat speed!
        /// </summary>
        [JsonProperty("run_animation_speed")]
        public float RunAnimationSpeed { get; set; }

        /// <summary>
        /// The character's scale; use this to scale character animations and character interactive areas in the game.
        /// </summary>
        [JsonProperty("scale")]
        public float Scale { get; set; }

        /// <summary>
        /// A speed to play any "idle" animations at
        /// </summary>
        [JsonProperty("idle_animation_speed")]
        [ProtoMember(7)]
        public float IdleAnimationSpeed { get; set; }
    }
}
