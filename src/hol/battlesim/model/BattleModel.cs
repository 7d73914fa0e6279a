/*
 * Holds the state of one battle: player and non-player characters, a pending command slot per
 * character, and queues of effect, affix, visual-fx and user commands. Callers drain each queue by
 * swapping it for a fresh list, so commands enqueued while a batch is processed land in the next
 * batch. User inputs and actions arrive through BattleProxy events and are reported back to
 * BattleProxy with BattleIndex and the tick when dequeued. Character lists are replaced by copies
 * on every add, so earlier references stay unchanged snapshots.
 */
using System.Collections.Generic;
using System.Linq;

using mastermind.core.util;
using mastermind.hol.battlesim.commands;
using mastermind.hol.battlesim.commands.affixes;
using mastermind.hol.battlesim.commands.character;
using mastermind.hol.battlesim.commands.common;
using mastermind.hol.battlesim.commands.effects;
using mastermind.hol.battlesim.commands.visualfx;
using mastermind.hol.gamedata.models.config;
using mastermind.hol.gamedata.util;

namespace mastermind.hol.battlesim.model
{
    public class BattleModel : IBattleModel
    {
        private List<IBattleCharacter> playerCharacters;
        private List<IBattleCharacter> nonPlayerCharacters;
        private List<IBattleCharacter> allCharacters;
        private Dictionary<int, IBattleCharacter> charactersById;

        private List<IEffectCommand> effectQueue;
        private List<IAffixCommand> affixQueue;
        private List<IVisualFxCommand> visualFxQueue;

        private int numCharacters;
        private UserInputCommandModel nextUserInputCommand;
        private Dictionary<IBattleCharacter, ICharacterCommand> nextCharacterCommand;
        private List<UserActionCommandModel> userActionQueue;

        /// <summary>
        /// Reset creates every collection; when BattleProxy.Instance is null neither the
        /// subscriptions nor Reset happen here, so Reset has to be called before the model is used.
        /// </summary>
        public BattleModel()
        {
            if (BattleProxy.Instance != null)
            {
                BattleProxy.Instance.OnUserActionEnqueuedImmediate += OnUserActionEnqueued;
                BattleProxy.Instance.OnUserInputEnqueuedImmediate  += OnUserInputEnqueued;
                Reset();
            }
        }

        public void Reset()
        {
            RunningEffectCommands = new List<ISimCommand>();
            RunningAffixCommands = new List<ISimCommand>();
            RunningVisualFxCommands = new List<ISimCommand>();

            playerCharacters = new List<IBattleCharacter>();
            nonPlayerCharacters = new List<IBattleCharacter>();
            allCharacters = new List<IBattleCharacter>();
            WaitingNonPlayerCharacters = new List<BattleHeroConfig>();
            charactersById = new Dictionary<int, IBattleCharacter>();
            effectQueue = new List<IEffectCommand>();
            affixQueue = new List<IAffixCommand>();
            visualFxQueue = new List<IVisualFxCommand>();
            nextUserInputCommand = null;
            nextCharacterCommand = new Dictionary<IBattleCharacter, ICharacterCommand>();
            userActionQueue = new List<UserActionCommandModel>();
            _selectedBattleCharacter = null;
            BattleCategoryGroups = new DefaultDictionary<int, List<IBattleCharacter>>();

            // IDs restart from 1 after a reset.
            numCharacters = 0;
            IsAutobattling = false;
            IsPvp = false;
            TimeLimit = 0;
            CurrentBattleStartTime = 0;
            DamageCap = 0;
            MonsterDamage = 0;
        }

        public int ArenaHeight { get; set; }

        public int ArenaWidth { get; set; }

        public int BattleIndex { get; set; }

        public double CurrentBattleStartTime { get; set; }

        public int DamageCap { get; set; }

        public bool IsPvp { get; set; }

        public int TimeLimit { get; set; }

        public long MonsterDamage { get; set; }

        public List<IBattleCharacter> PlayerCharacters {
            get { return playerCharacters; }
        }

        public List<IBattleCharacter> NonPlayerCharacters {
            get { return nonPlayerCharacters; }
        }

        public List<IBattleCharacter> AllCharacters {
            get { return allCharacters; }
        }

        public List<BattleHeroConfig> WaitingNonPlayerCharacters { get; private set; }

        public DefaultDictionary<int, List<IBattleCharacter>> BattleCategoryGroups { get; private set; }

