using Newtonsoft.Json;
using ProtoBuf;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.dungeon
{
	/// <summary>
	/// Has no ProtoContract attribute, so protobuf-net does not serialize Position through this
	/// type's own members.
	/// </summary>
	public class StaticWorldLocation : StaticModel, IStaticWorldLocation
	{
        public MMVector3 Position { get; set; }

		public StaticWorldLocation()
		{
		}
	}
}
