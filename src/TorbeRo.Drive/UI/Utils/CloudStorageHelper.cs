/*
 * Builds, on first use, a static table that ties each storage provider to its settings class,
 * editor control, display name, icons and two delegates. One delegate rebuilds an account from
 * saved XML. The other, present only on some entries, applies command-line credentials. The two
 * image lists are filled from that table the first time they are read, and each icon is keyed by
 * its CloudType name. The import delegates go through a small set of shared readers (OpenStack,
 * S3, S3 plus ServicePoint, Azure, Google, FTP and SFTP). Each reader creates the requested
 * settings type by reflection, reads required and optional elements, and decrypts the stored
 * secret. The SetCmd handlers overwrite fields of an already built settings object, but only for
 * arguments that carry a value. All state lives in three static fields that are filled once and
 * then reused.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using TorbeRo.Drive.UI.Properties;
using TorbeRo.Base;
using TorbeRo.Client.Options;
using TorbeRo.Drive.UI.Controls.Options.Accounts;
using GoogleOptions = TorbeRo.Drive.UI.Controls.Options.Accounts.GoogleOptions;
using Settings = TorbeRo.Client.Options.Settings;
using Image = System.Drawing.Image;
using Size = System.Drawing.Size;
using ColorDepth = System.Windows.Forms.ColorDepth;
using ImageList = System.Windows.Forms.ImageList;

namespace TorbeRo.Drive.UI.Utils
{
    /// <summary>
    /// One table maps every supported CloudType to its settings class, its editor control, its
    /// display name and icons, and the delegates that import saved XML or apply command-line
    /// credentials. Callers look providers up here rather than switching on CloudType.
    /// </summary>
    [Obfuscation]
    public class CloudStorageHelper
    {
        #region Private members

        /// <summary>
        /// Null until StoragesResources is first read. From then on it holds the single table that
        /// the getters and all callers share. No code in this class clears or replaces it, so the
        /// entries built on first access last for the life of the process.
        /// </summary>
        private static Dictionary<CloudType, StorageResources> m_storagesResources;
        /// <summary>
        /// Filled from the provider table on the first read of ImageList16 and reused afterwards. A
        /// provider added to the dictionary after that read gets no 16-pixel icon in this list.
        /// </summary>
        private static ImageList m_imageList16;
        /// <summary>
        /// Follows the same lazy pattern as the 16-pixel list. It holds two images per provider and
        /// no application icon.
        /// </summary>
        private static ImageList m_imageList32;

        #endregion

        #region Public members

        /// <summary>
        /// The table is built on first access and then reused. Dictionary.Add throws on a duplicate
        /// key, so each CloudType may appear only once. Entries without SetCmdAccountSettings leave
        /// that delegate unset, so callers must check for it before invoking. Entries with
        /// UiSpecificText get container wording in the UI instead of bucket wording.
        /// </summary>
        public static Dictionary<CloudType, StorageResources> StoragesResources
        {
            // The getter does all the building. The first caller therefore pays for creating every
            // StorageResources entry, reading every icon resource and building a fresh container
            // text set for each entry that uses one.
            get
            {
                // This null test is the only guard on the build. Once the field is set, later
                // reads go straight to the return.
                if (m_storagesResources == null)
                {
                    // The field is assigned before any entry is added. If an Add below throws, for
                    // example because a CloudType is listed twice, the field stays non-null with
                    // only the entries added so far. Later reads then return that partial table
                    // and do not rebuild it.
                    m_storagesResources = new Dictionary<CloudType, StorageResources>();

                    // This entry and the AmazonChina one are the only entries that call
                    // ImportS3Settings directly, so their saved XML needs no ServicePoint element.
                    // The settings type here is exactly S3Settings, the class that the IAM-role
                    // step in SetCmdS3Settings casts to. UiSpecificText is not set, so the UI
                    // keeps bucket wording.
                    m_storagesResources.Add(CloudType.Amazon, new StorageResources
                    {
                        CloudType = CloudType.Amazon,
                        SettingsType = typeof(S3Settings),
                        SettingsControlType = typeof(S3Options),
                        DisplayName = "Amazon S3",
                        Image16 = Resources.amazon16,
                        Image32 = Resources.amazon32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportS3Settings(xmlNode, masterPassword, typeof(S3Settings)),
                        SetCmdAccountSettings = SetCmdS3Settings
                    });

                    // The plain OpenStack editor is shared by this entry and the CloudType.Clodo,
                    // CloudType.Auro and CloudType.CloudA entries. Import and command-line
                    // handling both go through the shared OpenStack methods, with
                    // OpenStackSettings itself as the created type.
                    m_storagesResources.Add(CloudType.OpenStack, new StorageResources
                    {
                        CloudType = CloudType.OpenStack,
                        SettingsType = typeof(OpenStackSettings),
                        SettingsControlType = typeof(OpenStackOptions),
                        DisplayName = "OpenStack",
                        Image16 = Resources.stack16,
                        Image32 = Resources.stack32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportOpenStackSettings(xmlNode, masterPassword, typeof(OpenStackSettings)),
                        SetCmdAccountSettings = SetCmdOpenStackSettings,
                        UiSpecificText = GetTextForContainers()
                    });

                    // This entry has its own import lambda and command-line handler. Both build on
                    // the OpenStack versions and then set AccountType. Its editor is
                    // RackspaceOptions rather than either OpenStack editor.
                    m_storagesResources.Add(CloudType.Rackspace, new StorageResources
                    {
                        CloudType = CloudType.Rackspace,
                        SettingsType = typeof(RackSpaceSettings),
                        SettingsControlType = typeof(RackspaceOptions),
                        DisplayName = "Rackspace",
                        Image16 = Resources.rack16,
                        Image32 = Resources.rack32,
                        ImportAccountSettings = (xmlNode, masterPassword) =>
                        {
                            // The shared OpenStack importer does the common fields first. Passing
                            // RackSpaceSettings as the type makes the result safe to cast below.
                            var accountSettings = ImportOpenStackSettings(xmlNode, masterPassword, typeof(RackSpaceSettings));

                            // AccountType is read on its own so a missing or unknown value does
                            // not cancel the whole import. The failure is logged and the account
                            // keeps whatever AccountType RackSpaceSettings starts with.
                            try
                            {
                                ((RackSpaceSettings)accountSettings).AccountType = (AccountType)Enum.Parse(typeof(AccountType), xmlNode["AccountType"].InnerText);
                            }
                            catch (Exception ex)
                            {
                                // Logging is the only reaction. The exception is not rethrown, so
                                // the caller still receives the imported settings object.
                                ErrorLogger.Error("Failed to parse Rackspace AccountType", ex);
                            }

                            // The value returned is the RackSpaceSettings instance that the
                            // OpenStack importer created, typed as Settings. Its AccountType is
                            // set only when the parse above succeeded.
                            return accountSettings;
                        },
                        SetCmdAccountSettings = SetCmdRackspaceSettings,
                        UiSpecificText = GetTextForContainers()
                    });

                    // This entry reuses the plain OpenStack editor and importer. Only the settings
                    // type differs.
                    m_storagesResources.Add(CloudType.Clodo, new StorageResources
                    {
                        CloudType = CloudType.Clodo,
                        SettingsType = typeof(ClodoSettings),
                        SettingsControlType = typeof(OpenStackOptions),
                        DisplayName = "Clodo",
                        Image16 = Resources.clodo16,
                        Image32 = Resources.clodo32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportOpenStackSettings(xmlNode, masterPassword, typeof(ClodoSettings)),
                        SetCmdAccountSettings = SetCmdOpenStackSettings,
                        UiSpecificText = GetTextForContainers()
                    });

                    // Several OpenStack-based entries share OpenStackModeOptions as their editor.
                    // Their saved XML is read by the same OpenStack importer.
                    m_storagesResources.Add(CloudType.HPCloud, new StorageResources
                    {
                        CloudType = CloudType.HPCloud,
                        SettingsType = typeof(HPCloudSettings),
                        SettingsControlType = typeof(OpenStackModeOptions),
                        DisplayName = "HP Cloud",
                        Image16 = Resources.hpcloud16,
                        Image32 = Resources.hpcloud32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportOpenStackSettings(xmlNode, masterPassword, typeof(HPCloudSettings)),
                        SetCmdAccountSettings = SetCmdOpenStackSettings,
                        UiSpecificText = GetTextForContainers()
                    });

                    // This entry reuses the HPCloud icon resources. Its images are still stored
                    // under its own key "HPHelion", because image keys come from the CloudType
                    // name and not from the image. The display name, settings type and imported
                    // type all differ from the HPCloud entry.
                    m_storagesResources.Add(CloudType.HPHelion, new StorageResources
                    {
                        CloudType = CloudType.HPHelion,
                        SettingsType = typeof(HPHelionSettings),
                        SettingsControlType = typeof(OpenStackModeOptions),
                        DisplayName = "HPHelion",
                        Image16 = Resources.hpcloud16,
                        Image32 = Resources.hpcloud32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportOpenStackSettings(xmlNode, masterPassword, typeof(HPHelionSettings)),
                        SetCmdAccountSettings = SetCmdOpenStackSettings,
                        UiSpecificText = GetTextForContainers()
                    });

                    // SoftLayer and CloudWatt set no SetCmdAccountSettings, so command-line
                    // credentials have no handler for them.
                    m_storagesResources.Add(CloudType.SoftLayer, new StorageResources
                    {
                        CloudType = CloudType.SoftLayer,
                        SettingsType = typeof(SoftLayerSettings),
                        SettingsControlType = typeof(SoftLayerOptions),
                        DisplayName = "SoftLayer",
                        Image16 = Resources.SoftLayer16,
                        Image32 = Resources.SoftLayer32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportOpenStackSettings(xmlNode, masterPassword, typeof(SoftLayerSettings)),
                        UiSpecificText = GetTextForContainers()
                    });

                    // This entry shares OpenStackModeOptions with the two HP entries above but has
                    // no command-line handler, unlike them.
                    m_storagesResources.Add(CloudType.CloudWatt, new StorageResources
                    {
                        CloudType = CloudType.CloudWatt,
                        SettingsType = typeof(CloudWattSettings),
                        SettingsControlType = typeof(OpenStackModeOptions),
                        DisplayName = "CloudWatt",
                        Image16 = Resources.cloudwatt_16,
                        Image32 = Resources.cloudwatt_32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportOpenStackSettings(xmlNode, masterPassword, typeof(CloudWattSettings)),
                        UiSpecificText = GetTextForContainers()
                    });

                    // The Scality importer reads the S3 fields plus ServicePoint. Every
                    // S3-compatible endpoint below that uses ScalityOptions must have a
                    // ServicePoint element in its saved XML.
                    m_storagesResources.Add(CloudType.Scality, new StorageResources
                    {
                        CloudType = CloudType.Scality,
                        SettingsType = typeof(ScalitySettings),
                        SettingsControlType = typeof(ScalityOptions),
                        DisplayName = "Scality",
                        Image16 = Resources.scality16,
                        Image32 = Resources.scality32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(ScalitySettings)),
                        SetCmdAccountSettings = SetCmdS3Settings
                    });

                    // The CloudType name and the display name differ here. The image lists key
                    // this icon as "TSCloud" while the UI shows "Tiscali", so a lookup by display
                    // name would not find the icon.
                    m_storagesResources.Add(CloudType.TSCloud, new StorageResources
                    {
                        CloudType = CloudType.TSCloud,
                        SettingsType = typeof(TiscaliSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        DisplayName = "Tiscali",
                        Image16 = Resources.tiscali16,
                        Image32 = Resources.tiscali32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(TiscaliSettings)),
                        SetCmdAccountSettings = SetCmdS3Settings
                    });

                    // This is the usual shape of a ScalityOptions entry. The Scality importer
                    // reads the S3 fields plus ServicePoint. SetCmdS3Settings applies the
                    // command-line key, secret, service point and SSL flag through S3SettingsBase.
                    m_storagesResources.Add(CloudType.Dunkel, new StorageResources
                    {
                        CloudType = CloudType.Dunkel,
                        SettingsType = typeof(DunkelSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        DisplayName = "Dunkel",
                        Image16 = Resources.dunkel16,
                        Image32 = Resources.dunkel32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(DunkelSettings)),
                        SetCmdAccountSettings = SetCmdS3Settings
                    });

                    // Only the settings type, names and icons change from the entry above. Passing
                    // the settings type to the importer makes Activator create that exact class
                    // rather than a generic S3 one.
                    m_storagesResources.Add(CloudType.Seeweb, new StorageResources
                    {
                        CloudType = CloudType.Seeweb,
                        SettingsType = typeof(SeewebSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        DisplayName = "Seeweb",
                        Image16 = Resources.seeweb16,
                        Image32 = Resources.seeweb32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(SeewebSettings)),
                        SetCmdAccountSettings = SetCmdS3Settings
                    });

                    // The type given to ImportScalitySettings has to match SettingsType, because
                    // the importer creates whatever type it is given. A different type there would
                    // yield an object of another class than the one the table lists.
                    m_storagesResources.Add(CloudType.Connectria, new StorageResources
                    {
                        CloudType = CloudType.Connectria,
                        SettingsType = typeof(ConnectriaSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        DisplayName = "Connectria",
                        Image16 = Resources.connectria16,
                        Image32 = Resources.connectria32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(ConnectriaSettings)),
                        SetCmdAccountSettings = SetCmdS3Settings
                    });

                    // Like most ScalityOptions entries, this one leaves UiSpecificText unset and
                    // keeps bucket wording. CloudType.Numergy is the only ScalityOptions entry
                    // that sets it.
                    m_storagesResources.Add(CloudType.HostEurope, new StorageResources
                    {
                        CloudType = CloudType.HostEurope,
                        SettingsType = typeof(HostEuropeSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        DisplayName = "HostEurope",
                        Image16 = Resources.hostEurope16,
                        Image32 = Resources.hostEurope32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(HostEuropeSettings)),
                        SetCmdAccountSettings = SetCmdS3Settings
                    });
                    // This S3-compatible entry has a command-line handler, so its access key,
                    // secret, service point and SSL flag can all be overridden after import.
                    m_storagesResources.Add(CloudType.GreenQloud, new StorageResources
                    {
                        CloudType = CloudType.GreenQloud,
                        SettingsType = typeof(GreenQloudSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        DisplayName = "GreenQloud",
                        Image16 = Resources.greenQloud16,
                        Image32 = Resources.greenQloud32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(GreenQloudSettings)),
                        SetCmdAccountSettings = SetCmdS3Settings
                    });
                    // SetCmdAccountSettings is not set, so this entry has no command-line handler.
                    // Saved accounts are still imported through the Scality path and still need a
                    // ServicePoint element.
                    m_storagesResources.Add(CloudType.EasyStorage, new StorageResources
                    {
                        CloudType = CloudType.EasyStorage,
                        SettingsType = typeof(EasyStorageSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        DisplayName = "Easy Storage",
                        Image16 = Resources.easyStorage16,
                        Image32 = Resources.easyStorage32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(EasyStorageSettings))
                    });
                    // The image key is the CloudType name "DreamObjects", while the icon resources
                    // use a different stem. Only the CloudType name matters to the image lists.
                    m_storagesResources.Add(CloudType.DreamObjects, new StorageResources
                    {
                        CloudType = CloudType.DreamObjects,
                        SettingsType = typeof(DreamObjectsSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        DisplayName = "DreamObjects",
                        Image16 = Resources.dreamhost16,
                        Image32 = Resources.dreamhost32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(DreamObjectsSettings)),
                        SetCmdAccountSettings = SetCmdS3Settings
                    });
                    // This entry has no command-line handler. Its import still requires
                    // ServicePoint, as every ImportScalitySettings entry does.
                    m_storagesResources.Add(CloudType.ArubaCloud, new StorageResources
                    {
                        CloudType = CloudType.ArubaCloud,
                        SettingsType = typeof(ArubaSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        DisplayName = "Aruba Cloud",
                        Image16 = Resources.ArubaCloud16,
                        Image32 = Resources.ArubaCloud32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(ArubaSettings))
                    });
                    // Because SetCmdS3Settings is set, a non-empty command-line service point
                    // replaces the value read from ServicePoint at import time.
                    m_storagesResources.Add(CloudType.IDCFrontier, new StorageResources
                    {
                        CloudType = CloudType.IDCFrontier,
                        SettingsType = typeof(IDCFrontierSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        DisplayName = "IDC Frontier",
                        Image16 = Resources.idc_frontier_16,
                        Image32 = Resources.idc_frontier_32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(IDCFrontierSettings)),
                        SetCmdAccountSettings = SetCmdS3Settings
                    });
                    // The generic S3-compatible entry uses the same editor and importer as the
                    // named S3-compatible providers. Only the created type, S3CompatibleSettings,
                    // sets it apart.
                    m_storagesResources.Add(CloudType.S3Compatible, new StorageResources
                    {
                        CloudType = CloudType.S3Compatible,
                        SettingsType = typeof(S3CompatibleSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        DisplayName = "S3 Compatible",
                        Image16 = Resources.s3compatible16,
                        Image32 = Resources.s3compatible32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(S3CompatibleSettings)),
                        SetCmdAccountSettings = SetCmdS3Settings
                    });
                    // This entry handles command-line input through the S3SettingsBase fields, as
                    // the other SetCmdS3Settings entries do.
                    m_storagesResources.Add(CloudType.Walrus, new StorageResources
                    {
                        CloudType = CloudType.Walrus,
                        SettingsType = typeof(WalrusSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        DisplayName = "Walrus",
                        Image16 = Resources.walrus16,
                        Image32 = Resources.walrus32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(WalrusSettings)),
                        SetCmdAccountSettings = SetCmdS3Settings
                    });
                    // This entry and the next two set no command-line handler. Each imports
                    // through the Scality path with its own settings type.
                    m_storagesResources.Add(CloudType.Cloudian, new StorageResources
                    {
                        CloudType = CloudType.Cloudian,
                        SettingsType = typeof(CloudianSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        DisplayName = "Cloudian",
                        Image16 = Resources.cloudian16,
                        Image32 = Resources.cloudian32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(CloudianSettings))
                    });
                    // This entry follows the same pattern as the entry above. It has no
                    // command-line handler and keeps bucket wording.
                    m_storagesResources.Add(CloudType.Constant, new StorageResources
                    {
                        CloudType = CloudType.Constant,
                        SettingsType = typeof(ConstantSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        DisplayName = "Constant",
                        Image16 = Resources.constant16,
                        Image32 = Resources.constant32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(ConstantSettings))
                    });
                    // This entry also follows that pattern. It is the last of the three entries
                    // without a handler in this group.
                    m_storagesResources.Add(CloudType.ThinkOn, new StorageResources
                    {
                        CloudType = CloudType.ThinkOn,
                        SettingsType = typeof(ThinkOnSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        DisplayName = "ThinkOn",
                        Image16 = Resources.think_on16,
                        Image32 = Resources.think_on32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(ThinkOnSettings))
                    });
                    // ImportGoogleSettings and GoogleOptions are shared with the
                    // CloudType.VMwareVCloudAirGoogle entry. The command-line handler here writes
                    // only AccessKey, SecretKey and UseSSL.
                    m_storagesResources.Add(CloudType.Google, new StorageResources
                    {
                        CloudType = CloudType.Google,
                        SettingsType = typeof(GoogleSettings),
                        SettingsControlType = typeof(GoogleOptions),
                        DisplayName = "Google",
                        Image16 = Resources.google_16,
                        Image32 = Resources.google_32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportGoogleSettings(xmlNode, masterPassword, typeof(GoogleSettings)),
                        SetCmdAccountSettings = SetCmdGoogleSettings
                    });
                    // This is the only entry that uses AzureOptions, the Azure importer and
                    // SetCmdAzureSettings. Besides CloudType.Numergy, it is the only entry outside
                    // the OpenStack importer that gets container wording.
                    m_storagesResources.Add(CloudType.Azure, new StorageResources
                    {
                        CloudType = CloudType.Azure,
                        SettingsType = typeof(AzureSettings),
                        SettingsControlType = typeof(AzureOptions),
                        DisplayName = "Azure Blob",
                        Image16 = Resources.azure16,
                        Image32 = Resources.azure32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportAzureSettings(xmlNode, masterPassword, typeof(AzureSettings)),
                        SetCmdAccountSettings = SetCmdAzureSettings,
                        UiSpecificText = GetTextForContainers()
                    });

                    // Here DisplayName is listed before SettingsType. The order of
                    // object-initializer assignments makes no difference to the entry. This entry
                    // has no command-line handler.
                    m_storagesResources.Add(CloudType.Hitachi, new StorageResources
                    {
                        CloudType = CloudType.Hitachi,
                        DisplayName = "Hitachi",
                        SettingsType = typeof(HitachiSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        Image16 = Resources.hitachi16,
                        Image32 = Resources.hitachi32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(HitachiSettings))
                    });

                    // Like the Amazon entry, this one uses S3Options and plain ImportS3Settings,
                    // so ServicePoint is not read. No command-line handler is set, so neither keys
                    // nor the IAM-role option can be applied to it from the command line.
                    m_storagesResources.Add(CloudType.AmazonChina, new StorageResources
                    {
                        CloudType = CloudType.AmazonChina,
                        DisplayName = "Amazon S3 (China)",
                        SettingsType = typeof(S3ChineseSettings),
                        SettingsControlType = typeof(S3Options),
                        Image16 = Resources.amazon_china_16,
                        Image32 = Resources.amazon_china_32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportS3Settings(xmlNode, masterPassword, typeof(S3ChineseSettings))
                    });

                    // This entry has its own editor and importer and no command-line handler. Its
                    // saved XML must hold every element that ImportFtpSettings reads, including
                    // UsePassive and KeepAlive.
                    m_storagesResources.Add(CloudType.Ftp, new StorageResources
                    {
                        CloudType = CloudType.Ftp,
                        DisplayName = "FTP",
                        SettingsType = typeof(FtpSettings),
                        SettingsControlType = typeof(FtpOptions),
                        Image16 = Resources.ftp16,
                        Image32 = Resources.ftp32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportFtpSettings(xmlNode, masterPassword, typeof(FtpSettings))
                    });

                    // This entry has its own editor and importer and no command-line handler. The
                    // importer reads either a password or a key file path, depending on
                    // UsePublicKeyAuthentication.
                    m_storagesResources.Add(CloudType.SFTP, new StorageResources
                    {
                        CloudType = CloudType.SFTP,
                        DisplayName = "SFTP",
                        SettingsType = typeof(SFTPSettings),
                        SettingsControlType = typeof(SftpOptions),
                        Image16 = Resources.sftp16,
                        Image32 = Resources.sftp32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportSftpSettings(xmlNode, masterPassword, typeof(SFTPSettings))
                    });

                    // The two icon resource names differ in form, but both images are stored under
                    // the single key "Caringo". This entry has no command-line handler.
                    m_storagesResources.Add(CloudType.Caringo, new StorageResources
                    {
                        CloudType = CloudType.Caringo,
                        DisplayName = "Caringo",
                        SettingsType = typeof(CaringoSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        Image16 = Resources.caringo_16,
                        Image32 = Resources.caringo32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(CaringoSettings))
                    });

                    // This entry is an S3-compatible entry without a command-line handler. Its
                    // image key is "DinCloud", not the display name "dinCloud".
                    m_storagesResources.Add(CloudType.DinCloud, new StorageResources
                    {
                        CloudType = CloudType.DinCloud,
                        DisplayName = "dinCloud",
                        SettingsType = typeof(DinCloudSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        Image16 = Resources.din16,
                        Image32 = Resources.din32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(DinCloudSettings))
                    });

                    // This entry has the same configuration as the entry above: Scality import,
                    // ScalityOptions editor and no handler.
                    m_storagesResources.Add(CloudType.Exoscale, new StorageResources
                    {
                        CloudType = CloudType.Exoscale,
                        DisplayName = "Exoscale",
                        SettingsType = typeof(ExoscaleSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        Image16 = Resources.exoscale_16,
                        Image32 = Resources.exoscale_32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(ExoscaleSettings))
                    });

                    // This entry has the same configuration again, with NiftyCloudSettings as the
                    // type created on import.
                    m_storagesResources.Add(CloudType.NiftyCloud, new StorageResources
                    {
                        CloudType = CloudType.NiftyCloud,
                        DisplayName = "NiftyCloud",
                        SettingsType = typeof(NiftyCloudSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        Image16 = Resources.nifty16,
                        Image32 = Resources.nifty32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(NiftyCloudSettings))
                    });

                    // This entry is configured like the OpenStack entry, with the same editor,
                    // importer, command-line handler and container wording. Only the settings
                    // type, name and icons differ.
                    m_storagesResources.Add(CloudType.Auro, new StorageResources
                    {
                        CloudType = CloudType.Auro,
                        DisplayName = "Auro",
                        SettingsType = typeof(AuroSettings),
                        SettingsControlType = typeof(OpenStackOptions),
                        Image16 = Resources.auro16,
                        Image32 = Resources.auro32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportOpenStackSettings(xmlNode, masterPassword, typeof(AuroSettings)),
                        SetCmdAccountSettings = SetCmdOpenStackSettings,
                        UiSpecificText = GetTextForContainers()
                    });

                    // This entry follows the same OpenStack pattern as the entry above, with
                    // CloudASettings created on import.
                    m_storagesResources.Add(CloudType.CloudA, new StorageResources
                    {
                        CloudType = CloudType.CloudA,
                        DisplayName = "CloudA",
                        SettingsType = typeof(CloudASettings),
                        SettingsControlType = typeof(OpenStackOptions),
                        Image16 = Resources.cloud_a_16,
                        Image32 = Resources.cloud_a_32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportOpenStackSettings(xmlNode, masterPassword, typeof(CloudASettings)),
                        SetCmdAccountSettings = SetCmdOpenStackSettings,
                        UiSpecificText = GetTextForContainers()
                    });

                    // This entry imports through the Scality (S3) path and sets
                    // SetCmdS3Settings as its command-line handler, which casts to
                    // S3SettingsBase like the other S3-compatible entries.
                    m_storagesResources.Add(CloudType.Numergy, new StorageResources
                    {
                        CloudType = CloudType.Numergy,
                        DisplayName = "Numergy",
                        SettingsType = typeof(NumergySettings),
                        SettingsControlType = typeof(ScalityOptions),
                        Image16 = Resources.numergy16,
                        Image32 = Resources.numergy32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(NumergySettings)),
                        SetCmdAccountSettings = SetCmdS3Settings,
                        UiSpecificText = GetTextForContainers()
                    });

                    // This entry has its own editor but uses the OpenStack importer. The object
                    // created is OracleCloudSettings, so the importer's OracleCloudRegion branch
                    // applies to this entry alone. The image key is "ORACLE", the CloudType name.
                    m_storagesResources.Add(CloudType.ORACLE, new StorageResources
                    {
                        CloudType = CloudType.ORACLE,
                        SettingsType = typeof(OracleCloudSettings),
                        SettingsControlType = typeof(OracleCloudOptions),
                        DisplayName = "Oracle Cloud",
                        Image16 = Resources.oracle_16,
                        Image32 = Resources.oracle_32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportOpenStackSettings(xmlNode, masterPassword, typeof(OracleCloudSettings)),
                        SetCmdAccountSettings = SetCmdOpenStackSettings,
                        UiSpecificText = GetTextForContainers()
                    });

                    // This entry and the next three are S3-compatible entries without a
                    // command-line handler. Each imports through ImportScalitySettings with its
                    // own type.
                    m_storagesResources.Add(CloudType.DDN, new StorageResources
                    {
                        CloudType = CloudType.DDN,
                        SettingsType = typeof(DDNSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        DisplayName = "DDN",
                        Image16 = Resources.DDN_16,
                        Image32 = Resources.DDN_32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(DDNSettings))
                    });

                    // This entry has the same configuration as the entry above. ServicePoint is
                    // required on import.
                    m_storagesResources.Add(CloudType.QNAP, new StorageResources
                    {
                        CloudType = CloudType.QNAP,
                        SettingsType = typeof(QNAPSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        DisplayName = "QNAP",
                        Image16 = Resources.qnap_16,
                        Image32 = Resources.qnap_32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(QNAPSettings))
                    });

                    // This entry has the same configuration, with NetAppSettings created on
                    // import.
                    m_storagesResources.Add(CloudType.NetApp, new StorageResources
                    {
                        CloudType = CloudType.NetApp,
                        SettingsType = typeof(NetAppSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        DisplayName = "NetApp",
                        Image16 = Resources.netapp16,
                        Image32 = Resources.netapp32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(NetAppSettings))
                    });

                    // This entry has the same configuration, and is the last of this group without
                    // a handler.
                    m_storagesResources.Add(CloudType.Mandic, new StorageResources
                    {
                        CloudType = CloudType.Mandic,
                        SettingsType = typeof(MandicSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        DisplayName = "Mandic",
                        Image16 = Resources.mandic16,
                        Image32 = Resources.mandic32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(MandicSettings))
                    });

                    // This S3-compatible entry has SetCmdS3Settings, so command-line credentials
                    // can override the imported ones.
                    m_storagesResources.Add(CloudType.Verizon, new StorageResources
                    {
                        CloudType = CloudType.Verizon,
                        SettingsType = typeof(VerizonSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        DisplayName = "Verizon",
                        Image16 = Resources.verizon16,
                        Image32 = Resources.verizon32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(VerizonSettings)),
                        SetCmdAccountSettings = SetCmdS3Settings
                    });

                    // The 16-pixel image fills both sizes here. ImageList32 scales it to 32x32
                    // when the image is added.
                    m_storagesResources.Add(CloudType.VMwareVCloudAirS3, new StorageResources
                    {
                        CloudType = CloudType.VMwareVCloudAirS3,
                        SettingsType = typeof(VMwareVCloudAirSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        DisplayName = "vCloud Air (EMC)",
                        Image16 = Resources.vmWare16,
                        Image32 = Resources.vmWare16,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(VMwareVCloudAirSettings)),
                        SetCmdAccountSettings = SetCmdS3Settings
                    });

                    // ImportGoogleSettings and SetCmdGoogleSettings both cast to GoogleSettings,
                    // so import and command-line handling here rely on
                    // VMwareVCloudAirGoogleSettings deriving from that class. The same 16-pixel
                    // icon as the entry above fills both sizes.
                    m_storagesResources.Add(CloudType.VMwareVCloudAirGoogle, new StorageResources
                    {
                        CloudType = CloudType.VMwareVCloudAirGoogle,
                        SettingsType = typeof(VMwareVCloudAirGoogleSettings),
                        SettingsControlType = typeof(GoogleOptions),
                        DisplayName = "vCloud Air (Google)",
                        Image16 = Resources.vmWare16,
                        Image32 = Resources.vmWare16,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportGoogleSettings(xmlNode, masterPassword, typeof(VMwareVCloudAirGoogleSettings)),
                        SetCmdAccountSettings = SetCmdGoogleSettings
                    });

                    // This entry is an S3-compatible entry without a command-line handler.
                    m_storagesResources.Add(CloudType.Zettagrid, new StorageResources
                    {
                        CloudType = CloudType.Zettagrid,
                        DisplayName = "Zettagrid",
                        SettingsType = typeof(ZettagridSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        Image16 = Resources.zettagrid16,
                        Image32 = Resources.zettagrid32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(ZettagridSettings))
                    });

                    // This is the last entry added to the table. It is an S3-compatible entry with
                    // SetCmdS3Settings as its command-line handler.
                    m_storagesResources.Add(CloudType.CenturyLink, new StorageResources
                    {
                        CloudType = CloudType.CenturyLink,
                        SettingsType = typeof(CenturyLinkSettings),
                        SettingsControlType = typeof(ScalityOptions),
                        DisplayName = "CenturyLink",
                        Image16 = Resources.centurylink16,
                        Image32 = Resources.centurylink32,
                        ImportAccountSettings = (xmlNode, masterPassword) => ImportScalitySettings(xmlNode, masterPassword, typeof(CenturyLinkSettings)),
                        SetCmdAccountSettings = SetCmdS3Settings
                    });
                }

                // The getter returns the live dictionary, not a copy. Any change a caller makes to
                // it is seen by every later reader, including the image-list getters if they have
                // not run yet.
                return m_storagesResources;
            }
        }

        /// <summary>
        /// The image keys are the CloudType names, for example "Amazon" for CloudType.Amazon. Lists
        /// and trees can therefore find an icon by calling CloudType.ToString().
        /// </summary>
        public static ImageList ImageList16
        {
            // Like the table getter, this builds the list on the first read and returns the same
            // ImageList instance afterwards.
            get
            {
                // Only a null field triggers the build. The list is never refreshed from the table
                // afterwards.
                if (m_imageList16 == null)
                {
                    m_imageList16 = new ImageList();
                    // The size is set before any image is added. The ImageList brings every added
                    // image to this size, whatever size the resource has.
                    m_imageList16.ImageSize = new Size(16, 16);
                    // A 32-bit color depth keeps the per-pixel alpha of the icons, so transparent
                    // edges stay transparent in lists and trees.
                    m_imageList16.ColorDepth = ColorDepth.Depth32Bit;

                    // Reading StoragesResources here builds the provider table if it does not
                    // exist yet. The image list therefore always holds every provider in the
                    // table.
                    foreach (var vp in StoragesResources)
                    {
                        // For example, the CloudType.SoftLayer entry adds its Image16 under the
                        // key "SoftLayer". Two entries that share a resource, such as the HP pair,
                        // still get separate keys.
                        m_imageList16.Images.Add(vp.Key.ToString(), vp.Value.Image16);
                    }

                    // The application icon is added after the providers under its own resource
                    // key. The conversion to a bitmap scales it down to 16x16.
                    m_imageList16.Images.Add(
                        Resources.MainIcon_key_for_ImageList,
                        new System.Drawing.Bitmap(TorbeRo.Drive.Product.Resources.MainIcon.ToBitmap(), new Size(16, 16)));
                }

                // The list holds one image per table entry plus the application icon. It has no
                // "_add" images, which exist only in ImageList32.
                return m_imageList16;
            }
        }

        /// <summary>
        /// Each provider adds two images: the plain one under its CloudType name, and ImageAdd32
        /// under the name plus "_add", for example "Azure_add". ImageAdd32 is not set in the table
        /// above, so its value comes from StorageResources itself.
        /// </summary>
        public static ImageList ImageList32
        {
            // This getter builds the list on the first read, like ImageList16, and returns the
            // same instance afterwards.
            get
            {
                if (m_imageList32 == null)
                {
                    m_imageList32 = new ImageList();
                    // Every image is rendered at 32x32. This includes the vCloud Air entries,
                    // whose Image32 is the 16-pixel resource.
                    m_imageList32.ImageSize = new Size(32, 32);
                    m_imageList32.ColorDepth = ColorDepth.Depth32Bit;

                    foreach (var vp in StoragesResources)
                    {
                        // For example, the CloudType.Azure entry adds azure32 under the key
                        // "Azure".
                        m_imageList32.Images.Add(vp.Key.ToString(), vp.Value.Image32);
                        // Images go in as pairs, so the list holds twice as many images as the
                        // table holds entries. The application icon is not in this list.
                        m_imageList32.Images.Add(vp.Key.ToString() + "_add", vp.Value.ImageAdd32); 
                    }
                }

                // Later reads return this same list even if the table has since changed.
                return m_imageList32;
            }
        }

        /// <summary>
        /// Builds settingsType, which must have a public parameterless constructor and derive from
        /// OpenStackSettings, or the cast throws. Name, AuthEndpoint, UserName and ApiAccessKey are
        /// required: a missing element makes the indexer return null and the read throws. Every
        /// other element is optional and keeps the class default when absent.
        /// </summary>
        public static Settings ImportOpenStackSettings(XmlNode xmlNode, string masterPassword, Type settingsType)
        {
            // The type check comes before any XML is read. For example, passing typeof(S3Settings)
            // throws InvalidCastException, and no element is touched.
            var settings = (OpenStackSettings)Activator.CreateInstance(settingsType);

            // The indexer returns the first child element with that name. If Name is missing, the
            // method stops here with a NullReferenceException and returns nothing.
            settings.Name = xmlNode["Name"].InnerText;
            // AuthEndpoint and UserName are stored as read, with no validation. An empty element
            // gives an empty string, not an error.
            settings.AuthEndpoint = xmlNode["AuthEndpoint"].InnerText;
            settings.UserName = xmlNode["UserName"].InnerText;

            // Each optional element is looked up twice, once for the null test and once to read
            // it. Both lookups return the same first matching child.
            if (xmlNode["AuthType"] != null)
            {
                // Enum.Parse is case-sensitive here and throws on an unknown name. A bad AuthType,
                // TenantType, ProjectType or DomainType value therefore fails the whole import. A
                // numeric string is also accepted.
                settings.AuthType = (OpenStackSettings.AuthTypes)Enum.Parse(typeof(OpenStackSettings.AuthTypes), xmlNode["AuthType"].InnerText);
            }
            if (xmlNode["TenantType"] != null)
            {
                settings.TenantType = (OpenStackSettings.TenantTypes)Enum.Parse(typeof(OpenStackSettings.TenantTypes), xmlNode["TenantType"].InnerText);
            }
            // Tenant is stored on its own. Nothing here checks that it agrees with TenantType.
            if (xmlNode["Tenant"] != null)
            {
                settings.Tenant = xmlNode["Tenant"].InnerText;
            }
            if (xmlNode["UseScope"] != null)
            {
                // Convert.ToBoolean accepts "True" or "False" in any letter case and throws
                // FormatException on anything else.
                settings.UseScope = Convert.ToBoolean(xmlNode["UseScope"].InnerText);
            }
            // ProjectType and DomainType are both parsed into the KeyTypes enum, so the same
            // member names are valid for each.
            if (xmlNode["ProjectType"] != null)
            {
                settings.ProjectType = (OpenStackSettings.KeyTypes)Enum.Parse(typeof(OpenStackSettings.KeyTypes), xmlNode["ProjectType"].InnerText);
            }
            // Project and Domain are plain text and are stored exactly as their InnerText reads.
            if (xmlNode["Project"] != null)
            {
                settings.Project = xmlNode["Project"].InnerText;
            }
            if (xmlNode["DomainType"] != null)
            {
                settings.DomainType = (OpenStackSettings.KeyTypes)Enum.Parse(typeof(OpenStackSettings.KeyTypes), xmlNode["DomainType"].InnerText);
            }
            if (xmlNode["Domain"] != null)
            {
                settings.Domain = xmlNode["Domain"].InnerText;
            }
            // UseInternalUrls follows the same rule as UseScope. "true" or "FALSE" is accepted,
            // while "1" or "yes" throws FormatException and ends the import.
            if (xmlNode["UseInternalUrls"] != null)
            {
                settings.UseInternalUrls = Convert.ToBoolean(xmlNode["UseInternalUrls"].InnerText);
            }
            // The XML element name and the property name differ. The element text goes into
            // RegionSeparatorString unparsed.
            if (xmlNode["RegionSeparator"] != null)
            {
                settings.RegionSeparatorString = xmlNode["RegionSeparator"].InnerText;
            }

            // OracleCloudRegion is applied only when the created object is OracleCloudSettings.
            // Other OpenStack types ignore the element even if it is present.
            if (xmlNode["OracleCloudRegion"] != null && settings is OracleCloudSettings)
            {
                ((OracleCloudSettings)settings).OracleCloudRegion = (OracleCloudRegion)Enum.Parse(typeof(OracleCloudRegion), xmlNode["OracleCloudRegion"].InnerText);
            }

            // With a master password, secrets are stored with two layers. The master-password
            // cipher is removed first, then the result goes through Settings.Decrypt. With a null
            // or empty password, only the Settings.Decrypt layer is expected. The same pattern
            // repeats in every importer below.
            if (!String.IsNullOrEmpty(masterPassword))
            {
                // ApiAccessKey is required in both branches, so a missing element throws here. For
                // example, with a non-empty password the element text passes through
                // MasterPasswordCipher.Decrypt with that password, and only its output reaches
                // Settings.Decrypt.
                var encryptedApiKey = MasterPasswordCipher.Decrypt(xmlNode["ApiAccessKey"].InnerText, masterPassword);
                settings.ApiKey = TorbeRo.Client.Options.Settings.Decrypt(encryptedApiKey);
            }
            else
            {
                // A null or empty masterPassword sends the element text straight to
                // Settings.Decrypt.
                settings.ApiKey = TorbeRo.Client.Options.Settings.Decrypt(xmlNode["ApiAccessKey"].InnerText);
            }

            // The object returned is the created settingsType instance, typed as Settings. Callers
            // that need the subtype cast back, as the Rackspace lambda does.
            return settings;
        }

        /// <summary>
        /// settingsType must derive from S3SettingsBase. Name, AWSKey, UseSSL and AWSSecret are
        /// required elements, and UseSSL must be a boolean string.
        /// </summary>
        public static Settings ImportS3Settings(XmlNode xmlNode, string masterPassword, Type settingsType)
        {
            // S3Settings, S3ChineseSettings and every Scality-path type pass through this cast, so
            // each of them has to derive from S3SettingsBase.
            var settings = (S3SettingsBase)Activator.CreateInstance(settingsType);

            // All four reads in this method are required. A missing element throws
            // NullReferenceException before a settings object is returned.
            settings.Name = xmlNode["Name"].InnerText;
            settings.AWSKey = xmlNode["AWSKey"].InnerText;
            // "True" or "false" parse in any letter case. "1" throws FormatException. A missing
            // UseSSL element throws NullReferenceException, because no null check is made here,
            // unlike the OpenStack flags.
            settings.UseSSL = Convert.ToBoolean(xmlNode["UseSSL"].InnerText);


            // AWSKey is kept as plain text. Only AWSSecret goes through the master-password and
            // Settings.Decrypt layers.
            if (!String.IsNullOrEmpty(masterPassword))
            {
                var encryptedSecret = MasterPasswordCipher.Decrypt(xmlNode["AWSSecret"].InnerText, masterPassword);
                settings.AWSSecret = TorbeRo.Client.Options.Settings.Decrypt(encryptedSecret);
            }
            else
            {
                settings.AWSSecret = TorbeRo.Client.Options.Settings.Decrypt(xmlNode["AWSSecret"].InnerText);
            }


            // Scality-path callers receive this object and then add ServicePoint to it.
            return settings;
        }

        /// <summary>
        /// The S3 fields are read first, then ServicePoint, which is required. The object returned
        /// is the settingsType instance created by ImportS3Settings.
        /// </summary>
        public static Settings ImportScalitySettings(XmlNode xmlNode, string masterPassword, Type settingsType)
        {
            // ImportS3Settings has already cast the new object to S3SettingsBase, so this cast
            // succeeds whenever that call returns.
            var settings = (S3SettingsBase)ImportS3Settings(xmlNode, masterPassword, settingsType);
            // ServicePoint is read only after the secret has been decrypted. A missing element
            // still throws here, so no object is returned even though the S3 part succeeded.
            settings.ServicePoint = xmlNode["ServicePoint"].InnerText;

            // SetCmdS3Settings can later replace this ServicePoint when it is given a non-empty
            // service point argument.
            return settings;
        }

        /// <summary>
        /// The account-type flags are checked in order, and a later true flag overrides an earlier
        /// one. For example, IsChinaAccount and IsDevStoreAccount both true give DevStoreAccount.
        /// An AccountType element, when present, is applied last and overrides all the flags.
        /// </summary>
        public static Settings ImportAzureSettings(XmlNode xmlNode, string masterPassword, Type settingsType)
        {
            // Only AzureSettings is passed in from the table. A type outside that hierarchy throws
            // InvalidCastException here.
            var settings = (AzureSettings)Activator.CreateInstance(settingsType);

            settings.Name = xmlNode["Name"].InnerText;
            // Account is stored in plain text. Only SharedKey is decrypted.
            settings.Account = xmlNode["Account"].InnerText;
            // UseSSL is required. A missing element throws NullReferenceException, and a
            // non-boolean value throws FormatException.
            settings.UseSSL = Convert.ToBoolean(xmlNode["UseSSL"].InnerText);

            // Each flag element is optional. A flag set to "false" changes nothing, while a flag
            // whose text is not a boolean throws FormatException.
            if (xmlNode["IsGovernmentAccount"] != null && Convert.ToBoolean(xmlNode["IsGovernmentAccount"].InnerText))
            {
                settings.AccountType = AzureAccountType.GovernmentAccount;
            }

            // Example: IsGovernmentAccount "true" and IsChinaAccount "true", with no DevStore
            // flag, give ChinaAccount, because this test runs after the government one.
            if (xmlNode["IsChinaAccount"] != null && Convert.ToBoolean(xmlNode["IsChinaAccount"].InnerText))
            {
                settings.AccountType = AzureAccountType.ChinaAccount;
            }

            // DevStoreAccount wins over both earlier flags whenever this flag is true.
            if (xmlNode["IsDevStoreAccount"] != null && Convert.ToBoolean(xmlNode["IsDevStoreAccount"].InnerText))
            {
                settings.AccountType = AzureAccountType.DevStoreAccount;
            }

            // Example: the flags give GovernmentAccount, and an AccountType element reads
            // "blobstorage". The case-insensitive parse matches BlobStorage, and that replaces
            // GovernmentAccount.
            if (xmlNode["AccountType"] != null)
            {
                // TryParse overwrites this initial value in every case. On success it writes the
                // parsed member. On failure it writes the enum's zero value, and that value is
                // then assigned.
                AzureAccountType actType = AzureAccountType.BlobStorage;
                // Parsing ignores case, and its return value is not checked. Whatever TryParse
                // leaves in actType is assigned.
                Enum.TryParse(xmlNode["AccountType"].InnerText, true, out actType);
                settings.AccountType = actType;
            }

            // SharedKey is required in both branches. The two-layer rule is the same as in the
            // other importers.
            if (!String.IsNullOrEmpty(masterPassword))
            {
                var encryptedSecret = MasterPasswordCipher.Decrypt(xmlNode["SharedKey"].InnerText, masterPassword);
                settings.SharedKey = TorbeRo.Client.Options.Settings.Decrypt(encryptedSecret);
            }
            else
            {
                settings.SharedKey = TorbeRo.Client.Options.Settings.Decrypt(xmlNode["SharedKey"].InnerText);
            }

            // The object returned is the settingsType instance, with AccountType decided by the
            // last rule that applied.
            return settings;
        }

        /// <summary>
        /// Only Name, AccessKey and UseSSL are required here. Every other element is looked up with
        /// SelectSingleNode and skipped when absent.
        /// </summary>
        public static Settings ImportGoogleSettings(XmlNode xmlNode, string masterPassword, Type settingsType)
        {
            // Both GoogleSettings and VMwareVCloudAirGoogleSettings are created through this cast.
            var settings = (GoogleSettings)Activator.CreateInstance(settingsType);

            // Name and AccessKey are required and stored as plain text. A missing element throws
            // NullReferenceException.
            settings.Name = xmlNode["Name"].InnerText;
            settings.AccessKey = xmlNode["AccessKey"].InnerText;
            // UseSSL is required even though every element after it is optional. A missing or
            // non-boolean UseSSL ends the import.
            settings.UseSSL = Convert.ToBoolean(xmlNode["UseSSL"].InnerText);

            // сheck if SecretKey exist in settings file
            XmlNode nodeSecretKey = xmlNode.SelectSingleNode("SecretKey");
            // SecretKey is optional, so an account saved without it keeps the GoogleSettings
            // default.
            if (nodeSecretKey != null)
            {
                // When SecretKey is present, the same two-layer decryption as in the other
                // importers applies.
                if (!String.IsNullOrEmpty(masterPassword))
                {
                    var encryptedSecret = MasterPasswordCipher.Decrypt(nodeSecretKey.InnerText, masterPassword);
                    settings.SecretKey = TorbeRo.Client.Options.Settings.Decrypt(encryptedSecret);
                }
                else
                {
                    // Without a master password, only the Settings.Decrypt layer is removed from
                    // the SecretKey text.
                    settings.SecretKey = TorbeRo.Client.Options.Settings.Decrypt(nodeSecretKey.InnerText);
                }
            }

            // Example: text that matches a GoogleAuthType name in any letter case is applied. An
            // unmatched name leaves AuthType at its class default.
            XmlNode nodeAuthType = xmlNode.SelectSingleNode("AuthType");
            // This variable has no initial value. It is read only when TryParse returns true.
            GoogleAuthType authType;
            // Unlike the OpenStack importer, an AuthType or OAuth20AppType value that cannot be
            // parsed (case ignored) is skipped and the default is kept, instead of throwing.
            if (nodeAuthType != null)
                if (Enum.TryParse(nodeAuthType.InnerText, true, out authType))
                    settings.AuthType = authType;

            // OAuth20AppType follows the same rule as AuthType. A matched name is applied, and
            // anything else is skipped.
            XmlNode nodeGwenType = xmlNode.SelectSingleNode("OAuth20AppType");
            GoogleOAuth20AppType gwenType;
            if (nodeGwenType != null)
                if (Enum.TryParse(nodeGwenType.InnerText, true, out gwenType))
                    settings.OAuth20AppType = gwenType;

            // PrivateKey is optional. Without it, PrivateKeyEncrypted keeps its default.
            XmlNode nodePrivateKey = xmlNode.SelectSingleNode("PrivateKey");
            if (nodePrivateKey != null)
            {
                // The private key text is stored as read, without decryption, in the Encrypted
                // property.
                settings.PrivateKeyEncrypted = nodePrivateKey.InnerText;
            }

            // ProjectID is optional and is stored as read.
            XmlNode nodeProjectID = xmlNode.SelectSingleNode("ProjectID");
            if (nodeProjectID != null)
            {
                settings.ProjectID = nodeProjectID.InnerText;
            }
               
            // A returned object may carry only the required fields if none of the optional
            // elements were present.
            return settings;
        }

        /// <summary>
        /// All of Name, FtpServer, UserName, UseSSL, UsePassive, KeepAlive and Password are
        /// required. The three flags must be boolean strings.
        /// </summary>
        public static Settings ImportFtpSettings(XmlNode xmlNode, string masterPassword, Type settingsType)
        {
            // Only FtpSettings is passed in from the table. Another type outside that hierarchy
            // throws InvalidCastException here.
            var settings = (FtpSettings)Activator.CreateInstance(settingsType);
            settings.Name = xmlNode["Name"].InnerText;
            // FtpServer and UserName are stored as plain text, with no format checks.
            settings.FtpServer = xmlNode["FtpServer"].InnerText;
            settings.UserName = xmlNode["UserName"].InnerText;
            // Each of the three flags accepts "true" or "false" in any case. A missing flag throws
            // NullReferenceException, and any other text throws FormatException.
            settings.UseSSL = Convert.ToBoolean(xmlNode["UseSSL"].InnerText);
            settings.UsePassive = Convert.ToBoolean(xmlNode["UsePassive"].InnerText);
            settings.KeepAlive = Convert.ToBoolean(xmlNode["KeepAlive"].InnerText);

            // Password is required in both branches. The same two-layer decryption applies.
            if (!String.IsNullOrEmpty(masterPassword))
            {
                var encryptedSecret = MasterPasswordCipher.Decrypt(xmlNode["Password"].InnerText, masterPassword);
                settings.Password = TorbeRo.Client.Options.Settings.Decrypt(encryptedSecret);
            }
            else
            {
                settings.Password = TorbeRo.Client.Options.Settings.Decrypt(xmlNode["Password"].InnerText);
            }
            // The returned object has all six stored fields set from the XML.
            return settings;
        }

        /// <summary>
        /// Name, SFTPServer, UserName, Port, KeepAlive and UsePublicKeyAuthentication are always
        /// required. For example, Port "22" becomes 22, while "22a" or an empty element throws
        /// FormatException. settingsType must derive from SFTPSettings.
        /// </summary>
        public static Settings ImportSftpSettings(XmlNode xmlNode, string masterPassword, Type settingsType)
        {
            // Only SFTPSettings is passed in from the table, so a different type throws
            // InvalidCastException.
            var settings = (SFTPSettings)Activator.CreateInstance(settingsType);
            settings.Name = xmlNode["Name"].InnerText;
            settings.SFTPServer = xmlNode["SFTPServer"].InnerText;
            settings.UserName = xmlNode["UserName"].InnerText;
            // Convert.ToInt32 throws on non-numeric text or a value outside the Int32 range.
            settings.Port = Convert.ToInt32(xmlNode["Port"].InnerText);
            // KeepAlive must be a boolean string. A missing element throws NullReferenceException.
            settings.KeepAlive = Convert.ToBoolean(xmlNode["KeepAlive"].InnerText);
            // This flag has to be read before the branch below, because it alone decides which
            // credential element is required.
            settings.UsePublicKeyAuthentication = Convert.ToBoolean(xmlNode["UsePublicKeyAuthentication"].InnerText);

            // Only one credential is read. A password-based account needs a Password element. A
            // public-key account needs PrivateKeyFilePath, which is stored as a path, not
            // decrypted.
            if (!settings.UsePublicKeyAuthentication)
            {
                // The two-layer decryption applies only on the password path.
                if (!String.IsNullOrEmpty(masterPassword))
                {
                    var encryptedSecret = MasterPasswordCipher.Decrypt(xmlNode["Password"].InnerText, masterPassword);
                    settings.Password = TorbeRo.Client.Options.Settings.Decrypt(encryptedSecret);
                }
                else
                {
                    settings.Password = TorbeRo.Client.Options.Settings.Decrypt(xmlNode["Password"].InnerText);
                }
            }
            else
            {
                // Example: an element holding a key file path stores that path unchanged. The file
                // itself is not read here.
                settings.PrivateKeyFilePath = xmlNode["PrivateKeyFilePath"].InnerText;
            }
            
            // The returned object holds one credential, a password or a key file path, depending
            // on the flag.
            return settings;
        }

        /// <summary>
        /// All SetCmd handlers share one signature so they fit the SetCmdAccountSettings delegate.
        /// Each reads only the arguments its provider uses. A null or empty string, or a null
        /// bool?, leaves the existing value unchanged.
        /// </summary>
        public static void SetCmdS3Settings(
            TorbeRo.Client.Options.Settings accountSettings,
            string accessKey, string secretKey, string servicePoint,
            string authService, string rackspaceAccountType, bool? useSSL, bool? useAwsIamRole)
        {
            // The table pairs this handler only with entries whose importers cast to
            // S3SettingsBase. Another settings object throws InvalidCastException here.
            var s3Settings = (S3SettingsBase)accountSettings;

            // Only whether useAwsIamRole is null is checked here, not its value. This step casts
            // to S3Settings rather than S3SettingsBase, so it succeeds only for S3Settings or its
            // subclasses.
            if (useAwsIamRole != null)
            {
                ((S3Settings)accountSettings).AmazonAuthType = AmazonAuthTypes.UseAwsIamRole;
            }
            
            // Example: an empty accessKey leaves the imported AWSKey unchanged, while "ABC"
            // replaces it.
            if (!String.IsNullOrEmpty(accessKey))
            {
                s3Settings.AWSKey = accessKey;
            }

            // The secret is assigned as given. No decryption is applied to command-line values.
            if (!String.IsNullOrEmpty(secretKey))
            {
                s3Settings.AWSSecret = secretKey;
            }

            // The service point is written through S3SettingsBase, so it applies to the Amazon
            // entries too, even though their importer never reads ServicePoint.
            if (!String.IsNullOrEmpty(servicePoint))
            {
                s3Settings.ServicePoint = servicePoint;
            }

            // A null useSSL keeps the saved value. false turns SSL off, because it is not null.
            if (useSSL != null)
            {
                s3Settings.UseSSL = useSSL.Value;
            }
        }

        /// <summary>
        /// For Azure, the access key argument fills Account and the secret fills SharedKey.
        /// </summary>
        public static void SetCmdAzureSettings(
            TorbeRo.Client.Options.Settings accountSettings,
            string accessKey, string secretKey, string servicePoint,
            string authService, string rackspaceAccountType, bool? useSSL,bool? useAwsIamRole)
        {
            // Of the eight parameters, only accessKey, secretKey and useSSL are used.
            // servicePoint, authService, rackspaceAccountType and useAwsIamRole are ignored.
            var azureSettings = (AzureSettings)accountSettings;

            // Example: accessKey "myaccount" replaces Account. An empty string keeps the imported
            // account.
            if (!String.IsNullOrEmpty(accessKey))
            {
                azureSettings.Account = accessKey;
            }

            // SharedKey takes the secret as given, with no decryption.
            if (!String.IsNullOrEmpty(secretKey))
            {
                azureSettings.SharedKey = secretKey;
            }

            // Same rule as the other handlers: only a non-null useSSL changes the flag.
            if (useSSL != null)
            {
                azureSettings.UseSSL = useSSL.Value;
            }
        }

        /// <summary>
        /// Used by the Google entry and the CloudType.VMwareVCloudAirGoogle entry. It writes
        /// AccessKey, SecretKey and UseSSL, each only when a value is given, and ignores the other
        /// arguments. The settings object must derive from GoogleSettings.
        /// </summary>
        public static void SetCmdGoogleSettings(
            TorbeRo.Client.Options.Settings accountSettings,
            string accessKey, string secretKey, string servicePoint,
            string authService, string rackspaceAccountType, bool? useSSL, bool? useAwsIamRole)
        {
            // Another settings type throws InvalidCastException before any field changes.
            var googleSettings = (GoogleSettings)accountSettings;

            if (!String.IsNullOrEmpty(accessKey))
            {
                googleSettings.AccessKey = accessKey;
            }

            // The secret is stored as given, replacing any SecretKey read at import.
            if (!String.IsNullOrEmpty(secretKey))
            {
                googleSettings.SecretKey = secretKey;
            }

            // A null useSSL leaves the imported flag in place.
            if (useSSL != null)
            {
                googleSettings.UseSSL = useSSL.Value;
            }
        }

        /// <summary>
        /// For OpenStack, the access key maps to UserName, the secret to ApiKey, and authService to
        /// AuthEndpoint. servicePoint and useSSL are not used.
        /// </summary>
        public static void SetCmdOpenStackSettings(
            TorbeRo.Client.Options.Settings accountSettings,
            string accessKey, string secretKey, string servicePoint,
            string authService, string rackspaceAccountType, bool? useSSL, bool? useAwsIamRole)
        {
            // Used by the OpenStack-based entries and by the Rackspace handler. Each of those
            // settings types must derive from OpenStackSettings.
            var openStackSettings = (OpenStackSettings)accountSettings;

            if (!String.IsNullOrEmpty(accessKey))
            {
                // The access key argument becomes UserName, because OpenStack accounts log in by
                // user name.
                openStackSettings.UserName = accessKey;
            }

            if (!String.IsNullOrEmpty(secretKey))
            {
                // The secret becomes ApiKey as given, with no decryption.
                openStackSettings.ApiKey = secretKey;
            }

            // Example: an authService argument given as an endpoint URL replaces the imported
            // AuthEndpoint, and an empty argument keeps it.
            if (!String.IsNullOrEmpty(authService))
            {
                openStackSettings.AuthEndpoint = authService;
            }
        }

        /// <summary>
        /// Applies the shared OpenStack fields, then requires and parses rackspaceAccountType, sets
        /// AccountType and picks the matching fixed AuthEndpoint. The settings object must be
        /// RackSpaceSettings or derive from it.
        /// </summary>
        public static void SetCmdRackspaceSettings(
            TorbeRo.Client.Options.Settings accountSettings,
            string accessKey, string secretKey, string servicePoint,
            string authService, string rackspaceAccountType, bool? useSSL, bool? useAwsIamRole)
        {
            // The common OpenStack fields are applied first. The AuthEndpoint chosen below then
            // overwrites any authService given, so for Rackspace the account type alone decides
            // the endpoint.
            SetCmdOpenStackSettings(accountSettings, accessKey, secretKey, servicePoint, authService, rackspaceAccountType, useSSL, null);

            // Unlike the other handlers, Rackspace requires a value here and throws instead of
            // keeping the saved one.
            if (String.IsNullOrEmpty(rackspaceAccountType))
            {
                // The OpenStack step has already run, so UserName and ApiKey may be changed on the
                // object even though this call fails.
                throw new Exception("Account type for Rackspace storage is not specified.");
            }

            // This value is used only after TryParse has succeeded.
            AccountType rsAccountType;
            // Matching ignores case, so "uk" selects AccountType.UK. An unknown name throws, and
            // the message includes the text that was given.
            if (!Enum.TryParse(rackspaceAccountType, true, out rsAccountType))
            {
                // Example: "Moon" throws with that text in the message. A numeric string such as
                // "99" is accepted, gives an undefined member, and falls through to the default
                // endpoint below.
                throw new Exception(string.Format("Invalid Rackspace storage type: '{0}'.", rackspaceAccountType));
            }

            // The cast comes after validation, so a missing or unknown account type fails before
            // this cast is reached.
            var rackspaceSettings = (RackSpaceSettings)accountSettings;
            // AccountType is always set on success, replacing whatever value import left there.
            rackspaceSettings.AccountType = rsAccountType;

            // UK accounts use the London auth endpoint. Every other account type uses the default
            // one.
            if (rsAccountType == AccountType.UK)
            {
                // Example: "Uk" parses to UK, with case ignored, and selects this endpoint.
                rackspaceSettings.AuthEndpoint = "https://lon.auth.api.rackspacecloud.com/v1.0";
            }
            else
            {
                // Any non-UK account type, including an undefined numeric one, gets this endpoint.
                rackspaceSettings.AuthEndpoint = "https://auth.api.rackspacecloud.com/v1.0";
            }
        }

        /// <summary>
        /// Returns a new text set on every call, so each provider entry holds its own instance. The
        /// values come from resources, so they follow the UI culture that is active when the table
        /// is first built.
        /// </summary>
        private static SpecificStorageText GetTextForContainers()
        {
            // Sets nine properties, each replacing bucket wording with the matching container
            // string. The entry's UiSpecificText carries these strings to the UI.
            return new SpecificStorageText
            {
                NewBucketText = Resources.strNewContainer,
                SelectBucketsText = Resources.strSelectContainers,
                SelectBucketsDescription = Resources.strSelectContainersDescription,
                AnyBucketText = Resources.strUploadToANYContainer,
                SpecificBucketText = Resources.strUploadToTheseContainers,
                ExceptBucketText = Resources.strUploadToContainersEXCEPTThese,
                RuleAnyBucketText = Resources.strRuleAnyContainer,
                RuleIncludeBucketText = Resources.strRuleIncludeContainer,
                RuleExcludeBucketText = Resources.strRuleExcludeContainer,
            };
        }

        #endregion
    }
}
