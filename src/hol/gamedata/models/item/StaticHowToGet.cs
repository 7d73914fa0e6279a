/*
 * Defines one static "how to get" entry with a type, a display cap (MaxNumShown) and a list of
 * integer values, serialized by protobuf-net.
 */
using Assets.Plugins.privevel.gamedata.models;
using mastermind.hol.gamedata.models.common;
using ProtoBuf;
using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.item
{
    [ProtoContract]
    public class StaticHowToGet : StaticModel, IStaticHowToGet
    {
        public StaticHowToGet()
        {
        }

        [ProtoMember(1)]
        public HowToGetType Type { get; set; }

        [ProtoMember(2)]
        public int MaxNumShown { get; set; }

        [ProtoMember(3)]
        public List<int> Values { get; set; }
    }
}
