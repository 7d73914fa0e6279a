/*
 * Declares one call that maps a list of GuildItemRank entries to a list of LeveledAffix entries.
 */
using System.Collections.Generic;
using Assets.Plugins.privevel.gamedata.models.guild;

namespace mastermind.hol.gamedata.models.battle
{
    public interface IAffixProvider
    {
        List<LeveledAffix> GetAffixes( List<GuildItemRank> itemRanks );
    }
}
