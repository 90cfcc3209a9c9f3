/*
 * Pulls the user's backup destinations from an MBS end-user web service, rebuilds the local
 * account settings to match them, and raises two static events so subscribers unmount and remount
 * mapped drives whose accounts changed or disappeared. GetDestinationList is the one service call;
 * UpdateSettings and the ID lookups that are not given a list fetch one through it, so each such
 * call is a fresh request. GetSgSettings picks a settings class per storage type and
 * GetSettingsByDestination fills it in. SetUseSSl, IsUseSSl and EqualServicePoint handle the SSL
 * flag and service point of Azure and S3-based settings. A per-thread flag lets UpdateSettings
 * tell a failed fetch from an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TorbeRo.Base;
using TorbeRo.Client;
using TorbeRo.Base.Helpers;
using TorbeRo.Base.IO;
using TorbeRo.Client.Options;
using TorbeRo.Drive.WebService.MBS;
using TorbeRo.Drive.Options;
using TorbeRo.ClientInterfaces;

namespace TorbeRo.Drive.Utils
{
    /// <summary>
    /// Helper class fore work with MBS Web services
    /// Also include method for check license and update setting
    /// </summary>
    [System.Reflection.Obfuscation]
    public static class MbsHelper
    {
        /// <summary>
        /// Storage types that GetDestinationList keeps; destinations of any other type are logged
        /// and dropped. Every type listed here has a case in GetSgSettings, so a kept destination
        /// always gets a settings object there.
        /// </summary>
        private static readonly List<EnumStorageType> UsedStorageType = new List<EnumStorageType> {
            EnumStorageType.AmazonS3,
            EnumStorageType.AmazonS3Chinese,
            EnumStorageType.Aruba,
            EnumStorageType.Azure,
            EnumStorageType.CenturyLink,
            EnumStorageType.Cloudian,
            EnumStorageType.Connectria,
            EnumStorageType.Constant,
            EnumStorageType.DreamObjects,
            EnumStorageType.Dunkel,
            EnumStorageType.FTP,
            EnumStorageType.Google,
            EnumStorageType.GoogleOAuth,
            EnumStorageType.GreenQloud,
            EnumStorageType.HostEurope,
            EnumStorageType.OpenStack,
            EnumStorageType.OracleCloud,
            EnumStorageType.Scality,
            EnumStorageType.Seeweb,
            EnumStorageType.SFTP,
            EnumStorageType.ThinkOn,
            EnumStorageType.Tiscali,
            EnumStorageType.Walrus
        };

        /// <summary>
        /// Raise when mapped drive need unmounting
        /// </summary>
        public static event EventHandler<StatusEventArgs> UnmountMappedDrive;
        /// <summary>
        /// Raise when mapped drive need mounting with updated settings
        /// </summary>
        public static event EventHandler<DriveConfigEventArgs> MountMappedDrive;

        /// <summary>
        /// Set by GetDestinationList and read right afterwards by UpdateSettings. Because it is
        /// per-thread, a fetch on another thread cannot overwrite the result a caller is about to
        /// read. It holds only the outcome of the latest fetch on the current thread.
        /// </summary>
        [ThreadStatic]
        private static bool destinationListFailed;

        /// <summary>
        /// Get list of destinations from MBS
        /// </summary>
        public static List<BackupDestination> GetDestinationList(MbsSettings mbsSetting)
        {
            // These checks sit outside the try block, so bad input throws to the caller instead of
            // becoming an empty list with the failure flag set.
            if (mbsSetting == null || string.IsNullOrEmpty(mbsSetting.RebrandedServicesEndpoint))
            {
                throw new ArgumentNullException("MBS settings is empty or incorrect");
            }
            if (string.IsNullOrEmpty(mbsSetting.UserEmail))
            {
                throw new ArgumentNullException("User email is empty");
            }
            if (string.IsNullOrEmpty(mbsSetting.UserPassword))
            {
                throw new ArgumentNullException("User password is empty");
            }

            // Only whether a password exists is logged, never its value.
            Log.InfoFormat4(
                "Get Destination List: Email '{0}', Password '{1}')",
                mbsSetting.UserEmail,
                (string.IsNullOrEmpty(mbsSetting.UserPassword) ? "missing" : "present"));
            // Reset before each fetch so a failure from an earlier call on this thread does not
            // carry over.
            destinationListFailed = false;
            try
            {
                List<BackupDestination> toReturn = new List<BackupDestination>();

                // AllowAutoRedirect lets the client follow HTTP redirects from the configured
                // end-user URL.
                var eu = new TorbeRo.Drive.WebService.MBS.EndUser2
                {
                    Url = mbsSetting.WebServiceUrlEndUser,
                    AllowAutoRedirect = true,
                };

                // The owner ID resource is parsed as a Guid; a malformed value throws
                // FormatException, which the catch below turns into an empty list with the failure
                // flag set.
                var sgOwnerId = TorbeRo.Drive.Product.Resources.SGOwnerID;

                var backupDestinationRequest = new BackupDestinationRequest()
                {
                    OwnerID = new Guid(sgOwnerId),
                    UserEmail = mbsSetting.UserEmail,
                    Password = mbsSetting.UserPassword
                };

                // One request returns every destination for this email and password; a null list
                // in the response also ends in the catch.
                BackupDestinationResponse res = eu.GetBackupDestinations(backupDestinationRequest);

                foreach (var tmpDest in res.BackupDestinationList)
                {
                    // Because filtering happens here, callers never see unsupported types.
                    // UpdateSettings treats such a destination as absent, so a local setting with
                    // that ID is removed for having no destination.
                    if (!UsedStorageType.Contains(tmpDest.StorageType))
                    {
                        Log.ErrorFormat5("StorageType {0} not supported", tmpDest.StorageType);
                        continue;
                    }

                    toReturn.Add(tmpDest);
                }

                return toReturn;
            }
            catch (Exception ex)
            {
                Log.ErrorFormat5("Error in Get Destinations, {0}", ex);
                // Any service or parse failure gives an empty list rather than an exception.
                // UpdateSettings then skips its update and keeps the local accounts.
                destinationListFailed = true;
                return new List<BackupDestination>();
            }
        }

        /// <summary>
        /// Find destination in destinationList
        /// </summary>
        public static BackupDestination GetAccountFromDestination(Guid accountId, MbsSettings mbsSetting)
        {
            // Fetches a fresh list from the service on every call; if the fetch fails, the empty
            // list makes the result null.
            return GetAccountFromDestination(accountId, GetDestinationList(mbsSetting));
        }

        /// <summary>
        /// Find destination in destinationList
        /// </summary>
        public static BackupDestination GetAccountFromDestination(Guid accountId, List<BackupDestination> destinationList)
        {
            // List.Find returns null when no destination has this ID.
            return destinationList.Find(a => a.DestinationID.Equals(accountId));
        }

        /// <summary>
        /// Update settings by destination
        /// </summary>
        public static void UpdateSettings(Accounts accounts, MappedDrives mappedDrives, bool UseSSL = true)
        {
            Log.Info3("Update settings:");

            if (accounts == null)
            {
                throw new ArgumentNullException("Account is empty");
            }
            if (accounts.MbsSettings == null)
            {
                throw new ArgumentNullException("Mbs settings is empty");
            }
            if (mappedDrives == null)
            {
                throw new ArgumentNullException("Mapped drive is empty");
            }
            // This overload fetches its own list and checks the flag on the same thread. The list
            // overload below has no such guard, so handing it an empty list marks every local
            // setting for deletion and unmounts every mapped drive.
            var destList = GetDestinationList(accounts.MbsSettings);
            // On failure nothing is changed, not even LastUpdateTimeStamp.
            if (destinationListFailed)
            {
                Log.Warn3("Update settings skipped: destination list is unavailable");
                return;
            }
            UpdateSettings(accounts, mappedDrives, destList, UseSSL);
        }

        /// <summary>
        /// Update settings by destination
        /// </summary>
        public static void UpdateSettings(Accounts accounts, MappedDrives mappedDrives, List<BackupDestination> destinations, bool UseSSL = true)
        {
            // Reconciliation runs in a fixed order: decide replacements and deletions, swap
            // replaced settings in, add settings for new destinations, drop deleted ones, then
            // remount drives. Deletion must come after adding, because the add step skips any
            // destination whose ID is still in the collection.
            Log.Info3("Update settings by destination:");

            if (accounts == null)
            {
                throw new ArgumentNullException("Account is empty");
            }

            if (mappedDrives == null)
            {
                throw new ArgumentNullException("Mapped drive is empty");
            }

            // Without MBS settings there is nothing to build settings from, so the call changes
            // nothing, not even the timestamp.
            if (accounts.MbsSettings != null)
            {
                Log.InfoFormat4("Update settings for Email '{0}' (password - {1})",
                    accounts.MbsSettings.UserEmail,
                    (string.IsNullOrEmpty(accounts.MbsSettings.UserPassword) ? "missing" : "present"));
                // List of guid settings which dont exist in destinations
                List<Guid> DestinationToDelete = new List<Guid>();

                // List of settings which update in local 
                List<Settings> SettingsToUpdate = new List<Settings>();

                // Local settings whose ID matches no destination. Each ID is parsed with new Guid,
                // so a stored ID that is not a Guid throws out of UpdateSettings.
                var settingsToDelete = accounts.SettingsCollection
                    .Where(s => !destinations.Any(de => de.DestinationID.Equals(new Guid(s.ID))))
                    .ToList();

                foreach (var sett in settingsToDelete)
                {
                    DestinationToDelete.Add(new Guid(sett.ID));
                }

                // Pairs each remaining local setting with the first destination of the same ID.
                // Example: local IDs {A, B} and destinations {B, C} give A to delete and B to
                // compare, and C is added later.
                var settingsToUpdate = accounts.SettingsCollection
                    .Where(a => destinations.Any(d => d.DestinationID.Equals(new Guid(a.ID))))
                    .Select(a => new Tuple<BackupDestination, Settings>(destinations.First(d => d.DestinationID.Equals(new Guid(a.ID))), a))
                    .ToList();

                settingsToUpdate.ForEach(d =>
                {
                    var backupDestination = d.Item1;
                    var settings = d.Item2;

                    // The local SSL choice is carried into the rebuilt setting, so an HTTP or
                    // HTTPS preference survives the update. Types without the flag give null and
                    // default to true.
                    bool? isUseSSlLocal = IsUseSSl(settings);
                    var settingsByDestination = GetSettingsByDestination(
                        backupDestination,
                        accounts.MbsSettings,
                        isUseSSlLocal.HasValue ? isUseSSlLocal.Value : true);

                    // Compare key setting
                    bool isSameSetting =
                        settings.Name.Equals(settingsByDestination.Name, StringComparison.InvariantCultureIgnoreCase)
                        && settings.CloudType == settingsByDestination.CloudType
                        && settings.SGSettings != null
                        && settingsByDestination.SGSettings != null
                        && settings.SGSettings.AccountID.Equals(settingsByDestination.SGSettings.AccountID, StringComparison.InvariantCultureIgnoreCase)
                        && settings.SGSettings.Login.Equals(settingsByDestination.SGSettings.Login, StringComparison.InvariantCultureIgnoreCase)
                        && settings.SGSettings.Password.Equals(settingsByDestination.SGSettings.Password, StringComparison.InvariantCultureIgnoreCase)
                        && settings.SGSettings.ServiceUrl.Equals(settingsByDestination.SGSettings.ServiceUrl, StringComparison.InvariantCultureIgnoreCase)
                        && settings.SGSettings.BucketName.Equals(settingsByDestination.SGSettings.BucketName, StringComparison.InvariantCultureIgnoreCase)
                        && settings.SGSettings.OwnerID.Equals(settingsByDestination.SGSettings.OwnerID, StringComparison.InvariantCultureIgnoreCase);
                    // A changed setting is replaced wholesale by the freshly built one rather than
                    // edited in place.
                    if (!isSameSetting)
                    {
                        SettingsToUpdate.Add(settingsByDestination);
                    }
                    else
                    {
                        // Key fields match, so only the endpoint is checked. False replaces the
                        // setting; null, for a type without SSL flag and service point, keeps it.
                        // An exception marks the setting for deletion instead.
                        try
                        {
                            bool? isSame = EqualServicePoint(settings, backupDestination.EndPointHTTP, backupDestination.EndPointHTTPS);
                            if (isSame != null && isSame.Value == false)
                                SettingsToUpdate.Add(settingsByDestination);
                        }
                        catch (Exception ex)
                        {
                            Log.Error2("UpdateSettings:", ex);
                            DestinationToDelete.Add(new Guid(settings.ID));
                        }
                    }
                });

                // Removing by ID before AddRange keeps one entry per ID; the replacements end up
                // at the end of the collection.
                accounts.SettingsCollection.RemoveAll(a => SettingsToUpdate.Select(s => new Guid(s.ID)).Contains(new Guid(a.ID)));
                accounts.SettingsCollection.AddRange(SettingsToUpdate);

                // ...Continue with add new setting
                // removing all settings, existing in local settings
                var destinationsToAdd = destinations
                    .Where(de => !accounts.SettingsCollection.Select(s => new Guid(s.ID)).Contains(de.DestinationID))
                    .ToList();

                foreach (BackupDestination dest in destinationsToAdd)
                {
                    // Uses the default useSSL of true, since a new destination has no local
                    // preference.
                    Settings sg = GetSettingsByDestination(dest, accounts.MbsSettings);
                    // Null comes only from a type without a settings class; destinations from
                    // GetDestinationList never reach this branch.
                    if (sg != null)
                    {
                        accounts.SettingsCollection.Add(sg);
                    }
                    else
                    {
                        Log.ErrorFormat5("Add new account: StorageType {0} not supported.", dest.StorageType);
                    }
                }

                accounts.SettingsCollection.RemoveAll(a => DestinationToDelete.Contains(new Guid(a.ID)));

                // Update Mapped drives if need
                LogSettings logging = null;
                foreach (MappedDriveSettings drive in mappedDrives.MappedDriveCollection)
                {
                    var driveAccontId = new Guid(drive.AccountID);

                    bool wasMounted;
                    // Every drive's Path is cleared, including drives left untouched below; only
                    // remounted clones get a new path.
                    drive.Path = string.Empty;
                    // A drive on a deleted account is unmounted and kept from mounting at startup,
                    // but it stays in the collection.
                    if (DestinationToDelete.Contains(driveAccontId))
                    {
                        OnUnmountMappedDrive(drive.ID, out wasMounted);
                        drive.MountAtStartup = false;
                        continue;
                    }

                    var setting = SettingsToUpdate.Find(s => new Guid(s.ID).Equals(driveAccontId));
                    // Drives on unchanged accounts are not unmounted or remounted.
                    if (setting == null)
                    {
                        continue;
                    }
                    // A drive is remounted only if the unmount handler reported it as mounted. A
                    // drive that was not mounted stays unmounted, and with no subscriber no drive
                    // is remounted.
                    OnUnmountMappedDrive(drive.ID, out wasMounted);
                    if (!wasMounted)
                    {
                        continue;
                    }
                    // The clone carries the new path into the mount event while the stored drive
                    // keeps an empty Path.
                    var mappedSetting = (MappedDriveSettings)drive.Clone();
                    // The path is built from the same destination list: bucket, optional folder
                    // and CBD, joined by the type's delimiter.
                    var destNotNull = GetDestinationPath(new Guid(mappedSetting.AccountID), destinations);
                    mappedSetting.Path = destNotNull;

                    // DriveSettings is built from the container and the clone, and it is passed as
                    // the cache options of the mount event.
                    var settingCloud = new DriveSettings(mappedDrives, mappedSetting);

                    if (logging == null)
                    {
                        logging = mappedDrives.Logging;
                    }

                    OnMountMappedDrive(mappedSetting, accounts, logging, settingCloud);
                }
                // Stamped in UTC only after all changes and mount events have run; an exception
                // earlier leaves the old stamp.
                accounts.MbsSettings.LastUpdateTimeStamp = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Check license for loging
        /// </summary>
        public static bool CheckLicense(MbsSettings mbsSettings)
        {
            // Incomplete settings are replaced by those of the current accounts when they exist;
            // otherwise the given value, even null, goes to LicenseService as it is.
            if (mbsSettings == null || string.IsNullOrEmpty(mbsSettings.UserEmail) || string.IsNullOrEmpty(mbsSettings.UserPassword))
            {
                Accounts tmp = AppContext.CurrentAccounts();
                if (tmp != null && tmp.MbsSettings != null)
                {
                    mbsSettings = tmp.MbsSettings;
                }
            }
            // Returns true or throws. Any license failure is rethrown with a "Logon failure"
            // prefix and the original as inner exception, so callers never see false.
            try
            {
                LicenseService.CheckLicense(mbsSettings);
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Logon failure: {0}", ex.Message), ex);
            }
        }

        /// <summary>
        /// Create new setting
        /// </summary>
        public static Settings GetSgSettings(EnumStorageType cloudType)
        {
            // Google and GoogleOAuth share one case, and both yield Google settings with OAuth
            // authentication; Scality maps to generic S3-compatible settings.
            switch (cloudType)
            {
                case EnumStorageType.AmazonS3:
                    return new S3Settings();
                case EnumStorageType.AmazonS3Chinese:
                    return new S3ChineseSettings();
                case EnumStorageType.Aruba:
                    return new ArubaSettings();
                case EnumStorageType.Azure:
                    return new AzureSettings();
                case EnumStorageType.Cloudian:
                    return new CloudianSettings();
                case EnumStorageType.Connectria:
                    return new ConnectriaSettings();
                case EnumStorageType.Constant:
                    return new ConstantSettings();
                case EnumStorageType.DreamObjects:
                    return new DreamObjectsSettings();
                case EnumStorageType.Dunkel:
                    return new DunkelSettings();
                case EnumStorageType.FTP:
                    return new FtpSettings();
                case EnumStorageType.GoogleOAuth:
                case EnumStorageType.Google:
                    return new GoogleSettings() { AuthType = GoogleAuthType.OAuth };
                case EnumStorageType.GreenQloud:
                    return new GreenQloudSettings();
                case EnumStorageType.HostEurope:
                    return new HostEuropeSettings();
                case EnumStorageType.OpenStack:
                    return new OpenStackSettings();
                case EnumStorageType.Scality:
                    return new S3CompatibleSettings();
                case EnumStorageType.Seeweb:
                    return new SeewebSettings();
                case EnumStorageType.SFTP:
                    return new SFTPSettings();
                case EnumStorageType.ThinkOn:
                    return new ThinkOnSettings();
                case EnumStorageType.Tiscali:
                    return new TiscaliSettings();
                case EnumStorageType.Walrus:
                    return new WalrusSettings();
                case EnumStorageType.OracleCloud:
                    return new OracleCloudSettings();
                case EnumStorageType.CenturyLink:
                    return new CenturyLinkSettings();
            }

            // Types without a case give null, which GetSettingsByDestination and
            // GetDestinationPath treat as unsupported.
            return null;
        }

        /// <summary>
        /// Creates the folder only when the cloud supports empty folder creation and the folder
        /// does not exist yet; otherwise the returned folder may not exist on the cloud.
        /// </summary>
        public static CloudFolder GetFolderDestination(CloudConnection cloudInstance, string path)
        {
            var dest = cloudInstance.GetFolder(path, true);
            if (cloudInstance.CloudFeatures.IsEmptyFolderCreationSupported && !dest.IsExisting)
                dest.Create(null);

            return dest;
        }
        /// <summary>
        /// Return path for destination ID
        /// </summary>
        public static string GetDestinationPath(Guid destinationID)
        {
            // Returns null without accounts; otherwise it fetches the list from the service, and a
            // failed fetch gives an empty list, so no destination is found.
            if (AppContext.CurrentAccounts() == null)
            {
                return null;
            }
            return GetDestinationPath(destinationID, GetDestinationList(AppContext.CurrentAccounts().MbsSettings));
        }

        /// <summary>
        /// Find destination by destinationID and return path 
        /// </summary>
        public static string GetDestinationPath(Guid destinationID, List<BackupDestination> destinationList)
        {
            BackupDestination dest = destinationList.Find(a => a.DestinationID.Equals(destinationID));
            return GetDestinationPath(dest);
        }

        /// <summary>
        /// Find destination with destinationID and return path 
        /// </summary>
        public static string GetDestinationPath(Guid destinationID, MbsSettings mbsSetting)
        {
            return GetDestinationPath(destinationID, GetDestinationList(mbsSetting));
        }

        /// <summary>
        /// Return path for destination object
        /// </summary>
        public static string GetDestinationPath(BackupDestination dest)
        {
            // Only the delimiter of the settings object is used. Example with a delimiter of "/":
            // bucket "b" and folder "f" give "b/f/CBD"; with no folder the result is "b/CBD". An
            // unsupported type gives an empty string.
            Settings sg = GetSgSettings(dest.StorageType);
            if (sg != null)
            {
                StringBuilder sb = new StringBuilder(dest.BucketName);
                if (!string.IsNullOrEmpty(dest.FolderPath))
                {
                    sb.Append(sg.DefaultPathDelimiter);
                    sb.Append(dest.FolderPath);
                }
                sb.Append(sg.DefaultPathDelimiter);
                sb.Append("CBD");

                return sb.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Connects with the given settings and opens the destination folder, creating it where
        /// supported. Any failure is logged and reported as false instead of being thrown.
        /// </summary>
        private static bool СheckedDestinationPath(Settings setting, string destinationPath)
        {
            try
            {
                CloudConnection cloud = ClientCreateHelper.Create(setting);

                GetFolderDestination(cloud, destinationPath);

                return true;
            }
            catch (Exception ex)
            {
                Log.Error2(string.Format("Check destination path '{0}' for '{1}' is exception", destinationPath, setting.Name), ex);
                return false;
            }
        }

        /// <summary>
        /// Create sg setting from MBS destination
        /// </summary>
        public static Settings GetSettingsByDestination(
            BackupDestination dest,
            MbsSettings mbsSetting,
            bool useSSL = true)
        {
            // An unsupported type returns null instead of throwing.
            Settings sg = GetSgSettings(dest.StorageType);
            if (sg == null)
            {
                Log.ErrorFormat5("StorageType {0} not supported", dest.StorageType);
                return null;
            }

            // The setting takes the destination's ID, which UpdateSettings matches against local
            // settings and mapped drives' AccountID.
            sg.ID = dest.DestinationID.ToString();
            sg.Name = dest.DestinationName;

            // The credentials are the MBS user's own email and password, with the destination's
            // AccountID as source and the rebranded endpoint.
            sg.SGSettings = sg.CreateSGSettingsObject(
                source: dest.AccountID.ToString(),
                login: mbsSetting.UserEmail,
                pass: mbsSetting.UserPassword,
                endPoint: mbsSetting.RebrandedServicesEndpoint
            );

            sg.SGSettings.BucketName = dest.BucketName;
            // A fresh setting always carries this resource value, and UpdateSettings compares it
            // with the local copy's OwnerID.
            sg.SGSettings.OwnerID = TorbeRo.Drive.Product.Resources.SGOwnerID;

            // InvalidDataException means SetUseSSl fell back to the other endpoint; the setting is
            // still usable, so only a warning is logged. The ArgumentException for no endpoints at
            // all is not caught here and reaches the caller.
            try
            {
                SetUseSSl(useSSL, dest.EndPointHTTPS, dest.EndPointHTTP, ref sg);
            }
            catch (System.IO.InvalidDataException ex)
            {
                Log.Warn3(ex.Message);
            }

            return sg;
        }

        /// <summary>
        /// Set flag useSSl and service-point
        /// </summary>
        public static void SetUseSSl(bool useSSL, string EndPointHTTPS, string EndPointHTTP, ref Settings setting)
        {
            // Returns without change for null. For types that are neither Azure nor S3-based, only
            // the endpoint check below applies.
            if (setting == null)
            {
                return;
            }

            // At least one endpoint must be set, which guarantees that the fallbacks below land on
            // a non-empty one.
            if (String.IsNullOrEmpty(EndPointHTTP) && String.IsNullOrEmpty(EndPointHTTPS))
            {
                throw new ArgumentException(String.Format("Destination Service Points not set for setting id {0}.",setting.ID));
            }


            var azureSetting = setting as AzureSettings;
            if (azureSetting != null)
            {
                azureSetting.UseSSL = useSSL;
                azureSetting.ServicePoint = azureSetting.UseSSL ? EndPointHTTPS : EndPointHTTP;

                // Example: useSSL true, HTTPS empty and HTTP set give UseSSL false and the HTTP
                // endpoint, and then the exception. Callers that catch it keep this flipped
                // setting.
                if (String.IsNullOrEmpty(azureSetting.ServicePoint))
                {
                    azureSetting.UseSSL = (!useSSL);
                    azureSetting.ServicePoint = azureSetting.UseSSL ? EndPointHTTPS : EndPointHTTP;
                    throw new System.IO.InvalidDataException(TorbeRo.Drive.Properties.Resources.NotCorrespondingAccountEndPoints);
                }
            }

            var s3setting = setting as S3SettingsBase;
            if (s3setting != null)
            {
                s3setting.UseSSL = useSSL;
                s3setting.ServicePoint = s3setting.UseSSL ? EndPointHTTPS : EndPointHTTP;

                // The same fallback as for Azure, applied to S3-based settings.
                if (String.IsNullOrEmpty(s3setting.ServicePoint))
                {
                    s3setting.UseSSL = (!useSSL);
                    s3setting.ServicePoint = s3setting.UseSSL ? EndPointHTTPS : EndPointHTTP;
                    throw new System.IO.InvalidDataException(TorbeRo.Drive.Properties.Resources.NotCorrespondingAccountEndPoints);
                }
            }
        }

        /// <summary>
        /// Cheick useSSl option by origin value
        /// Return useSSl for the destination with the same origin and public setting
        /// Return null if type destination not available in the official MBS web service
        /// </summary>
        public static bool? IsUseSSl(Settings setting)
        {
            // Null settings and types other than Azure or S3-based give null, which UpdateSettings
            // treats as true.
            if (setting != null)
            {
                var azureSetting = setting as AzureSettings;
                if (azureSetting != null)
                {
                    return azureSetting.UseSSL;
                }

                var s3setting = setting as S3SettingsBase;
                if (s3setting != null)
                {
                    return s3setting.UseSSL;
                }
            }

            return null;

        }

        /// <summary>
        /// Check local setting service point on equals remote setting service point
        /// </summary>
        private static bool? EqualServicePoint(Settings localSource, string endPointHTTP, string endPointHTTPS)
        {
            // Compares the stored service point, ignoring case, with the endpoint that matches the
            // stored SSL flag. Parameters come HTTP first, the reverse of SetUseSSl. Null for
            // other types tells UpdateSettings not to replace on endpoint grounds.
            var azureSetting = localSource as AzureSettings;
            if (azureSetting != null)
            {
                if (azureSetting.UseSSL)
                {
                    return String.Equals(azureSetting.ServicePoint, endPointHTTPS, StringComparison.InvariantCultureIgnoreCase);
                }

                return String.Equals(azureSetting.ServicePoint, endPointHTTP, StringComparison.InvariantCultureIgnoreCase);
            }

            var s3setting = localSource as S3SettingsBase;
            if (s3setting != null)
            {
                if (s3setting.UseSSL)
                {
                    return String.Equals(s3setting.ServicePoint, endPointHTTPS, StringComparison.InvariantCultureIgnoreCase);
                }

                return String.Equals(s3setting.ServicePoint, endPointHTTP, StringComparison.InvariantCultureIgnoreCase);
            }
            
            return null;
        }

        /// <summary>
        /// The unmount handler sets Handled when the drive was mounted; wasMounted reads it back.
        /// </summary>
        private static void OnUnmountMappedDrive(string driveID, out bool wasMounted)
        {
            // Defaults to false, so with no subscriber the caller treats the drive as not mounted
            // and skips remounting.
            wasMounted = false;
            if (UnmountMappedDrive != null)
            {
                var args = new StatusEventArgs(driveID);
                args.Handled = wasMounted;
                // The sender is null because the events are static.
                UnmountMappedDrive(null, args);
                wasMounted = args.Handled;
            }
        }

        private static void OnMountMappedDrive(MappedDriveSettings driveSettings, Accounts accounts, LogSettings logOptions, CacheSettings fsOptions)
        {
            // Nothing happens without a subscriber, so a drive that UpdateSettings just unmounted
            // stays unmounted.
            if (MountMappedDrive != null)
            {
                MountMappedDrive(null, new DriveConfigEventArgs(driveSettings, accounts, logOptions, fsOptions));
            }
        }
    }
}
