/*
 * Builds the provider's type tables from JSON: LoadString deserializes the text into a
 * HolDataModel and hands it to the base LoadModel, which indexes every mapped list and returns
 * this provider.
 */
using System.Linq.Expressions;
using mastermind.hol.gamedata.models;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.util
{
    /// <summary>
    /// Returns static IStaticModel instances from a JSON string.
    /// <seealso cref="mastermind.hol.gamedata.models.HolDataModel"/>
    /// <seealso cref="mastermind.hol.gamedata.models.common.IStaticModel"/>
    /// </summary>
    public class HolJsonDataProvider : HolDataProvider
    {
        public HolJsonDataProvider()
            : base()
        {
        }

        public IStaticDataProvider LoadString(string input)
        {
            // Null JSON values are skipped, so members keep their initial values, and the
            // project's HolContractResolver supplies the serialization contract.
            HolDataModel holDataModel = JsonConvert.DeserializeObject<HolDataModel>(input,
                new Newtonsoft.Json.JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    ContractResolver = new core.util.HolContractResolver()
                });
            return LoadModel(holDataModel);
        }
    }
}
