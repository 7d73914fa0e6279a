/*
 * Reads polymorphic server JSON into concrete model classes, choosing each class by the object's
 * "client_type" field through a fixed name-to-type table. It applies only where the declared type
 * is exactly IRemoteModel, and only for reading: CanWrite is false and WriteJson throws. A missing
 * or unlisted client_type falls back to the declared type, and a type without a parameterless
 * constructor falls back to RemoteModel. The whole JSON object is then populated into the chosen
 * instance with the same serializer.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace mastermind.hol.gamedata.util
{
    public class HolServerModelConverter : JsonConverter
    {
        /// <summary>
        /// Keys are compared case-sensitively against client_type, so "Player" does not match
        /// "player". The collection initializer calls Add, which throws on a duplicate key and so
        /// fails the static initializer; every key must be unique. Any new server type must be
        /// listed here, or objects of that type come back as the declared type.
        /// </summary>
        private static readonly Dictionary<string, System.Type> ServerTypeLookup = new Dictionary<string, System.Type>()
        {
			{"battle_reward", typeof(mastermind.hol.gamedata.models.raidboss.BattleReward)},
			{"command_response", typeof(mastermind.hol.gamedata.models.net.CommandResponse)},
			{"damage_contribution", typeof(mastermind.hol.gamedata.models.raidboss.DamageContribution)},
			{"defender_hero", typeof(mastermind.hol.gamedata.models.hero.DefenderHero)},
			{"dungeon_cooldown_info", typeof(mastermind.hol.gamedata.models.dungeon.DungeonCooldownInfo)},
			{"flash_info", typeof(mastermind.gamedata.models.common.FlashInfo)},
			{"game_metadata", typeof(mastermind.hol.gamedata.models.GameMetadata)},
			{"guild", typeof(mastermind.hol.gamedata.models.guild.Guild)},
			{"guild_goal", typeof(mastermind.hol.gamedata.models.goal.GuildGoal)},
			{"guild_goal_list", typeof(mastermind.hol.gamedata.models.goal.GuildGoalList)},
			{"guild_info", typeof(mastermind.hol.gamedata.models.guild.GuildInfo)},
			{"guild_info_list", typeof(mastermind.hol.gamedata.models.guild.GuildInfoList)},
			{"guild_leaderboard_status_list", typeof(mastermind.hol.gamedata.models.leaderboard.GuildLeaderboardStatusList)},
			{"guild_store", typeof(mastermind.hol.gamedata.models.guild.GuildStore)},
			{"guild_store_item", typeof(mastermind.hol.gamedata.models.guild.GuildStoreItem)},
			{"guild_wall", typeof(mastermind.hol.gamedata.models.guild.GuildWall)},
			{"guild_wall_post", typeof(mastermind.hol.gamedata.models.guild.GuildWallPost)},
			{"item_rank", typeof(Assets.Plugins.privevel.gamedata.models.guild.GuildItemRank)},
			{"koh_castle", typeof(mastermind.hol.gamedata.models.castles.KohCastle)},
			{"koh_castles", typeof(mastermind.hol.gamedata.models.castles.KohCastles)},
			{"koh_player_reward", typeof(Assets.Plugins.privevel.gamedata.models.castles.KohPlayerReward)},
			{"koh_player_reward_list", typeof(mastermind.hol.gamedata.models.castles.KohPlayerRewardList)},
			{"koh_guild_ranking", typeof(mastermind.hol.gamedata.models.castles.KohGuildRanking)},
			{"leaderboard_item", typeof(mastermind.hol.gamedata.models.leaderboard.LeaderboardItem)},
			{"leaderboard_list", typeof(mastermind.hol.gamedata.models.leaderboard.LeaderboardList)},
			{"leaderboard_page", typeof(mastermind.hol.gamedata.models.leaderboard.LeaderboardPage)},
			{"leaderboard_status", typeof(mastermind.hol.gamedata.models.leaderboard.LeaderboardStatus)},
			{"player", typeof(mastermind.hol.gamedata.models.player.Player)},
			{"player_battle_monster", typeof(mastermind.hol.gamedata.models.dungeon.PlayerBattleMonster)},
			{"player_dungeon", typeof(mastermind.hol.gamedata.models.dungeon.PlayerDungeon)},
			{"player_dungeon_battle", typeof(mastermind.hol.gamedata.models.dungeon.PlayerDungeonBattle)},
			{"player_dungeon_list", typeof(mastermind.hol.gamedata.models.dungeon.PlayerDungeonList)},
			{"player_equipment", typeof(mastermind.hol.gamedata.models.equipment.PlayerEquipment)},
			{"player_equipment_list", typeof(mastermind.hol.gamedata.models.equipment.PlayerEquipmentList)},
			{"player_goal", typeof(mastermind.hol.gamedata.models.goal.PlayerGoal)},
			{"player_goal_list", typeof(mastermind.hol.gamedata.models.goal.PlayerGoalList)},
			{"player_harvester_battle_list_item", typeof(mastermind.gamedata.models.harvester.PlayerHarvesterBattleListItem)},
			{"player_harvester_pvp_match", typeof(mastermind.gamedata.models.harvester.PlayerHarvesterPvPMatch)},
			{"player_harvester_pvp_match_list", typeof(mastermind.gamedata.models.harvester.PlayerHarvesterPvpMatchList)},
			{"player_hero", typeof(mastermind.hol.gamedata.models.hero.PlayerHero)},
			{"player_hero_list", typeof(mastermind.hol.gamedata.models.hero.PlayerHeroList)},
			{"player_info", typeof(mastermind.hol.gamedata.models.player.PlayerInfo)},
			{"player_item", typeof(mastermind.hol.gamedata.models.item.PlayerItem)},
			{"player_item_list", typeof(mastermind.hol.gamedata.models.item.PlayerItemList)},
			{"player_leaderboard_reward", typeof(mastermind.hol.gamedata.models.leaderboard.PlayerLeaderboardReward)},
			{"player_leaderboard_status_list", typeof(mastermind.hol.gamedata.models.leaderboard.PlayerLeaderboardStatusList)},
			{"player_loot", typeof(mastermind.hol.gamedata.models.loot.PlayerLoot)},
			{"player_harvester", typeof(mastermind.gamedata.models.harvester.PlayerHarvester)},
			{"player_harvester_list", typeof(mastermind.hol.gamedata.models.harvester.PlayerHarvesterList)},
			{"player_pvp_battle", typeof(mastermind.hol.gamedata.models.pvp.PlayerPvpBattle)},
			{"player_pvp_report", typeof(mastermind.hol.gamedata.models.pvp.PlayerPvpReport)},
			{"player_pvp_report_list", typeof(mastermind.hol.gamedata.models.pvp.PlayerPvpReportList)},
			{"player_raid_boss_dungeon", typeof(mastermind.hol.gamedata.models.raidboss.PlayerRaidBossDungeon)},
			{"player_raid_boss_battle", typeof(mastermind.hol.gamedata.models.raidboss.PlayerRaidBossBattle)},
			{"pubnub_channels", typeof(mastermind.hol.gamedata.models.chat.PubnubChannels)},
			{"purchase_dungeon", typeof(mastermind.hol.gamedata.models.dungeon.PurchaseDungeonInfo)},
			{"raid_boss_battle", typeof(mastermind.hol.gamedata.models.raidboss.RaidBossBattle)},
			{"raid_boss_dungeon", typeof(mastermind.hol.gamedata.models.raidboss.RaidBossDungeon)},
			{"raid_boss_dungeon_list", typeof(mastermind.hol.gamedata.models.raidboss.RaidBossDungeonList)},
			{"raid_boss_monster", typeof(mastermind.hol.gamedata.models.raidboss.RaidBossMonster)},
			{"salvage_loot_info", typeof(mastermind.gamedata.models.common.SalvageLootInfo)},
			{"state_change", typeof(mastermind.gamedata.models.common.StateChange)},

			// reward types
			{"currency_earned", typeof(mastermind.gamedata.models.common.CurrencyEarned)},
			{"item_earned", typeof(mastermind.gamedata.models.common.ItemEarned)},
			{"equipment_earned", typeof(mastermind.gamedata.models.common.EquipmentEarned)},
			{"resource_earned", typeof(mastermind.gamedata.models.common.ResourceEarned)},
            {"user", typeof(mastermind.hol.gamedata.models.common.User)},
			{"user_list", typeof(mastermind.hol.gamedata.models.common.UserList)},
			{"player_chat_block_list", typeof(mastermind.hol.gamedata.models.player.PlayerChatBlockList)},
			{"blocked_player", typeof(mastermind.hol.gamedata.models.player.BlockedPlayer)},
			{"profanity_pattern", typeof(mastermind.hol.gamedata.models.player.ProfanityPattern)},
        };
        
        /// <summary>
        /// Json.NET does not call this while CanWrite is false, so IRemoteModel values are written
        /// by the serializer's normal contract.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // A JSON null is handled before JObject.Load, which accepts only an object token and
            // would throw on null, as it does on an array or a scalar.
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            // The whole object is buffered so that client_type can be read wherever it appears
            // among the properties, and the object is then replayed through CreateReader.
            var json = JObject.Load(reader);

            // Value<string> gives null when the property is absent.
            var clientType = json.Value<string>("client_type");
            System.Type type = null;
            // For example, {"client_type":"player_hero",...} selects PlayerHero.
            if (clientType != null && ServerTypeLookup.ContainsKey(clientType)) type = ServerTypeLookup[clientType];
            if (type == null)
            {
                // Only an unlisted name is logged; an absent client_type falls back without a
                // warning.
                if (clientType != null) mastermind.core.util.Logger.Warn("Unknown client type: {0}", clientType);
                type = objectType;
            }

            object instance;
            try
            {
                // Only a MissingMethodException, which a type without a parameterless constructor
                // raises, leads to the RemoteModel fallback; any other construction error
                // propagates.
                instance = Activator.CreateInstance(type);
            }
            catch (MissingMethodException)
            {
                // the model didn't have a default constructor
                instance = Activator.CreateInstance(typeof(mastermind.hol.gamedata.models.common.RemoteModel));
            }
            var remoteReader = json.CreateReader();
            // Populate fills the instance using the serializer's settings and converters. The
            // client_type key is handled like any other member, and nested IRemoteModel properties
            // come back through this converter when it is registered on that serializer.
            serializer.Populate(remoteReader, instance);

            return instance;
        }

        public override bool CanConvert(Type objectType)
        {
            // The check is exact equality, so properties typed as a concrete model or as another
            // interface bypass this converter.
            return objectType == typeof(mastermind.hol.gamedata.models.common.IRemoteModel);
        }

    }
}
