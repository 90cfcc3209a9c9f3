using System;

/// <summary>
/// Generic EventArgs class that contains an Exception property.
/// </summary>
internal class ErrorEventArgs : EventArgs
{
    #region Properties

    /// <summary>
    /// Gets exception that occurred when trying to get or set a certain property value.
    /// </summary>
    public Exception Error { get; private set; }

    #endregion

    /// <summary>
    /// Contructor of <see cref="ErrorEventArgs"/> class.
    /// </summary>
    /// <param name="error">
    /// Exception that occurred when trying to get or set a certain property value.
    /// </param>
    public ErrorEventArgs(Exception error)
    {
        // May be null if the caller passes no exception.
        Error = error;
    }
}
