/*
 * Protobuf contract for a limited-time home news entry with title, description, image, display
 * order, times shown and a button described by its text, function and function target.
 */
using mastermind.hol.gamedata.models.common;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.news
{
	[ProtoContract]
	public class StaticHomeNews : StaticLimitedModel, IStaticHomeNews
	{
		[ProtoMember(1)]
		public error.ButtonFunction ButtonFunction { get; set; }

		[ProtoMember(2)]
		public int ButtonFunctionTarget { get; set; }

		[ProtoMember(3)]
		public string Description { get; set; }

		[ProtoMember(4)]
		public int DisplayOrder { get; set; }

		[ProtoMember(5)]
		public string Title { get; set; }

		[ProtoMember(6)]
		public string Image { get; set; }

		[ProtoMember(7)]
		public string ButtonText { get; set; }

		[ProtoMember(8)]
		public int NumTimesShown { get; set; }
	}
}
