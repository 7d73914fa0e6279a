#if UNITY_EDITOR || UNITY_STANDALONE
namespace mastermind.hol.battlesim.model 
{
	public interface IBattleTimerImplementation 
	{
		//---------------------------------------------
		// Methods
		//---------------------------------------------

		void StartTimer(int timeScale, int tickSpeed, double fixedDeltaSeconds, TimerUpdateHandler onTimer);
		void StopTimer();
	}
}
#endif
