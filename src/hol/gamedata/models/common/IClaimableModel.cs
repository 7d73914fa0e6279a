/*
 * Lets a model report, as an int, how many things are claimable.
 */
namespace mastermind.hol.gamedata.models.common
{
    public interface IClaimableModel
    {
        int NumClaimable();
    }
}
