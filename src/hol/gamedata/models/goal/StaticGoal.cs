/*
 * A static goal definition, serialized by protobuf field numbers and, for some fields, by JSON
 * names. Besides its plain fields, it resolves its claim visual and sound effects from their ids
 * on each read. The static GetGoalChain gathers every goal that shares a chain id, passing the
 * static data model a ModelValueListCache built on ChainStep and kept per chain id.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.requirement;
using mastermind.core.util;
using Newtonsoft.Json;
using ProtoBuf;


namespace mastermind.hol.gamedata.models.goal
{
    [ProtoContract]
    public class StaticGoal : StaticLimitedModel,
        IStaticGoal
    {
        /// <summary>
        /// Static, so it lives for the whole process and gains one entry for each distinct chain id
        /// requested; entries are never removed.
        /// </summary>
        static Dictionary<int, ModelValueListCache<IStaticGoal>> _goalChainCache =
            new Dictionary<int, ModelValueListCache<IStaticGoal>>();

        public static List<IStaticGoal> GetGoalChain(int goalChainId)
        {
            // The cache is created on the first request for a chain id, and that same cache object
            // is passed on every later call for the id.
            if (!_goalChainCache.ContainsKey(goalChainId))
            {
                _goalChainCache[goalChainId] = new ModelValueListCache<IStaticGoal>((goal) => { return goal.ChainStep; });
            }
            return StaticDataModel.Instance.GetWhere<IStaticGoal>(goal => goal.ChainId == goalChainId, _goalChainCache[goalChainId]);
        }

        [ProtoMember(1)] public int ChainId { get; set; }

        [ProtoMember(2)] public int ChainStep { get; set; }

        [ProtoMember(3)] public string ChainStepTitle { get; set; }

        [ProtoMember(4)] public List<StaticCurrencyRewardsRef> CurrencyRewards { get; set; }

        [ProtoMember(5)] public string Description { get; set; }

        [ProtoMember(6)] public string DetailTitle { get; set; }

        /// <summary>
        /// Protobuf tag numbers identify fields on the wire, so they must not be renumbered; no
        /// member here uses tag 7.
        /// </summary>
        [ProtoMember(8)] public string HomeIcon { get; set; }

        /// <summary>
        /// GetDailyQuestGoals in PlayerGoalList uses this value to sort.
        /// </summary>
        [ProtoMember(9)] public int HomeDisplayOrder { get; set; }

        /// <summary>
        /// Only the id is serialized, under the JSON name home_icon_claim_vfx; the effect below is
        /// looked up from it and is excluded from both formats.
        /// </summary>
        [ProtoMember(10)] [JsonProperty("home_icon_claim_vfx")] public int HomeIconClaimVfxId { get; set; }
        [ProtoIgnore, JsonIgnore]
        public IStaticVisualFx HomeIconClaimVfx
        {
            get
            {
                return StaticDataModel.Instance.Get<IStaticVisualFx>(HomeIconClaimVfxId);
            }
        }

        /// <summary>
        /// Like the visual effect, only this id is stored, and the sound record is resolved from it
        /// on each read.
        /// </summary>
        [ProtoMember(11)] [JsonProperty("home_icon_claim_sfx")] public int HomeIconClaimSfxId { get; set; }
        [ProtoIgnore, JsonIgnore]
        public IStaticSoundFx HomeIconClaimSfx
        {
            get
            {
                return StaticDataModel.Instance.Get<IStaticSoundFx>(HomeIconClaimSfxId);
            }
        }

        [ProtoMember(12)] public int LootCategoryGroupId { get; set; }

        [ProtoMember(13)] public int MaxLevel { get; set; }

        [ProtoMember(14)] public int MinLevel { get; set; }

        [ProtoMember(15)] public List<int> Prerequisites { get; set; }

        [ProtoMember(16)] public int RequirementQuantity { get; set; }

        [ProtoMember(17)] public string Title { get; set; }

        [ProtoMember(18)] public List<RequirementConstraint> RequirementConstraints { get; set; }

        [ProtoMember(19)] public List<StaticResourceRewardsRef> ResourceRewards { get; set; }

        /// <summary>
        /// IsListUptoDate checks this value to decide whether TimeActivated must match.
        /// </summary>
        [ProtoMember(20)] public ReactivationType ReactivationType { get; set; }

        /// <summary>
        /// Decides whether a goal appears in PlayerGoalList's Home reward list or its Daily quest
        /// list.
        /// </summary>
        [ProtoMember(21)] public ClientDisplayType ClientDisplayType { get; set; }

        [ProtoMember(22)] public RequirementType RequirementType { get; set; }

        [ProtoMember(23)] public GoalType Type { get; set; }

        [ProtoMember(24)] public int VipXpReward { get; set; }

        [ProtoMember(25)] public string GoogleAchievementId { get; set; }

        public override string ToString()
        {
            // For example, Title "Win" at step 2 gives "Win - 2".
            return string.Format("{0} - {1}", Title, ChainStep);
        }
    }
}
