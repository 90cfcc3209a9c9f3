/*
 * Implements the mapped-drive commands. Add and edit build or change MappedDriveSettings entries
 * in AppContext.MappedDriveSettings and persist them with AppContext.Save(), remove deletes
 * entries, and mount, unmount and cache clearing act on drives through AlarmDispatcher.Instance.
 * Every command builds its own CommandParser, and when args is empty or the help option is given
 * it prints the parser help and returns. The per-drive commands treat each argument as a drive
 * letter: they strip Messages.R() and Messages.r() and upper-case it. Each remote operation runs
 * as a task that is given 7000 ms, and a timeout becomes an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using TorbeRo.CbfsInterface;
using Cbfs = TorbeRo.CbfsInterface.Cbfs;
using TorbeRo.Client.Options;
using TorbeRo.Drive.Cmd.Properties;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.Remote;

/// <summary>
/// Mapped drive management commands.
/// </summary>
class MappedDriveCommands : CommandBase
{
    /// <summary>
    /// Displays help about add mapped drive command.
    /// </summary>
    /// <returns>Instance of the CommandOption class.</returns>
    public static new CommandOption GetSharedOption()
    {
        return new CommandOption(Messages.be(), Resources.strAddNewMappedDrive);
    }

    /// <summary>
    /// Displays help about edit mapped drive command.
    /// </summary>
    /// <returns>Instance of the CommandOption class.</returns>
    public static new CommandOption MatchesSharedOption()
    {
        return new CommandOption(Messages.bF(), Resources.strEditMappedDrive);
    }

    /// <summary>
    /// Displays help about remove mapped drive command.
    /// </summary>
    /// <returns>Instance of the CommandOption class.</returns>
    public static CommandOption CreateDriveOption()
    {
        return new CommandOption(Messages.bf(), Messages.bG());
    }

    /// <summary>
    /// Displays help about mount mapped drive command.
    /// </summary>
    /// <returns>Instance of the CommandOption class.</returns>
    public static CommandOption CreateNetworkOption()
    {
        return new CommandOption(Messages.bg(), Messages.bH());
    }

    /// <summary>
    /// Displays help about unmount mapped drive command.
    /// </summary>
    /// <returns>Instance of the CommandOption class.</returns>
    public static CommandOption CreateAccountOption()
    {
        return new CommandOption(Messages.bh(), Messages.bI());
    }

    /// <summary>
    /// Displays help about clear drive cache command.
    /// </summary>
    /// <returns>Instance of the CommandOption class.</returns>
    public static CommandOption CreateLabelOption()
    {
        return new CommandOption(Messages.bi(), Messages.bJ());
    }

    /// <summary>
    /// Add new mapped drive.
    /// </summary>
    /// <param name="args">Argument of the command.</param>
    public static void AddMappedDrive(string[] args)
    {
        CommandParser parser = new CommandParser();

        parser.AddHeader(Resources.strAddMappedDriveCommandHelp);

        CommandOption letter = new CommandOption(Messages.E(), Resources.strDriveLetterDescription);
        parser.AddParam(letter);

        CommandOption account = new CommandOption(Messages.bj(), Messages.bK());
        parser.AddParam(account);

        CommandOption path = new CommandOption(Messages.bk(), Messages.bL());
        parser.AddParam(path);

        // The third argument is built from Messages.K() with the two mount-type values bl and bM;
        // further down, only the value bl leaves MountAsNetworkShare false.
        CommandOption mountDriveType = new CommandOption(Messages.I(),
            Resources.strMountDriveType,
            string.Format(Messages.K(), Messages.bl(), Messages.bM()));
        parser.AddParam(mountDriveType);

        CommandOption volumeLabel = new CommandOption(Messages.bm(), Resources.strVolumeLabel);
        parser.AddParam(volumeLabel);

        CommandOption mountOnStartup = new CommandOption(Messages.bN(), Resources.strMountDriveAsStartup);
        parser.AddParam(mountOnStartup);
        
        CommandOption readOnly = new CommandOption(Messages.bn(), Resources.strMountDriveReadOnly);
        parser.AddParam(readOnly);

       


        // The four options from here on are read through IsSet as flags; rrs and ia are treated as
        // mutually exclusive below.
        CommandOption rrs = new CommandOption(Messages.bO(), Messages.bo());
        parser.AddParam(rrs);

        CommandOption ia = new CommandOption(Messages.bP(), Messages.bp());
        parser.AddParam(ia);

        CommandOption sse = new CommandOption(Messages.bQ(), Messages.bq());
        parser.AddParam(sse);
        
        CommandOption s3Acc = new CommandOption(Messages.bR(), Messages.br());
        parser.AddParam(s3Acc);

        CommandOption showHelp = new CommandOption(Messages.L(), Messages.bS());
        showHelp.Aliases.Add(Messages.l());
        showHelp.Aliases.Add(Messages.M());
        showHelp.Aliases.Add(Messages.m());
        showHelp.Aliases.Add(Messages.N());
        parser.AddParam(showHelp);

        parser.PrintDescriptionWhenNoParamsSpecified = false;
        parser.Parse(args);


        if (args.Length == 0 || showHelp.IsSpecified)
        {
            Console.Write(parser.GetHelp());
            return;
        }

        // Required checks run in the order letter, letter availability, account, path, so the
        // first failing one decides the message.
        if (!letter.IsSpecified)
        {
            throw new Exception(Messages.bs());
        }

        // A letter whose root directory already exists is rejected.
        if (DriveLetterChecker.IsRootDirectoryExists(letter.SingleValue))
        {
            throw new Exception(Messages.bT());
        }

        if (!account.IsSpecified)
        {
            throw new Exception(Messages.bt());
        }

        if (!path.IsSpecified)
        {
            throw new Exception(Messages.bU());
        }

        // Rejected only when both rrs and ia are specified and set; if one is set and the other is
        // given unset, the check passes, and rrs takes priority below anyway.
        if (rrs.IsSpecified && rrs.IsSet && ia.IsSpecified && ia.IsSet)
        {
            throw new Exception(Messages.bu());
        }

        Settings accountSettings = null;
        // Lookup uses case-sensitive string Equals on Name and keeps the first match; the edit
        // command uses SettingsLookup.FindAccountByName instead.
        foreach (Settings settings in AppContext.UserConfig.SettingsCollection)
        {
            if (settings.Name.Equals(account.SingleValue))
            {
                accountSettings = settings;
                break;
            }
        }


        if (accountSettings == null)
        {
            throw new Exception(string.Format(Resources.AccountWithNameNotFound, account.SingleValue));
        }

        // The new entry stores the account's ID, not its name. The letter is upper-cased and then
        // trimmed, so " x " becomes "X"; the path is only trimmed.
        MappedDriveSettings mds = new MappedDriveSettings();
        mds.AccountID = accountSettings.ID;
        mds.DriveLetter = letter.SingleValue.ToUpper().Trim();
        mds.Path = path.SingleValue.Trim();

        // Each optional setting is assigned only when specified, so unspecified ones keep whatever
        // value a new MappedDriveSettings starts with.
        if (mountOnStartup.IsSpecified)
        {
            mds.MountAtStartup = mountOnStartup.IsSet;
        }

        if (volumeLabel.IsSpecified)
        {
            mds.VolumeLabel = volumeLabel.SingleValue.Trim();
        }

        if (mountDriveType.IsSpecified)
        {
            // Any value other than Messages.bl(), including one that matches neither offered
            // value, sets MountAsNetworkShare to true.
            mds.MountAsNetworkShare = mountDriveType.SingleValue != Messages.bl();
        }

        if (readOnly.IsSpecified)
        {
            mds.ReadOnly = readOnly.IsSet;
        }

        // Only one of rrs and ia is applied. If rrs is specified, ia is ignored even when given:
        // rrs given unset and ia given set leaves UseIA untouched.
        if (rrs.IsSpecified)
        {
            mds.UseRRS = rrs.IsSet;
        }
        else if (ia.IsSpecified)
        {
            mds.UseIA = ia.IsSet;
        }

        if (sse.IsSpecified)
        {
            mds.UseSSE = sse.IsSet;
        }

        if (s3Acc.IsSpecified)
        {
            mds.UseS3Accelerate = s3Acc.IsSet;
        }

        // The drive is added to the collection and then AppContext.Save() runs; the ID printed
        // afterwards is the one the new settings object holds.
        AppContext.MappedDriveSettings.MappedDriveCollection.Add(mds);
        AppContext.Save();

        WriteFormattedMessage(Messages.bV(), new object[] { mds.DriveLetter });
        WriteFormattedMessage(Messages.bv(), new object[] { mds.ID });
    }

    /// <summary>
    /// Edit mapped drive settings.
    /// </summary>
    /// <param name="args">Argument of the command.</param>
    public static void EditMappedDrive(string[] args)
    {
        CommandParser parser = new CommandParser();

        parser.AddHeader(Resources.strEditMappedDriveCommandHelp);

        CommandOption letter = new CommandOption(Messages.E(), Resources.strDriveLetterDescription);
        parser.AddParam(letter);

        // letter selects which existing drive to edit; newDevice carries the replacement letter,
        // if one is given.
        CommandOption newDevice = new CommandOption(Messages.bW(), Resources.strNewDriveLetterDescription);
        parser.AddParam(newDevice);

        CommandOption account = new CommandOption(Messages.bj(), Messages.bK());
        parser.AddParam(account);

        CommandOption path = new CommandOption(Messages.bk(), Messages.bL());
        parser.AddParam(path);

        CommandOption mountDriveType = new CommandOption(Messages.I(), 
            Resources.strMountDriveType, 
            string.Format(Messages.K(), Messages.bl(), Messages.bM()));
        parser.AddParam(mountDriveType);

        CommandOption volumeLabel = new CommandOption(Messages.bm(), Resources.strVolumeLabel);
        parser.AddParam(volumeLabel);

        CommandOption mountOnStartup = new CommandOption(Messages.bN(), Resources.strMountDriveAsStartup);
        parser.AddParam(mountOnStartup);

        CommandOption readOnly = new CommandOption(Messages.bn(), Resources.strMountDriveReadOnly);
        parser.AddParam(readOnly);

        CommandOption rrs = new CommandOption(Messages.bO(), Messages.bo());
        parser.AddParam(rrs);

        CommandOption ia = new CommandOption(Messages.bP(), Messages.bp());
        parser.AddParam(ia);

        CommandOption sse = new CommandOption(Messages.bQ(), Messages.bq());
        parser.AddParam(sse);

        CommandOption s3Acc = new CommandOption(Messages.bR(), Messages.br());
        parser.AddParam(s3Acc);

        CommandOption showHelp = new CommandOption(Messages.L(), Messages.bS());
        showHelp.Aliases.Add(Messages.l());
        showHelp.Aliases.Add(Messages.M());
        showHelp.Aliases.Add(Messages.m());
        showHelp.Aliases.Add(Messages.N());
        parser.AddParam(showHelp);

        parser.PrintDescriptionWhenNoParamsSpecified = false;
        parser.Parse(args);


        if (args.Length == 0 || showHelp.IsSpecified)
        {
            Console.Write(parser.GetHelp());
            return;
        }

        if (!letter.IsSpecified)
        {
            throw new Exception(Messages.bs());
        }

        // The same letter check as add, applied to the new letter when one is given.
        if (newDevice.IsSpecified && DriveLetterChecker.IsRootDirectoryExists(newDevice.SingleValue))
        {
            throw new Exception(Messages.bT());
        }

        // The drive is located with the raw letter value; the error message shows that value
        // upper-cased.
        MappedDriveSettings mappedDriveSettings = SettingsLookup.FindMappedDrive(letter.SingleValue);
        if (mappedDriveSettings == null)
        {
            throw new Exception(string.Format(Messages.bw(), letter.SingleValue.ToUpper()));
        }

        if ((rrs.IsSpecified && rrs.IsSet) && (ia.IsSpecified && ia.IsSet))
        {
            throw new Exception(Messages.bu());
        }

        // Set when the drive moves to a different account ID or a different path; a new
        // SerialNumber is then generated just before saving.
        bool regenerateSerialNumber = false;

        if (account.IsSpecified)
        {
            Settings newSettings = SettingsLookup.FindAccountByName(account.SingleValue);
            if (newSettings == null)
            {
                throw new Exception(string.Format(Resources.AccountWithNameNotFound, account.SingleValue));
            }

            // Naming the account the drive already uses changes nothing and does not trigger
            // regeneration.
            if (mappedDriveSettings.AccountID != newSettings.ID)
            {
                regenerateSerialNumber = true;
                mappedDriveSettings.AccountID = newSettings.ID;
            }
        }

        if (newDevice.IsSpecified)
        {
            // Changing only the letter does not set regenerateSerialNumber, so the serial is kept.
            mappedDriveSettings.DriveLetter = newDevice.SingleValue.ToUpper().Trim();
        }

        // The comparison trims the new path and ignores case, so "/Data" given against a stored
        // "/data" counts as unchanged: nothing is assigned and no regeneration happens.
        if (path.IsSpecified && !mappedDriveSettings.Path.Equals(path.SingleValue.Trim(), StringComparison.OrdinalIgnoreCase))
        {
            regenerateSerialNumber = true;
            mappedDriveSettings.Path = path.SingleValue.Trim();
        }

       
        if (mountOnStartup.IsSpecified)
        {
            mappedDriveSettings.MountAtStartup = mountOnStartup.IsSet;
        }

        if (volumeLabel.IsSpecified)
        {
            mappedDriveSettings.VolumeLabel = volumeLabel.SingleValue.Trim();
        }

        if (mountDriveType.IsSpecified)
        {
            mappedDriveSettings.MountAsNetworkShare = mountDriveType.SingleValue != Messages.bl();
        }

        if (readOnly.IsSpecified)
        {
            mappedDriveSettings.ReadOnly = readOnly.IsSet;
        }

        // Unlike add, setting one storage flag clears the other: rrs set turns UseIA off, ia set
        // turns UseRRS off, and rrs wins when both are given. Specifying a flag as unset clears
        // only that flag.
        if (rrs.IsSpecified)
        {
            if (rrs.IsSet)
            {
                mappedDriveSettings.UseIA = false;
            }

            mappedDriveSettings.UseRRS = rrs.IsSet;
        }
        else if (ia.IsSpecified)
        {
            if (ia.IsSet)
            {
                mappedDriveSettings.UseRRS = false;
            }

            mappedDriveSettings.UseIA = ia.IsSet;
        }

        if (sse.IsSpecified)
        {
            mappedDriveSettings.UseSSE = sse.IsSet;
        }

        if (s3Acc.IsSpecified)
        {
            mappedDriveSettings.UseS3Accelerate = s3Acc.IsSet;
        }

        if (regenerateSerialNumber)
        {
            // The serial is the first 8 characters of a new GUID formatted with Messages.bX(),
            // then upper-cased.
            mappedDriveSettings.SerialNumber = Guid.NewGuid().ToString(Messages.bX()).Substring(0, 8).ToUpper();
        }

        // Every validation throw above happens before the first assignment to mappedDriveSettings,
        // so a rejected edit changes nothing; this single Save() persists all the changes
        // together.
        AppContext.Save();

        WriteFormattedMessage(Messages.bx(), new object[] { mappedDriveSettings.DriveLetter });
    }

    /// <summary>
    /// Remove mapped drives.
    /// </summary>
    /// <param name="args">Argument of the command.</param>
    public static void RemoveMappedDrive(string[] args)
    {
        CommandParser parser = new CommandParser();

        parser.AddHeader(Resources.strRemoveMappedDriveCommandHelp);

        CommandOption showHelp = new CommandOption(Messages.L(), Resources.strRemoveMappedDriveShowHelpParameterDescription);
        showHelp.Aliases.Add(Messages.l());
        showHelp.Aliases.Add(Messages.M());
        showHelp.Aliases.Add(Messages.m());
        showHelp.Aliases.Add(Messages.N());
        showHelp.IsParamsArray = true;
        parser.AddParam(showHelp);

        parser.PrintDescriptionWhenNoParamsSpecified = false;
        parser.Parse(args);


        if (args.Length == 0 || showHelp.IsSpecified)
        {
            Console.Write(parser.GetHelp());
            return;
        }

        // Arguments equal to Messages.R() or Messages.r() are skipped; every other argument has
        // all occurrences of both removed, then is upper-cased and trimmed.
        string[] value = args;
        for (int i = 0; i < value.Length; i++)
        {
            string disk = value[i];

            if (!disk.Equals(Messages.R()) && !disk.Equals(Messages.r()))
            {
                try
                {
                    string driveLetter = disk.Replace(Messages.R(), string.Empty);
                    driveLetter = driveLetter.Replace(Messages.r(), string.Empty);
                    driveLetter = driveLetter.ToUpper().Trim();

                    MappedDriveSettings mds = null;
                    // Exact, case-sensitive match against the stored letters, which add and edit
                    // store upper-cased.
                    foreach (MappedDriveSettings m in AppContext.MappedDriveSettings.MappedDriveCollection)
                    {
                        if (m.DriveLetter.Equals(driveLetter))
                        {
                            mds = m;
                            break;
                        }
                    }

                    // An unknown letter stops the loop with an exception, but drives removed for
                    // earlier arguments have already been saved.
                    if (mds == null)
                    {
                        throw new Exception(string.Format(Messages.bw(), driveLetter));
                    }

                    AppContext.MappedDriveSettings.MappedDriveCollection.Remove(mds);
                    WriteFormattedMessage(Resources.strMappedDriveRemoved, new object[] { driveLetter });
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }

                // Save runs after each removal, not once at the end.
                AppContext.Save();
            }
        }
    }

    /// <summary>
    /// Mount drives.
    /// </summary>
    /// <param name="args">Argument of the command.</param>
    public static void MountDrive(string[] args)
    {
        CommandParser parser = new CommandParser();

        parser.AddHeader(Resources.strMountDriveCommandHelp);

        CommandOption showHelp = new CommandOption(Messages.L(), Resources.strMountDriveShowHelpParameterDescription);
        showHelp.Aliases.Add(Messages.l());
        showHelp.Aliases.Add(Messages.M());
        showHelp.Aliases.Add(Messages.m());
        showHelp.Aliases.Add(Messages.N());
        showHelp.IsParamsArray = true;
        parser.AddParam(showHelp);

        parser.PrintDescriptionWhenNoParamsSpecified = false;
        parser.Parse(args);


        if (args.Length == 0 || showHelp.IsSpecified)
        {
            Console.Write(parser.GetHelp());
            return;
        }

        string[] value = args;
        for (int i = 0; i < value.Length; i++)
        {
            string disk = value[i];

            if (!disk.Equals(Messages.R()) && !disk.Equals(Messages.r()))
            {
                try
                {
                    string driveLetter = disk.Replace(Messages.R(), string.Empty);
                    driveLetter = driveLetter.Replace(Messages.r(), string.Empty);
                    driveLetter = driveLetter.ToUpper().Trim();


                    MappedDriveSettings mds = SettingsLookup.FindMappedDrive(driveLetter);
                    if (mds == null)
                    {
                        throw new Exception(string.Format(Messages.bw(), driveLetter));
                    }


                    // ConnectToRemote is called again for every drive, before its mount request.
                    AlarmDispatcher.Instance.ConnectToRemote();
                    CancellationTokenSource source = new CancellationTokenSource();
                    CancellationToken token = source.Token;
                    int timeout = 7000;
                    // Wait returns false if the task has not finished within 7000 ms, which
                    // becomes the bY exception. Nothing here cancels the token source, so the wait
                    // ends only on completion or timeout. If MountMappedDrive throws, Wait
                    // rethrows it inside an AggregateException, which the catch below reports.
                    Task task = Task.Factory.StartNew(() => { AlarmDispatcher.Instance.MountMappedDrive(mds.ID); }, token);

                    if (!task.Wait(timeout, token))
                    {
                        throw new Exception(Messages.bY());
                    }

                    // Success is judged by re-reading the drive status, not by the task result:
                    // only dsMounted gives the bZ message with the letter, and any other status
                    // prints by.
                    MappedDriveInfo mdi = AlarmDispatcher.Instance.GetMappedDriveInfo(mds.ID);

                    string result = Messages.by();
                    if (mdi.DriveStatus == Cbfs.DriveStatus.dsMounted)
                    {
                        result = string.Format(Messages.bZ(), mds.DriveLetter);
                    }

                    WriteMessage(result);
                }
                catch (Exception ex)
                {
                    // Errors are shown through ShowNotifyMessage as an Error alarm before being
                    // rethrown with the same message; unmount and cache clearing do not send this
                    // notification.
                    AlarmDispatcher.Instance.ShowNotifyMessage(new AlarmMessage(ex.Message, AlarmMessageType.Error), false);
                    throw new Exception(ex.Message);
                }
            }
        }
    }

    /// <summary>
    /// Unmount drive.
    /// </summary>
    /// <param name="args">Argument of the command.</param>
    public static void UnmountDrive(string[] args)
    {
        CommandParser parser = new CommandParser();

        parser.AddHeader(Resources.strUnmountDriveCommandHelp);

        CommandOption showHelp = new CommandOption(Messages.L(), Resources.strUnmountDriveShowHelpParameterDescription);
        showHelp.Aliases.Add(Messages.l());
        showHelp.Aliases.Add(Messages.M());
        showHelp.Aliases.Add(Messages.m());
        showHelp.Aliases.Add(Messages.N());
        showHelp.IsParamsArray = true;
        parser.AddParam(showHelp);

        parser.PrintDescriptionWhenNoParamsSpecified = false;
        parser.Parse(args);


        if (args.Length == 0 || showHelp.IsSpecified)
        {
            Console.Write(parser.GetHelp());
            return;
        }

        string[] value = args;
        for (int i = 0; i < value.Length; i++)
        {
            string disk = value[i];

            if (!disk.Equals(Messages.R()) && !disk.Equals(Messages.r()))
            {
                try
                {
                    string driveLetter = disk.Replace(Messages.R(), string.Empty);
                    driveLetter = driveLetter.Replace(Messages.r(), string.Empty);
                    driveLetter = driveLetter.ToUpper().Trim();


                    MappedDriveSettings mds = SettingsLookup.FindMappedDrive(driveLetter);
                    if (mds == null)
                    {
                        throw new Exception(string.Format(Messages.bw(), driveLetter));
                    }


                    AlarmDispatcher.Instance.ConnectToRemote();
                    CancellationTokenSource source = new CancellationTokenSource();
                    CancellationToken token = source.Token;
                    int timeout = 7000;
                    // Same shape as mount: an unmount task, a 7000 ms wait that throws bz on
                    // timeout, then only dsUnmounted counts as success.
                    Task task = Task.Factory.StartNew(() => { AlarmDispatcher.Instance.UnmountMappedDrive(mds.ID); }, token);
                    if (!task.Wait(timeout, token))
                    {
                        throw new Exception(Messages.bz());
                    }

                    MappedDriveInfo mdi = AlarmDispatcher.Instance.GetMappedDriveInfo(mds.ID);

                    string result = Messages.CA();
                    if (mdi.DriveStatus == Cbfs.DriveStatus.dsUnmounted)
                    {
                        result = string.Format(Messages.Ca(), mds.DriveLetter);
                    }

                    WriteMessage(result);
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message);
                }
            }
        }
    }

    /// <summary>
    /// Cleanup drive cache.
    /// </summary>
    /// <param name="args">Argument of the command.</param>
    public static void ClearDriveCache(string[] args)
    {
        CommandParser parser = new CommandParser();

        parser.AddHeader(Resources.strClearDriveCacheCommandHelp);

        CommandOption showHelp = new CommandOption(Messages.L(), Messages.bS());
        showHelp.Aliases.Add(Messages.l());
        showHelp.Aliases.Add(Messages.M());
        showHelp.Aliases.Add(Messages.m());
        showHelp.Aliases.Add(Messages.N());
        showHelp.IsParamsArray = true;
        parser.AddParam(showHelp);

        parser.PrintDescriptionWhenNoParamsSpecified = false;
        parser.Parse(args);


        if (args.Length == 0 || showHelp.IsSpecified)
        {
            Console.Write(parser.GetHelp());
            return;
        }




        // The connection, the token and the 7000 ms timeout are set up once and shared by every
        // drive and by every unmount and mount call in the loop.
        AlarmDispatcher.Instance.ConnectToRemote();
        CancellationTokenSource source = new CancellationTokenSource();
        CancellationToken token = source.Token;
        int timeout = 7000;


        string[] value = args;
        for (int i = 0; i < value.Length; i++)
        {
            string disk = value[i];


            try
            {
                // Unlike the other commands, the separator filter sits inside the try, so an
                // exception from any step of the per-drive sequence is rethrown with its message.
                if (!disk.Equals(Messages.R()) && !disk.Equals(Messages.r()))
                {
                    string driveLetter = disk.Replace(Messages.R(), string.Empty);
                    driveLetter = driveLetter.Replace(Messages.r(), string.Empty);
                    driveLetter = driveLetter.ToUpper().Trim();

                    MappedDriveSettings mds = SettingsLookup.FindMappedDrive(driveLetter);
                    if (mds == null)
                    {
                        throw new Exception(string.Format(Messages.bw(), driveLetter.ToUpper()));
                    }


                    bool remount = false;
                    string message = string.Empty;

                    MappedDriveInfo mdi = AlarmDispatcher.Instance.GetMappedDriveInfo(mds.ID);
                    // A drive in any status other than dsUnmounted is unmounted first and marked
                    // for remounting; a drive that is already unmounted is cleared and left
                    // unmounted.
                    if (mdi.DriveStatus != Cbfs.DriveStatus.dsUnmounted)
                    {
                        Task task =
                            Task.Factory.StartNew(
                                () => { AlarmDispatcher.Instance.UnmountMappedDrive(mds.ID); },
                                token
                                );
                        if (!task.Wait(timeout, token))
                        {
                            throw new Exception(Messages.bz());
                        }
                        remount = true;
                    }

                    if (remount)
                    {
                        mdi = AlarmDispatcher.Instance.GetMappedDriveInfo(mds.ID);
                        // If the unmount task finished but the status is still not dsUnmounted, CB
                        // is thrown before the file is touched.
                        if (mdi.DriveStatus == Cbfs.DriveStatus.dsUnmounted)
                        {
                            message = string.Format(Messages.Ca(), mds.DriveLetter);
                        }
                        else
                        {
                            throw new Exception(Messages.CB());
                        }
                    }

                    if (!string.IsNullOrEmpty(message))
                        WriteMessage(message);

                    // message defaults to the Cb text and is replaced by Cc only when a file is
                    // found and moved.
                    message = string.Format(Messages.Cb(), mds.DriveLetter);
                    // The value returned by GetVolumeSerialLabel is used as a file path. When it
                    // is non-empty and the file exists, the file is renamed to a name formatted
                    // from that path and DateTime.Now through Messages.CC(), so it is moved aside
                    // rather than deleted.
                    string dacPath = SettingsLookup.GetVolumeSerialLabel(mds.DriveLetter);
                    if (!string.IsNullOrEmpty(dacPath) && File.Exists(dacPath))
                    {
                        string newPath = string.Format(Messages.CC(), dacPath, DateTime.Now);

                        File.Move(dacPath, newPath);

                        message = string.Format(Messages.Cc(), mds.DriveLetter, newPath);
                    }

                    if (!string.IsNullOrEmpty(message))
                        WriteMessage(message);

                    // Remounting happens only for drives this loop unmounted; if the move above
                    // throws, this step is not reached and the drive stays unmounted.
                    if (remount)
                    {
                        Task task =
                            Task.Factory.StartNew(
                                () => { AlarmDispatcher.Instance.MountMappedDrive(mds.ID); },
                                token
                                );
                        if (!task.Wait(timeout, token))
                        {
                            throw new Exception(Messages.bY());
                        }

                        mdi = AlarmDispatcher.Instance.GetMappedDriveInfo(mds.ID);
                        message = Messages.by();
                        // As in MountDrive, only dsMounted yields bZ; any other status prints by
                        // without throwing.
                        if (mdi.DriveStatus == Cbfs.DriveStatus.dsMounted)
                        {
                            message = string.Format(Messages.bZ(), mds.DriveLetter);
                        }

                        WriteMessage(message);
                    }

                    // For each processed drive, the Cd line with the letter is framed by two CD
                    // lines.
                    WriteMessage(Messages.CD());
                    WriteMessage(string.Format(Messages.Cd(), mds.DriveLetter));
                    WriteMessage(Messages.CD());
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }
    }
}
