using System.Collections.Generic;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.common
{
	/// <summary>
	/// A value that changes while an event runs: one pair per event tag, an empty tag being always
	/// active.
	/// </summary>
	[ProtoContract]
	public class StaticEventFieldPair<T>
	{
		[ProtoMember(1)]
		public string Tag { get; set; }

		[ProtoMember(2)]
		public T Value { get; set; }
	}

	/// <summary>
	/// Value is that of the first pair whose event is active, or the default when none is.
	/// </summary>
	public class StaticEventField<T>
	{
		private readonly List<StaticEventFieldPair<T>> _pairs;

		public StaticEventField(List<StaticEventFieldPair<T>> pairs)
		{
			_pairs = pairs ?? new List<StaticEventFieldPair<T>>();
		}

		public T Value
		{
			get
			{
				foreach (var pair in _pairs)
				{
					if (StaticEventDataModel.Instance.IsActive(pair.Tag))
					{
						return pair.Value;
					}
				}
				return default(T);
			}
		}
	}
}
