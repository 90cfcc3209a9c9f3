/*
 * Exposes the drive host to other processes over .NET Remoting. CreateAndStartServer builds one
 * RemoteServer around a RemoteSessionHost and a MappedDriveManager, registers a TCP or IPC
 * channel, and marshals the instance under a fixed URI, keeping the ObjRef in a static field with
 * an infinite lease. Remote calls are forwarded: mounting and unmounting to the
 * MappedDriveManager, queue actions to OperationQueue, and traffic figures from TrafficStatistics
 * and TrafficCounter. Alarms and drive status changes go back to subscribers through events; each
 * delegate is called on its own, and one that throws is unsubscribed.
 */
using System;
using TorbeRo.Drive.Remote;
using TorbeRo.CbfsInterface;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using TorbeRo.Drive.Options;
using System.Collections.Generic;
using System.Runtime.Remoting.Channels.Ipc;
using System.Security.Principal;
using TorbeRo.Base;
using System.Collections;
using TorbeRo.Client.Options;
using Cbfs = TorbeRo.CbfsInterface.Cbfs;

namespace TorbeRo.Drive.Host
{
    [global::System.Reflection.Obfuscation]
    public class RemoteServer : MarshalByRefObject, IRemoteServer
    {
        /// <summary>
        /// Holds the marshal result for the life of the process; each call to CreateAndStartServer
        /// overwrites it.
        /// </summary>
        private static ObjRef foreverref;
        /// <summary>
        /// In single-user mode the channel name gets the user's SID and the IPC channel sets no
        /// authorizedGroup.
        /// </summary>
        bool m_isSinlgeUserMode;
        MappedDriveManager m_DriveMounter;
        RemoteSessionHost m_DriveHost;

        /// <summary>
        /// Gets a value indicating whether license is in status Registered or Trial.
        /// </summary>
        public bool IsLicensed
        {
            get
            {
                return LicenseManager<LicenseService>.IsTrialOrLicenced;
            }
        }

        /// <summary>
        /// Gets the trial information of the license.
        /// </summary>
        public HostedPlanTrialStatus TrialStatus
        {
            get
            {
                // Casts the current license object to LicenseService before asking it for trial
                // data.
                return ((LicenseService)LicenseManager<LicenseService>.License).GetTrialInfo();
            }
        }

        /// <summary>
        /// Returning null gives an infinite lease, so the published object is not disconnected
        /// while clients are idle.
        /// </summary>
        public override object InitializeLifetimeService()
        {
            //return null so the remote object gets an infinite lease 
            return null;
        }

        /// <summary>
        /// Creates remote server instance, but doesn't start if yet.
        /// </summary>
        /// <param name="sigleUserMode">Indicates if execution in sigle user mode.</param>
        /// <param name="host">RemoteSessionHost instance.</param>
        /// <param name="driveMounter">MappedDriveManager instance.</param>
        RemoteServer(bool sigleUserMode, RemoteSessionHost host, MappedDriveManager driveMounter)
        {
            // The constructor is private, so instances come only from CreateAndStartServer.
            // driveMounter is checked before host, and both must be non-null.
            if (driveMounter == null)
                throw new ArgumentNullException("driveMounter");
            if (host == null)
                throw new ArgumentNullException("drvieHost");

            this.m_DriveHost = host;
            this.m_DriveMounter = driveMounter;
            // Gives the manager a reference back to this server before the mode flag is stored.
            this.m_DriveMounter.SetRemoteServer(this);
            this.m_isSinlgeUserMode = sigleUserMode;
        }

        /// <summary>
        /// Return operations queue info.
        /// </summary>
        public List<OperationInfo> GetOperationsList()
        {
            return OperationQueue.Instance.GetOperations;
        }

        /// <summary>
        /// Backing delegate for MessageArrived; SafeInvokeMessageArrived reads it, and the
        /// accessors below only combine or remove handlers.
        /// </summary>
        event MessageArrivedEvent m_MessageArrived;

