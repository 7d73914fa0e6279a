#if UNITY_EDITOR || UNITY_STANDALONE


namespace mastermind.hol.battlesim.model 
{
	public interface ICharacterAction {
		IBattleCharacter Target { get; }
		IBattleSkill BattleSkill { get; }
	}
}
#endif
