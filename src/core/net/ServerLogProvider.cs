using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using mastermind.core.util;

namespace mastermind.core.net
{
	/// <summary>
	/// Keeps server log entries until Flush, which posts them as one JSON list to the first
	/// server in AppSettings.
	/// </summary>
	public class ServerLogProvider : IServerLogProvider
	{
		private readonly object _queueLock = new object();
		private List<Dictionary<string, object>> _queue = new List<Dictionary<string, object>>();

		public void Log(string type, string message)
		{
			Enqueue(new Dictionary<string, object> { { "type", type }, { "message", message } });
		}

		public void LogDict(string type, Dictionary<string, object> data)
		{
			Enqueue(new Dictionary<string, object> { { "type", type }, { "data", data } });
		}

		public void Flush()
		{
			List<Dictionary<string, object>> entries;
			lock (_queueLock)
			{
				entries = _queue;
				_queue = new List<Dictionary<string, object>>();
			}
			if (entries.Count > 0)
			{
				byte[] postBytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(entries));
				new ServerRequest().StartRequest(AppSettings.Instance.Settings.ServerUrl[0].Url, null, new Dictionary<string, string>(), postBytes);
			}
		}

		private void Enqueue(Dictionary<string, object> entry)
		{
			lock (_queueLock)
			{
				_queue.Add(entry);
			}
		}
	}
}
