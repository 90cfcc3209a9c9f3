using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using TorbeRo.Base;
using TorbeRo.Client.Options;
using TorbeRo.Drive.UI.Utils;

namespace TorbeRo.Drive.UI.Controls
{
    /// <summary>
    /// The storage accounts with their icons. AccountType limits the list to one cloud type (None:
    /// all), InvisibleAccountType hides types; SelectString and CreateNewString, when set, add an
    /// item without an account at the top and at the end.
    /// </summary>
    [Obfuscation]
    public class SelectAccountComboBox : ImageIndexComboBox
    {
        private readonly List<CloudType> m_invisibleAccountType = new List<CloudType>();

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<CloudType> InvisibleAccountType
        {
            get { return m_invisibleAccountType; }
        }

        [DefaultValue(CloudType.None)]
        public CloudType AccountType { get; set; }

        [DefaultValue(null)]
        public string SelectString { get; set; }

        [DefaultValue(null)]
        public string CreateNewString { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Settings SelectedAccount
        {
            get
            {
                var item = SelectedItem as AccountComboBoxItem;
                return item == null ? null : item.AccountSettings;
            }
        }

        /// <summary>
        /// Fills the list from the accounts and selects the first account.
        /// </summary>
        public void Init()
        {
            Init(null);
        }

        /// <summary>
        /// Fills the list from the accounts and selects the given one (the first when it is not
        /// listed).
        /// </summary>
        public void Init(Settings selected)
        {
            BeginUpdate();
            SetImageList(CloudStorageHelper.ImageList16);
            ClearItems();
            if (!string.IsNullOrEmpty(SelectString))
            {
                AddItem(new AccountComboBoxItem(SelectString), -1);
            }
            int selectedIndex = -1;
            foreach (Settings account in AppContext.Cloud.SettingsCollection)
            {
                if (m_invisibleAccountType.Contains(account.CloudType) || (AccountType != CloudType.None && account.CloudType != AccountType))
                {
                    continue;
                }
                if (selectedIndex < 0 || (selected != null && account.ID == selected.ID))
                {
                    selectedIndex = Items.Count;
                }
                AddItem(new AccountComboBoxItem(account), GetImageList().Images.IndexOfKey(account.CloudType.ToString()));
            }
            if (!string.IsNullOrEmpty(CreateNewString))
            {
                AddItem(new AccountComboBoxItem(CreateNewString), -1);
            }
            SelectedIndex = selectedIndex >= 0 ? selectedIndex : (Items.Count > 0 ? 0 : -1);
            EndUpdate();
        }
    }
}