        /// <summary>
        /// Notify host
        /// </summary>
        public event MessageArrivedEvent MessageArrived
        {
            add
            {
                m_MessageArrived += value;
            }
            remove
            {
                m_MessageArrived -= value;
            }
        }

        /// <summary>
        /// Backing delegate for DriveStatusChanged, read by SafeInvokeDriveStatusChanged.
        /// </summary>
        event DriveStatusChangedEvent m_DriveStatusChanged;

        /// <summary>
        /// Notify host when drive status changed.
        /// </summary>
        public event DriveStatusChangedEvent DriveStatusChanged
        {
            add
            {
                m_DriveStatusChanged += value;
            }
            remove
            {
                m_DriveStatusChanged -= value;
            }
        }

        /// <summary>
        /// Gets the drive mount status.
        /// </summary>
        /// <param name="driveSettingsID">Drive settings ID</param>
        /// <returns>Mount status</returns>
        public TorbeRo.Drive.Remote.MappedDriveInfo GetDriveStatus(string driveSettingsID)
        {
            return this.m_DriveMounter.GetDriveInfo(driveSettingsID);
        }

        /// <summary>
        /// Returns computed traffic moved by application.
        /// </summary>
        public TorbeRo.Drive.Remote.TrafficDetails GetTrafficDetails()
        {
            // Builds a snapshot from the request summary. Seven method keys fill their own fields;
            // any other key, including a known one in a different letter case, goes into the Other
            // totals, because the switch compares strings exactly.
            var tr = new TorbeRo.Drive.Remote.TrafficDetails();
            var reqSummary = TrafficStatistics.Instance.GetRequestSummary();
            //Calculate the other reqests
            long otherRequestsSuccess = 0;
            long otherRequestsFailed = 0;

            foreach (var acc in reqSummary)
            {
                switch (acc.Key)
                {
                    case "GET":
                        tr.GetRequestsSuccess = acc.Value.Success;
                        tr.GetRequestsFailed = acc.Value.Failure;
                        break;

                    case "PUT":
                        tr.PutRequestsSuccess = acc.Value.Success;
                        tr.PutRequestsFailed = acc.Value.Failure;
                        break;

                    case "LIST":
                        tr.ListRequestsSuccess = acc.Value.Success;
                        tr.ListRequestsFailed = acc.Value.Failure;
                        break;

                    case "HEAD":
                        tr.HeadRequestsSuccess = acc.Value.Success;
                        tr.HeadRequestsFailed = acc.Value.Failure;
                        break;

                    case "POST":
                        tr.PostRequestsSuccess = acc.Value.Success;
                        tr.PostRequestsFailed = acc.Value.Failure;
                        break;

                    case "DELETE":
                        tr.DeleteRequestsSuccess = acc.Value.Success;
                        tr.DeleteRequestsFailed = acc.Value.Failure;
                        break;

                    case "COPY":
                        tr.CopyRequestsSuccess = acc.Value.Success;
                        tr.CopyRequestsFailed = acc.Value.Failure;
                        break;

                    default:
                        otherRequestsSuccess += acc.Value.Success;
                        otherRequestsFailed += acc.Value.Failure;
                        break;
                }
            }

            tr.OtherRequestsSuccess = otherRequestsSuccess;
            tr.OtherRequestsFailed = otherRequestsFailed;
            // Outbound bytes divided by 1024 three times give GiB, priced at 0.12 each: 2147483648
            // bytes gives 0.24.
            tr.TrafficCost = (((double)TrafficCounter.Outbound.GetTotal()) * 0.12) / 1024 / 1024 / 1024;
            long transfers = 0;
            long requests = 0;
            // Second pass over the same summary counts successes only: COPY, PUT, POST and LIST go
            // into transfers, everything else into requests.
            foreach (var acc in reqSummary)
            {
                switch (acc.Key)
                {
                    case "COPY":
                    case "PUT":
                    case "POST":
                    case "LIST":
                        transfers += acc.Value.Success;
                        break;

                    default:
                        requests += acc.Value.Success;
                        break;
                }
            }
            // Transfers cost 0.01 per 1000 and other requests 0.01 per 10000: 5000 PUT and 20000
            // GET successes give 0.05 + 0.02 = 0.07, and failures add nothing.
            tr.RequestsCost = (((double)transfers) * 0.01) / 1000 + (((double)(requests)) * 0.01) / 10000;
            tr.Inbound = TrafficCounter.Inbound.GetTotal();
            tr.Outbound = TrafficCounter.Outbound.GetTotal();
            // Rebuilt from days, hours, minutes and seconds, so fractions of a second are dropped.
            tr.RunningTime = new TimeSpan(TrafficStatistics.Instance.RunningTime.Days, TrafficStatistics.Instance.RunningTime.Hours, TrafficStatistics.Instance.RunningTime.Minutes, TrafficStatistics.Instance.RunningTime.Seconds);
            return tr;
        }

