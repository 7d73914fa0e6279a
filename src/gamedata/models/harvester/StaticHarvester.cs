/*
 * Defines a harvester's static configuration, serialized with protobuf-net and Json.NET. Numbered
 * protobuf members carry the stored fields, and the JSON names override the member names where
 * set. Rarity and the two world-location lists are derived views that are excluded from both
 * serializers. They resolve their ids against StaticDataModel.Instance, so that model must be
 * loaded before they are read.
 */
using Assets.Plugins.privevel.gamedata.models;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.goal;
using mastermind.hol.gamedata.models.loot;
using Newtonsoft.Json;
using System.Collections.Generic;
using ProtoBuf;

namespace mastermind.gamedata.models.harvester
{

    [ProtoContract]
    public class StaticHarvester : StaticLimitedModel, IStaticHarvester
    {
        /// <summary>
        /// Hold lists assigned through the HarvestableWorldLocations and AttackableWorldLocations
        /// setters. While a list is null, its getter looks it up again from the matching id list.
        /// </summary>
        [ProtoIgnore]
        [JsonIgnore]
        private List<IStaticWorldLocation> _harvestableWorldLocations;
        [JsonIgnore]
        [ProtoIgnore]
        private List<IStaticWorldLocation> _attackableWorldLocations;        

        [ProtoMember(1)]
        public int MinPower { get; set; }

        [ProtoMember(2)]
        public int MaxPower { get; set; }

        [ProtoMember(3)]
        public List<StaticEventField<float>> Weight { get; set; }

        [ProtoMember(4)]
        public float HarvestDurationHours { get; set; }

        [ProtoMember(5)]
        public List<StaticCurrencyRewardsRef> CurrencyRewards { get; set; }

        [ProtoMember(6)]
        public int LootCategoryGroupId { get; set; }

        [ProtoMember(7)]
        public float ProtectedPercent { get; set; }

        [ProtoMember(8)]
        public float MinStealablePercent { get; set; }

        [ProtoMember(9)]
        public float WinMaxStealablePercent { get; set; }
         
        [ProtoMember(10)]
        public float LossMaxStealablePercent { get; set; }
        
        [JsonProperty("rarity")]
        [ProtoMember(11)]
        public int RarityId { get; set; }

        /// <summary>
        /// Looked up by RarityId on every access, so a changed RarityId takes effect at once with
        /// no stale copy.
        /// </summary>
        [JsonIgnore]
        [ProtoIgnore]
        public IStaticRarity Rarity {
            get { return StaticDataModel.Instance.Get<IStaticRarity>(RarityId); }
        }
        
        [ProtoMember(12)]
        public string MapIcon { get; set; }

        [ProtoMember(13)]
        [JsonProperty("harvestable_world_locations")]
        // field is bridged to the property list in the function below
        public List<int> HarvestableWorldLocationIds { get; set; }
        [JsonIgnore]
        [ProtoIgnore]
        public List<IStaticWorldLocation> HarvestableWorldLocations
        {
            // The getter never stores the lookup result, so each read without an assigned list
            // runs a new GetWhereIdIn query. Once a list is assigned, HarvestableWorldLocationIds
            // is ignored by this getter.
            get { return _harvestableWorldLocations ?? StaticDataModel.Instance.GetWhereIdIn<IStaticWorldLocation>(HarvestableWorldLocationIds); }
            set { _harvestableWorldLocations = value; }
        }

        [ProtoMember(14)]
        [JsonProperty("attackable_world_locations")]
        // field is bridged to the property list in the function below
        public List<int> AttackableWorldLocationIds { get; set; }
        [JsonIgnore]
        [ProtoIgnore]
        public List<IStaticWorldLocation> AttackableWorldLocations
        {
            // Same rule as HarvestableWorldLocations: an assigned list wins over
            // AttackableWorldLocationIds, and otherwise each read queries again.
            get { return _attackableWorldLocations ?? StaticDataModel.Instance.GetWhereIdIn<IStaticWorldLocation>(AttackableWorldLocationIds); }
            set { _attackableWorldLocations = value; }
        }

        [ProtoMember(15)]
        public List<int> ClaimSfx { get; set; }

        [ProtoMember(16)]
        public List<int> ClaimVfx { get; set; }
    }
}
