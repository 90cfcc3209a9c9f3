/*
 * Animates a tray icon by stepping a timer through seven frames, and restores an idle icon when
 * the animation stops. Frames and the idle icon come from IconProvider under custom branding and
 * from packaged resources otherwise. SetTrayIcon must be called before anything makes the icon
 * change, since the NotifyIcon is used without a null check.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TorbeRo.Drive.TrayApp.Properties;

public class TrayIconAnimator
{
    private Icon[] icons;
    private readonly Timer timer = new Timer();
    private Icon idleIcon = AppContext.IsCustomBranding() ? IconProvider.GetBaseIcon() : Resources.TordaFenDriveTray;
    private int currentIndex;
    private int currentCycle = 1;
    private int totalCycles;
    private NotifyIcon notifyIcon;
    private bool isActive;

    public TrayIconAnimator()
    {
        int totalIcons = 7;
        icons = new Icon[totalIcons];
        for (int i = 0; i < totalIcons; i++)
        {
            if (AppContext.IsCustomBranding())
            {
                icons.SetValue(IconProvider.GetFrames()[i], i);
            }
            else
            {
                icons.SetValue(Resources.ResourceManager.GetObject(string.Concat(AppInfo.ae(), i + 1)), i);
            }
        }

        // At 125 ms per tick, one pass through seven frames takes about 875 ms.
        timer.Interval = 125;
        timer.Tick += OnAnimationTick;
    }

    /// <summary>
    /// A totalCycles of 0 means the animation loops until stopped; the timer is started only if it
    /// is not already running.
    /// </summary>
    public void Start()
    {
        if (totalCycles != 0)
        {
            totalCycles = 0;
        }
        if (!timer.Enabled)
        {
            timer.Start();
        }
    }

    /// <summary>
    /// Does not start the timer; it limits the run, so a running animation stops the next time the
    /// frame index wraps to 0.
    /// </summary>
    public void PlayOnce()
    {
        currentCycle = 1;
        totalCycles = 1;
    }

    #region Properties
    public void SetIdleIcon(Icon icon)
    {
        idleIcon = icon;
    }

    public void SetTrayIcon(NotifyIcon icon)
    {
        notifyIcon = icon;
    }

    public void SetAnimationEnabled(bool enabled)
    {
        isActive = enabled;
        if (isActive && !timer.Enabled)
        {
            notifyIcon.Icon = idleIcon;
        }
    }
    #endregion

    #region Implementation
    protected void OnAnimationTick(object sender, EventArgs args)
    {
        if (totalCycles == 0 || currentCycle <= totalCycles)
        {
            currentIndex++;
            if (currentIndex >= icons.Length)
            {
                currentIndex = 0;

                // The cap keeps the counter from overflowing in endless mode.
                if (currentCycle < int.MaxValue)
                {
                    currentCycle++;
                }

                if (totalCycles != 0 && currentCycle > totalCycles)
                {
                    Stop();
                    return;
                }
            }

            if (isActive)
            {
                notifyIcon.Icon = icons[currentIndex];
            }
        }
        else
        {
            Stop();
        }
    }

    protected void Stop()
    {
        currentCycle = 1;
        if (isActive) notifyIcon.Icon = idleIcon;

        timer.Stop();
    }
    #endregion
}
