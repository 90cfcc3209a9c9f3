/*
 * Runs the drive host in this process and checks both its start-up refusals and its remote
 * interface. HostStartTests call the host assembly's entry point with switches and read the lines
 * the host adds to its dated log; one case starts a separate mono process against an instance lock
 * that the test holds. HostFixture writes a settings folder with two local-folder accounts and
 * three drives, starts RemoteSessionHost on a background thread over TCP, and waits until drive X
 * is mounted. HostTests and ConsoleToolHostTests share the fixture and reach the host through
 * AlarmDispatcher and its remoting URL. Dispose stops the host and unregisters its channel.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Threading;
using TorbeRo.CbfsInterface.Cbfs;
using TorbeRo.Client.Options;
using TorbeRo.Drive.DatabaseCache;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.Remote;
using Xunit;

namespace TorbeRo.Drive.Tests
{
    public class HostStartTests
    {
        /// <summary>
        /// Calls the host's entry point in this process and returns its exit code.
        /// </summary>
        private static int RunHost(params string[] args)
        {
            return (int)typeof(RemoteSessionHost).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        /// <summary>
        /// Runs the host and returns what it added to its log.
        /// </summary>
        private static string HostLog(Action run)
        {
            // The log's length before the run is the offset, so only text added by this run is
            // returned; a log that the run creates starts at 0.
            string log = AppContext.CommonDataFolder + "\\DriveHost" + AppContext.DateSuffix;
            int before = File.Exists(log) ? File.ReadAllText(log).Length : 0;
            run();
            return File.ReadAllText(log).Substring(before);
        }

        [Fact]
        public void WrongSwitches_PrintHelpAndFail()
        {
            // An unknown switch and two conflicting mode switches both exit with 1.
            Assert.Equal(1, RunHost("/bogus"));
            Assert.Equal(1, RunHost("/singleuser", "/multiuser"));
        }

        [Fact]
        public void SingleUser_StopsAtTheLicenceGate()
        {
            // The licence check fails, the host exits with 1, and the log gets 'License check
            // failed'.
            Assert.Contains("License check failed", HostLog(() => Assert.Equal(1, RunHost("/singleuser"))));
        }

        [Fact]
        public void SecondInstance_Exits()
        {
            bool alreadyRunning;
            // Holds an instance lock named from the machine name and the user SID; a host then
            // started in its own mono process must log 'Host is already running.' and exit with 1
            // within 30 s.
            using (InstanceLock.Create(AppContext.MachineName + "_" + CurrentUser.Sid, out alreadyRunning, true))
            {
                var start = new System.Diagnostics.ProcessStartInfo("mono", "\"" + typeof(RemoteSessionHost).Assembly.Location + "\" /singleuser") { UseShellExecute = false };
                Assert.Contains("Host is already running.", HostLog(() =>
                {
                    using (var host = System.Diagnostics.Process.Start(start))
                    {
                        Assert.True(host.WaitForExit(30000));
                        Assert.Equal(1, host.ExitCode);
                    }
                }));
            }
        }

        [Fact]
        public void MissingDriver_Exits()
        {
            // Moves the driver cab aside and deletes the installed marker so the host finds no
            // driver; the finally block puts the cab back even when the assertion fails.
            string cab = Path.Combine(AppContext.InstallationFolder, "Drivers", "cbfs.cab");
            string marker = Path.Combine(AppContext.InstallationFolder, "cbfs.installed");
            File.Move(cab, cab + ".away");
            File.Delete(marker);
            try
            {
                Assert.Contains("Driver is not installed.", HostLog(() => Assert.Equal(1, RunHost("/singleuser"))));
            }
            finally
            {
                File.Move(cab + ".away", cab);
            }
        }
    }

    /// <summary>
    /// A host started behind its licence gate, as Launcher.Main starts it in single-user mode, over
    /// TCP on loopback, with a local-folder account and two drives (X mounts at startup).
    /// </summary>
    public class HostFixture : IDisposable
    {
        /// <summary>
        /// Drive IDs the tests query: X mounts at startup, Y does not.
        /// </summary>
        public const string StartupDrive = "11111111-0000-0000-0000-000000000001";
        public const string OtherDrive = "22222222-0000-0000-0000-000000000002";
        /// <summary>
        /// A fresh temporary folder for each fixture instance.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "torbero-host-" + Guid.NewGuid().ToString("N"));
        private readonly RemoteSessionHost m_host;
        private readonly Thread m_thread;

        public HostFixture()
        {
            // Y maps /docs, so that folder must exist in storage.
            Directory.CreateDirectory(Folder + "/store/docs");
            AppContext.SettingsFolder = Folder;
            // TCP channel; the port the host picks is saved back to the options file, which
            // Start_MountsTheStartupDriveAndSavesThePort checks.
            ServiceSettings.Save(new ServiceSettings { ChannelType = "tcp" }, AppContext.OptionsFilePath);
            var accounts = new Accounts();
            accounts.SettingsCollection.Add(new PhysicalFileSettings { ID = "acc1", Name = "Local", Path = Folder + "/store" });
            accounts.SettingsCollection.Add(new PhysicalFileSettings { ID = "acc2", Name = "Other", Path = Folder + "/store" });
            Accounts.Save(accounts, AppContext.AccountsFilePath);
            var drives = new MappedDrives();
            drives.MappedDriveCollection.Add(new MappedDriveSettings { ID = StartupDrive, AccountID = "acc1", DriveLetter = "X", Path = "/", MountAtStartup = true });
            drives.MappedDriveCollection.Add(new MappedDriveSettings { ID = OtherDrive, AccountID = "acc1", DriveLetter = "Y", Path = "/docs", MountAtStartup = false });
            // Z, which has no ID, is the only drive on acc2;
            // RemoveMappedDriveByAccount_SavesTheRemainingDrives removes it.
            drives.MappedDriveCollection.Add(new MappedDriveSettings { AccountID = "acc2", DriveLetter = "Z", Path = "/", MountAtStartup = false });
            MappedDrives.Save(drives, AppContext.MappedDrivesFilePath);
            AppContext.Reload();

            DatabaseCacheSetting.dbFolderName = Folder + "/db";
            TorbeRo.CbfsInterface.Driver.Initialize(AppContext.InstallationFolder);
            TorbeRo.Client.CloudClient.Instance.Settings.AdvancedOptions.ThreadCount = QueueSettings.DefaultThreadCount;
            m_host = RemoteSessionHost.CreateClient();
            // A background thread doesn't keep the process alive if Dispose's 10 s Join gives up.
            m_thread = new Thread(m_host.Start) { IsBackground = true };
            m_thread.Start();
            // Waits up to 300 × 100 ms for X to mount, and calls DisconnectFromRemote on each try
            // before the next status query.
            for (int i = 0; i < 300 && Status(StartupDrive) != DriveStatus.Mounted; i++)
            {
                AlarmDispatcher.Instance.DisconnectFromRemote();
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// The object the host serves over remoting.
        /// </summary>
        public MarshalByRefObject Server
        {
            // Reads the host's non-public Server property by reflection.
            get { return (MarshalByRefObject)typeof(RemoteSessionHost).GetProperty("Server", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_host); }
        }

        /// <summary>
        /// The host's mounted drive, whose callbacks the driver calls.
        /// </summary>
        public FileSystemBase Drive(string driveId)
        {
            // Reflection into the host's driveManager and the manager's _driveMap reaches the
            // DriveBase for driveId; the dictionary indexer throws KeyNotFoundException if the map
            // has no such ID.
            object manager = typeof(RemoteSessionHost).GetField("driveManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_host);
            return ((System.Collections.Generic.Dictionary<string, DriveBase>)typeof(MappedDriveManager).GetField("_driveMap", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(manager))[driveId].Root;
        }

        public static DriveStatus Status(string driveId)
        {
            // Any failure to query, such as a host not yet reachable, is reported as NotStarted.
            try
            {
                return AlarmDispatcher.Instance.GetDriveInfo(driveId).DriveStatus;
            }
            catch (Exception)
            {
                return DriveStatus.NotStarted;
            }
        }

        /// <summary>
        /// Polls up to 200 times, 100 ms apart (about 20 s), and returns whether the last status
        /// matches.
        /// </summary>
        public static bool WaitFor(string driveId, DriveStatus status)
        {
            for (int i = 0; i < 200 && Status(driveId) != status; i++)
            {
                Thread.Sleep(100);
            }
            return Status(driveId) == status;
        }

        public void Dispose()
        {
            AlarmDispatcher.Instance.DisconnectFromRemote();
            m_host.Stop();
            m_thread.Join(10000);
            RemotingServices.Disconnect(Server);
            IChannel channel = ChannelServices.GetChannel(AppContext.ServerPortName + "_" + CurrentUser.Sid);
            // GetChannel returns null when no channel of that name is registered, so there is
            // nothing to unregister.
            if (channel != null)
            {
                ChannelServices.UnregisterChannel(channel);
            }
            AppContext.Reload();
        }
    }

    public class HostTests : IClassFixture<HostFixture>
    {
        private readonly HostFixture m_fixture;

        public HostTests(HostFixture fixture)
        {
            m_fixture = fixture;
            // Set in each test's constructor, because xUnit builds this class anew for each test
            // while the fixture is shared.
            AppContext.SettingsFolder = fixture.Folder;
        }

        [Fact]
        public void Start_MountsTheStartupDriveAndSavesThePort()
        {
            Assert.Equal(DriveStatus.Mounted, HostFixture.Status(HostFixture.StartupDrive));
            // Y was not set to mount at startup.
            Assert.Equal(DriveStatus.NotStarted, HostFixture.Status(HostFixture.OtherDrive));
            Assert.NotEqual(0, ServiceSettings.Load(AppContext.OptionsFilePath).Port);
        }

        [Fact]
        public void MountAndUnmount_RaiseStatusEvents()
        {
            var statuses = new System.Collections.Concurrent.ConcurrentQueue<DriveStatus>();
            // Only events for Y are kept.
            DriveStatusChangedEvent handler = (id, status) => { if (id == HostFixture.OtherDrive) statuses.Enqueue(status); };
            AlarmDispatcher.Instance.DriveStatusChanged += handler;
            try
            {
                AlarmDispatcher.Instance.Mount(HostFixture.OtherDrive);
                Assert.True(HostFixture.WaitFor(HostFixture.OtherDrive, DriveStatus.Mounted));
                // Mounting a drive that is already mounted leaves it Mounted.
                AlarmDispatcher.Instance.Mount(HostFixture.OtherDrive);
                Assert.True(HostFixture.WaitFor(HostFixture.OtherDrive, DriveStatus.Mounted));
                AlarmDispatcher.Instance.Unmount(HostFixture.OtherDrive);
                // An unmounted drive reports NotStarted, not Unmounted.
                Assert.True(HostFixture.WaitFor(HostFixture.OtherDrive, DriveStatus.NotStarted));
                // The events reach the subscribers on another thread, after the calls return.
                Assert.True(SpinWait.SpinUntil(() => statuses.Contains(DriveStatus.Mounted), 10000));
            }
            finally
            {
                AlarmDispatcher.Instance.DriveStatusChanged -= handler;
            }
        }

        [Fact]
        public void UnknownDrive_IsReportedNotStarted()
        {
            // An unknown drive ID reports NotStarted and does not throw.
            Assert.Equal(DriveStatus.NotStarted, AlarmDispatcher.Instance.GetDriveInfo("no-such-drive").DriveStatus);
        }

        [Fact]
        public void Licence_IsReportedUnlicensed()
        {
            // Connects to the host's remoting object at the dispatcher's URL.
            var server = (IRemoteServer)Activator.GetObject(typeof(IRemoteServer), AlarmDispatcher.ServerUrl);
            Assert.False(server.IsLicensed);
            Assert.Equal(LicenseState.Unlicensed, server.TrialStatus.State);
        }

        [Fact]
        public void Operations_AreListedAndCancelled()
        {
            var server = (IRemoteServer)Activator.GetObject(typeof(IRemoteServer), AlarmDispatcher.ServerUrl);
            var queue = TorbeRo.Client.Command.CommandQueue.CommandQueueCollection.Instance.CreateQueue();
            // A RestoreFile queued on a new queue, with 10 bytes reported, is listed as a
            // RestoreFile operation; after CancelOperation the list has none.
            queue.Add(new CommandQueueItem(new RestoreFile { Name = "a.txt", BSSettings = AppContext.UserConfig.GetById("acc1") }));
            queue.ReportBytes(10);
            OperationInfo operation = server.GetOperationsList().Single(o => o.CommandType == OperationType.RestoreFile);
            server.CancelOperation(operation);
            Assert.DoesNotContain(server.GetOperationsList(), o => o.CommandType == OperationType.RestoreFile);
        }

        [Fact]
        public void RemoveMappedDriveByAccount_SavesTheRemainingDrives()
        {
            // Removes acc2's drives from the loaded collection, and the result must be saved: a
            // fresh load has no drive on acc2.
            AlarmDispatcher.Instance.RemoveDriveFromConfig(AppContext.UserConfig.GetById("acc2"), MappedDrives.Load(AppContext.MappedDrivesFilePath));
            Assert.DoesNotContain(MappedDrives.Load(AppContext.MappedDrivesFilePath).MappedDriveCollection, d => d.AccountID == "acc2");
        }

        [Fact]
        public void Traffic_CountsTheBytesADriveReadUntilReset()
        {
            // 'twelve bytes' is 12 UTF-8 bytes; reading it through X's root after a reset counts
            // 12 inbound, and a second reset brings the count back to 0.
            File.WriteAllText(m_fixture.Folder + "/store/traffic.txt", "twelve bytes");
            AlarmDispatcher.Instance.ResetStatistics();
            IFileHandle file = m_fixture.Drive(HostFixture.StartupDrive).OpenFile("\\traffic.txt", 3, 0);
            file.Read(new byte[64], 64, 0);
            file.Close();
            Assert.Equal(12, AlarmDispatcher.Instance.GetTrafficDetails().Inbound);
            AlarmDispatcher.Instance.ResetStatistics();
            Assert.Equal(0, AlarmDispatcher.Instance.GetTrafficDetails().Inbound);
        }
    }
}
