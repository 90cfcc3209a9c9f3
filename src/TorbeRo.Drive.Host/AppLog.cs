/*
 * Static facade that forwards every debug, info, warn, error and fatal call, and each level check,
 * unchanged to one shared TordaFenLogger obtained under the name "CloudDisk.Host". Each level
 * offers the same seven overloads: a plain message, a message with an exception, a params format,
 * fixed one-, two- and three-argument formats, and a format with an IFormatProvider.
 */
using TorbeRo.Base;

static class AppLog
{
    /// <summary>
    /// C# rates string-to-string as a better conversion than string-to-object, so a bare string
    /// argument binds to the (string, params object[]) overload instead of this one. Callers
    /// therefore cast to object, as MappedDriveManager does, to log already-formatted text through
    /// this overload.
    /// </summary>
    public static void WriteDebug(object message)
    {
        LOG.Debug(message);
    }

    /// <summary>
    /// The exception is handed to the logger as its own argument rather than folded into the
    /// message text.
    /// </summary>
    public static void WriteDebug(object message, System.Exception exception)
    {
        LOG.Debug(message, exception);
    }

    public static void WriteDebug(string format, params object[] args)
    {
        LOG.DebugFormat(format, args);
    }

    /// <summary>
    /// Calls with exactly one, two or three format arguments bind to these fixed-arity overloads
    /// rather than the params form, so no argument array is built at the call site.
    /// </summary>
    public static void WriteDebug(string format, object arg0)
    {
        LOG.DebugFormat(format, arg0);
    }

    public static void WriteDebug(string format, object arg0, object arg1)
    {
        LOG.DebugFormat(format, arg0, arg1);
    }

    public static void WriteDebug(string format, object arg0, object arg1, object arg2)
    {
        LOG.DebugFormat(format, arg0, arg1, arg2);
    }

    /// <summary>
    /// The provider is passed through unchanged for the logger to format the arguments with.
    /// </summary>
    public static void WriteDebug(System.IFormatProvider provider, string format, params object[] args)
    {
        LOG.DebugFormat(provider, format, args);
    }

    public static void WriteInfo(object message)
    {
        LOG.Info(message);
    }

    public static void WriteInfo(object message, System.Exception exception)
    {
        LOG.Info(message, exception);
    }

    public static void WriteInfo(string format, params object[] args)
    {
        LOG.InfoFormat(format, args);
    }

    public static void WriteInfo(string format, object arg0)
    {
        LOG.InfoFormat(format, arg0);
    }

    public static void WriteInfo(string format, object arg0, object arg1)
    {
        LOG.InfoFormat(format, arg0, arg1);
    }

    public static void WriteInfo(string format, object arg0, object arg1, object arg2)
    {
        LOG.InfoFormat(format, arg0, arg1, arg2);
    }

    public static void WriteInfo(System.IFormatProvider provider, string format, params object[] args)
    {
        LOG.InfoFormat(provider, format, args);
    }

    public static void WriteWarn(object message)
    {
        LOG.Warn(message);
    }

    public static void WriteWarn(object message, System.Exception exception)
    {
        LOG.Warn(message, exception);
    }

    public static void WriteWarn(string format, params object[] args)
    {
        LOG.WarnFormat(format, args);
    }

    public static void WriteWarn(string format, object arg0)
    {
        LOG.WarnFormat(format, arg0);
    }

    public static void WriteWarn(string format, object arg0, object arg1)
    {
        LOG.WarnFormat(format, arg0, arg1);
    }

    public static void WriteWarn(string format, object arg0, object arg1, object arg2)
    {
        LOG.WarnFormat(format, arg0, arg1, arg2);
    }

    public static void WriteWarn(System.IFormatProvider provider, string format, params object[] args)
    {
        LOG.WarnFormat(provider, format, args);
    }

    public static void WriteError(object message)
    {
        LOG.Error(message);
    }

    public static void WriteError(object message, System.Exception exception)
    {
        LOG.Error(message, exception);
    }

    public static void WriteError(string format, params object[] args)
    {
        LOG.ErrorFormat(format, args);
    }

    public static void WriteError(string format, object arg0)
    {
        LOG.ErrorFormat(format, arg0);
    }

    public static void WriteError(string format, object arg0, object arg1)
    {
        LOG.ErrorFormat(format, arg0, arg1);
    }

    public static void WriteError(string format, object arg0, object arg1, object arg2)
    {
        LOG.ErrorFormat(format, arg0, arg1, arg2);
    }

    public static void WriteError(System.IFormatProvider provider, string format, params object[] args)
    {
        LOG.ErrorFormat(provider, format, args);
    }

    public static void WriteFatal(object message)
    {
        LOG.Fatal(message);
    }

    public static void WriteFatal(object message, System.Exception exception)
    {
        LOG.Fatal(message, exception);
    }

    public static void WriteFatal(string format, params object[] args)
    {
        LOG.FatalFormat(format, args);
    }

    public static void WriteFatal(string format, object arg0)
    {
        LOG.FatalFormat(format, arg0);
    }

    public static void WriteFatal(string format, object arg0, object arg1)
    {
        LOG.FatalFormat(format, arg0, arg1);
    }

    public static void WriteFatal(string format, object arg0, object arg1, object arg2)
    {
        LOG.FatalFormat(format, arg0, arg1, arg2);
    }

    public static void WriteFatal(System.IFormatProvider provider, string format, params object[] args)
    {
        LOG.FatalFormat(provider, format, args);
    }

    /// <summary>
    /// Lets a caller skip building a costly message when the level is off. The value is read from
    /// the shared logger on every access and is not cached here.
    /// </summary>
    public static bool IsDebugEnabled
    {
        get { return LOG.IsDebugEnabled; }
    }

    public static bool IsInfoEnabled
    {
        get { return LOG.IsInfoEnabled; }
    }

    public static bool IsWarnEnabled
    {
        get { return LOG.IsWarnEnabled; }
    }

    public static bool IsErrorEnabled
    {
        get { return LOG.IsErrorEnabled; }
    }

    public static bool IsFatalEnabled
    {
        get { return LOG.IsFatalEnabled; }
    }

    /// <summary>
    /// Created once during type initialization and shared by every method and property above.
    /// </summary>
    private static readonly TordaFenLogger LOG = TordaFenLogger.GetLogger("CloudDisk.Host");
}
