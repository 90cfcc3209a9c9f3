/*
 * Drives the step that requests a trial license by email, optionally for one chosen product
 * edition. Setting AvailableEditions decides whether the edition picker is shown. It also fills
 * the picker from LicenseActivation's editions, filtered by name, and ProductEdition then reads
 * and writes the picker. DoOperation checks the email and the environment details, then calls
 * GetTrialKey on a pool thread. The result comes back on the UI thread as either completion or an
 * error message. SwitchTrialEditionMode changes only the button and dialog captions.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cloud.Drive.UI.Properties;
using System.Threading.Tasks;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;
using log4net;
using TorbeRo.Drive.EngineCommon.Core;

namespace TorbeRo.Shared.Controls.Activation
{
	[Obfuscation]
	public partial class RequestTrial : ActivationControlBase
	{
		/// <summary>
		/// Stays null until AvailableEditions gets a non-empty list; until then the ProductEdition
		/// setter does nothing.
		/// </summary>
		private List<ComboBoxEditionItem> m_editionsDataSource;
		/// <summary>
		/// Picks which GetTrialKey overload DoOperation calls.
		/// </summary>
		private bool m_useEdition;
		private bool m_isSwitchTrialMode = false;

		/// <summary>
		/// This is static and is read only in the constructor, so it must be set before a control
		/// is created.
		/// </summary>
		public static bool IsVisibleEditionsLink = true;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Localizable(false)]
		public override EditionKind ProductEdition
		{
			get
			{
				// With no selection, for example with no data source bound yet, the base class's
				// edition is returned.
				if (cmbEditions.SelectedValue == null)
					return base.ProductEdition;
				return (EditionKind)cmbEditions.SelectedValue;
			}
			set
			{
				if (m_editionsDataSource != null)
				{
					// Find matches through a temporary item built from the value; when nothing
					// matches, the selection falls back to the first entry.
					cmbEditions.SelectedItem = m_editionsDataSource.Find(new ComboBoxEditionItem(value).Match);
					if (cmbEditions.SelectedIndex < 0)
						cmbEditions.SelectedIndex = 0;
				}
			}
		}

		[DefaultValue(false)]
		[Localizable(false)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool SwitchTrialEditionMode
		{
			get
			{
				return m_isSwitchTrialMode;
			}
			set
			{
				m_isSwitchTrialMode = value;
			}
		}

		public override bool IsValid
		{
			get
			{
				return true;
			}
		}

		public override List<string> AvailableEditions
		{
			set
			{
				base.AvailableEditions = value;
				// A null or empty list hides the picker, so trials are requested without an
				// edition.
				if (value == null || value.Count < 1)
				{
					tableLayoutPanel.Visible = false;
					m_useEdition = false;

					lblEnterEmail.Text = "Enter your email and then click Start Trial button";
				}
				else
				{
					// For example, given the names {"A"}, only editions whose ToEditionName is "A"
					// are kept, in the order GetAvailableEditions returns them.
					m_editionsDataSource = LicenseActivation.GetAvailableEditions().Where(c => value.Contains(c.ToEditionName())).Select(s => new ComboBoxEditionItem(s)).ToList();
					// The display and value members are set before DataSource, so binding uses
					// them and SelectedValue yields the EditionKind.
					cmbEditions.DisplayMember = "DisplayName";
					cmbEditions.ValueMember = "ProductEdition";
					cmbEditions.DataSource = m_editionsDataSource;
					cmbEditions_SelectedIndexChanged(this, EventArgs.Empty);
					lblEnterEmail.Text = "Enter your email and specify product edition you want to try";
					tableLayoutPanel.Visible = true;
					m_useEdition = true;
				}
			}
		}

		public RequestTrial()
		{
			InitializeComponent();
			lnkEditions.Visible = IsVisibleEditionsLink;
		}

		public override string GetButtonName()
		{
			if (!m_isSwitchTrialMode)
			{
				return "Start &Trial";
			}
			return "Switch Edition";
		}

		public override string GetDialogName()
		{
			if (!m_isSwitchTrialMode)
			{
				return "Request Trial";
			}
			return "Switch Trial Edition";
		}

		public override void DoOperation()
		{
			// If the email check fails, the method returns without starting any request.
			if (!IsEmailOK())
				return;

			// Empty environment details stop the request before it starts; the message points the
			// user to offline activation.
			if (string.IsNullOrEmpty(LicenseInfo.GetEnvironmentDetails(LicenseActivation.GetEnvironment())))
			{
				Logger.Error("An error occurred on getting environment details.");
				MessageBox.Show(this, String.Format(m_resourceManager.GetString("strErrorOnGettingEnvironmentDetails", System.Globalization.CultureInfo.CurrentUICulture), LicenseActivation.OfflineActivationInfo), Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			OnOperationStarted();
			// The edition name is read on the UI thread before the task starts, so the background
			// lambda never touches the combo box.
			var edition = ProductEdition.ToEditionName();
			var uiThreadScheduler = TaskScheduler.FromCurrentSynchronizationContext();
			Func<Tuple<bool, string>> func = () =>
			{
				string errorMessage;
				DateTime? expDate;
				// The expiry date returned by both overloads is discarded.
				bool success = m_useEdition ? LicenseActivation.GetTrialKey(Email, edition, String.Empty, true, out errorMessage, out expDate) : LicenseActivation.GetTrialKey(Email, String.Empty, true, out errorMessage, out expDate);
				return new Tuple<bool, string>(success, errorMessage);
			};
			var task = Task.Factory.StartNew(func);
			task.ContinueWith(t =>
			{
				if (t.Result.Item1)
				{
					// On success OnOperationStopped comes before OnOperationCompleted; on a
					// reported failure the user stays on this step.
					OnOperationStopped();
					OnOperationCompleted();
				}
				else
				{
					MessageBox.Show(this, t.Result.Item2, Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					OnOperationStopped();
				}
			}, System.Threading.CancellationToken.None, TaskContinuationOptions.NotOnFaulted, uiThreadScheduler);

			task.ContinueWith(t =>
			{
				// The exception text is only logged; the user always sees strTrialRequestFailed
				// with the offline activation info.
				string message = "Failed to activate trial";
				if (t.Exception != null)
				{
					message = t.Exception.InnerException == null ? t.Exception.Message : t.Exception.InnerException.Message;
				}
				Logger.ErrorFormat("Error on getting trial license: {0}", message);
				MessageBox.Show(this, String.Format(m_resourceManager.GetString("strTrialRequestFailed", System.Globalization.CultureInfo.CurrentUICulture), LicenseActivation.OfflineActivationInfo), Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				OnOperationStopped();
			}, System.Threading.CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, uiThreadScheduler);
		}

		private void cmbEditions_SelectedIndexChanged(object sender, EventArgs e)
		{
		}

		private void lnkOfflineActivation_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			ShowOfflineActivationDialog(null, ProductEdition);
		}

		private void lnkEditions_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The page is opened on a separate thread, and any error from Process.Start is caught
			// and logged so it does not escape that thread.
			System.Threading.Thread thread = new System.Threading.Thread(delegate()
			{
				try
				{
					System.Diagnostics.Process.Start("http://www.vendor.example/backup-editions.aspx");
				}
				catch
				{
					Logger.ErrorFormat("Failed to open url '{0}'.", "http://www.vendor.example/backup-editions.aspx");
				}
			});
			thread.Start();
		}
	}
}
