/*
 * Wraps the list of a player's heroes as one remote model.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.hero;
using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.hero
{
    public class PlayerHeroList : RemoteModel
    {
        public List<PlayerHero> Heroes {get;set;}
    }
}
