using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.battlesim.commands.character;
using mastermind.hol.battlesim.commands.common;
using mastermind.hol.battlesim.commands.visualfx;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models.animation;
using mastermind.hol.gamedata.models.battle;

namespace mastermind.hol.battlesim.commands
{
	/// <summary>
	/// This command moves a skill through the states None, CastStart, Casting, AnimationPlaying and
	/// AnimationComplete, one transition per Update at most.
	/// </summary>
	public class UseSkillCharacterCommand : CharacterCommand
	{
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

		public override void Start(double now)
		{
			base.Start(now);
			this.BattleSkill.IsCasting = true;
			this.BattleSkill.ChannelDurationOffset = 0.0;
			// Each tracked event starts unfired. With no animation, or one without events, the
			// dictionary stays empty, and effects fire only when the animation ends.
			this._animationEventsFired = new Dictionary<CharacterAnimationEvent, bool>();
			this._animation = AnimationDataModel.Instance.CharacterAnimationForType(this.Caster.BattleHeroConfig.Character, this.BattleSkill.Skill.StaticSkill.Animation);
			bool flag = this._animation != null && this._animation.Events != null;
			if (flag)
			{
				foreach (CharacterAnimationEvent key in this._animation.Events.Keys)
				{
					this._animationEventsFired.Add(key, false);
				}
			}
			else
			{
				bool flag2 = this._animation == null;
				if (flag2)
				{
					string text = this.BattleSkill.Skill.StaticSkill.Animation ?? "null";
					Logger.Warn("Null animation on Skill [{0}] with name [{1}] on battle character {2}", new object[]
					{
						this.BattleSkill.Skill.StaticSkill.Name,
						text,
						this.Caster
					});
				}
			}
			this._currentState = UseSkillCommandState.None;
		}

		public override void Stop()
		{
			// Stop runs at most once. The callbacks match how far the skill got: an interrupted
			// cast reports CastComplete with time 0, and an interrupted animation reports
			// channeling complete.
			bool flag = this.CommandState != CharacterCommandState.Complete;
			if (flag)
			{
				this.BattleSkill.IsCasting = false;
				this.BattleSkill.ChannelDurationOffset = 0.0;
				bool flag2 = this._currentState == UseSkillCommandState.Casting;
				if (flag2)
				{
					this.Caster.CharacterCastComplete(this.BattleSkill, 0.0);
				}
				bool flag3 = this._currentState == UseSkillCommandState.AnimationPlaying;
				if (flag3)
				{
					this.Caster.CharacterChannelingComplete(this.BattleSkill);
				}
				bool flag4 = this._channelingVisualFxCommand != null;
				if (flag4)
				{
					this._channelingVisualFxCommand.Stop();
				}
				bool flag5 = this._castingVfxCommand != null;
				if (flag5)
				{
					this._castingVfxCommand.Stop();
					this._castingVfxCommand = null;
				}
				bool flag6 = this._animVisualFxCommand != null;
				if (flag6)
				{
					this._animVisualFxCommand.Stop();
					this._animVisualFxCommand = null;
				}
				base.Stop();
			}
		}

