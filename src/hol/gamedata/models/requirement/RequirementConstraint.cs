/*
 * A requirement constraint read from JSON as a type plus a list of values kept as plain objects.
 */
using Newtonsoft.Json;
using ProtoBuf;
using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.requirement
{
    [ProtoContract]
    public class RequirementConstraint
    {
        [JsonProperty("type")]
        public RequirementContstraintType Type { get; set; }

        [JsonProperty("values")]
        public List<object> Values { get; set; }
    }
}
