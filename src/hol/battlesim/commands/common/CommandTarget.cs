/*
 * Targets a fixed point in the arena rather than a character. The position is set once by the
 * constructor and never changes.
 */
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.battlesim.model;

namespace mastermind.hol.battlesim.commands.common
{
	public class CommandTarget : ICommandTarget
	{
		public CommandTarget(MMVector3 position)
		{
			this._position = position;
		}

		/// <summary>
		/// A point has no character, tags, radius or projectile offset, so these return null, zero
		/// or the default value.
		/// </summary>
		public HashSet<string> Tags
		{
			get
			{
				return null;
			}
		}

		public MMVector3 LocalProjectileOffset
		{
			get
			{
				return default(MMVector3);
			}
		}

		public MMVector3 Position
		{
			get
			{
				return this._position;
			}
		}

		public MMVector3 VfxPosition
		{
			get
			{
				return this.Position;
			}
		}

		public IBattleCharacter Character
		{
			get
			{
				return null;
			}
		}

		public float Radius
		{
			get
			{
				return 0f;
			}
		}

		public override string ToString()
		{
			return string.Format("CommandTarget {{position={0}}}", this.Position);
		}

		private MMVector3 _position;
	}
}
