/*
 * Static data for a sound effect: a list of source names plus fade-in and fade-out times in
 * seconds, serialized under protobuf tags 1 to 3.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;
using UnityEngine;

namespace mastermind.hol.gamedata.models.battle
{
    [ProtoContract]
    public class StaticSoundFx : StaticModel, IStaticSoundFx
    {
        [ProtoMember(1)]
        public List<string> Sources { get; set; }

        [ProtoMember(2)]
        public double FadeInTimeSeconds { get; set; }

        [ProtoMember(3)]
        public double FadeOutTimeSeconds { get; set; }
    }
}
