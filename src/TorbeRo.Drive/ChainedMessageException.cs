using System;

/// <summary>
/// Encapsulates cloud drive specific exceptions
/// </summary>
/// <remarks>
/// By building up the exception hierarchy at the time of exception
/// the value of fully qualified type name is lost. Rather than have
/// the UI display the FQTN this override really override the message
/// such that only the description is displayed
/// </remarks>
class ChainedMessageException : Exception
{
    public ChainedMessageException(String message)
        : base(message)
    {
    }

    public ChainedMessageException(String message, Exception innerException)
        : base(message, innerException)
    {
    }

    override public String Message
    {
        get
        {
            if (InnerException != null)
            {
                // Message is virtual, so nested instances resolve to the innermost exception's
                // text, and the message given to this constructor is hidden.
                return InnerException.Message;
            }

            return base.Message;
        }
    }
}
