/*
 * One resource reward entry, a type and an amount, plus the mapping from a resource type to the
 * atlas and sprite names of its small icon. The instance method passes its own Type to the static
 * mapping.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.requirement;
using Newtonsoft.Json;
using ProtoBuf;
using mastermind.core.util;

namespace mastermind.hol.gamedata.models.goal
{
    [ProtoContract]
    public class StaticResourceRewardsRef
    {
        public StaticResourceRewardsRef ()
        {
        }

        [JsonProperty("type"), ProtoMember(1)]
        public ResourceType Type { get; set; }

        [ProtoMember(2), JsonProperty("amount")]
        public int Amount { get; set; }

        public KeyValuePair<string, string> ResourceIconName()
        {
            return ResourceIconName(Type);
        }

        /// <summary>
        /// The atlas is the pair's Key and the sprite is its Value. Every listed type uses the
        /// frontend atlas except KohEnergy, which uses frontend2. For example, Stamina gives
        /// (frontend, icon_stamina_small).
        /// </summary>
        public static KeyValuePair<string,string> ResourceIconName(ResourceType resourceType )
        {
            var sprite = "";
            var atlas = "frontend";
            switch (resourceType)
            {
                case ResourceType.Energy:
                    sprite = "icon_energy_small";
                    break;
                case ResourceType.Stamina:
                    sprite = "icon_stamina_small";
                    break;
                case ResourceType.Spirit:
                    sprite = "icon_spirit_small";
                    break;
                case ResourceType.RaidBossEnergy:
                    sprite = "icon_redskull_small";
                    break;
                case ResourceType.KohEnergy:
                    sprite = "icon_kohenergy_small";
                    atlas = "frontend2";
                    break;
                // An unlisted type logs an error and falls back to the energy icon, so callers
                // still get a usable pair.
                default:
                    Logger.Error("Couldn't fine icon name for type {0}", resourceType);
                    sprite = "icon_energy_small";
                    break;
            }

            return new KeyValuePair<string, string>(atlas, sprite);
        }
    }
}
