// Stand-in for the maker's usage trackers (TorbeRo.Base): they only hold the product identity; nothing is sent.
using System;

namespace TorbeRo.Base
{
    public static partial class ProductTracker
    {
        public static string ProductName { get; set; }
        public static Version Version { get; set; }

        public static void SendRequest(string productName)
        {
            ProductName = productName;
        }

        public static void SendProductVersion(Version version)
        {
            Version = version;
        }
    }

    public static partial class AnalyticsTracker
    {
        public static string ProductName { get; set; }
        public static Version Version { get; set; }

        public static void SendRequest(string productName)
        {
            ProductName = productName;
        }

        public static void SendProductVersion(Version version)
        {
            Version = version;
        }
    }
}
