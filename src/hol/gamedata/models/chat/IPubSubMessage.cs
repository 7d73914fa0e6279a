/*
 * Remote model for pub/sub messages; its int TimeCreated hides the DateTime TimeCreated of
 * IRemoteModel, so an implementing class must implement at least one of them explicitly.
 */
using System;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.chat
{
    public interface IPubSubMessage : IRemoteModel
    {
        string Channel { set; }

        int TimeCreated { get; set; }

        int Version { set; }

        DateTime TimeCreatedLocal { get; }
    }
}
