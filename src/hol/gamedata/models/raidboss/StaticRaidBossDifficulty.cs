/*
 * Protobuf-serialized static data for one raid boss difficulty: a damage cap, a power rating, a
 * display string for the damage multiplier, a duration, a group, and affix groups for heroes and
 * for tracked and untracked monsters.
 */
using System.Collections.Generic;
using Assets.Plugins.privevel.gamedata.models.raidboss;
using mastermind.hol.gamedata.models.common;
using ProtoBuf;

namespace mastermind.hol.gamedata.models.raidboss
{
    [ProtoContract]
    public class StaticRaidBossDifficulty : StaticModel, IStaticRaidBossDifficulty
    {
        [ProtoMember(1)]
        public int DamageCap { get; set; }

        [ProtoMember(2)]
        public int DifficultyPower { get; private set; }

        [ProtoMember(3)]
        public string DisplayDamageMultiplier { get; set; }

        /// <summary>
        /// PlayerRaidBossDungeon adds this to its entry time, plus 60 seconds, to decide when a
        /// raid has expired.
        /// </summary>
        [ProtoMember(4)]
        public int DurationSeconds { get; set; }

        [ProtoMember(5)]
        public int GroupId { get; set; }

        [ProtoMember(6)]
        public List<battle.StaticAffixGroup> HeroAffixes { get; set; }

        [ProtoMember(7)]
        public List<battle.StaticAffixGroup> TrackedMonsterAffixes { get; set; }

        [ProtoMember(8)]
        public List<battle.StaticAffixGroup> UntrackedMonsterAffixes { get; set; }
    }
}
