using mastermind.core.util;

namespace mastermind.hol.gamedata.models.battle
{
    /// <summary>
    /// Size and motion settings for a character. Scaled values already have Scale applied.
    /// </summary>
    public interface ICharacter
    {
        float ScaledHeight { get; }
        MMVector3 ProjectileOffset { get; }
        float ScaledRadius { get; }
        float RotateSpeed { get; }
        float RunAnimationSpeed { get; }
        float IdleAnimationSpeed { get; }
        float Scale { get; }
    }
}