        private IBattleCharacter _selectedBattleCharacter;
        public IBattleCharacter SelectedPlayerCharacter {
            get
            {
                // The cache is rescanned when empty or when the cached character has been
                // deselected; if no player is selected the result is null.
                if (_selectedBattleCharacter == null || !_selectedBattleCharacter.IsSelected)
                {
                    _selectedBattleCharacter = playerCharacters.FirstOrDefault(x => x.IsSelected);
                }
                return _selectedBattleCharacter;
            }
        }

        public List<ISimCommand> RunningEffectCommands { get; private set; }

        public List<ISimCommand> RunningAffixCommands { get; private set; }

        public List<ISimCommand> RunningVisualFxCommands { get; private set; }

        public void AddCharacterToBattle(IBattleCharacter battleCharacter, double now)
        {
            if (BattleController.battleLogger != null)
            {
                BattleController.battleLogger.LogEvent(BattleLoggerEvent.AddCharacterToBattle, "Adding " + battleCharacter);
            }
            // IDs are sequential from 1: the third character added after a reset gets ID 3.
            numCharacters++;
            battleCharacter.BattleCharacterID = numCharacters;
            if (battleCharacter.IsPlayer)
            {
                // Copying before adding leaves anyone enumerating or holding the previous list
                // with an unchanged snapshot, so adding during that enumeration does not
                // invalidate it.
                playerCharacters = new List<IBattleCharacter>(playerCharacters);
                playerCharacters.Add(battleCharacter);
            }
            else
            {
                nonPlayerCharacters = new List<IBattleCharacter>(nonPlayerCharacters);
                nonPlayerCharacters.Add(battleCharacter);
            }
            AddAffixCommands(battleCharacter);
            battleCharacter.SpawnTime = now;
            allCharacters = new List<IBattleCharacter>(allCharacters);
            allCharacters.Add(battleCharacter);
            charactersById[battleCharacter.BattleCharacterID] = battleCharacter;
            // Registering the key is required: the command slot methods use the dictionary
            // indexer, which throws KeyNotFoundException for a character never added here.
            nextCharacterCommand[battleCharacter] = null;

            if (battleCharacter.BattleHeroConfig.BattleCategory != null)
            {
                BattleCategoryGroups[battleCharacter.BattleHeroConfig.BattleCategory.Id].Add(battleCharacter);
            }
        }

        public void AddAffixCommands(IBattleCharacter battleCharacter)
        {
            foreach (var levelAffixTuple in battleCharacter.BattleHeroConfig.GetAllAffixes())
            {
                // Only affixes with subcommands produce a command; the character is both source
                // and target, with a factor of 1.
                if (levelAffixTuple.StaticAffix.HasSubcommands())
                {
                    EnqueueAffixCommand(BattleCommandFactory.CreateAffixCommand(levelAffixTuple, battleCharacter, battleCharacter, this, 1f));
                }
            }
        }

