/*
 * Shows the user's mapped cloud drives in a grid and lets the user add, edit, remove, mount,
 * unmount and open them, and install or remove the disk driver they need. Init reads the driver
 * state and enables or disables the drive panel, then FillDrivesList loads the per-user and
 * all-users drive settings into an in-memory table that the grid is bound to. Button handlers
 * change the shared settings collections in AppContext and ask AlarmDispatcher to mount or unmount
 * drives. AlarmDispatcher reports status changes back through Instance_DriveStatusChanged, which
 * updates the row icons and the mount buttons on the UI thread.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Drive.UI.Dialogs;
using TorbeRo.Drive.UI.Utils;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.Remote;
using TorbeRo.CbfsInterface.Cbfs;
using System.Drawing;
using TorbeRo.Base;
using TorbeRo.Drive.UI.Properties;
using TorbeRo.Drive.UI.Controls;
using System.ServiceProcess;
using TorbeRo.ClientHelper;
using TorbeRo.Client.Options;

namespace TorbeRo.Drive.UI.Controls.Options
{
	[System.Reflection.Obfuscation()]
	public class MappedDrives : BaseOptions
	{
		public delegate void AllUsersModeChangedHandler();

		public static AllUsersModeChangedHandler ChangeAllUsersModeEventHandler;

		/// <summary>
		/// The driver status and version are read in Init and read again after each install or
		/// uninstall attempt. ShowDriverStatus and the label texts are built from these values.
		/// </summary>
		private DriverStatus m_driverStatus;
		private Version m_driverVersion;
		private bool m_isDriverInstalled;

		/// <summary>
		/// This is the table behind the grid. Each row keeps its MappedDriveSettings object, so
		/// handlers can get back to the settings from the row that is selected.
		/// </summary>
		private System.Data.DataTable m_dataSource;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.DataGridView dataGridView;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnEdit;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.PictureBox pictureDriverStatus;
		private System.Windows.Forms.LinkLabel lnkError;
		private System.Windows.Forms.Label lblDriverStatus;
		private System.Windows.Forms.Button btnInstallUninstall;
		private System.Windows.Forms.Label lblInstallDriver;
		private System.Windows.Forms.Panel drivesPanel;
		private System.Windows.Forms.DataGridViewImageColumn clmCloudType;
		private System.Windows.Forms.DataGridViewTextBoxColumn clmPath;
		private System.Windows.Forms.DataGridViewTextBoxColumn clmDriveLetter;
		private System.Windows.Forms.DataGridViewCheckBoxColumn clmIsMapped;
		private System.Windows.Forms.Button btnExplore;
		private System.Windows.Forms.Button btnUnmount;
		private System.Windows.Forms.Button btnMount;
		private System.Windows.Forms.Button btnUseAllUsersMode;
		
		/// <summary>
		/// The order of the table columns matters. The designer binds four grid columns by name,
		/// and ArrangeColumns hides or sizes the remaining generated columns by their index, which
		/// follows this order.
		/// </summary>
		public MappedDrives()
		{
			InitializeComponent();
			m_dataSource = new System.Data.DataTable();
			m_dataSource.Columns.Add("CloudImage", typeof(Image));
			m_dataSource.Columns.Add("DriveLetter", typeof(string));
			m_dataSource.Columns.Add("Path", typeof(string));
			m_dataSource.Columns.Add("Enabled", typeof(bool));
			m_dataSource.Columns.Add("Settings", typeof(MappedDriveSettings));
			m_dataSource.Columns.Add("CloudType", typeof(CloudType));
			m_dataSource.Columns.Add("IsAllUsers", typeof(bool));
			m_dataSource.Columns.Add("SharedImage", typeof(Image));
			m_dataSource.Columns.Add("IsBroken", typeof(bool));

			// Status events can come from another thread. Instance_DriveStatusChanged moves them
			// onto the UI thread.
			AlarmDispatcher.Instance.DriveStatusChanged += new DriveStatusChangedEvent(Instance_DriveStatusChanged);
			dataGridView.DataBindingComplete += (s, e) => ArrangeColumns();

			btnUseAllUsersMode.Visible = false;
		}
		
		/// <summary>
		/// If the current time is past the installer's maximum timestamp, the method returns early:
		/// the panel stays disabled, the install controls stay hidden, and the grid is never
		/// filled.
		/// </summary>
		public override void Init()
		{
			NeedsAdministrativeAccess(true);
			if (DateTime.Now > DriverInstaller.GetMaxTimestamp())
			{
				drivesPanel.Enabled = false;
				lblInstallDriver.Visible = false;
				btnInstallUninstall.Visible = false;
				return;
			}

			try
			{
				m_driverStatus = DriverInstaller.GetDriverStatus(out m_driverVersion);
				// Any status other than dsNotInstalled counts as installed, including outdated
				// versions. ShowDriverStatus then shows a warning for those.
				m_isDriverInstalled = (m_driverStatus != DriverStatus.dsNotInstalled);
				if (m_isDriverInstalled)
				{
					lblInstallDriver.Text = string.Format(Resources.strDriverVersion, m_driverVersion);
					btnInstallUninstall.Text = Resources.strUninstallDriverButton;
					ShowDriverStatus(m_driverStatus);
				}
				else
				{
					drivesPanel.Enabled = false;
				}
			}
			catch (Exception ex)
			{
				AppLogger.Error3(ex);
				// A FileLoadException leaves the designer text and its link in place, so the link
				// handler can open a download page. For any other exception, the message replaces
				// the text, and the empty LinkArea turns the link off.
				if (!(ex is System.IO.FileLoadException))
				{
					lnkError.Text = ex.Message;
					lnkError.LinkArea = new LinkArea(0, 0);
				}
				lblInstallDriver.Visible = false;
				btnInstallUninstall.Visible = false;
				lnkError.Visible = true;
				drivesPanel.Enabled = false;
			}
			FillDrivesList();
		}

		/// <summary>
		/// This method always returns true. Any failure comes out as an exception from
		/// DriverInstaller, which btnInstallUninstall_Click catches.
		/// </summary>
		public bool InstallDiskDriver(IWin32Window owner, bool silentMode)
		{
			DriverInstaller.InstallDriver(owner, silentMode);
			return true;
		}

		private void NeedsAdministrativeAccess(bool administrativeAccess)
		{
			btnInstallUninstall.FlatStyle = FlatStyle.System;
			AdminAccessHelper.SetElevationRequiredState(btnInstallUninstall, administrativeAccess);
		}

		/// <summary>
		/// The warning icon and text appear only for states between "not installed" and "latest
		/// version installed", for example an older driver version.
		/// </summary>
		private void ShowDriverStatus(DriverStatus driverStatus)
		{
			if ((driverStatus != DriverStatus.dsLatestVersionInstalled) && (driverStatus != DriverStatus.dsNotInstalled))
			{
				pictureDriverStatus.Visible = true;
				lblDriverStatus.Text = string.Format(Resources.strDriverStatus, StatusTexts.GetDriverStatusText(driverStatus));
				lblDriverStatus.Visible = true;
			}
			else
			{
				pictureDriverStatus.Visible = false;
				lblDriverStatus.Visible = false;
			}
		}

		/// <summary>
		/// The status is checked again at call time, so UninstallDiskDriver is only called when
		/// some driver is present.
		/// </summary>
		public static void UninstallDiskDriver(IWin32Window owner, bool silentMode)
		{
			Version driverVersion;
			DriverStatus driverStatus = DriverInstaller.GetDriverStatus(out driverVersion);
			AppLogger.InfoFormat4("Uninstalling dirver. Driver status: {0}, Version: {1}", driverStatus, driverVersion);
			if (driverStatus != DriverStatus.dsNotInstalled)
			{
				DriverInstaller.UninstallDriver(owner, silentMode);
			}
		}

		/// <summary>
		/// Each call adds one table row. A broken row, whose account is missing, gets the error
		/// icon. Other rows get the cloud icon, shown in grey while the drive is not mounted. If
		/// reading the drive info fails, the error is logged and no row is added.
		/// </summary>
		void AddToGrid(MappedDriveSettings cloudDriveSettings, CloudType cloudType = CloudType.None, bool isAllUser = true, bool isBroken = false)
		{
			try
			{
				MappedDriveInfo mdInfo = AlarmDispatcher.Instance.GetMappedDriveInfo(cloudDriveSettings.ID);
				bool isDriveMounted = mdInfo.DriveStatus == DriveStatus.dsMounted;

				Bitmap image = new Bitmap(16, 16);
				if(isBroken)
				{
					image = Resources.error16;
				}
				else
				{
					image = GetDefaultCloudImage(cloudType);
					image = isDriveMounted ? image : AppHelpers.ToGrayscale(image);
				}
				var sharedImage = GetSharedImageBitmap(isAllUser, isDriveMounted);

				// The drive letter gets a colon, so "X" becomes "X:". An empty volume label falls
				// back to the default label resource.
				m_dataSource.Rows.Add(image,
									  cloudDriveSettings.DriveLetter + ":",
									  String.IsNullOrEmpty(cloudDriveSettings.VolumeLabel) ? Resources.strDefaultVolumeLabel : cloudDriveSettings.VolumeLabel,
									  isDriveMounted,
									  cloudDriveSettings,
									  cloudType,
									  isAllUser,
									  sharedImage,
									  isBroken
									 );
			}
			catch(Exception ex)
			{
				AppLogger.Error2("MappedDrives.AddToGrid error.", ex);
			}
		}

		/// <summary>
		/// Clearing the table drops any selection, so the row buttons are disabled until
		/// SelectionChanged runs again. Per-user drives are loaded first, then all-users drives,
		/// but the all-users drives are skipped in Active Directory gateway mode.
		/// </summary>
		private void FillDrivesList()
		{
			m_dataSource.Clear();
			
			EnableButtonsForSelectedDrive(false);
			
			if((AppContext.UserAccounts != null) && (AppContext.UserMappedDrives != null))
			{
				FillDrivesList(AppContext.UserMappedDrives, AppContext.UserAccounts, false);
			}

			if(!AppContext.Instance.ActiveDirectoryGateway && (AppContext.AllUsersAccounts != null) && (AppContext.AllUsersMappedDrives != null))
			{
				FillDrivesList(AppContext.AllUsersMappedDrives, AppContext.AllUsersAccounts, true);
			}

			dataGridView.DataSource = m_dataSource;
			ArrangeColumns();
			// More than four columns means the unbound table columns have been generated. The list
			// is then sorted by column 1, which shows the volume label.
			if(dataGridView.Columns.Count > 4)
				dataGridView.Sort(dataGridView.Columns[1], ListSortDirection.Ascending);
		}

		/// <summary>
		/// Also runs once the grid has bound its data: under Mono the table's columns are
		/// generated only then, after DataSource is set.
		/// </summary>
		private void ArrangeColumns()
		{
			// Indexes 4 to 8 are the generated columns for Settings, CloudType, IsAllUsers,
			// SharedImage and IsBroken. Only SharedImage stays visible, and it is hidden in
			// gateway mode. The checkbox column and the shared icon column take the width of
			// column 1.
			if(dataGridView.Columns.Count > 4)
			{
				dataGridView.Columns[3].Width = dataGridView.Columns[1].Width;
				dataGridView.Columns[4].Visible = false;
				dataGridView.Columns[5].Visible = false;
				dataGridView.Columns[6].Visible = false;
				dataGridView.Columns[7].Width = dataGridView.Columns[1].Width;
				dataGridView.Columns[7].Visible = !AppContext.Instance.ActiveDirectoryGateway;
				dataGridView.Columns[8].Visible = false;
			}
		}

		/// <summary>
		/// A drive whose account id is not found in mapAccounts is still listed, marked as broken,
		/// so the user can remove it.
		/// </summary>
		private void FillDrivesList(TorbeRo.Drive.Options.MappedDrives mapDrives, TorbeRo.Drive.Options.Accounts mapAccounts, bool isAllUser = true)
		{
			foreach (var mapDrive in mapDrives.MappedDriveCollection)
			{
				TorbeRo.Client.Options.Settings cloudSetting = mapAccounts.GetById(mapDrive.AccountID);
				if (cloudSetting == null)
				{
					AddToGrid(mapDrive, CloudType.None, isAllUser, true);
					AppLogger.WarnFormat4("Could not find account with Id {0} for drive {1}", mapDrive.AccountID, mapDrive.DriveLetter);
					continue;
				}
				
				// In gateway mode only accounts with SGSettings are shown. Otherwise accounts with
				// SGSettings are shown only when IsLocalMachine is set.
				if (AppContext.Instance.ActiveDirectoryGateway)
				{
					if (cloudSetting.SGSettings == null)
						continue;
				}
				else if ((cloudSetting.SGSettings != null) && !AppContext.IsLocalMachine)
					continue;

				AddToGrid(mapDrive, cloudSetting.CloudType, isAllUser);
			}
		}
		
		private void EnableButtonsForSelectedDrive(bool enabled)
		{
			btnEdit.Enabled = enabled;
			btnRemove.Enabled = enabled;
			btnMount.Enabled = enabled;
			btnUnmount.Enabled = enabled;
			btnExplore.Enabled = enabled;
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			using (var dialog = new MappedDriveDialog())
			{
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;

				if (dialog.RequestToMountDrive)
				{
					RequestToMountDrive(dialog.DriveSettings);
				}

				CloudType cloudType = CloudType.None;
				// The cloud type comes from the current account set. If the account is not found,
				// the type stays None, and GetDefaultCloudImage then uses the tray icon.
				var currSettings = AppContext.CurrentAccounts().GetById(dialog.DriveSettings.AccountID);
				if (currSettings != null)
					cloudType = currSettings.CloudType;

				// The new row is marked as all-users only when the activation scope is PerUser.
				this.AddToGrid(dialog.DriveSettings, cloudType, AppContext.ActivationScope == ProductCommonMode.PerUser, false);
				dataGridView.Update();
				OnChanged();
			}
		}

		private void btnEdit_Click(object sender, EventArgs e)
		{
			using (MappedDriveDialog dialog = new MappedDriveDialog())
			{
				// This method needs a selected row. The Edit button is only enabled after
				// SelectionChanged has found one.
				DataGridViewRow currentRow = dataGridView.SelectedRows[0];
				
				var mapAccounts = (bool)currentRow.Cells["IsAllUsers"].Value ? AppContext.AllUsersAccounts : AppContext.UserAccounts;
				
				dialog.DriveSettings = (MappedDriveSettings)currentRow.Cells["Settings"].Value;
			
				// OtherAccount is filled in only when the row's IsAllUsers flag matches whether
				// the activation scope is PerUser.
				if ((bool)currentRow.Cells["IsAllUsers"].Value == (AppContext.ActivationScope == ProductCommonMode.PerUser))
				{
					var dSetting = mapAccounts.GetById(dialog.DriveSettings.AccountID);
					dialog.OtherAccount = dSetting;
				}
				var mountedDrv = (bool)currentRow.Cells["IsAllUsers"].Value ? AppContext.AllUsersMappedDrives : AppContext.UserMappedDrives;
                // The encryption option comes from the settings collection of the row's scope. It
                // is on only when that collection has encryption settings that EncryptionSettings
                // reports as in use.
                if (mountedDrv != null)
				    dialog.UseEncryptionEnabled = mountedDrv.Encryption != null &&
				                              TorbeRo.Base.Encryption.EncryptionSettings.IsEncryptionUsed(
				                                  mountedDrv.Encryption.EncryptionSettings);
				
				if (dialog.ShowDialog(this) != DialogResult.OK)
					return;

				MappedDriveSettings driveSettings = dialog.DriveSettings;

				// If the drive's account is not found in the row's scope, the edited settings are
				// accepted but the row is not refreshed and OnChanged is not raised.
				var setting = mapAccounts.GetById(dialog.DriveSettings.AccountID);
                if (setting == null) return;
				

				if (dialog.RequestToMountDrive)
				{
					RequestToMountDrive(dialog.DriveSettings);
				}

				MappedDriveInfo mdInfo = AlarmDispatcher.Instance.GetMappedDriveInfo(driveSettings.ID);
				bool isDriveMounted = mdInfo.DriveStatus == DriveStatus.dsMounted;

				// The row cells are updated in place instead of rebuilding the list. The icons
				// follow the current mount state, just as AddToGrid sets them.
				currentRow.Cells["clmCloudType"].Value = isDriveMounted ? GetDefaultCloudImage(setting.CloudType) : AppHelpers.ToGrayscale(GetDefaultCloudImage(setting.CloudType));
				currentRow.Cells["clmDriveLetter"].Value = driveSettings.DriveLetter + ":";
				currentRow.Cells["clmPath"].Value = String.IsNullOrEmpty(driveSettings.VolumeLabel) ? Resources.strDefaultVolumeLabel : driveSettings.VolumeLabel;
				currentRow.Cells["clmIsMapped"].Value = isDriveMounted;
				currentRow.Cells["CloudType"].Value = setting.CloudType;
				currentRow.Cells["SharedImage"].Value = GetSharedImageBitmap((bool)currentRow.Cells["IsAllUsers"].Value, isDriveMounted);
				OnChanged();
			}
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			DataGridViewRow currentRow = dataGridView.SelectedRows[0];
			bool isDriveMounted = (bool)currentRow.Cells["clmIsMapped"].Value;
			MappedDriveSettings driveSettings = (MappedDriveSettings)currentRow.Cells["Settings"].Value;

			// The user is asked to confirm only for a mounted drive, and No is the default button.
			// An unmounted drive is removed without asking.
			if (isDriveMounted && MessageBox.Show(this, Resources.strUnmountAndRemoveDrive, Resources.strRemoveMappedDrive, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
				return;
			
			// An unmount is requested even when the drive is not mounted. The settings are removed
			// from the all-users collection if they are there, and otherwise from the current
			// user's collection.
			AlarmDispatcher.Instance.UnmountMappedDrive(driveSettings.ID);

			if (AppContext.AllUsersMappedDrives != null && AppContext.AllUsersMappedDrives.MappedDriveCollection.Contains(driveSettings))
				AppContext.AllUsersMappedDrives.MappedDriveCollection.Remove(driveSettings);
			else
				if(AppContext.CurrentUserMappedDrives.MappedDriveCollection.Contains(driveSettings))
					AppContext.CurrentUserMappedDrives.MappedDriveCollection.Remove(driveSettings);
			
			dataGridView.Rows.Remove(currentRow);
			OnChanged();
		}

		/// <summary>
		/// A broken row only allows Remove. For other rows, Mount is enabled only for dsNotMounted,
		/// while Unmount and Explore are enabled only for dsMounted. Any other state leaves all
		/// three disabled.
		/// </summary>
		private void dataGridView_SelectionChanged(object sender, EventArgs e)
		{
			if (dataGridView.SelectedRows.Count <= 0)
			{
				EnableButtonsForSelectedDrive(false);
				return;
			}

			DataGridViewRow currentRow = dataGridView.SelectedRows[0];

			if((bool)currentRow.Cells["IsBroken"].Value)
			{
				EnableButtonsForSelectedDrive(false);
				btnRemove.Enabled = true;
				return;
			}

			btnEdit.Enabled = btnRemove.Enabled = true;
			
			MappedDriveSettings driveSettings = (MappedDriveSettings)currentRow.Cells["Settings"].Value;

			MappedDriveInfo mdInfo = AlarmDispatcher.Instance.GetMappedDriveInfo(driveSettings.ID);

			btnMount.Enabled = (mdInfo.DriveStatus == DriveStatus.dsNotMounted);
			btnUnmount.Enabled = (mdInfo.DriveStatus == DriveStatus.dsMounted);
			btnExplore.Enabled = (mdInfo.DriveStatus == DriveStatus.dsMounted);
		}

		private void btnInstallUninstall_Click(object sender, EventArgs e)
		{
			// The choice between install and uninstall comes from the cached flag, not from a
			// fresh status query.
			bool installDriver = !m_isDriverInstalled;
			try
			{
				if (!installDriver)
				{
					if (MessageBox.Show(this, Resources.strUninstallDriverWarning, Resources.strUninstallDiskDriver, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.No)
						return;

					if (AdminAccessHelper.IsVistaOrLater())
					{
						// The elevated removal returns true on success, so the installed flag
						// becomes the inverse of that result.
						m_isDriverInstalled = !ElevatedCommandRunner.LaunchDiskDriverRemoval(this.FindForm());
					}
					else
					{
						UninstallDiskDriver(this.FindForm(), false);
						m_isDriverInstalled = false;
					}

					// The status is read again after uninstalling. If the driver is still
					// installed, the label and button texts are left as they were.
					m_driverStatus = DriverInstaller.GetDriverStatus(out m_driverVersion);
					if (!m_isDriverInstalled)
					{
						drivesPanel.Enabled = false;
						lblInstallDriver.Text = Resources.strYouHaveToInstallDriver;
						btnInstallUninstall.Text = Resources.strInstallDriverButton;
					}
				}
				else
				{
					if (AdminAccessHelper.IsVistaOrLater())
					{
						m_isDriverInstalled = ElevatedCommandRunner.LaunchDiskDriverInstall(this.FindForm());
					}
					else
					{
						m_isDriverInstalled = InstallDiskDriver(this.FindForm(), false);
					}

					// If the install fails, the panel and texts stay as they were, and
					// ShowDriverStatus shows the status cached before the attempt.
					if (m_isDriverInstalled)
					{
						drivesPanel.Enabled = true;
						
						m_driverStatus = DriverInstaller.GetDriverStatus(out m_driverVersion);

						lblInstallDriver.Text = string.Format(Resources.strDriverVersion, m_driverVersion);
						btnInstallUninstall.Text = Resources.strUninstallDriverButton;
					}
				}
				ShowDriverStatus(m_driverStatus);
			}
			catch (Exception ex)
			{
				AppLogger.Error2("Error on driver install/uninstall", ex);
				// The caption of the error box says which operation failed.
				MessageBoxHelper.ShowError(this, ex.Message, installDriver ? Resources.strInstallVirtualDiskDriver : Resources.strUninstallDiskDriver);
			}
		}

		private void btnMount_Click(object sender, EventArgs e)
		{
			DataGridViewRow currentRow = dataGridView.SelectedRows[0];
			var clickedSettings = (MappedDriveSettings) currentRow.Cells["Settings"].Value;

			// The three buttons stay disabled until a status event re-enables them through
			// OnDriveStatusChanged.
			btnMount.Enabled = false;
			btnUnmount.Enabled = false;
			btnExplore.Enabled = false;

			// The saved settings file is chosen by scope: the all-users file if the drive's id is
			// in the all-users collection (ignoring case), and the user file otherwise. The file
			// is read from disk, so the check below looks at what has been saved, not at what is
			// in memory.
			var path = AppContext.AllUsersMappedDrives != null &&
			           AppContext.AllUsersMappedDrives.MappedDriveCollection.Exists(
			               x => x.ID.Equals(clickedSettings.ID, StringComparison.InvariantCultureIgnoreCase))
				           ? AppContext.AllUsersMappedDrivesSettingsPath
				           : AppContext.UserMappedDrivesSettingsPath;
			var mappedDrives = TorbeRo.Drive.Options.MappedDrives.Load(path);
			var result = mappedDrives.MappedDriveCollection.Find(b => b.ID.Equals(clickedSettings.ID, StringComparison.InvariantCultureIgnoreCase));

			// If the drive is not in the saved file yet, the user is asked whether to mount it by
			// request, and the code then waits one second before mounting.
			if (result == null)
			{
				RequestToMountDrive(clickedSettings);
				System.Threading.Thread.Sleep(1000);
			}
			try
			{
				// While the flag is set and the handler is subscribed, service messages are shown
				// as message boxes. Both are undone in the finally block, even if MountMappedDrive
				// throws.
				m_MountingByButton = true;
				AlarmDispatcher.Instance.MessageArrived += Instance_ServiceMessageArrived;
				AlarmDispatcher.Instance.MountMappedDrive(clickedSettings.ID);
			}			
			finally
			{
				System.Threading.Thread.Sleep(1000);
				// The host's messages are posted to this thread: they are handled while the flag is set.
				Application.DoEvents();
				m_MountingByButton = false;
				AlarmDispatcher.Instance.MessageArrived -= Instance_ServiceMessageArrived;
			}			
		}

		private void btnUnmount_Click(object sender, EventArgs e)
		{
			DataGridViewRow currentRow = dataGridView.SelectedRows[0];
			MappedDriveSettings driveSettings = (MappedDriveSettings)currentRow.Cells["Settings"].Value;

			btnMount.Enabled = false;
			btnUnmount.Enabled = false;
			btnExplore.Enabled = false;

			AlarmDispatcher.Instance.UnmountMappedDrive(driveSettings.ID);
		}

		private void btnExplore_Click(object sender, EventArgs e)
		{
			DataGridViewRow currentRow = dataGridView.SelectedRows[0];
			MappedDriveSettings driveSettings = (MappedDriveSettings)currentRow.Cells["Settings"].Value;
			// For drive letter X this gives "X:\". Process.Start opens the root of the drive, and
			// any failure is logged and shown in the error form.
			var driveCommand = string.Format(@"{0}:\", driveSettings.DriveLetter);
			try
			{
				System.Diagnostics.Process.Start(driveCommand);
			}
			catch (Exception ex)
			{
				AppLogger.Error2(string.Format("Explore drive. Path='{0}'", driveCommand), ex);
				TorbeRo.Drive.UI.Dialogs.ErrorForm.Show(this, "Error exploring drive.", ex);
			}
		}

		/// <summary>
		/// This flag is set only while btnMount_Click runs. OnServiceMessageArrived shows messages
		/// only while it is set.
		/// </summary>
		private bool m_MountingByButton;

		private void Instance_ServiceMessageArrived(TorbeRo.Drive.Remote.AlarmMessage alarmmessage, bool forceMessage = false)
		{
			OnServiceMessageArrived(alarmmessage);
		}

		private void OnServiceMessageArrived(TorbeRo.Drive.Remote.AlarmMessage alarmmessage)
		{
			if (m_MountingByButton)
			{
				// Error and Warning messages get their own dialog types. Any other message type is
				// shown as information.
				switch (alarmmessage.MessageType)
				{
					case AlarmMessageType.Error:
						MessageBoxHelper.ShowError(this, alarmmessage.Message, AppContext.ProductName);
						break;
					case AlarmMessageType.Warning:
						MessageBoxHelper.ShowWarning(this, alarmmessage.Message, AppContext.ProductName);
						break;
					default:
						MessageBoxHelper.ShowInformation(this, alarmmessage.Message, AppContext.ProductName);
						break;
				}
			}
		}

		private void Instance_DriveStatusChanged(string driveSettingsID, DriveStatus driveStatus)
		{
			MethodInvoker methodInvokerDelegate = null;
			// Invoke is synchronous, so the event source waits until the grid has been updated on
			// the UI thread.
			if (this.InvokeRequired)
			{
				if (methodInvokerDelegate == null)
					methodInvokerDelegate = delegate
					{
						OnDriveStatusChanged(driveSettingsID, driveStatus);
					};

				this.Invoke(methodInvokerDelegate);
				return;
			}

			OnDriveStatusChanged(driveSettingsID, driveStatus);
		}

		private void OnDriveStatusChanged(string driveSettingsID, DriveStatus driveStatus)
		{
			// Only a final mounted or unmounted state changes the row's icons and its checkbox.
			// The first row with a matching settings id is updated, and the loop then stops.
			if ((driveStatus == DriveStatus.dsNotMounted) || (driveStatus == DriveStatus.dsMounted))
			{
				foreach(DataGridViewRow row in dataGridView.Rows)
				{
					MappedDriveSettings rowSettings = (MappedDriveSettings)row.Cells["Settings"].Value;
					if (rowSettings.ID == driveSettingsID)
					{
						CloudType cloudType = (CloudType)row.Cells["CloudType"].Value;

						if (driveStatus == DriveStatus.dsNotMounted)
						{
							row.Cells["clmIsMapped"].Value = false;
							row.Cells["clmCloudType"].Value = AppHelpers.ToGrayscale(GetDefaultCloudImage(cloudType));
						}
						if (driveStatus == DriveStatus.dsMounted)
						{
							row.Cells["clmIsMapped"].Value = true;
							row.Cells["clmCloudType"].Value = GetDefaultCloudImage(cloudType);
						}
						row.Cells["SharedImage"].Value = GetSharedImageBitmap((bool)row.Cells["IsAllUsers"].Value, driveStatus == DriveStatus.dsMounted);
						break;
					}
				}
			}

			
			// The buttons are updated only when the changed drive is the selected row. For a state
			// other than mounted or not mounted, all three buttons are disabled, for example while
			// a mount is in progress.
			if (dataGridView.SelectedRows.Count <= 0)
				return;

			DataGridViewRow currentRow = dataGridView.SelectedRows[0];
			MappedDriveSettings driveSettings = (MappedDriveSettings)currentRow.Cells["Settings"].Value;
			if (driveSettings.ID != driveSettingsID)
				return;

			btnMount.Enabled = (driveStatus == DriveStatus.dsNotMounted);
			btnUnmount.Enabled = (driveStatus == DriveStatus.dsMounted);
			btnExplore.Enabled = (driveStatus == DriveStatus.dsMounted);
		}

		private void lnkError_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			// The page to open depends on whether the native processor architecture is 64-bit
			// (IA64 or Amd64).
			switch (ProcessorInfo.GetNativeProcessorArchitecture())
			{
				case System.Reflection.ProcessorArchitecture.IA64:
				case System.Reflection.ProcessorArchitecture.Amd64:
					AppHelpers.OpenUrlAsync("http://www.microsoft.com/download/en/details.aspx?id=18471");
					break;

				default:
					AppHelpers.OpenUrlAsync("http://www.microsoft.com/download/en/details.aspx?id=5638");
					break;
			}
		}

		private void btnUseAllUsersMode_Click(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// All-users rows show the group icon and per-user rows show the single-user icon. The icon
		/// is grey while the drive is not mounted.
		/// </summary>
		private Bitmap GetSharedImageBitmap(bool isAllUser, bool isMounted)
		{
			Bitmap sharedImage = new Bitmap(16, 16);
			sharedImage = isAllUser ? Resources.user_group16x16 : Resources.user16x16;
			sharedImage = isMounted ? sharedImage : AppHelpers.ToGrayscale(sharedImage);
			return sharedImage;
		}

		/// <summary>
		/// On the local machine, or when the cloud type is None, the tray icon is used, scaled to
		/// 16x16. Otherwise the 16-pixel image registered for that cloud type is used.
		/// </summary>
		private Bitmap GetDefaultCloudImage(CloudType cloudType)
		{
			Bitmap image = new Bitmap(16, 16);
				if (AppContext.IsLocalMachine || cloudType == CloudType.None)
				image = new Bitmap(AppConfiguration.TrayIcon().ToBitmap(), new Size(16, 16));
			else
				image = CloudStorageHelper.StoragesResources[cloudType].Image16;
				return image;
		}

		private void RequestToMountDrive(MappedDriveSettings driveSettings)
		{
			if (driveSettings == null)
				return;

			// The prompt offers to mount a drive that is not mounted and to remount a drive that
			// is. The request file is created only after the user answers Yes.
			var driveInfo = AlarmDispatcher.Instance.GetMappedDriveInfo(driveSettings.ID);
			bool mountMode = !(driveInfo.DriveStatus == DriveStatus.dsMounted);

			DialogResult result = MessageBox.Show(this,
													string.Format(Resources.strRequestToMountDrive, mountMode? Resources.strMount : Resources.strRemount, driveSettings.DriveLetter),
													this.FindForm().Text,
													MessageBoxButtons.YesNo,
													MessageBoxIcon.Question,
													MessageBoxDefaultButton.Button1);
			if (result != DialogResult.Yes)
				return;

			AppContext.CreateRequestToMountFile();

			if (mountMode)
			{
				AlarmDispatcher.Instance.RequestToMount(driveSettings.ID);
			}
			else
			{
				AlarmDispatcher.Instance.RequestToRemount(driveSettings.ID);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout code. The grid is read-only and allows a single full-row selection, so
		/// SelectedRows[0] in the handlers is the one selected drive. Its four columns are bound to
		/// the table by DataPropertyName.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MappedDrives));
			this.dataGridView = new System.Windows.Forms.DataGridView();
			this.clmCloudType = new System.Windows.Forms.DataGridViewImageColumn();
			this.clmPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.clmDriveLetter = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.clmIsMapped = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnEdit = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.lnkError = new System.Windows.Forms.LinkLabel();
			this.lblDriverStatus = new System.Windows.Forms.Label();
			this.btnInstallUninstall = new System.Windows.Forms.Button();
			this.lblInstallDriver = new System.Windows.Forms.Label();
			this.pictureDriverStatus = new System.Windows.Forms.PictureBox();
			this.drivesPanel = new System.Windows.Forms.Panel();
			this.btnExplore = new System.Windows.Forms.Button();
			this.btnUnmount = new System.Windows.Forms.Button();
			this.btnMount = new System.Windows.Forms.Button();
			this.btnUseAllUsersMode = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.panel.SuspendLayout();
			this.topPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureDriverStatus)).BeginInit();
			this.drivesPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// pictureBox
			// 
			this.pictureBox.Image = global::TorbeRo.Drive.UI.Properties.Resources.selectCloud;
			resources.ApplyResources(this.pictureBox, "pictureBox");
			// 
			// lblDescription
			// 
			resources.ApplyResources(this.lblDescription, "lblDescription");
			// 
			// panel
			// 
			this.panel.Controls.Add(this.btnUseAllUsersMode);
			this.panel.Controls.Add(this.drivesPanel);
			this.panel.Controls.Add(this.pictureDriverStatus);
			this.panel.Controls.Add(this.lnkError);
			this.panel.Controls.Add(this.lblDriverStatus);
			this.panel.Controls.Add(this.btnInstallUninstall);
			this.panel.Controls.Add(this.lblInstallDriver);
			resources.ApplyResources(this.panel, "panel");
			// 
			// dataGridView
			// 
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.AllowUserToDeleteRows = false;
			this.dataGridView.AllowUserToResizeRows = false;
			resources.ApplyResources(this.dataGridView, "dataGridView");
			this.dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
			this.dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.dataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.dataGridView.ColumnHeadersVisible = false;
			this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
				this.clmCloudType,
				this.clmPath,
				this.clmDriveLetter,
				this.clmIsMapped});
			this.dataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.dataGridView.MultiSelect = false;
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.ReadOnly = true;
			this.dataGridView.RowHeadersVisible = false;
			this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView.SelectionChanged += new System.EventHandler(this.dataGridView_SelectionChanged);
			// 
			// clmCloudType
			// 
			this.clmCloudType.DataPropertyName = "CloudImage";
			this.clmCloudType.FillWeight = 19.00507F;
			resources.ApplyResources(this.clmCloudType, "clmCloudType");
			this.clmCloudType.Name = "clmCloudType";
			this.clmCloudType.ReadOnly = true;
			this.clmCloudType.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// clmPath
			// 
			this.clmPath.DataPropertyName = "Path";
			this.clmPath.FillWeight = 142.0552F;
			resources.ApplyResources(this.clmPath, "clmPath");
			this.clmPath.Name = "clmPath";
			this.clmPath.ReadOnly = true;
			// 
			// clmDriveLetter
			// 
			this.clmDriveLetter.DataPropertyName = "DriveLetter";
			this.clmDriveLetter.FillWeight = 24.94954F;
			resources.ApplyResources(this.clmDriveLetter, "clmDriveLetter");
			this.clmDriveLetter.Name = "clmDriveLetter";
			this.clmDriveLetter.ReadOnly = true;
			// 
			// clmIsMapped
			// 
			this.clmIsMapped.DataPropertyName = "Enabled";
			this.clmIsMapped.FillWeight = 21.99019F;
			resources.ApplyResources(this.clmIsMapped, "clmIsMapped");
			this.clmIsMapped.Name = "clmIsMapped";
			this.clmIsMapped.ReadOnly = true;
			// 
			// btnAdd
			// 
			resources.ApplyResources(this.btnAdd, "btnAdd");
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.UseVisualStyleBackColor = true;
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnEdit
			// 
			resources.ApplyResources(this.btnEdit, "btnEdit");
			this.btnEdit.Name = "btnEdit";
			this.btnEdit.UseVisualStyleBackColor = true;
			this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// btnRemove
			// 
			resources.ApplyResources(this.btnRemove, "btnRemove");
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.UseVisualStyleBackColor = true;
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// lnkError
			// 
			resources.ApplyResources(this.lnkError, "lnkError");
			this.lnkError.Name = "lnkError";
			this.lnkError.TabStop = true;
			this.lnkError.UseCompatibleTextRendering = true;
			this.lnkError.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkError_LinkClicked);
			// 
			// lblDriverStatus
			// 
			resources.ApplyResources(this.lblDriverStatus, "lblDriverStatus");
			this.lblDriverStatus.Name = "lblDriverStatus";
			// 
			// btnInstallUninstall
			// 
			resources.ApplyResources(this.btnInstallUninstall, "btnInstallUninstall");
			this.btnInstallUninstall.Name = "btnInstallUninstall";
			this.btnInstallUninstall.UseVisualStyleBackColor = true;
			this.btnInstallUninstall.Click += new System.EventHandler(this.btnInstallUninstall_Click);
			// 
			// lblInstallDriver
			// 
			resources.ApplyResources(this.lblInstallDriver, "lblInstallDriver");
			this.lblInstallDriver.Name = "lblInstallDriver";
			// 
			// pictureDriverStatus
			// 
			resources.ApplyResources(this.pictureDriverStatus, "pictureDriverStatus");
			this.pictureDriverStatus.Name = "pictureDriverStatus";
			this.pictureDriverStatus.TabStop = false;
			// 
			// drivesPanel
			// 
			this.drivesPanel.Controls.Add(this.btnExplore);
			this.drivesPanel.Controls.Add(this.btnUnmount);
			this.drivesPanel.Controls.Add(this.btnMount);
			this.drivesPanel.Controls.Add(this.dataGridView);
			this.drivesPanel.Controls.Add(this.btnAdd);
			this.drivesPanel.Controls.Add(this.btnEdit);
			this.drivesPanel.Controls.Add(this.btnRemove);
			resources.ApplyResources(this.drivesPanel, "drivesPanel");
			this.drivesPanel.Name = "drivesPanel";
			// 
			// btnExplore
			// 
			resources.ApplyResources(this.btnExplore, "btnExplore");
			this.btnExplore.Name = "btnExplore";
			this.btnExplore.UseVisualStyleBackColor = true;
			this.btnExplore.Click += new System.EventHandler(this.btnExplore_Click);
			// 
			// btnUnmount
			// 
			resources.ApplyResources(this.btnUnmount, "btnUnmount");
			this.btnUnmount.Name = "btnUnmount";
			this.btnUnmount.UseVisualStyleBackColor = true;
			this.btnUnmount.Click += new System.EventHandler(this.btnUnmount_Click);
			// 
			// btnMount
			// 
			resources.ApplyResources(this.btnMount, "btnMount");
			this.btnMount.Name = "btnMount";
			this.btnMount.UseVisualStyleBackColor = true;
			this.btnMount.Click += new System.EventHandler(this.btnMount_Click);
			// 
			// btnUseAllUsersMode
			// 
			resources.ApplyResources(this.btnUseAllUsersMode, "btnUseAllUsersMode");
			this.btnUseAllUsersMode.Name = "btnUseAllUsersMode";
			this.btnUseAllUsersMode.UseVisualStyleBackColor = true;
			this.btnUseAllUsersMode.Click += new System.EventHandler(this.btnUseAllUsersMode_Click);
			// 
			// MappedDrives
			// 
			this.Name = "MappedDrives";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.panel.ResumeLayout(false);
			this.panel.PerformLayout();
			this.topPanel.ResumeLayout(false);
			this.topPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureDriverStatus)).EndInit();
			this.drivesPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
