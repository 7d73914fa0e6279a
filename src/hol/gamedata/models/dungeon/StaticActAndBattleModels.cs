using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Newtonsoft.Json;
using System.Linq;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.loot;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.goal;

namespace mastermind.hol.gamedata.models.dungeon
{
	[ProtoBuf.ProtoContract]
	public class StaticAct : StaticModel, IStaticAct
	{
		private readonly ModelValueCache _rarityCache = new ModelValueCache();

		#region Newtonsoft.Json

		/// <summary>
		/// The position in the map (in virtual pixels) of where to put the act's label.
		/// </summary>
		public MMVector3 LabelPosition { get; set; }
		
		public MMVector3 PanTopRight { get; set; }
		
		public MMVector3 PanBottomLeft { get; set; }

		public bool IsActive { get; set; }

		public DungeonType DungeonType { get; set; }

		/// <summary>
		/// Serialized as "rarity" in JSON and as protobuf field 30; renaming the property must keep
		/// both keys.
		/// </summary>
		[JsonProperty("rarity")]
		[ProtoBuf.ProtoMember (30)]
		public int RarityId { get; set; }

		#endregion

		#region Computed Properties

		[JsonIgnore]
		[ProtoBuf.ProtoIgnore]
		public IStaticRarity Rarity
		{
			// Resolved through the data model on each read, with _rarityCache passed so repeated
			// lookups of the same RarityId can reuse the result.
			get { return StaticDataModel.Instance.Get<IStaticRarity> (RarityId, _rarityCache); }
		}

