/*
 * Holds one player's remote state and works out the values the game shows from it. Level and VIP
 * level are looked up in static data through StaticDataModel.Instance, and the resource caps and
 * XP spans are read from the rows found. Each regenerating resource (energy, KoH energy, raid boss
 * energy, stamina, spirit) keeps a stored base and a last-updated time in seconds. Its getter adds
 * whole minutes of regen since that time, capped by the level's maximum. Guild display data comes
 * from RemoteDataModel.Instance, not from this object.
 */
using System;
using System.Linq;
using mastermind.core.util;
using mastermind.gamedata.models.vip_level;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.property;

namespace mastermind.hol.gamedata.models.player
{
  public class Player : RemoteModel
  {
    private int _energy;
    private int _kohEnergy;
    private int _raidBossEnergy;
    private int _stamina;
    private int _spirit;
    /// <summary>
    /// Each lookup property below passes its own cache object to GetWhere.
    /// </summary>
    private readonly ModelValueListCache<IStaticPlayerLevel> _staticPlayerLevelCache = new ModelValueListCache<IStaticPlayerLevel>();
    private readonly ModelValueListCache<IStaticPlayerLevel> _nextStaticPlayerLevelCache = new ModelValueListCache<IStaticPlayerLevel>();
    private readonly ModelValueListCache<IStaticVipLevel> _staticPlayerVipLevelCache = new ModelValueListCache<IStaticVipLevel>();
    private readonly ModelValueListCache<IStaticVipLevel> _nextStaticPlayerVipLevelCache = new ModelValueListCache<IStaticVipLevel>();

    public IStaticPlayerLevel StaticPlayerLevel
    {
      get
      {
        var parameterLevel = Level;
        var levels = StaticDataModel.Instance.GetWhere<IStaticPlayerLevel>(x => x.Level == parameterLevel,
          _staticPlayerLevelCache
        );

        // An unknown level gives a new StaticPlayerLevel whose int fields are all 0, so every
        // Total* cap and XpNeeded reads as 0 instead of failing.
        return levels.FirstOrDefault() ?? new StaticPlayerLevel();
      }
    }

    public IStaticPlayerLevel NextStaticPlayerLevel
    {
      get
      {
        var parameterLevel = Level + 1;
        var levels = StaticDataModel.Instance.GetWhere<IStaticPlayerLevel>(x => x.Level == parameterLevel,
                                                                                     _nextStaticPlayerLevelCache);
        // At the highest level there is no row for Level + 1, so the current row is returned and
        // TotalXpForLevel becomes 0.
        return levels.FirstOrDefault() ?? StaticPlayerLevel;
      }
    }

    public IStaticVipLevel StaticVipLevel
    {
      get
      {
        var parameterLevel = VipLevel;
        var levels = StaticDataModel.Instance.GetWhere<IStaticVipLevel>(x => x.Level == parameterLevel,
                                                                                     _staticPlayerVipLevelCache);
        return levels.FirstOrDefault() ?? new StaticVipLevel();
      }
    }

    public IStaticVipLevel NextStaticVipLevel
    {
      get
      {
        var parameterLevel = VipLevel + 1;
        var levels = StaticDataModel.Instance.GetWhere<IStaticVipLevel>(x => x.Level == parameterLevel,
                                                                                     _nextStaticPlayerVipLevelCache);
        // As with NextStaticPlayerLevel, at the top VIP level this returns the current level and
        // TotalVipXpForVipLevel becomes 0.
        return levels.FirstOrDefault() ?? StaticVipLevel;
      }
    }

    public Player()
    {
    }

    public int Energy
    {
      get
      {
        // Elapsed seconds are divided by 60 and floored to whole minutes, so a partial minute adds
        // nothing.
        var timeSinceStart = (int) MmDateTime.Now.SecondsSinceEpoch();
        var newEnergy = (int) (Math.Floor((timeSinceStart - EnergyLastUpdated)/60)*StaticGameProp.EnergyRegenPerMinute);
        // A stored value already at or above the cap is returned unchanged, so an over-cap amount
        // is kept; otherwise regen is added and clamped. Example: stored 10, cap 30, 150 s
        // elapsed, 2 per minute gives floor(2.5) = 2 minutes, 4 gained, result 14.
        return _energy >= TotalEnergy ? _energy : Math.Min(_energy + newEnergy, TotalEnergy);
      }
      // Stores only the base; EnergyLastUpdated is not touched, so regen is still counted from
      // that time.
      set { _energy = value; }
    }

    public double EnergyLastUpdated { get; set; }
    public string GuildId { get; set; }
    public long GuildRestockCurrency { get; set; }
    public long HardCurrency { get; set; }
    public int IapPurchaseCount { get; set; }

    public int KohEnergy
    {
      get
      {
        var timeSinceStart = (int) MmDateTime.Now.SecondsSinceEpoch();
        // Same regen rule as Energy, using the KoH rate, timestamp and cap.
        var newEnergy = (int) (Math.Floor((timeSinceStart - KohEnergyLastUpdated)/60)*StaticGameProp.KohEnergyRegenPerMinute);
        return _kohEnergy >= TotalKohEnergy ? _kohEnergy : Math.Min(_kohEnergy + newEnergy, TotalKohEnergy);
      }
      set { _kohEnergy = value; }
    }

