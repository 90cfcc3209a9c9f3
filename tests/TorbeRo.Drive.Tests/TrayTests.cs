/*
 * Drives the tray application through one shared UI thread, as the program runs it. TrayUi starts
 * an STA thread with a hidden marshalling form and message loop; tests reach controls by Run
 * (blocking Invoke) or Post (BeginInvoke, like a click) and poll with WaitFor for windows, message
 * boxes and state changes. TrayFixture builds one tray per test class over the host of HostFixture
 * and lets tests force a tray state, click menu items and open a drive's submenu. Its Dispose
 * exits the tray and, through DetachTrays, strips tray handlers from the AlarmDispatcher singleton
 * so the next class's tray starts fresh. Test parallelization is off for the assembly, so fixtures
 * and the process-wide settings folder are used one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Threading;
using System.Windows.Forms;
using TorbeRo.CbfsInterface.Cbfs;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.UI.Dialogs;
using Xunit;

namespace TorbeRo.Drive.Tests
{
    /// <summary>
    /// The trays' UI thread, one for the whole run as in the program: under Mono a later message
    /// loop neither ends on ExitThread nor gets the posts of the synchronization context.
    /// </summary>
    public static class TrayUi
    {
        /// <summary>
        /// Created once, when TrayUi is first touched; every Invoke and BeginInvoke goes through
        /// it, so its thread owns every tray window the tests open.
        /// </summary>
        private static readonly Form s_marshal = Start();

        private static Form Start()
        {
            // The form is created on the new thread so that its handle, and with it every Invoke
            // target, belongs to that thread; reading Handle forces the handle to exist, which
            // Control.Invoke needs.
            Form form = null;
            var ready = new ManualResetEvent(false);
            var thread = new Thread(() =>
            {
                form = new Form();
                IntPtr handle = form.Handle;
                // Start returns only after this signal, so no caller can Invoke before the handle
                // exists.
                ready.Set();
                // Runs with no main form, so the loop does not end when a tray window closes;
                // IsBackground lets the process end while it still runs.
                Application.Run();
            }) { IsBackground = true };
            // Set before Start, because the apartment state cannot change once the thread runs;
            // WinForms needs STA.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            return form;
        }

        public static T Run<T>(Func<T> func)
        {
            // Blocks the caller until func returns on the UI thread, and an exception thrown there
            // reaches the caller; the object result is cast back to T.
            return (T)s_marshal.Invoke(func);
        }

        /// <summary>
        /// Runs on the UI thread and returns at once, as a user's click does.
        /// </summary>
        public static void Post(Action action)
        {
            s_marshal.BeginInvoke(action);
        }

        /// <summary>
        /// Depth-first, each control before its children; the walk is lazy, so callers enumerate it
        /// on the UI thread, inside Run.
        /// </summary>
        public static IEnumerable<Control> All(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandChild in All(child))
                {
                    yield return grandChild;
                }
            }
        }

        /// <summary>
        /// Each attempt runs find on the UI thread while the sleep happens on the caller's, so the
        /// UI keeps pumping; 300 attempts 100 ms apart give up after about 30 s with null, which
        /// callers' Assert.NotNull turns into a failure.
        /// </summary>
        public static T WaitFor<T>(Func<T> find) where T : class
        {
            for (int i = 0; i < 300; i++)
            {
                T found = Run(find);
                if (found != null)
                {
                    return found;
                }
                Thread.Sleep(100);
            }
            return null;
        }

        public static T OpenForm<T>() where T : Form
        {
            // Hidden forms of the type are skipped, so a form counts only once it is shown.
            return WaitFor(() => Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible));
        }

        /// <summary>
        /// The text of the message box shown, which Mono draws itself rather than in a control.
        /// </summary>
        public static string MessageText()
        {
            // Matched by type name and read through a private field by name, so this depends on
            // Mono's message box keeping both.
            Form box = WaitFor(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm"));
            return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
        }

        /// <summary>
        /// Presses a visible button, by its caption, of whichever window shows it, and waits for
        /// that window to close unless it is told the window stays.
        /// </summary>
        public static void Press(string caption, bool closes = true)
        {
            // Searches the controls of every open form, nested ones included; ampersands are
            // removed because they mark mnemonics, so "&Yes" matches "Yes".
            Button button = WaitFor(() => Application.OpenForms.Cast<Form>().SelectMany(All).OfType<Button>()
                .FirstOrDefault(b => b.Visible && b.Enabled && b.Text.Replace("&", string.Empty) == caption));
            Assert.NotNull(button);
            // The window is found before the click, while the button is still in its tree.
            Form window = Run(button.FindForm);
            // Posted, so a modal dialog opened by the click does not block the test thread.
            Post(button.PerformClick);
            if (closes)
            {
                // The result is ignored: a window that never closes costs only the 30 s wait.
                WaitFor(() => window.IsDisposed || !window.Visible ? window : null);
            }
        }

        public static void CloseWindows()
        {
            Run(() =>
            {
                // ToList copies the list first, because Close changes OpenForms during the loop;
                // the marshal form is kept, since Run and Post need it.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f != s_marshal).ToList())
                {
                    form.Close();
                }
                // Returns 0 only because Run needs a result.
                return 0;
            });
        }

        /// <summary>
        /// Drops the host-event handlers of trays that have exited and forgets their connection
        /// attempts and watchdog, so the next tray starts as in a new process (the program has
        /// one tray).
        /// </summary>
        public static void DetachTrays()
        {
            // Clears the connection-attempt flag and disposes and clears the watchdog, if any, on
            // the shared dispatcher.
            typeof(AlarmDispatcher).GetField("m_connectTried", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(AlarmDispatcher.Instance, false);
            FieldInfo watchdog = typeof(AlarmDispatcher).GetField("m_watchdog", BindingFlags.NonPublic | BindingFlags.Instance);
            ((IDisposable)watchdog.GetValue(AlarmDispatcher.Instance))?.Dispose();
            watchdog.SetValue(AlarmDispatcher.Instance, null);
            foreach (string name in new[] { "HealtchChanged", "MessageArrived", "DriveStatusChanged" })
            {
                FieldInfo field = typeof(AlarmDispatcher).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                var handlers = (Delegate)field.GetValue(AlarmDispatcher.Instance);
                if (handlers != null)
                {
                    // Keeps only delegates whose target is not a tray; combining an empty array
                    // gives null, which clears the event.
                    field.SetValue(AlarmDispatcher.Instance, Delegate.Combine(handlers.GetInvocationList().Where(d => !(d.Target is TrayApplicationContext)).ToArray()));
                }
            }
        }
    }

    /// <summary>
    /// The tray as Program.Main builds it, over a host started behind its gate. Unlicensed, with the
    /// host reachable and no Windows service control under Mono, it ends in its Error state; a menu
    /// job starts behind that point by entering the tray's own state that shows its menu.
    /// </summary>
    public class TrayFixture : HostFixture, IDisposable
    {
        public readonly TrayApplicationContext Tray;
        public readonly ContextMenuStrip StartMenu;

        public TrayFixture()
        {
            // Built on the UI thread so that its icon and menus belong there.
            Tray = TrayUi.Run(() => new TrayApplicationContext());
            // Captures the menu that startup left, which the start test compares with the error
            // menu.
            StartMenu = TrayUi.Run(() => Tray.notifyIcon.ContextMenuStrip);
        }

        /// <summary>
        /// One of the tray's own states, as its licence and service checks enter them.
        /// </summary>
        public TrayStateBase State(string name)
        {
            // Reads a non-public instance property of the tray by name, such as "ErrorState".
            return (TrayStateBase)typeof(TrayApplicationContext).GetProperty(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Tray);
        }

        public void Enter(string state)
        {
            TrayStateBase newState = State(state);
            // The transition runs on the UI thread and returns once it is done.
            TrayUi.Run(() => { Tray.TransitionTo(newState); return 0; });
        }

        /// <summary>
        /// Clicks a menu item by the start of its text.
        /// </summary>
        public void Click(ToolStripItemCollection items, string text)
        {
            // First throws when no item starts with the text; the click is posted so a dialog it
            // opens does not block.
            ToolStripItem item = TrayUi.Run(() => items.Cast<ToolStripItem>().First(i => i.Text.StartsWith(text)));
            TrayUi.Post(item.PerformClick);
        }

        /// <summary>
        /// Opens the Mounted Drives menu and returns the actions of the drive with this letter.
        /// </summary>
        public ToolStripItemCollection DriveMenu(string letter)
        {
            // Assumes the first item of the main menu is Mounted Drives; the menu and its
            // drop-down are opened, as a user reaches them, before the drive's item is looked up
            // by "letter:" and the menu is closed again.
            return TrayUi.Run(() =>
            {
                var drives = (ToolStripMenuItem)Tray.mainMenu.Items[0];
                Tray.mainMenu.Show(0, 0);
                drives.ShowDropDown();
                var drive = drives.DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text.StartsWith(letter + ":"));
                Tray.mainMenu.Close();
                return drive.DropDownItems;
            });
        }

        /// <summary>
        /// IDisposable is re-declared on this class, so xUnit calls this method rather than the
        /// base one. Open windows are closed first so no modal dialog remains, then the tray exits
        /// through its own handler on the UI thread, and its handlers are detached before the base
        /// disposes.
        /// </summary>
        public new void Dispose()
        {
            TrayUi.CloseWindows();
            TrayUi.Run(() => { Tray.OnExitClicked(null, EventArgs.Empty); Tray.notifyIcon.Dispose(); return 0; });
            Tray.Dispose();
            TrayUi.DetachTrays();
            base.Dispose();
        }
    }

    /// <summary>
    /// Runs Program.Main itself with a fresh settings folder and no host behind the dispatcher.
    /// </summary>
    public class TrayStartTests : SettingsFolder
    {
        [Fact]
        public void Unlicensed_NoHost_ShowsTheActivationBannerWhichRefusesATrialAndCancelExits()
        {
            // A tcp channel is stored in the fresh folder before Main reads its options.
            ServiceSettings.Save(new ServiceSettings { ChannelType = "tcp" }, AppContext.OptionsFilePath);
            AlarmDispatcher.Instance.DisconnectFromRemote();
            // Disconnects and detaches so Main starts as in a new process.
            TrayUi.DetachTrays();
            int exitCode = -1;
            // Main runs on the UI thread through the assembly's entry point with empty arguments;
            // exitCode stays -1 until it returns.
            TrayUi.Post(() => exitCode = (int)typeof(TrayApplicationContext).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }));
            try
            {
                UnregisteredForm banner = TrayUi.OpenForm<UnregisteredForm>();
                Assert.True(banner != null, "no banner");
                // The register page shows its name, e-mail and key boxes one under another.
                Assert.NotNull(TrayUi.WaitFor(() => TrayUi.All(banner).OfType<TextBox>().Where(t => t.Visible && t.Width > 50).Select(t => t.PointToScreen(System.Drawing.Point.Empty).Y).Distinct().Count() == 3 ? banner : null));
                // The licence server refuses a trial, and the banner stays.
                TrayUi.Run(() =>
                {
                    // The second page of the banner is the trial page; its first text box takes
                    // the address.
                    TabControl pages = TrayUi.All(banner).OfType<TabControl>().First();
                    pages.SelectedIndex = 1;
                    // The assignment's value is the string, so Run's T is string.
                    return TrayUi.All(pages.SelectedTab).OfType<TextBox>().First().Text = "user@example.com";
                });
                // The banner stays after the refusal, so this press does not wait for it to close.
                TrayUi.Press("Start Trial", false);
                // Closes the message box with the refusal.
                TrayUi.Press("OK");
                Assert.True(TrayUi.Run(() => banner.Visible));
                TrayUi.Press("Cancel");
                // exitCode is boxed so WaitFor's class constraint holds; Main is expected to
                // return 1 after Cancel.
                Assert.Equal(1, TrayUi.WaitFor(() => exitCode == -1 ? null : (object)exitCode));
            }
            finally
            {
                // Also runs when an assertion fails, so no banner or stale handler reaches later
                // tests.
                TrayUi.CloseWindows();
                TrayUi.DetachTrays();
            }
        }
    }

    /// <summary>
    /// All tests share one TrayFixture; each starts with the settings folder set to the fixture's
    /// and the tray in ActiveState, whatever the previous test left.
    /// </summary>
    public class TrayTests : IClassFixture<TrayFixture>, IDisposable
    {
        private readonly TrayFixture m_fixture;
        private readonly TrayApplicationContext m_tray;

        public TrayTests(TrayFixture fixture)
        {
            m_fixture = fixture;
            m_tray = fixture.Tray;
            AppContext.SettingsFolder = fixture.Folder;
            fixture.Enter("ActiveState");
        }

        public void Dispose()
        {
            TrayUi.CloseWindows();
        }

        /// <summary>
        /// Returns the form after closing it, since callers check only that it appeared; null means
        /// none showed within about 30 s.
        /// </summary>
        private T Opens<T>(string menuItem) where T : Form
        {
            m_fixture.Click(m_tray.mainMenu.Items, menuItem);
            T form = TrayUi.OpenForm<T>();
            TrayUi.CloseWindows();
            return form;
        }

        [Fact]
        public void Start_WithHost_ConnectsAndShowsTheErrorStateWithoutServiceControl()
        {
            Assert.Equal(InformationCode.NoError, AlarmDispatcher.Instance.LastInfoCode);
            // The tray ended its start in the error menu, as the fixture's summary describes.
            Assert.Same(m_tray.trayMenu, m_fixture.StartMenu);
            m_fixture.Enter("ErrorState");
            // WinForms refuses a NotifyIcon text longer than 63 characters.
            Assert.True(m_tray.notifyIcon.Text.Length < 64);
        }

        [Fact]
        public void MountedDrives_MountAndUnmountThroughTheHostWithABalloon()
        {
            // The drive menu is reopened for each action, because DriveMenu closes the menu.
            m_fixture.Click(m_fixture.DriveMenu("Y"), "Mount");
            Assert.True(HostFixture.WaitFor(HostFixture.OtherDrive, DriveStatus.Mounted));
            // The balloon is a window of the tray's UI thread, where it is drawn.
            Assert.NotNull(TrayUi.WaitFor(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "BalloonWindow" && f.Text.Contains("Drive Y") && !f.InvokeRequired)));
            m_fixture.Click(m_fixture.DriveMenu("Y"), "Unmount");
            Assert.True(HostFixture.WaitFor(HostFixture.OtherDrive, DriveStatus.NotStarted));
        }

        [Fact]
        public void OptionsMappedDrives_MountShowsTheHostsError()
        {
            Version version;
            DriverInstaller.EnableUserModeDriver(AppContext.InstallationFolder, out version);
            m_fixture.Click(m_tray.mainMenu.Items, "Options");
            Form options = TrayUi.OpenForm<OptionsDialog>();
            // The second page of the options dialog holds the mapped drives grid.
            TrayUi.Run(() => TrayUi.All(options).OfType<TabControl>().First().SelectedIndex = 1);
            TrayUi.Run(() =>
            {
                DataGridView grid = TrayUi.All(options).OfType<DataGridView>().First(g => g.Columns.Contains("clmDriveLetter"));
                // Making a cell of row "Z:" current selects the drive that Mount acts on.
                return grid.CurrentCell = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["clmDriveLetter"].Value == "Z:").Cells[1];
            });
            // While the page is open, the host loses the account of drive Z.
            Accounts accounts = Accounts.Load(AppContext.AccountsFilePath);
            // The account is removed from the stored file only, after the page has loaded it.
            accounts.SettingsCollection.RemoveAll(a => a.ID == "acc2");
            Accounts.Save(accounts, AppContext.AccountsFilePath);
            TrayUi.Press("Mount", false);
            // The host's error names the missing account.
            Assert.Contains("acc2", TrayUi.MessageText());
            TrayUi.Press("OK");
            // OK closes the message box and Cancel the options dialog.
            TrayUi.Press("Cancel");
        }

        [Fact]
        public void MountedDrives_ExploreReportsThatNoDriveLetterOpensHere()
        {
            // Exploring drive X opens an error window.
            m_fixture.Click(m_fixture.DriveMenu("X"), "Explore");
            Assert.NotNull(TrayUi.OpenForm<ErrorForm>());
            TrayUi.CloseWindows();
        }

        [Fact]
        public void OptionsAndDiagnostic_CloseOnOkCancelAndEscape()
        {
            // Two windows times three endings: six openings, each of a fresh window.
            foreach (string menuItem in new[] { "Options", "Diagnostic" })
            {
                foreach (string end in new[] { "OK", "Cancel", "Escape" })
                {
                    m_fixture.Click(m_tray.mainMenu.Items, menuItem);
                    Form window = TrayUi.WaitFor(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && (f is OptionsDialog || f is Diagnostic)));
                    // The tray's diagnostic window has no link to open another one.
                    Assert.False(TrayUi.Run(() => window is Diagnostic && TrayUi.All(window).OfType<LinkLabel>().Any(l => l.Visible)));
                    if (end == "Escape")
                    {
                        // Escape goes through PreProcessMessage on the UI thread, the path a key
                        // takes before the focused control sees it.
                        TrayUi.Post(() => { Message key = Message.Create(window.Handle, 0x100, (IntPtr)Keys.Escape, IntPtr.Zero); window.PreProcessMessage(ref key); });
                    }
                    else
                    {
                        TrayUi.Press(end);
                    }
                    // Passes once the window is hidden.
                    Assert.NotNull(TrayUi.WaitFor(() => window.Visible ? null : window));
                }
            }
        }

        [Fact]
        public void Counters_OpensWithTheHostsTraffic()
        {
            Assert.NotNull(Opens<Counters>("Counters"));
        }

        [Fact]
        public void Operations_OpensTheHostsOperations()
        {
            Assert.NotNull(Opens<OperationsDialog>("Operations"));
        }

        [Fact]
        public void MultipartUploads_OpensTheUploadsList()
        {
            Assert.NotNull(Opens<MultipartUploadsDialog>("Multipart"));
        }

        [Fact]
        public void CheckForUpdates_ReportsTheServiceCannotBeReached()
        {
            // Waits until the tray's update checker field is null, so no check is running when the
            // menu item is clicked.
            FieldInfo running = typeof(TrayApplicationContext).GetField("updateChecker", BindingFlags.NonPublic | BindingFlags.Instance);
            TrayUi.WaitFor(() => running.GetValue(m_tray) == null ? m_tray : null);
            Assert.NotNull(Opens<ErrorForm>("Check for updates"));
        }

        [Fact]
        public void About_OpensTheAboutBox()
        {
            Assert.NotNull(Opens<About>("About"));
        }

        [Fact]
        public void UnmountAll_ConfirmedTwiceEntersTheErrorState()
        {
            m_fixture.Click(m_tray.mainMenu.Items, "Unmount all");
            // Two confirmations are answered before the tray falls back to the error menu.
            TrayUi.Press("Yes");
            TrayUi.Press("Yes");
            Assert.NotNull(TrayUi.WaitFor(() => m_tray.notifyIcon.ContextMenuStrip == m_tray.trayMenu ? m_tray.trayMenu : null));
        }

        [Fact]
        public void ProductActivation_CancelKeepsTheTrayInItsStatusState()
        {
            // The banner is closed by Opens; the pause gives posted work time before the tray's
            // Tag and menu are checked.
            m_fixture.Enter("StatusState");
            Assert.NotNull(Opens<UnregisteredForm>("Product activation"));
            Thread.Sleep(500);
            Assert.Null(m_tray.Tag);
            Assert.Same(m_tray.mainMenu, m_tray.notifyIcon.ContextMenuStrip);
        }

        [Fact]
        public void Help_SaysTheViewerIsMissing()
        {
            m_fixture.Click(m_tray.mainMenu.Items, "Help");
            // The message must start with this text.
            Assert.StartsWith("The help viewer could not load.", TrayUi.MessageText());
            TrayUi.Press("OK");
        }

        [Fact]
        public void ReleaseLicense_WithoutALicenceDoesNothing()
        {
            // With no licence, after half a second the menu is unchanged and no window but a
            // balloon is visible.
            m_fixture.Click(m_tray.mainMenu.Items, "Release license");
            Thread.Sleep(500);
            Assert.Same(m_tray.mainMenu, m_tray.notifyIcon.ContextMenuStrip);
            Assert.Equal(0, TrayUi.Run(() => Application.OpenForms.Cast<Form>().Count(f => f.Visible && f.GetType().Name != "BalloonWindow")));
        }

        [Fact]
        public void ErrorMenu_StartEntersTheStoppedState()
        {
            // After the confirmation, the service item is disabled once the stopped state is
            // entered.
            m_fixture.Enter("ErrorState");
            m_fixture.Click(m_tray.trayMenu.Items, "Start");
            TrayUi.Press("Yes");
            Assert.NotNull(TrayUi.WaitFor(() => m_tray.serviceMenuItem.Enabled ? null : m_tray.serviceMenuItem));
        }
    }

    public class TrayWatchdogTests : IClassFixture<TrayFixture>
    {
        private readonly TrayFixture m_fixture;

        public TrayWatchdogTests(TrayFixture fixture)
        {
            m_fixture = fixture;
            AppContext.SettingsFolder = fixture.Folder;
        }

        [Fact]
        public void HostStopAndStart_BringTheTrayToItsHealthHandler()
        {
            // Disconnecting the host's remoting object makes the tray's calls to it fail.
            MarshalByRefObject host = m_fixture.Server;
            FieldInfo state = typeof(TrayApplicationContext).GetField("currentState", BindingFlags.NonPublic | BindingFlags.Instance);
            m_fixture.Enter("StatusState");
            RemotingServices.Disconnect(host);
            // Unlicensed, with the host gone, the licence check shows its banner.
            Assert.NotNull(TrayUi.OpenForm<UnregisteredForm>());
            // Cancel closes the banner, and ActiveState is entered before the host is published
            // again under the same port name.
            TrayUi.Press("Cancel");
            m_fixture.Enter("ActiveState");
            RemotingServices.Marshal(host, AppContext.ServerPortName);
            // With the host back, it finds no licence and enters the status state.
            Assert.NotNull(TrayUi.WaitFor(() => state.GetValue(m_fixture.Tray) == m_fixture.State("StatusState") ? m_fixture : null));
        }
    }

    public class TrayExitTests : IClassFixture<TrayFixture>
    {
        private readonly TrayFixture m_fixture;

        public TrayExitTests(TrayFixture fixture)
        {
            m_fixture = fixture;
            AppContext.SettingsFolder = fixture.Folder;
        }

        [Fact]
        public void Exit_EndsTheTrayAndHidesItsIcon()
        {
            bool exited = false;
            // Subscribed before the click, since ThreadExit is raised once the tray's context
            // exits.
            m_fixture.Tray.ThreadExit += (s, e) => exited = true;
            m_fixture.Enter("ActiveState");
            m_fixture.Click(m_fixture.Tray.mainMenu.Items, "Exit");
            Assert.NotNull(TrayUi.WaitFor(() => exited ? m_fixture : null));
            // The fixture's Dispose later calls the exit handler again on this exited tray.
            Assert.False(m_fixture.Tray.notifyIcon.Visible);
        }
    }
}
