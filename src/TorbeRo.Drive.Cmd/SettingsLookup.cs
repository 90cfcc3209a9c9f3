/*
 * Finds accounts and mapped drives in the lists for the current product mode and builds a device
 * identifier string for a mapped drive. Retail mode reads the retail lists and every other mode
 * reads the business lists. A null list gives a null result. Each internal lookup delegates to a
 * private overload that walks one collection and returns the first match or null.
 */
using System;
using TorbeRo.Drive.Options;

class SettingsLookup
{
    #region Internal static methods

    internal static TorbeRo.Client.Options.Settings FindAccountByName(string friendlyName)
    {
        TorbeRo.Client.Options.Settings account = null;
        if (AppContext.ProductCommonMode == ProductCommonMode.Retail)
        {
            if (AppContext.RetailAccountSettings != null)
            {
                account = FindAccountByName(AppContext.RetailAccountSettings, friendlyName);
            }
        }
        else
        {

            if (AppContext.BusinessAccountSettings != null)
            {
                account = FindAccountByName(AppContext.BusinessAccountSettings, friendlyName);
            }
        }

        return account;
    }

    /// <summary>
    /// The name comparison is ordinal and case-sensitive; the result is null when no account
    /// matches.
    /// </summary>
    private static TorbeRo.Client.Options.Settings FindAccountByName(Accounts accountSettings, string friendlyName)
    {
        foreach (TorbeRo.Client.Options.Settings cur in accountSettings.SettingsCollection)
        {
            if (cur.Name.Equals(friendlyName))
                return cur;
        }

        return null;
    }

    internal static MappedDriveSettings FindMappedDrive(string driveLetter)
    {
        MappedDriveSettings curDrive = null;

        if (AppContext.ProductCommonMode == ProductCommonMode.Retail)
        {
            if (AppContext.RetailMappedDrives != null)
            {
                curDrive = FindMappedDrive(AppContext.RetailMappedDrives, driveLetter);
            }
        }
        else
        {

            if (AppContext.BusinessMappedDrives != null)
            {
                curDrive = FindMappedDrive(AppContext.BusinessMappedDrives, driveLetter);
            }
        }

        return curDrive;
    }

    private static MappedDriveSettings FindMappedDrive(MappedDrives driveSettings, string driveLetter)
    {
        foreach (MappedDriveSettings cur in driveSettings.MappedDriveCollection)
        {
            // The argument is upper-cased and trimmed before a case-insensitive compare, so ' e '
            // finds 'E'. A null driveLetter throws NullReferenceException.
            if (cur.DriveLetter.Equals(driveLetter.ToUpper().Trim(), StringComparison.InvariantCultureIgnoreCase))
            {
                return cur;
            }
        }

        return null;
    }

    internal static string GetVolumeSerialLabel(string driveLetter)
    {
        MappedDriveSettings curDrive = null;

        if (AppContext.ProductCommonMode == ProductCommonMode.Retail)
        {
            if (AppContext.RetailMappedDrives != null)
            {
                curDrive = FindMappedDrive(AppContext.RetailMappedDrives, driveLetter);
            }
        }
        else
        {

            if (AppContext.BusinessMappedDrives != null)
            {
                curDrive = FindMappedDrive(AppContext.BusinessMappedDrives, driveLetter);
            }
        }

        if (curDrive != null)
        {
            uint serialNumber;

            // SerialNumber is read as hex digits without a prefix, so '1A2B3C4D' gives 0x1A2B3C4D.
            // If that fails, the first 8 characters of the drive ID are tried, which needs an ID
            // of at least 8 characters. As a last resort, the low 32 bits of UtcNow ticks shifted
            // right by 10 are used.
            if (!UInt32.TryParse(curDrive.SerialNumber, System.Globalization.NumberStyles.AllowHexSpecifier, null, out serialNumber))
            {
                AppLog.WarnFormat5(Messages.FailedToParseSerialNumber, curDrive.SerialNumber);
                if (!UInt32.TryParse(curDrive.ID.ToUpper().Substring(0, 8), System.Globalization.NumberStyles.AllowHexSpecifier, null, out serialNumber))
                    serialNumber = (uint)(DateTime.UtcNow.Ticks >> 10) & 0xFFFFFFFF;
            }

            // Splits the value into its high and low 16-bit halves: 0x1A2B3C4D gives 0x1A2B (6699)
            // and 0x3C4D (15437) for the format.
            string str = string.Format(Messages.DeviceIdSerialFormat, (serialNumber & 0xFFFF0000) >> 16, (serialNumber & 0x0000FFFF));
            // The account ID for the current mode goes through
            // TextTemplate.ModifyStringByAccountType twice: first with DeviceHash, then with the
            // serial text plus DeviceHash2. The second result is returned.
            string id = TextTemplate.ModifyStringByAccountType(AppContext.ProductCommonMode == ProductCommonMode.Retail ? AppContext.RetailAccountId : AppContext.BusinessAccountId, Messages.DeviceHash);
            id = TextTemplate.ModifyStringByAccountType(id, str + Messages.DeviceHash2);
            return id;
        }

        return null;
    }

    #endregion
}
