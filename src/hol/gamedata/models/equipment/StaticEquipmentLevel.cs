using System.Linq;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.equipment
{
	[ProtoContract]
	public class StaticEquipmentLevel : StaticModel, IStaticEquipmentLevel
	{
		[ProtoMember(1)]
		public int Level { get; set; }

		[ProtoMember(2)]
		public int XpCurve { get; set; }

		[ProtoMember(3)]
		public int XpNeeded { get; set; }

		/// <summary>
		/// The highest level on the curve whose XP is reached; 1 below every row.
		/// </summary>
		public static int GetLevelByXp(int xpCurve, int xp)
		{
			return StaticDataModel.Instance.GetWhere<IStaticEquipmentLevel>(x => x.XpCurve == xpCurve && x.XpNeeded <= xp)
				.Select(x => x.Level).DefaultIfEmpty(1).Max();
		}

		/// <summary>
		/// The XP needed to reach level on the curve; 0 when the curve has no such row.
		/// </summary>
		public static int GetXpByLevel(int xpCurve, int level)
		{
			var staticLevel = StaticDataModel.Instance.GetWhere<IStaticEquipmentLevel>(x => x.XpCurve == xpCurve && x.Level == level).FirstOrDefault();
			return staticLevel != null ? staticLevel.XpNeeded : 0;
		}
	}
}
