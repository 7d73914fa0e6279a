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
