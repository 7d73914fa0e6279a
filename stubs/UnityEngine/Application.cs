// Stand-in for the game engine's UnityEngine.Application (the engine is not part of this project).
// The persistent data path is a folder the host names (PERSISTENT_DATA_PATH, or set it directly);
// the system language follows the process culture unless the host sets it.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXPlayer,
		WindowsPlayer,
		LinuxPlayer
	}

	public enum SystemLanguage
	{
		ChineseSimplified,
		English,
		French,
		German,
		Italian,
		Japanese,
		Korean,
		Portuguese,
		Russian,
		Spanish,
		Swedish,
		Unknown
	}

	public static class Application
	{
		public static string persistentDataPath { get; set; } =
			Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "persistent");

		public static SystemLanguage systemLanguage { get; set; } = LanguageForCulture(CultureInfo.CurrentUICulture);

		public static RuntimePlatform platform
		{
			get
			{
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
				if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX)) return RuntimePlatform.OSXPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}

		private static SystemLanguage LanguageForCulture(CultureInfo culture)
		{
			if (culture.Name.StartsWith("zh")) return SystemLanguage.ChineseSimplified;
			SystemLanguage language;
			return Enum.TryParse(culture.EnglishName.Split(' ')[0], out language) ? language : SystemLanguage.Unknown;
		}
	}
}
