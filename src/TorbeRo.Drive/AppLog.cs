using System;
using TorbeRo.Base;
using Messages;

/// <summary>
/// Static wrapper over one shared logger. The number suffix marks the overload shape: 7 takes only
/// a message, and 6 takes a message plus an exception. 2 takes a format with an argument array. 5,
/// 4 and 3 take a format with one, two or three arguments. 8 takes a format provider first.
/// </summary>
internal static class AppLog
{
    /// <summary>
    /// The logger is resolved once, when the class is first used, and every method writes through
    /// it.
    /// </summary>
    private static readonly TordaFenLogger g = TordaFenLogger.GetLogger(MessageTable.LoggerName());

    public static void Debug7(object level)
    {
        g.Debug(level);
    }

    /// <summary>
    /// The exception is passed separately from the message rather than formatted into it.
    /// </summary>
    public static void Debug6(object level, Exception t)
    {
        g.Debug(level, t);
    }

    /// <summary>
    /// The format string's placeholders must match the argument count. For example, "{0} of {1}"
    /// needs two arguments.
    /// </summary>
    public static void Debug2(string format, params object[] args)
    {
        g.DebugFormat(format, args);
    }

    public static void Debug5(string t, object level)
    {
        g.DebugFormat(t, level);
    }

    public static void Debug4(string t, object level, object arg1)
    {
        g.DebugFormat(t, level, arg1);
    }

    public static void Debug3(string t, object level, object arg1, object arg2)
    {
        g.DebugFormat(t, level, arg1, arg2);
    }

    /// <summary>
    /// The provider controls how numbers and dates are formatted, so output can follow a chosen
    /// culture instead of the default one.
    /// </summary>
    public static void Debug8(IFormatProvider provider, string t, params object[] args)
    {
        g.DebugFormat(provider, t, args);
    }

    public static void Info7(object level)
    {
        g.Info(level);
    }

    public static void Info6(object level, Exception t)
    {
        g.Info(level, t);
    }

    public static void Info2(string format, params object[] args)
    {
        g.InfoFormat(format, args);
    }

    public static void Info5(string t, object level)
    {
        g.InfoFormat(t, level);
    }

    public static void Info4(string t, object level, object arg1)
    {
        g.InfoFormat(t, level, arg1);
    }

    public static void Info3(string t, object level, object arg1, object arg2)
    {
        g.InfoFormat(t, level, arg1, arg2);
    }

    public static void Info8(IFormatProvider provider, string t, params object[] args)
    {
        g.InfoFormat(provider, t, args);
    }

    public static void Warn7(object level)
    {
        g.Warn(level);
    }

    public static void Warn6(object level, Exception t)
    {
        g.Warn(level, t);
    }

    public static void Warn2(string format, params object[] args)
    {
        g.WarnFormat(format, args);
    }

    public static void Warn5(string t, object level)
    {
        g.WarnFormat(t, level);
    }

    public static void Warn4(string t, object level, object arg1)
    {
        g.WarnFormat(t, level, arg1);
    }

    public static void Warn3(string t, object level, object arg1, object arg2)
    {
        g.WarnFormat(t, level, arg1, arg2);
    }

    public static void Warn8(IFormatProvider provider, string t, params object[] args)
    {
        g.WarnFormat(provider, t, args);
    }

    public static void Error7(object level)
    {
        g.Error(level);
    }

    public static void Error6(object level, Exception t)
    {
        g.Error(level, t);
    }

    public static void Error2(string format, params object[] args)
    {
        g.ErrorFormat(format, args);
    }

    public static void Error5(string t, object level)
    {
        g.ErrorFormat(t, level);
    }

    public static void Error4(string t, object level, object arg1)
    {
        g.ErrorFormat(t, level, arg1);
    }

    public static void Error3(string t, object level, object arg1, object arg2)
    {
        g.ErrorFormat(t, level, arg1, arg2);
    }

    public static void Error8(IFormatProvider provider, string t, params object[] args)
    {
        g.ErrorFormat(provider, t, args);
    }

    public static void Fatal7(object level)
    {
        g.Fatal(level);
    }

    public static void Fatal6(object level, Exception t)
    {
        g.Fatal(level, t);
    }

    public static void Fatal2(string format, params object[] args)
    {
        g.FatalFormat(format, args);
    }

    public static void Fatal5(string t, object level)
    {
        g.FatalFormat(t, level);
    }

    public static void Fatal4(string t, object level, object arg1)
    {
        g.FatalFormat(t, level, arg1);
    }

    public static void Fatal3(string t, object level, object arg1, object arg2)
    {
        g.FatalFormat(t, level, arg1, arg2);
    }

    public static void Fatal8(IFormatProvider provider, string t, params object[] args)
    {
        g.FatalFormat(provider, t, args);
    }

    /// <summary>
    /// Lets callers skip building a costly message when this level is off.
    /// </summary>
    public static bool IsDebugEnabled()
    {
        return g.IsDebugEnabled;
    }

    public static bool IsInfoEnabled()
    {
        return g.IsInfoEnabled;
    }

    public static bool IsWarnEnabled()
    {
        return g.IsWarnEnabled;
    }

    public static bool IsErrorEnabled()
    {
        return g.IsErrorEnabled;
    }

    public static bool IsFatalEnabled()
    {
        return g.IsFatalEnabled;
    }
}
