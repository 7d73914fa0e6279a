/*
 * Targets a battle character as a live view: every property reads the character's current state
 * each time it is called, so position, radius and tags follow the character as it moves or
 * changes. VfxPosition adds the height of the character's projectile offset to its position,
 * placing effects at that height above the character.
 */
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.battlesim.model;

namespace mastermind.hol.battlesim.commands.common
{
	/// <summary>
	/// GetEffectTarget in the skill command keeps this live target for effects that are not
	/// ground-targeted.
	/// </summary>
	public class CharacterCommandTarget : ICommandTarget
	{
		public CharacterCommandTarget(IBattleCharacter targetCharacter)
		{
			this._targetCharacter = targetCharacter;
		}

		public IBattleCharacter Character
		{
			get
			{
				return this._targetCharacter;
			}
		}

		public MMVector3 Position
		{
			get
			{
				return this._targetCharacter.Position;
			}
		}

		public float Radius
		{
			get
			{
				return this._targetCharacter.Radius;
			}
		}

		public HashSet<string> Tags
		{
			get
			{
				return this._targetCharacter.BattleAffixesModel.Tags;
			}
		}

		public MMVector3 LocalProjectileOffset
		{
			get
			{
				return this._targetCharacter.LocalProjectileOffset;
			}
		}

		public MMVector3 VfxPosition
		{
			get
			{
				return this.Position + new MMVector3(0f, this._targetCharacter.ProjectileOffset.y, 0f);
			}
		}

		public override string ToString()
		{
			return string.Format("CommandTarget {{character={0}}}", this.Character);
		}

		private IBattleCharacter _targetCharacter;
	}
}
