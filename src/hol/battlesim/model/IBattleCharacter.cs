#if UNITY_EDITOR || UNITY_STANDALONE
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;
using mastermind.hol.battlesim.commands.affixes;
using mastermind.hol.battlesim.commands.effects;
using mastermind.hol.battlesim.commands.character;
using mastermind.hol.battlesim.commands.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.animation;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.config;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.util;
using UnityEngine;

namespace mastermind.hol.battlesim.model 
{
	public interface IBattleCharacter
	{
		event EventHandler<OnProcArgs> OnApplyProcs;

		List<IBattleSkill> ActivatableSkills { get; }
		IBattleSkill AutoAttackSkill { get; }
		IBattleCharacter AutoAttackTarget { get; set; }
		IBattleAffixesModel BattleAffixesModel { get; }
		List<IBattleSkill> BattleSkills { get; }
		List<BattleSkillPriorityGroup> BattleSkillsByPriority { get; set; }
		int BattleCharacterID { get; set; }
		BattleHeroConfig BattleHeroConfig { get; set; }
		ICharacter Character { get; set; }
		ICharacterCommand CurrentCommand { get; set; }
		long CurrentHealth { get; set; }
		long StartingHealth { get; }
		float CurrentMana { get; set; }
		bool DebugLog { get; set; }
		float DamageTaken { get; set; }
		long DamageGiven { get; set; }
		Queue<KeyValuePair<double, float>> DamageTakenQueue { get; }
		float Dps { get; set; }
		Queue<KeyValuePair<double, float>> DpsQueue { get; }
		string DisplayName { get; }
		void SetIsAllPowerful(IBattleModel battleModel, bool value);
		void SetIsAllPowerfulEnemy(IBattleModel battleModel, int numAlive);
		bool IsAllPowerful { get; }
		bool IsSelected { get; set; }
		bool IsDead { get; set; }
		bool IsLastDeadCharacter { get; set; }
		bool IsPlayer { get; set; }
		bool IsSpawning { get; set; }
		MonsterRank MonsterRank { get; set; }
		MMVector3 Position { get; set; }
		MMVector3 Forward { get; set; }
		float Scale { get; }
		float Height { get; }
		float Radius { get; }
		int Power { get; }
		MMVector3 ProjectileOffset { get; }
		MMVector3 LocalProjectileOffset { get; }
		float RotateSpeed { get; }
		float RunAnimationSpeed { get; }
		float IdleAnimationSpeed { get; }
		double SpawnTime { get; set; }
		mastermind.core.util.Tuple<int, int> SummonedBy { get; set; }
		IBattleCharacter Target { get; set; }
		IBattleCharacter TauntedBy { get; set; }
		DefaultDictionary<IBattleCharacter, float> ThreatList { get; }
		float ThreatModifier { get; }
		void CharacterCastStart(MMVector3 target, IBattleSkill battleSkill, double now);
		void CharacterCastComplete( IBattleSkill battleSkill, double now = 0 );
		void CharacterChannelingStart( IBattleSkill battleSkill );
		void CharacterChannelingComplete( IBattleSkill battleSkill );
		void CharacterCharge(MMVector3 target, float chargeSpeed);

		/// <summary>
		/// Applies the animation at the given animation name as an actor animation to this hero.
		/// Actor animations are higher level animations (idle,run,skill, etc) that are applied to a character.
		/// 
		/// - Returns the uid of the animation used to control animation activity (stop)
		/// </summary>
		/// <returns>The animation uid.</returns>
		/// <param name="target">Target.</param>
		/// <param name="name">Name.</param>
		/// <param name="priority">Priority.</param>
		uint CharacterAnimationStart(MMVector3 target, string name, Func<float> animationSpeed, int priority);
		void CharacterAnimationStop(uint animationId);

		uint CharacterSoundFxStart(List<IStaticSoundFx> sfxList);
		void CharacterSoundFxStop(uint sfxId);

		void CharacterScaleStart(float scalePercent, double duration); // scale hero temporarily up to a percentage of its current scale
		void CharacterScaleStop(); // return hero to its initial scale

