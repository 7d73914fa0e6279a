/*
 * Base for remote models: a string Id, an int UniqueId, a client type string and a DateTime
 * creation time, all settable.
 */
using System;

namespace mastermind.hol.gamedata.models.common
{
    public interface IRemoteModel : IHolModel
    {
        string Id { get; set; }
        int UniqueId { get; set; }

        string ClientType { get; set; }

        DateTime TimeCreated { get; set; }
    }
}
