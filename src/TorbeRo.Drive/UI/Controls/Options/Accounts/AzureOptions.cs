/*
 * Account settings page for Azure storage. It copies an AzureSettings to and from the account,
 * shared-key and SSL controls and an account-type combo. Init loads values while m_skipOnChanged
 * is set, and ApplySettings writes them back. Choosing development storage fills an empty account
 * with preset local-emulator values.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using TorbeRo.Client.Options;
using TorbeRo.Drive.UI.Properties;
using System.Reflection;

namespace TorbeRo.Drive.UI.Controls.Options.Accounts
{
	[Obfuscation]
	public class AzureOptions : BaseAccountOptions
	{
		/// <summary>
		/// Preset values that HandleUserModification writes when development storage is chosen and
		/// the account box is empty.
		/// </summary>
		private const string s_devStorageName = "Development Storage";
		private const string s_devStorageAccount = "devstoreaccount1";
		private const string s_devStorageAccountKey = "Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==";

		#region Properties

		protected string Account
		{
			get { return this.txtAccount.Text.Trim(); }
			set { this.txtAccount.Text = value; }
		}

		protected string SharedKey
		{
			get { return this.txtSharedKey.Text.Trim(); }
			set { this.txtSharedKey.Text = value; }
		}

        /// <summary>
        /// All three trimmed fields must be non-empty. Account type and SSL are not checked.
        /// </summary>
        public override bool IsValid
		{
			get
			{
				if (string.IsNullOrEmpty(this.DisplayName))
					return false;
				if (string.IsNullOrEmpty(this.Account))
					return false;
				if (string.IsNullOrEmpty(this.SharedKey))
					return false;
				return true;
			}
		}
		#endregion

		#region Controls

		private IContainer components;

	    protected TextBox txtSharedKey;
        private Label lblSharedKey;
        protected TextBox txtAccount;
		private Label      lblAccount;
        protected ComboBox cmbAccountType;
        private Label label1;
	    #endregion

		#region Constructors

		/// <summary>
		/// TextChanged on both boxes is also wired to textBox_TextChanged here. The designer
		/// attaches its own handlers too, so each edit reaches both.
		/// </summary>
		public AzureOptions()
		{
			this.InitializeComponent();
			this.m_nameOfExplorerFreeForImport = "TordaFen Explorer for Azure Blob Storage";
			this.m_nameofExplorerProForImport = "TordaFen Explorer for Azure Blob Storage PRO";

            this.txtAccount.TextChanged += this.textBox_TextChanged;
            this.txtSharedKey.TextChanged += this.textBox_TextChanged;
        }

		#endregion

		#region Protect Methods

		/// <summary>
		/// Rebuilds the combo, which leaves its first entry, Default, selected for a new account.
		/// </summary>
		protected override Settings CreateNewSettings()
		{
            this.InitAccountList();
            return new AzureSettings();
		}

		/// <summary>
		/// m_skipOnChanged stays set across every assignment, so the change events those
		/// assignments raise run while it is true.
		/// </summary>
		protected override void Init(Settings settings)
		{
			this.m_skipOnChanged = true;
		    this.InitAccountList();

			var azureSettings = (AzureSettings)settings;
			this.DisplayName = azureSettings.Name;
			this.Account = azureSettings.Account;
			this.SharedKey = azureSettings.SharedKey;
			this.chkUseSSL.Checked = azureSettings.UseSSL;
            // The list is rebuilt by InitAccountList, so the item is found by its enum Value, not
            // by reference. If nothing matches, Find returns null.
            this.cmbAccountType.SelectedItem = ((List<AccountItem>) this.cmbAccountType.DataSource).Find(a => a.Value == azureSettings.AccountType);
			this.m_skipOnChanged = false;
		}

		/// <summary>
		/// Expects an item selected in the combo, since the selection is cast to AccountItem.
		/// </summary>
		protected override void ApplySettings(Settings settings)
		{
			var azureSettings = (AzureSettings)settings;
			azureSettings.Name = this.DisplayName;
			azureSettings.Account = this.Account;
			azureSettings.SharedKey = this.SharedKey;
			azureSettings.UseSSL = this.chkUseSSL.Checked;
            azureSettings.AccountType = ((AccountItem)cmbAccountType.SelectedItem).Value;
		}

		#endregion

		private void txtAccount_TextChanged(object sender, System.EventArgs e)
		{
			this.OnChanged();
		}

		private void txtSharedKey_TextChanged(object sender, System.EventArgs e)
		{
			this.OnChanged();
		}
        
        #region Private Methods

        /// <summary>
        /// Five entries in fixed order, with Default at index 0. Each call assigns a new list as
        /// DataSource and reselects the first entry.
        /// </summary>
        private void InitAccountList()
        {
            var accountList = new List<AccountItem>();

            var item = new AccountItem { Name = Resources.AzureAccountTypeDefault, Value = AzureAccountType.Default };
            accountList.Add(item);

            item = new AccountItem { Name = Resources.AzureAccountTypeAzureInGermany, Value = AzureAccountType.AzureInGermany };
            accountList.Add(item);

            item = new AccountItem { Name = Resources.AzureAccountTypeAzureInChina, Value = AzureAccountType.AzureInChina};
            accountList.Add(item);

            item = new AccountItem { Name = Resources.AzureAccountTypeGovernment, Value = AzureAccountType.AzureUSGov };
            accountList.Add(item);

            item = new AccountItem { Name = Resources.AzureAccountTypeDevelopmentStorage, Value = AzureAccountType.DevelopmentStorage };
            accountList.Add(item);

            cmbAccountType.DataSource = accountList;
            cmbAccountType.SelectedIndex = 0;
        }

		#endregion

		#region Events

		/// <summary>
		/// Runs on every selection change, including those made by InitAccountList and Init.
		/// </summary>
		private void cmbAccountType_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.HandleUserModification();
            this.OnChanged();
		}

		#endregion

		#region Helpers

		/// <summary>
		/// Fills values only when the account box is empty, so typed credentials are kept. The name
		/// is filled only when it is also empty. Setting the text boxes raises their TextChanged
		/// handlers. Choosing another type does not clear these values.
		/// </summary>
		private void HandleUserModification()
		{
			if (((AccountItem)this.cmbAccountType.SelectedItem).Value == AzureAccountType.DevelopmentStorage)
			{
				if (this.txtAccount.Text.Trim() == string.Empty)
				{
					this.txtAccount.Text = s_devStorageAccount;
					this.txtSharedKey.Text = s_devStorageAccountKey;

					if (this.txtName.Text.Trim() == string.Empty)
						this.txtName.Text = s_devStorageName;
				}
			}
		}

		#endregion

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(AzureOptions));
            this.txtSharedKey = new System.Windows.Forms.TextBox();
            this.lblSharedKey = new System.Windows.Forms.Label();
            this.txtAccount = new System.Windows.Forms.TextBox();
            this.lblAccount = new System.Windows.Forms.Label();
            this.cmbAccountType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panelDisplayName.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.panel.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnTest
            // 
            resources.ApplyResources(this.btnTest, "btnTest");
            // 
            // txtName
            // 
            resources.ApplyResources(this.txtName, "txtName");
            // 
            // lblName
            // 
            resources.ApplyResources(this.lblName, "lblName");
            // 
            // lnkProxySettings
            // 
            resources.ApplyResources(this.lnkProxySettings, "lnkProxySettings");
            // 
            // lnkTestCertificate
            // 
            resources.ApplyResources(this.lnkTestCertificate, "lnkTestCertificate");
            // 
            // chkUseSSL
            // 
            resources.ApplyResources(this.chkUseSSL, "chkUseSSL");
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            // 
            // panel
            // 
            this.panel.Controls.Add(this.cmbAccountType);
            this.panel.Controls.Add(this.label1);
            this.panel.Controls.Add(this.txtAccount);
            this.panel.Controls.Add(this.lblSharedKey);
            this.panel.Controls.Add(this.txtSharedKey);
            this.panel.Controls.Add(this.lblAccount);
            resources.ApplyResources(this.panel, "panel");
            this.panel.Controls.SetChildIndex(this.lnkTestCertificate, 0);
            this.panel.Controls.SetChildIndex(this.chkUseSSL, 0);
            this.panel.Controls.SetChildIndex(this.lblAccount, 0);
            this.panel.Controls.SetChildIndex(this.txtSharedKey, 0);
            this.panel.Controls.SetChildIndex(this.lblSharedKey, 0);
            this.panel.Controls.SetChildIndex(this.txtAccount, 0);
            this.panel.Controls.SetChildIndex(this.btnTest, 0);
            this.panel.Controls.SetChildIndex(this.lnkProxySettings, 0);
            this.panel.Controls.SetChildIndex(this.lnkImport, 0);
            this.panel.Controls.SetChildIndex(this.panelDisplayName, 0);
            this.panel.Controls.SetChildIndex(this.label1, 0);
            this.panel.Controls.SetChildIndex(this.cmbAccountType, 0);
            // 
            // topPanel
            // 
            resources.ApplyResources(this.topPanel, "topPanel");
            // 
            // txtSharedKey
            // 
            resources.ApplyResources(this.txtSharedKey, "txtSharedKey");
            this.txtSharedKey.Name = "txtSharedKey";
            this.txtSharedKey.TextChanged += new System.EventHandler(this.txtSharedKey_TextChanged);
            // 
            // lblSharedKey
            // 
            resources.ApplyResources(this.lblSharedKey, "lblSharedKey");
            this.lblSharedKey.Name = "lblSharedKey";
            // 
            // txtAccount
            // 
            resources.ApplyResources(this.txtAccount, "txtAccount");
            this.txtAccount.Name = "txtAccount";
            this.txtAccount.TextChanged += new System.EventHandler(this.txtAccount_TextChanged);
            // 
            // lblAccount
            // 
            resources.ApplyResources(this.lblAccount, "lblAccount");
            this.lblAccount.Name = "lblAccount";
            // 
            // cmbAccountType
            // 
            resources.ApplyResources(this.cmbAccountType, "cmbAccountType");
            this.cmbAccountType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAccountType.FormattingEnabled = true;
            this.cmbAccountType.Name = "cmbAccountType";
            this.cmbAccountType.SelectedIndexChanged += new System.EventHandler(this.cmbAccountType_SelectedIndexChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // AzureOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "AzureOptions";
            this.panelDisplayName.ResumeLayout(false);
            this.panelDisplayName.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion
	}

    /// <summary>
    /// Pairs a localized display name with an AzureAccountType for the account-type combo.
    /// </summary>
    [Obfuscation]
    public class AccountItem
	{
		public string Name { get; set; }
        public AzureAccountType Value { get; set; }

		/// <summary>
		/// The combo shows this text because no DisplayMember is set on it.
		/// </summary>
		public override string ToString()
		{
			return this.Name;
		}
	}
}
