/*
 * Lists the accounts in AppContext.UserConfig.SettingsCollection and lets the user add, edit,
 * import or remove them through dialogs. After a dialog ends in OK, the list is rebuilt from the
 * collection and OnChanged marks the page changed. Each row carries its Settings object in Tag,
 * which SelectedAccount reads back. Edit and Remove are enabled only for a selected account whose
 * cloud type has an entry in CloudStorageHelper.StoragesResources. Removing an account also
 * removes the mapped drives that refer to it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.Base;
using TorbeRo.Client.Options;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.UI.Dialogs;
using TorbeRo.Drive.UI.Properties;
using TorbeRo.Drive.UI.Utils;

namespace TorbeRo.Drive.UI.Controls.Options
{
    /// <summary>
    /// The storage accounts page: the account list with Add, Edit, Import and Remove. Edits go
    /// into the facade's accounts; the options window saves them.
    /// </summary>
    [System.Reflection.Obfuscation]
    public class AccountsOptions : BaseOptions
    {
        private readonly ListView lvAccounts;
        private readonly Button btnAdd;
        private readonly Button btnEdit;
        private readonly Button btnImport;
        private readonly Button btnRemove;

        public AccountsOptions()
        {
            pictureBox.Image = Resources.accounts;
            lblDescription.Text = "Storage accounts the mapped drives connect to.";
            // With single selection, SelectedAccount always refers to one row. With HideSelection
            // off, the row stays highlighted while a dialog has focus.
            lvAccounts = new ListView { View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false, Location = new Point(8, 8), Size = new Size(290, 260), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, Name = "lvAccounts" };
            lvAccounts.Columns.Add("Name", 150);
            lvAccounts.Columns.Add("Storage", 130);
            lvAccounts.SmallImageList = CloudStorageHelper.ImageList16;
            lvAccounts.SelectedIndexChanged += (s, e) => UpdateButtons();
            // A double-click runs the same handler as Edit, including its checks.
            lvAccounts.DoubleClick += btnEdit_Click;
            btnAdd = NewButton("Add...", 0, btnAdd_Click);
            btnEdit = NewButton("Edit...", 1, btnEdit_Click);
            btnImport = NewButton("Import...", 2, btnImport_Click);
            btnRemove = NewButton("Remove", 3, btnRemove_Click);
            panel.Controls.Add(lvAccounts);
        }

        /// <summary>
        /// Sets m_init itself instead of calling base.Init. FillAccounts never calls OnChanged, and
        /// the flag is cleared anyway, so loading never counts as an edit.
        /// </summary>
        public override void Init()
        {
            FillAccounts();
            m_isChanged = false;
            m_init = true;
        }

        private Button NewButton(string text, int row, EventHandler click)
        {
            // Buttons stack down the right edge 30 pixels apart, starting at y 8; row 2 (Import)
            // sits at y 68.
            var button = new Button { Text = text, Location = new Point(306, 8 + row * 30), Size = new Size(80, 23), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            button.Click += click;
            panel.Controls.Add(button);
            return button;
        }

        private void FillAccounts()
        {
            // Rebuilding from scratch keeps the list in step with the collection but drops the
            // selection, so the UpdateButtons call at the end disables Edit and Remove again.
            lvAccounts.Items.Clear();
            foreach (Settings account in AppContext.UserConfig.SettingsCollection)
            {
                StorageResources resources;
                // An account whose type has no resources is still listed, with the CloudType enum
                // name as its storage text.
                string storage = CloudStorageHelper.StoragesResources.TryGetValue(account.CloudType, out resources) ? resources.DisplayName : account.CloudType.ToString();
                // The image key is the CloudType name, looked up in
                // CloudStorageHelper.ImageList16. Tag keeps the Settings object for
                // SelectedAccount.
                var item = new ListViewItem(new[] { account.Name, storage }, account.CloudType.ToString()) { Tag = account };
                lvAccounts.Items.Add(item);
            }
            UpdateButtons();
        }

        private Settings SelectedAccount
        {
            // With MultiSelect off, at most one item is selected; null means no selection.
            get { return lvAccounts.SelectedItems.Count == 0 ? null : (Settings)lvAccounts.SelectedItems[0].Tag; }
        }

        private void UpdateButtons()
        {
            // An account whose type has no resources can't be edited or removed from here.
            btnEdit.Enabled = btnRemove.Enabled = SelectedAccount != null && CloudStorageHelper.StoragesResources.ContainsKey(SelectedAccount.CloudType);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            using (var dialog = new AddStorageAccount())
            {
                // The list is rebuilt only on OK; a cancelled dialog leaves the page and its
                // changed flag untouched.
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    FillAccounts();
                    OnChanged();
                }
            }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            Settings account = SelectedAccount;
            // Repeats the button's checks, because a double-click reaches this handler even while
            // Edit is disabled.
            if (account == null || !CloudStorageHelper.StoragesResources.ContainsKey(account.CloudType))
            {
                return;
            }
            using (var dialog = new EditStorageAccount())
            {
                dialog.AccountSettings = account;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Refilled on OK so a renamed account shows its new name.
                    FillAccounts();
                    OnChanged();
                }
            }
        }

        /// <summary>
        /// Imports an S3 account saved by another program, as a new account.
        /// </summary>
        private void btnImport_Click(object sender, EventArgs e)
        {
            using (var dialog = new ImportSettings())
            {
                // Only Amazon-type settings are offered for import here.
                dialog.CloudType = CloudType.Amazon;
                // A null ImportedSettings after OK is treated like a cancel, so nothing is added.
                if (dialog.ShowDialog(this) != DialogResult.OK || dialog.ImportedSettings == null)
                {
                    return;
                }
                AppContext.UserConfig.SettingsCollection.Add(dialog.ImportedSettings);
                FillAccounts();
                OnChanged();
            }
        }

        /// <summary>
        /// Removes the account and, after a warning, the drives mapped to it.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            Settings account = SelectedAccount;
            if (account == null)
            {
                return;
            }
            TorbeRo.Drive.Options.MappedDrives drives = AppContext.MappedDriveSettings;
            // Drives refer to accounts by AccountID, so this finds every drive mapped to this
            // account.
            bool hasDrives = drives.MappedDriveCollection.Exists(d => d.AccountID == account.ID);
            // When drives are mapped, the stronger warning from resources is shown; otherwise the
            // question only names the account.
            string question = hasDrives ? Resources.strRemoveStorageAccountWarning : string.Format("Remove the account '{0}'?", account.Name);
            // Button2 (No) is the default, so pressing Enter does not remove anything.
            if (MessageBox.Show(this, question, Resources.strRemoveStorageAccount, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return;
            }
            // Drives are removed first, so none is left pointing at the ID of a removed account.
            drives.MappedDriveCollection.RemoveAll(d => d.AccountID == account.ID);
            AppContext.UserConfig.SettingsCollection.Remove(account);
            FillAccounts();
            OnChanged();
        }
    }
}
