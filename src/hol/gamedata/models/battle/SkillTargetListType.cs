/*
 * Values for IStaticSkill.TargetListType, sequential from None = 0 to EnemyLowestHp = 14,
 * serialized through HolEnumConverter.
 */
using Newtonsoft.Json;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.gamedata.models.battle
{
    [JsonConverter( typeof( HolEnumConverter ) )]
    public enum SkillTargetListType
    {
        None,
        AllyDps,
        AllyDamageTaken,
        ClosestAlly,
        ClosestEnemy,
        EnemyDps,
        EnemyDamageTaken,
        Heal,
        ManaHeal,
        RandomAlly,
        RandomEnemy,
        Tank,
        Threat,
        EnemyHighestHp,
        EnemyLowestHp,
    }
}
