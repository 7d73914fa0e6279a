#region

#endregion
#if UNITY_EDITOR || UNITY_STANDALONE
#endif

namespace mastermind.hol.gamedata.models.animation
{
	public enum CharacterAnimationEvent
	{
		None,
		Launch
	}
}
