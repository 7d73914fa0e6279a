using System;
using System.IO;
using Xunit;

// The code under test keeps its state in singletons, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
	public static class TestSetup
	{
		/// <summary>
		/// The data/ folder that ships with the program.
		/// </summary>
		public static string DataFolder
		{
			get
			{
				var folder = new DirectoryInfo(AppContext.BaseDirectory);
				while (!File.Exists(Path.Combine(folder.FullName, "data", "game_model.json")))
				{
					folder = folder.Parent;
				}
				return Path.Combine(folder.FullName, "data");
			}
		}

		/// <summary>
		/// A fresh persistent data folder for the engine stand-in.
		/// </summary>
		public static string NewPersistentDataPath()
		{
			string path = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(path);
			UnityEngine.Application.persistentDataPath = path;
			return path;
		}
	}
}
