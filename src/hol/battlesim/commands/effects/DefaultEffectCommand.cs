/*
 * An effect with no extra behavior; all of its logic comes from EffectCommand.
 */
namespace mastermind.hol.battlesim.commands.effects
{
	public class DefaultEffectCommand : EffectCommand
	{
		public DefaultEffectCommand()
		{
		}
	}
}
