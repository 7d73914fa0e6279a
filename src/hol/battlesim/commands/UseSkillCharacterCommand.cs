/*
 * Runs one skill use for a character as a per-tick state machine: wait for cooldowns, start the
 * cast, count down cast time, then play the animation and apply the skill's effects. Start resets
 * the skill and builds a table of animation events, and Update moves _currentState through None,
 * CastStart, Casting and AnimationPlaying. Channeled skills apply effects on a first-cast delay
 * and then a recast timer until the channel time ends, while other skills apply them on the
 * animation's Launch event or when the animation ends. Stop reports an interrupted cast or channel
 * to the caster and stops any visual effects still running.
 */
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.battlesim.commands.character;
using mastermind.hol.battlesim.commands.common;
using mastermind.hol.battlesim.commands.effects;
using mastermind.hol.battlesim.commands.visualfx;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models.animation;
using mastermind.hol.gamedata.models.battle;

namespace mastermind.hol.battlesim.commands
{
	public class UseSkillCharacterCommand : CharacterCommand
	{
		/// <summary>
		/// Sets the priority used to rank this among character commands.
		/// </summary>
		public UseSkillCharacterCommand()
		{
			this.commandPriority = CharacterCommandPriority.CharacterSkill;
		}

		public IBattleSkill BattleSkill { get; set; }

		public ICommandTarget Target { get; set; }

		public override string ToString()
		{
			return string.Format("UseSkillCommand StatiSkillId: {0} target: {1}", this.BattleSkill.Skill.StaticId, this.Target);
		}

		/// <summary>
		/// Must run before Update. The skill is flagged as casting, and any channel shortening from
		/// an earlier use is cleared.
		/// </summary>
		public override void Start(double now)
		{
			base.Start(now);
			this.BattleSkill.IsCasting = true;
			this.BattleSkill.ChannelDurationOffset = 0.0;
			// Every animation event starts unfired. With no animation, or one without events, the
			// table stays empty, so the event loop in Update has nothing to check.
			this._animationEventsFired = new Dictionary<CharacterAnimationEvent, bool>();
			this._animation = AnimationDataModel.Instance.CharacterAnimationForType(this.Caster.BattleHeroConfig.Character, this.BattleSkill.Skill.StaticSkill.Animation);
			if (this._animation != null && this._animation.Events != null)
			{
				foreach (CharacterAnimationEvent key in this._animation.Events.Keys)
				{
					this._animationEventsFired.Add(key, false);
				}
			}
			else
			{
				// Only a missing animation is logged. An animation that exists but has no events
				// is accepted silently.
				if (this._animation == null)
				{
					Logger.Warn("Null animation on Skill [{0}] with name [{1}] on battle character {2}", this.BattleSkill.Skill.StaticSkill.Name, this.BattleSkill.Skill.StaticSkill.Animation ?? "null", this.Caster);
				}
			}
			this._currentState = UseSkillCommandState.None;
		}

		/// <summary>
		/// After a normal finish, _currentState is already AnimationComplete, so neither completion
		/// callback below runs again. Those callbacks fire only when the command is cut short
		/// mid-cast or mid-animation.
		/// </summary>
		public override void Stop()
		{
			if (this.CommandState != CharacterCommandState.Complete)
			{
				this.BattleSkill.IsCasting = false;
				this.BattleSkill.ChannelDurationOffset = 0.0;
				if (this._currentState == UseSkillCommandState.Casting)
				{
					// An interrupted cast is reported as complete with a time of 0.0. Mana is only
					// spent when a cast finishes in Update, so nothing is charged here.
					this.Caster.CharacterCastComplete(this.BattleSkill, 0.0);
				}
				if (this._currentState == UseSkillCommandState.AnimationPlaying)
				{
					this.Caster.CharacterChannelingComplete(this.BattleSkill);
				}
				if (this._channelingVisualFxCommand != null)
				{
					this._channelingVisualFxCommand.Stop();
				}
				if (this._castingVfxCommand != null)
				{
					this._castingVfxCommand.Stop();
					this._castingVfxCommand = null;
				}
				if (this._animVisualFxCommand != null)
				{
					this._animVisualFxCommand.Stop();
					this._animVisualFxCommand = null;
				}
				base.Stop();
			}
		}

