using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Assets.Plugins.privevel.core.util;
using mastermind;
using mastermind.hol.battlesim.commands.common;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.battle;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests
{
	public class BattleTests
	{
		private static ValidationModel LogOf(ValidationRequest record)
		{
			return JsonConvert.DeserializeObject<ValidationModel>(ZipUtil.UnzipString(record.Log));
		}

		private static string NewRecordPath()
		{
			return Path.Combine(TestSetup.NewPersistentDataPath(), "run_record.json");
		}

		[Fact]
		public void RunPlaysTheShippedDungeonToVictoryAndRecordsIt()
		{
			TestSetup.NewPersistentDataPath();
			Start.BattleHost host = null;

			var record = Start.Run(TestSetup.DataFolder, h => host = h);

			Assert.True(host.Model.IsVictory);
			var log = LogOf(record);
			Assert.Equal(2, log.DungeonUserInput.BattleResults.Count);
			Assert.False(log.DungeonUserInput.PlayerLost);
			Assert.All(log.DungeonUserInput.BattleResults, result => Assert.True(result.PlayerHealth > 0));
			Assert.Equal(log.DungeonUserInput.TickMax + 1, log.DungeonUserInput.BattleTimerRecord.Times.Count);
			Assert.Contains("player_dungeon_list", record.State.Select(x => x.ClientType));
		}

		[Fact]
		public void RunOnAPlayerWithNoActiveDungeonExitsNonZeroWithoutARecord()
		{
			string folder = TestSetup.NewPersistentDataPath();
			foreach (var file in new[] { "game_model.json", "animation_data.json" })
			{
				File.Copy(Path.Combine(TestSetup.DataFolder, file), Path.Combine(folder, file));
			}
			var state = JArray.Parse(File.ReadAllText(Path.Combine(TestSetup.DataFolder, "player.json")));
			foreach (var dungeon in state.Single(x => (string)x["client_type"] == "player_dungeon_list")["dungeons"])
			{
				dungeon["battles"] = new JArray();
			}
			File.WriteAllText(Path.Combine(folder, "player.json"), state.ToString());

			Assert.Equal(1, Start.Main(new[] { "run", folder, Path.Combine(folder, "run_record.json") }));
			Assert.False(File.Exists(Path.Combine(folder, "run_record.json")));
		}

		[Fact]
		public void ReplayOfARunRecordEndsAsRecorded()
		{
			string recordPath = NewRecordPath();
			Assert.Equal(0, Start.Main(new[] { "run", TestSetup.DataFolder, recordPath }));

			Assert.Equal(0, Start.Main(new[] { "replay", recordPath, TestSetup.DataFolder }));

			// A record whose result was altered no longer matches.
			var record = JObject.Parse(File.ReadAllText(recordPath));
			var log = JObject.Parse(ZipUtil.UnzipString((string)record["log"]));
			log["DungeonUserInput"]["BattleResults"][0]["PlayerHealth"] = 1;
			record["log"] = ZipUtil.ZipToString(log.ToString(), 6);
			File.WriteAllText(recordPath, record.ToString());
			Assert.Equal(1, Start.Main(new[] { "replay", recordPath, TestSetup.DataFolder }));
		}

		[Fact]
		public void PlayerCommandsChangeTheBattleAreRecordedAndReplay()
		{
			string recordPath = NewRecordPath();
			int tauntedFrames = 0;
			var record = Start.Run(TestSetup.DataFolder, host => host.OnFrame = (h, frame) =>
			{
				var knight = h.Model.PlayerCharacters[0];
				var goblin = h.Model.NonPlayerCharacters.LastOrDefault(x => !x.IsDead);
				if (h.Model.BattleIndex == 0 && frame == 10)
				{
					BattleProxy.Instance.EnqueueUserAction(UserActionCommandModel.SelectHero(knight.BattleCharacterID));
					BattleProxy.Instance.EnqueueUserAction(UserActionCommandModel.SelectAutoAttackTarget(goblin.BattleCharacterID));
				}
				if (h.Model.BattleIndex == 0 && frame == 40)
				{
					var taunt = knight.ActivatableSkills.Single();
					BattleProxy.Instance.EnqueueUserInput(UserInputCommandModel.UseSkill(taunt, new CharacterCommandTarget(goblin)));
				}
				if (goblin != null && goblin.BattleAffixesModel.Tags.Contains("taunt"))
				{
					tauntedFrames++;
				}
			});
			File.WriteAllText(recordPath, JsonConvert.SerializeObject(new { log = record.Log, state = JArray.Parse(File.ReadAllText(Path.Combine(TestSetup.DataFolder, "player.json"))) }));

			// The selected knight only taunts when told to, and the AI leaves its activatable
			// skill alone.
			Assert.True(tauntedFrames > 0);
			var input = LogOf(record).DungeonUserInput;
			Assert.Equal(new[] { UserActionCommandType.SelectHero, UserActionCommandType.SelectAutoAttackTarget }, input.UserActionCommands.SelectMany(x => x.ActionCommands).Select(x => x.Type));
			Assert.Equal(UserInputCommandType.UseSkill, input.UserInputCommands.Single().UserInputCommand.Type);
			Assert.True(input.UserInputCommands.Single().TickCount > input.UserActionCommands[0].TickCount);
			Assert.True(Start.Replay(recordPath, TestSetup.DataFolder));
		}

		[Fact]
		public void PauseStopsTicksAndContinueRevivesTheHeroes()
		{
			TestSetup.NewPersistentDataPath();
			Start.BattleHost host = null;
			int pausedAt = -1;
			Start.Run(TestSetup.DataFolder, h =>
			{
				host = h;
				h.OnFrame = (x, frame) =>
				{
					if (x.Model.BattleIndex == 0 && frame == 20)
					{
						BattleProxy.Instance.PauseBattle();
						pausedAt = x.Timer.Now.TickCount;
					}
					if (x.Model.BattleIndex == 0 && frame == 30)
					{
						Assert.Equal(pausedAt, x.Timer.Now.TickCount);
						BattleProxy.Instance.UnpauseBattle();
					}
					if (x.Model.BattleIndex == 1 && frame == 30)
					{
						x.Model.PlayerCharacters.ForEach(hero => hero.CurrentHealth = 0);
					}
				};
			});
			Assert.True(pausedAt > 0);
			Assert.True(host.Model.IsDefeat);

			bool completed = false;
			BattleProxy.Instance.OnBattleCompleted += () => completed = true;
			host.OnFrame = null;
			BattleProxy.Instance.ContinueDungeon();
			BattleProxy.Instance.StopBattle();
			BattleProxy.Instance.StartBattle();

			Assert.All(host.Model.PlayerCharacters, hero => Assert.Equal((long)hero.HealthStat(), hero.CurrentHealth));
			for (int frame = 0; frame < 30000 && !completed; frame++)
			{
				host.Frame();
			}
			Assert.True(host.Model.IsVictory);
		}

		[Fact]
		public void BattleRulesEndOnTheDamageCapAndSkipMissedEffects()
		{
			TestSetup.NewPersistentDataPath();
			var applied = new Dictionary<string, int>();
			Start.BattleHost host = null;
			Start.Run(TestSetup.DataFolder, h =>
			{
				host = h;
				((StaticEffect)StaticDataModel.Instance.Get<IStaticEffect>(401)).MinLevelChanceToHit = 0;
				((StaticEffect)StaticDataModel.Instance.Get<IStaticEffect>(401)).MaxLevelChanceToHit = 0;
				BattleProxy.Instance.OnEffectApplied += (effect, amount) =>
					applied[effect.StaticEffect.Name] = applied.TryGetValue(effect.StaticEffect.Name, out var n) ? n + 1 : 1;
				h.OnFrame = (x, frame) =>
				{
					if (frame == 0)
					{
						x.Model.DamageCap = 300;
						x.Model.NonPlayerCharacters.ForEach(monster => monster.BattleHeroConfig.TrackHealth = true);
					}
				};
			});

			// Every sword strike misses, the cleric's bolts still land, and the first battle
			// stops once 300 damage was done to the tracked monsters.
			Assert.False(applied.ContainsKey("sword_strike"));
			Assert.True(applied["holy_bolt"] > 0);
			Assert.Equal(300, host.Model.MonsterDamage);
			Assert.False(host.Model.IsVictory);
			Assert.False(host.Model.IsDefeat);
			Assert.Equal(0, host.Model.BattleIndex);
		}
	}
}
