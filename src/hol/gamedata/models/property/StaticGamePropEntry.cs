/*
 * A single numeric game setting, serialized by protobuf as field 1 and read from JSON through
 * HolGamePropConverter.
 */
using ProtoBuf;
using Newtonsoft.Json;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.property
{
  [JsonConverter(typeof(HolGamePropConverter))]
  [ProtoContract]
  public class StaticGamePropEntry : StaticModel
  {
    public StaticGamePropEntry()
    {
    }

    [ProtoMember(1)]
    public double Value { get; set; }
  }
}
