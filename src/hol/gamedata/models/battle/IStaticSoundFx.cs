/*
 * A named sound cue: a list of source strings with fade-in and fade-out times in seconds.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.battle
{
    public interface IStaticSoundFx : IHolModel, IStaticModel
    {
        List<string> Sources { get; }

        double FadeInTimeSeconds { get; }
        double FadeOutTimeSeconds { get; }
    }
}
