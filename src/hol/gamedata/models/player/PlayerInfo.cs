/*
 * Describes another player for display: name, guild, level, league, trophies, and their heroes,
 * equipment, enchants and guild item ranks. Names get a guild tag prefix through the static
 * GetDisplayPlayerName, which Player also calls.
 */
using System.Collections.Generic;
using Assets.Plugins.privevel.gamedata.models.guild;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.hero;
using mastermind.hol.gamedata.models.item;

namespace mastermind.hol.gamedata.models.player
{
  public class PlayerInfo : RemoteModel
  {
    /// <summary>
    /// Tag first, then the name; for example, tag "ABC" and name "Zed" give "[ABC]Zed".
    /// </summary>
    public const string GuildTagPlayerNameFormat = "[{0}]{1}";

    public PlayerInfo()
    {
    }

    public string PlayerName { get; set; }
    public string DisplayPlayerName
    {
      get
      {
        return GetDisplayPlayerName(GuildTag, PlayerName);
      }
    }
    public string GuildName { get; set; }
    public string DisplayGuildName
    {
      get
      {
        // The guild name goes through the same helper, so it also gets the tag prefix.
        return GetDisplayPlayerName(GuildTag, GuildName);
      }
    }
    public string GuildId { get; set; }
    public string GuildTag { get; set; }
    public int Level { get; set; }
    public int LastLoginTime { get; set; }
    public int StaticLeagueId { get; set; }
    public int Trophies { get; set; }

    /// <summary>
    /// These lists start as null; the constructor does not create them.
    /// </summary>
    public List<PlayerHero> Heroes { get; set; }
    public List<PlayerEquipment> Equipment { get; set; }
    public List<PlayerItem> Enchants { get; set; }
    public List<GuildItemRank> GuildItemRanks { get; set; }

    public static string GetDisplayPlayerName(string guildTag, string playerName)
    {
      // Only a null tag skips the prefix; an empty tag still puts "[]" before the name.
      if (null != guildTag)
      {
        return string.Format(GuildTagPlayerNameFormat, guildTag, playerName);
      }
      else
      {
        return playerName;
      }
    }
  }
}
