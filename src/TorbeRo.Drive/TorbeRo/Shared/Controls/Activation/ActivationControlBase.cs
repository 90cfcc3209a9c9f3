/*
 * Base user control for the activation pages. It lays out an e-mail row docked at the top and a
 * links panel docked at the bottom, and gives subclasses the current licence client, a logger and
 * helpers for checking the address and showing messages. Edits in the e-mail box, and in any
 * subclass text box wired to textBox_TextChanged, go through OnChanged to the Changed event, which
 * m_skipOnChanged silences. Subclasses override DoOperation and the button and dialog names.
 * Around their work, OnOperationStarted and OnOperationStopped set and restore the wait cursor,
 * and OnOperationCompleted only raises its event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using TorbeRo.Base;
using TorbeRo.Drive.EngineCommon.Core;

namespace TorbeRo.Shared.Controls.Activation
{
	/// <summary>
	/// Base of the activation pages (register, request trial): the e-mail row, the links panel,
	/// the page's operation and the events its host dialog follows.
	/// </summary>
	[System.Reflection.Obfuscation]
	public class ActivationControlBase : UserControl
	{
		protected readonly ResourceManager m_resourceManager = new ResourceManager("Cloud.Drive.UI.Properties.Resources", typeof(ActivationControlBase).Assembly);
		/// <summary>
		/// While true, OnChanged raises nothing, so text set from code can be kept from reaching
		/// the host as a user change.
		/// </summary>
		protected bool m_skipOnChanged;
		protected Panel panelEmail;
		protected Panel panelLinks;
		protected Label lblEmail;
		protected TextBox txtEmail;
		private LinkLabel lnkReportIssue;
		private List<string> m_availableEditions;

		public event EventHandler Changed;
		public event EventHandler OperationStarted;
		public event EventHandler OperationStopped;
		public event EventHandler OperationCompleted;

		public ActivationControlBase()
		{
			Size = new Size(400, 300);
			lblEmail = new Label { Text = "E-mail:", Location = new Point(3, 6), AutoSize = true, Name = "lblEmail" };
			txtEmail = new TextBox { Location = new Point(80, 3), Size = new Size(250, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right, Name = "txtEmail" };
			panelEmail = new Panel { Dock = DockStyle.Top, Size = new Size(400, 28), Name = "panelEmail" };
			panelEmail.Controls.Add(lblEmail);
			panelEmail.Controls.Add(txtEmail);
			panelLinks = new Panel { Dock = DockStyle.Bottom, Size = new Size(400, 24), Name = "panelLinks" };
			lnkReportIssue = new LinkLabel { Text = "Report an issue", AutoSize = true, Location = new Point(3, 5), Name = "lnkReportIssue" };
			// Opens a new mail addressed to the product's support address.
			lnkReportIssue.LinkClicked += (s, e) => AppHelpers.OpenUrlAsync("mailto:" + TorbeRo.Drive.Product.Resources.SupportEmail);
			panelLinks.Controls.Add(lnkReportIssue);
			Controls.Add(panelEmail);
			Controls.Add(panelLinks);
			txtEmail.TextChanged += (s, e) => OnChanged();
			Logger = TordaFenLogger.GetLogger("Activation");
			LicenseActivation = LicenseActivation.Current;
		}

		protected TordaFenLogger Logger { get; private set; }

		/// <summary>
		/// The licence server client of the running product.
		/// </summary>
		protected LicenseActivation LicenseActivation { get; private set; }

		public string Email
		{
			// Trimmed, so leading or trailing spaces do not fail the address check; the setter
			// stores the value as given, untrimmed.
			get { return txtEmail.Text.Trim(); }
			set { txtEmail.Text = value; }
		}

		/// <summary>
		/// Reading this has side effects: each time the address fails, IsEmailOK shows a message
		/// box and moves focus to the e-mail box.
		/// </summary>
		public virtual bool IsValid
		{
			get { return IsEmailOK(); }
		}

		public virtual EditionKind ProductEdition { get; set; }

		public virtual List<string> AvailableEditions
		{
			get { return m_availableEditions; }
			set { m_availableEditions = value; }
		}

		public virtual string GetButtonName()
		{
			return "OK";
		}

		public virtual string GetDialogName()
		{
			return string.Empty;
		}

		public virtual void DoOperation()
		{
		}

		/// <summary>
		/// True for a plausible e-mail address; otherwise tells the user and focuses the box.
		/// </summary>
		protected bool IsEmailOK()
		{
			if (LicenseInfo.IsEmailAddress(Email))
			{
				return true;
			}
			// The caption is the hosting form's title, or the control's own Text when it is not
			// placed on a form.
			MessageBox.Show(this, "Enter a valid e-mail address.", FindForm() != null ? FindForm().Text : Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			txtEmail.Focus();
			return false;
		}

		/// <summary>
		/// Offline activation needs the licence server's reply file; tells the user where to ask.
		/// </summary>
		protected void ShowOfflineActivationDialog(string key, EditionKind edition)
		{
			MessageBox.Show(this, LicenseActivation.OfflineActivationInfo, FindForm() != null ? FindForm().Text : Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		/// <summary>
		/// Whether the links panel offers to report an issue to support.
		/// </summary>
		public bool ShowReportIssue
		{
			get { return lnkReportIssue.Visible; }
			set { lnkReportIssue.Visible = value; }
		}

		/// <summary>
		/// Subclass text boxes can hook this, so their edits raise Changed the same way the e-mail
		/// box does.
		/// </summary>
		protected void textBox_TextChanged(object sender, EventArgs e)
		{
			OnChanged();
		}

		protected virtual void OnChanged()
		{
			if (!m_skipOnChanged && Changed != null)
			{
				Changed(this, EventArgs.Empty);
			}
		}

		protected void OnOperationStarted()
		{
			Cursor = Cursors.WaitCursor;
			if (OperationStarted != null)
			{
				OperationStarted(this, EventArgs.Empty);
			}
		}

		protected void OnOperationStopped()
		{
			Cursor = Cursors.Default;
			if (OperationStopped != null)
			{
				OperationStopped(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Unlike OnOperationStopped, this leaves the cursor as it is.
		/// </summary>
		protected void OnOperationCompleted()
		{
			if (OperationCompleted != null)
			{
				OperationCompleted(this, EventArgs.Empty);
			}
		}
	}
}