		public bool IsUnlocked
		{
			get
			{
				// A story act is locked unless at least one group's first dungeon is unlocked;
				// acts of any other type always report unlocked, even with no dungeons.
				if (DungeonType == DungeonType.STORY && (DungeonGroups.FirstOrDefault (x => x.Count > 0 && x[0].IsUnlocked ()) == null))
				{
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Get a sorted list of DungeonGroups. Each index of the List is a group, which is a List of IStaticDungeons in that group.
		/// </summary>
		public List<List<IStaticDungeon>> DungeonGroups
		{
			// Rebuilt on every read with fresh lists, so IsUnlocked and ActForDungeon each requery
			// the static data and the event model.
			get
			{
				// Each group always holds exactly one dungeon, so callers that read x[0] never see
				// an empty group.
				var groups = new List<List<IStaticDungeon>>();
				
				//order the available dungeons by DISPLAYORDER
				//but NOT by DUNGEONGROUPID.  DUNGEONGROUPID is just for concurrently available dungeons.
				foreach (var dungeon in AvailableDungeons ().Where (x => x.Act != null && x.Act.Id == Id).OrderBy (x => x.DisplayOrder))
				{
					groups.Add (new List<IStaticDungeon> { dungeon });
				}

				return groups;
			}
		}
		
		#endregion
		
		#region Queries

		/// <summary>
		/// Scans every act and matches on the first dungeon of each group by reference; returns
		/// null when no act lists the dungeon.
		/// </summary>
		public static IStaticAct ActForDungeon(IStaticDungeon dungeon)
		{
			return StaticDataModel.Instance.GetWhere<IStaticAct> (x => true).FirstOrDefault (x => x.DungeonGroups.Count > 0 && x.DungeonGroups.FirstOrDefault (y => y[0] == dungeon) != null);
		}

		private IEnumerable<IStaticDungeon> AvailableDungeons ()
		{
			// Filters by this act's DungeonType first, then keeps only dungeons whose LimitedTag
			// the event model reports active, so a dungeon can move in and out of its act as
			// events start and end.
			return StaticDataModel.Instance.GetWhere<IStaticDungeon> (dungeon => dungeon.Type == DungeonType).Where (dungeon => StaticEventDataModel.Instance.IsActive (dungeon.LimitedTag));
		}
		
		#endregion
	}

	[ProtoBuf.ProtoContract]
	public class StaticBattle : StaticModel, ISpawnParams, IStaticBattle
	{
		#region FastCacheableValues
		
		/// <summary>
		/// One cache per derived list, so the spawn and land effect lookups never share cached
		/// results.
		/// </summary>
		private readonly ModelValueListCache<IStaticVisualFx> _spawnVfxCacheValues = new ModelValueListCache<IStaticVisualFx>();
		private readonly ModelValueListCache<IStaticVisualFx> _spawnLandVfxCacheValues = new ModelValueListCache<IStaticVisualFx>();

		#endregion

		#region Newtonsoft.Json

		[ProtoBuf.ProtoMember (1)]
		public int GroupId { get; set; }
		
		/// <summary>
		/// Id of the monster category group that can be spawned at this battle.
		/// </summary>
		[ProtoBuf.ProtoMember (2)]
		public int MonsterCategoryGroupId { get; set; }

		[ProtoBuf.ProtoMember (3)]
		public MMVector3 StartingPosition { get; set; }

		[ProtoBuf.ProtoMember (4)]
		public MMVector3 MinSpawnStartLocation { get; private set; }

		[ProtoBuf.ProtoMember (5)]
		public MMVector3 MaxSpawnStartLocation { get; private set; }

		[ProtoBuf.ProtoMember (6)]
		public string SpawnAnim { get; private set; }

		[ProtoBuf.ProtoMember (7)]
		public string SpawnLandAnim { get; private set; }

		[ProtoBuf.ProtoMember (8)]
		public float SpawnGravityScalar { get; private set; }

		/// <summary>
		/// Protobuf field numbers identify data already serialized and must not be renumbered or
		/// reused.
		/// </summary>
		[ProtoBuf.ProtoMember (9)]
		[JsonProperty ("spawn_vfx")]
		public List<int> SpawnVfxIds { get; set; }
		[ProtoBuf.ProtoIgnore]
		[JsonIgnore]
		public List<IStaticVisualFx> SpawnVfx
		{
			// The id list is the serialized source of truth; changing SpawnVfxIds changes what
			// this lookup resolves.
			get { return StaticDataModel.Instance.GetWhereIdIn<IStaticVisualFx> (SpawnVfxIds, _spawnVfxCacheValues); }
		}

		[ProtoBuf.ProtoMember (10)]
		[JsonProperty ("spawn_land_vfx")]
		public List<int> SpawnLandVfxIds { get; set; }
		
		[ProtoBuf.ProtoIgnore]
		[JsonIgnore]
		public List<IStaticVisualFx> SpawnLandVfx
		{
			get { return StaticDataModel.Instance.GetWhereIdIn<IStaticVisualFx> (SpawnLandVfxIds, _spawnLandVfxCacheValues); }
		}
		
		#endregion
	}
	
	[ProtoBuf.ProtoContract]
	public class StaticBattleCategory : StaticModel, IStaticBattleCategory
	{
		#region Newtonsoft.Json

		/// <summary>
		/// Dungeon with which this battle is associated.
		/// </summary>
		[ProtoBuf.ProtoMember (1)]
		public int DungeonId { get; set; }

		/// <summary>
		/// Id of the battle category group that can be spawned as part of this battle category.
		/// </summary>
		[ProtoBuf.ProtoMember (2)]
		public int BattleGroupId { get; set; }

		/// <summary>
		/// Level of this battle within the dungeon, starts at 1.
		/// </summary>
		[ProtoBuf.ProtoMember (3)]
		public int BattleNum { get; set; }
		
		[ProtoBuf.ProtoMember (4)]
		public List<StaticCurrencyRewardsRef> CurrencyRewards { get; set; }

		/// <summary>
		/// Id of the Loot Category Group that this battle can cause to spawn.
		/// </summary>
		[ProtoBuf.ProtoMember (5)]
		public int LootCategoryGroupId { get; set; }
		
		/// <summary>
		/// The Svc path to the world icon sprite.
		/// </summary>
		[ProtoBuf.ProtoMember (6)]
		public string WorldIcon { get; set; }
		
		/// <summary>
		/// Json array of quest ids that must be complete in order spawn this battle.
		/// </summary>
		[ProtoBuf.ProtoMember (7)]
		public List<int> SpawnPrereqs { get; set; }
		
		/// <summary>
		/// Min delay before this battle can spawn.
		/// </summary>
		[ProtoBuf.ProtoMember (8)]
		public double MinSpawnDelaySeconds { get; set; }
		
		/// <summary>
		/// Max delay before this battle can spawn.
		/// </summary>
		[ProtoBuf.ProtoMember (9)]
		public double MaxSpawnDelaySeconds { get; set; }
		
		/// <summary>
		/// Only attempt to spawn this battle if fewer than these many monsters who's 
		/// battle categories match are active
		/// </summary>
		[ProtoBuf.ProtoMember (10)]
		public int ActiveMonstersSpawnLimit { get; set; }
		
		[ProtoBuf.ProtoMember (11)]
		public int RaidBossDifficultyGroupId { get; set; }

		[ProtoBuf.ProtoMember (12)]
		public String Description { get; set; }

		#endregion
		
		/// <summary>
		/// Logs only the identifying fields, not rewards or spawn settings.
		/// </summary>
		public override string ToString()
		{
			return string.Format("StaticBattleCategory(Id: {0}, DungeonId: {1}, BattleGroupId: {2}, BattleNum: {3})", Id, DungeonId, BattleGroupId, BattleNum);
		}
	}
}
