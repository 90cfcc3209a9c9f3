using System;
using App.Strings;

/// <summary>
/// Event data carrying a single boolean flag. The flag is read-only after construction.
/// </summary>
class FlagEventArgs : System.EventArgs
{
    bool flag;

    public bool Flag
    {
        get
        {
            return flag;
        }
        private set
        {
            flag = value;
        }
    }

    public FlagEventArgs(bool value)
    {
        this.Flag = value;
    }
};

/// <summary>
/// Contains information describing a notification
/// </summary>
public class NotificationEventArgs : EventArgs
{
    string title;
    string message;
    bool isWarning;

    /// <summary>
    /// Gets the title of the notification
    /// </summary>
    public string Title
    {
        get
        {
            return title;
        }
        private set
        {
            title = value;
        }
    }

    /// <summary>
    /// Gets the message of the notification
    /// </summary>
    public string Message
    {
        get
        {
            return message;
        }
        private set
        {
            message = value;
        }
    }

    /// <summary>
    /// Gets whether the notification is a warning
    /// </summary>
    public bool IsWarning
    {
        get
        {
            return this.isWarning;
        }
        private set
        {
            this.isWarning = value;
        }
    }

    /// <summary>
    /// Constructs a new instance of NotificationEventArgs
    /// </summary>
    /// <param name="title">The title of the notification</param>
    /// <param name="message">The message of the notification</param>
    /// <param name="isWarning">Whether the notification is a warning</param>
    public NotificationEventArgs(string title, string message, bool isWarning)
    {
        if (title == null)
        {
            throw new ArgumentNullException(StringTable.Text253());
        }
        if (message == null)
        {
            throw new ArgumentNullException(StringTable.Text254());
        }
        this.Title = title;
        this.Message = message;
        this.IsWarning = isWarning;
    }
};
