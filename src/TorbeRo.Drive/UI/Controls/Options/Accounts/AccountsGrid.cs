/*
 * Fills the grid from the configured account collection, one row per account. Each row keeps its
 * account object in a hidden column made by the constructor. The icon, name and storage kind go to
 * whichever columns carry the matching DataPropertyName.
 */
using System.Windows.Forms;
using TorbeRo.Client.Options;
using TorbeRo.Drive.UI.Utils;
using Localization;

namespace TorbeRo.Drive.UI.Controls.Options.Accounts
{
    /// <summary>
    /// The storage accounts the backup service gave: icon, name and storage kind, with each row's
    /// account in the hidden Settings cell.
    /// </summary>
    [System.Reflection.Obfuscation]
    public class AccountsGrid : DataGridView
    {
        public AccountsGrid()
        {
            // The hidden column is typed as Settings and is looked up by this name when each row
            // is filled.
            Columns.Add(new DataGridViewTextBoxColumn { Name = StringTable.Entry3(), Visible = false, ValueType = typeof(Settings) });
        }

        public void ClearAccounts()
        {
            Rows.Clear();
        }

        /// <summary>
        /// Lists the accounts of the settings again.
        /// </summary>
        public void UpdateAccountTypes()
        {
            Rows.Clear();
            foreach (Settings account in AppContext.Config.SettingsCollection)
            {
                int index = Rows.Add();
                DataGridViewRow row = Rows[index];
                StorageResources storage;
                // An unregistered cloud type leaves storage null, so the row gets no icon and the
                // raw CloudType name as its kind.
                CloudStorageHelper.StoragesResources.TryGetValue(account.CloudType, out storage);
                foreach (DataGridViewColumn column in Columns)
                {
                    if (column.DataPropertyName == StringTable.Entry0())
                    {
                        row.Cells[column.Index].Value = storage == null ? null : storage.Image16;
                    }
                    else if (column.DataPropertyName == StringTable.Entry1())
                    {
                        row.Cells[column.Index].Value = account.Name;
                    }
                    else if (column.DataPropertyName == StringTable.Entry2())
                    {
                        row.Cells[column.Index].Value = storage == null ? account.CloudType.ToString() : storage.DisplayName;
                    }
                }
                // Set after the visible cells, so each row can be mapped back to its account.
                row.Cells[StringTable.Entry3()].Value = account;
            }
        }
    }
}
