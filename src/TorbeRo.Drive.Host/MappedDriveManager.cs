/*
 * Mounts and unmounts cloud-backed drives, keeping each live drive in a map keyed by its
 * mapped-drive settings ID. Mount resolves the account settings, which come from an Active
 * Directory account, a cloned plain account or, with MBS installed, settings built from a backup
 * destination. It then adjusts S3 bucket options, derives a volume serial number, registers the
 * drive and mounts it; Unmount reverses this. Drive status changes are traced back to their
 * settings ID and forwarded to the RemoteServer, which also receives alarms on failures. With MBS
 * installed, MbsHelper events also trigger Mount and Unmount, and each MBS-backed drive gets a
 * keep-alive session in MbsSessionRegistry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using TorbeRo.Base;
using TorbeRo.CbfsInterface.Cbfs;
using TorbeRo.Client.Options;
using TorbeRo.Drive.Host;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.Remote;
using TorbeRo.Drive.Utils;
using TorbeRo.Drive.WebService.MBS;

public class MappedDriveManager
{
    /// <summary>
    /// Used for alarms and status notifications. SetRemoteServer must be called before any mount
    /// can fail, any unmount runs or any drive changes status, or those paths throw
    /// NullReferenceException.
    /// </summary>
    private RemoteServer _remoteServer;
    private object _lockObject = new object();
    /// <summary>
    /// Maps a settings ID to its live drive. Entries are added and removed only under _lockObject,
    /// through RegisterDrive and UnregisterDrive.
    /// </summary>
    private Dictionary<string, DriveBase> _driveMap = new Dictionary<string, DriveBase>();


    public MappedDriveManager()
    {
        if (AppContext.IsMbsInstalled())
        {
            MbsHelper.UnmountMappedDrive += OnUnmountMappedDrive;
            MbsHelper.MountMappedDrive += OnMountMappedDrive;
        }
    }

    public void SetRemoteServer(RemoteServer remoteServer)
    {
        _remoteServer = remoteServer;
    }

    /// <summary>
    /// remoteHost goes to the drive's SetRemoteHost and reporter to the DriveFile constructor.
    /// Failures in the try block are logged, reported as an error alarm and, if the drive was
    /// already registered, rolled back instead of being rethrown.
    /// </summary>
    public void Mount(MappedDriveSettings mappedDriveSettings, Accounts accounts, LogSettings remoteHost, CacheSettings reporter)
    {
        Settings settings = null;
        BackupDestination backupDestination = null;

        bool useActiveDirectoryGateway = AppContext.ApplicationContext.ActiveDirectoryGateway;
        DriveBase registered = null;

        try
        {
            // A drive already registered (starting or mounted) is left alone.
            if (_driveMap.ContainsKey(mappedDriveSettings.ID))
            {
                return;
            }


            if (useActiveDirectoryGateway)
            {
                // With the Active Directory gateway the drive's AccountID does not pick the
                // account. The single AD account is used, and its service URL is pointed at the
                // gateway endpoint.
                settings = accounts.GetADAccount();

                if (settings == null)
                {
                    throw new ApplicationException(Messages.ActiveDirectoryAccountNotFoundMessage);
                }

                settings.SGSettings.ServiceUrl = AppContext.ApplicationContext.ActiveDirectoryGatewayEndpoint;
            }
            else
            {
                foreach (Settings one in accounts.SettingsCollection)
                {
                    if (one.ID.Equals(mappedDriveSettings.AccountID, StringComparison.InvariantCultureIgnoreCase))
                    {
                        if (AppContext.IsMbsInstalled())
                        {
                            var destinations = accounts.MbsSettings.GetDestinations();
                           

                            // With MBS installed, AccountID must parse as a GUID naming a backup
                            // destination. Otherwise new Guid throws FormatException, which ends
                            // in the catch below.
                            backupDestination = destinations.Find(
                                    p => p.DestinationID.Equals(new System.Guid(mappedDriveSettings.AccountID)));

                            if (backupDestination == null)
                            {
                                AppLog.WriteError(Messages.UnableToFindMbsDestinationForMappedDrive, mappedDriveSettings.DriveLetter);
                                // A missing destination does not end the search; the loop goes on
                                // to any other account with the same ID. If none yields settings,
                                // the null check below throws with UnableFindAccount.
                                continue;
                            }

                            settings = MbsHelper.GetSettingsByDestination(backupDestination, accounts.MbsSettings, true);

                            break;
                        }

                        // The S3 container settings below are added to this clone, not to the
                        // account object held in the collection.
                        settings = (Settings)one.Clone();
                        settings.ID = one.ID;
                        break;
                    }
                }
            }
            

            if (settings == null)
            {
                throw new ApplicationException(string.Format(Messages.UnableFindAccount, mappedDriveSettings.AccountID));
            }

            if (settings.CloudType == CloudType.S3)
            {
                // The first path segment is the bucket. "/photos/2020" gives tokens
                // ["photos","2020"] and bucket "photos". "/" trims to "" and splits to [""], which
                // only logs a warning and leaves the bucket options unset.
                string[] tokens = mappedDriveSettings.Path.TrimStart('/').Split('/');

                if (tokens.Length == 0 || tokens[0] == String.Empty) 
                {
                    AppLog.WriteWarn(Messages.UnableOptimizeBucket, mappedDriveSettings.Path);
                }
                else
                {
                    // RRS and IA each add a new container entry for the bucket when enabled.
                    // Acceleration reuses an entry GetContainerSettings already finds and creates
                    // one only when none exists.
                    if (mappedDriveSettings.UseRRS)
                    {
                        var s3ContainerSettings = new S3ContainerSettings();
                        s3ContainerSettings.Name = tokens[0];
                        s3ContainerSettings.StorageClass = StorageClassType.RRS;

                        settings.AddContainerSettings(s3ContainerSettings);
                    }
                    if (mappedDriveSettings.UseIA)
                    {
                        var s3ContainerSettings = new S3ContainerSettings();
                        s3ContainerSettings.Name = tokens[0];
                        s3ContainerSettings.StorageClass = StorageClassType.SIA;

                        settings.AddContainerSettings(s3ContainerSettings);
                    }
					if (mappedDriveSettings.UseS3Accelerate)
					{
						var s3ContainerSettings = (S3ContainerSettings)settings.GetContainerSettings(tokens[0]);
						if(s3ContainerSettings == null)
						{
							s3ContainerSettings = new S3ContainerSettings();
							s3ContainerSettings.Name = tokens[0];
							settings.AddContainerSettings(s3ContainerSettings);
						}

						s3ContainerSettings.UseS3Accelerate = true;
					}
                }
            }
            

            CloudConnection cloud = ClientCreateHelper.Create(settings);

            uint serialNumber = 0;
            // The serial is parsed as hex, so "1A2B3C4D" gives 0x1A2B3C4D. On failure it falls
            // back to the first eight characters of the upper-cased ID, so "9f86d081-..." gives
            // 0x9F86D081; an ID shorter than eight characters makes Substring throw into the
            // catch. The last fallback takes bits of the UTC tick count, and the chosen value is
            // written back into the settings in DefaultSerialNumberFormat.
            if (!UInt32.TryParse(mappedDriveSettings.SerialNumber, NumberStyles.AllowHexSpecifier, null, out serialNumber))
            {
                AppLog.WriteWarn(Messages.UnableToConvertSerialNumber, mappedDriveSettings.SerialNumber);

                if (!UInt32.TryParse(mappedDriveSettings.ID.ToUpper().Substring(0, 8), NumberStyles.AllowHexSpecifier, null, out serialNumber))
                {
                    serialNumber = (uint)((DateTime.UtcNow.Ticks >> 10) & uint.MaxValue);
                }

                mappedDriveSettings.SerialNumber = serialNumber.ToString(Messages.DefaultSerialNumberFormat);
            }

            // For an MBS destination, the destination's own path replaces the path in the drive
            // settings.
            DriveFile drive = new DriveFile(cloud,
                                                  backupDestination == null ? mappedDriveSettings.Path : MbsHelper.GetDestinationPath(backupDestination), reporter, serialNumber,
                                                  mappedDriveSettings.VolumeLabel, mappedDriveSettings);

            drive.UploadRules = mappedDriveSettings.DriveRules;

            if (AppContext.IsMbsInstalled() && backupDestination != null)
            {
                drive.SetBackupDestination(backupDestination);
                MbsSessionRegistry.Instance.Register(mappedDriveSettings.ID, drive, accounts, backupDestination);
            }

            // The drive is registered before Mount, so status events raised while mounting already
            // resolve to this settings ID. registered records it for rollback in the catch.
            RegisterDrive(mappedDriveSettings.ID, drive);
            registered = drive;

            drive.SetRemoteHost(remoteHost);

            MountOptions cbfsOptions = new MountOptions();

            // Network access comes from the settings only when the backup app is installed and no
            // AD gateway is used; otherwise it is NotSet. VisibleInCurrentSessionOnly is applied
            // only with the gateway.
            if (AppContext.IsBackupAppInstalled() && !AppContext.ApplicationContext.ActiveDirectoryGateway)
            {
                cbfsOptions.NetworkAccess = mappedDriveSettings.NetworkAccessType;
            }
            else
            {
                cbfsOptions.NetworkAccess = NetworkAccessType.NotSet;                
            }

            cbfsOptions.MountAsDisk = mappedDriveSettings.MountAsDisk;
            cbfsOptions.MountAsNetworkShare = mappedDriveSettings.MountAsNetworkShare; 

            if (AppContext.ApplicationContext.ActiveDirectoryGateway)
            {
                cbfsOptions.VisibleInCurrentSessionOnly = mappedDriveSettings.VisibleInCurrentSessionOnly;
            }

            drive.Mount(mappedDriveSettings.DriveLetter, cbfsOptions);

            AppLog.WriteInfo(Messages.DirveHasBeenMounted, settings.Name, mappedDriveSettings.AccountID, mappedDriveSettings.DriveLetter);
        }
        catch (Exception ex)
        {
            string msg = ex.Message;

            if (ex is Win32Exception)
            {
                int errorCode = ((Win32Exception)ex).NativeErrorCode;
                msg = String.Format(Messages.MountExceptionShort(), errorCode, ex.Message);
            }

            string message = String.Format(Messages.UnableToMountDrive, settings == null ? Messages.UnknownAccount : settings.Name, mappedDriveSettings.AccountID,
                                           mappedDriveSettings.DriveLetter);

            AppLog.WriteError((object)message, ex);

            _remoteServer.Alarm(new AlarmMessage(message + Messages.ApplicationErrorMessage + msg, AlarmMessageType.Error));

            // Drops the drive this call registered so the ID can be mounted again. The drive
            // object itself is not disposed here.
            if (registered != null)
                UnregisterDrive(mappedDriveSettings.ID, registered);
        }
    }

    /// <summary>
    /// The drive is unmounted while still registered, so status changes raised by the unmount still
    /// reach the remote server; only then is it unregistered and disposed. An unknown ID only logs
    /// a warning. The drive letter is read before disposal, and for drives that are not DriveFile
    /// the alarm names the settings ID instead.
    /// </summary>
    public void Unmount(String settingsId)
    {
        try
        {
            AppLog.WriteInfo((object)String.Format(Messages.UnmountingDrive, settingsId));

            DriveBase drive;
            _driveMap.TryGetValue(settingsId, out drive);

            if (drive == null)
            {
                AppLog.WriteWarn((object)String.Format(Messages.DriveToUnmountDidNotFoundError, settingsId));
                return;
            }

            Char driveLetter = '\0';

            if (drive is DriveFile)
            {
                driveLetter = ((DriveFile)drive).DriveLetter;
            }

            drive.Unmount();

            UnregisterDrive(settingsId, drive);

            drive.Dispose();

            _remoteServer.Alarm(new AlarmMessage(String.Format(Messages.DriveUnmounted, driveLetter == '\0' ? settingsId : driveLetter.ToString()), AlarmMessageType.Default));
        }
        catch (Exception ex)
        {
            AppLog.WriteError((object)String.Format(Messages.UnableUnmountDrive, settingsId), ex);

            _remoteServer.Alarm(new AlarmMessage(String.Format(Messages.UnableUnmountDrive, settingsId) + ex.Message, AlarmMessageType.Error));                
        }
    }

    /// <summary>
    /// An ID not in the map reports NotStarted rather than failing.
    /// </summary>
    public MappedDriveInfo GetDriveInfo(String id)
    {
        DriveBase drive;
        _driveMap.TryGetValue(id, out drive);

        MappedDriveInfo info = new MappedDriveInfo();
        info.DriveSettingsID = id;
        info.DriveStatus = drive == null ? DriveStatus.NotStarted : drive.DriveStatus;
        return info;
    }

    /// <summary>
    /// Dictionary.Add throws ArgumentException for an ID already present. In Mount that exception
    /// reaches the catch while registered is still null, so the existing entry is kept.
    /// </summary>
    private void RegisterDrive(String id, DriveBase drive)
    {
        bool lockTaken = false;
        try
        {
            Monitor.Enter(_lockObject, ref lockTaken);

            _driveMap.Add(id, drive);
            drive.StatusChanged += OnDriveStatusChanged;
        }
        finally
        {
            if (lockTaken)
                Monitor.Exit(_lockObject);
        }
    }

    /// <summary>
    /// A null drive is looked up by ID. Removing an absent ID does nothing, and with MBS installed
    /// the ID's keep-alive session is also stopped and dropped.
    /// </summary>
    private void UnregisterDrive(String id, DriveBase drive)
    {
        bool lockTaken = false;
        try
        {
            Monitor.Enter(_lockObject, ref lockTaken);

            if (drive == null)
                _driveMap.TryGetValue(id, out drive);

            if (drive != null)
                drive.StatusChanged -= OnDriveStatusChanged;

            _driveMap.Remove(id);

            if (AppContext.IsMbsInstalled())
            {
                MbsSessionRegistry.Instance.Unregister(id);    
            }
        }
        finally
        {
            if (lockTaken)
                Monitor.Exit(_lockObject);
        }
    }
    
    /// <summary>
    /// Linear reference-equality scan of the map. It returns null when the drive is no longer
    /// registered.
    /// </summary>
    private string FindSettingsIdByDrive(DriveBase searchedDrive)
    {
        foreach (KeyValuePair<string, DriveBase> kvp in _driveMap)
        {
            if (searchedDrive == kvp.Value)
            {
                return kvp.Key;
            }
        }

        return null;
    }

    private void OnDriveStatusChanged(object sender, DriveStatusEventArgs e)
    {
        string settingsId = FindSettingsIdByDrive((DriveBase)sender);

        if (string.IsNullOrEmpty(settingsId))
        {
            AppLog.WriteWarn((object)Messages.DriveObjectNotFoundOnStateChanged);
            return;
        }

        AppLog.WriteInfo((object)String.Format(Messages.DriveSettingsIdSatusChangedTo, settingsId, e.Status));

        _remoteServer.SendDriveStatusChanged(settingsId, e.Status);
    }

	/// <summary>
	/// The event's Profile and ConnectionInfo become Mount's remoteHost and reporter arguments.
	/// </summary>
	void OnMountMappedDrive (object sender, DriveConfigEventArgs args)
	{
		Mount(args.DriveSettings, args.AccountSettings, args.Profile, args.ConnectionInfo);
	}

	void OnUnmountMappedDrive (object sender, StatusEventArgs args)
	{
        DriveStatus status = GetDriveInfo(args.Message).DriveStatus;
        // Handled tells the caller whether an unmount was attempted. NotStarted covers unknown IDs.
        args.Handled = (status != DriveStatus.NotStarted && status != DriveStatus.Stopped);

		if (args.Handled)
		{
			Unmount(args.Message);
		}
	}
}
