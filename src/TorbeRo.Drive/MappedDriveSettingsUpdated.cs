using System;
using TorbeRo.Drive.Options;

/// <summary>
/// Event args that contains mapped drive configuration
/// </summary>
public class DriveConfigEventArgs : EventArgs
{
    /// <summary>
    /// Mapped drive settings
    /// </summary>
    public MappedDriveSettings DriveSettings { get; private set; }
    /// <summary>
    /// Common accounts settings
    /// </summary>
    public Accounts AccountSettings { get; private set; }
    /// <summary>
    /// Configuration settings
    /// </summary>
    public LogSettings Profile { get; private set; }
    /// <summary>
    /// Cache settings
    /// </summary>
    public CacheSettings ConnectionInfo { get; private set; }

    /// <summary>
    /// Stores the four settings objects as passed, with no null checks; the setters are private, so
    /// handlers cannot swap them.
    /// </summary>
    internal DriveConfigEventArgs(MappedDriveSettings mappedDriveSettings, Accounts accounts, LogSettings configurationSettings, CacheSettings cacheSettings)
    {
        DriveSettings = mappedDriveSettings;
        AccountSettings = accounts;
        Profile = configurationSettings;
        ConnectionInfo = cacheSettings;
    }

}

/// <summary>
/// Event args contains message to display
/// </summary>
public class StatusEventArgs : EventArgs
{
    /// <summary>
    /// Message to display
    /// </summary>
    public string Message { get; private set; }
    /// <summary>
    /// If this event has been handled
    /// </summary>
    public Boolean Handled { get; set; }


    /// <summary>
    /// Handled starts false; a handler sets it to mark the message as already shown.
    /// </summary>
    internal StatusEventArgs(string message)
    {
        Message = message;
    }
}
