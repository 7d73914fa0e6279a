/*
 * Base for static models: an int Id, a Name and a DisplayName, all read-only.
 */
namespace mastermind.hol.gamedata.models.common
{
    public interface IStaticModel : IHolModel
    {
        int Id { get; }

        string Name { get; }
        string DisplayName { get; }
    }
}
