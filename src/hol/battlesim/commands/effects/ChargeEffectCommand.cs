/*
 * An effect that first queues a charge movement for its caster and holds back the base effect's
 * own update until that charge completes.
 */
namespace mastermind.hol.battlesim.commands.effects
{
	internal class ChargeEffectCommand : EffectCommand
	{
		public ChargeEffectCommand()
		{
		}

		public override void Start(double now)
		{
			base.Start(now);
			this._chargeCommand = BattleCommandFactory.CreateChargeCharacterCommand(this.Caster, this.Target, this.Effect.StaticEffect.ChargeSpeed, this.BattleModel);
			// Queued as the caster's next character command, not run directly.
			this.BattleModel.EnqueueNextCharacterCommand(this.Caster, this._chargeCommand);
		}

		public override void Update(double now, double deltaSeconds)
		{
			if (this._chargeCommand.IsComplete)
			{
				base.Update(now, deltaSeconds);
			}
		}

		private mastermind.hol.battlesim.commands.character.ICharacterCommand _chargeCommand;
	}
}
