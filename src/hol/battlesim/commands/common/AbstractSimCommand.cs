/*
 * Base for simulation commands: it holds the battle model and the acting character, and leaves
 * Start, Update and completion to subclasses.
 */
using mastermind.hol.battlesim.model;

namespace mastermind.hol.battlesim.commands.common
{
	public abstract class AbstractSimCommand : ISimCommand
	{
		public IBattleModel BattleModel { get; set; }

		public IBattleCharacter Caster { get; set; }

		public abstract bool IsComplete { get; protected set; }

		public abstract void Start(double now);

		public abstract void Update(double now, double deltaSeconds);

		protected AbstractSimCommand()
		{
		}

		/// <summary>
		/// Does nothing unless a subclass overrides it.
		/// </summary>
		public virtual void Stop()
		{
		}
	}
}
