/*
 * Runs a Windows Forms tray application. It drives a NotifyIcon, two context menus and a hidden
 * top-most form that owns dialogs and carries calls onto the UI thread. The constructor builds the
 * menus and hooks events from AlarmDispatcher, ServiceMonitor and ConnectionMonitor. It then
 * checks licensing and picks a starting tray state from the service status. Every state change
 * goes through SetState, which invokes TransitionTo on the hidden form's thread under a lock, so
 * the current state's Leave can block the switch before the new state's Enter runs. Menu-launched
 * dialogs are kept one at a time in fields that their Closed handlers reset to null.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.UI.Dialogs;
using TorbeRo.Drive.Remote;

/// <summary>
/// The app context.
/// </summary>
public class TrayApplicationContext : ApplicationContext
{
	/// <summary>
	/// Never shown. It owns message boxes and error dialogs, and its window handle is what lets
	/// SetState use Invoke, so the handle must exist before the first SetState call.
	/// </summary>
	private readonly Form hiddenForm;
	/// <summary>
	/// Replaced on every SetState call; holds the delegate passed to hiddenForm.Invoke.
	/// </summary>
	private StateSetter setStateMethod;
	/// <summary>
	/// Lock object taken by TransitionTo around reading and replacing currentState.
	/// </summary>
	private volatile object setStateSync = new object();
	/// <summary>
	/// Cached state instances, each created on first use by its matching property and reused
	/// afterwards. Reuse matters because TransitionTo and ShowUnregisteredForm compare states by
	/// reference.
	/// </summary>
	private TrayStateError errorState;
	private TrayStateStopped stoppedState;
	private TrayStateActive activeState;
	private TrayStateStatus statusState;
	private TrayStateWindow windowState;
	private TrayStateDisabled disabledState;

	/// <summary>
	/// Created in InitContextMenu, so the constructor must call that method before it wires
	/// BalloonTipClicked or hands the icon to TrayIconAnimator.
	/// </summary>
	internal NotifyIcon notifyIcon;
	internal TrayIconAnimator trayIconManager;
	internal ContextMenuStrip mainMenu;
	internal ContextMenuStrip trayMenu;
	/// <summary>
	/// Created hidden, and only when AppContext.IsMbs is false; in Mbs builds these fields stay
	/// null, so any user must check for null first.
	/// </summary>
	internal ToolStripMenuItem activationMenuItem;
	internal ToolStripMenuItem serviceMenuItem;
	internal ToolStripMenuItem releaseLicenseMenuItem;
	/// <summary>
	/// Its drop-down is cleared each time the main menu opens and rebuilt from the configured
	/// drives when the submenu itself opens.
	/// </summary>
	private ToolStripMenuItem mappedDrivesToolStripMenuItem;

	/// <summary>
	/// Each dialog field holds at most one open instance. A menu click activates the existing one
	/// if the field is non-null, and the Closed handler sets the field back to null so the next
	/// click creates a fresh dialog.
	/// </summary>
	private TorbeRo.Drive.UI.Dialogs.OptionsDialog optionsDialogInstance;
	private TorbeRo.Drive.UI.Dialogs.Counters counterDialog;
	private OperationsDialog operationsDialog;
	private MultipartUploadsDialog multipartUploadsDialog;
	private TorbeRo.Drive.UI.Dialogs.About aboutDialogInstance;
	private Diagnostic diagnosticForm;
	/// <summary>
	/// Set while a registration banner is shown modally; BannerFormClosed clears it.
	/// </summary>
	internal TorbeRo.Drive.UI.Dialogs.BaseBannerDialog currentBanner;
	/// <summary>
	/// Non-null while an update check is running; its Completed handler clears it.
	/// </summary>
	private UpdateChecker updateChecker;
	internal bool isInitialized;
	/// <summary>
	/// Cleared when a license release starts, and set back to true if the user declines or the
	/// release fails.
	/// </summary>
	internal bool isLicenseReleasePending;
	/// <summary>
	/// Starts as a TrayStateIdle and is replaced only inside TransitionTo.
	/// </summary>
	private TrayStateBase currentState;

	public Form HiddenForm
	{
		get { return this.hiddenForm; }
	}

	private TrayStateError ErrorState
	{
		get { return this.errorState ?? (this.errorState = new TrayStateError(this)); }
	}

	private TrayStateStopped StoppedState
	{
		get { return this.stoppedState ?? (this.stoppedState = new TrayStateStopped(this)); }
	}

	private TrayStateActive ActiveState
	{
		get { return this.activeState ?? (this.activeState = new TrayStateActive(this)); }
	}

	private TrayStateStatus StatusState
	{
		get { return this.statusState ?? (this.statusState = new TrayStateStatus(this)); }
	}

	private TrayStateWindow WindowState
	{
		get { return this.windowState ?? (this.windowState = new TrayStateWindow(this)); }
	}

	private TrayStateDisabled DisabledState
	{
		get { return this.disabledState ?? (this.disabledState = new TrayStateDisabled(this)); }
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="TrayApplicationContext"/> class.
	/// </summary>
	public TrayApplicationContext()
	{
		// The idle state must exist before the menus and event hooks, because icon clicks and
		// balloon clicks are forwarded to currentState.
		this.currentState = new TrayStateIdle(this);
		InitContextMenu();

		this.isInitialized = true;
		this.hiddenForm = new Form();
		this.hiddenForm.Visible = false;
		this.hiddenForm.Icon = AppContext.IsMbs ? IconProvider.GetBaseIcon() : TorbeRo.Drive.TrayApp.Properties.Resources.TordaFenDriveTray;
		this.hiddenForm.TopMost = true;

		// Reading Handle forces the window handle to be created on this thread. Control.Invoke in
		// SetState needs that handle, so without this line the first SetState would fail.
		var handle = this.hiddenForm.Handle;

		// Clicking any balloon resets whichever state is current at that moment.
		this.notifyIcon.BalloonTipClicked += (o, e) =>
			{
				this.currentState.Reset();
			};

		this.trayIconManager = new TrayIconAnimator();
		this.trayIconManager.SetTrayIcon(this.notifyIcon);

		// Handlers are attached before TryConnectToRemote, so any drive, message or health events
		// raised after connecting reach this class.
		var driveManager = AlarmDispatcher.Instance;
		driveManager.DriveStatusChanged += DriveManagerDriveStatusChanged;
		driveManager.MessageArrived += Notify;
		driveManager.HealtchChanged += Watchdog_HealthChanged;
		driveManager.TryConnectToRemote();
		// A service start only asks for fresh drive statuses; a service stop moves the tray to the
		// error state.
		ServiceMonitor.GetInstance().AddRunning(ServiceManagerServiceStarted);
		ServiceMonitor.GetInstance().AddStopped(ServiceManagerServiceStopped);
		ConnectionMonitor.Instance.ActivityChanged += ConnectionMonitorActivityChanged;

		// Checking current state
		var svcStatus = ServiceMonitor.GetInstance().GetServiceStatus();

		// The license check depends on the build: non-Mbs builds check here, before the folders
		// are created, while Mbs builds run CheckMBS after CreateData.
		if (!AppContext.IsMbs)
		{
			CheckLicenseStateFirstTime();
		}

		CreateData();

		if (AppContext.IsMbs)
		{
			CheckMBS();
		}

		AppContext.SetServicePriority();

		// When the service is not running, the tray enters the error state. Its balloon is
		// suppressed for this first transition in ActiveDirectoryGateway mode, then re-enabled so
		// later stops still show it.
		if (svcStatus != ServiceControllerStatus.Running)
		{
			this.ErrorState.SetBalloonEnabled(!AppContext.OptionsData.ActiveDirectoryGateway);
			this.ServiceManagerServiceStopped(null, null);
			this.ErrorState.SetBalloonEnabled(true);
			return;
		}

		// If a user is logged in, the state chosen by the license checks is kept. Otherwise the
		// tray goes to the error state and drive statuses are requested.
		if (driveManager.UserLogged())
		{
			return;
		}

		SetState(this.ErrorState);
		driveManager.UpdateDriveStatuses();
	}

	/// <summary>
	/// Creates the bin and config folders when they are missing. Directory.CreateDirectory also
	/// creates missing parent folders.
	/// </summary>
	private void CreateData()
	{
		if (!System.IO.Directory.Exists(AppContext.BinFolder))
			System.IO.Directory.CreateDirectory(AppContext.BinFolder);

		if (!System.IO.Directory.Exists(AppContext.ConfigFolder))
			System.IO.Directory.CreateDirectory(AppContext.ConfigFolder);
	}

	/// <summary>
	/// Shows an alarm message as a balloon with a 5000 ms timeout. Error and Warning types map to
	/// the matching ToolTipIcon, and every other type stays Info. While the Options dialog is open
	/// the message is dropped, unless forceDisplay is true.
	/// </summary>
	private void Notify(TorbeRo.Drive.Remote.AlarmMessage msg, bool forceDisplay = false)
	{
		if (this.optionsDialogInstance != null && forceDisplay == false)
			return;
		notifyIcon.BalloonTipTitle = AppContext.ProductNumeLung;
		notifyIcon.BalloonTipText = msg.Message;
		notifyIcon.BalloonTipIcon = ToolTipIcon.Info;
		if (msg.MessageType == AlarmMessageType.Error)
			notifyIcon.BalloonTipIcon = ToolTipIcon.Error;
		if (msg.MessageType == AlarmMessageType.Warning)
			notifyIcon.BalloonTipIcon = ToolTipIcon.Warning;
		notifyIcon.ShowBalloonTip(5000);
	}

	/// <summary>
	/// Re-runs the same license check the constructor used for the current build type.
	/// </summary>
	private void Watchdog_HealthChanged(object sender, EventArgs e)
	{
		if (AppContext.IsMbs)
		{
			CheckMBS();
			return;
		}
		CheckLicenseStateFirstTime();
	}

	/// <summary>
	/// Checks the MBS.
	/// </summary>
	private void CheckMBS()
	{
		// A valid Mbs license moves the tray to the active state. An exception from the check is
		// logged and then handled like an invalid license.
		try
		{
			if (TorbeRo.Drive.Utils.MbsHelper.CheckLicense(AppContext.GlobalOptions.MbsSettings))
			{
				// valid license present.
				this.SetState(this.ActiveState);
				return;
			}
		}
		catch (Exception e)
		{
			Log.LogError(AppInfo.MBSCheck, e);
		}

		// Beta builds skip the registration banner and leave the state unchanged.
		if (AppContext.IsBetaBuild)
			return;

		// must show registration wizard.
		this.currentBanner = new UnregisteredFormMbs();
		// The banner is shown modally and disposed when the using block ends. Setting WindowShown
		// to true means that cancelling the banner makes BannerFormClosed exit the application.
		using (this.currentBanner)
		{
			currentBanner.FormClosed += this.BannerFormClosed;
			this.WindowState.WindowShown = true;
			SetState(this.WindowState);
			currentBanner.ShowDialog();
		}
	}

	/// <summary>
	/// Checks the license state first time.
	/// </summary>
	private void CheckLicenseStateFirstTime()
	{
		// Fast path: with drives present and a valid license, the tray becomes active immediately.
		if (AlarmDispatcher.Instance.HasDrives && LicenseManager<LicenseService>.IsLicenseValid())
		{
			this.SetState(this.ActiveState);
			return;
		}

		Exception ex;
		// Outcome table: with LastInfoCode NoError, needRegister true gives the active state and
		// false gives the status state. With any other code, true gives active; false gives active
		// plus an error dialog in beta builds, or the registration banner with ex otherwise.
		var needRegister = LicenseErrorChecker.CanContinue(out ex);
		if (AlarmDispatcher.Instance.LastInfoCode == InformationCode.NoError)
		{
			if (needRegister)
			{
				this.SetState(this.ActiveState);
				return;
			}

			// NO ERROR --> need to register;
			this.SetState(this.StatusState);
			return;
		}
		else
		{
			// PROBLEM,
			if (needRegister)
			{
				this.SetState(this.ActiveState);
				return;
			}
			// In beta builds a service problem still leaves the tray active. The dialog text is
			// built from NoserviceConnection, and the wrapped exception from
			// PotentialAVProductProblem with AntiVirusName.
			if (AppContext.IsBetaBuild)
			{
				this.SetState(this.ActiveState);
				TorbeRo.Drive.UI.Dialogs.ErrorForm.Show(
					this.hiddenForm,
					String.Format(AppInfo.NoserviceConnection, AppContext.ProductNumeLung),
					new Exception(string.Format(AppInfo.PotentialAVProductProblem, AppContext.AntiVirusName)));
				return;
			}
			else
			{
				ShowUnregisteredForm(ex);
			}
		}
	}

	/// <summary>
	/// Shows the registration banner modally, entering the window state first. WindowShown is true
	/// unless the tray was in the status state, and that flag decides whether cancelling exits.
	/// Only a WebException is handed to the form; null or any other exception leaves its Exception
	/// property null.
	/// </summary>
	private void ShowUnregisteredForm(Exception exception)
	{
		using (this.currentBanner = new UnregisteredForm())
		{
			currentBanner.FormClosed += this.BannerFormClosed;
			this.WindowState.WindowShown = this.currentState != this.StatusState;
			SetState(this.WindowState);
			((UnregisteredForm)this.currentBanner).Exception = null;
			if (exception is WebException)
			{
				((UnregisteredForm)this.currentBanner).Exception = exception;
			}
			currentBanner.ShowDialog();
		}
	}

	/// <summary>
	/// Sets the state.
	/// </summary>
	/// <param name='newState'>
	/// The state to enter.
	/// </param>
	public void TransitionTo(TrayStateBase newState)
	{
		// Monitor.Enter with a ref flag means the finally block releases the lock only if it was
		// actually taken, even when Enter itself is interrupted.
		var mustBeLocked = false;
		try
		{
			Monitor.Enter(this.setStateSync, ref mustBeLocked);
			// Moving to the current state does nothing. If Leave returns false, the old state
			// stays and the new state's Enter is never called.
			if (this.currentState == newState)
				return;
			if (this.currentState != null)
				if (this.currentState.Leave() == false)
				{
					return;
				}
			// currentState is assigned before Enter, so if Enter throws, the context already
			// points at the new state.
			this.currentState = newState;
			this.currentState.Enter();
		}
		finally
		{
			if (mustBeLocked)
				Monitor.Exit(this.setStateSync);
		}
	}

	private void SetState(TrayStateBase newState)
	{
		// Invoke runs TransitionTo on the thread that owns hiddenForm's handle and blocks until it
		// returns. This lets ServiceMonitor and AlarmDispatcher callbacks change state from other
		// threads. When called on the owning thread, the delegate runs directly.
		this.setStateMethod = new StateSetter(TransitionTo);
		this.hiddenForm.Invoke(this.setStateMethod, newState);
	}

	/// <summary>
	/// Builds mainMenu, creates the NotifyIcon, then builds trayMenu. Menu contents depend on flags
	/// read only once here. ActiveDirectoryGateway changes labels and removes the multipart uploads
	/// item. IsMbs removes the license and help items and the update check. Beta builds also drop
	/// the update check.
	/// </summary>
	private void InitContextMenu()
	{
		// Menu items
		this.mainMenu = new ContextMenuStrip();
		// AutoSize is off so the size can be set from GetMenuSize, both here and each time the
		// menu opens.
		this.mainMenu.AutoSize = false;
		this.mainMenu.Opening += new CancelEventHandler(this.TrayAppMenuOpening);
		this.mainMenu.RenderMode = ToolStripRenderMode.System;

		// Mapped drives:
		mappedDrivesToolStripMenuItem = new ToolStripMenuItem(TorbeRo.Drive.TrayApp.Properties.Resources.strMappedDrivesMenuItemText);
		mappedDrivesToolStripMenuItem.DropDownOpening += new EventHandler(mappedDrivesToolStripMenuItem_DropDownOpening);

		mainMenu.Items.Add(mappedDrivesToolStripMenuItem);
		mainMenu.Items.Add(new ToolStripSeparator());


		mainMenu.Items.Add(TorbeRo.Drive.TrayApp.Properties.Resources.strOptionsMenuItemText, TorbeRo.Drive.TrayApp.Properties.Resources.options16, this.OptionsDialog);

		mainMenu.Items.Add(AppInfo.CountersMenuItem, null, this.CounterItem);
		mainMenu.Items.Add(AppInfo.OperationsMenuItem, null, this.OperationsItem);

		if (!AppContext.OptionsData.ActiveDirectoryGateway && !AppContext.IsMbs)
			mainMenu.Items.Add(AppInfo.MultipartUploadsMenuItem, null, this.MultipartUploadsItem);

		mainMenu.Items.Add(new ToolStripSeparator());

		if (!AppContext.IsMbs && !AppContext.IsBetaBuild)
			mainMenu.Items.Add(TorbeRo.Drive.TrayApp.Properties.Resources.strCheckForUpdateMenuItemText, null, this.CheckForUpdate);

		mainMenu.Items.Add(TorbeRo.Drive.TrayApp.Properties.Resources.strDiagnosticMenuItemText, null, this.DiagnosticItem);

		mainMenu.Items.Add(new ToolStripSeparator());

		// In gateway mode this item uses the isolate label and is not bold. In either mode a click
		// goes through the confirmation in StopDrive.
		ToolStripMenuItem unmountAll = new ToolStripMenuItem(AppContext.OptionsData.ActiveDirectoryGateway ? AppInfo.IsolateDriveMenuItem : AppInfo.UnmountAllDrivesMenuItem, null, this.StopToolStripMenuItem);
		if (!AppContext.OptionsData.ActiveDirectoryGateway)
			MenuItemHelper.SetBold(unmountAll);
		mainMenu.Items.Add(unmountAll);

		mainMenu.Items.Add(new ToolStripSeparator());

		if (!AppContext.IsMbs)
		{
			// The label is formatted with D()'s result through ToShortDateString, or "-" when that
			// result is null.
			this.activationMenuItem = new ToolStripMenuItem(String.Format(TorbeRo.Drive.TrayApp.Properties.Resources.strProductActivationMenuItemText, LicenseManager<LicenseService>.D()?.ToShortDateString() ?? "-"), null, this.EnterLicense);
			this.activationMenuItem.Visible = false;
			mainMenu.Items.Add(this.activationMenuItem);

			this.releaseLicenseMenuItem = new ToolStripMenuItem(TorbeRo.Drive.TrayApp.Properties.Resources.strReleaseLicenseMenuItemText, null, this.ReleaseLicense);
			this.releaseLicenseMenuItem.Visible = false;
			mainMenu.Items.Add(this.releaseLicenseMenuItem);

			mainMenu.Items.Add(TorbeRo.Drive.TrayApp.Properties.Resources.strHelpMenuItemText, null, this.HelpLink);
		}
		mainMenu.Items.Add(TorbeRo.Drive.TrayApp.Properties.Resources.strAboutMenuItemText, null, this.About);
		mainMenu.Items.Add(new ToolStripSeparator());
		mainMenu.Items.Add(TorbeRo.Drive.TrayApp.Properties.Resources.strExitMenuItemText, null, this.OnExitClicked);
		// Computed after every item has been added; hidden items do not count toward the size.
		mainMenu.Size = GetMenuSize(mainMenu.Items);

		this.notifyIcon = new NotifyIcon();

		// Starting icon: the cached Mbs icon or the disabled tray icon.
		this.notifyIcon.Icon = AppContext.IsMbs ? IconProvider.GetCachedIcon() : TorbeRo.Drive.TrayApp.Properties.Resources.DriveTrayDisabled;
		this.notifyIcon.Text = AppContext.ProductNumeLung + AppInfo.TrayIconText;
		this.notifyIcon.Visible = true;

		// Clicks on the icon are routed to the current state, which decides how to respond.
		this.notifyIcon.MouseClick += this.TrayAppMouseClick;

		this.trayMenu = new ContextMenuStrip();
		this.trayMenu.RenderMode = ToolStripRenderMode.System;

		trayMenu.Items.Add(TorbeRo.Drive.TrayApp.Properties.Resources.strOptionsMenuItemText, TorbeRo.Drive.TrayApp.Properties.Resources.options16, this.OptionsDialog);
		trayMenu.Items.Add(new ToolStripSeparator());

		// Labelled to start the gateway or the drive. Clicking it runs the parameterless
		// UnmountDrives, which enters the stopped state and then releases the RAM cache or checks
		// cached drives.
		this.serviceMenuItem = new ToolStripMenuItem(AppContext.OptionsData.ActiveDirectoryGateway ? AppInfo.StartGateway : AppInfo.StartCloudDrive, null, this.UnmountDrives);
		if (!AppContext.OptionsData.ActiveDirectoryGateway)
			MenuItemHelper.SetBold(this.serviceMenuItem);
		trayMenu.Items.Add(this.serviceMenuItem);
		trayMenu.Items.Add(new ToolStripSeparator());

		if (!AppContext.IsMbs && !AppContext.IsBetaBuild)
			trayMenu.Items.Add(TorbeRo.Drive.TrayApp.Properties.Resources.strCheckForUpdateMenuItemText, null, this.CheckForUpdate);

		trayMenu.Items.Add(TorbeRo.Drive.TrayApp.Properties.Resources.strDiagnosticMenuItemText, null, this.DiagnosticItem);
		trayMenu.Items.Add(new ToolStripSeparator());

		if (!AppContext.IsMbs)
		{
			trayMenu.Items.Add(TorbeRo.Drive.TrayApp.Properties.Resources.strReleaseLicenseMenuItemText, null, this.ReleaseLicense);
			trayMenu.Items.Add(TorbeRo.Drive.TrayApp.Properties.Resources.strHelpMenuItemText, null, this.HelpLink);
		}
		trayMenu.Items.Add(TorbeRo.Drive.TrayApp.Properties.Resources.strAboutMenuItemText, null, this.About);
		trayMenu.Items.Add(new ToolStripSeparator());
		trayMenu.Items.Add(TorbeRo.Drive.TrayApp.Properties.Resources.strExitMenuItemText, null, this.OnExitClicked);
	}

	/// <summary>
	/// Adds up the heights of items whose Available is true and takes the widest of them, then pads
	/// the width by 1 and the height by 5. Example: available items 22, 6 and 22 high and 150, 150
	/// and 120 wide give 151 x 55. A hidden item adds nothing because Visible false makes Available
	/// false.
	/// </summary>
	public static Size GetMenuSize(ToolStripItemCollection items)
	{
		int height = 0;
		int width = 0;
		foreach (ToolStripItem item in items)
		{
			if (item.Available)
			{
				height += item.Height;
				width = Math.Max(width, item.Width);
			}
		}
		return new Size(width + 1, height + 5);
	}

	private void ServiceManagerServiceStopped(object sender, EventArgs e)
	{
		SetState(this.ErrorState);
	}

	private void ServiceManagerServiceStarted(object sender, EventArgs e)
	{
		AlarmDispatcher.Instance.UpdateDriveStatuses();
	}

	/// <summary>
	/// Shows a balloon only for the first configured drive whose ID matches; an unknown ID produces
	/// no balloon at all.
	/// </summary>
	private void DriveManagerDriveStatusChanged(string driveId, TorbeRo.CbfsInterface.Cbfs.DriveStatus status)
	{
		foreach (MappedDriveSettings driveConfig in AppContext.MappedDrives.MappedDriveCollection)
		{
			if (driveConfig.ID == driveId)
			{
				this.notifyIcon.BalloonTipTitle = AppContext.ProductNumeLung;
				this.notifyIcon.BalloonTipText = String.Format(AppInfo.DriveStatusInfo, driveConfig.DriveLetter, StatusTexts.GetDriveStatusText(status));
				this.notifyIcon.BalloonTipIcon = ToolTipIcon.Info;
				this.notifyIcon.ShowBalloonTip(5000);
				break;
			}
		}
	}

	private void ConnectionMonitorActivityChanged(object sender, EventArgs e)
	{
		// Calls Start while ConnectionMonitor reports activity, and PlayOnce when it does not.
		if (ConnectionMonitor.Instance.IsActive)
		{
			this.trayIconManager.Start();
			return;
		}
		this.trayIconManager.PlayOnce();
	}

	private void TrayAppMouseClick(object sender, MouseEventArgs e)
	{
		this.currentState.HandleClick(sender, e);
	}

	/// <summary>
	/// Queues a button-down record and a button-up record in one SendInput call. Type 0 marks each
	/// record as mouse input, and the last argument is the size of a single record, as SendInput
	/// expects. The EventArgs signature lets this method serve as an event handler.
	/// </summary>
	internal void SendSystemCommand(object sender, EventArgs e)
	{
		Input[] inputs = new Input[2];

		// right button down, absolute coordinates
		MouseInput buttonDown = new MouseInput();
		buttonDown.Flags = 0x8008u;

		// right button up, absolute coordinates
		MouseInput buttonUp = new MouseInput();
		buttonUp.Flags = 0x8010u;

		InputUnion downData = new InputUnion();
		downData.Mouse = buttonDown;
		InputUnion upData = new InputUnion();
		upData.Mouse = buttonUp;

		inputs[0] = new Input();
		inputs[0].Type = 0;
		inputs[0].Data = downData;
		inputs[1] = new Input();
		inputs[1].Type = 0;
		inputs[1].Data = upData;

		NativeInput.SendInput(2u, inputs, Marshal.SizeOf(inputs[0]));
	}

	/// <summary>
	/// Resets the drive submenu to a single placeholder item, so the real list is built only when
	/// that submenu opens.
	/// </summary>
	private void TrayAppMenuOpening(object sender, CancelEventArgs e)
	{
		// adjust the size
		mainMenu.Size = GetMenuSize(mainMenu.Items);
		mappedDrivesToolStripMenuItem.DropDownItems.Clear();
		mappedDrivesToolStripMenuItem.DropDownItems.Add(AppInfo.Looking);
	}

	private void mappedDrivesToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
	{
		// Rebuilds the list from NetSettings and, outside gateway mode, from DaSettings. An empty
		// result gives one disabled placeholder item.
		mappedDrivesToolStripMenuItem.DropDownItems.Clear();
		if (AppContext.NetSettings != null)
			MountedOnNetwork(AppContext.NetSettingsId, AppContext.NetSettings);
		if ((AppContext.OptionsData.ActiveDirectoryGateway == false) && (AppContext.DaSettings != null))
			MountedOnNetwork(AppContext.DaSettingsId, AppContext.DaSettings);
		if (mappedDrivesToolStripMenuItem.DropDownItems.Count < 1)
		{
			var toolMenuItem = new ToolStripMenuItem(AppInfo.NoDriveMenuItem);
			toolMenuItem.Enabled = false;
			mappedDrivesToolStripMenuItem.DropDownItems.Add(toolMenuItem);
		}
		else
		{
			// Items are copied out before Clear and then re-added sorted by Text, using the
			// default culture-aware string order. Example: "Z: ..." and "E: ..." come back as E
			// first, then Z.
			var items = new ToolStripDropDownItem[mappedDrivesToolStripMenuItem.DropDownItems.Count];
			mappedDrivesToolStripMenuItem.DropDownItems.CopyTo(items, 0);
			mappedDrivesToolStripMenuItem.DropDownItems.Clear();
			var sortedItems = from item in items orderby ((ToolStripDropDownItem)item).Text select item;
			foreach (var item in sortedItems)
				mappedDrivesToolStripMenuItem.DropDownItems.Add(item);
		}
	}

	/// <summary>
	/// Adds one submenu item for each drive whose account exists and fits the mode. Gateway mode
	/// keeps accounts with SGSettings; otherwise accounts without SGSettings are kept, or every
	/// account in Mbs builds. A drive whose AccountID matches no account is logged and skipped.
	/// </summary>
	private void MountedOnNetwork(MappedDrives drives, Accounts accounts)
	{
		foreach (MappedDriveSettings driveConfig in drives.MappedDriveCollection)
		{
			var accountConf = accounts.SettingsCollection.FirstOrDefault(t => t.ID == driveConfig.AccountID);
			if (accountConf == null)
			{
				Log.LogWarnFormat(AppInfo.BadAccountId, driveConfig.AccountID);
				continue;
			}
			var driveInfo = AlarmDispatcher.Instance.GetDriveInfo(driveConfig.ID);
			// Only the Mounted status counts as mounted. Any other status enables Mount and
			// disables Unmount and Explore.
			var isMounted = (driveInfo.DriveStatus == TorbeRo.CbfsInterface.Cbfs.DriveStatus.Mounted);
			var doShow = AppContext.OptionsData.ActiveDirectoryGateway
				? accountConf.SGSettings != null
				: accountConf.SGSettings == null || AppContext.IsMbs;
			if (doShow == true)
			{
				// The default image is the application icon scaled to 16x16. Outside Mbs builds, a
				// per-cloud-type image replaces it when the table has the type. A null image from
				// that table is logged and the drive is skipped.
				var itemImage = new Bitmap(AppContext.CloudDriveIcon.ToBitmap(), new Size(16, 16));
				if (TorbeRo.Drive.UI.Utils.CloudStorageHelper.StoragesResources.ContainsKey(accountConf.CloudType) && !AppContext.IsMbs)
				{
					itemImage = TorbeRo.Drive.UI.Utils.CloudStorageHelper.StoragesResources[accountConf.CloudType].Image16;
				}
				if (itemImage == null)
				{
					Log.LogWarnFormat(AppInfo.BadCloudType, accountConf.CloudType);
					continue;
				}
				// Unmounted drives get their image passed through BitmapProcessor.MakeTransparent.
				if (!isMounted)
					itemImage = BitmapProcessor.MakeTransparent(itemImage);

				// A null or empty VolumeLabel falls back to the default volume label resource.
				ToolStripMenuItem item = new ToolStripMenuItem(
						String.Format(AppInfo.DriveContainer,
							driveConfig.DriveLetter,
							(String.IsNullOrEmpty(driveConfig.VolumeLabel) ? TorbeRo.Drive.TrayApp.Properties.Resources.strDefaultVolumeLabel : driveConfig.VolumeLabel)
							),
						itemImage,
						this.DriveItemClick);

				var mountItem = new ToolStripMenuItem(AppInfo.DriveMount);
				mountItem.Click += new EventHandler(this.MountItemClick);
				mountItem.Enabled = !isMounted;
				// Each Tag carries the drive settings, so the click handlers can cast it back and
				// use the drive's ID or letter.
				mountItem.Tag = driveConfig;
				var unmountItem = new ToolStripMenuItem(AppInfo.DriveUnmount);
				unmountItem.Click += new EventHandler(this.UnmountItemClick);
				unmountItem.Enabled = isMounted;
				unmountItem.Tag = driveConfig;
				var exploreItem = new ToolStripMenuItem(AppInfo.DriveExplore);
				exploreItem.Enabled = isMounted;
				exploreItem.Click += new EventHandler(this.ExploreItemClick);
				exploreItem.Tag = driveConfig;

				item.DropDownItems.Add(mountItem);
				item.DropDownItems.Add(unmountItem);
				item.DropDownItems.Add(exploreItem);

				mappedDrivesToolStripMenuItem.DropDownItems.Add(item);
			}
		}
	}

	private void DriveItemClick(object sender, EventArgs e)
	{
	}

	private void ExploreItemClick(object sender, EventArgs e)
	{
		// Opens the drive by passing the DriveExploreLink text to Process.Start. A failure is
		// logged and shown in an error dialog, and is not rethrown.
		var drive = (MappedDriveSettings)((ToolStripMenuItem)sender).Tag;
		string link = String.Format(AppInfo.DriveExploreLink, drive.DriveLetter);
		try
		{
			Process.Start(link);
		}
		catch (Exception ex)
		{
			Log.LogError(String.Format(AppInfo.FailedToExploreDrive, link), ex);
			TorbeRo.Drive.UI.Dialogs.ErrorForm.Show(this.hiddenForm, AppInfo.FailedToShowDrive, ex);
		}
	}

	private void UnmountItemClick(object sender, EventArgs e)
	{
		// Mount and unmount only forward the drive ID to AlarmDispatcher; this class changes no
		// state here.
		var drive = (MappedDriveSettings)((ToolStripMenuItem)sender).Tag;
		AlarmDispatcher.Instance.Unmount(drive.ID);
	}

	private void MountItemClick(object sender, EventArgs e)
	{
		var drive = (MappedDriveSettings)((ToolStripMenuItem)sender).Tag;
		AlarmDispatcher.Instance.Mount(drive.ID);
	}

	/// <summary>
	/// Brings an open Options dialog to the front. Otherwise it creates one and shows it only if
	/// Activation() returns true; if not, the instance is discarded so the next click tries again.
	/// While the field is non-null, Notify drops alarm balloons.
	/// </summary>
	private void OptionsDialog(object sender, EventArgs e)
	{
		if (this.optionsDialogInstance != null)
		{
			this.optionsDialogInstance.Activate();
			return;
		}

		this.optionsDialogInstance = new TorbeRo.Drive.UI.Dialogs.OptionsDialog();
		if (this.optionsDialogInstance.Activation() == true)
		{
			this.optionsDialogInstance.ShowInTaskbar = true;
			this.optionsDialogInstance.Show();
			this.optionsDialogInstance.Closed += this.OptionsDialogClosed;
			this.optionsDialogInstance.RestartService += new EventHandler(this.OptionsDialogRestartService);
		}
		else
		{
			this.optionsDialogInstance = null;
		}
	}

	private void OptionsDialogClosed(object sender, EventArgs e)
	{
		this.optionsDialogInstance = null;
	}

	/// <summary>
	/// Only announces the restart with a 5000 ms balloon; nothing is restarted here.
	/// </summary>
	private void OptionsDialogRestartService(object sender, EventArgs e)
	{
		this.notifyIcon.BalloonTipTitle = AppContext.ProductNumeLung;
		this.notifyIcon.BalloonTipText = String.Format(AppInfo.ServiceRestarting, AppContext.ServiceName);
		this.notifyIcon.BalloonTipIcon = ToolTipIcon.Info;
		this.notifyIcon.ShowBalloonTip(5000);
	}

	internal void OnExitClicked(object sender, EventArgs e)
	{
		this.ExitDrive();
	}

	private void ExitDrive()
	{
		// The icon is hidden before ExitThread ends the message loop, so it does not stay behind
		// in the notification area.
		this.notifyIcon.Visible = false;
		this.ExitThread();
	}

	/// <summary>
	/// Uses the same single-instance pattern as the other menu dialogs, with CounterDialogClosed
	/// clearing the field.
	/// </summary>
	private void CounterItem(object sender, EventArgs e)
	{
		if (this.counterDialog != null)
		{
			this.counterDialog.Activate();
			return;
		}

		this.counterDialog = new TorbeRo.Drive.UI.Dialogs.Counters();
		this.counterDialog.ShowInTaskbar = true;
		this.counterDialog.Show();
		this.counterDialog.Closed += this.CounterDialogClosed;
	}

	private void OperationsItem(object sender, EventArgs e)
	{
		if (this.operationsDialog != null)
		{
			this.operationsDialog.Activate();
			return;
		}

		this.operationsDialog = new OperationsDialog();
		this.operationsDialog.ShowInTaskbar = true;
		this.operationsDialog.Show();
		this.operationsDialog.Closed += this.OperationsDialogClosed;
	}

	private void MultipartUploadsItem(object sender, EventArgs e)
	{
		if (this.multipartUploadsDialog != null)
		{
			this.multipartUploadsDialog.Activate();
			return;
		}

		this.multipartUploadsDialog = new MultipartUploadsDialog();
		this.multipartUploadsDialog.ShowInTaskbar = true;
		this.multipartUploadsDialog.Show();
		this.multipartUploadsDialog.Closed += this.MultipartUploadsDialogClosed;
	}

	private void StopToolStripMenuItem(object sender, EventArgs e)
	{
		this.StopDrive();
	}

	/// <summary>
	/// Asks for confirmation and stops the drive.
	/// </summary>
	private void StopDrive()
	{
		// The default button is No, so pressing Enter cancels. On Yes, gateway mode logs and calls
		// StoppingService on AlarmDispatcher, and every other mode goes through StopService.
		var result = MessageBox.Show(this.hiddenForm, TorbeRo.Drive.TrayApp.Properties.Resources.strThisCommandWillUnmountAllDrives, String.Format(TorbeRo.Drive.TrayApp.Properties.Resources.strStopTordaFenDrive, AppContext.ProductNumeLung), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
		if (result == DialogResult.Yes)
		{
			if (AppContext.OptionsData.ActiveDirectoryGateway)
			{
				Log.LogInfoFormat(AppInfo.ReleasingCache, new object[0]);
				AlarmDispatcher.Instance.StoppingService();
			}
			else
			{
				this.StopService();
			}
		}
		return;

	}

	/// <summary>
	/// Checks for update.
	/// </summary>
	private void CheckForUpdate(object sender, EventArgs e)
	{
		this.ShowUpdateDialog(false);
	}

	/// <summary>
	/// Checks for update.
	/// </summary>
	internal void ShowUpdateDialog(bool forceUpdate)
	{
		// isInitialized is cleared on every call, even when a check is already running and the
		// method returns at once.
		this.isInitialized = false;
		if (this.updateChecker != null)
			return;
		this.updateChecker = new UpdateChecker();
		this.updateChecker.Completed += UpdateCheckerClosed;
		this.updateChecker.CheckForUpdates(forceUpdate);
	}

	private void UpdateCheckerClosed(object sender, EventArgs e)
	{
		this.updateChecker = null;
	}

	/// <summary>
	/// Opens a Diagnostic form centred on screen with its log link hidden, following the
	/// single-instance pattern.
	/// </summary>
	private void DiagnosticItem(object sender, EventArgs e)
	{
		if (this.diagnosticForm != null)
		{
			this.diagnosticForm.Activate();
			return;
		}

		this.diagnosticForm = new TorbeRo.Drive.UI.Dialogs.Diagnostic();
		this.diagnosticForm.ShowLinkToLog = false;
		this.diagnosticForm.StartPosition = FormStartPosition.CenterScreen;
		this.diagnosticForm.ShowInTaskbar = true;
		this.diagnosticForm.Show();
		this.diagnosticForm.Closed += this.TrayAppDiagnosticItemDlgClosed;
	}

	private void CounterDialogClosed(object sender, EventArgs e)
	{
		this.counterDialog = null;
	}

	private void OperationsDialogClosed(object sender, EventArgs e)
	{
		this.operationsDialog = null;
	}

	private void TrayAppDiagnosticItemDlgClosed(object sender, EventArgs e)
	{
		this.diagnosticForm = null;
	}

	private void MultipartUploadsDialogClosed(object sender, EventArgs e)
	{
		this.multipartUploadsDialog = null;
	}


	private void HelpLink(object sender, EventArgs e)
	{
		try
		{
			// ShowHelp takes a parent control, so a new unattached Control is passed. Any failure
			// is only logged.
			Help.ShowHelp(new Control(), AppInfo.HelpFile);
		}
		catch (Exception exception)
		{
			Log.LogError(AppInfo.HelpFailed, exception);
		}
	}

	/// <summary>
	/// About dialog
	/// </summary>
	private void About(object sender, EventArgs e)
	{
		if (this.aboutDialogInstance != null)
		{
			this.aboutDialogInstance.Activate();
			return;
		}
		this.aboutDialogInstance = new TorbeRo.Drive.UI.Dialogs.About();
		this.aboutDialogInstance.StartPosition = FormStartPosition.CenterScreen;
		this.aboutDialogInstance.ShowInTaskbar = true;
		this.aboutDialogInstance.Show();
		this.aboutDialogInstance.Closed += new EventHandler(this.AboutDialogClosed);
	}

	private void AboutDialogClosed(object sender, EventArgs e)
	{
		this.aboutDialogInstance = null;
	}

	private void UnmountDrives(object sender, EventArgs e)
	{
		this.UnmountDrives();
	}


	private void EnterLicense(object sender, EventArgs e)
	{
		this.ShowUnregisteredForm(null);
	}

	private void ReleaseLicense(object sender, EventArgs e)
	{
		// Releasing requires a valid license; otherwise the method logs and does nothing more.
		if (LicenseManager<LicenseService>.IsLicenseValid() == false)
		{
			Log.LogError(AppInfo.NoValidLicense);
			return;
		}

		// The current state is captured before the switch to the disabled state, so it can be
		// restored if the release does not happen.
		var current = this.currentState;

		this.isLicenseReleasePending = false;
		SetState(this.DisabledState);

		// The tray stays disabled while this confirmation is open. Declining restores the saved
		// state and marks the release as pending.
		DialogResult result = MessageBox.Show(this.hiddenForm, TorbeRo.Drive.TrayApp.Properties.Resources.strAfterReleasingLicense, AppContext.ProductNumeLung, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
		if (result != DialogResult.Yes)
		{
			this.isLicenseReleasePending = true;
			SetState(current);
			return;
		}

		LicenseStatus st = LicenseManager<LicenseService>.ReleaseLicense();
		// LicenseValidOrUnknown and LicenseExpired count as released: the service is stopped, and
		// the finally block exits the application even if StopService throws. Any other status
		// shows an error, marks the release pending and restores the saved state.
		switch (st)
		{
			case LicenseStatus.LicenseValidOrUnknown:
			case LicenseStatus.LicenseExpired:
				{
					try
					{
						this.StopService();
					}
					finally
					{
						this.ExitDrive();
					}
					break;
				}
			default:
				{
					MessageBoxHelper.ShowError(this.hiddenForm, AppInfo.ErrorFailedToReleaseLicense, AppContext.ProductNumeLung);
					this.isLicenseReleasePending = true;
					SetState(current);
					break;
				}
		}
	}

	/// <summary>
	/// The banner's DialogResult picks the next step. OK runs UnmountDrives and goes active, and
	/// Yes goes to the status state. Any other result exits when WindowShown is true, after setting
	/// Tag to ReactivationCancelled; otherwise it also goes to the status state. currentBanner is
	/// cleared because the using block in the caller disposes the form.
	/// </summary>
	private void BannerFormClosed(object sender, FormClosedEventArgs e)
	{
		DialogResult res = ((Form)sender).DialogResult;
		this.currentBanner = null;
		if (res == DialogResult.OK)
		{
			// Show Tray new state:
			this.UnmountDrives();
			SetState(this.ActiveState);
			return;
		}
		else if (res == DialogResult.Yes)
		{
			SetState(this.StatusState);
			return;
		}
		else if (this.WindowState.WindowShown == true)
		{
			this.Tag = AppInfo.ReactivationCancelled;
			this.OnExitClicked(sender, e);
			return;
		}

		SetState(this.StatusState);
	}

	private void StopService()
	{
		// Closes the registry key first. Gateway mode, or having no cached drives, stops the
		// service directly; otherwise CheckBeforeShutdown decides. A false result returns early,
		// so neither the error state nor RefreshStatus is reached.
		ServiceMonitor.GetInstance().CloseRegistryKey();
		try
		{
			if (AppContext.OptionsData.ActiveDirectoryGateway || !MenuItemHelper.HasCachedDrives())
			{
				ServiceMonitor.GetInstance().StopService();
			}
			else
			{
				if (!CheckCachedDrives.CheckBeforeShutdown(this.hiddenForm))
					return;
			}
			// After a successful stop the tray shows the error state. Exceptions are logged and
			// shown, and RefreshStatus still runs after them.
			SetState(this.ErrorState);
		}
		catch (Exception exc)
		{
			Log.LogError(AppInfo.FailedToStopCachingProcessTitle, exc);
			TorbeRo.Drive.UI.Dialogs.ErrorForm.Show(this.hiddenForm, AppInfo.FailedToStopCachingProcessTitle, exc);
		}
		ServiceMonitor.GetInstance().RefreshStatus();
	}

	private void UnmountDrives()
	{
		ServiceMonitor.GetInstance().CloseRegistryKey();
		// The stopped state is entered before any check, so it remains when the service turns out
		// to be still running. That early return skips the final RefreshStatus.
		SetState(this.StoppedState);
		try
		{
			ServiceMonitor.GetInstance().RefreshStatus();

			if (ServiceMonitor.GetInstance().GetServiceStatus() == ServiceControllerStatus.Running)
			{
				Log.LogInfo(AppInfo.ServiceRunningException);
				return;
			}

			// With gateway mode or no cached drives, the RAM cache is released. Otherwise
			// CheckBeforeRestart decides, and a false result or any exception moves the tray to
			// the error state.
			if (AppContext.OptionsData.ActiveDirectoryGateway || !MenuItemHelper.HasCachedDrives())
			{
				ServiceMonitor.GetInstance().ReleaseRamCache();
			}
			else
			{
				if (!CheckCachedDrives.CheckBeforeRestart(this.hiddenForm))
				{
					SetState(this.ErrorState);
					return;
				}
			}
		}
		catch (Exception exc)
		{
			Log.LogError(AppInfo.FailedToUnmountDriveTitle, exc);
			SetState(this.ErrorState);
			TorbeRo.Drive.UI.Dialogs.ErrorForm.Show(this.hiddenForm, AppInfo.FailedToUnmountDriveTitle, exc);
		}
		ServiceMonitor.GetInstance().RefreshStatus();
	}

	/// <summary>
	/// Releases unmanaged resources and performs other cleanup operations before the
	/// <see cref="TrayApplicationContext"/> is reclaimed by garbage collection.
	/// </summary>
	/// <param name="disposing">True if disposing.</param>
	protected override void Dispose(bool disposing)
	{
		// Each cleanup call has its own try block, so a failed disconnect does not prevent
		// StopWorkers. Errors are only logged, and base disposal always runs.
		if (disposing)
		{
			try
			{
				AlarmDispatcher.Instance.DisconnectFromRemote();
			}
			catch (Exception exc)
			{
				Log.LogError(AppInfo.DisconnectFromRemoteFail, exc);
			}
			try
			{
				AppContext.StopWorkers();
			}
			catch (Exception exc)
			{
				Log.LogError(AppInfo.UnregisterDriveFail, exc);
			}
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Delegate type matching TransitionTo; Control.Invoke takes a Delegate, so SetState wraps the
	/// method in this type.
	/// </summary>
	public delegate void StateSetter(TrayStateBase state);
}
