/*
 * Character animation kinds; None is the zero, default value.
 */
namespace mastermind.hol.gamedata.models.animation
{
	public enum CharacterAnimationType
	{
		None,
		MoveLoop,
		IdleLoop,
		CastingLoop,
		StunLoop,
		FallingLoop,
		Death,
		EquipIdleLoop
	}
}
