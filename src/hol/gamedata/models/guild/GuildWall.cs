/*
 * Holds the guild wall posts, reversing the received list in place whenever it is assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;


namespace mastermind.hol.gamedata.models.guild
{
    public class GuildWall : RemoteModel
    {
        private List<GuildWallPost> _wallPosts;

        public GuildWall()
        {
            
        }

        public List<GuildWallPost> WallPosts
        {
            get
            {
                return _wallPosts;
            }
            set
            {
                _wallPosts = value;
                // Reverses the list object that was passed in, so the caller's reference sees the
                // new order too. Assigning the same list again flips it back.
                _wallPosts.Reverse();
            }
        }
    }
}
