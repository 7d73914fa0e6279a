/*
 * Holds the five tag sets passed to IStaticAffix.IsAffixApplicable, each matching one
 * Required...Tags set of IStaticAffix by name.
 */
using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.battle
{
    public interface IAffixContext
    {
        HashSet<string> CasterTags { get; }
        HashSet<string> TargetTags { get; }
        HashSet<string> EnemyCasterTags { get; }
        HashSet<string> EffectTags { get; }
        HashSet<string> SkillTags { get; }
    }
}
