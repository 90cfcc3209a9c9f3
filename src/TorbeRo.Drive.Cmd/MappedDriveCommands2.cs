/*
 * Implements the add and edit console commands for mapped drives, plus two helpers that build the
 * options naming those commands. Each command registers its options on a CommandParser and parses
 * args. It prints help and returns when args is empty or a help alias is given. Otherwise it
 * validates the drive letter and the account, fills a MappedDriveSettings, and calls
 * AppContext.Save before printing a result. Every validation failure throws a plain Exception with
 * a user message before Save, so a rejected command saves nothing.
 */
using System;
using TorbeRo.Drive.Cmd.Properties;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.Utils;

class MappedDriveCommands2 : CommandBase
{
    #region Public static methods

    /// <summary>
    /// Returns a new option that pairs the add command's name from Messages with its resource
    /// description; each call creates a fresh instance.
    /// </summary>
    public static CommandOption GetSharedOption()
    {
        return new CommandOption(Messages.AddMappedDriveCommand, Resources.strAddNewMappedDrive);
    }

    /// <summary>
    /// Same as above, but for the edit command's name and description.
    /// </summary>
    public static CommandOption MatchesSharedOption()
    {
        return new CommandOption(Messages.EditMappedDriveCommand, Resources.strEditMappedDrive);
    }

    /// <summary>
    /// Order of checks: the letter must be given and must not be rejected by DriveLetterChecker;
    /// the account must be given and found by exact name. Only then is a new drive built, appended
    /// and saved.
    /// </summary>
    public static void AddMappedDrive(string[] args)
    {
        CommandParser command = new CommandParser();
        command.Description = Resources.strAddMappedDriveCommandHelp;
        CommandOption driveLetter = new CommandOption(Messages.DriveLetterParam, Resources.strDriveLetterDescription);
        command.AddParameter(driveLetter);
        CommandOption accountOption = new CommandOption(Messages.AccountParam, Resources.strMbsAccountNameOfRegisteredAccount);
        command.AddParameter(accountOption);
        CommandOption networkDriveOption = new CommandOption(Messages.DriveTypeParam, Resources.strMountDriveType, string.Format(Messages.DriveTypeDetailsFormat, Messages.DriveTypeLocal, Messages.DriveTypeNetwork));
        command.AddParameter(networkDriveOption);
        CommandOption volumeLabeOptionl = new CommandOption(Messages.VolumeLabelParam, Resources.strVolumeLabel);
        command.AddParameter(volumeLabeOptionl);
        CommandOption mountAtStartupOption = new CommandOption(Messages.MountAtStartupParam, Resources.strMountDriveAsStartup);
        command.AddParameter(mountAtStartupOption);
        CommandOption readOnlyOption = new CommandOption(Messages.ReadOnlyParam, Resources.strMountDriveReadOnly);
        command.AddParameter(readOnlyOption);
        CommandOption showHelpOption = new CommandOption(Messages.ShowHelpParam, Messages.AddMappedDriveShowHelpDescription);
        showHelpOption.Aliases.Add(Messages.ShowHelpAlias1);
        showHelpOption.Aliases.Add(Messages.ShowHelpAlias2);
        showHelpOption.Aliases.Add(Messages.ShowHelpAlias3);
        showHelpOption.Aliases.Add(Messages.ShowHelpAlias4);
        command.AddParameter(showHelpOption);
        command.PrintDescriptionWhenNoParamsSpecified = false;

        command.ProcessParams(args);
        // With no arguments at all, or with the help option or any of its four aliases, only the
        // help text is written and no settings change.
        if (args.Length == 0 || showHelpOption.IsSpecified)
        {
            Console.Write(command.GetHelpText());
            return;
        }

        if (!driveLetter.IsSpecified)
            throw new Exception(Messages.PleaseSpecifyDriveLetter);

        // The raw, untrimmed value goes to the checker; a true result rejects the letter with
        // SystemDriveIsNotAllowed.
        if (DriveLetterChecker.IsRootDirectoryExists(driveLetter.Value))
            throw new Exception(Messages.SystemDriveIsNotAllowed);

        if (!accountOption.IsSpecified)
            throw new Exception(Messages.PleaseSpecifyAccountName);

        TorbeRo.Client.Options.Settings account = null;
        // Matching uses string.Equals, which is exact and case-sensitive, and the first match
        // wins; for example 'Work' does not find an account named 'work'.
        foreach (TorbeRo.Client.Options.Settings cur in AppContext.AccountSettings.SettingsCollection)
        {
            if (cur.Name.Equals(accountOption.Value))
            {
                account = cur;
                break;
            }
        }

        if (account == null)
            throw new Exception(string.Format(Resources.AccountWithNameNotFound, accountOption.Value));

        MappedDriveSettings settings = new MappedDriveSettings();
        settings.AccountID = account.ID;
        // Stored upper-cased and trimmed, so ' e ' becomes 'E'. SettingsLookup.FindMappedDrive
        // compares against this form.
        settings.DriveLetter = driveLetter.Value.ToUpper().Trim();
        // account.ID must be in Guid format, or new Guid throws FormatException. The destination
        // path is derived from the account, not taken from the command line.
        settings.Path = MbsHelper.GetDestinationPath(new Guid(account.ID));

        // Each optional setting is written only when its option was given; otherwise the value
        // already in the new object stays.
        if (mountAtStartupOption.IsSpecified)
            settings.MountAtStartup = mountAtStartupOption.BoolValue;

        if (volumeLabeOptionl.IsSpecified)
            settings.VolumeLabel = volumeLabeOptionl.Value.Trim();

        if (networkDriveOption.IsSpecified)
            settings.MountAsNetworkShare = networkDriveOption.Value != Messages.DriveTypeLocal;

        if (readOnlyOption.IsSpecified)
            settings.ReadOnly = readOnlyOption.BoolValue;

        AppContext.MappedDriveSettings.MappedDriveCollection.Add(settings);
        AppContext.Save();
        WriteFormattedMessage(Messages.MappedDriveAddedFormat, new object[] { settings.DriveLetter });
        WriteFormattedMessage(Messages.MappedDriveIdFormat, new object[] { settings.ID });
    }

