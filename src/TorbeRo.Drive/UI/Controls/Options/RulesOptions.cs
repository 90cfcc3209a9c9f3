/*
 * Shows the upload rules of one chosen account in a checkable list, lets the user add, edit and
 * remove them, and shows the selected rule in a single embedded editor. Init fills the account
 * combo, and the combo's selection handler refills the list from AppContext.CommonRules for that
 * account. Two flags gate the list's check events: m_fillRules during a refill, and m_loaded until
 * Init finishes. Changes mark the page through OnChanged, and Apply saves the whole shared rule
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

using TorbeRo.Base;
using TorbeRo.Client.Options;
using TorbeRo.Client.Options.UploadRules;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.UI.UploadRules;
using TorbeRo.Drive.UI.Properties;

// ReSharper disable once CheckNamespace
namespace TorbeRo.Drive.UI.Controls.Options
{
    [Obfuscation]
    public class RulesOptions : BaseOptions
    {
        #region Private fields
        /// <summary>
        /// Last list width the rule column was sized for. It starts at 0, so the first ListAutoSize
        /// call sizes the column for any nonzero width.
        /// </summary>
        private int savedWidth;
        /// <summary>
        /// True only while FillRules is adding items, so check events raised by the refill are
        /// ignored.
        /// </summary>
        private bool m_fillRules;
        /// <summary>
        /// Set once by Init and never cleared. After that, ticking a row writes into its rule.
        /// </summary>
        private bool m_loaded;
        /// <summary>
        /// Cache behind SelectedSettings. It is reset to null on every account selection change.
        /// </summary>
        private Settings m_selectedSettings;

        /// <summary>
        /// Editor shown last. UpdateRuleItem hides it before deciding what to show again.
        /// </summary>
        private Controls.RuleItem.BaseRuleItem m_current;

        private System.ComponentModel.IContainer components;
        private Label lblRuleDescription;
        private ListView lvRules;
        private ColumnHeader clmnFirst;
        private ColumnHeader clmnRule;
        private ColumnHeader clmnAccount;
        private Label lblAccount;
        private Button btnRemove;
        private Button btnEdit;
        private Button btnAdd;
        private SelectAccountComboBox cmbAccounts;
        private Panel panelRules;
        private TorbeRo.Drive.UI.UploadRules.RuleItem.SetHttpHeader setHttpHeader;
        #endregion

        #region Constructor
        public RulesOptions()
        {
            // The page's own height, set before its controls anchor to the bottom: the base's is
            // too short for the rule description and panel.
            Size = new System.Drawing.Size(400, 452);
            InitializeComponent();

            // The first column sits above the row checkboxes, so its header text is left empty.
            clmnFirst.Text = "";

            if (!AppHelpers.IsDesignMode)
            {
                // Sizes the rule column once before any Resize event reaches lvRules_Resize.
                ListAutoSize();
                // These two cloud types go into the combo's InvisibleAccountType list before Init
                // fills the combo.
                cmbAccounts.InvisibleAccountType.AddRange(new List<CloudType>() { CloudType.GoogleDefault,
                                                                                  CloudType.CbfsGoogleDrive });
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// The account type is reset before the combo is refilled. The selection handler is then
        /// called by hand so the rule list and the Add button follow the new selection even when
        /// the index did not change.
        /// </summary>
        private void FillAccounts(Settings account = null)
        {
            cmbAccounts.AccountType = CloudType.None;
            if (account == null)
            {
                cmbAccounts.Init();  
            }
            else
            {
                cmbAccounts.Init(account);
            }
           
            cmbAccounts_SelectedIndexChanged(this, EventArgs.Empty);
        }

        private void FillRules()
        {
            // With nothing selected, the shared rules are passed with null settings, and FillRules
            // then adds no items.
            if (cmbAccounts.SelectedItem == null)
            {
                FillRules(AppContext.CommonRules.Rules, null);
                return;
            }
            // GetRules narrows the shared collection to the selected account. The same settings
            // are passed on for each row's text.
            FillRules(AppContext.CommonRules.GetRules(((AccountComboBoxItem)cmbAccounts.SelectedItem).AccountSettings), ((AccountComboBoxItem)cmbAccounts.SelectedItem).AccountSettings);
        }

        /// <summary>
        /// The flag stops lvRules_ItemChecked from toggling rules while the items are being added
        /// with their stored Checked state. When settings is null the list is left empty.
        /// </summary>
        void FillRules(IEnumerable<BaseRules> rules, Settings settings)
        {
            m_fillRules = true;
            lvRules.Items.Clear();
            lvRules.BeginUpdate();
            if (settings != null)
            {
                foreach (var rule in rules)
                {
                    lvRules.Items.Add(GetItem(rule, settings));
                }
            }
            lvRules.EndUpdate();
            m_fillRules = false;
            // The refilled list has no selected row, so this hides the editor and disables Edit
            // and Remove.
            UpdateRuleItem();
        }

        private static System.Windows.Forms.ListViewItem GetItem(BaseRules baseRule, Settings settings)
        {
            // settings must not be null here, because its CloudType is read to build the rule
            // text.
            var desc = AppHelpers.GetUploadRuleText(baseRule, settings.CloudType);
            // This line runs after settings.CloudType has already been read above, so settings is
            // not null by this point and the account name comes from settings.
            var account = settings == null ? GetAccountName(baseRule.AccountID) : settings.Name;
            System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(new[] { string.Empty, desc, account });
            // The Tag holds the rule object itself, which is how every handler maps a row back to
            // its rule.
            item.Tag = baseRule;
            item.Checked = baseRule.Enabled;
            return item;
        }

        private static string GetAccountName(string id)
        {
            // An id that AppContext.Cloud does not know gives an empty account name.
            Settings settings = AppContext.Cloud.GetById(id);
            if (settings != null)
            {
                return settings.Name;
            }
            return string.Empty;
        }

        private void ListAutoSize()
        {
            if (savedWidth != lvRules.Width)
            {
                savedWidth = lvRules.Width;
                // The extra 10 pixels are left as slack for the border, so the rule column fills
                // the rest of the width. For example, a width of 273 minus 30 minus 10 gives 233.
                // The saved width skips the work when only the height changed.
                clmnRule.Width = lvRules.Width - clmnFirst.Width - 10;
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// The selection is cached until cmbAccounts_SelectedIndexChanged clears the cache.
        /// </summary>
        private Settings SelectedSettings
        {
            get
            {
                // A null result is not cached, so while nothing is selected the lookup runs again
                // on the next access.
                if (m_selectedSettings == null && cmbAccounts.SelectedItem != null)
                {
                    m_selectedSettings = ((AccountComboBoxItem) cmbAccounts.SelectedItem).AccountSettings;
                }
                return m_selectedSettings;
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Only one rule editor exists, so every selected rule is shown in setHttpHeader. The row
        /// text is then rewritten from the editor's own rendering.
        /// </summary>
        private void UpdateRuleItem()
        {
            if (m_current != null)
            {
                m_current.Visible = false;
            }
            // Both buttons are disabled first, so they stay off when no row is selected.
            btnRemove.Enabled=btnEdit.Enabled = false;

            if (lvRules.SelectedItems.Count == 0)
            {
                return;
            }

            // If the Tag is not a BaseRules, rule is null and the editor is given a null rule.
            BaseRules rule = lvRules.SelectedItems[0].Tag as BaseRules;
            Controls.RuleItem.BaseRuleItem item;

            item = setHttpHeader;
            item.AccountSettings = SelectedSettings;
            item.Rule = rule;

            item.Visible = true;
            item.BringToFront();
            m_current = item;
            // Visible reads false while a parent is hidden, so the buttons follow the editor's
            // real visibility rather than the true just assigned.
            btnRemove.Enabled = btnEdit.Enabled = item.Visible;
            // The row's Rule cell is rewritten from the editor's ToString, so the list matches
            // what the editor shows.
            lvRules.SelectedItems[0].SubItems[1].Text = setHttpHeader.ToString();
        }

        /// <summary>
        /// Creates the controls, lays them out and wires every handler. Data arrives only later,
        /// through Init.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            lblRuleDescription = new Label();
            lvRules = new ListView();
            clmnFirst = new ColumnHeader();
            clmnRule = new ColumnHeader();
            clmnAccount = new ColumnHeader();
            lblAccount = new Label();
            btnRemove = new Button();
            btnEdit = new Button();
            btnAdd = new Button();
            cmbAccounts = new SelectAccountComboBox();
            panelRules = new Panel();
            setHttpHeader = new TorbeRo.Drive.UI.UploadRules.RuleItem.SetHttpHeader();
            ((System.ComponentModel.ISupportInitialize)pictureBox).BeginInit();
            panel.SuspendLayout();
            topPanel.SuspendLayout();
            panelRules.SuspendLayout();
            SuspendLayout();
            // 
            // lblDescription
            // 
            lblDescription.Text = "Upload rules options";
            // 
            // panel
            // 
            panel.Controls.Add(panelRules);
            panel.Controls.Add(cmbAccounts);
            panel.Controls.Add(btnRemove);
            panel.Controls.Add(btnEdit);
            panel.Controls.Add(btnAdd);
            panel.Controls.Add(lblRuleDescription);
            panel.Controls.Add(lvRules);
            panel.Controls.Add(lblAccount);
            // 
            // lblRuleDescription
            // 
            lblRuleDescription.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblRuleDescription.AutoSize = true;
            lblRuleDescription.ImeMode = ImeMode.NoControl;
            lblRuleDescription.Location = new System.Drawing.Point(0, 335);
            lblRuleDescription.Name = "lblRuleDescription";
            lblRuleDescription.Size = new System.Drawing.Size(215, 13);
            lblRuleDescription.TabIndex = 13;
            lblRuleDescription.Text = "Rule description (click the link to edit value):";
            // 
            // lvRules
            // 
            lvRules.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvRules.CheckBoxes = true;
            lvRules.Columns.AddRange(new ColumnHeader[] { clmnFirst, clmnRule });
            lvRules.FullRowSelect = true;
            lvRules.HideSelection = false;
            lvRules.Location = new System.Drawing.Point(0, 40);
            lvRules.MultiSelect = false;
            lvRules.Name = "lvRules";
            lvRules.Size = new System.Drawing.Size(273, 289);
            lvRules.TabIndex = 12;
            lvRules.UseCompatibleStateImageBehavior = false;
            lvRules.View = View.Details;
            lvRules.ItemChecked += new ItemCheckedEventHandler(lvRules_ItemChecked);
            lvRules.SelectedIndexChanged += new EventHandler(lvRules_SelectedIndexChanged);
            lvRules.Resize += new EventHandler(lvRules_Resize);
            // 
            // clmnFirst
            // 
            clmnFirst.Width = 30;
            // 
            // clmnRule
            // 
            clmnRule.Text = "Rule";
            clmnRule.Width = 310;
            // 
            // clmnAccount
            // 
            clmnAccount.Text = "Account";
            clmnAccount.Width = 100;
            // 
            // lblAccount
            // 
            lblAccount.AutoSize = true;
            lblAccount.ImeMode = ImeMode.NoControl;
            lblAccount.Location = new System.Drawing.Point(0, 14);
            lblAccount.Name = "lblAccount";
            lblAccount.Size = new System.Drawing.Size(50, 13);
            lblAccount.TabIndex = 11;
            lblAccount.Text = "A&ccount:";
            // 
            // btnRemove
            // 
            btnRemove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnRemove.Enabled = false;
            btnRemove.ImeMode = ImeMode.NoControl;
            btnRemove.Location = new System.Drawing.Point(274, 98);
            btnRemove.Name = "btnRemove";
            btnRemove.Size = new System.Drawing.Size(75, 23);
            btnRemove.TabIndex = 16;
            btnRemove.Text = "&Remove";
            btnRemove.UseVisualStyleBackColor = true;
            btnRemove.Click += new EventHandler(btnRemove_Click);
            // 
            // btnEdit
            // 
            btnEdit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnEdit.Enabled = false;
            btnEdit.ImeMode = ImeMode.NoControl;
            btnEdit.Location = new System.Drawing.Point(274, 69);
            btnEdit.Name = "btnEdit";
            btnEdit.Size = new System.Drawing.Size(75, 23);
            btnEdit.TabIndex = 15;
            btnEdit.Text = "&Edit";
            btnEdit.UseVisualStyleBackColor = true;
            btnEdit.Click += new EventHandler(btnEdit_Click);
            // 
            // btnAdd
            // 
            btnAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnAdd.Enabled = false;
            btnAdd.ImeMode = ImeMode.NoControl;
            btnAdd.Location = new System.Drawing.Point(274, 40);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new System.Drawing.Size(75, 23);
            btnAdd.TabIndex = 14;
            btnAdd.Text = "&Add";
            btnAdd.UseVisualStyleBackColor = true;
            btnAdd.Click += new EventHandler(btnAdd_Click);
            // 
            // cmbAccounts
            // 
            cmbAccounts.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cmbAccounts.CreateNewString = null;
            cmbAccounts.DrawMode = DrawMode.OwnerDrawFixed;
            cmbAccounts.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbAccounts.Location = new System.Drawing.Point(57, 10);
            cmbAccounts.Name = "cmbAccounts";
            cmbAccounts.SelectString = null;
            cmbAccounts.Size = new System.Drawing.Size(292, 21);
            cmbAccounts.TabIndex = 17;
            cmbAccounts.SelectedIndexChanged += new EventHandler(cmbAccounts_SelectedIndexChanged);
            // 
            // panelRules
            // 
            panelRules.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panelRules.AutoScroll = true;
            panelRules.BackColor = System.Drawing.Color.White;
            panelRules.BorderStyle = BorderStyle.Fixed3D;
            panelRules.Controls.Add(setHttpHeader);
            panelRules.Location = new System.Drawing.Point(0, 352);
            panelRules.Name = "panelRules";
            panelRules.Size = new System.Drawing.Size(349, 52);
            panelRules.TabIndex = 21;
            // 
            // setHttpHeader
            // 
            setHttpHeader.AccountSettings = null;
            setHttpHeader.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            setHttpHeader.BackColor = System.Drawing.Color.Transparent;
            setHttpHeader.Dock = DockStyle.Fill;
            setHttpHeader.Location = new System.Drawing.Point(0, 0);
            setHttpHeader.Name = "setHttpHeader";
            setHttpHeader.Rule = null;
            setHttpHeader.Size = new System.Drawing.Size(345, 48);
            setHttpHeader.TabIndex = 21;
            setHttpHeader.Visible = false;
            setHttpHeader.RuleChanged += new EventHandler<EventArgs>(setHttpHeader_RuleChanged);
            // 
            // RulesOptions
            // 
            Name = "RulesOptions";
            ((System.ComponentModel.ISupportInitialize)pictureBox).EndInit();
            panel.ResumeLayout(false);
            panel.PerformLayout();
            topPanel.ResumeLayout(false);
            topPanel.PerformLayout();
            panelRules.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

        #region Event handlers
        void cmbAccounts_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The cache is cleared first so that FillRules and the Add button use the new account.
            m_selectedSettings = null;
            FillRules();
            // Add needs an account, because a new rule is built against SelectedSettings.
            btnAdd.Enabled = cmbAccounts.SelectedItem != null;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            using (RuleDialog dlg = new RuleDialog())
            {
                // The dialog gets a cloud instance created from the current account's settings.
                dlg.SelectedAccount = CloudInstanceFactory.Create(SelectedSettings);
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // The new row is not selected, so the editor below the list keeps its current
                // rule.
                lvRules.Items.Add(GetItem(dlg.Rule, SelectedSettings));
                // The list item and the shared rule collection are both updated here. They must
                // stay in step, because Remove deletes from both.
                AppContext.CommonRules.Rules.Add(dlg.Rule);
            }
            // A cancelled dialog returns earlier, so only an accepted rule marks the page changed.
            OnChanged();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (lvRules.SelectedItems.Count == 0)
            {
                return;
            }
            BaseRules rule = lvRules.SelectedItems[0].Tag as BaseRules;
            if (rule == null)
            {
                return;
            }
            using (RuleDialog dlg = new RuleDialog())
            {
                dlg.SelectedAccount = CloudInstanceFactory.Create(SelectedSettings);
                // The dialog opens on the existing rule. After OK, dlg.Rule is what the row keeps.
                dlg.Rule = rule;
                if (dlg.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                // Only the item's Tag is replaced. The shared rule collection still holds the
                // instance that was there before.
                lvRules.SelectedItems[0].Tag = dlg.Rule;
            }
            // Refreshes the editor and the row text from the rule now in the Tag.
            UpdateRuleItem();
            OnChanged();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (lvRules.SelectedItems.Count == 0)
            {
                return;
            }
            // The second button, No, is the default, so pressing Enter does not delete.
            if (MessageBox.Show(this, Resources.strDeleteRules, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) != DialogResult.Yes)
            {
                return;
            }
            BaseRules rule = lvRules.SelectedItems[0].Tag as BaseRules;
            if (rule == null)
            {
                return;
            }
            // Removing the selected row leaves nothing selected, so the UpdateRuleItem call below
            // hides the editor.
            lvRules.Items.Remove(lvRules.SelectedItems[0]);
            AppContext.CommonRules.Rules.Remove(rule);
            UpdateRuleItem();
            OnChanged();
        }

        private void lvRules_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateRuleItem();
        }

        private void lvRules_Resize(object sender, EventArgs e)
        {
            ListAutoSize();
        }

        /// <summary>
        /// Ticks write straight into the shared rule object, so Apply saves them with no further
        /// copying.
        /// </summary>
        private void lvRules_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // The rule's flag is copied from e.Item.Checked, so an item added checked keeps its
            // rule enabled.
            if(m_fillRules || !m_loaded) return;
            
            BaseRules rule = e.Item.Tag as BaseRules;
            if (rule != null)
            {
                rule.Enabled = e.Item.Checked;
                OnChanged();
            }
        }
        #endregion

        #region IOptions implementation
        /// <summary>
        /// Accounts are filled while m_loaded is still false, so check events raised while the list
        /// is first filled are ignored.
        /// </summary>
        public override void Init()
        {
            m_skipOnChanged = true;
            FillAccounts();
            // Set only after FillAccounts returns, so the check events from the first fill are
            // dropped.
            m_loaded = true;
            m_skipOnChanged = false;
            IsInit = true;
        }

        public override bool Apply()
        {
            // Saves the whole shared collection, which already holds the added, removed and
            // re-ticked rules.
            AppContext.SaveRules();
            m_isChanged = false;
            return true;
        }

        public override void Refresh()
        {
            base.Refresh();
            // Every Refresh marks the page changed after the base refresh.
            OnChanged();
        }

        /// <summary>
        /// Changes to the rules take effect only after a service restart.
        /// </summary>
        public override bool IsRestartService
        {
            get { return true; }
        }
        #endregion

        /// <summary>
        /// Raised when the user changes the value in the embedded editor. The selected row's text
        /// is rewritten to match.
        /// </summary>
        private void setHttpHeader_RuleChanged(object sender, EventArgs e)
        {
            if (lvRules.SelectedItems.Count == 0)
            {
                return;
            }
            lvRules.SelectedItems[0].SubItems[1].Text = setHttpHeader.ToString();
            OnChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