        public void ResetTrafficDetails()
        {
            // Counters and statistics are reset together so later traffic and cost figures both
            // start from zero.
            TrafficCounter.ResetInstance();
            TrafficStatistics.Instance.Reset();
        }

        public void ApplySettingBandwidth()
        {
            // Bandwidth changes take effect by asking the session host to refresh; this class
            // keeps no bandwidth state of its own.
            if (m_DriveHost != null)
                m_DriveHost.Refresh();
        }

        /// <summary>
        /// Mounts drive. 
        /// </summary>
        public void MountDrive(string settingsFolder, string driveSettingsID)
        {
            // The mapped drives file is read from settingsFolder on every call, so the last saved
            // settings are used.
            string mappedDrivesSettingsFile = PathBuilder.Combine(settingsFolder, AppContext.MappedDrivesFileName);
            MappedDrives mappedDrives = MappedDrives.Load(mappedDrivesSettingsFile);            
            // In common app mode with common mapped drives loaded, logging follows the common
            // settings, but the drive itself is still looked up in the file from settingsFolder.
            MappedDrives mappedDrivesToWork = (AppContext.BackupSettings.CommonMode == ProductCommonMode.CommonAppMode && AppContext.CommonMappedDrives != null) ? AppContext.CommonMappedDrives : mappedDrives;

            // The log level changes before the lookup, so it is applied even when the ID is not
            // found.
            if (mappedDrivesToWork.Logging != null)
                TordaFenLogger.LoggingLevel = mappedDrivesToWork.Logging.Level;
            MappedDriveSettings p = null;
            foreach (MappedDriveSettings t in mappedDrives.MappedDriveCollection)
            {
                // IDs match ignoring case, so "abc" finds a drive saved as "ABC"; the first match
                // wins.
                if (t.ID.Equals(driveSettingsID, StringComparison.InvariantCultureIgnoreCase))
                {
                    p = t;
                    break;
                }
            }

            // An unknown ID is reported to subscribers as a warning alarm rather than thrown, and
            // nothing is mounted.
            if (p == null)
            {
                this.Alarm(new AlarmMessage(String.Format("Cannot find drive settings with id='{0}'", driveSettingsID), AlarmMessageType.Warning));
                return;
            }

            // Accounts come from the same folder as the drives. The manager receives the drive,
            // all accounts, the log settings chosen by the same rule as above, and options built
            // from the whole file and the drive.
            string accountsSettingsFile = PathBuilder.Combine(settingsFolder, AppContext.AccountsSettingsFileName);
            Accounts accounts = Accounts.Load(accountsSettingsFile);
            DriveSettings mountOptions = new DriveSettings(mappedDrives, p);
            LogSettings logSettings = (AppContext.BackupSettings.CommonMode == ProductCommonMode.CommonAppMode && AppContext.CommonMappedDrives != null) ? AppContext.CommonMappedDrives.Logging : mappedDrives.Logging;
            m_DriveMounter.Mount(p, accounts, logSettings, mountOptions);
        }

        /// <summary>
        /// Unmounts drive. 
        /// </summary>
        public void UnmountDrive(string driveSettingsID)
        {
            m_DriveMounter.Unmount(driveSettingsID);
        }

