/*
 * Declares six tag sets that IStaticAffix inherits; the three NumUsesReduction sets are split into
 * caster effect, caster skill and target effect tags.
 */
using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.battle
{
    public interface IAffixTags
    {
        HashSet<string> AllowedSkillTags { get; }
        HashSet<string> NumUsesReductionCasterEffectTags { get; }
        HashSet<string> NumUsesReductionCasterSkillTags { get; }
        HashSet<string> NumUsesReductionTargetEffectTags { get; }
        HashSet<string> SilencedSkillTags { get; }
        HashSet<string> Tags { get; }
    }
}
