/*
 * Defines the shared base for static game data records, which are serialized with protobuf-net and
 * JSON, plus two plain data classes for a list of users. StaticModel carries an integer Id, a Name
 * and a DisplayName that falls back to Name. The ProtoInclude attributes register each listed
 * subtype under its own tag, so a stored StaticModel can be read back as the right derived type.
 * UserList holds User records, each with platform account ids, two device flags and a player id.
 */
using Newtonsoft.Json;
using ProtoBuf;
using System.Collections.Generic;
 
namespace mastermind.hol.gamedata.models.common
{
    // Each ProtoInclude tag identifies its subtype on the wire. Tags must stay unique and must not
    // clash with this class's member numbers 1 to 3. Renumbering one after data has been written
    // breaks reading that data. Only the numbers matter, not the order of the attributes.
    [ProtoContract]
    [ProtoInclude(115, typeof(StaticLimitedModel))]
    [ProtoInclude(101, typeof(global::mastermind.hol.gamedata.models.battle.StaticAffix))]
    [ProtoInclude(104, typeof(global::mastermind.hol.gamedata.models.battle.StaticEffect))]
    [ProtoInclude(102, typeof(global::mastermind.hol.gamedata.models.dungeon.StaticBattle))]
    [ProtoInclude(103, typeof(global::mastermind.hol.gamedata.models.dungeon.StaticBattleCategory))]
    [ProtoInclude(105, typeof(global::mastermind.hol.gamedata.models.equipment.StaticEnhanceMatchBonus))]
    [ProtoInclude(106, typeof(global::mastermind.hol.gamedata.models.equipment.StaticEquipment))]
    [ProtoInclude(107, typeof(global::mastermind.hol.gamedata.models.equipment.StaticEquipmentLevel))]
    [ProtoInclude(108, typeof(global::mastermind.hol.gamedata.models.equipment.StaticEquipmentSlot))]
    [ProtoInclude(109, typeof(global::mastermind.hol.gamedata.models.error.StaticErrorString))]
    [ProtoInclude(110, typeof(global::mastermind.hol.gamedata.models.guild.StaticGuildRank))]
    [ProtoInclude(111, typeof(global::mastermind.hol.gamedata.models.hero.StaticHero))]
    [ProtoInclude(114, typeof(global::mastermind.hol.gamedata.models.leaderboard.StaticLeaderboardTier))]
    [ProtoInclude(117, typeof(global::mastermind.hol.gamedata.models.loot.StaticLootCategory))]
    [ProtoInclude(116, typeof(global::mastermind.hol.gamedata.models.loot.StaticLoot))]
    [ProtoInclude(118, typeof(global::mastermind.hol.gamedata.models.dungeon.StaticMonster))]
    [ProtoInclude(119, typeof(global::mastermind.hol.gamedata.models.dungeon.StaticMonsterCategory))]
    [ProtoInclude(120, typeof(global::mastermind.hol.gamedata.models.player.StaticPlayerLevel))]
    [ProtoInclude(121, typeof(global::mastermind.hol.gamedata.models.pvp.StaticPvpLeague))]
    [ProtoInclude(122, typeof(global::mastermind.hol.gamedata.models.loot.StaticRarity))]
    [ProtoInclude(123, typeof(global::mastermind.hol.gamedata.models.battle.StaticSkill))]
    [ProtoInclude(124, typeof(global::mastermind.hol.gamedata.models.battle.StaticSoundFx))]
    [ProtoInclude(125, typeof(global::mastermind.hol.gamedata.models.tutorial.StaticTutorial))]
    [ProtoInclude(126, typeof(global::mastermind.hol.gamedata.models.battle.StaticVisualFx))]
    [ProtoInclude(127, typeof(global::mastermind.hol.gamedata.models.events.StaticEvent))]
    [ProtoInclude(128, typeof(global::mastermind.hol.gamedata.models.property.StaticGamePropEntry))]
    [ProtoInclude(129, typeof(global::mastermind.hol.gamedata.models.localization.StaticLocalization))]
    [ProtoInclude(130, typeof(global::mastermind.hol.gamedata.models.item.StaticHowToGet))]
    [ProtoInclude(131, typeof(global::mastermind.hol.gamedata.models.raidboss.StaticRaidBossDifficulty))]
    [ProtoInclude(132, typeof(global::mastermind.hol.gamedata.models.dungeon.StaticWorldLocation))]
    [ProtoInclude(133, typeof(global::mastermind.hol.gamedata.models.dungeon.StaticAct))]
    [ProtoInclude(134, typeof(global::mastermind.hol.gamedata.models.item.StaticItemUpgradeRank))]
    [ProtoInclude(139, typeof(global::mastermind.gamedata.models.pvp_fake_player.StaticPvpFakePlayer))]
    [ProtoInclude(135, typeof(global::mastermind.hol.gamedata.models.localization.StaticLocaleSetting))]
    [ProtoInclude(136, typeof(global::mastermind.hol.gamedata.models.dungeon_tips.StaticDungeonTip))]
    [ProtoInclude(138, typeof(global::mastermind.gamedata.models.castles.StaticKohCastle))]
    [ProtoInclude(140, typeof(global::mastermind.hol.gamedata.models.castles.StaticKohAffix))]
    [ProtoInclude(141, typeof(global::mastermind.gamedata.models.vip_level.StaticVipLevel))]
    [ProtoInclude(142, typeof(global::mastermind.hol.gamedata.models.localization.StaticTranslation))]
    public class StaticModel : IHolModel, IStaticModel
    {
        [ProtoMember(1)]
        public int Id { get; set; }

        [ProtoMember(2)]
        public string Name { get; set; }

        // Computed from Id on every read and excluded from both JSON and protobuf output, so it is
        // never stored and needs no setter.
        [JsonIgnore]
        [ProtoIgnore]
        public string MenuId { get { return Id.ToString (); } }

        // Backing value for DisplayName; it stays null until the setter receives something other
        // than the literal text "null".
        private string _displayName;

        [ProtoMember(3)]
        public string DisplayName {
            // Falls back to Name while no display name is stored. For example, Name "Goblin" with
            // nothing set reads back as "Goblin".
            get { return _displayName ?? this.Name; }
            set {
                // The literal string "null" is dropped rather than stored, so the previous value
                // stays, and on a fresh object the getter keeps returning Name. A real null
                // reference passes this check and clears the stored value.
                if (value != "null")
                    _displayName = value;
            }
        }
    }

    /// <summary>
    /// Wrapper holding a list of User records; Users is null until assigned.
    /// </summary>
    public class UserList : RemoteModel
    {
        public List<User> Users { get; set; }
    }

    public class User : RemoteModel
    {
        public string GameCenterId { get; set; }
        public string GooglePlayId { get; set; }
        public bool IsDefaultDevice { get; set; }
        public bool UseDefaultDevice { get; set; }
        public string PlayerId { get; set; }
    }

}
