using System;

namespace TorbeRo.Drive.Product
{
    /// <summary>
    /// Product-specific parameters.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Reads an optional resource and falls back to defaultValue when the name is absent, so
        /// values a product build leaves out still yield a usable result.
        /// </summary>
        private static T GetResourceValue<T>(string resourceName, T defaultValue)
        {
            // This lookup passes no culture, so it resolves against the current UI culture rather
            // than Properties.Resources.Culture. A resource stored under another type makes the
            // cast to T throw InvalidCastException instead of returning the default.
            return Properties.Resources.ResourceManager.GetObject(resourceName) == null
                ? defaultValue
                : (T) Properties.Resources.ResourceManager.GetObject(resourceName);
        }

        /// <summary>
        /// vendor-specific custom code
        /// </summary>
        public static string CustomCode
        {
            get
            {
                // Absent means empty, so callers can test for length without a null check.
                var result = GetResourceValue("CustomCode", string.Empty);
                return result;
            }
        }

        /// <summary>
        /// 	SGOwnerID for deployment packages
        /// </summary>
        public static string SGOwnerID
        {
            get
            {
                // The default is the string form of Guid.Empty, which keeps the result non-null
                // and keeps it in Guid format.
                var result = GetResourceValue("SGOwnerID", Guid.Empty.ToString());
                return result;
            }
        }

        /// <summary>
        /// Product UI display name. Example: Acme Backup
        /// </summary>
        public static string strProductDisplayName
        {
            // This and the string properties below have no default. They return whatever the
            // designer's GetString gives, which is null when the resource is missing.
            get { return Properties.Resources.strProductDisplayName; }
        }

        /// <summary>
        /// Product name which identifies the product settings folder. Example: Acme Backup
        /// </summary>
        public static string ProductSettingsFolder
        {
            get { return Properties.Resources.ProductSettingsFolder; }
        }

        /// <summary>
        /// Product Server UI display name. Example: Acme Backup Ultimate
        /// </summary>
        public static string strProductServerDisplayName
        {
            get { return Properties.Resources.strProductServerDisplayName; }
        }


        /// <summary>
        /// Product Alias. Example: "Acme" or "Acme Backup".
        /// </summary>
        public static string ProductAlias
        {
            get { return Properties.Resources.ProductAlias; }
        }

        /// <summary>
        /// Product Server Alias. Example: "Acme Ultimate" or "Acme Backup Ultimate".
        /// </summary>
        public static string ProductServerAlias
        {
            get { return Properties.Resources.ProductServerAlias; }
        }

        /// <summary>
        /// Web site to visit to get help and advice with the product E.x "http://www.example.com"
        /// </summary>
        public static string WebSite
        {
            get { return Properties.Resources.WebSite; }
        }

        /// <summary>
        /// Link to buy the product. Example: "http://www.example.com/buy-now/"
        /// </summary>
        public static string BuyPage
        {
            get { return Properties.Resources.BuyPage; }
        }

        /// <summary>
        /// Support Email
        /// </summary>
        public static string SupportEmail
        {
            get { return Properties.Resources.SupportEmail; }
        }

        /// <summary>
        /// Publisher UI display name. Example: ACME Software, Inc.
        /// </summary>
        public static string PublisherDisplayName
        {
            get { return Properties.Resources.strPublisherDisplayName; }
        }

        /// <summary>
        /// Publisher name which identifies the publisher settings folder
        /// </summary>
        public static string PublisherSettingsFolder
        {
            get { return Properties.Resources.PublisherSettingsFolder; }
        }

        /// <summary>
        /// Copyright text. Example "Acme Software, Inc. All rights reserved"
        /// </summary>
        public static string CopyrightText
        {
            get { return Properties.Resources.CopyrightText; }
        }

        /// <summary>
        /// Host Service name. Example "Acme Backup Service"
        /// </summary>
        public static string ServiceName
        {
            get { return Properties.Resources.ServiceName; }
        }

        /// <summary>
        /// Host process name. Example: "AcmeBackupService"
        /// </summary>
        public static string HostProcessName
        {
            get { return Properties.Resources.HostProcessName; }
        }

        /// <summary>
        /// Driver product name. Example: "AcmeDrive"
        /// </summary>
        public static string DriverProductName
        {
            get { return Properties.Resources.DriverProductName; }
        }

        /// <summary>
        /// Remoting channel name.
        /// </summary>
        public static string RemotingChannelName
        {
            get { return Properties.Resources.RemotingChannelName; }
        }

        /// <summary>
        /// Log file name.
        /// </summary>
        public static string LogFileName { get { return Properties.Resources.LogFileName; } }

        /// <summary>
        /// Gets the default language.
        /// </summary>
        /// <value>
        /// The default language.
        /// </value>
        public static string DefaultLanguage
        {
            get { return Properties.Resources.DefaultLanguage; }
        }

        /// <summary>
        /// Product ID.
        /// </summary>
        public static string ProductID
        {
            get { return Properties.Resources.ProductID; }
        }

        /// <summary>
        /// Product server ID
        /// </summary>
        public static string ProductServerID
        {
            get { return Properties.Resources.ProductServerID; }
        }

        /// <summary>
        /// Top banner image for dialogs.
        /// </summary>
        public static System.Drawing.Bitmap DialogTopBanner
        {
            get { return Properties.Resources.DialogTopBanner; }
        }

        /// <summary>
        /// Main product icon.
        /// </summary>
        public static System.Drawing.Icon MainIcon
        {
            get { return Properties.Resources.MainIcon; }
        }

        /// <summary>
        /// Indicates whether the license is preinstalled.
        /// </summary>
        public static bool LicensePreInstalled
        {
            // This is a required value. The designer unboxes the stored object straight to bool,
            // so the resource must exist and hold a bool. Routing it through GetResourceValue with
            // a default would make it optional.
            get { return Properties.Resources.LicensePreInstalled; }
        }
    }
}