		public override void Update(double now, double deltaSeconds)
		{
			base.Update(now, deltaSeconds);
			// Silence, or a dead target on a non-channeled skill, cancels the command in any
			// state. A channeled skill keeps going on a dead target.
			bool flag = this.BattleSkill.IsSilenced();
			if (flag)
			{
				this.Stop();
			}
			else
			{
				bool flag2 = this.Target.Character != null && this.Target.Character.IsDead && this.BattleSkill.Skill.StaticSkill.ChannelingTimeSeconds <= 0f;
				if (flag2)
				{
					this.Stop();
				}
				else
				{
					bool flag3 = this._currentState == UseSkillCommandState.None;
					if (flag3)
					{
						// The command waits in None until the skill cooldown, the startup delay
						// and the caster's global cooldown have all cleared.
						bool flag4 = !this.BattleSkill.IsCooldownActive() && !this.BattleSkill.IsStartupDelayActive() && !this.Caster.IsGlobalCooldownActive();
						if (flag4)
						{
							this._currentState = UseSkillCommandState.CastStart;
						}
					}
					else
					{
						bool flag5 = this._currentState == UseSkillCommandState.CastStart;
						if (flag5)
						{
							this.Caster.CharacterCastStart(this.Target.Position, this.BattleSkill, now);
							this.BattleSkill.CastStart();
							this.EnqueueCastingVisualFx();
							this.EnqueueAnimVisualFx();
							bool debugLog = this.Caster.DebugLog;
							if (debugLog)
							{
								Logger.Log(this.Caster.ToString() + " casting " + this.BattleSkill.ToString() + " on target " + this.Target.ToString(), new object[0]);
							}
							this._currentState = UseSkillCommandState.Casting;
						}
						else
						{
							bool flag6 = this._currentState == UseSkillCommandState.Casting;
							if (flag6)
							{
								// Each pending delay request is consumed once. A skill with no
								// cast time, or one already at MaxNumCastingProgressRemovals,
								// ignores further requests, and the flag stays set.
								bool flag7 = this.IsCastDelayed && this.BattleSkill.CastTimeSeconds() > 0.0 && this._castDelayCount < this.BattleSkill.Skill.StaticSkill.MaxNumCastingProgressRemovals;
								if (flag7)
								{
									this.BattleSkill.DelayCast();
									this.IsCastDelayed = false;
									this._castDelayCount++;
								}
								// Comparing with double.Epsilon, not zero, covers any tiny
								// positive remainder as done.
								bool flag8 = this.BattleSkill.CastTimeSecondsRemaining() <= double.Epsilon;
								if (flag8)
								{
									this.Caster.CharacterCastComplete(this.BattleSkill, now);
									this._animationStartTime = now;
									this._lastRecastTime = now;
									IStaticSkill staticSkill = this.BattleSkill.Skill.StaticSkill;
									// The animation speed is (1 + AnimationSpeed) × attack speed.
									// For example, 0.25 and 1.2 give 1.5, so a 3 s clip plays in 2
									// s. Event timing below uses the same factor.
									this.Caster.CharacterAnimationStart(this.Target.Position, staticSkill.Animation, () => (1f + staticSkill.AnimationSpeed) * this.Caster.AttackSpeedStat(staticSkill, this.Target, this._attackSpeedCache), 0);
									bool debugLog2 = this.Caster.DebugLog;
									if (debugLog2)
									{
										Logger.Log(this.Caster.ToString() + " casted " + this.BattleSkill.ToString() + " on target " + this.Target.ToString(), new object[0]);
									}
									// Mana is deducted when the cast completes, not when it
									// starts, so a cast stopped early costs nothing.
									this.Caster.CurrentMana -= this.BattleSkill.ManaCost();
									bool flag9 = this._castingVfxCommand != null;
									if (flag9)
									{
										this._castingVfxCommand.Stop();
										this._castingVfxCommand = null;
									}
									bool flag10 = this.BattleSkill.Skill.StaticSkill.ChannelingTimeSeconds > 0f;
									if (flag10)
									{
										this.Caster.CharacterChannelingStart(this.BattleSkill);
									}
									this._currentState = UseSkillCommandState.AnimationPlaying;
								}
							}
							else
							{
								bool flag11 = this._currentState == UseSkillCommandState.AnimationPlaying;
								if (flag11)
								{
									bool flag12 = this.BattleSkill.Skill.StaticSkill.ChannelingTimeSeconds > 0f;
									if (flag12)
									{
										bool flag13 = !this._channelingVisualFxCommandsEnqueued;
										if (flag13)
										{
											this.EnqueueChannelingVisualFx();
										}
										bool flag14 = this.IsChannelInterrupted && this._channelDelayCount < this.BattleSkill.Skill.StaticSkill.MaxNumChannelingProgressRemovals;
										if (flag14)
										{
											// Each interruption shortens the channel by
											// ChannelingProgressRemovalSeconds, up to
											// MaxNumChannelingProgressRemovals times. For example,
											// 5 s with two 1 s removals ends after 3 s.
											this.BattleSkill.ChannelDurationOffset = this.BattleSkill.ChannelDurationOffset + this.BattleSkill.Skill.StaticSkill.ChannelingProgressRemovalSeconds;
											this.IsChannelInterrupted = false;
											this._channelDelayCount++;
										}
										bool firstCastComplete = this._firstCastComplete;
										if (firstCastComplete)
										{
											// After the first pulse, effects repeat every
											// ChannelingRecastSeconds. The first pulse waits
											// ChannelingFirstCastSeconds from the end of the cast.
											bool flag15 = now - this._lastRecastTime >= this.BattleSkill.Skill.StaticSkill.ChannelingRecastSeconds;
											if (flag15)
											{
												// The enqueued flag is reset so that EnqueueEffects
												// applies each pulse again; otherwise it would fire
												// only once.
												this._effectCommandsEnqueued = false;
												this.EnqueueEffects(now);
												this._lastRecastTime = now;
											}
										}
										else
										{
											bool flag16 = now - this._lastRecastTime >= this.BattleSkill.Skill.StaticSkill.ChannelingFirstCastSeconds;
											if (flag16)
											{
												this._effectCommandsEnqueued = false;
												this.EnqueueEffects(now);
												this._lastRecastTime = now;
											}
										}
										bool flag17 = now - this._animationStartTime > this.BattleSkill.Skill.StaticSkill.ChannelingTimeSeconds - this.BattleSkill.ChannelDurationOffset;
										if (flag17)
										{
											this.Caster.CharacterChannelingComplete(this.BattleSkill);
											this._currentState = UseSkillCommandState.AnimationComplete;
											this.Stop();
										}
									}
									else
									{
										// The keys are copied into a list because the loop writes
										// into _animationEventsFired, and changing a dictionary
										// while enumerating it throws.
										List<CharacterAnimationEvent> list = new List<CharacterAnimationEvent>(this._animationEventsFired.Keys);
										float num = (1f + this.BattleSkill.Skill.StaticSkill.AnimationSpeed) * this.Caster.AttackSpeedStat(this.BattleSkill.Skill.StaticSkill, this.Target, this._attackSpeedCache);
										foreach (CharacterAnimationEvent characterAnimationEvent in list)
										{
											// The event values are fractions of the scaled
											// duration. For example, 0.4 on a 2 s scaled clip
											// fires after 0.8 s.
											bool flag18 = !this._animationEventsFired[characterAnimationEvent] && (now - this._animationStartTime) / (this._animation.DurationSeconds / num) > this._animation.Events[characterAnimationEvent];
											if (flag18)
											{
												this._animationEventsFired[characterAnimationEvent] = true;
												bool flag19 = characterAnimationEvent == CharacterAnimationEvent.Launch;
												if (flag19)
												{
													this.EnqueueEffects(now);
												}
											}
										}
										bool flag20 = this._animation == null || now - this._animationStartTime >= this._animation.DurationSeconds / num;
										if (flag20)
										{
											this._currentState = UseSkillCommandState.AnimationComplete;
											bool flag21 = !this._effectCommandsEnqueued && this._animation != null;
											if (flag21)
											{
												Logger.Log("no launch frame detected for animation: " + this._animation.Name, new object[0]);
											}
											// This is the fallback when no Launch event ran.
											// Because of the flag it is a no-op if effects were
											// already enqueued.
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

		private ICommandTarget GetEffectTarget()
		{
			SkillTarget targetType = this.BattleSkill.Skill.StaticSkill.TargetType;
			// Ground-targeted skills aim at a snapshot of the position, so effects do not follow
			// the target character as it moves.
			bool flag = targetType.Has(SkillTarget.AllyGround) || targetType.Has(SkillTarget.EnemyGround);
			ICommandTarget result;
			if (flag)
			{
				result = new CommandTarget(this.Target.Position);
			}
			else
			{
				result = this.Target;
			}
			return result;
		}

		private void EnqueueEffects(double now)
		{
			bool flag = !this._effectCommandsEnqueued;
			if (flag)
			{
				bool flag2 = !this._firstCastComplete;
				if (flag2)
				{
					// CastComplete and LastCastTime are set only on the first pulse. Channel
					// recasts reapply effects without restarting the skill's cast bookkeeping.
					this.BattleSkill.CastComplete();
					this.BattleSkill.LastCastTime = now;
					this._firstCastComplete = true;
				}
				this.Caster.ApplyProcsOfType(ProcType.OnAttack, this.Caster, this.Target, null, this.BattleSkill.Skill.StaticSkill, this.BattleModel, now);
				CharacterCommandTarget target = new CharacterCommandTarget(this.Caster);
				foreach (LeveledEffect leveledEffect in this.BattleSkill.Skill.Effects)
				{
					this.BattleModel.EnqueueEffectCommand(BattleCommandFactory.CreateEffectCommand(this.Caster, target, this.GetEffectTarget(), this.BattleModel, leveledEffect, -1f, false, null));
				}
				this.Caster.BattleAffixesModel.OnCastSkill(this.BattleSkill.Skill.StaticSkill.Tags);
				this._effectCommandsEnqueued = true;
			}
		}

		private void EnqueueChannelingVisualFx()
		{
			bool flag = !this._channelingVisualFxCommandsEnqueued;
			if (flag)
			{
				bool flag2 = this.BattleSkill.Skill.StaticSkill.ChannelingVisualFxList != null && this.BattleSkill.Skill.StaticSkill.ChannelingVisualFxList.Count > 0;
				if (flag2)
				{
					float radiusYards = 0f;
					bool flag3 = this.BattleSkill.Skill.Effects.Count > 0;
					if (flag3)
					{
						// The channel VFX radius comes from the first effect only, and is 0 when
						// the skill has no effects.
						radiusYards = this.BattleSkill.Skill.Effects[0].StaticEffect.RadiusYards;
					}
					IVisualFxCommand visualFxCommand = BattleCommandFactory.CreateVisualFxCommand(this.Caster, new CharacterCommandTarget(this.Caster), this.GetEffectTarget(), this.BattleModel, this.BattleSkill.Skill.StaticSkill.ChannelingVisualFxList, radiusYards);
					this._channelingVisualFxCommand = visualFxCommand;
					this.BattleModel.EnqueueVisualFxCommand(visualFxCommand);
				}
				this._channelingVisualFxCommandsEnqueued = true;
			}
		}

		private void EnqueueCastingVisualFx()
		{
			bool flag = !this._castingVfxEnqueued;
			if (flag)
			{
				bool flag2 = this.BattleSkill.Skill.StaticSkill.CastingVisualFxList != null && this.BattleSkill.Skill.StaticSkill.CastingVisualFxList.Count > 0;
				if (flag2)
				{
					IVisualFxCommand visualFxCommand = BattleCommandFactory.CreateVisualFxCommand(this.Caster, new CharacterCommandTarget(this.Caster), new CharacterCommandTarget(this.Caster), this.BattleModel, this.BattleSkill.Skill.StaticSkill.CastingVisualFxList, this.Caster.Radius);
					this._castingVfxCommand = visualFxCommand;
					this.BattleModel.EnqueueVisualFxCommand(visualFxCommand);
				}
				this._castingVfxEnqueued = true;
			}
		}

		private void EnqueueAnimVisualFx()
		{
			bool flag = !this._animVfxEnqueued;
			if (flag)
			{
				bool flag2 = this.BattleSkill.Skill.StaticSkill.AnimVisualFxList != null && this.BattleSkill.Skill.StaticSkill.AnimVisualFxList.Count > 0;
				if (flag2)
				{
					IVisualFxCommand visualFxCommand = BattleCommandFactory.CreateVisualFxCommand(this.Caster, new CharacterCommandTarget(this.Caster), new CharacterCommandTarget(this.Caster), this.BattleModel, this.BattleSkill.Skill.StaticSkill.AnimVisualFxList, 0f);
					this._animVisualFxCommand = visualFxCommand;
					this.BattleModel.EnqueueVisualFxCommand(visualFxCommand);
				}
				this._animVfxEnqueued = true;
			}
		}

		public bool IsCastDelayed;

		public bool IsChannelInterrupted;

		private UseSkillCommandState _currentState;

		private ICharacterAnimation _animation;

		private double _animationStartTime;

		private int _castDelayCount;

		private double _lastRecastTime;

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

		private AffixValueCache _attackSpeedCache = new AffixValueCache();
	}
}
