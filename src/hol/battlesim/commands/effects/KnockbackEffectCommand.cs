using mastermind.core;
using mastermind.core.util;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.property;
using System;

namespace mastermind.hol.battlesim.commands.effects
{
    /// <summary>
    /// Adds a ballistic knockback of the target after the normal effect amount is applied.
    /// </summary>
    class KnockbackEffectCommand : EffectCommand
    {
        public KnockbackEffectCommand()
            : base()
        {
        }

        protected override void ApplyEffectBehavior(IBattleCharacter target, LeveledEffect effect, IBattleCharacter caster, IBattleModel battleModel, float effectAmount, double now)
        {
            switch (effect.StaticEffect.Behavior)
            {
                case EffectBehavior.Knockback:
                    // knockback is just like charge, but it works backwards and doesn't cause damage or a movement rush command from the character

                    var jumpPosition = new MMVector3();
                    // Launch speed for apex height h is sqrt(-2 g h), so Gravity must be negative;
                    // flight time is 2 * v / -g, and horizontal speed spreads the distance over
                    // it.
                    jumpPosition.y = (float)Math.Sqrt(-2 * StaticGameProp.Gravity * effect.KnockbackHeightYards);
                    var duration = -jumpPosition.y / StaticGameProp.Gravity * 2;
                    var xSpeed = (effect.KnockbackDistanceYards / duration);

                    var chargeDirection = target.Position - Origin.Position;

                    // Falls back to the caster's position when the target is horizontally on the
                    // origin, so there is a direction to normalize.
                    if (MMVector3.Distance(MMVector3.zero, chargeDirection * new MMVector3(1, 0, 1)) <= double.Epsilon && Math.Abs(xSpeed) > 0)
                    {
                        // the target is standing on the caster, need to pick a fallback direction
                        chargeDirection = target.Position - Caster.Position;
                    }

                    // Rotates the horizontal push direction by KnockbackAngleDegrees; sin and cos
                    // are named swapped relative to the values they hold.
                    var sin = (float)Math.Cos(effect.StaticEffect.KnockbackAngleDegrees * Math.PI / 180);
                    var cos = (float)Math.Sin(effect.StaticEffect.KnockbackAngleDegrees * Math.PI / 180);
                    var tx = chargeDirection.x * sin - chargeDirection.z * cos;
                    var ty = chargeDirection.x * cos + chargeDirection.z * sin;
                    chargeDirection = new MMVector3(tx, 0, ty);

                    // normalizing gets us a direction, then we use our move speed to get the overall move amount for this tick
                    chargeDirection = MMVector3.Normalize(chargeDirection);
                    jumpPosition += xSpeed * chargeDirection;

                    var jumpCommand = BattleCommandFactory.CreateKnockbackCharacterCommand(target, caster, jumpPosition, duration, battleModel);
                    // Queued as the target's next command so the jump follows its current one.
                    battleModel.EnqueueNextCharacterCommand(target, jumpCommand);
                    break;
            }
        }
    }
}