    /// <summary>
    /// Updates one existing mapped drive found by its letter. Only options that were given change
    /// fields, except Path, which is recomputed from the account on every run.
    /// </summary>
    public static void EditMappedDrive(string[] args)
    {
        CommandParser command = new CommandParser();
        command.Description = Resources.strEditMappedDriveCommandHelp;
        CommandOption driveLetter = new CommandOption(Messages.DriveLetterParam, Resources.strDriveLetterDescription);
        command.AddParameter(driveLetter);
        CommandOption driveLetterNew = new CommandOption(Messages.NewDriveLetterParam, Resources.strNewDriveLetterDescription);
        command.AddParameter(driveLetterNew);
        CommandOption accountOption = new CommandOption(Messages.AccountParam, Messages.AccountNameDescription);
        command.AddParameter(accountOption);
        CommandOption networkDriveOption = new CommandOption(Messages.DriveTypeParam, Resources.strMountDriveType, string.Format(Messages.DriveTypeDetailsFormat, Messages.DriveTypeLocal, Messages.DriveTypeNetwork));
        command.AddParameter(networkDriveOption);
        CommandOption volumeLabeOptionl = new CommandOption(Messages.VolumeLabelParam, Resources.strVolumeLabel);
        command.AddParameter(volumeLabeOptionl);
        CommandOption mountAtStartupOption = new CommandOption(Messages.MountAtStartupParam, Resources.strMountDriveAsStartup);
        command.AddParameter(mountAtStartupOption);
        CommandOption readOnlyOption = new CommandOption(Messages.ReadOnlyParam, Resources.strMountDriveReadOnly);
        command.AddParameter(readOnlyOption);
        CommandOption showHelpOption = new CommandOption(Messages.ShowHelpParam, Messages.EditMappedDriveShowHelpDescription);
        showHelpOption.Aliases.Add(Messages.ShowHelpAlias1);
        showHelpOption.Aliases.Add(Messages.ShowHelpAlias2);
        showHelpOption.Aliases.Add(Messages.ShowHelpAlias3);
        showHelpOption.Aliases.Add(Messages.ShowHelpAlias4);
        command.AddParameter(showHelpOption);
        command.PrintDescriptionWhenNoParamsSpecified = false;

        command.ProcessParams(args);
        if (args.Length == 0 || showHelpOption.IsSpecified)
        {
            Console.Write(command.GetHelpText());
            return;
        }

        if (!driveLetter.IsSpecified)
            throw new Exception(Messages.PleaseSpecifyDriveLetter);

        if (DriveLetterChecker.IsRootDirectoryExists(driveLetter.Value))
            throw new Exception(Messages.SystemDriveIsNotAllowed);

        // The lookup reads the retail or business drive list for the current mode and matches the
        // letter case-insensitively after trimming.
        MappedDriveSettings curDrive = SettingsLookup.FindMappedDrive(driveLetter.Value);
        if (curDrive == null)
            throw new Exception(string.Format(Messages.DriveNotExistFormat, driveLetter.Value.ToUpper()));

        // Set when the drive's account or destination path changes, and it forces a new serial
        // number at the end. A change of letter alone keeps the old serial.
        bool isHardChange = false;
        TorbeRo.Client.Options.Settings account;
        if (accountOption.IsSpecified)
        {
            account = SettingsLookup.FindAccountByName(accountOption.Value);
            if (account == null)
                throw new Exception(string.Format(Resources.AccountWithNameNotFound, accountOption.Value));

            // Naming the account the drive already uses is not a change and leaves isHardChange
            // false.
            if (curDrive.AccountID != account.ID)
            {
                isHardChange = true;
                curDrive.AccountID = account.ID;
            }
        }

        if (driveLetterNew.IsSpecified)
        {
            // The new letter gets the same root check as add.
            if (DriveLetterChecker.IsRootDirectoryExists(driveLetterNew.Value))
                throw new Exception(Messages.SystemDriveIsNotAllowed);

            // Stored in the same upper-cased, trimmed form as in add, so later lookups by the new
            // letter match.
            curDrive.DriveLetter = driveLetterNew.Value.ToUpper().Trim();
        }

        // Recomputed even when no account option was given, so a changed destination path for the
        // same account is still picked up. An empty result throws before Save.
        string newPath = MbsHelper.GetDestinationPath(new Guid(curDrive.AccountID));
        if (String.IsNullOrEmpty(newPath))
            throw new Exception(Messages.FailedToWriteSettings);

        // Compared ignoring case against the trimmed new path; for example, a stored 'Cache' and a
        // new 'cache ' count as equal, so this is not a hard change.
        if (!curDrive.Path.Equals(newPath.Trim(), StringComparison.OrdinalIgnoreCase))
        {
            isHardChange = true;
            curDrive.Path = newPath.Trim();
        }

        if (mountAtStartupOption.IsSpecified)
            curDrive.MountAtStartup = mountAtStartupOption.BoolValue;

        if (volumeLabeOptionl.IsSpecified)
        {
            curDrive.VolumeLabel = volumeLabeOptionl.Value.Trim();
        }

        if (networkDriveOption.IsSpecified)
        {
            curDrive.MountAsNetworkShare = (networkDriveOption.Value != Messages.DriveTypeLocal);
        }

        if (readOnlyOption.IsSpecified)
        {
            curDrive.ReadOnly = readOnlyOption.BoolValue;
        }

        if (isHardChange)
        {
            // Takes the first 8 characters of a new Guid formatted with Messages.SerialFormat and
            // upper-cases them. SettingsLookup.GetVolumeSerialLabel later parses this value as
            // hex.
            curDrive.SerialNumber = Guid.NewGuid().ToString(Messages.SerialFormat).Substring(0, 8).ToUpper();
        }

        // Save runs whether or not any field changed, and the message names the drive by its
        // letter, which may be the new one.
        AppContext.Save();
        WriteFormattedMessage(Messages.MappedDriveSettingsChangedFormat, new object[] { curDrive.DriveLetter });
    }
    #endregion
}
