/*
 * Animation event kinds; None is the zero, default value.
 */
namespace mastermind.hol.gamedata.models.animation
{
	public enum CharacterAnimationEvent
	{
		None,
		Launch
	}
}
