/*
 * Steps a newly spawned character through a fixed sequence of states: wait a few frames, appear,
 * fall to the ground, walk back inside the arena if needed, play a landing animation, then stop. A
 * shared static table maps each SpawnState to its Init, Update and IsComplete delegates, and each
 * delegate receives the command instance. Update applies gravity, runs the current state, and when
 * that state reports complete, moves to the next enum value and runs its Init. The order of the
 * SpawnState values therefore sets the order of the sequence.
 */
using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.battlesim.commands.common;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models.animation;
using mastermind.hol.gamedata.models.battle;

namespace mastermind.hol.battlesim.commands.character
{
	internal class SpawnCharacterCommand : CharacterCommand
	{
		public SpawnCharacterCommand()
		{
			this.commandPriority = CharacterCommandPriority.Spawn;
		}

		/// <summary>
		/// _spawnState starts at the enum default, None, so this runs None's empty Init.
		/// </summary>
		public override void Start(double now)
		{
			base.Start(now);
			this.Caster.IsSpawning = true;
			SpawnCharacterCommand._stateMachine[this._spawnState].Init(this, now);
		}

		public override void Update(double now, double deltaSeconds)
		{
			// Gravity applies in every state, so the character falls during Appear and
			// WaitForGravity without any state driving it. Without spawn parameters the scalar is 1.
			ISpawnParams spawnParams = this.Caster.BattleHeroConfig.SpawnParams;
			base.ApplyGravity(now, deltaSeconds, spawnParams != null ? spawnParams.SpawnGravityScalar : 1);
			SpawnCharacterCommand._stateMachine[this._spawnState].Update(this, now, deltaSeconds);
			if (SpawnCharacterCommand._stateMachine[this._spawnState].IsComplete(this, now))
			{
				// Moves to the next declared value. Stop's IsComplete is always false, so the
				// sequence never moves past the last value.
				this._spawnState++;
				SpawnCharacterCommand._stateMachine[this._spawnState].Init(this, now);
			}
		}

		/// <summary>
		/// Guarded so that the spawning flag is cleared and the completion notice is sent only
		/// once.
		/// </summary>
		public override void Stop()
		{
			if (this.CommandState != CharacterCommandState.Complete)
			{
				base.Stop();
				this.Caster.IsSpawning = false;
				this.Caster.CharacterSpawnComplete();
			}
		}

		/// <summary>
		/// The spawn start notice is sent even when the character has no spawn parameters; only the
		/// animation and visual effects need them.
		/// </summary>
		private void InitAppearance()
		{
			this.Caster.CharacterSpawnStart();
			ISpawnParams spawnParams = this.Caster.BattleHeroConfig.SpawnParams;
			if (spawnParams != null)
			{
				this.PlayAnimationAndEffects(spawnParams.SpawnAnim, spawnParams.SpawnVfx);
			}
		}

		private void InitLanding(double now)
		{
			ISpawnParams spawnParams = this.Caster.BattleHeroConfig.SpawnParams;
			if (spawnParams != null)
			{
				this.PlayAnimationAndEffects(spawnParams.SpawnLandAnim, spawnParams.SpawnLandVfx);
				// The landing timer is only set when there is a landing animation. Otherwise
				// _landAnimation stays null and Land finishes right away.
				if (!string.IsNullOrEmpty(spawnParams.SpawnLandAnim))
				{
					this._landAnimationStartTime = now;
					this._landAnimation = AnimationDataModel.Instance.CharacterAnimationForType(this.Caster.BattleHeroConfig.Character, spawnParams.SpawnLandAnim);
				}
			}
		}

		/// <summary>
		/// A walk only starts when the caster is outside the arena. It heads to the AI's chosen
		/// target, or to the origin when the AI gives no skill or target. Otherwise _walkCommand
		/// stays null and WalkToPosition ends at once.
		/// </summary>
		private void InitWalkToPosition(double now)
		{
			if (BattleControllerAi.ArenaViolation(this.Caster.Position, this.BattleModel.ArenaWidth, this.BattleModel.ArenaHeight, this.Caster.Radius, false))
			{
				ICharacterAction characterAction = BattleControllerAi.GetCharacterAction(this.Caster, this.BattleModel, now);
				if (characterAction.BattleSkill != null && characterAction.Target != null)
				{
					this._walkCommand = BattleCommandFactory.CreateMoveCharacterCommand(this.Caster, new CharacterCommandTarget(characterAction.Target), this.BattleModel, characterAction.BattleSkill);
				}
				else
				{
					this._walkCommand = BattleCommandFactory.CreateMoveCharacterCommand(this.Caster, new CommandTarget(MMVector3.zero), this.BattleModel, null);
				}
				this._walkCommand.Start(now);
			}
		}

