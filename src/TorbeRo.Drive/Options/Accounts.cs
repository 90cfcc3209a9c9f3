/*
 * Holds the account list, proxy settings and version that are stored together as one XML settings
 * file, and reads and writes that file. Save stamps the running assembly's version and writes
 * through a single cached XmlSerializer built from the Types list; failures are logged, not
 * thrown. Load reads through the same serializer. On any error it renames the unreadable file to a
 * timestamped backup, and then, as with a missing file, it returns a fresh empty Accounts. The
 * lookup helpers search SettingsCollection, and some of their results depend on
 * AppContext.HasOwnerId.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Xml.Serialization;
using TorbeRo.Client.Options;
using TorbeRo.Client.Security;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Xml;

namespace TorbeRo.Drive.Options
{
    /// <summary>
    /// This class contains list of account setings
    /// </summary>
    [Obfuscation]
    [Serializable]
    public class Accounts
    {
        [NonSerialized]
        private SettingsCollection m_settingsCollection;
        /// <summary>
        /// Get collection of accounts
        /// </summary>
        public SettingsCollection SettingsCollection
        {
            // Created empty on first read, so callers can enumerate or add to it without a null
            // check.
            get { return m_settingsCollection ?? (m_settingsCollection = new SettingsCollection()); }
        }


        /// <summary>
        /// Uses the same lazy pattern: assigning null makes the next read create a new default
        /// ProxySettings.
        /// </summary>
        private ProxySettings m_proxySettings;
        /// <summary>
        /// Gets client proxy settings
        /// </summary>
        public ProxySettings ProxySettings
        {
            get { return m_proxySettings ?? (m_proxySettings = new ProxySettings()); }
            set { m_proxySettings = value; }
        }


        /// <summary>
        /// Gets CloudDrive version
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Built once by the Types getter and shared by every instance.
        /// </summary>
        private static List<Type> s_types;

        /// <summary>
        /// Returns serializer for Accounts
        /// </summary>
        protected static XmlSerializer XmlSerializer
        {
            get
            {
                // The serializer copies the Types list when it is first created and is reused
                // after that, so types added to Types later are not known to it.
                return s_serializer ?? (s_serializer = new XmlSerializer(typeof(Accounts), Types.ToArray()));
            }
        }

        private static XmlSerializer s_serializer;

        /// <summary>
        /// Returns type array for XmlSerializer 
        /// </summary>
        public static List<Type> Types
        {
            get
            {
                // Filled only on first access. The same list object is returned each time, so a
                // caller that changes it also changes what a serializer not yet created will
                // accept.
                if (s_types == null)
                {
                    s_types = new List<Type>();
                    // Each type is passed to XmlSerializer as an extra type, so it can write and
                    // read instances of these classes where the member type is declared more
                    // generally.
                    s_types.Add(typeof(SettingsCollection));
                    s_types.Add(typeof(PhysicalFileSettings));
                    s_types.Add(typeof(ProxySettings));
                    s_types.Add(typeof(StringCollection));
                    s_types.Add(typeof(S3Settings));
                    s_types.Add(typeof(SGSettings));
                    s_types.Add(typeof(FtpSettings));
                    s_types.Add(typeof(NirvanixSettings));
                    s_types.Add(typeof(AzureSettings));
                    s_types.Add(typeof(AzureSGSettings));
                    s_types.Add(typeof(WalrusSettings));
                    s_types.Add(typeof(GreenQloudSettings));
                    s_types.Add(typeof(CloudianSettings));
                    s_types.Add(typeof(ConstantSettings));
                    s_types.Add(typeof(ContainerSettings));
                    s_types.Add(typeof(S3ContainerSettings));
                    s_types.Add(typeof(GoogleSettings));
                    s_types.Add(typeof(DunkelSettings));
                    s_types.Add(typeof(ScalitySettings));
                    s_types.Add(typeof(TiscaliSettings));
                    s_types.Add(typeof(HostEuropeSettings));
                    s_types.Add(typeof(SeewebSettings));
                    s_types.Add(typeof(ConnectriaSettings));
                    s_types.Add(typeof(GDocsSettings));
                    s_types.Add(typeof(OpenStackSettings));
                    s_types.Add(typeof(RackSpaceSettings));
                    s_types.Add(typeof(ClodoSettings));
                    s_types.Add(typeof(HPCloudSettings));
                    s_types.Add(typeof(HPHelionSettings));
                    s_types.Add(typeof(EasyStorageSettings));
                    s_types.Add(typeof(DreamObjectsSettings));
                    s_types.Add(typeof(ArubaSettings));
                    s_types.Add(typeof(SoftLayerSettings));
                    s_types.Add(typeof(ThinkOnSettings));
                    s_types.Add(typeof(CloudWattSettings));
                    s_types.Add(typeof(IDCFrontierSettings));
                    s_types.Add(typeof(S3CompatibleSettings));
                    s_types.Add(typeof(HitachiSettings));
                    s_types.Add(typeof(S3ChineseSettings));
                    s_types.Add(typeof(FtpSettings));
                    s_types.Add(typeof(SFTPSettings));
                    s_types.Add(typeof(CaringoSettings));
                    s_types.Add(typeof(DinCloudSettings));
                    s_types.Add(typeof(ExoscaleSettings));
                    s_types.Add(typeof(NiftyCloudSettings));
                    s_types.Add(typeof(AuroSettings));
                    s_types.Add(typeof(CloudASettings));
                    s_types.Add(typeof(NumergySettings));
                    s_types.Add(typeof(OracleCloudSettings));
                    s_types.Add(typeof(DDNSettings));
                    s_types.Add(typeof(QNAPSettings));
                    s_types.Add(typeof(NetAppSettings));
                    s_types.Add(typeof(MandicSettings));
                    s_types.Add(typeof(VerizonSettings));
                    s_types.Add(typeof(VMwareVCloudAirSettings));
                    s_types.Add(typeof(VMwareVCloudAirGoogleSettings));
                    s_types.Add(typeof(ZettagridSettings));
                    s_types.Add(typeof(CenturyLinkSettings)); 
                    // Appends the types that FakeCloudClientACL lists for serialization.
                    s_types.AddRange(FakeCloudClientACL.SerializeTypes);
                    
                }
                return s_types;
            }
        }

        /// <summary>
        /// Save account settings
        /// </summary>
        /// <param name="target">Accounts to save</param>
        /// <param name="fileName">full file name</param>
        public static void Save(Accounts target, string fileName)
        {
            // A null target writes nothing and leaves any existing file untouched.
            if (target == null)
            {
                return;
            }

            Log.Info3(string.Format("Save accounts settings to: '{0}'", fileName)); // to customer log

            // The saved file records the version of the assembly that wrote it.
            target.Version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            try
            {
                // Paired with SafeFileExit in the finally block, which runs whether the write
                // succeeds or fails.
                FileHelper.SafeFileEnter(fileName);
                // The directory is everything before the last backslash. A name with no backslash
                // makes Substring throw, and the catch below only logs it.
                var dirInfo = new DirectoryInfo(fileName.Substring(0, fileName.LastIndexOf("\\")));
                if (!dirInfo.Exists)
                {
                    dirInfo.Create();
                }

                // FileMode.Create truncates an existing file, and FileShare.Read lets other
                // readers open it during the write.
                using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.Read))
                {
                    XmlSerializer.Serialize(stream, target);
                }

            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so the caller cannot tell a failed save from
                // a successful one.
                Log.Error2("Failed to save settings", ex);
            }
            finally
            {
                FileHelper.SafeFileExit(fileName);
            }
        }


        /// <summary>
        /// Load accout settings
        /// </summary>
        /// <param name="fileName">full path to settings file</param>
        /// <returns></returns>
        public static Accounts Load(string fileName)
        {
            Log.Info3(string.Format("Load accounts settings from: '{0}'", fileName)); // to customer log
            try
            {
                FileHelper.SafeFileEnter(fileName);
                var fileInfo = new FileInfo(fileName);
                // A missing file is not an error: control falls past the try to the default return
                // below.
                if (fileInfo.Exists)
                {
                    // The reader rejects DTDs and resolves no external resources while parsing.
                    using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    using (XmlReader reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                    {
                        Accounts result = (Accounts)XmlSerializer.Deserialize(reader);

                        return result;
                    }
                }
                
            }
            catch (Exception ex)
            {
                // Any open, read or parse failure in the block above lands here.
                Log.Error2("Failed to read console settings", ex);
                 
                try
                {
                    // For example, settings.xml becomes settings.xml followed by the local time in
                    // yyyyMMddHHmmss form and .bak. The next Load then finds no file instead of
                    // failing on the same content again.
                    var backupFileName = string.Format("{0}.{1:yyyyMMddHHmmss}.bak", fileName, DateTime.Now);
                    var fileInfo = new FileInfo(fileName);
                    if (fileInfo.Exists)
                    {
                        fileInfo.MoveTo(backupFileName);
                        Log.ErrorFormat5("Bad settings file moved to {0}", backupFileName);
                    }
                }
                catch (Exception iex)
                {
                    // A failed rename is only logged, and the default Accounts is still returned.
                    Log.Error2("Filed to create backup settings file", iex);
                }
                
            }
            finally
            {
                // Runs on every path, including the early return of a successfully loaded result.
                FileHelper.SafeFileExit(fileName); 
            }
            
            //if failed
            return new Accounts();
        }


        /// <summary>
        /// Get settings by ID
        /// </summary>
        /// <param name="id">ID to find</param>
        /// <returns>Settings with this ID or null</returns>
        public Settings GetById(string id)
        {
            // Returns the first entry whose ID matches, ignoring case, or null when none does.
            foreach (Settings settings in SettingsCollection)
            {
                if (settings.ID.Equals(id, StringComparison.InvariantCultureIgnoreCase))
                {
                    return settings;
                }
            }
            return null;
        }

        public Settings GetById(string id, string bucketName)
        {
            // Without an owner id the bucket name is ignored and only the ID is matched.
            if(!AppContext.HasOwnerId)
            {
                return GetById(id);
            }

            foreach (Settings settings in SettingsCollection)
            {
                // With an owner id, both the ID and the SGSettings bucket name must match, each
                // ignoring case.
                if (settings.ID.Equals(id, StringComparison.InvariantCultureIgnoreCase) &&
                    settings.SGSettings.BucketName.Equals(bucketName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return settings;
                }
            }
            return null;
        }

        public Settings GetADAccount()
        {
            foreach (Settings settings in SettingsCollection)
            {
                // Skips entries that are null or have no SGSettings; the first one using Windows
                // authentication is returned.
                if (settings != null && settings.SGSettings != null && settings.SGSettings.UseWindowsAuthentication )
                {
                    return settings;
                }
            }
            return null;
        }

        private MbsSettings m_mbsSettings;

        /// <summary>
        /// Gets MBS Settings. Will be null if there is no owner id
        /// </summary>
        public MbsSettings MbsSettings
        {
            get
            {
                // Without an owner id the stored value is hidden and null is returned.
                if (!AppContext.HasOwnerId)
                {
                    return null;
                }
                return m_mbsSettings ?? (m_mbsSettings = new MbsSettings());
            }
            // Values assigned without an owner id are discarded, so a value can be stored only
            // while HasOwnerId is true.
            set { m_mbsSettings = AppContext.HasOwnerId ? value : null;}
        }
    }
}
