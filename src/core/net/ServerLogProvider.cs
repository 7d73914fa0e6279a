using System.Collections.Generic;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using mastermind.core.util;

namespace mastermind.core.net
{
	/// <summary>
	/// Keeps server log entries until Flush, which posts them as one JSON list to the first
	/// server in AppSettings and returns once the server has answered or the request has failed.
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
				var answered = new ManualResetEventSlim();
				new ServerRequest().StartRequest(AppSettings.Instance.Settings.ServerUrl[0].Url, (success, headers, result) => answered.Set(), new Dictionary<string, string>(), postBytes);
				answered.Wait();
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
