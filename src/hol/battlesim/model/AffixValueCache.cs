/*
 * Holds a computed stat value and the cache version it was computed at.
 */
namespace mastermind.hol.battlesim.model
{
    public class AffixValueCache
    {
        public uint Version { get; set; }
        public float Value { get; set; }
    }
}
