/*
 * Declares lookups of a character and its named animation clips by character name, and loading of
 * one character's data from a JSON source string.
 */
using mastermind.hol.gamedata.models.battle;

namespace mastermind.hol.gamedata.models.animation
{
    public interface IAnimationDataModel
    {
        ICharacter CharacterByName(string name);
        ICharacterAnimation CharacterAnimationForType(string characterName, string clipName);
        bool ContainsCharacter(string characterName);
        void LoadJSONForCharacterName(string source, string characterName);
    }
}
