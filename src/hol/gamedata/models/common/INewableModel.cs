/*
 * Lets a model answer, for each string key, whether something is new.
 */
namespace mastermind.hol.gamedata.models.common
{
    public interface INewableModel
    {
        bool IsNew( string key );
    }
}
