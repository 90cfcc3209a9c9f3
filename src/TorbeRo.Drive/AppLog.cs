/*
 * Gives the rest of the assembly one shared logger behind static methods, one group per level from
 * Debug to Fatal, with IsXxxEnabled checks so callers can skip building messages that would not be
 * written. The logger is created once when the class is first used, and its name comes from
 * MessageTable. Within each level the digit after the name marks the call shape, and every level
 * uses the same digits: 7 takes a plain message, 6 a message and an exception, 2 a format with a
 * params array, 5, 4 and 3 a format with one, two or three arguments, and 8 a format provider
 * first.
 */
using System;
using TorbeRo.Base;
using Messages;

internal static class AppLog
{
    /// <summary>
    /// Set once, the first time AppLog is touched, which also runs MessageTable's static
    /// constructor; if GetLogger throws here, the type fails to initialize and every later call to
    /// AppLog throws TypeInitializationException.
    /// </summary>
    private static readonly TordaFenLogger logger = TordaFenLogger.GetLogger(MessageTable.LoggerName());

    /// <summary>
    /// Passes the object unchanged; the logger decides how to render it.
    /// </summary>
    public static void Debug7(object message)
    {
        logger.Debug(message);
    }

    /// <summary>
    /// Passes the exception as its own argument instead of folding it into the message text.
    /// </summary>
    public static void Debug6(object message, Exception exception)
    {
        logger.Debug(message, exception);
    }

    /// <summary>
    /// Calling code builds a params array on every call, even when Debug is off; check
    /// IsDebugEnabled first in hot paths.
    /// </summary>
    public static void Debug2(string format, params object[] args)
    {
        logger.DebugFormat(format, args);
    }

    /// <summary>
    /// The fixed-count overloads 5, 4 and 3 pass their arguments straight on, with no params array
    /// built at this layer.
    /// </summary>
    public static void Debug5(string format, object arg0)
    {
        logger.DebugFormat(format, arg0);
    }

    public static void Debug4(string format, object arg0, object arg1)
    {
        logger.DebugFormat(format, arg0, arg1);
    }

    public static void Debug3(string format, object arg0, object arg1, object arg2)
    {
        logger.DebugFormat(format, arg0, arg1, arg2);
    }

    /// <summary>
    /// The provider controls culture-dependent formatting, for example the decimal separator in
    /// numbers.
    /// </summary>
    public static void Debug8(IFormatProvider provider, string format, params object[] args)
    {
        logger.DebugFormat(provider, format, args);
    }

    /// <summary>
    /// The Info, Warn, Error and Fatal groups repeat the Debug group's digits and shapes, each
    /// calling the matching logger method for its own level.
    /// </summary>
    public static void Info7(object message)
    {
        logger.Info(message);
    }

    public static void Info6(object message, Exception exception)
    {
        logger.Info(message, exception);
    }

    public static void Info2(string format, params object[] args)
    {
        logger.InfoFormat(format, args);
    }

    public static void Info5(string format, object arg0)
    {
        logger.InfoFormat(format, arg0);
    }

    public static void Info4(string format, object arg0, object arg1)
    {
        logger.InfoFormat(format, arg0, arg1);
    }

    public static void Info3(string format, object arg0, object arg1, object arg2)
    {
        logger.InfoFormat(format, arg0, arg1, arg2);
    }

    public static void Info8(IFormatProvider provider, string format, params object[] args)
    {
        logger.InfoFormat(provider, format, args);
    }

    public static void Warn7(object message)
    {
        logger.Warn(message);
    }

    public static void Warn6(object message, Exception exception)
    {
        logger.Warn(message, exception);
    }

    public static void Warn2(string format, params object[] args)
    {
        logger.WarnFormat(format, args);
    }

    public static void Warn5(string format, object arg0)
    {
        logger.WarnFormat(format, arg0);
    }

    public static void Warn4(string format, object arg0, object arg1)
    {
        logger.WarnFormat(format, arg0, arg1);
    }

    public static void Warn3(string format, object arg0, object arg1, object arg2)
    {
        logger.WarnFormat(format, arg0, arg1, arg2);
    }

    public static void Warn8(IFormatProvider provider, string format, params object[] args)
    {
        logger.WarnFormat(provider, format, args);
    }

    /// <summary>
    /// Error6 is the form ProviderFactory uses when provider setup fails.
    /// </summary>
    public static void Error7(object message)
    {
        logger.Error(message);
    }

    public static void Error6(object message, Exception exception)
    {
        logger.Error(message, exception);
    }

    public static void Error2(string format, params object[] args)
    {
        logger.ErrorFormat(format, args);
    }

    public static void Error5(string format, object arg0)
    {
        logger.ErrorFormat(format, arg0);
    }

    public static void Error4(string format, object arg0, object arg1)
    {
        logger.ErrorFormat(format, arg0, arg1);
    }

    public static void Error3(string format, object arg0, object arg1, object arg2)
    {
        logger.ErrorFormat(format, arg0, arg1, arg2);
    }

    public static void Error8(IFormatProvider provider, string format, params object[] args)
    {
        logger.ErrorFormat(provider, format, args);
    }

    public static void Fatal7(object message)
    {
        logger.Fatal(message);
    }

    public static void Fatal6(object message, Exception exception)
    {
        logger.Fatal(message, exception);
    }

    public static void Fatal2(string format, params object[] args)
    {
        logger.FatalFormat(format, args);
    }

    public static void Fatal5(string format, object arg0)
    {
        logger.FatalFormat(format, arg0);
    }

    public static void Fatal4(string format, object arg0, object arg1)
    {
        logger.FatalFormat(format, arg0, arg1);
    }

    public static void Fatal3(string format, object arg0, object arg1, object arg2)
    {
        logger.FatalFormat(format, arg0, arg1, arg2);
    }

    public static void Fatal8(IFormatProvider provider, string format, params object[] args)
    {
        logger.FatalFormat(provider, format, args);
    }

    /// <summary>
    /// Reads the logger's current level setting on each call rather than caching it, so a change to
    /// the level made after startup shows up here.
    /// </summary>
    public static bool IsDebugEnabled()
    {
        return logger.IsDebugEnabled;
    }

    public static bool IsInfoEnabled()
    {
        return logger.IsInfoEnabled;
    }

    public static bool IsWarnEnabled()
    {
        return logger.IsWarnEnabled;
    }

    public static bool IsErrorEnabled()
    {
        return logger.IsErrorEnabled;
    }

    public static bool IsFatalEnabled()
    {
        return logger.IsFatalEnabled;
    }
}
