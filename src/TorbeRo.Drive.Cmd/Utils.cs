/*
 * Two helpers. WindowHandle wraps a raw handle value so it can be passed where Windows Forms
 * expects an IWin32Window. AppLog is a static facade that forwards every logging call to one
 * shared TordaFenLogger. AppLog adds no filtering or formatting of its own: each method passes its
 * arguments unchanged to the matching logger method, and the Is*Enabled properties report the
 * logger's level flags.
 */
using System;
using System.Windows.Forms;
using TorbeRo.Base;

class WindowHandle : IWin32Window
{
    /// <summary>
    /// The long is converted with new IntPtr(long), which throws OverflowException in a 32-bit
    /// process for values outside the Int32 range.
    /// </summary>
    public WindowHandle(long possibleHandle)
    {
        Handle = new IntPtr(possibleHandle);
    }

    /// <summary>
    /// Set only by the constructor, so the handle stays fixed for the object's lifetime.
    /// </summary>
    public IntPtr Handle
    {
        get;
        private set;
    }

}

#region AppLog
/// <summary>
/// Each of the five levels Debug, Info, Warn, Error and Fatal has plain, with-exception and format
/// overloads, and Notice has two. The numeric suffixes follow no single pattern, so callers must
/// use the exact name; for example, DebugFormat5 and InfoFormat4 both take one format argument.
/// </summary>
static class AppLog
{
    #region Public static methods
    /// <summary>
    /// The object overloads pass a message object, optionally with an Exception, to LogImpl as is.
    /// </summary>
    public static void Debug3(object dtstr) { LogImpl.Debug(dtstr); }
    public static void Debug2(object dtstr, Exception e) { LogImpl.Debug(dtstr, e); }
    public static void DebugFormat2(string format, params object[] args) { LogImpl.DebugFormat(format, args); }
    public static void DebugFormat5(string format, object arg0) { LogImpl.DebugFormat(format, arg0); }
    public static void DebugFormat4(string format, object arg0, object arg1) { LogImpl.DebugFormat(format, arg0, arg1); }
    public static void DebugFormat3(string format, object arg0, object arg1, object arg2) { LogImpl.DebugFormat(format, arg0, arg1, arg2); }
    public static void DebugFormat6(IFormatProvider provider, string format, params object[] args) { LogImpl.DebugFormat(provider, format, args); }

    /// <summary>
    /// Notice has only a plain overload and a params overload; Main uses both for its startup
    /// lines.
    /// </summary>
    public static void Notice3(string format) { LogImpl.Notice(format); }
    public static void Notice2(string format, params object[] args) { LogImpl.Notice(format, args); }

    public static void Info3(object dtstr) { LogImpl.Info(dtstr); }
    public static void Info2(object dtstr, Exception e) { LogImpl.Info(dtstr, e); }
    public static void InfoFormat6(string format, params object[] args) { LogImpl.InfoFormat(format, args); }
    public static void InfoFormat4(string format, object arg0) { LogImpl.InfoFormat(format, arg0); }
    public static void InfoFormat3(string format, object arg0, object arg1) { LogImpl.InfoFormat(format, arg0, arg1); }
    public static void InfoFormat2(string format, object arg0, object arg1, object arg2) { LogImpl.InfoFormat(format, arg0, arg1, arg2); }        
    public static void InfoFormat5(IFormatProvider provider, string format, params object[] args) { LogImpl.InfoFormat(provider, format, args); }

    public static void Warn3(object dtstr) { LogImpl.Warn(dtstr); }
    public static void Warn2(object dtstr, Exception e) { LogImpl.Warn(dtstr, e); }
    public static void WarnFormat2(string format, params object[] args) { LogImpl.WarnFormat(format, args); }
    public static void WarnFormat5(string format, object arg0) { LogImpl.WarnFormat(format, arg0); }
    public static void WarnFormat4(string format, object arg0, object arg1) { LogImpl.WarnFormat(format, arg0, arg1); }
    public static void WarnFormat3(string format, object arg0, object arg1, object arg2) { LogImpl.WarnFormat(format, arg0, arg1, arg2); }
    public static void WarnFormat6(IFormatProvider provider, string format, params object[] args) { LogImpl.WarnFormat(provider, format, args); }

    public static void Error3(object dtstr) { LogImpl.Error(dtstr); }
    public static void Error2(object dtstr, Exception e) { LogImpl.Error(dtstr, e); }
    public static void ErrorFormat6(string format, params object[] args) { LogImpl.ErrorFormat(format, args); }
    public static void ErrorFormat4(string format, object arg0) { LogImpl.ErrorFormat(format, arg0); }
    public static void ErrorFormat3(string format, object arg0, object arg1) { LogImpl.ErrorFormat(format, arg0, arg1); }
    public static void ErrorFormat2(string format, object arg0, object arg1, object arg2) { LogImpl.ErrorFormat(format, arg0, arg1, arg2); }
    public static void ErrorFormat5(IFormatProvider provider, string format, params object[] args) { LogImpl.ErrorFormat(provider, format, args); }

    public static void Fatal3(object dtstr) { LogImpl.Fatal(dtstr); }
    public static void Fatal2(object dtstr, Exception e) { LogImpl.Fatal(dtstr, e); }
    public static void FatalFormat2(string format, params object[] args) { LogImpl.FatalFormat(format, args); }
    public static void FatalFormat5(string format, object arg0) { LogImpl.FatalFormat(format, arg0); }
    public static void FatalFormat4(string format, object arg0, object arg1) { LogImpl.FatalFormat(format, arg0, arg1); }
    public static void FatalFormat3(string format, object arg0, object arg1, object arg2) { LogImpl.FatalFormat(format, arg0, arg1, arg2); }
    public static void FatalFormat6(IFormatProvider provider, string format, params object[] args) { LogImpl.FatalFormat(provider, format, args); }

    /// <summary>
    /// Each property reads LogImpl on every access; nothing is cached here.
    /// </summary>
    public static bool IsDebugEnabled { get { return LogImpl.IsDebugEnabled; } }
    public static bool IsInfoEnabled { get { return LogImpl.IsInfoEnabled; } }
    public static bool IsWarnEnabled { get { return LogImpl.IsWarnEnabled; } }
    public static bool IsErrorEnabled { get { return LogImpl.IsErrorEnabled; } }
    public static bool IsFatalEnabled { get { return LogImpl.IsFatalEnabled; } }
    #endregion

    /// <summary>
    /// Created by the type initializer from TordaFenLogger.GetLogger with Messages.AppLogName, no
    /// later than the first AppLog call. Every method above shares it.
    /// </summary>
    private readonly static TordaFenLogger LogImpl = TordaFenLogger.GetLogger(Messages.AppLogName);
}
#endregion
