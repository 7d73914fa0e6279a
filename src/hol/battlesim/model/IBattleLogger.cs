#if UNITY_EDITOR || UNITY_STANDALONE

namespace mastermind.hol.battlesim.model 
{
	public interface IBattleLogger
	{
		void LogEvent( BattleLoggerEvent loggerEvent, string metadata);
		void PrintBattleResult();

		int TickCount {get;set;}
		int NumUpdates {get;set;}
	}
}
#endif
