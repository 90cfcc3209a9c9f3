/*
 * Defines the tray icon states used by TrayApplicationContext. Each state copies the owner's icon
 * animator, notify icon and main menu at construction. Enter sets the icon, tooltip, context menu,
 * animation and menu item visibility for that state. Leave returns a bool that some states tie to
 * owner flags, and HandleClick reacts to clicks on the icon. By default a left click sends a
 * system command to the owner.
 */
using System;
using System.Windows.Forms;
using TorbeRo.Drive.TrayApp.Properties;

public abstract class TrayStateBase
{
    /// <summary>
    /// Cached on the first BuildTitle call: product name, an AppInfo separator, then the executing
    /// assembly's version.
    /// </summary>
    private string trayName;
    protected TrayApplicationContext Owner;
    protected TrayIconAnimator TrayHost;
    protected System.Windows.Forms.NotifyIcon TrayIcon;
    protected System.Windows.Forms.ContextMenuStrip TrayMenu;

    protected string BuildTitle()
    {
        if (String.IsNullOrEmpty(trayName)) trayName = AppContext.GetProductName() + AppInfo.k() + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
        return trayName;
    }

    /// <summary>
    /// Copies references once, so a state keeps the objects the owner held when the state was
    /// built.
    /// </summary>
    protected TrayStateBase(TrayApplicationContext newOwner)
    {
        Owner = newOwner;
        TrayHost = newOwner.trayIconManager;
        TrayIcon = newOwner.notifyIcon;
        TrayMenu = newOwner.mainMenu;
    }

    public virtual void Enter()
    {
        // DO NOTHING
    }

    /// <summary>
    /// Closes any context menu attached to the icon, then always reports true.
    /// </summary>
    public virtual bool Leave()
    {
        if (TrayIcon != null && TrayIcon.ContextMenuStrip != null && TrayIcon.ContextMenuStrip.IsDropDown) TrayIcon.ContextMenuStrip.Close();
        return true;
    }

    /// <summary>
    /// Only left clicks act, passing this state as the sender; other buttons are ignored.
    /// </summary>
    public virtual void HandleClick(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        if (e.Button == System.Windows.Forms.MouseButtons.Left)
        {
            Owner.SendSystemCommand(this, System.EventArgs.Empty);
        }
    }

    public virtual void Reset()
    {
        // DO NOTHING
    }
}

internal class TrayStateIdle : TrayStateBase
{
    public TrayStateIdle(TrayApplicationContext owner)
        : base(owner)
    {
    }
}

public class TrayStateWindow : TrayStateBase
{
    public bool WindowShown;

    public TrayStateWindow(TrayApplicationContext owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        base.Enter();

        // Stops animation and removes the context menu, so right clicks show no menu while a
        // banner window owns the interaction.
        TrayHost.SetAnimationEnabled(false);

        TrayIcon.Icon = AppContext.IsCustomBranding()
                                                       ? IconProvider.GetBaseIcon()
                                                               : Resources.TordaFenDriveTray;

        TrayIcon.Text = BuildTitle();
        TrayIcon.ContextMenuStrip = null;
    }

    public override bool Leave()
    {
        // True only when no banner is open; the base menu-closing step is skipped because this
        // state attaches no menu.
        return Owner.currentBanner == null;
    }

    public override void HandleClick(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        // The cast requires the banner object to be a Form.
        if (Owner.currentBanner != null)
        {
            ((Form)Owner.currentBanner).Activate();
        }
    }
}

public class TrayStateActive : TrayStateBase
{
    public TrayStateActive(TrayApplicationContext owner) : base(owner) { }

    public override void Enter()
    {
        base.Enter();

        TrayHost.SetAnimationEnabled(true);

        TrayIcon.Text = BuildTitle();

        // The release-license item is shown only for the unbranded product whose time has not
        // expired.
        if (Owner.releaseLicenseMenuItem != null) Owner.releaseLicenseMenuItem.Visible =
            !AppContext.IsCustomBranding() && !AppContext.IsTimeExpired();
        TrayIcon.ContextMenuStrip = TrayMenu;

        // The update dialog is offered only after the owner reports it is initialized.
        if (Owner.isInitialized)
        {
            Owner.ShowUpdateDialog(true);
        }
    }

