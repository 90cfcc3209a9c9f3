// Stand-in for the maker's licence server client (TorbeRo.Base): the server can't be had, so every request is refused.
using System;

namespace TorbeRo.Base.Licensing
{
    public static class LicenseServer
    {
        public const string RefusedMessage = "The licence server refused the request.";

        /// <summary>The server answers (with a refusal).</summary>
        public static bool IsAvailable()
        {
            return true;
        }

        public static bool Activate(string email, string key, string hardwareId, out string error)
        {
            error = RefusedMessage;
            return false;
        }

        public static bool ActivateOffline(string email, string key, string hardwareId, string activationCode)
        {
            return false;
        }

        public static bool RequestTrial(string email, string hardwareId, out string error, out DateTime? expirationDate)
        {
            error = RefusedMessage;
            expirationDate = null;
            return false;
        }

        public static bool Release(string email, string key, string hardwareId, out string error)
        {
            error = RefusedMessage;
            return false;
        }
    }
}
