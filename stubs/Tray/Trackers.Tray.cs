// Stand-in for the maker's usage trackers (TorbeRo.Base): the member forms the tray program calls; nothing is sent.
using System;

namespace TorbeRo.Base
{
    public static partial class ProductTracker
    {
        public static void SetName(string name)
        {
            ProductName = name;
        }

        public static string GetName()
        {
            return ProductName;
        }

        public static void SetVersion(Version version)
        {
            Version = version;
        }

        public static Version GetVersion()
        {
            return Version;
        }
    }

    public static partial class AnalyticsTracker
    {
        public static void SetProductName(string name)
        {
            ProductName = name;
        }

        public static void SetProductVersion(Version version)
        {
            Version = version;
        }
    }
}
