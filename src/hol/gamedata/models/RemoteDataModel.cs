/*
 * Holds the client's single shared copy of server game data and tells listeners when parts of it
 * are replaced. PopulateModel takes a batch of server model objects and routes each one by its
 * exact runtime type through the binding table that InitBindings builds. Each binding stores the
 * object in its property and returns the change event to raise. PostPopulate then applies fixes
 * that span several models, such as dropping guild state once the player has left the guild. Only
 * after all of that are the collected events raised, each one at most once. The other public
 * methods query the stored models and cache some of their results.
 */
using mastermind.core.util;
using mastermind.hol.gamedata.models.castles;
using mastermind.hol.gamedata.models.chat;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.guild;
using mastermind.hol.gamedata.models.harvester;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.leaderboard;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.pvp;
using mastermind.hol.gamedata.models.raidboss;
using mastermind.gamedata.models.harvester;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace mastermind.hol.gamedata.models
{
	public class RemoteDataModel : IRemoteDataModel
	{
		/// <summary>
		/// Created during static initialization, while this field is still null, so the
		/// constructor's check passes exactly once; any later construction throws.
		/// </summary>
		private static readonly IRemoteDataModel _instance = new RemoteDataModel();
		
		public event PropertyChangedEventHandler GuildChanged;
		
		public event PropertyChangedEventHandler GuildGoalListChanged;
		
		public event PropertyChangedEventHandler GuildInfoListChanged;
		
		public event PropertyChangedEventHandler GuildStoreChanged;
		
		public event PropertyChangedEventHandler GuildWallChanged;
		
		public event PropertyChangedEventHandler KohCastleChanged;
		
		public event PropertyChangedEventHandler KohCastlesChanged;
		
		public event PropertyChangedEventHandler KohPlayerRewardListChanged;
		
		public event PropertyChangedEventHandler LeaderboardListChanged;
		
		public event PropertyChangedEventHandler LeaderboardPageChanged;
		
		public event PropertyChangedEventHandler PlayerChanged;
		
		public event PropertyChangedEventHandler PlayerEquipmentListChanged;
		
		public event PropertyChangedEventHandler PlayerGoalListChanged;
		
		public event PropertyChangedEventHandler PlayerHarvesterListChanged;
		
		public event PropertyChangedEventHandler PlayerPvpHarvesterListChanged;
		
		public event PropertyChangedEventHandler PlayerPvpReportListChanged;
		
		public event PropertyChangedEventHandler PlayerRaidBossDungeonChanged;
		
		public event PropertyChangedEventHandler PubnubChannelsChanged;
		
		public event PropertyChangedEventHandler RaidBossDungeonListChanged;
		
		public static IRemoteDataModel Instance
		{
			get
			{
				return _instance;
			}
		}
		
		public GameMetadata GameMetadata { get; set; }
		
		public Guild Guild { get; set; }
		
		public GuildGoalList GuildGoalList { get; set; }
		
		public GuildInfoList GuildInfoList { get; set; }
		
		public GuildLeaderboardStatusList GuildLeaderboardStatusList { get; set; }
		
		public GuildStore GuildStore { get; set; }
		
		public GuildWall GuildWall { get; set; }
		
		public KohCastle KohCastle { get; set; }
		
		public KohCastles KohCastles { get; set; }
		
		public KohPlayerRewardList KohPlayerRewardList { get; set; }
		
		public LeaderboardList LeaderboardList { get; set; }
		
		public LeaderboardPage LeaderboardPage { get; set; }
		
		public Player Player { get; set; }
		
		public PlayerChatBlockList PlayerChatBlockList { get; set; }
		
		public PlayerDungeonList PlayerDungeonList { get; set; }
		
		public IPlayerEquipmentList PlayerEquipmentList { get; set; }
		
		public PlayerGoalList PlayerGoalList { get; set; }
		
		public PlayerHarvesterList PlayerHarvesterList { get; set; }
		
		public PlayerHarvesterPvpMatchList PlayerHarvesterPvpMatchList { get; set; }
		
		public PlayerHeroList PlayerHeroList { get; set; }
		
		public PlayerItemList PlayerItemList { get; set; }
		
		public PlayerLeaderboardStatusList PlayerLeaderboardStatusList { get; set; }
		
		public PlayerPvpBattle PlayerPvpBattle { get; set; }
		
		public PlayerPvpReportList PlayerPvpReportList { get; set; }
		
		public PlayerRaidBossDungeon PlayerRaidBossDungeon { get; set; }
		
		public ProfanityPattern ProfanityPattern { get; set; }
		
		public PubnubChannels PubnubChannels { get; set; }
		
		public RaidBossDungeonList RaidBossDungeonList { get; set; }
		
		public User User { get; set; }
		
		public UserList UserList { get; set; }
		
		/// <summary>
		/// Maps an exact runtime type to a delegate that stores the object and returns the event to
		/// raise, or null when no event exists. It is built lazily on the first PopulateModel call.
		/// </summary>
		private Dictionary<Type, Func<object, Delegate>> _bindings;
		/// <summary>
		/// Cache for GetGuildMemberInfo; PostPopulate resets it whenever the guild is replaced or
		/// cleared.
		/// </summary>
		private GuildMember _guildMember;

		/// <summary>
		/// These two flags latch to true and are never reset, even when PlayerEquipmentList is
		/// replaced.
		/// </summary>
		private bool _hasPlayerEnhanced;
		private bool _hasPlayerEvolved;
		
		public RemoteDataModel()
		{
			if (_instance != null)
			{
				throw new Exception("RemoteDataModel is a true singleton");
			}

			// Seeds these models with empty collections so that lookups made before the first
			// server batch arrives have something to search.
			GuildGoalList = new GuildGoalList()
			{
				Goals = new List<GuildGoal>()
			};
			PlayerItemList = new PlayerItemList();
			PlayerHeroList = new PlayerHeroList();
			PlayerDungeonList = new PlayerDungeonList()
			{
				Dungeons = new List<PlayerDungeon>()
			};
			PlayerGoalList = new PlayerGoalList()
			{
				Goals = new List<PlayerGoal>()
			};
			ProfanityPattern = new ProfanityPattern();
			PlayerEquipmentList = new PlayerEquipmentList();
		}

		private void InitBindings()
		{
			// The lambdas such as () => GuildChanged read the event field when the binding runs,
			// not now, so subscribers added later are still notified.
			_bindings = new Dictionary<Type, Func<object, Delegate>>();

			bind<GameMetadata>(x => GameMetadata = x, () => null);
			bind<Guild>(x => Guild = x, () => GuildChanged);
			bind<GuildGoalList>(x => GuildGoalList = x, () => GuildGoalListChanged);
			bind<GuildInfoList>(x => GuildInfoList = x, () => GuildInfoListChanged);
			// Both leaderboard status lists share LeaderboardListChanged; PopulateModel's set
			// makes it fire only once when both arrive together.
			bind<GuildLeaderboardStatusList>(x => GuildLeaderboardStatusList = x, () => LeaderboardListChanged);
			bind<GuildStore>(x => GuildStore = x, () => GuildStoreChanged);
			bind<GuildWall>(x => GuildWall = x, () => GuildWallChanged);
			bind<KohCastle>(x => KohCastle = x, () => KohCastleChanged);
			bind<KohCastles>(x => KohCastles = x, () => KohCastlesChanged);
			bind<KohPlayerRewardList>(x => KohPlayerRewardList = x, () => KohPlayerRewardListChanged);
			bind<LeaderboardList>(x => LeaderboardList = x, () => LeaderboardListChanged);
			bind<LeaderboardPage>(x => LeaderboardPage = x, () => LeaderboardPageChanged);
			bind<Player>(x => Player = x, () => PlayerChanged);
			bind<PlayerChatBlockList>(x => PlayerChatBlockList = x, () => null);
			bind<PlayerDungeonList>(x => PlayerDungeonList = x, () => null);
			// Keyed by the concrete PlayerEquipmentList type even though the property is the
			// interface, because lookup uses GetType().
			bind<PlayerEquipmentList>(x => PlayerEquipmentList = x, () => PlayerEquipmentListChanged);
			bind<PlayerGoalList>(x => PlayerGoalList = x, () => PlayerGoalListChanged);
			bind<PlayerHarvesterList>(x => PlayerHarvesterList = x, () => PlayerHarvesterListChanged);
			bind<PlayerHarvesterPvpMatchList>(x => PlayerHarvesterPvpMatchList = x, () => PlayerPvpHarvesterListChanged);
			bind<PlayerHeroList>(x => PlayerHeroList = x, () => null);
			bind<PlayerItemList>(x => PlayerItemList = x, () => null);
			bind<PlayerLeaderboardStatusList>(x => PlayerLeaderboardStatusList = x, () => LeaderboardListChanged);
			bind<PlayerPvpBattle>(x => PlayerPvpBattle = x, () => null);
			bind<PlayerPvpReportList>(x => PlayerPvpReportList = x, () => PlayerPvpReportListChanged);
			bind<PlayerRaidBossDungeon>(x => PlayerRaidBossDungeon = x, () => PlayerRaidBossDungeonChanged);
			bind<ProfanityPattern>(x => ProfanityPattern = x, () => null);
			bind<PubnubChannels>(x => PubnubChannels = x, () => PubnubChannelsChanged);
			bind<RaidBossDungeonList>(x => RaidBossDungeonList = x, () => RaidBossDungeonListChanged);
			bind<User>(x => User = x, () => null);
			bind<UserList>(x => UserList = x, () => null);
		}

		// There are sometimes updates that should be done after all models have been deserialized and
		// assigned to the remote data model.
		private IEnumerable<PropertyChangedEventHandler> PostPopulate(List<IRemoteModel> changedProps)
		{
			// If the guild changed, clear the cached guild member.
			if (changedProps.Contains(Guild))
			{
				_guildMember = null;
			}

			// If the player changed and they aren't in a guild, clear the guild.
			if (changedProps.Contains(Player) && !Player.IsGuildMember && Guild != null)
			{
				Guild = null;
				GuildGoalList = new GuildGoalList()
				{
					Goals = new List<GuildGoal>()
				};
				GuildStore = null;
				GuildWall = null;
				RaidBossDungeonList = null;
				_guildMember = null;

				yield return RaidBossDungeonListChanged;
				yield return GuildGoalListChanged;
				yield return GuildChanged;
				yield return GuildStoreChanged;
				yield return GuildWallChanged;
			}
		}

		public GuildMember GetGuildMemberInfo()
		{
			// A failed Find leaves the cache null, so the search runs again on the next call.
			if (_guildMember == null && Guild != null)
			{
				_guildMember = Guild.Members.Find(x => x.MemberId == Player.Id);
			}

			return _guildMember;
		}
		
		public PlayerHero GetPlayerHero(int playerHeroStaticId)
		{
			// Returns null when no hero has that static id.
			return PlayerHeroList.Heroes.Find(x => x.StaticId == playerHeroStaticId);
		}
		
		public int GetPlayerPower()
		{
			// Powers are summed as floats and floored once at the end. For example, 10.6 + 20.7 =
			// 31.3 becomes 31, whereas flooring each value first would give 30.
			float heroPowerTotal = 0.0f;

			if (PlayerHeroList.Heroes != null)
			{
				foreach (PlayerHero playerHero in PlayerHeroList.Heroes)
				{
					heroPowerTotal += playerHero.Power;
				}
			}

			return (int)(Math.Floor(heroPowerTotal));
		}
		
		public bool HasEnhancedEquipment()
		{
			// Once a scan finds equipment with Xp above zero, later calls return true without
			// scanning. A false result rescans the list on every call.
			return _hasPlayerEnhanced ? true : _hasPlayerEnhanced = PlayerEquipmentList.GetEquipments().Any(x => x.Xp > 0);
		}
		
		public bool HasEvolvedEquipment()
		{
			// Same latch as HasEnhancedEquipment, but it tests for an evolution level above 1.
			return _hasPlayerEvolved ? true : _hasPlayerEvolved = PlayerEquipmentList.GetEquipments().Any(x => x.StaticEquipment.EvoLevel > 1);
		}
		
		public List<PlayerEquipment> PlayerEquipmentForHero(int playerHeroStaticId)
		{
			PlayerHero hero = GetPlayerHero(playerHeroStaticId);

			List<PlayerEquipment> equipments = new List<PlayerEquipment>();

			// The result follows the hero's own Equipment order. Each id costs a linear search of
			// the equipment list.
			foreach (int equipmentUniqueId in hero.Equipment)
			{
				PlayerEquipment equipment = PlayerEquipmentList.GetEquipments().FirstOrDefault(x => x.UniqueId == equipmentUniqueId);
				if (equipment != null)
				{
					equipments.Add(equipment);
				}
				else
				{
					// An id with no matching equipment is logged and left out, so the result can
					// be shorter than hero.Equipment.
					Logger.Error("could not find equipment unique id: {0} specified for player hero: {1}", equipmentUniqueId, hero.UniqueId);
				}
			}

			return equipments;
		}
		
		public int PlayerQuantityForItemId(int staticId)
		{
			PlayerItem item = PlayerItemList.Items.FirstOrDefault(x => x.StaticId == staticId);
			// An item the player does not own counts as 0 rather than being an error.
			return (item != null ? item.Quantity : 0);
		}

		private void bind<T>(Action<T> assignFunc, Func<PropertyChangedEventHandler> delFunc)
		{
			// A later bind for the same type replaces the earlier entry. The cast to T only
			// succeeds because entries are looked up by the object's own type.
			_bindings[typeof(T)] = (obj) =>
			{
				assignFunc((T)obj);
				return delFunc();
			};
		}

		public void PopulateModel(List<IRemoteModel> serverResultObjects)
		{
			// Lazy setup keeps the event-reading lambdas bound to this instance on first use.
			if (_bindings == null)
			{
				InitBindings();
			}

			// The set removes duplicate events, so each listener fires once per batch. It can hold
			// null for types with no event.
			var handlers = new HashSet<PropertyChangedEventHandler>();

			foreach (var serverModel in serverResultObjects)
			{
				Func<object, Delegate> handler;

				// Objects whose exact type has no binding are skipped silently.
				if (_bindings.TryGetValue(serverModel.GetType(), out handler))
				{
					handlers.Add((PropertyChangedEventHandler) handler(serverModel));
				}
			}

			// Events from PostPopulate merge into the same set, so an event already queued by a
			// binding is not raised twice.
			handlers.UnionWith(PostPopulate(serverResultObjects)); //Postpopulate operations follow the same rules as the above handlers

			// Every event is raised only after all assignments are done, so a listener sees the
			// whole batch applied. The order follows the HashSet, not the order of the batch.
			foreach (var propertyChangeEventHandler in handlers)
			{
				if (propertyChangeEventHandler != null)
				{
					// Listeners receive null event args and must read the new state from this
					// model's properties.
					propertyChangeEventHandler(this, null);
				}
			}
		}
	}
}
