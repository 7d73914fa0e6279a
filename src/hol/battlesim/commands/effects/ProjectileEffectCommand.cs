using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;
using mastermind.hol.battlesim.commands.common;
using mastermind.hol.battlesim.model;

namespace mastermind.hol.battlesim.commands.effects
{
    /// <summary>
    /// Moves a projectile from its origin to its destination, then runs the base effect once it
    /// lands and may enqueue a bounce to a nearby character.
    /// </summary>
    public class ProjectileEffectCommand : EffectCommand
    {
        /// <summary>
        /// Tracks the percentage of the projectile travel path covered. Clamped to 0.0f and 1.0f.
        /// </summary>
        /// <remarks>This can be used to update the projectile's actual position.</remarks>
        public float ProjectilePercentCompletion;

        /// <summary>
        /// The total distance from the origin of the projectile to it's destination.
        /// </summary>
        private float _totalTravelDistance;

        /// <summary>
        /// The distance traveled by the projectile.
        /// </summary>
        private float _traveledDistance;

        /// <summary>
        /// The current projectile speed for this command.
        /// </summary>
        private float _currentProjectileSpeed;

        /// <summary>
        /// Creates a <see cref="ProjectileEffectCommand"/> with no <see cref="EffectCommand.Effect"/> and no
        /// <see cref="EffectCommand.Caster"/>, <see cref="EffectCommand.Origin"/>, or <see cref="EffectCommand.Target"/>.
        /// </summary>
        /// <remarks>This constructor is intended only for serialization.</remarks>
        public ProjectileEffectCommand()
        {
        }

        /// <summary>
        /// A flag that indicates whether the projectile has finished it's journey.
        /// </summary>
        protected bool projectileFinished { get; private set; }

        protected MMVector3 OriginPosition
        {
            // When the effect is reversed, the projectile travels from the target back to the
            // origin.
            get { return Effect.StaticEffect.ProjectileReversed ? Target.Position : Origin.Position; }
        }

        protected MMVector3 DestinationPosition
        {
            get { return Effect.StaticEffect.ProjectileReversed ? Origin.Position : Target.Position; }
        }

        /// <summary>
        /// Starts the projectile command.
        /// </summary>
        /// <inheritdoc />
        public override void Start(double now)
        {
            // Call the base implementation to start the effect command.
            base.Start(now);

            // Start tracking the projectile.
            projectileFinished = false;

            // Initialize the current speed with the effect speed.
            _currentProjectileSpeed = Effect.StaticEffect.ProjectileSpeed;
        }

        /// <summary>
        /// Both ends are read again every frame, so a moving target stretches or shortens the
        /// remaining path.
        /// </summary>
        public override void Update(double now, double deltaSeconds)
        {
            if (!projectileFinished)
            {
                // Distances are rounded to three places, like the speed and step below, so
                // repeated runs of the simulation reach the same values.
                _totalTravelDistance = MathUtil.Round(MMVector3.Distance(OriginPosition, DestinationPosition), 3);

                // Still traveling from origin to target?
                if (_traveledDistance < _totalTravelDistance)
                {
                    // Update the speed, if necessary.
                    if (Effect.StaticEffect.ProjectileAcceleration > 0)
                    {
                        // Increase the speed based on DeltaSeconds * AccelerationRate
                        _currentProjectileSpeed += MathUtil.Round((float) deltaSeconds * Effect.StaticEffect.ProjectileAcceleration, 3);

                        // Cap the speed at the maximum speed, if necessary.
                        _currentProjectileSpeed = Math.Min(_currentProjectileSpeed, Effect.StaticEffect.ProjectileMaxSpeed);
                    }

                    // Update the distance traveled based on DeltaSeconds * Speed
                    _traveledDistance += MathUtil.Round((float) deltaSeconds * _currentProjectileSpeed, 3);

                    // Update the completion percentage based on the ratio between the traveled distance and total distance.
                    ProjectilePercentCompletion = Math.Min(Math.Max(MathUtil.Round(_traveledDistance/_totalTravelDistance, 3), 0), 1.0f);
                }

                // Otherwise, mark the projectile as complete.
                else
                {
                    // Completion is forced to 1 because the last step can overshoot, or the path
                    // can have zero length, which gives no usable ratio.
                    ProjectilePercentCompletion = 1;
                    projectileFinished = true;

                    // Update the start time to now so we can use it for the hit delay of the effect.
                    _startTime = now;

                    // Bouncey bouncey
                    if (Effect.NumberOfProjectileBounces > 0)
                    {
                        // Bounce candidates are searched around the character just hit, within the
                        // effect's bounce range.
                        BounceToNearestValidCharacter(GetAffectedCharacters(Effect, Caster, Origin, Target, BattleModel, Effect.StaticEffect.ProjectileBounceRangeYards));
                    }
                }
            }
            else
            {
                // The base effect only runs after the projectile has arrived, so its hit delay
                // counts from the arrival time.
                base.Update(now, deltaSeconds);
            }
        }

        /// <summary>
        /// The history is shared with the next bounce command, so its count is the number of hits
        /// so far and caps the chain.
        /// </summary>
        private void BounceToNearestValidCharacter(List<IBattleCharacter> affectedCharacters)
        {
            if (CharacterHistory == null)
            {
                CharacterHistory = new List<IBattleCharacter>();
            }

            // If we haven't maxed out bounce then look for somewhere to go... Otherwise it just lands.
            if (CharacterHistory.Count < Effect.NumberOfProjectileBounces)
            {
                // A point target is not recorded, so it does not count toward the bounce limit.
                if (Target.Character != null)
                {
                    CharacterHistory.Add(Target.Character);
                }
                else
                {
                    Logger.Warn("Tried to bounce a projectile when the target wasn't a character");
                }

                Func<IBattleCharacter, bool> isBounceCandidate;
                if (!Effect.StaticEffect.DoesProjectileBounceRevisit)
                {
                    // Without revisits, a character hit earlier in the chain cannot be chosen
                    // again. The current target is always excluded, so the projectile never
                    // bounces onto itself.
                    isBounceCandidate = character => !CharacterHistory.Contains(character) && character != Target.Character;
                }
                else
                {
                    isBounceCandidate = character => character != Target.Character;
                }

                IOrderedEnumerable<IBattleCharacter> candidatesByDistance = affectedCharacters.Where(isBounceCandidate).OrderBy(character => character.Distance(Target));

                // If no candidate is in range, the chain ends here and the projectile just lands.
                if (candidatesByDistance.Any())
                {
                    IBattleCharacter closest = candidatesByDistance.First();
                    if (Caster.DebugLog)
                    {
                        // Count minus one is the index of the bounce just made: after the first
                        // hit the history holds 1, so this logs "Bounce 0".
                        Logger.Log(string.Format("Bounce {0} of {1} from character {2} to character {3}", CharacterHistory.Count - 1, Effect.NumberOfProjectileBounces, Target, closest.DisplayName));
                    }

                    // The character just hit becomes the origin of the next projectile, and the
                    // same history list travels with it.
                    BattleModel.EnqueueEffectCommand(BattleCommandFactory.CreateEffectCommand(Caster, Target, new CharacterCommandTarget(closest), BattleModel, Effect, DEFAULT_EFFECT_AMOUNT, false, CharacterHistory));
                }
            }
        }
    }
}
