/*
 * Exposes a lazily created shared instance whose Factory starts as a BattleCharacterFactory;
 * Factory is settable, so another IBattleCharacterFactory can replace it.
 */
namespace mastermind.hol.battlesim.model
{
    public class BattleCharacterProvider
    {
        private static BattleCharacterProvider _instance;

        public BattleCharacterProvider()
        {

        }

        public IBattleCharacterFactory Factory { get; set; }

        public static BattleCharacterProvider Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BattleCharacterProvider{Factory = new BattleCharacterFactory()};
                }
                return _instance;
            }
        }
    }
}