    public override bool Leave()
    {
        // Hides the release item before the base closes the menu; leaving this state is never
        // refused.
        if (Owner.releaseLicenseMenuItem != null) Owner.releaseLicenseMenuItem.Visible = false;
        base.Leave();

        return true;
    }
}

public class TrayStateDisabled : TrayStateBase
{
    public TrayStateDisabled(TrayApplicationContext owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        base.Enter();

        TrayHost.SetAnimationEnabled(false);

        TrayIcon.Icon = AppContext.IsCustomBranding()
                                                       ? IconProvider.GetCachedIcon()
                                                               : Resources.DriveTrayDisabled;
        TrayIcon.Text = AppInfo.L();
        TrayIcon.ContextMenuStrip = null;
    }

    public override bool Leave()
    {
        // Leaving succeeds only while a license release is pending on the owner.
        return Owner.isLicenseReleasePending;
    }

    /// <summary>
    /// Clicks are ignored while disabled.
    /// </summary>
    public override void HandleClick(object sender, System.Windows.Forms.MouseEventArgs e)
    {

    }
}

public class TrayStateStopped : TrayStateBase
{
    public TrayStateStopped(TrayApplicationContext owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        base.Enter();

        TrayHost.SetAnimationEnabled(false);

        TrayIcon.Icon = AppContext.IsCustomBranding()
                                                       ? IconProvider.GetCachedIcon()
                                                               : Resources.DriveTrayDisabled;
        TrayIcon.Text = String.Format(AppInfo.l(), AppContext.GetVersionShort());
        // Uses the owner's trayMenu rather than the cached main menu, and disables the service
        // item; the error state re-enables it.
        TrayIcon.ContextMenuStrip = Owner.trayMenu;
        Owner.serviceMenuItem.Enabled = false;
    }
}

public class TrayStateError : TrayStateBase
{
    public void SetBalloonEnabled(bool enabled)
    {
        BalloonEnabled = enabled;
    }

    /// <summary>
    /// Starts true; while true, every Enter shows the error balloon for 5000 ms.
    /// </summary>
    public bool BalloonEnabled = true;

    public TrayStateError(TrayApplicationContext owner)
        : base(owner)
    {
    }

    public override void Enter()
    {
        base.Enter();

        TrayHost.SetAnimationEnabled(false);

        TrayIcon.Icon = AppContext.IsCustomBranding()
                                                       ? IconProvider.GetCachedIcon()
                                                               : Resources.DriveTrayDisabled;
        TrayIcon.Text = String.Format(AppInfo.M(), AppContext.GetVersionShort());
        TrayIcon.ContextMenuStrip = Owner.trayMenu;
        Owner.serviceMenuItem.Enabled = true;
        if (BalloonEnabled)
        {
            TrayIcon.BalloonTipTitle = AppContext.GetProductName();
            TrayIcon.BalloonTipText = String.Format(AppInfo.m(),
                                                               AppContext.GetVersionShort()
                                                               );
            TrayIcon.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Error;
            TrayIcon.ShowBalloonTip(5000);
        }
    }

    public override void Reset()
    {
        base.Reset();
    }
}

public class TrayStateStatus : TrayStateBase
{
    public TrayStateStatus(TrayApplicationContext owner) : base(owner) { }
    public override void Enter()
    {
        base.Enter();
        // The activation item stays visible for as long as this state is current; Leave hides it
        // before the base closes the menu.
        TrayIcon.ContextMenuStrip = TrayMenu;

        TrayHost.SetAnimationEnabled(true);

        TrayIcon.Text = string.Format(AppInfo.N(), LicenseManager<LicenseService>.GetInstance().GetProductName());
        Owner.activationMenuItem.Visible = true;

        if (Owner.isInitialized) Owner.ShowUpdateDialog(true);
    }

    public override bool Leave()
    {
        Owner.activationMenuItem.Visible = false;
        return base.Leave();
    }
}
