/*
 * Runs a battle simulation one tick at a time against a shared battle model, which holds the
 * character lists, the command queues and the running command lists. Each Update applies the user
 * actions for the tick, spawns waiting monsters whose prerequisites pass, and checks the end
 * conditions. Unless the battle ends, it then fixes the all-powerful flags, advances each living
 * character's current command, and advances the running effect, affix and visual fx commands while
 * starting newly queued ones. Last, it picks each character's next command. Once the battle is
 * complete, UpdatePostComplete keeps player commands and effects moving, and CleanupCommands stops
 * and drains whatever remains.
 */
namespace mastermind.hol.battlesim.commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using mastermind.core.util;
    using mastermind.hol.battlesim.commands.affixes;
    using mastermind.hol.battlesim.commands.character;
    using mastermind.hol.battlesim.commands.common;
    using mastermind.hol.battlesim.commands.effects;
    using mastermind.hol.battlesim.commands.visualfx;
    using mastermind.hol.battlesim.model;
    using mastermind.hol.gamedata.models.battle;
    using mastermind.hol.gamedata.models.config;
    using mastermind.hol.gamedata.models.property;
    using mastermind.hol.gamedata.models;

    /// <summary>
    /// Drives the model through its tick phases; all battle state lives in the model, and the
    /// controller only keeps tick bookkeeping and the completion flags.
    /// </summary>
    public class BattleController : IBattleController
    {
        private IBattleModel battleModel;

        /// <summary>
        /// Static and reassigned by every constructor, so every instance logs through the logger
        /// passed to the most recently constructed controller.
        /// </summary>
        public static IBattleLogger battleLogger;

        private bool verbose;

        /// <summary>
        /// Copied into the logger at the start of each Update and incremented only when Update runs
        /// to its end, so the tick that completes the battle is not counted.
        /// </summary>
        private int numUpdates;
        
        public BattleController( IBattleModel model, IBattleLogger logger, bool verbose = true )
        {
            battleModel = model;
            battleLogger = logger;
            numUpdates = 0;
            this.verbose = verbose;

        }

        public bool IsBattleStopped { get; private set; }

        /// <summary>
        /// Tick of the latest Update call; CleanupCommands uses it to drain the user queues up to
        /// that tick.
        /// </summary>
        private int _tickCount;

        public IBattleModel BattleModel
        {
            get { return battleModel; }
        }

        public bool IsBattleComplete { get; private set; }

        /// <summary>
        /// Commands picked at the end of one call are started or advanced by
        /// ExecuteCommandsForAttackers on the next call, so a new decision takes effect one tick
        /// after it is made.
        /// </summary>
        public void Update( int tickCount, double now, double deltaSeconds )
        {
            _tickCount = tickCount;
            battleLogger.NumUpdates = numUpdates;

            // Handle commands from userTouch, scripted server code (or replay)
            ExecuteUserActionCommands( tickCount );

            // Spawn monsters if appropriate
            SpawnMonsters( now );

            // The end check comes after spawning and before any command runs, so the tick that
            // ends the battle performs no attacks and skips the numUpdates increment.
            if( CheckBattleComplete( now ) )
            {
                OnBattleComplete( now, tickCount );
                return;
            }


            // Figure out who gets to attack in this turn.
            List<IBattleCharacter> playerCharacters = battleModel.PlayerCharacters.FindAll( x => !x.IsDead );
            // These are snapshots of the living characters taken once per tick; the execute and
            // enqueue loops check IsDead again for each character.
            List<IBattleCharacter> nonPlayerCharacters = battleModel.NonPlayerCharacters.FindAll( x => !x.IsDead );

            // Runs every tick, so the player side is put back to exactly one all-powerful
            // character before any command executes.
            AnointAllPowerfulOne(playerCharacters);

            if (battleModel.IsPvp)
            {
                AnointAllPowerfulPvpEnemies(nonPlayerCharacters);
            }

            ExecuteCommandsForAttackers( playerCharacters, now, deltaSeconds );
            ExecuteCommandsForAttackers( nonPlayerCharacters, now, deltaSeconds );

            // Running commands are advanced before the newly dequeued ones are appended, so a
            // command started this tick is updated once, not twice.
            UpdateCommands( battleModel.RunningEffectCommands, battleModel.DequeueEffectCommands(), now, deltaSeconds );
            UpdateCommands( battleModel.RunningAffixCommands, battleModel.DequeueAffixCommands(), now, deltaSeconds );
            UpdateCommands( battleModel.RunningVisualFxCommands, battleModel.DequeueVisualFxCommands(), now, deltaSeconds );

            // AllCharacters also includes dead characters, so every character gets its own Update
            // regardless of state.
            battleModel.AllCharacters.ForEach( c => { c.Update( now, deltaSeconds ); } );


            // Check if user has entered any commands, and if so add them
            EnqueueUserInputCommands( tickCount );

            // Update each characters commands
            EnqueueCommandsForAttackers( playerCharacters, now );
            // Player characters choose before enemies; this order matters only through whatever
            // the AI reads from the model.
            EnqueueCommandsForAttackers( nonPlayerCharacters, now );

            numUpdates++;
        }

        /// <summary>
        /// Advances only the living player characters' current commands and the effect commands; no
        /// spawning, end check, AI choice, affix or visual fx update happens here.
        /// </summary>
        public void UpdatePostComplete( int tickCount, double now, double deltaSeconds )
        {
            List<IBattleCharacter> playerCharacters = battleModel.PlayerCharacters.FindAll( x => !x.IsDead );
            ExecuteCommandsForAttackers( playerCharacters, now, deltaSeconds );
            UpdateCommands( battleModel.RunningEffectCommands, battleModel.DequeueEffectCommands(), now, deltaSeconds );
        }

        /// <summary>
        /// Removal is deferred to a second loop because WaitingNonPlayerCharacters is being
        /// enumerated while spawns are decided.
        /// </summary>
        private void SpawnMonsters( double now )
        {
            List<BattleHeroConfig> toRemove = null;
            foreach( BattleHeroConfig waitingHero in BattleModel.WaitingNonPlayerCharacters )
            {
                if (BattleControllerAi.MonsterPrereqsSatisfied(waitingHero, battleModel, now))
                {
                    if( toRemove == null )
                    {
                        toRemove = new List<BattleHeroConfig>();
                    }

                    // Each axis is drawn on its own between the hero's min and max spawn location;
                    // for example, min x 2 and max x 4 gives an x somewhere in that range.
                    var spawnPosition = new MMVector3(
                        BattleSimRandomUtil.NextFloatRange( waitingHero.Battle.MinSpawnStartLocation.x, waitingHero.Battle.MaxSpawnStartLocation.x ),
                        BattleSimRandomUtil.NextFloatRange( waitingHero.Battle.MinSpawnStartLocation.y, waitingHero.Battle.MaxSpawnStartLocation.y ),
                        BattleSimRandomUtil.NextFloatRange( waitingHero.Battle.MinSpawnStartLocation.z, waitingHero.Battle.MaxSpawnStartLocation.z ) );
                    IBattleCharacter character = BattleControllerAi.SpawnCharacter(waitingHero, battleModel, now, spawnPosition);
                    // The spawned character's first command is the spawn command, which replaces
                    // anything SpawnCharacter may have set.
                    character.CurrentCommand = BattleCommandFactory.CreateSpawnCharacterCommand( character, battleModel );
                    toRemove.Add( waitingHero );
                }
            }

            if( toRemove != null )
            {
                foreach( BattleHeroConfig remove in toRemove )
                {
                    battleModel.WaitingNonPlayerCharacters.Remove( remove );
                }
            }
        }

        /// <summary>
        /// Keeps one living player character all-powerful, preferring the selected one and
        /// otherwise the highest Power, with ties going to the earliest in the list because the
        /// comparison is strict. For example, with powers 5, 8, 8, nobody selected and nobody
        /// flagged, index 1 is chosen. If index 0 is flagged and index 2 is selected, the flag
        /// moves to index 2.
        /// </summary>
        private void AnointAllPowerfulOne(List<IBattleCharacter> playerCharacters)
        {
            int numAllPowerful = 0;
            float maxPower = -1;
            int numAlive = 0;

            int maxPowerIndex = -1;
            int selectedIndex = -1;
            int maxPowerCurrentIndex = -1;

            for (int i = 0; i < playerCharacters.Count; i++)
            {
                var character = playerCharacters[i];
                if (!character.IsDead)
                {
                    numAlive++;
                    if (character.IsAllPowerful)
                    {
                        numAllPowerful++;
                    }

                    if (character.Power > maxPower)
                    {
                        maxPower = character.Power;
                        maxPowerIndex = i;
                    }

                    if (character.IsSelected)
                    {
                        selectedIndex = i;
                    }

                    if (character.IsAllPowerful)
                    {
                        maxPowerCurrentIndex = i;
                    }
                }
                    
            }

            // Two or more flags are treated as invalid; every flag is cleared and numAllPowerful
            // is reset, so the branch below picks afresh.
            if (numAllPowerful > 1)
            {
                playerCharacters.ForEach(x => { x.SetIsAllPowerful(battleModel, false); });
                numAllPowerful = 0;
            }

            if (numAllPowerful == 0)
            {
                if (selectedIndex >= 0)
                {
                    playerCharacters[selectedIndex].SetIsAllPowerful(battleModel, true);
                }
                else if (maxPowerIndex >= 0)
                {
                    playerCharacters[maxPowerIndex].SetIsAllPowerful(battleModel, true);
                }
                else if (numAlive > 0)
                {
                    // Reached only when living characters exist but none is selected and none has
                    // Power above the starting value of -1.
                    Logger.Error("Why no all powerful characeter?");
                }
            }
            else
            {
                // We have one player character that's all-powerful 
                // set the all power full to be the selected character.
                if (selectedIndex >= 0 && maxPowerCurrentIndex >= 0 && selectedIndex != maxPowerCurrentIndex)
                {
                    playerCharacters[maxPowerCurrentIndex].SetIsAllPowerful(battleModel, false);
                    playerCharacters[selectedIndex].SetIsAllPowerful(battleModel, true);
                }
            }

        }

        // Anointing the enemies as all-powerful during pvp
        // for UI purposes, who is the all-powerful is irrelevant.
        private void AnointAllPowerfulPvpEnemies(List<IBattleCharacter> nonPlayerCharacters)
        {
            // Every living enemy gets the same count of living enemies, so none is singled out.
            int numAlive = nonPlayerCharacters.Count;
            nonPlayerCharacters.ForEach(x => { x.SetIsAllPowerfulEnemy(battleModel, numAlive); });
        }

        /// <summary>
        /// First drops commands that finished before this call and updates the rest. It then starts
        /// each newly dequeued command, gives it its first update and appends it. A dequeued
        /// command that is already complete is discarded without being started. Finished commands
        /// stay in the list until the next call.
        /// </summary>
        private void UpdateCommands( List<ISimCommand> currentCommands, IEnumerable<ISimCommand> queuedCommands, double now, double deltaSeconds )
        {
            currentCommands.RemoveAll( x => x.IsComplete );
            currentCommands.ForEach( x =>
            {
                x.Update( now, deltaSeconds );
            } );

            foreach( var enqueuedCommand in queuedCommands )
            {
                if( !enqueuedCommand.IsComplete )
                {
                    enqueuedCommand.Start( now );
                    enqueuedCommand.Update(now, deltaSeconds);
                    currentCommands.Add( enqueuedCommand );
                }
            }
        }

        private bool CheckBattleComplete( double now )
        {
            // The checks short-circuit and two have side effects. If the damage cap or time limit
            // already holds, the team-death checks do not run that tick, so characters at zero
            // health are not killed there.
            bool ret = CheckDamageCap() || CheckTimeLimit( now ) || CheckPlayerTeamDead( now ) || CheckNonPlayerTeamDead( now );
            if( ret )
            {
                // A pending summon effect postpones the end even when a condition holds, so the
                // summoned characters can join before the result is decided.
                ret = !CheckSummonEnqueued();
            }

            return ret;
        }

        private bool CheckPlayerTeamDead( double now )
        {
            return CheckTeamDead( BattleModel.PlayerCharacters, now );
        }

        /// <summary>
        /// Enemies flagged TrackHealth decide the outcome when any exist. Once all of them are
        /// dead, the remaining enemies are killed and the battle ends, even if monsters are still
        /// waiting to spawn. For example, with one tracked boss and two untracked adds, the boss's
        /// death kills both adds and returns true.
        /// </summary>
        private bool CheckNonPlayerTeamDead( double now )
        {
            List<IBattleCharacter> nonPlayerCharacters = BattleModel.NonPlayerCharacters;
            bool characterTeamDead = CheckTeamDead( nonPlayerCharacters, now );

            int numTrackHealth = 0;
            int numDeadCharacters = 0;
            foreach( var character in nonPlayerCharacters )
            {
                if( character.BattleHeroConfig.TrackHealth )
                {
                    numTrackHealth++;
                    if( character.IsDead )
                    {
                        numDeadCharacters++;
                    }
                }
            }

            if( (numTrackHealth > 0) && (numTrackHealth == numDeadCharacters) )
            {
                foreach( var character in nonPlayerCharacters )
                {
                    if( !character.IsDead )
                    {
                        // Health is zeroed so the forced death matches the same zero-health state
                        // that CheckTeamDead kills on.
                        character.CurrentHealth = 0;
                        KillCharacter( character, now );
                    }
                }

                return true;
            }

            // Otherwise the side counts as beaten only when everyone is dead and no waiting
            // monster remains to spawn.
            return ( characterTeamDead && BattleModel.WaitingNonPlayerCharacters.Count == 0 );
        }

        /// <summary>
        /// Kills any character whose health reached zero but is not yet dead, then counts the dead.
        /// An empty list counts as all dead and returns true.
        /// </summary>
        private bool CheckTeamDead( List<IBattleCharacter> characters, double now )
        {
            int numDead = 0;
            IBattleCharacter lastDeadCharacter = null;
            foreach( var character in characters )
            {
                if( !character.IsDead && character.CurrentHealth == 0 )
                {
                    KillCharacter( character, now );
                    lastDeadCharacter = character;
                }

                if( character.IsDead )
                {
                    numDead++;
                }
            }

            if( numDead == characters.Count )
            {
                // Only a character killed in this call is marked; if the whole team died on
                // earlier checks, no flag is set.
                if( lastDeadCharacter != null )
                {
                    lastDeadCharacter.IsLastDeadCharacter = true;
                }

                return true;
            }

            return false;
        }

        private bool CheckTimeLimit( double now )
        {
            // A limit of zero or less means no time limit; otherwise the battle ends strictly
            // after that time.
            if( BattleModel.TimeLimit > 0 )
            {
                return now > BattleModel.TimeLimit;
            }
            return false;
        }

        private bool CheckDamageCap()
        {
            // A cap of zero or less disables this check; otherwise the battle ends once
            // MonsterDamage reaches the cap.
            if( BattleModel.DamageCap > 0 )
            {
                return BattleModel.MonsterDamage >= BattleModel.DamageCap;
            }
            return false;
        }

        private bool CheckSummonEnqueued()
        {
            return BattleModel.HasSummonEffect();
        }

        /// <summary>
        /// Runs the OnDeath procs while the character is still alive and keeps its command. It then
        /// tears down the character's command, queued command and affixes targeting it, desummons
        /// what it summoned, and clears it as the selected character's auto-attack target. IsDead
        /// is set only after all of that.
        /// </summary>
        private void KillCharacter( IBattleCharacter c, double now )
        {
            battleLogger.LogEvent( BattleLoggerEvent.CharacterDead, c.ToString() );

            // The dying character is its own proc source and target.
            c.ApplyProcsOfType( ProcType.OnDeath, c, new CharacterCommandTarget( c ), null, null, battleModel, now );

            if( c.CurrentCommand != null )
            {
                c.CurrentCommand.Stop();
                c.CurrentCommand = null;
            }

            // Called for its side effect of dropping any queued command; the return value is
            // ignored.
            battleModel.DequeueNextCharacterCommand( c );

            // Stop any affixes/effects we are casting/applying.
            foreach( var affixCommand in battleModel.RunningAffixCommands.Cast<IAffixCommand>() )
            {
                // Cast requires every running affix command to implement IAffixCommand, or
                // enumeration throws InvalidCastException.
                if( affixCommand.Target == c )
                {
                    affixCommand.Stop();
                }
            }

            // Do desummoning
            foreach( var possibleSummon in BattleModel.AllCharacters )
            {
                if( !possibleSummon.SummonedBy.IsEmpty() )
                {
                    // Item1 is compared with the dead character's ID, and Item2 is the key of the
                    // static effect that did the summoning.
                    if( possibleSummon.SummonedBy.Item1 == c.BattleCharacterID )
                    {
                        IStaticEffect staticEffect = StaticDataModel.Instance.Get<IStaticEffect>( possibleSummon.SummonedBy.Item2 );
                        if( staticEffect.DesummonMonstersOnDeath )
                        {
                            // Only health is zeroed here; the summon is actually killed when a
                            // later CheckTeamDead pass finds it at zero health.
                            possibleSummon.CurrentHealth = 0;
                        }
                    }
                }
            }

            var selectedChar = BattleModel.SelectedPlayerCharacter;
            if( selectedChar != null )
            {
                if( selectedChar.AutoAttackTarget == c )
                {
                    selectedChar.AutoAttackTarget = null;
                }
            }

            c.IsDead = true;
            BattleProxy.Instance.CharacterDied( c );
            c.CharacterDied();
            c.IsSelected = false;
            c.SetIsAllPowerful(battleModel, false);
        }

        /// <summary>
        /// For every character, this clears the selection and all-powerful flags, notifies the
        /// character and drops its queued command. Living summoned player characters are killed.
        /// Every other living character is set idle, and player characters regain part of their
        /// health and mana. After that, non-persistent affixes and all effects stop, player
        /// cooldowns reset and pending spawns are cleared.
        /// </summary>
        private void OnBattleComplete( double now, int tickCount )
        {
            // helpful for debugging
            StringBuilder sb = new StringBuilder();

            foreach( IBattleCharacter c in battleModel.AllCharacters )
            {
                // Builds the per-character text for the BattleComplete log event written at the
                // end of this method.
                sb.AppendFormat( "\n      {0}", c );
                c.IsSelected = false;
                c.SetIsAllPowerful(battleModel, false);
                c.OnBattleComplete( now, tickCount );

                // Clear enqueued commands
                battleModel.DequeueNextCharacterCommand( c );

                if( !c.IsDead )
                {
                    if( c.IsPlayer )
                    {
                        if( !c.SummonedBy.IsEmpty() )
                        {
                            KillCharacter( c, now );
                            // A killed summon skips the idle command and the recovery below.
                            continue;
                        }
                    }

                    if( c.CurrentCommand != null )
                    {
                        c.CurrentCommand.Stop();
                    }

                    c.CurrentCommand = BattleCommandFactory.CreateIdleCharacterCommand( c, BattleModel );
                    c.CurrentCommand.Start( now );

                    if( c.IsPlayer )
                    {
                        // The cast to long truncates; for example, a HealthStat of 999 at 0.15
                        // gives 149.85, which becomes 149. No clamp to the stat is applied here.
                        c.CurrentHealth = c.CurrentHealth + (long)(c.HealthStat() * StaticGameProp.HeroHealthRecoveredAfterBattlePercent);
                        c.CurrentMana = c.CurrentMana + (c.ManaStat() * StaticGameProp.HeroManaRecoveredAfterBattlePercent);
                    }
                }
            }

            StopAffixAndEffecCommands();

            foreach( var c in BattleModel.PlayerCharacters )
            {
                foreach( var s in c.BattleSkills )
                {
                    s.ResetCooldown();
                }
                
                c.ResetGlobalCooldown();
            }

            // Clearing the waiting list means no monster can spawn from this battle afterwards.
            battleModel.WaitingNonPlayerCharacters.Clear();

            battleLogger.LogEvent( BattleLoggerEvent.BattleComplete, sb.ToString() );

            if( verbose )
            {
                battleLogger.PrintBattleResult();
            }

            // Set last, so the flag appears only after all cleanup and logging are done.
            IsBattleComplete = true;
        }

        /// <summary>
        /// Persistent affixes keep running across the end of the battle. A command with no
        /// BattleAffix is stopped. The lists themselves are not cleared here.
        /// </summary>
        private void StopAffixAndEffecCommands()
        {
            // The foreach casts each element to IAffixCommand, and an element of another type
            // throws InvalidCastException; the same holds for IEffectCommand below.
            foreach( IAffixCommand command in BattleModel.RunningAffixCommands )
            {
                if (command.BattleAffix == null || !command.BattleAffix.Affix.IsPersistentAffix)
                {
                    command.Stop();
                }
            }

            foreach( IEffectCommand command in BattleModel.RunningEffectCommands )
            {
                command.Stop();
            }
        }

        /// <summary>
        /// Stops the running commands, then drains every pending queue and discards the results, so
        /// queued commands are never started. User queues are drained up to the last tick seen by
        /// Update.
        /// </summary>
        public void CleanupCommands()
        {
            StopAffixAndEffecCommands();

            foreach( IVisualFxCommand command in BattleModel.RunningVisualFxCommands )
            {
                command.Stop();
            }

            BattleModel.DequeueAffixCommands();
            BattleModel.DequeueEffectCommands();
            BattleModel.DequeueVisualFxCommands();
            BattleModel.DequeueUserActionCommands( _tickCount );
            BattleModel.DequeueUserInputCommand( _tickCount );
        }

        public void Stop()
        {
            // Only sets the flag; nothing in this class reads it.
            IsBattleStopped = true;
        }

        /// <summary>
        /// A Waiting command is started and updated in the same tick, and an Executing command is
        /// updated. A Complete command is stopped and cleared, so EnqueueCommandsForAttackers can
        /// assign a new one later in the same Update. Any other state is left untouched.
        /// </summary>
        private void ExecuteCommandsForAttackers( List<IBattleCharacter> attackers, double now, double deltaSeconds )
        {
            foreach( IBattleCharacter character in attackers )
            {
                if( character.IsDead )
                {
                    continue;
                }

                // execute next command(s)
                if( character.CurrentCommand != null )
                {
                    if( character.CurrentCommand.CommandState == CharacterCommandState.Waiting )
                    {
                        character.CurrentCommand.Start( now );
                        character.CurrentCommand.Update( now, deltaSeconds );

                    }
                    else if( character.CurrentCommand.CommandState == CharacterCommandState.Executing )
                    {
                        character.CurrentCommand.Update( now, deltaSeconds );

                    }
                    else if( character.CurrentCommand.CommandState == CharacterCommandState.Complete )
                    {
                        character.CurrentCommand.Stop();
                        character.CurrentCommand = null;
                    }
                }
            }
        }

        public void ExecuteUserActionCommands( int tickCount )
        {
            // ToList copies the dequeued actions before any of them runs, and they execute in
            // queue order after being logged.
            List<UserActionCommandModel> userActionPlays = BattleModel.DequeueUserActionCommands( tickCount ).ToList();
            foreach( UserActionCommandModel cmd in userActionPlays )
            {
                battleLogger.LogEvent( BattleLoggerEvent.UserAction, cmd + " : " + tickCount );
                cmd.Execute( battleModel );
            }
        }

        private void EnqueueUserInputCommands( int tickCount )
        {
            // At most one input is taken per tick. It is already dequeued, so it is lost if no
            // character is selected or ToCommand returns null.
            UserInputCommandModel userInput = BattleModel.DequeueUserInputCommand( tickCount );
            if( userInput != null && battleModel.SelectedPlayerCharacter != null )
            {
                battleLogger.LogEvent( BattleLoggerEvent.UserInput, userInput + " : " + tickCount );
                ICharacterCommand cmd = UserInputCommandModel.ToCommand( userInput, battleModel );
                if( cmd != null )
                {
                    // The input goes into the selected character's queue, and the priority check
                    // below decides whether it replaces the current command.
                    battleModel.EnqueueNextCharacterCommand( battleModel.SelectedPlayerCharacter, cmd );
                }
            }
        }


        /// <summary>
        /// A queued command wins first. If the character still has no command or one below Medium
        /// priority, the AI picks a target and skill and issues a move or a skill use. With no
        /// command left, it falls back to an auto-attack approach, and finally to idle. Every
        /// living character therefore ends the pass holding a command.
        /// </summary>
        private void EnqueueCommandsForAttackers( List<IBattleCharacter> attackers, double now )
        {
            // Enqueue next command
            foreach( IBattleCharacter character in attackers )
            {
                if( character.IsDead )
                {
                    continue;
                }

                var nextCharCommand = BattleModel.PeekNextCharacterCommand( character );
                if( nextCharCommand != null )
                {
                    // Ties favor the queued command; for example, a current High command blocks a
                    // queued Medium one, which stays queued for a later tick.
                    if( character.CurrentCommand == null || character.CurrentCommand.CommandPriority <= nextCharCommand.CommandPriority )
                    {
                        if( character.CurrentCommand != null )
                        {
                            character.CurrentCommand.Stop();
                        }

                        character.CurrentCommand = nextCharCommand;
                        battleModel.DequeueNextCharacterCommand( character );
                    }
                }

                if( character.CurrentCommand == null || character.CurrentCommand.CommandPriority < CharacterCommandPriority.Medium )
                {
                    var characterAction = BattleControllerAi.GetCharacterAction( character, battleModel, now );
                    var target = characterAction.Target;
                    var skill = characterAction.BattleSkill;
                    if( target != null )
                    {
                        // Compared before Target is overwritten, so this records whether the AI
                        // switched targets.
                        bool newTarget = (character.Target != target);
                        character.Target = target;

                        var posiableTarget = new CharacterCommandTarget( target );
                        float dist = MMVector3.Distance(character.Position, BattleControllerAi.PositionForSkillCastableAtTarget(character, posiableTarget, skill, battleModel));
                        ICharacterCommand cmd = null;
                        // Measures the distance to the spot from which the skill can be cast at
                        // the target; anything beyond the 0.0001 tolerance means the character
                        // moves first.
                        if( dist > 0.0001 ) // FLOATING-POINT-EQUALITY : disabled
                        {
                            // not in range, move to target
                            if( newTarget || character.CurrentCommand == null || character.CurrentCommand.CommandPriority < CharacterCommandPriority.Medium )
                            {
                                cmd = BattleCommandFactory.CreateMoveCharacterCommand( character, posiableTarget, battleModel, skill );
                            }
                        }
                        else
                        {
                            // Skills with no target type are cast on the character itself rather
                            // than on the chosen target.
                            if( skill.Skill.StaticSkill.TargetType == SkillTarget.None )
                            {
                                cmd = BattleCommandFactory.CreateUseSkillCharacterCommand( character, new CharacterCommandTarget( character ), battleModel, skill );
                            }
                            else
                            {
                                cmd = BattleCommandFactory.CreateUseSkillCharacterCommand( character, posiableTarget, battleModel, skill );
                            }
                        }

                        if( cmd != null )
                        {
                            // The replaced command is stopped before the new one is assigned.
                            if( character.CurrentCommand != null )
                            {
                                character.CurrentCommand.Stop();
                            }
                            character.CurrentCommand = cmd;
                        }
                    }
                }

                // no skill opportunities yet, do auto attack
                if( character.CurrentCommand == null && character.AutoAttackSkill != null )
                {
                    var autoAttackTarget = BattleControllerAi.ClosestEnemy( character, battleModel );
                    if( autoAttackTarget != null )
                    {
                        var posiableTarget = new CharacterCommandTarget( autoAttackTarget );
                        var destination = BattleControllerAi.PositionForSkillCastableAtTarget(character, posiableTarget, character.AutoAttackSkill, battleModel);
                        float dist = MMVector3.Distance(character.Position, destination);
                        if( dist > 0 ) // FLOATING-POINT-EQUALITY : disabled
                        {
                            character.CurrentCommand = BattleCommandFactory.CreateMoveCharacterCommand( character, posiableTarget, battleModel, character.AutoAttackSkill );

                            // Skips the idle fallback so the move command is kept.
                            continue;
                        }
                    }
                }

                if( character.CurrentCommand == null )
                {
                    character.CurrentCommand = BattleCommandFactory.CreateIdleCharacterCommand( character, battleModel );
                }
            }
        }
    }
}