		/// <summary>
		/// Each tick, silence cancels the command in any state. The states are checked in order,
		/// and each tick moves forward by at most one state.
		/// </summary>
		public override void Update(double now, double deltaSeconds)
		{
			base.Update(now, deltaSeconds);
			if (this.BattleSkill.IsSilenced())
			{
				this.Stop();
			}
			else
			{
				// A dead target cancels only non-channeled skills. Position targets have no
				// Character, so this never cancels them.
				if (this.Target.Character != null && this.Target.Character.IsDead && this.BattleSkill.Skill.StaticSkill.ChannelingTimeSeconds <= 0f)
				{
					this.Stop();
				}
				else
				{
					if (this._currentState == UseSkillCommandState.None)
					{
						// Stays in None until the skill cooldown, the skill's startup delay and
						// the caster's global cooldown have all ended.
						if (!this.BattleSkill.IsCooldownActive() && !this.BattleSkill.IsStartupDelayActive() && !this.Caster.IsGlobalCooldownActive())
						{
							this._currentState = UseSkillCommandState.CastStart;
						}
					}
					else
					{
						// CastStart lasts exactly one tick. It notifies the caster and skill and
						// starts the casting and animation visual effects.
						if (this._currentState == UseSkillCommandState.CastStart)
						{
							this.Caster.CharacterCastStart(this.Target.Position, this.BattleSkill, now);
							this.BattleSkill.CastStart();
							this.EnqueueCastingVisualFx();
							this.EnqueueAnimVisualFx();
							if (this.Caster.DebugLog)
							{
								Logger.Log(this.Caster.ToString() + " casting " + this.BattleSkill.ToString() + " on target " + this.Target.ToString());
							}
							this._currentState = UseSkillCommandState.Casting;
						}
						else
						{
							if (this._currentState == UseSkillCommandState.Casting)
							{
								// A pending cast delay is used up once per tick. It only applies
								// to skills with a cast time, and only up to
								// MaxNumCastingProgressRemovals times per use.
								if (this.IsCastDelayed && this.BattleSkill.CastTimeSeconds() > 0.0 && this._castDelayCount < this.BattleSkill.Skill.StaticSkill.MaxNumCastingProgressRemovals)
								{
									this.BattleSkill.DelayCast();
									this.IsCastDelayed = false;
									this._castDelayCount++;
								}
								// A remaining time at or below double.Epsilon counts as a finished
								// cast.
								if (this.BattleSkill.CastTimeSecondsRemaining() <= double.Epsilon)
								{
									this.Caster.CharacterCastComplete(this.BattleSkill, now);
									this._animationStartTime = now;
									this._lastRecastTime = now;
									IStaticSkill staticSkill = this.BattleSkill.Skill.StaticSkill;
									// The speed goes in as a delegate, so it is worked out each
									// time it is called. For example, AnimationSpeed 0.25 with an
									// attack speed stat of 1.2 gives 1.25 × 1.2 = 1.5.
									this.Caster.CharacterAnimationStart(this.Target.Position, staticSkill.Animation, () => (1f + staticSkill.AnimationSpeed) * this.Caster.AttackSpeedStat(staticSkill, this.Target, this._attackSpeedCache), 0);
									if (this.Caster.DebugLog)
									{
										Logger.Log(this.Caster.ToString() + " casted " + this.BattleSkill.ToString() + " on target " + this.Target.ToString());
									}
									// Mana is charged when the cast finishes, not when it starts.
									this.Caster.CurrentMana -= this.BattleSkill.ManaCost();
									if (this._castingVfxCommand != null)
									{
										this._castingVfxCommand.Stop();
										this._castingVfxCommand = null;
									}
									if (this.BattleSkill.Skill.StaticSkill.ChannelingTimeSeconds > 0f)
									{
										this.Caster.CharacterChannelingStart(this.BattleSkill);
									}
									this._currentState = UseSkillCommandState.AnimationPlaying;
								}
							}
							else
							{
								if (this._currentState == UseSkillCommandState.AnimationPlaying)
								{
									// Channeled skills run on timers instead of animation events.
									if (this.BattleSkill.Skill.StaticSkill.ChannelingTimeSeconds > 0f)
									{
										if (!this._channelingVisualFxCommandsEnqueued)
										{
											this.EnqueueChannelingVisualFx();
										}
										// Each interruption adds ChannelingProgressRemovalSeconds
										// to the offset, which shortens the channel. For example,
										// a 4 s channel with 1 s removal ends after 3 s once
										// interrupted.
										if (this.IsChannelInterrupted && this._channelDelayCount < this.BattleSkill.Skill.StaticSkill.MaxNumChannelingProgressRemovals)
										{
											this.BattleSkill.ChannelDurationOffset = this.BattleSkill.ChannelDurationOffset + this.BattleSkill.Skill.StaticSkill.ChannelingProgressRemovalSeconds;
											this.IsChannelInterrupted = false;
											this._channelDelayCount++;
										}
										// The first effect applies ChannelingFirstCastSeconds
										// after the animation starts, then every
										// ChannelingRecastSeconds after that. Clearing
										// _effectCommandsEnqueued lets EnqueueEffects run again.
										if (this._firstCastComplete)
										{
											if (now - this._lastRecastTime >= this.BattleSkill.Skill.StaticSkill.ChannelingRecastSeconds)
											{
												this._effectCommandsEnqueued = false;
												this.EnqueueEffects(now);
												this._lastRecastTime = now;
											}
										}
										else
										{
											if (now - this._lastRecastTime >= this.BattleSkill.Skill.StaticSkill.ChannelingFirstCastSeconds)
											{
												this._effectCommandsEnqueued = false;
												this.EnqueueEffects(now);
												this._lastRecastTime = now;
											}
										}
										// The channel ends once elapsed time is greater than the
										// channel time minus the accumulated offset.
										if (now - this._animationStartTime > this.BattleSkill.Skill.StaticSkill.ChannelingTimeSeconds - this.BattleSkill.ChannelDurationOffset)
										{
											this.Caster.CharacterChannelingComplete(this.BattleSkill);
											this._currentState = UseSkillCommandState.AnimationComplete;
											this.Stop();
										}
									}
									else
									{
										// The loop writes into the dictionary, so it iterates over
										// a copy of the keys.
										List<CharacterAnimationEvent> animationEvents = new List<CharacterAnimationEvent>(this._animationEventsFired.Keys);
										float animationSpeed = (1f + this.BattleSkill.Skill.StaticSkill.AnimationSpeed) * this.Caster.AttackSpeedStat(this.BattleSkill.Skill.StaticSkill, this.Target, this._attackSpeedCache);
										foreach (CharacterAnimationEvent characterAnimationEvent in animationEvents)
										{
											// Event values are fractions of playback. With a 2 s
											// animation at speed 1.5, playback lasts about 1.333
											// s, so an event at 0.5 fires after about 0.667 s.
											if (!this._animationEventsFired[characterAnimationEvent] && (now - this._animationStartTime) / (this._animation.DurationSeconds / animationSpeed) > this._animation.Events[characterAnimationEvent])
											{
												this._animationEventsFired[characterAnimationEvent] = true;
												if (characterAnimationEvent == CharacterAnimationEvent.Launch)
												{
													this.EnqueueEffects(now);
												}
											}
										}
										// Reaching the end of the scaled duration, or having no
										// animation at all, finishes the command.
										if (this._animation == null || now - this._animationStartTime >= this._animation.DurationSeconds / animationSpeed)
										{
											this._currentState = UseSkillCommandState.AnimationComplete;
											if (!this._effectCommandsEnqueued && this._animation != null)
											{
												Logger.Log("no launch frame detected for animation: " + this._animation.Name);
											}
											// If Launch already fired, this does nothing because
											// of the enqueued flag. Otherwise it makes sure
											// effects still apply once.
											this.EnqueueEffects(now);
											this.Stop();
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Ground-targeted skills get a fixed copy of the target's current position. Other skills
		/// keep the live target, whose position follows the character.
		/// </summary>
		private ICommandTarget GetEffectTarget()
		{
			SkillTarget targetType = this.BattleSkill.Skill.StaticSkill.TargetType;
			ICommandTarget result;
			if (targetType.Has(SkillTarget.AllyGround) || targetType.Has(SkillTarget.EnemyGround))
			{
				result = new CommandTarget(this.Target.Position);
			}
			else
			{
				result = this.Target;
			}
			return result;
		}

		/// <summary>
		/// Guarded by _effectCommandsEnqueued, so it runs only once unless a channel recast clears
		/// the flag.
		/// </summary>
		private void EnqueueEffects(double now)
		{
			if (!this._effectCommandsEnqueued)
			{
				// Only the first application marks the skill cast complete and stamps
				// LastCastTime. Channel recasts skip this step.
				if (!this._firstCastComplete)
				{
					this.BattleSkill.CastComplete();
					this.BattleSkill.LastCastTime = now;
					this._firstCastComplete = true;
				}
				this.Caster.ApplyProcsOfType(ProcType.OnAttack, this.Caster, this.Target, null, this.BattleSkill.Skill.StaticSkill, this.BattleModel, now);
				CharacterCommandTarget target = new CharacterCommandTarget(this.Caster);
				// Each leveled effect becomes one queued effect command from the caster.
				// GetEffectTarget is called per effect, so each ground effect gets its own
				// position target.
				foreach (LeveledEffect leveledEffect in this.BattleSkill.Skill.Effects)
				{
					this.BattleModel.EnqueueEffectCommand(BattleCommandFactory.CreateEffectCommand(this.Caster, target, this.GetEffectTarget(), this.BattleModel, leveledEffect, EffectCommand.DEFAULT_EFFECT_AMOUNT, false, null));
				}
				this.Caster.BattleAffixesModel.OnCastSkill(this.BattleSkill.Skill.StaticSkill.Tags);
				this._effectCommandsEnqueued = true;
			}
		}

		/// <summary>
		/// Called once per channel. The flag is set even when the list is empty, so the check is
		/// not repeated every tick.
		/// </summary>
		private void EnqueueChannelingVisualFx()
		{
			if (!this._channelingVisualFxCommandsEnqueued)
			{
				if (this.BattleSkill.Skill.StaticSkill.ChannelingVisualFxList != null && this.BattleSkill.Skill.StaticSkill.ChannelingVisualFxList.Count > 0)
				{
					float radiusYards = 0f;
					if (this.BattleSkill.Skill.Effects.Count > 0)
					{
						// The effect radius comes from the first effect, or is 0 when the skill
						// has no effects.
						radiusYards = this.BattleSkill.Skill.Effects[0].StaticEffect.RadiusYards;
					}
					IVisualFxCommand visualFxCommand = BattleCommandFactory.CreateVisualFxCommand(this.Caster, new CharacterCommandTarget(this.Caster), this.GetEffectTarget(), this.BattleModel, this.BattleSkill.Skill.StaticSkill.ChannelingVisualFxList, radiusYards);
					// Kept so Stop can end the effect early.
					this._channelingVisualFxCommand = visualFxCommand;
					this.BattleModel.EnqueueVisualFxCommand(visualFxCommand);
				}
				this._channelingVisualFxCommandsEnqueued = true;
			}
		}

		/// <summary>
		/// Centered on the caster and sized by the caster's radius. It is stopped when the cast
		/// finishes, or by Stop.
		/// </summary>
		private void EnqueueCastingVisualFx()
		{
			if (!this._castingVfxEnqueued)
			{
				if (this.BattleSkill.Skill.StaticSkill.CastingVisualFxList != null && this.BattleSkill.Skill.StaticSkill.CastingVisualFxList.Count > 0)
				{
					IVisualFxCommand visualFxCommand = BattleCommandFactory.CreateVisualFxCommand(this.Caster, new CharacterCommandTarget(this.Caster), new CharacterCommandTarget(this.Caster), this.BattleModel, this.BattleSkill.Skill.StaticSkill.CastingVisualFxList, this.Caster.Radius);
					this._castingVfxCommand = visualFxCommand;
					this.BattleModel.EnqueueVisualFxCommand(visualFxCommand);
				}
				this._castingVfxEnqueued = true;
			}
		}

		/// <summary>
		/// Uses a radius of 0. Only Stop ends it early.
		/// </summary>
		private void EnqueueAnimVisualFx()
		{
			if (!this._animVfxEnqueued)
			{
				if (this.BattleSkill.Skill.StaticSkill.AnimVisualFxList != null && this.BattleSkill.Skill.StaticSkill.AnimVisualFxList.Count > 0)
				{
					IVisualFxCommand visualFxCommand = BattleCommandFactory.CreateVisualFxCommand(this.Caster, new CharacterCommandTarget(this.Caster), new CharacterCommandTarget(this.Caster), this.BattleModel, this.BattleSkill.Skill.StaticSkill.AnimVisualFxList, 0f);
					this._animVisualFxCommand = visualFxCommand;
					this.BattleModel.EnqueueVisualFxCommand(visualFxCommand);
				}
				this._animVfxEnqueued = true;
			}
		}

		/// <summary>
		/// Set from outside the command and consumed once per tick in the Casting state.
		/// </summary>
		public bool IsCastDelayed;

		/// <summary>
		/// Set from outside the command and consumed once per tick while a channeled skill plays.
		/// </summary>
		public bool IsChannelInterrupted;

		private UseSkillCommandState _currentState;

		private ICharacterAnimation _animation;

		private double _animationStartTime;

		/// <summary>
		/// Counts cast delays applied, capped by MaxNumCastingProgressRemovals.
		/// </summary>
		private int _castDelayCount;

		/// <summary>
		/// Time of the last effect application; the channel timers measure from it.
		/// </summary>
		private double _lastRecastTime;

		/// <summary>
		/// Counts channel interruptions applied, capped by MaxNumChannelingProgressRemovals.
		/// </summary>
		private int _channelDelayCount;

		private Dictionary<CharacterAnimationEvent, bool> _animationEventsFired;

		private IVisualFxCommand _channelingVisualFxCommand;

		private IVisualFxCommand _castingVfxCommand;

		private IVisualFxCommand _animVisualFxCommand;

		private bool _channelingVisualFxCommandsEnqueued;

		private bool _castingVfxEnqueued;

		private bool _animVfxEnqueued;

		private bool _effectCommandsEnqueued;

		private bool _firstCastComplete;

		/// <summary>
		/// Passed to every AttackSpeedStat call for this skill use.
		/// </summary>
		private AffixValueCache _attackSpeedCache = new AffixValueCache();
	}
}