        /// <summary>
        /// Creates and starts remote server. 
        /// </summary>
        internal static RemoteServer CreateAndStartServer(bool singleUserMode, RemoteSessionHost driveHost, MappedDriveManager driveMounter)
        {
            // Construction is outside the try, so a null argument throws to the caller. Channel or
            // marshal failures are only logged as a warning, and the server is still returned,
            // though unpublished.
            RemoteServer server = new RemoteServer(singleUserMode, driveHost, driveMounter);
            try
            {
                //RegisterIpcChannel uses IPC
                string uri;

                // Only the exact lower-case string "tcp" selects TCP; any other value, null
                // included, uses IPC.
                if (AppContext.CommonOptions.ChannelType == "tcp")
                {
                    uri = server.RegisterTcpChannel();
                }
                else
                {
                    uri = server.RegisterIpcChannel();
                }

                // Publishes the instance at the URI returned by the channel method: "RemoteServer"
                // for IPC, the server port name for TCP.
                foreverref = RemotingServices.Marshal(server, uri);
                AppLog.WriteInfo((object)"Remote server initialized.");
            }
            catch (Exception ex)
            {
                AppLog.WriteWarn((object)"Failed to initialize Remote server.", ex);
            }
            return server;
        }

        public void Alarm(TorbeRo.Drive.Remote.AlarmMessage alarmMessage)
        {
            // Alarms reach every subscriber synchronously before this returns.
            SafeInvokeMessageArrived(alarmMessage);
        }

        string RegisterIpcChannel()
        {
            // With port name P in single-user mode the name becomes "P_" plus the user's SID, so
            // each user's host gets its own IPC port.
            string channelName = AppContext.ServerPortName;
            if (m_isSinlgeUserMode)
            {
                channelName = channelName + "_" + CurrentUser.Sid;
            }

            //Uses IPC
            IDictionary properties = new Hashtable();
            properties["portName"] = channelName;

            // In multi-user mode the channel admits the local Users group, whose account name is
            // looked up from its well-known SID so localized group names match.
            if (!m_isSinlgeUserMode)
            {
                SecurityIdentifier sid = new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null);
                NTAccount account = sid.Translate(typeof(NTAccount)) as NTAccount;
                properties["authorizedGroup"] = account.Value;
            }

            // setting up custom server sink.
            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            BinaryClientFormatterSinkProvider clientProvider = new BinaryClientFormatterSinkProvider();
            //adding custom sink provider - to allow working in secure mode
            serverProvider.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
            IpcChannel ipcChannel = new IpcChannel(properties, clientProvider, serverProvider);
            // The channel is marked secured and registered with security required.
            ipcChannel.IsSecured = true;

            // register the formatter as defaut IPC channel
            ChannelServices.RegisterChannel(ipcChannel, true);
            return "RemoteServer";
        }

        string RegisterTcpChannel()
        {
            string channelName = AppContext.ServerPortName;
            if (m_isSinlgeUserMode)
            {
                channelName = channelName + "_" + CurrentUser.Sid;
            }
            //Uses TCP, port is chosen automatically
            IDictionary properties = new Hashtable();
            // Port 0 lets the operating system choose a free port, and rejectRemoteRequests limits
            // the channel to callers on this machine.
            properties["port"] = 0;
            properties["name"] = channelName;
            properties["rejectRemoteRequests"] = true;

            BinaryServerFormatterSinkProvider serverProvider = new BinaryServerFormatterSinkProvider();
            serverProvider.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
            //Create chanel with known name and port
            System.Runtime.Remoting.Channels.Tcp.TcpServerChannel serverchannel = new System.Runtime.Remoting.Channels.Tcp.TcpServerChannel(properties, serverProvider);

            ChannelServices.RegisterChannel(serverchannel, false);

            // retrieve the auto generated channel
            var data = serverchannel.ChannelData as System.Runtime.Remoting.Channels.ChannelDataStore;
            // write the port used
            AppContext.CommonOptions.Port = new Uri(data.ChannelUris[0]).Port;
            AppContext.SaveOptions();
            AppLog.WriteWarn("TcpChannel port={0}", AppContext.CommonOptions.Port);

            return AppContext.ServerPortName;
        }

