/*
 * Builds the settings for one folder. Load first sets the file paths and the folder, then reads
 * the per-user settings. Accounts and mapped drives are read only when there are no user settings
 * or their mode is not CommonAppMode. Upload rules are always read. Accounts and mapped drives are
 * reached through getters that throw while either is missing, so callers should test IsIncomplete
 * first.
 */
using System;
using System.IO;
using TorbeRo.Drive.Options;

partial class SettingsLoader
{
    private MappedDrives mappedDrivesInfo;
    private Accounts accounts;

    private string appConfigFile;
    private string mappedDrivesFile;
    private UserSetting userSettings;
    private string settingsFolder;
    private UploadRules uploadRules;

    public string SettingsFolder
    {
        get { return settingsFolder; }
        private set { settingsFolder = value; }
    }

    public static SettingsLoader Load(string folderName)
    {
        SettingsLoader settings = new SettingsLoader();
        settings.appConfigFile = Path.Combine(folderName, AppContext.AccountsSettingsFileName);
        settings.mappedDrivesFile = Path.Combine(folderName, AppContext.MappedDrivesFileName);
        // Must come before the IsInCommonFolder check below, because that property reads
        // SettingsFolder.
        settings.SettingsFolder = folderName;

        // User settings are skipped with the gateway on or inside the common folder. Connector
        // then stays Undefined, so the upload rules come from folderName.
        if (!AppContext.CommonOptions.ActiveDirectoryGateway && !settings.IsInCommonFolder)
        {
            settings.userSettings = UserSetting.Load(Path.Combine(folderName, UserSetting.UserSettingsFileName));
        }

        if (settings.userSettings == null || 
            (settings.userSettings != null && settings.userSettings.PersonMode != ProductCommonMode.CommonAppMode))
        {
            // Both files must exist. Otherwise accounts and mapped drives stay null and
            // IsIncomplete is true.
            if (File.Exists(settings.appConfigFile) && File.Exists(settings.mappedDrivesFile))
            {
                AppLog.WriteInfo(Messages.CreateSettingInfo, settings.mappedDrivesFile);

                settings.accounts = Accounts.Load(settings.appConfigFile);
                // The account proxy is applied only when the backup mode is not CommonAppMode, or
                // when this folder is the common one.
                if (AppContext.BackupSettings.CommonMode != ProductCommonMode.CommonAppMode ||
                    settings.IsInCommonFolder)
                {
                    settings.accounts.ProxySettings.Apply();
                    AppLog.WriteInfo(Messages.CreateSettingInfo4, settings.SettingsFolder);
                }
                settings.mappedDrivesInfo = MappedDrives.Load(settings.mappedDrivesFile);
            }
        }
        // With Connector equal to CommonAppMode the rules come from the common settings folder
        // instead of folderName.
        settings.Rules = UploadRules.Load(Path.Combine(settings.Connector == ProductCommonMode.CommonAppMode ? AppContext.CommonSettingsFolder : folderName, AppContext.UploadRulesFileName));
        
        return settings;
    }

    public override string ToString()
    {
        return SettingsFolder;
    }

    public UploadRules Rules
    {
        get { return uploadRules; }
        set { uploadRules = value; }
    }

    public bool IsIncomplete
    {
        get
        {
            // True when either of the two parts is missing, for example when only the accounts
            // file exists.
            return accounts == null || mappedDrivesInfo == null;
        }
    }

    public bool IsInCommonFolder
    {
        // A case-sensitive substring test, so a folder anywhere below the common application data
        // path counts as common.
        get { return SettingsFolder.Contains(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)); }
    }

    public ProductCommonMode Connector
    {
        // Undefined when no user settings were loaded.
        get { return userSettings != null ? userSettings.PersonMode : ProductCommonMode.Undefined; }
    }

    public void SetPersonMode(ProductCommonMode value)
    {
        // Has no effect when no user settings were loaded.
        if (userSettings != null) userSettings.PersonMode = value;
    }

    void CheckAndThrow()
    {
        if (IsIncomplete)
            throw new InvalidOperationException(Messages.TryAccessEmptySettings);
    }

    public MappedDrives GetMappedDrives()
    {
        CheckAndThrow();
        return mappedDrivesInfo;
    }

    public Accounts GetAccounts()
    {
        CheckAndThrow();
        return accounts;
    }
}
