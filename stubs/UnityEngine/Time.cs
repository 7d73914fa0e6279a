// Stand-in for the game engine's UnityEngine.Time (the engine is not part of this project):
// real time since the process started; there is no frame loop, so the frame count stays 0.
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		private static readonly Stopwatch _sinceStartup = Stopwatch.StartNew();

		public static float realtimeSinceStartup
		{
			get { return (float)_sinceStartup.Elapsed.TotalSeconds; }
		}

		public static int frameCount
		{
			get { return 0; }
		}
	}
}