		void CharacterDied();
		void CharacterIdle();
		void CharacterKnockback();
		void CharacterKnockbackComplete();
		void CharacterMoveStart(MMVector3 destination);
		void CharacterMoveComplete();
		void CharacterEffectMissed(LeveledEffect effect, IBattleCharacter caster);
		void CharacterEffectResisted(LeveledEffect effect, IBattleCharacter caster);

		void CharacterSpawnStart();
		void CharacterSpawnComplete();

		void Configure(BattleHeroConfig config);

		void CharacterReceivedCriticalEffect(LeveledEffect effect, IBattleCharacter caster);
		void CharacterTargeted();
		void CharacterUntargeted();

		// Cooldown methods
		bool IsGlobalCooldownActive();
		double GlobalCooldownSeconds();
		double GlobalCooldownSecondsRemaining();

		float GetAndDecrimentShieldAmount(IStaticEffect staticEffect, IBattleCharacter caster, float damageAmount);
		void ModifyAffixTime(LeveledEffect effect, IBattleCharacter caster);


		/// <summary>
		/// Gets the distance from the middle of this character to the target position.
		/// NOTE:  Makes no accommodation for the radii (sizes) of the target or this character
		/// </summary>
		/// <returns>The distance in game units</returns>
		/// <param name="position">position should be in arena space (left to right, upper left is 0,0)</param>
		float Distance(MMVector3 position);
		float Distance(IBattleCharacter other);
		float Distance(ICommandTarget target);

		float AttackSpeedStat(IStaticSkill staticSkill, ICommandTarget target, AffixValueCache cacheValue);
		float CasterAffixDurationScalarStat(IStaticEffect staticEffect, AffixValueCache cacheValue = null);
		float CastTimeScalarStat(IStaticSkill staticSkill, AffixValueCache cacheValue);
		float CooldownTimeScalarStat(IStaticSkill staticSkill, AffixValueCache cacheValue);
		float CriticalHitChanceStat(IStaticEffect staticEffect, IBattleCharacter target, AffixValueCache cacheValue = null);
		float CriticalHitAttackScalar(IStaticEffect staticEffect, IBattleCharacter target, AffixValueCache cacheValue = null);
		float CriticalHitHealScalar(IStaticEffect staticEffect, IBattleCharacter target, AffixValueCache cacheValue = null);
		float DamageStat();
		float HealingStat();
		float HealthDamageScalarStat(IStaticEffect staticEffect, IBattleCharacter caster, AffixValueCache cacheValue = null);
		float HealthHealScalarStat(IStaticEffect staticEffect, IBattleCharacter caster, AffixValueCache cacheValue = null);
		float HealthStat();
		float HealthStatView { get; }
		float HealthShieldStat(IStaticEffect staticEffect, IBattleCharacter caster, AffixValueCache cacheValue = null);
		float HitChanceStat(IStaticEffect staticEffect, IBattleCharacter target, AffixValueCache cacheValue = null);
		float ManaCostScalarStat(IStaticSkill staticSkill, AffixValueCache cacheValue);
		float ManaDamageScalarStat(IStaticEffect staticEffect, IBattleCharacter caster, AffixValueCache cacheValue = null);
		float ManaHealScalarStat(IStaticEffect staticEffect, IBattleCharacter caster, AffixValueCache cacheValue = null);
		float RageGainedScalarStat(IStaticEffect staticEffect, IBattleCharacter caster, AffixValueCache cacheValue = null);
		float ManaStat();
		float ManaStatView { get; }
		float MovementSpeedStat();
		float ResistChanceStat(IStaticEffect staticEffect, IBattleCharacter Caster, AffixValueCache cacheValue = null);
		void RotateTowards(MMVector3 lookTowards);
		float TargetAffixDurationScalarStat(IStaticEffect staticEffect, AffixValueCache cacheValue = null);

		void Update(double now, double deltaSeconds);

		void ApplyProcsOfType(ProcType procType, IBattleCharacter caster, ICommandTarget target, IStaticEffect effect, IStaticSkill skill, IBattleModel battleModel, double now);
		uint GetCurrentAnimationId();
		float GetPlayerAggroRadiusYards();
		void SortBattleSkills();
		void Reanimate();
		void ResetGlobalCooldown();
		void SilenceAllSkills();
		void UnSilenceAllSkills();

		void OnBattleComplete(double now, int tickCount);
	}
}
#endif
