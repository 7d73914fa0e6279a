/*
 * Root model interface; all static and remote models expose a string MenuId through it.
 */
namespace mastermind.hol.gamedata.models.common
{
    public interface IHolModel
    {
        string MenuId { get; }
    }
}
