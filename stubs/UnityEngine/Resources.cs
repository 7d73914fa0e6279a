// Stand-in for the game engine's UnityEngine.Resources and TextAsset (the engine is not part of
// this project): a resource is the file <folder>/<name>.txt, .json or .bytes, where the folder is
// RESOURCES_PATH or set by the host.
using System;
using System.IO;

namespace UnityEngine
{
	public class TextAsset
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; private set; }
	}

	public static class Resources
	{
		public static string Folder { get; set; } =
			Environment.GetEnvironmentVariable("RESOURCES_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "data", "resources");

		public static T Load<T>(string path) where T : class
		{
			foreach (var extension in new[] { ".txt", ".json", ".bytes" })
			{
				var file = Path.Combine(Folder, path + extension);
				if (File.Exists(file) && typeof(T) == typeof(TextAsset))
				{
					return new TextAsset(File.ReadAllText(file)) as T;
				}
			}
			return null;
		}
	}
}
