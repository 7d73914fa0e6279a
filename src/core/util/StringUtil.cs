using mastermind.hol.gamedata.models.localization;

namespace mastermind.core.util
{
	public static class StringUtil
	{
		/// <summary>
		/// The number in its localized ordinal form, e.g. 1st, 2nd, 3rd, 11th, 22nd.
		/// </summary>
		public static string AddOrdinal(int number)
		{
			string key = ClientString.ORDINAL_DEFAULT;
			if (number % 100 < 11 || number % 100 > 13)
			{
				switch (number % 10)
				{
				case 1:
					key = ClientString.ORDINAL_FIRST;
					break;
				case 2:
					key = ClientString.ORDINAL_SECOND;
					break;
				case 3:
					key = ClientString.ORDINAL_THIRD;
					break;
				}
			}
			return string.Format(LocalizationModel.Instance.Get(key), number);
		}
	}
}