		private void PlayAnimationAndEffects(string animName, List<IStaticVisualFx> vfxList)
		{
			if (!string.IsNullOrEmpty(animName))
			{
				// The animation plays at RunAnimationSpeed, which Land also uses to time the
				// landing.
				this.Caster.CharacterAnimationStart(new MMVector3(0f, 0f, 0f), animName, () => this.Caster.RunAnimationSpeed, 0);
			}
			if (vfxList != null && vfxList.Count > 0)
			{
				// The effects appear at the caster's position projected onto the ground.
				this.BattleModel.EnqueueVisualFxCommand(BattleCommandFactory.CreateVisualFxCommand(this.Caster, new CommandTarget(MMVector3.GroundedPosition(this.Caster.Position)), new CharacterCommandTarget(this.Caster), this.BattleModel, vfxList, this.Caster.Radius));
			}
		}

		public override string ToString()
		{
			return string.Format("SpawnCharacterCommand {0}", this.Caster);
		}

		/// <summary>
		/// None ends after more than 3 Updates. _framesWaited reaches 4 on the fourth tick, and 4
		/// &gt; 3.
		/// </summary>
		private const int _waitFrames = 3;

		private SpawnCharacterCommand.SpawnState _spawnState;

		private int _framesWaited;

		private ICharacterCommand _walkCommand;

		private ICharacterAnimation _landAnimation;

		private double _landAnimationStartTime;

		/// <summary>
		/// Shared by every instance; all per-character data lives on the instance passed to the
		/// delegates.
		/// </summary>
		private static Dictionary<SpawnCharacterCommand.SpawnState, SpawnCharacterCommand.SpawnStateDef> _stateMachine = new Dictionary<SpawnCharacterCommand.SpawnState, SpawnCharacterCommand.SpawnStateDef>
		{
			{
				SpawnCharacterCommand.SpawnState.None,
				new SpawnCharacterCommand.SpawnStateDef
				{
					Init = delegate(SpawnCharacterCommand self, double now)
					{
					},
					Update = delegate(SpawnCharacterCommand self, double now, double deltaSeconds)
					{
						self._framesWaited++;
					},
					IsComplete = (SpawnCharacterCommand self, double now) => self._framesWaited > SpawnCharacterCommand._waitFrames
				}
			},
			{
				SpawnCharacterCommand.SpawnState.Appear,
				new SpawnCharacterCommand.SpawnStateDef
				{
					Init = delegate(SpawnCharacterCommand self, double now)
					{
						// Appear completes on its first Update, so it only triggers the
						// appearance.
						self.InitAppearance();
					},
					Update = delegate(SpawnCharacterCommand self, double now, double deltaSeconds)
					{
					},
					IsComplete = (SpawnCharacterCommand self, double now) => true
				}
			},
			{
				SpawnCharacterCommand.SpawnState.WaitForGravity,
				new SpawnCharacterCommand.SpawnStateDef
				{
					Init = delegate(SpawnCharacterCommand self, double now)
					{
					},
					Update = delegate(SpawnCharacterCommand self, double now, double deltaSeconds)
					{
					},
					IsComplete = (SpawnCharacterCommand self, double now) => Math.Abs(self.Caster.Position.y) <= float.Epsilon
				}
			},
			{
				SpawnCharacterCommand.SpawnState.WalkToPosition,
				new SpawnCharacterCommand.SpawnStateDef
				{
					Init = delegate(SpawnCharacterCommand self, double now)
					{
						self.InitWalkToPosition(now);
					},
					Update = delegate(SpawnCharacterCommand self, double now, double deltaSeconds)
					{
						if (self._walkCommand != null && !self._walkCommand.IsComplete)
						{
							self._walkCommand.Update(now, deltaSeconds);
						}
					},
					IsComplete = ((SpawnCharacterCommand self, double now) => self._walkCommand == null || !BattleControllerAi.ArenaViolation(self.Caster.Position, self.BattleModel.ArenaWidth, self.BattleModel.ArenaHeight, self.Caster.Radius, false) || self._walkCommand.IsComplete)
				}
			},
			{
				SpawnCharacterCommand.SpawnState.Land,
				new SpawnCharacterCommand.SpawnStateDef
				{
					Init = delegate(SpawnCharacterCommand self, double now)
					{
						self.InitLanding(now);
					},
					Update = delegate(SpawnCharacterCommand self, double now, double deltaSeconds)
					{
					},
					IsComplete = delegate(SpawnCharacterCommand self, double now)
					{
						// Waits for the landing animation's length divided by RunAnimationSpeed.
						return self._landAnimation == null || now - self._landAnimationStartTime >= self._landAnimation.DurationSeconds / self.Caster.RunAnimationSpeed;
					}
				}
			},
			{
				SpawnCharacterCommand.SpawnState.Stop,
				new SpawnCharacterCommand.SpawnStateDef
				{
					Init = delegate(SpawnCharacterCommand self, double now)
					{
						// Ends the whole command when entered.
						self.Stop();
					},
					Update = delegate(SpawnCharacterCommand self, double now, double deltaSeconds)
					{
					},
					IsComplete = (SpawnCharacterCommand self, double now) => false
				}
			}
		};

		private enum SpawnState
		{
			None,
			Appear,
			WaitForGravity,
			WalkToPosition,
			Land,
			Stop
		}

		private struct SpawnStateDef
		{
			public Action<SpawnCharacterCommand, double> Init;

			public Action<SpawnCharacterCommand, double, double> Update;

			public Func<SpawnCharacterCommand, double, bool> IsComplete;
		}
	}
}
