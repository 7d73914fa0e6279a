/*
 * Abstract base that keeps six merged tag sets built from the sources its subclass returns in
 * AffixTagsEnumerator. CountAffixTags empties the sets and refills them as unions of the sources'
 * sets, so tags from sources that are no longer listed drop out. BattleAffixStack calls it after
 * each successful add and remove.
 */
using System.Collections.Generic;
using System.Linq;
using mastermind.hol.gamedata.models.battle;

namespace mastermind.hol.battlesim.model
{
    /// <summary>
    /// Tag aggregator
    /// </summary>
    public abstract class Taggregator : IAffixTags
    {
        protected Taggregator()
        {
            // The sets are created once and refilled in place, so a reference to one stays current
            // across recounts.
            AllowedSkillTags = new HashSet<string>();
            NumUsesReductionCasterEffectTags = new HashSet<string>();
            NumUsesReductionCasterSkillTags = new HashSet<string>();
            NumUsesReductionTargetEffectTags = new HashSet<string>();
            SilencedSkillTags = new HashSet<string>();
            Tags = new HashSet<string>();
        }

        public HashSet<string> AllowedSkillTags { get; private set; }
        public HashSet<string> NumUsesReductionCasterEffectTags { get; private set; }
        public HashSet<string> NumUsesReductionCasterSkillTags { get; private set; }
        public HashSet<string> NumUsesReductionTargetEffectTags { get; private set; }
        /// <summary>
        /// Unlike the four above, these two have public setters; CountAffixTags clears and refills
        /// whatever set is assigned at that time.
        /// </summary>
        public HashSet<string> SilencedSkillTags { get; set; }
        public HashSet<string> Tags { get; set; }

        protected abstract IEnumerable<IAffixTags> AffixTagsEnumerator { get; }

        protected void CountAffixTags()
        {
            // Reset the tag sets.
            AllowedSkillTags.Clear();
            NumUsesReductionCasterEffectTags.Clear();
            NumUsesReductionCasterSkillTags.Clear();
            NumUsesReductionTargetEffectTags.Clear();
            Tags.Clear();
            SilencedSkillTags.Clear();

            // Collect the tags.
            foreach (var affixTag in AffixTagsEnumerator)
            {
                // Allowed skills
                if (affixTag.AllowedSkillTags != null && affixTag.AllowedSkillTags.Any())
                {
                    // A null or empty source set is skipped; a tag given by several sources
                    // appears once because the targets are hash sets.
                    AllowedSkillTags.UnionWith(affixTag.AllowedSkillTags);
                }

                // Tags
                if (affixTag.Tags != null && affixTag.Tags.Any())
                {
                    Tags.UnionWith(affixTag.Tags);
                }

                // Silenced skills
                if (affixTag.SilencedSkillTags != null && affixTag.SilencedSkillTags.Any())
                {
                    // Silenced tags are merged like the rest, and nothing here removes tags that
                    // also appear in AllowedSkillTags.
                    SilencedSkillTags.UnionWith(affixTag.SilencedSkillTags);
                }

                // Caster effect num uses reduction.
                if (affixTag.NumUsesReductionCasterEffectTags != null && affixTag.NumUsesReductionCasterEffectTags.Any())
                {
                    NumUsesReductionCasterEffectTags.UnionWith(affixTag.NumUsesReductionCasterEffectTags);
                }

                // Caster skills num uses reduction.
                if (affixTag.NumUsesReductionCasterSkillTags != null && affixTag.NumUsesReductionCasterSkillTags.Any())
                {
                    NumUsesReductionCasterSkillTags.UnionWith(affixTag.NumUsesReductionCasterSkillTags);
                }

                // Target effect num uses reduction.
                if (affixTag.NumUsesReductionTargetEffectTags != null && affixTag.NumUsesReductionTargetEffectTags.Any())
                {
                    NumUsesReductionTargetEffectTags.UnionWith(affixTag.NumUsesReductionTargetEffectTags);
                }
            }
        }
    }
}
