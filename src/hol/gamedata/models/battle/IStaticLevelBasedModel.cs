/*
 * Level range shared by affixes, effects and skills, which also declare Min/Max value pairs.
 */
namespace mastermind.hol.gamedata.models.battle
{
    public interface IStaticLevelBasedModel
    {
        int MinLevel { get; }
        int MaxLevel { get; }
    }
}
