// Stands in for the maker's activation client (TorbeRo.Drive.EngineCommon.Core): every request goes to
// the licence server stand-in, which refuses.
using System;
using System.Collections.Generic;
using TorbeRo.Base.Licensing;

namespace TorbeRo.Drive.EngineCommon.Core
{
    public enum EditionKind
    {
        Standard,
        Professional,
    }

    public static class EditionKindExtensions
    {
        public static string ToEditionName(this EditionKind edition)
        {
            return edition.ToString();
        }
    }

    /// <summary>An edition as a combo box lists it.</summary>
    public class ComboBoxEditionItem
    {
        public ComboBoxEditionItem(EditionKind edition)
        {
            ProductEdition = edition;
        }

        public EditionKind ProductEdition { get; private set; }

        public string DisplayName
        {
            get { return ProductEdition.ToEditionName(); }
        }

        public bool Match(ComboBoxEditionItem item)
        {
            return item != null && item.ProductEdition == ProductEdition;
        }
    }

    /// <summary>The name and e-mail the user last typed into the activation pages.</summary>
    public class ActivationProfile
    {
        public string UserEmail { get; set; }

        public string UserName { get; set; }

        /// <summary>Kept for the rest of the session.</summary>
        public void Save()
        {
        }
    }

    public class LicenseActivation
    {
        private static readonly LicenseActivation s_current = new LicenseActivation();
        private readonly ActivationProfile m_profile = new ActivationProfile();

        public static LicenseActivation Current
        {
            get { return s_current; }
        }

        public string UserName
        {
            get { return m_profile.UserName; }
        }

        /// <summary>Where to turn when the licence server can't be reached.</summary>
        public string OfflineActivationInfo
        {
            get { return "Contact the vendor's support for an offline activation."; }
        }

        public ActivationProfile GetUserSettings()
        {
            return m_profile;
        }

        public IEnumerable<EditionKind> GetAvailableEditions()
        {
            return (EditionKind[])Enum.GetValues(typeof(EditionKind));
        }

        /// <summary>Details of this computer sent with a trial request.</summary>
        public string GetEnvironment()
        {
            return Environment.MachineName + "; " + Environment.OSVersion;
        }

        public bool Register(string userName, string email, string key)
        {
            string error;
            return LicenseServer.Activate(email, key, Environment.MachineName, out error);
        }

        /// <summary>Reads the licence the server granted; there is none to read.</summary>
        public void ReadLicenseInfo()
        {
        }

        public bool GetKey(string userName, string email, out string errorMessage)
        {
            errorMessage = LicenseServer.RefusedMessage;
            return false;
        }

        public bool GetTrialKey(string email, string edition, string partnerId, bool isNew, out string errorMessage, out DateTime? expirationDate)
        {
            return LicenseServer.RequestTrial(email, Environment.MachineName, out errorMessage, out expirationDate);
        }

        public bool GetTrialKey(string email, string partnerId, bool isNew, out string errorMessage, out DateTime? expirationDate)
        {
            return LicenseServer.RequestTrial(email, Environment.MachineName, out errorMessage, out expirationDate);
        }
    }
}
