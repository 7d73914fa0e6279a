/*
 * Result of a remote command: the returned models, a success flag, an error message and whether
 * the request should be retried.
 */
using mastermind.hol.gamedata.models.common;
using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.net
{
    public class CommandResponse : RemoteModel
    {
        public List<IRemoteModel> ResultObjects { get; set; }
        public bool Success { get; set; }
        public string Error { get; set; }
        public bool RetryRequest { get; set; }
    }
}
