using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace mastermind.core.util
{
	/// <summary>
	/// Key/value store kept as JSON in a file under the persistent data path.
	/// </summary>
	public class AndroidPersistentStore : IPersistentStore
	{
		private static readonly object _fileLock = new object();

		private static string StorePath
		{
			get { return Path.Combine(UnityEngine.Application.persistentDataPath, "persistent_store.json"); }
		}

		public string ValueForKey(string key)
		{
			string value;
			return Load().TryGetValue(key, out value) ? value : null;
		}

		public void SetValueForKey(string key, string value)
		{
			lock (_fileLock)
			{
				var values = Load();
				values[key] = value;
				Directory.CreateDirectory(Path.GetDirectoryName(StorePath));
				File.WriteAllText(StorePath, JsonConvert.SerializeObject(values));
			}
		}

		/// <summary>
		/// A missing or unreadable store reads as empty, so the next value written replaces it.
		/// </summary>
		private static Dictionary<string, string> Load()
		{
			lock (_fileLock)
			{
				try
				{
					return (File.Exists(StorePath) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(StorePath)) : null)
						?? new Dictionary<string, string>();
				}
				catch (JsonException)
				{
					return new Dictionary<string, string>();
				}
			}
		}
	}
}
