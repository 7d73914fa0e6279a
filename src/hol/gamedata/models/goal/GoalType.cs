/*
 * Player or guild goal; unlike most enums here, it has no HolEnumConverter attribute.
 */
namespace mastermind.hol.gamedata.models.goal
{
	public enum GoalType
	{
		Player,
		Guild
	}
}
