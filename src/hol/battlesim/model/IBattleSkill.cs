#if UNITY_EDITOR || UNITY_STANDALONE
using mastermind.hol.gamedata.models.battle;

namespace mastermind.hol.battlesim.model 
{
	public interface IBattleSkill {
		IBattleCharacter Caster { get; }
		double ChannelDurationOffset { get; set; }
		double LastCastTime { get; set; }
		LeveledSkill Skill { get; set; }
		bool IsCasting { get; set; }
		bool IsMoving { get; set; }
		bool IsSilencedView { get; }
		float ManaCostView { get; }
		float CastTimeScalarStatView { get; }
		double CooldownTimeScalarStatView { get; }

		bool IsSilenced();
		float ManaCost();
		bool IsDisabled();
		void CastStart();
		void DelayCast();
		void CastComplete();
		double CastTimeSeconds();
		double CastTimeSecondsRemaining();
		bool IsCooldownActive();
		double CooldownSeconds();
		double CooldownSecondsRemaining();
		void ResetCooldown();
		bool IsGlobalCooldownActive();
		double GlobalCooldownSeconds();
		double GlobalCooldownSecondsRemaining();
		void ResetGlobalCooldown();
		bool IsStartupDelayActive();
		double StartupDelaySeconds();
		double StartupDelaySecondsRemaining();

		void Update(double now, double deltaSeconds);
		void OnBattleComplete(double now, int tickCount);

	}

}
#endif
