/*
 * Shows one upload rule as a sentence of labels and links, and lets the user edit the rule's file
 * filter and bucket filter through dialogs. Setting Rule refreshes both link texts without raising
 * RuleChanged. Edits made through the links write into the same rule object and then raise
 * RuleChanged. AccountSettings must be assigned before Rule, because the bucket text reads its
 * CloudType.
 */
using System;
using System.Windows.Forms;
using TorbeRo.Client.Options;
using TorbeRo.Client.Options.UploadRules;
using TorbeRo.Drive.UI.Dialogs;
using TorbeRo.Drive.UI.UploadRules;

namespace TorbeRo.Drive.UI.Controls.RuleItem
{
	[System.Reflection.Obfuscation]
	public partial class BaseRuleItem : UserControl
	{
		public event EventHandler<EventArgs> RuleChanged;

		protected virtual void OnRuleChanged()
		{
			var h = RuleChanged;
			if (h != null) h(this, EventArgs.Empty);
		}


		/// <summary>
		/// True while UpdateItem refreshes the links, so loading a rule from outside does not count
		/// as a change.
		/// </summary>
		protected bool m_notEventChanged;
		protected BaseRules m_rule;

		public BaseRules Rule
		{
			get
			{
				return m_rule;
			}
			set
			{
				m_rule = value;
				UpdateItem();
			}
		}

		public Settings AccountSettings { get; set; }


		public event EventHandler Selected;

		public BaseRuleItem()
		{
			InitializeComponent();
		}

		public void Deselect()
		{
		}

		protected void OnSelected()
		{
			if (Selected == null) return;
			Selected(this, EventArgs.Empty);
		}

		protected virtual void UpdateItem()
		{
			if (Rule != null)
			{
				m_notEventChanged = true;
				UpdateFileFilter();
				UpdateBucketFilter();
				m_notEventChanged = false;
			}
		}


		void UpdateFileFilter()
		{
			lnkFilesTypes.Text = AppHelpers.GetSyncFilterText(Rule.FileFilter);
			// This raises the event only when called from a link handler, that is, after a user
			// edit.
			if (!m_notEventChanged) OnRuleChanged();
		}
		void UpdateBucketFilter()
		{
			lnkSelectBucket.Text = AppHelpers.GetBucketFilterText(Rule.BucketFilter, AccountSettings.CloudType);
			if (!m_notEventChanged) OnRuleChanged();
		}

		#region Event Handlers

		protected void label_SizeOrLocationChanged(object sender, EventArgs e)
		{
			// Wired to the bucket link, the last item in the panel, so the control's height tracks
			// that link's bottom edge. For example, Y 20 plus height 15 gives Height 35.
			var ucSender = sender as Control;
			if (ucSender == null) return;
			var rect = ucSender.Bounds;
			this.Height = rect.Bottom;
			Invalidate();
		}

		private void BaseItem_Enter(object sender, EventArgs e)
		{
			OnSelected();
		}

		private void flowLayoutPanel_Click(object sender, EventArgs e)
		{
			// Select makes this item the active control, which raises Enter and therefore
			// Selected.
			Select();
		}

		protected void label_Click(object sender, EventArgs e)
		{
			Select();
		}

		protected void lnkFilesTypes_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			using (var dialog = new SelectFileTypesDialog())
			{
				dialog.Filter = Rule.FileFilter;
				// On cancel the rule keeps its filter and no event is raised.
				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					Rule.FileFilter = dialog.Filter;
					UpdateFileFilter();
				}
			}
		}

		protected void lnkSelectBucket_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			using (var dialog = new TargetDialog())
			{
				dialog.Filter = Rule.BucketFilter;
				// The account is built from AccountSettings, so AccountSettings must be set here
				// as well.
				dialog.SelectedAccount = CloudInstanceFactory.ToRuleBuilerAccount(AccountSettings);

				if (dialog.ShowDialog(this) == DialogResult.OK)
				{
					Rule.BucketFilter = dialog.Filter;
					UpdateBucketFilter();
				}
			}
		}
		#endregion


		#region Override Object

		public override string ToString()
		{
			var sb = new System.Text.StringBuilder();
			foreach (Control control in this.flowLayoutPanel.Controls)
			{
				// LinkLabel derives from Label, so the cast below holds for both. Texts are joined
				// with single spaces in panel order.
				if (control is Label || control is LinkLabel)
				{
					if (sb.Length > 0) sb.Append(" ");
					sb.Append(((Label)control).Text);
				}
			}
			return sb.ToString();
		}

		#endregion
	}
}
