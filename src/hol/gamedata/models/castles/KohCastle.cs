/*
 * Live state of one Koh castle, received as a pub/sub message. It holds the occupying player and
 * guild, the defending heroes, timing values and team power. The message Id is the castle's static
 * id and links it to its StaticKohCastle definition. That definition's group then selects the
 * IStaticKoh whose battle duration decides whether an attack is still running. Both lookups use
 * caches held by each instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

using mastermind.core.util;
using mastermind.gamedata.models.castles;
using mastermind.gamedata.models.pvp_fake_player;
using mastermind.hol.gamedata.models.chat;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.property;

namespace mastermind.hol.gamedata.models.castles
{
	public class KohCastle : PubSubMessage
	{
		public KohCastle() :
			base()
		{

		}

		public string AttackerPlayerId { get; set; }
				
		public string GuildId { get; set; }
				
		public string GuildName { get; set; }
				
		public string GuildTag { get; set; }
				
		public List<DefenderHero> Heroes { get; set; }
				
		public string Name { get; set; }
				
		public string PlayerId { get; set; }
				
		public string PlayerName { get; set; }
				
		public int TimeEntered { get; set; }

		public int TimeOccupied { get; set; }

		public int TimeRewardCalculated { get; set; }

		public int TeamPower { get; set; }

	    private readonly ModelValueCache _castleCacheValue = new ModelValueCache();
	    private readonly ModelValueListCache<IStaticKoh> _kohCache = new ModelValueListCache<IStaticKoh>();

		public string DisplayPlayerName
		{
			get { return PlayerInfo.GetDisplayPlayerName(GuildTag, PlayerName); }
		}

		public int StaticId
        {
            // Convert.ToInt32 returns 0 for a null Id and throws FormatException for non-numeric
            // text.
            get { return Convert.ToInt32(this.Id); }
        }

	    public IStaticKohCastle StaticKohCastle
	    {
	        get { return StaticDataModel.Instance.Get<IStaticKohCastle>(this.StaticId, this._castleCacheValue); }
	    }

		/// <summary>
		/// Each defender counts as out of 100 health, so heroes at 50 and 100 give 150 / 200 =
		/// 0.75. With no heroes both sums are 0 and the float division gives NaN.
		/// </summary>
		public float GetHealthPercent()
		{
			float curHealth= 0f;
			float maxHealth = 0f;

			foreach (var defender in Heroes)
			{
				curHealth += defender.Health;
				maxHealth += 100f;
			}

			return (curHealth / maxHealth);
		}

		public Boolean IsUnderAttack()
		{
            // Takes the first static Koh whose castle group matches this castle's group. If none
            // matches, timeout stays at int.MaxValue and any attacker counts as still attacking.
            var staticKohBattle = StaticDataModel.Instance.GetWhere<IStaticKoh>(x => x.KohCastleGroupId == this.StaticKohCastle.GroupId, this._kohCache).FirstOrDefault();
            int timeout = int.MaxValue;

            if (staticKohBattle != null)
            {
                // Example: entered at 1000, a 300 s battle and a 60 s extra timeout give a
                // deadline of 1360 Unix seconds.
                timeout = this.TimeEntered + staticKohBattle.BattleDurationSeconds + (int)StaticGameProp.KohBattleTimeoutSeconds;
            }

			return (this.AttackerPlayerId != null && MmDateTime.Now.UnixTime < timeout);
		}

		public bool IsNpc()
		{
            bool result = false;
            int id = 0;

            // A non-numeric PlayerId is never an NPC. A numeric one is an NPC only when a static
            // fake-player record exists with that id.
            if (int.TryParse(PlayerId, out id))
            {
                result = (StaticDataModel.Instance.Get<IStaticPvpFakePlayer>(id) != null);
            }

            return result;
		}
	}
}