        /// <summary>
        /// Calls each subscriber separately over a copy of the invocation list, so one that throws,
        /// such as a disconnected remote client, is unsubscribed while the rest still get the
        /// message. The second argument is always false here.
        /// </summary>
        void SafeInvokeMessageArrived(TorbeRo.Drive.Remote.AlarmMessage alarmMessage)
        {
            if (m_MessageArrived == null)
                return;

            MessageArrivedEvent thisEvent = null;
            Delegate[] delegates = m_MessageArrived.GetInvocationList();
            foreach (Delegate del in delegates)
            {
                thisEvent = (MessageArrivedEvent)del;

                try
                {
                    thisEvent(alarmMessage, false);
                }
                catch (Exception)
                {
                    MessageArrived -= thisEvent;
                }
            }
        }

        /// <summary>
        /// Notify host that drive status has changed.
        /// </summary>
        public void SendDriveStatusChanged(string driveSettingsID, Cbfs.DriveStatus driveStatus)
        {
            SafeInvokeDriveStatusChanged(driveSettingsID, driveStatus);
        }

        /// <summary>
        /// Same per-subscriber pattern as SafeInvokeMessageArrived, used for drive status changes.
        /// </summary>
        void SafeInvokeDriveStatusChanged(string driveSettingsID, Cbfs.DriveStatus driveStatus)
        {
            if (m_DriveStatusChanged == null)
                return;

            DriveStatusChangedEvent thisEvent = null;
            Delegate[] delegates = m_DriveStatusChanged.GetInvocationList();
            foreach (Delegate del in delegates)
            {
                try
                {
                    thisEvent = (DriveStatusChangedEvent)del;
                    thisEvent(driveSettingsID, driveStatus);
                }
                catch (Exception)
                {
                    DriveStatusChanged -= thisEvent;
                }
            }
        }

        public void StopHost()
        {
            // Stops the session host given at construction.
            m_DriveHost.Stop();
        }

        /// <summary>
        /// Cancel specified operation in Operation queue. 
        /// </summary>
        public void CancelOperation(OperationInfo opInfo)
        {
            OperationQueue.Instance.CancelOperation(opInfo);
        }

        public void RetryOperation(OperationInfo opInfo)
        {
            // Retrying an operation resumes it in the queue.
            OperationQueue.Instance.ResumeOperation(opInfo);
        }

        /// <summary>
        /// Removes drives which using specified account.
        /// Performs cleanup for common mode.
        /// </summary>
        /// <param name="accountSettings">Account settings.</param>
        /// <param name="mappedDrives">Mapped drives settings.</param>
        public void RemoveMappedDriveByAccount(Settings accountSettings, MappedDrives mappedDrives)
        {
            // Matches AccountID to the account's ID ignoring case. FindAll returns a separate
            // list, so removing drives from the collection does not disturb the loop. A drive that
            // is still mounted is unmounted first, then removed and announced in an information
            // alarm.
            List<MappedDriveSettings> saveToRemove = mappedDrives.MappedDriveCollection.FindAll(a => a.AccountID.Equals(accountSettings.ID, StringComparison.OrdinalIgnoreCase));
            foreach (var rem in saveToRemove)
            {
                string drvLetter = rem.DriveLetter;
                AppLog.WriteInfo("Remove disk {0}", drvLetter);
                if (m_DriveMounter.GetDriveInfo(rem.ID).DriveStatus != Cbfs.DriveStatus.Unmounted)
                {
                    this.UnmountDrive(rem.ID);
                }
                mappedDrives.MappedDriveCollection.Remove(rem);
                this.Alarm(new AlarmMessage(String.Format("Remove drive '{0}'", drvLetter), AlarmMessageType.Information));
            }
            // The file is written only when at least one drive was removed, and always to
            // AppContext.MappedDrivesFilePath.
            if (saveToRemove.Count > 0)
                MappedDrives.Save(mappedDrives, AppContext.MappedDrivesFilePath);
        }
    }
}
