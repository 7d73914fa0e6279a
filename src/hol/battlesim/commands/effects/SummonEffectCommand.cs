/*
 * Summons the effect's configured monsters around the target within one Start call, optionally
 * first killing monsters that this caster summoned earlier with the same effect. Each new monster
 * gets a (caster battle ID, effect ID) pair in SummonedBy. That pair is what the desummon pass
 * matches, so a later cast can clear these monsters only because the pair is set on every spawn.
 */
using mastermind.core.util;
using mastermind.hol.gamedata.models.config;

namespace mastermind.hol.battlesim.commands.effects
{
    /// <summary>
    /// Summons a list of monsters to the battle.
    /// </summary>
    public class SummonEffectCommand : EffectCommand
    {
        /// <summary>
        /// Creates a <see cref="SummonEffectCommand"/> with no <see cref="EffectCommand.Effect"/> and no
        /// <see cref="EffectCommand.Caster"/>, <see cref="EffectCommand.Origin"/> or <see cref="EffectCommand.Target"/>.
        /// </summary>
        /// <remarks>This constructor is intended only for serialization.</remarks>
        public SummonEffectCommand()
        {
        }

        /// <inheritdoc />
        public override void Start(double now)
        {
            // Runs before spawning, so the monsters created below are never matched by this pass.
            if (Effect.StaticEffect.DesummonPreviousMonsters)
            {
                foreach (var c in BattleModel.AllCharacters)
                {
                    if (!c.SummonedBy.IsEmpty() && c.SummonedBy.Item1 == Caster.BattleCharacterID &&
                        c.SummonedBy.Item2 == Effect.StaticEffect.Id)
                    {
                        // Only health is changed here; nothing is removed from the collection
                        // being enumerated.
                        c.CurrentHealth = 0;
                    }
                }
            }

            int numSummoned = 0;
            foreach (var monster in Effect.StaticEffect.SummonMonsters)
            {
                // The position is the target position plus a random point from RandomPointInCircle
                // for RadiusYards plus SummonOffset; e.g. target (10,0,5), random point (1,0,-2)
                // and offset (0,0,3) give (11,0,6).
                var monsterConfig = new BattleHeroConfig
                {
                    Type = BattleHeroType.Monster,
                    TypeId = monster.Id,
                    IsPlayer = Caster.IsPlayer,
                    Position = Target.Position + BattleSimRandomUtil.RandomPointInCircle(Effect.StaticEffect.RadiusYards) + Effect.StaticEffect.SummonOffset,
                    SpawnParams = Effect.StaticEffect
                };
                var monsterBattleCharacter = BattleControllerAi.SpawnCharacter(monsterConfig, BattleModel, now,
                    monsterConfig.Position);
                monsterBattleCharacter.SummonedBy= new Tuple<int, int>(Caster.BattleCharacterID, Effect.StaticEffect.Id);

                monsterBattleCharacter.CurrentCommand = BattleCommandFactory.CreateSpawnCharacterCommand(monsterBattleCharacter, BattleModel);

                numSummoned++;
            }

            IsComplete = true;
            if (numSummoned < Effect.StaticEffect.SummonMonsters.Count)
            {
                Logger.Error("Not all monsters summoned on the same frame.");
            }
        }
    }
}
