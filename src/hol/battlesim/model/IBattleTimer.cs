#region


#endregion
#if UNITY_EDITOR || UNITY_STANDALONE
namespace mastermind.hol.battlesim.model
{
    public delegate bool TickHandler(int tickCount, double deltaSeconds, double now);

    public delegate void TimerUpdateHandler(double delta, int numTicks);

    public interface IBattleTimer
    {
        BattleTimerTickModel Now { get; }
        int TickMax { get; set; }
        int TimeScale { get; set; }
        BattleTimerRecord BattleTimerRecord { get; set; }

        bool IsRunning { get; }
        event TickHandler TimerTicked;
        void Dispose();
        void Initialize();
        void StartTimer();
        void StopTimer();
    }
}
#endif
