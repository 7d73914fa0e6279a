using System;

namespace mastermind.core.util
{
	/// <summary>
	/// There is no engine loop to post to, so a dispatched action runs at once on the calling
	/// thread; actions from different threads still run one at a time, as on a single main thread.
	/// </summary>
	public static class ThreadHelper
	{
		private static readonly object _mainThreadLock = new object();

		public static void DispatchOnMainThread(Action action)
		{
			lock (_mainThreadLock)
			{
				action();
			}
		}
	}
}
