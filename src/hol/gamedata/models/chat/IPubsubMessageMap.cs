/*
 * Gives the .NET Type a message maps to, plus a UseContractResolver flag.
 */
using System;

namespace mastermind.hol.gamedata.models.chat
{
    public interface IPubsubMessageMap
    {
        bool UseContractResolver { get; }
        Type Type { get; }
    }
}
