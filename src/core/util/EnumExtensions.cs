using System;

namespace mastermind.core.util
{
	public static class EnumExtensions
	{
		/// <summary>
		/// True when every bit of flag is set in value.
		/// </summary>
		public static bool Has(this Enum value, object flag)
		{
			ulong bits = Convert.ToUInt64(flag);
			return (Convert.ToUInt64(value) & bits) == bits;
		}

		public static float Round(this float f, int decimals)
		{
			return MathUtil.Round(f, decimals);
		}
	}
}
