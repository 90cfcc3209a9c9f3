// Stand-in for the vendor's version service client (TorbeRo.Drive.UI.WebServices): the service can't be had, so every query is refused.
using System;

namespace TorbeRo.Drive.UI.WebServices
{
    /// <summary>
    /// What the vendor's version service tells about the latest release.
    /// </summary>
    public class PInfo
    {
        public string Version { get; set; }

        public bool ForceCheckForUpdate { get; set; }

        public string Descriptions { get; set; }
    }

    /// <summary>
    /// Client of the vendor's version service. The service can't be reached from here, so every
    /// query reports that the check could not be made.
    /// </summary>
    public class ProductInformation
    {
        public PInfo GetProductInformation2(string productName, string releaseToken, string version, string userEmail, string userName, string partnerId, string customCode)
        {
            throw new InvalidOperationException("Cannot check for updates: the update service is not available.");
        }
    }
}
