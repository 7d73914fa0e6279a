#if UNITY_EDITOR || UNITY_STANDALONE
using System;
using System.Collections.Generic;
using mastermind.hol.battlesim.commands.common;
using mastermind.core.util;
using mastermind.hol.battlesim.commands.character;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.config;
using mastermind.hol.gamedata.util;
using UnityEngine;

namespace mastermind.hol.battlesim.model 
{
	/// <summary>
	/// Numeric values are serialized by protobuf as the Type field, so existing numbers must not be
	/// renumbered or reused.
	/// </summary>
	public enum UserActionCommandType
	{
		None,
		SelectHero,
		SelectAutoAttackTarget,
		SelectAutoBattle
	}

	public enum UserInputCommandType
	{
		None,
		Move,
		UseSkill
	}

	public delegate void LoadBattleConfigHandler(Action<List<IBattleCharacter>, bool> callback);
	public delegate void UserActionEnqueuedHandler(UserActionCommandModel command);
	public delegate void UserActionDequeuedHandler(List<UserActionCommandModel> commandList, int battleIndex, int tick );
	public delegate void UserInputEnqueuedHandler(UserInputCommandModel command);
	public delegate void UserInputDequeuedHandler(UserInputCommandModel command, int battleIndex, int tick );
	public delegate void InitializeHandler(IBattleModel battleModel,
										   IBattleTimer battleTimer,
										   List<IBattleConfig> battleConfigs,
										   int timeEntered,
										   DungeonUserInput dungeonUserInput,
											bool isTutorial);
	public delegate void VisualFxListHandler(List<IStaticVisualFx> staticVisualFxList);

	public interface IBattleProxy
	{
		event LoadBattleConfigHandler OnLoadBattleConfigImmediate;
		event BattleEventHandler OnBattleStarted;
		event BattleEventHandler OnBattleStartedImmediate; // started immediately
		event BattleEventHandler OnBattlePaused;
		event BattlePausedImmediateEventHandler OnBattlePausedImmediate;
		event BattleEventHandler OnBattleUnpaused;
		event BattleEventHandler OnBattleUnpausedImmediate; // started immediately
		event BattleEventHandler OnBattleCompleted;
		event BattleEventHandler OnResumeDungeonImmediate;
		event BattleEventHandler OnContinueDungeonImmediate;
		event Action OnBattleStopped;
		event Action OnBattleStoppedImmediate;
		event UserActionEnqueuedHandler OnUserActionEnqueuedImmediate;
		event UserActionDequeuedHandler OnUserActionDequeued;
		event UserActionDequeuedHandler OnUserActionDequeuedImmediate; // called immediately
		event UserInputEnqueuedHandler OnUserInputEnqueuedImmediate;
		event UserInputDequeuedHandler OnUserInputDequeued;
		event UserInputDequeuedHandler OnUserInputDequeuedImmediate; // called immediately
		event InitializeHandler OnInitializeImmediate;
		event CharacterSelectedImmediateHandler OnCharacterSelectedImmediate;
		event CharacterHandler OnCharacterDied;
		event EffectAmountHandler OnEffectStarted;
		event EffectAmountHandler OnEffectApplied;
		event EffectHandler OnEffectMissedOrResisted;
		event GroundTappedHandler OnGroundTapped;
		event CharacterHandler OnLeaderSelected;
		event VisualFxListHandler OnVisualFxStarted;
		event Action OnAutobattleSelected;

		bool IsBattleActive {get;set;}

		void LoadBattleConfig(Action<List<IBattleCharacter>, bool> callback);
		void StartBattle();
		void PauseBattle();
		void UnpauseBattle();
		void BattleComplete();
		void ResumeDungeon();
		void ContinueDungeon();
		void StopBattle();
		void EnqueueUserAction(UserActionCommandModel command);
		void DequeUserAction(List<UserActionCommandModel> commandList, int battleIndex, int tick );
		void EnqueueUserInput(UserInputCommandModel command);
		void DequeUserInput(UserInputCommandModel command, int battleIndex, int tick );
		void Initialize(IBattleModel battleModel,
						IBattleTimer battleTimer,
						List<IBattleConfig> battleConfigs,
						int timeEntered,
						DungeonUserInput dungeonUserInput,
						bool isTutorial);

		bool CharacterSelected(IBattleCharacter character);
		void CharacterDied(IBattleCharacter character);
		void EffectStarted(LeveledEffect effect, float effectAmount);
		void EffectApplied(LeveledEffect effect, float effectAmount);
		void EffectMissedOrResisted(LeveledEffect effect);
		bool GroundTapped(MMVector3 position, IBattleCharacter character);
		void LeaderSelected(IBattleCharacter character);
		void VisualFxStarted(List<IStaticVisualFx> staticVisualFxList);
		void AutobattleSelected();
	}
}
#endif
