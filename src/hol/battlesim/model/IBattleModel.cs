#if UNITY_EDITOR || UNITY_STANDALONE
using System.Collections.Generic;
using mastermind.hol.battlesim.commands.affixes;
using mastermind.hol.battlesim.commands.common;
using mastermind.hol.battlesim.commands.effects;
using mastermind.hol.battlesim.commands.visualfx;
using mastermind.hol.battlesim.commands.character;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.animation;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.config;
using mastermind.hol.gamedata.util;
using UnityEngine;

namespace mastermind.hol.battlesim.model 
{
	public interface IBattleModel
	{
		int ArenaHeight { get; set; }
		int ArenaWidth { get; set; }
		int BattleIndex { get; set; }
		double CurrentBattleStartTime { get; set; }
		int DamageCap { get; set; }
		bool IsAutobattling { get; set; }
		bool IsPvp { get; set; }
		int TimeLimit { get; set; }
		long MonsterDamage { get; set; }
		List<IBattleCharacter> PlayerCharacters { get; }
		List<IBattleCharacter> NonPlayerCharacters { get; }
		List<IBattleCharacter> AllCharacters { get; }
		List<BattleHeroConfig> WaitingNonPlayerCharacters { get; }
		DefaultDictionary<int, List<IBattleCharacter>> BattleCategoryGroups { get; }
		IBattleCharacter SelectedPlayerCharacter { get; }
		List<ISimCommand> RunningEffectCommands { get; }
		List<ISimCommand> RunningAffixCommands { get; }
		List<ISimCommand> RunningVisualFxCommands { get; }

		void AddCharacterToBattle(IBattleCharacter battleCharacter, double now);
		void AddAffixCommands( IBattleCharacter battleCharacter );
		IBattleCharacter CharacterById(int battleCharacterId);

		IEnumerable<IBattleCharacter> Enemies(IBattleCharacter attacker);
		IEnumerable<IBattleCharacter> Allies(IBattleCharacter attacker);

		void EnqueueEffectCommand(IEffectCommand effectCommand);
		void EnqueueVisualFxCommand(IVisualFxCommand visualFxBattleCommand);
		void EnqueueAffixCommand(IAffixCommand affixCommand);
		void EnqueueNextCharacterCommand(IBattleCharacter battleCharacter, ICharacterCommand characterCommand);

		IEnumerable<ISimCommand> DequeueEffectCommands();
		IEnumerable<ISimCommand> DequeueAffixCommands();
		IEnumerable<ISimCommand> DequeueVisualFxCommands();
		UserInputCommandModel DequeueUserInputCommand(int tickCount);
		IEnumerable<UserActionCommandModel> DequeueUserActionCommands(int tickCount);
		ICharacterCommand DequeueNextCharacterCommand(IBattleCharacter character);
		ICharacterCommand PeekNextCharacterCommand(IBattleCharacter character);

		void Reset();
		bool IsVictory { get; }
		bool IsDefeat { get; }
		bool HasSummonEffect();
	}
}
#endif