        /// <summary>
        /// The result is lazy but bound to the list current at call time, so a character added
        /// later is not seen by it. Players never target spawning non-players, while non-players
        /// target any living player.
        /// </summary>
        public IEnumerable<IBattleCharacter> Enemies(IBattleCharacter attacker)
        {
            if (attacker.IsPlayer)
            {
                return nonPlayerCharacters.Where(x => !x.IsDead && !x.IsSpawning);
            }
            else
            {
                return playerCharacters.Where(x => !x.IsDead);
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an ID not assigned by AddCharacterToBattle.
        /// </summary>
        public IBattleCharacter CharacterById(int battleCharacterId)
        {
            return charactersById[battleCharacterId];
        }

        public IEnumerable<IBattleCharacter> Allies(IBattleCharacter attacker)
        {
            if (attacker.IsPlayer)
            {
                return playerCharacters.Where(x => !x.IsDead);
            }
            else
            {
                return nonPlayerCharacters.Where(x => !x.IsDead);
            }
        }

        public void EnqueueEffectCommand(IEffectCommand effectCommand)
        {
            effectQueue.Add(effectCommand);
        }

        public void EnqueueVisualFxCommand(IVisualFxCommand visualFxBattleCommand)
        {
            visualFxQueue.Add(visualFxBattleCommand);
        }

        public void EnqueueAffixCommand(IAffixCommand affixCommand)
        {
            affixQueue.Add(affixCommand);
        }

        private void OnUserActionEnqueued(UserActionCommandModel command)
        {
            userActionQueue.Add(command);
        }

        private void OnUserInputEnqueued(UserInputCommandModel command)
        {
            // Only the latest input is kept; a second input before the next dequeue replaces the
            // first.
            nextUserInputCommand = command;
        }

        /// <summary>
        /// Returns the pending input at most once and reports it to BattleProxy with this battle's
        /// index and the given tick; returns null when none is pending.
        /// </summary>
        public UserInputCommandModel DequeueUserInputCommand(int tickCount)
        {
            if (nextUserInputCommand != null)
            {
                UserInputCommandModel cmd = nextUserInputCommand;
                nextUserInputCommand = null;

                BattleProxy.Instance.DequeUserInput(cmd, BattleIndex, tickCount);

                return cmd;
            }
            return null;
        }

        public IEnumerable<UserActionCommandModel> DequeueUserActionCommands(int tickCount)
        {
            List<UserActionCommandModel> queue;
            // BattleProxy is told only when there are actions; an empty list is returned
            // otherwise.
            if (userActionQueue.Count > 0)
            {
                queue = userActionQueue;
                userActionQueue = new List<UserActionCommandModel>();

                BattleProxy.Instance.DequeUserAction(queue, BattleIndex, tickCount);
            }
            else
            {
                queue = new List<UserActionCommandModel>();
            }
            return queue;
        }

        public IEnumerable<ISimCommand> DequeueEffectCommands()
        {
            // The caller gets the detached list and later enqueues go to the new one; the same
            // swap is used for the affix and visual-fx queues below.
            List<IEffectCommand> queue = effectQueue;
            effectQueue = new List<IEffectCommand>();
            return queue.Cast<ISimCommand>();
        }

        public IEnumerable<ISimCommand> DequeueAffixCommands()
        {
            List<IAffixCommand> queue = affixQueue;
            affixQueue = new List<IAffixCommand>();
            return queue.Cast<ISimCommand>();
        }

        public IEnumerable<ISimCommand> DequeueVisualFxCommands()
        {
            List<IVisualFxCommand> queue = visualFxQueue;
            visualFxQueue = new List<IVisualFxCommand>();
            return queue.Cast<ISimCommand>();
        }

        public void EnqueueNextCharacterCommand(IBattleCharacter battleCharacter, ICharacterCommand characterCommand)
        {
            // A new command replaces the pending one when its priority is equal or higher, and the
            // displaced one is stopped; otherwise the new one is stopped. Pending 2, new 2:
            // replaced. Pending 3, new 1: the new command is stopped.
            if (nextCharacterCommand[battleCharacter] != null)
            {
                if (nextCharacterCommand[battleCharacter].CommandPriority <= characterCommand.CommandPriority)
                {
                    nextCharacterCommand[battleCharacter].Stop();
                    nextCharacterCommand[battleCharacter] = characterCommand;
                }
                else
                {
                    characterCommand.Stop();
                }
            }
            else
            {
                nextCharacterCommand[battleCharacter] = characterCommand;
            }
        }

        public ICharacterCommand PeekNextCharacterCommand(IBattleCharacter battleCharacter)
        {
            return nextCharacterCommand[battleCharacter];
        }

        /// <summary>
        /// Returns the pending command, or null, and leaves the slot empty; the key stays
        /// registered.
        /// </summary>
        public ICharacterCommand DequeueNextCharacterCommand(IBattleCharacter character)
        {
            ICharacterCommand res = nextCharacterCommand[character];
            if (res != null)
            {
                nextCharacterCommand[character] = null;
            }
            return res;
        }

        public bool IsVictory
        {
            get
            {
                // True when every non-player is dead, and also when there are none. Configs in
                // WaitingNonPlayerCharacters are not in this list and so are not counted.
                int count = 0;
                foreach (var battleCharacter in NonPlayerCharacters)
                {
                    if (battleCharacter.IsDead)
                    {
                        count++;
                    }
                }

                return count == NonPlayerCharacters.Count;
            }
        }

        public bool IsDefeat
        {
            get
            {
                // True when every player character is dead, and also when the list is empty.
                int count = 0;
                foreach (var battleCharacter in PlayerCharacters)
                {
                    if (battleCharacter.IsDead)
                    {
                        count++;
                    }
                }

                return count == PlayerCharacters.Count;
            }
        }

        public bool IsAutobattling { get; set;}

        /// <summary>
        /// Looks at both running effects and effects still queued, so a summon counts from the
        /// moment it is enqueued.
        /// </summary>
        public bool HasSummonEffect()
        {
            foreach (var command in RunningEffectCommands)
            {
                if (command is SummonEffectCommand)
                {
                    return true;
                }
            }

            foreach (var effectCommand in effectQueue)
            {
                if (effectCommand is SummonEffectCommand)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
