/*
 * Wraps either an account's Settings or a bare display name as a combo box entry; ToString
 * supplies the shown text, and AccountID yields the settings' ID or an empty string when no
 * settings were given.
 */
using System.Reflection;
using TorbeRo.Client.Options;

namespace TorbeRo.Drive.UI.Controls
{
    [Obfuscation]
    public class AccountComboBoxItem
    {
        private readonly Settings m_accountSettings;
        private string m_displayName;

        public override string ToString()
        {
            return m_displayName;
        }

        public string AccountID
        {
            get
            {
                if (m_accountSettings != null)
                {
                    return m_accountSettings.ID;
                }
                return string.Empty;
            }
        }

        public Settings AccountSettings
        {
            get { return m_accountSettings; }
        }

        public AccountComboBoxItem(Settings accountSettings)
        {
            m_accountSettings = accountSettings;
            // The name is read once here, so a later change to the settings' Name doesn't alter
            // the shown text.
            m_displayName = accountSettings.Name;
        }

        /// <summary>
        /// Leaves the settings field null, so AccountSettings returns null for this item.
        /// </summary>
        public AccountComboBoxItem(string displayName)
        {
            m_displayName = displayName;
        }
    }
}
