/*
 * Forwards each logging level (debug, info, warn, error, fatal) to the matching method of one
 * static logger. Every level has plain, exception, format and format-provider variants, and
 * properties report which levels are on. Nothing is buffered or filtered here; the logger decides
 * what gets written.
 */
using System;
using TorbeRo.Base;

/// <summary>
/// Static front over one shared TordaFenLogger, so every call site logs under the same logger name.
/// </summary>
internal static class Log
{
    /// <summary>
    /// Created once by the type's static initializer from the name AppInfo.aF() returns. If that
    /// call throws, the type fails to initialize and every later call into Log throws
    /// TypeInitializationException.
    /// </summary>
    private static readonly TordaFenLogger Logger = TordaFenLogger.GetLogger(AppInfo.aF());

    #region Logger
    /// <summary>
    /// The message is an object, so any value can be passed; turning it into text is left to the
    /// logger.
    /// </summary>
    public static void LogDebug(object message)
    {
        Logger.Debug(message);
    }

    /// <summary>
    /// Passes the exception alongside the message rather than folding it into the text, so the
    /// logger receives both.
    /// </summary>
    public static void LogDebug(object message, Exception exception)
    {
        Logger.Debug(message, exception);
    }

    /// <summary>
    /// Format arguments are handed on unformatted, and the logger applies them to the format
    /// string.
    /// </summary>
    public static void LogDebugFormat(string message, params object[] args)
    {
        Logger.DebugFormat(message, args);
    }

    /// <summary>
    /// The one-, two- and three-argument overloads let calls with up to three values bind here
    /// instead of to the params overload, so no argument array is built at this level.
    /// </summary>
    public static void LogDebugFormat(string message, object a1)
    {
        Logger.DebugFormat(message, a1);
    }

    public static void LogDebugFormat(string message, object a1, object a2)
    {
        Logger.DebugFormat(message, a1, a2);
    }

    public static void LogDebugFormat(string message, object a1, object a2, object a3)
    {
        Logger.DebugFormat(message, a1, a2, a3);
    }

    /// <summary>
    /// The provider controls culture-specific formatting such as number and date styles; the other
    /// format overloads leave that choice to the logger.
    /// </summary>
    public static void LogDebugFormat(IFormatProvider provider, string message, params object[] args)
    {
        Logger.DebugFormat(provider, message, args);
    }

    /// <summary>
    /// Info, Warn, Error and Fatal below repeat the Debug set overload for overload, each
    /// forwarding to the same-named logger method.
    /// </summary>
    public static void LogInfo(object message)
    {
        Logger.Info(message);
    }

    public static void LogInfo(object message, Exception exception)
    {
        Logger.Info(message, exception);
    }

    public static void LogInfoFormat(string message, params object[] args)
    {
        Logger.InfoFormat(message, args);
    }

    public static void LogInfoFormat(string message, object a1)
    {
        Logger.InfoFormat(message, a1);
    }

    public static void LogInfoFormat(string message, object a1, object a2)
    {
        Logger.InfoFormat(message, a1, a2);
    }

    public static void LogInfoFormat(string message, object a1, object a2, object a3)
    {
        Logger.InfoFormat(message, a1, a2, a3);
    }

    public static void LogInfoFormat(IFormatProvider provider, string message, params object[] args)
    {
        Logger.InfoFormat(provider, message, args);
    }

    public static void LogWarn(object message)
    {
        Logger.Warn(message);
    }

    public static void LogWarn(object message, Exception exception)
    {
        Logger.Warn(message, exception);
    }

    public static void LogWarnFormat(string message, params object[] args)
    {
        Logger.WarnFormat(message, args);
    }

    public static void LogWarnFormat(string message, object a1)
    {
        Logger.WarnFormat(message, a1);
    }

    public static void LogWarnFormat(string message, object a1, object a2)
    {
        Logger.WarnFormat(message, a1, a2);
    }

    public static void LogWarnFormat(string message, object a1, object a2, object a3)
    {
        Logger.WarnFormat(message, a1, a2, a3);
    }

    public static void LogWarnFormat(IFormatProvider provider, string message, params object[] args)
    {
        Logger.WarnFormat(provider, message, args);
    }

    public static void LogError(object message)
    {
        Logger.Error(message);
    }

    /// <summary>
    /// IconProvider uses this overload when frame building fails, passing the caught exception.
    /// </summary>
    public static void LogError(object message, Exception exception)
    {
        Logger.Error(message, exception);
    }

    public static void LogErrorFormat(string message, params object[] args)
    {
        Logger.ErrorFormat(message, args);
    }

    public static void LogErrorFormat(string message, object a1)
    {
        Logger.ErrorFormat(message, a1);
    }

    public static void LogErrorFormat(string message, object a1, object a2)
    {
        Logger.ErrorFormat(message, a1, a2);
    }

    public static void LogErrorFormat(string message, object a1, object a2, object a3)
    {
        Logger.ErrorFormat(message, a1, a2, a3);
    }

    public static void LogErrorFormat(IFormatProvider provider, string message, params object[] args)
    {
        Logger.ErrorFormat(provider, message, args);
    }

    public static void LogFatal(object message)
    {
        Logger.Fatal(message);
    }

    public static void LogFatal(object message, Exception exception)
    {
        Logger.Fatal(message, exception);
    }

    public static void LogFatalFormat(string message, params object[] args)
    {
        Logger.FatalFormat(message, args);
    }

    public static void LogFatalFormat(string message, object a1)
    {
        Logger.FatalFormat(message, a1);
    }

    public static void LogFatalFormat(string message, object a1, object a2)
    {
        Logger.FatalFormat(message, a1, a2);
    }

    public static void LogFatalFormat(string message, object a1, object a2, object a3)
    {
        Logger.FatalFormat(message, a1, a2, a3);
    }

    public static void LogFatalFormat(IFormatProvider provider, string message, params object[] args)
    {
        Logger.FatalFormat(provider, message, args);
    }

    /// <summary>
    /// Each property asks the logger afresh on every read instead of caching the level, so a level
    /// changed at run time shows at once. Callers can test these before building a costly message.
    /// </summary>
    public static bool IsDebugEnabled
    {
        get { return Logger.IsDebugEnabled; }
    }
    public static bool IsInfoEnabled
    {
        get { return Logger.IsInfoEnabled; }
    }
    public static bool IsWarnEnabled
    {
        get { return Logger.IsWarnEnabled; }
    }
    public static bool IsErrorEnabled
    {
        get { return Logger.IsErrorEnabled; }
    }
    public static bool IsFatalEnabled
    {
        get { return Logger.IsFatalEnabled; }
    }
    #endregion
}