    public double KohEnergyLastUpdated { get; set; }
    public int Level { get; set; }
    public long PersonalGuildCurrency { get; set; }
    public string PlayerName { get; set; }
    public string DisplayPlayerName
    {
      get
      {
        string guildTag = null;
        // The tag comes from the guild currently loaded in RemoteDataModel, not from GuildId; with
        // no guild loaded the plain name is returned.
        if (RemoteDataModel.Instance.Guild != null)
        {
          guildTag = RemoteDataModel.Instance.Guild.GuildTag;
        }
        return PlayerInfo.GetDisplayPlayerName(guildTag, PlayerName);
      }
    }
    public int PlayerNameLastUpdated { get; set; }
    public long PvpCurrency { get; set; }
    public int PvpStreak { get; set; }
    
    public int RaidBossEnergy
    {
      get
      {
        var timeSinceStart = (int)MmDateTime.Now.SecondsSinceEpoch();
        // Same regen rule as Energy, using the raid boss rate, timestamp and cap.
        var newEnergy = (int)(Math.Floor((timeSinceStart - RaidBossEnergyLastUpdated) / 60) * StaticGameProp.RaidBossEnergyRegenPerMinute);
        return _raidBossEnergy >= TotalRaidbossEnergy ? _raidBossEnergy : Math.Min(_raidBossEnergy + newEnergy, TotalRaidbossEnergy);
      }
      set { _raidBossEnergy = value; }
    }
    
    public double RaidBossEnergyLastUpdated { get; set; }
    public long SoftCurrency { get; set; }

    public int Stamina
    {
      get
      {
        var timeSinceStart = (int) MmDateTime.Now.SecondsSinceEpoch();
        // Same regen rule as Energy, using the stamina rate, timestamp and cap.
        var newStamina = (int)(Math.Floor((timeSinceStart - StaminaLastUpdated) / 60) * StaticGameProp.StaminaRegenPerMinute);
        return _stamina >= TotalStamina ? _stamina : Math.Min(_stamina + newStamina, TotalStamina);
      }
      set { _stamina = value; }
    }

    public double StaminaLastUpdated { get; set; }
    public int StaticLeagueId { get; set; }

    public int Spirit
    {
      get
      {
        var timeSinceStart = (int)MmDateTime.Now.SecondsSinceEpoch();
        // Same regen rule as Energy, using the spirit rate, timestamp and cap.
        var newSpirit = (int)(Math.Floor((timeSinceStart - SpiritLastUpdated) / 60) * StaticGameProp.SpiritRegenPerMinute);
        return _spirit >= TotalSpirit ? _spirit : Math.Min(_spirit + newSpirit, TotalSpirit);
      }
      set { _spirit = value; }
    }
    public double SpiritLastUpdated { get; set; }

    /// <summary>
    /// The caps come from the current level row, so they are 0 when Level has no static row.
    /// </summary>
    public int TotalEnergy
    {
      get { return StaticPlayerLevel.MaxEnergy; }
    }

    public int TotalKohEnergy
    {
      get { return StaticPlayerLevel.MaxKohEnergy; }
    }

    public int TotalStamina
    {
      get { return StaticPlayerLevel.MaxStamina; }
    }

    public int TotalSpirit
    {
      get { return StaticPlayerLevel.MaxSpirit; }
    }

    public int TotalRaidbossEnergy
    {
      get { return StaticPlayerLevel.MaxRaidBossEnergy; }
    }

    public int TotalXpForLevel
    {
      // XP span of the current level; for example, XpNeeded of 100 now and 250 next gives 150.
      get { return NextStaticPlayerLevel.XpNeeded - StaticPlayerLevel.XpNeeded; }
    }

    public int TotalVipXpForVipLevel
    {
      get { return NextStaticVipLevel.XpNeeded - StaticVipLevel.XpNeeded; }
    }

    public int Trophies { get; set; }
    public bool TutorialComplete { get; set; }
    public int Xp { get; set; }
    public int XpForLevel
    {
      // Progress into the current level; for example, Xp 180 with XpNeeded 100 gives 80.
      get { return Xp - StaticPlayerLevel.XpNeeded; }
    }
    public int VipLevel { get; set; }
    public int VipModeEndTime { get; set; }
    public int VipXp { get; set; }
    public int VipXpForVipLevel
    {
      get { return VipXp - StaticVipLevel.XpNeeded; }
    }

    public bool IsGuildMember
    {
      // The literal string "null" counts as having no guild, as do null and empty.
      get { return GuildId != null && GuildId != "null" && GuildId != string.Empty; }
    }

    public bool IsVip(int time)
    {
      // The end time must be strictly later than time, so at VipModeEndTime itself the player is
      // no longer VIP.
      return VipModeEndTime > time;
    }

    public bool IsVip()
    {
      // Checks against the current Unix time from MmDateTime.
      return IsVip(MmDateTime.Now.UnixTime);
    }

    public string GetGuildTag()
    {
      // Returns null when no guild is loaded.
      var guild = RemoteDataModel.Instance.Guild;
      return guild != null ? guild.GuildTag : null;
    }
  }
}
