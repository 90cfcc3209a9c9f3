/*
 * Drives the step for registering a free copy, where the user enters a name, an email and a
 * registration key. Whether the step is valid, and the caption of its action button, depend on
 * AllowDoNotRegister and on whether the name, a valid email and a key are all filled in.
 * DoOperation always marks the product as continuing with the free edition. It then either stores
 * the entered name and email, or registers with the key. The get-key link asks for a key on a pool
 * thread and shows the outcome back on the UI thread, bracketed by OnOperationStarted and
 * OnOperationStopped.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cloud.Drive.UI.Properties;
using System.Threading.Tasks;
using System.Reflection;
using log4net;
using TorbeRo.Drive.EngineCommon.Core;

namespace TorbeRo.Shared.Controls.Activation
{
	[Obfuscation]
	public partial class RegisterFree : ActivationControlBase
	{
		/// <summary>
		/// Starts true, so a new control is valid and shows the finish caption until the caller
		/// turns it off.
		/// </summary>
		private bool m_allowDoNotRegister = true;

		protected string UserName
		{
			get { return txtUserName.Text.Trim(); }
			set { txtUserName.Text = value; }
		}

		protected string RegisterKey
		{
			get { return txtRegisterKey.Text.Trim(); }
		}

		public event EventHandler ButtonNameChanged;

		#region Show Not Registered Label

		[Localizable(false)]
		public bool ShowNotRegisteredLabel
		{
			get
			{
				return lblIsNotRegistered.Visible;
			}
			set
			{
				lblIsNotRegistered.Visible = value;
			}
		}

		#endregion

		#region Allow Do Not Register

		[Localizable(false)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool AllowDoNotRegister
		{
			get
			{
				return m_allowDoNotRegister;
			}
			set
			{
				// ButtonNameChanged is raised here and again inside OnChanged while the flag is
				// true, so listeners can receive it twice for one set.
				m_allowDoNotRegister = value;
				OnButtonNameChanged();
				OnChanged();
			}
		}
		#endregion

		public override bool IsValid
		{
			get
			{
				// When skipping registration is allowed the step always passes; otherwise it needs
				// a name, a valid email and a key.
				if (AllowDoNotRegister)
				{
					return true;
				}
				return IsCanRegister();
			}
		}

		public RegisterFree()
		{
			InitializeComponent();
			txtUserName.TextChanged += textBox_TextChanged;
			txtRegisterKey.TextChanged += textBox_TextChanged;

			// The name is prefilled only when a LicenseActivation object already exists at
			// construction.
			if (LicenseActivation != null)
			{
				UserName = LicenseActivation.UserName;
			}
		}

		public override string GetButtonName()
		{
			string btnName = m_resourceManager.GetString("btnRegisterText", System.Globalization.CultureInfo.CurrentUICulture);
			// Example: with AllowDoNotRegister true and the key box empty, the caption is
			// btnFinishText; once name, a valid email and a key are all filled, it is
			// btnRegisterText.
			if (AllowDoNotRegister && !IsCanRegister())
			{
				btnName = m_resourceManager.GetString("btnFinishText", System.Globalization.CultureInfo.CurrentUICulture);
			}
			return btnName;
		}

		public override string GetDialogName()
		{
			return m_resourceManager.GetString("strRegisterProductDialogTitle", System.Globalization.CultureInfo.CurrentUICulture);
		}

		public override void DoOperation()
		{
			Logger.Notice("Set Continue with FREE...");
			// The flag is saved before either branch, so it stays set even when the key later
			// fails to register.
			LicenseSettings.Instance.ContinueWithFree = true;
			LicenseSettings.Instance.Save();
			if (!IsCanRegister())
			{
				// The profile is written only if a name or an email was entered; when both are
				// empty it is left untouched.
				if (!String.IsNullOrEmpty(UserName) || !String.IsNullOrEmpty(Email))
				{
					ActivationProfile settings = LicenseActivation.GetUserSettings();
					settings.UserEmail = Email;
					settings.UserName = UserName;
					settings.Save();
				}
				OnOperationCompleted();
			}
			else
			{
				// On a false result only a message is shown and OnOperationCompleted is not
				// raised, so the user stays on this step.
				if (LicenseActivation.Register(UserName, Email, RegisterKey))
				{
					LicenseActivation.ReadLicenseInfo();
					MessageBox.Show(this, m_resourceManager.GetString("strProductRegisteredSuccessfully", System.Globalization.CultureInfo.CurrentUICulture), FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					OnOperationCompleted();
				}
				else
				{
					MessageBox.Show(this, m_resourceManager.GetString("strRegisteredKeyIsNotValid", System.Globalization.CultureInfo.CurrentUICulture), FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				}
			}
		}

		protected override void OnChanged()
		{
			if (m_skipOnChanged)
				return;

			// The link needs a name and an email that passes IsEmailAddress; the key is not needed
			// to request one.
			lnkGetKey.Enabled = GetKeyLinkEnabled();
			base.OnChanged();
			if (AllowDoNotRegister)
			{
				OnButtonNameChanged();
			}
		}

		private void OnButtonNameChanged()
		{
			if (ButtonNameChanged == null)
			{
				return;
			}
			this.ButtonNameChanged(this, EventArgs.Empty);
		}

		private bool GetKeyLinkEnabled()
		{
			if (string.IsNullOrEmpty(UserName))
			{
				return false;
			}
			if (string.IsNullOrEmpty(Email) || !LicenseInfo.IsEmailAddress(Email))
			{
				return false;
			}
			return true;
		}

		private bool IsCanRegister()
		{
			// Registration needs everything the get-key link needs, plus a non-empty trimmed key.
			if (!GetKeyLinkEnabled())
				return false;

			if (String.IsNullOrEmpty(RegisterKey))
				return false;

			return true;

		}

		private void lnkGetKey_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			OnOperationStarted();

			// The scheduler is captured while still on the UI thread, so both continuations can
			// show message boxes and raise events there.
			var uiThreadScheduler = TaskScheduler.FromCurrentSynchronizationContext();
			Func<Tuple<bool, string>> func = () =>
			{
				string errorMessage;
				bool success = LicenseActivation.GetKey(UserName, Email, out errorMessage);
				return new Tuple<bool, string>(success, errorMessage);
			};
			var task = Task.Factory.StartNew(func);
			task.ContinueWith(t =>
			{
				if (t.Result.Item1)
				{
					Logger.Info("Registration key is requested.");
					MessageBox.Show(this, String.Format(m_resourceManager.GetString("strThankYouForRegistration", System.Globalization.CultureInfo.CurrentUICulture), Email), FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				}
				else
				{
					Logger.ErrorFormat("Failed to request registration key: {0}", t.Result.Item2);
					MessageBox.Show(this, t.Result.Item2, FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
				OnOperationStopped();
			}, System.Threading.CancellationToken.None, TaskContinuationOptions.NotOnFaulted, uiThreadScheduler);

			// Runs only when GetKey throws; it prefers the inner exception's message because the
			// task wraps the error in an AggregateException.
			task.ContinueWith(t =>
			{
				string message = m_resourceManager.GetString("strFailedToRequestRegistrationKey", System.Globalization.CultureInfo.CurrentUICulture);
				if (t.Exception != null)
				{
					message = t.Exception.InnerException == null ? t.Exception.Message : t.Exception.InnerException.Message;
				}
				MessageBox.Show(this, message, FindForm().Text, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				OnOperationStopped();
			}, System.Threading.CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, uiThreadScheduler);
		}

	}
}
