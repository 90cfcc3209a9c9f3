/*
 * Event data wrapping one IFileInfo. The constructor rejects null with ArgumentNullException, and
 * the private setter keeps the source fixed afterwards.
 */
using System;

using App.Strings;

internal class ContextEventArgs : EventArgs
{
    private IFileInfo source;

    public IFileInfo GetSource()
    {
        return source;
    }

    private void SetSource(IFileInfo value)
    {
        source = value;
    }

    public ContextEventArgs(IFileInfo source)
    {
        if (source == null)
            throw new ArgumentNullException(StringTable.Text149());
        SetSource(source);
    }
}
