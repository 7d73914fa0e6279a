/*
 * Holds static data for an in-app purchase offer: rewards, display order, store product id and a
 * purchase-count window. GetActiveIaps combines the static active offers with the current player's
 * purchase count to choose which offers apply.
 */
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;
using ProtoBuf;
using System.Collections.Generic;
using System.Linq;

namespace mastermind.hol.gamedata.models.iap
{
    [ProtoContract]
    public class StaticIap : StaticLimitedModel, IStaticIap
    {
        
        [ProtoMember(1)]
        public List<StaticCurrencyRewardsRef> CurrencyRewards { get; set; }

        [ProtoMember(2)]
        public List<StaticCurrencyRewardsRef> DisplayBaseCurrencyReward { get; set; }

        [ProtoMember(3)]
        public int DisplayOrder { get; set; }

        [ProtoMember(4)]
        public string Icon { get; set; }

        [ProtoMember(5)]
        public int LootCategoryGroupId { get; set; }

        [ProtoMember(6)]
        public string ProductId { get; set; }

        [ProtoMember(7)]
        public int MaxNumPurchases { get; set; }

        [ProtoMember(8)]
        public int MinNumPurchases { get; set; }

        /// <summary>
        /// Keeps each active offer whose window holds the player's IapPurchaseCount, with both ends
        /// inclusive. With count 2, an offer with min 0 and max 2 is kept, and one with min 3 is
        /// dropped. With no player loaded, it returns an empty list.
        /// </summary>
        public static List<IStaticIap> GetActiveIaps()
        {
            var player = RemoteDataModel.Instance.Player;

            if (player != null)
            {
                return StaticDataModel.Instance.GetAllActive<IStaticIap>(x => true)
                    .Where(x => (x.MinNumPurchases <= player.IapPurchaseCount) && (x.MaxNumPurchases >= player.IapPurchaseCount))
                    .ToList();
            }
            else
            {
                return new List<IStaticIap>();
            }
        }
    }
}
