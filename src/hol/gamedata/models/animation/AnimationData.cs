using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models.battle;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.animation
{
    /// <summary>
    /// C#: Represents a JSON structure containing animation data for a single character.  Character data is stored in this format; 
    /// items can be deserialized/serialized to/from string, i.e. .json files, using Newtonsoft's JSON.NET library.
    /// </summary>
    public class AnimationData
    {
        private Dictionary<string, CharacterAnimation> _anims;

        /// <summary>
        /// A container for this character; contains animation information and any other things a character needs to define related to animation.
        /// </summary>
        [JsonProperty("character")]
        public Character Character { get; set; }

        /// <summary>
        /// A list of animations defined for this character; each character animation contains duration info and a list of events that may occur over the lifetime of the animation.
        /// </summary>
        [JsonProperty("character_animation")]
        public List<CharacterAnimation> CharacterAnimation { get; set; }

        /// <summary>
        /// Retrieves an animation from this instance's collection of character animations by its string name.
        /// </summary>
        /// <param name="clipName">A name that corresponds to this character's animation name, a value in the AnimationNames class.</param>
        /// <returns>A character animation or null if one could not be found with the specified name.</returns>
        public CharacterAnimation GetCharacterAnim(string clipName)
        {
            // Name index built lazily on first lookup and never rebuilt, so later changes to
            // CharacterAnimation are not seen; a null list throws here.
            if (_anims == null)
            {
                _anims = new Dictionary<string, CharacterAnimation>();
                foreach (var anim in CharacterAnimation)
                {
                    // A duplicate name keeps the last animation with that name.
                    _anims[anim.Name] = anim;
                }
            }


            CharacterAnimation theAnim = null;
            // Tries an exact match first, then the lower-cased name; an index key with other
            // casing is never found.
            if (!_anims.TryGetValue(clipName, out theAnim))
            {
                _anims.TryGetValue(clipName.ToLower(), out theAnim);
            }

            return theAnim;
        }

    }
}
