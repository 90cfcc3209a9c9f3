using System;
using TorbeRo.Base;

/// <summary>
/// Wrapper over internal log class that used for application logging
/// </summary>
internal static class Log
{
	#region Methods: Public
	
	#region Logging Methods
	#region Logging: Debug

	/// <summary>
	/// Sends a debug log message.
	/// </summary>
	/// <param name="message">Message object to log.</param>
	public static void Debug3(object message)
	{
		// Forwards unchanged; filtering by level is left to the logger.
		log.Debug(message);
	}

	/// <summary>
	/// Sends a debug log message and exception.
	/// </summary>
	/// <param name="message">Message object to log.</param>
	/// <param name="exception">Exception to log.</param>
	public static void Debug2(object message, Exception exception)
	{
		// The exception is passed separately so the logger can render its stack trace.
		log.Debug(message, exception);
	}

	/// <summary>
	/// Sends a formatted debug log message.
	/// </summary>
	/// <param name="format">String format.</param>
	/// <param name="args">Arguments to format string.</param>
	public static void DebugFormat2(string format, params object[] args)
	{
		// Formatting is done by the logger, only after the level check passes.
		log.DebugFormat(format, args);
	}

	/// <summary>
	/// Sends a formatted debug log message.
	/// </summary>
	/// <param name="format">String format.</param>
	/// <param name="arg0">First format argument.</param>
	public static void DebugFormat5(string format, object arg0)
	{
		// One argument overload avoids allocating a params array.
		log.DebugFormat(format, arg0);
	}

	/// <summary>
	/// Sends a formatted debug log message.
	/// </summary>
	/// <param name="format">String format.</param>
	/// <param name="arg0">First format argument.</param>
	/// <param name="arg1">Second format argument.</param>
	public static void DebugFormat4(string format, object arg0, object arg1)
	{
		// Two argument overload avoids allocating a params array.
		log.DebugFormat(format, arg0, arg1);
	}

	/// <summary>
	/// Sends a formatted debug log message.
	/// </summary>
	/// <param name="format">String format.</param>
	/// <param name="arg0">First format argument.</param>
	/// <param name="arg1">Second format argument.</param>
	/// <param name="arg2">Third format argument.</param>
	public static void DebugFormat3(string format, object arg0, object arg1, object arg2)
	{
		// Three argument overload avoids allocating a params array.
		log.DebugFormat(format, arg0, arg1, arg2);
	}

	/// <summary>
	/// Sends a formatted debug log message.
	/// </summary>
	/// <param name="provider">Format provider object.</param>
	/// <param name="format">String format.</param>
	/// <param name="args">Arguments to format string.</param>
	public static void DebugFormat6(IFormatProvider provider, string format, params object[] args)
	{
		// provider controls culture-specific formatting of the arguments.
		log.DebugFormat(provider, format, args);
	}

	#endregion

	#region Logging: Info

	/// <summary>
	/// Sends an info log message.
	/// </summary>
	/// <param name="message">Message object to log.</param>
	public static void Info3(object message)
	{
		// Forwards unchanged; filtering by level is left to the logger.
		log.Info(message);
	}

	/// <summary>
	/// Sends an info log message and exception.
	/// </summary>
	/// <param name="message">Message object to log.</param>
	/// <param name="exception">Exception to log.</param>
	public static void Info2(object message, Exception exception)
	{
		// The exception is passed separately so the logger can render its stack trace.
		log.Info(message, exception);
	}

	/// <summary>
	/// Sends a formatted info log message.
	/// </summary>
	/// <param name="format">String format.</param>
	/// <param name="args">Arguments to format string.</param>
	public static void InfoFormat2(string format, params object[] args)
	{
		// Formatting is done by the logger, only after the level check passes.
		log.InfoFormat(format, args);
	}

	/// <summary>
	/// Sends a formatted info log message.
	/// </summary>
	/// <param name="format">String format.</param>
	/// <param name="arg0">First format argument.</param>
	public static void InfoFormat5(string format, object arg0)
	{
		log.InfoFormat(format, arg0);
	}

	/// <summary>
	/// Sends a formatted info log message.
	/// </summary>
	/// <param name="format">String format.</param>
	/// <param name="arg0">First format argument.</param>
	/// <param name="arg1">Second format argument.</param>
	public static void InfoFormat4(string format, object arg0, object arg1)
	{
		log.InfoFormat(format, arg0, arg1);
	}

	/// <summary>
	/// Sends a formatted info log message.
	/// </summary>
	/// <param name="format">String format.</param>
	/// <param name="arg0">First format argument.</param>
	/// <param name="arg1">Second format argument.</param>
	/// <param name="arg2">Third format argument.</param>
	public static void InfoFormat3(string format, object arg0, object arg1, object arg2)
	{
		log.InfoFormat(format, arg0, arg1, arg2);
	}

	/// <summary>
	/// Sends a formatted info log message.
	/// </summary>
	/// <param name="provider">Format provider object.</param>
	/// <param name="format">String format.</param>
	/// <param name="args">Arguments to format string.</param>
	public static void InfoFormat6(IFormatProvider provider, string format, params object[] args)
	{
		// provider controls culture-specific formatting of the arguments.
		log.InfoFormat(provider, format, args);
	}

	#endregion

	#region Logging: Warn

	/// <summary>
	/// Sends a warn log message.
	/// </summary>
	/// <param name="message">Message object to log.</param>
	public static void Warn3(object message)
	{
		// Forwards unchanged; filtering by level is left to the logger.
		log.Warn(message);
	}

	/// <summary>
	/// Sends a warn log message and exception.
	/// </summary>
	/// <param name="message">Message object to log.</param>
	/// <param name="exception">Exception to log.</param>
	public static void Warn2(object message, Exception exception)
	{
		// The exception is passed separately so the logger can render its stack trace.
		log.Warn(message, exception);
	}

	/// <summary>
	/// Sends a formatted warn log message.
	/// </summary>
	/// <param name="format">String format.</param>
	/// <param name="args">Arguments to format string.</param>
	public static void WarnFormat2(string format, params object[] args)
	{
		log.WarnFormat(format, args);
	}

	/// <summary>
	/// Sends a formatted warn log message.
	/// </summary>
	/// <param name="format">String format.</param>
	/// <param name="arg0">First format argument.</param>
	public static void WarnFormat5(string format, object arg0)
	{
		log.WarnFormat(format, arg0);
	}

	/// <summary>
	/// Sends a formatted warn log message.
	/// </summary>
	/// <param name="format">String format.</param>
	/// <param name="arg0">First format argument.</param>
	/// <param name="arg1">Second format argument.</param>
	public static void WarnFormat4(string format, object arg0, object arg1)
	{
		log.WarnFormat(format, arg0, arg1);
	}

	/// <summary>
	/// Sends a formatted warn log message.
	/// </summary>
	/// <param name="format">String format.</param>
	/// <param name="arg0">First format argument.</param>
	/// <param name="arg1">Second format argument.</param>
	/// <param name="arg2">Third format argument.</param>
	public static void WarnFormat3(string format, object arg0, object arg1, object arg2)
	{
		log.WarnFormat(format, arg0, arg1, arg2);
	}

	/// <summary>
	/// Sends a formatted warn log message.
	/// </summary>
	/// <param name="provider">Format provider object.</param>
	/// <param name="format">String format.</param>
	/// <param name="args">Arguments to format string.</param>
	public static void WarnFormat6(IFormatProvider provider, string format, params object[] args)
	{
		log.WarnFormat(provider, format, args);
	}

	#endregion

	#region Logging: Error

	/// <summary>
	/// Sends an error log message.
	/// </summary>
	/// <param name="message">Message object to log.</param>
	public static void Error3(object message)
	{
		// Forwards unchanged; filtering by level is left to the logger.
		log.Error(message);
	}

	/// <summary>
	/// Sends an error log message and exception.
	/// </summary>
	/// <param name="message">Message object to log.</param>
	/// <param name="exception">Exception to log.</param>
	public static void Error2(object message, Exception exception)
	{
		// The exception is passed separately so the logger can render its stack trace.
		log.Error(message, exception);
	}

	/// <summary>
	/// Sends a formatted error log message.
	/// </summary>
	/// <param name="format">String format.</param>
	/// <param name="args">Arguments to format string.</param>
	public static void ErrorFormat2(string format, params object[] args)
	{
		log.ErrorFormat(format, args);
	}

	/// <summary>
	/// Sends a formatted error log message.
	/// </summary>
	/// <param name="format">String format.</param>
	/// <param name="arg0">First format argument.</param>
	public static void ErrorFormat5(string format, object arg0)
	{
		log.ErrorFormat(format, arg0);
	}

	/// <summary>
	/// Sends a formatted error log message.
	/// </summary>
	/// <param name="format">String format.</param>
	/// <param name="arg0">First format argument.</param>
	/// <param name="arg1">Second format argument.</param>
	public static void ErrorFormat4(string format, object arg0, object arg1)
	{
		log.ErrorFormat(format, arg0, arg1);
	}

	/// <summary>
	/// Sends a formatted error log message.
	/// </summary>
	/// <param name="format">String format.</param>
	/// <param name="arg0">First format argument.</param>
	/// <param name="arg1">Second format argument.</param>
	/// <param name="arg2">Third format argument.</param>
	public static void ErrorFormat3(string format, object arg0, object arg1, object arg2)
	{
		log.ErrorFormat(format, arg0, arg1, arg2);
	}

	/// <summary>
	/// Sends a formatted error log message.
	/// </summary>
	/// <param name="provider">Format provider object.</param>
	/// <param name="format">String format.</param>
	/// <param name="args">Arguments to format string.</param>
	public static void ErrorFormat6(IFormatProvider provider, string format, params object[] args)
	{
		// provider controls culture-specific formatting of the arguments.
		log.ErrorFormat(provider, format, args);
	}

	#endregion

	#region Logging: Fatal

	/// <summary>
	/// Sends a fatal log message.
	/// </summary>
	/// <param name="message">Message object to log.</param>
	public static void Fatal3(object message)
	{
		// Forwards unchanged; filtering by level is left to the logger.
		log.Fatal(message);
	}

	/// <summary>
	/// Sends a fatal log message and exception.
	/// </summary>
	/// <param name="message">Message object to log.</param>
	/// <param name="exception">Exception to log.</param>
	public static void Fatal2(object message, Exception exception)
	{
		// The exception is passed separately so the logger can render its stack trace.
		log.Fatal(message, exception);
	}

	/// <summary>
	/// Sends a formatted fatal log message.
	/// </summary>
	/// <param name="format">String format.</param>
	/// <param name="args">Arguments to format string.</param>
	public static void FatalFormat2(string format, params object[] args)
	{
		log.FatalFormat(format, args);
	}

	/// <summary>
	/// Sends a formatted fatal log message.
	/// </summary>
	/// <param name="format">String format.</param>
	/// <param name="arg0">First format argument.</param>
	public static void FatalFormat5(string format, object arg0)
	{
		log.FatalFormat(format, arg0);
	}

	/// <summary>
	/// Sends a formatted fatal log message.
	/// </summary>
	/// <param name="format">String format.</param>
	/// <param name="arg0">First format argument.</param>
	/// <param name="arg1">Second format argument.</param>
	public static void FatalFormat4(string format, object arg0, object arg1)
	{
		log.FatalFormat(format, arg0, arg1);
	}

	/// <summary>
	/// Sends a formatted fatal log message.
	/// </summary>
	/// <param name="format">String format.</param>
	/// <param name="arg0">First format argument.</param>
	/// <param name="arg1">Second format argument.</param>
	/// <param name="arg2">Third format argument.</param>
	public static void FatalFormat3(string format, object arg0, object arg1, object arg2)
	{
		log.FatalFormat(format, arg0, arg1, arg2);
	}

	/// <summary>
	/// Sends a formatted fatal log message.
	/// </summary>
	/// <param name="provider">Format provider object.</param>
	/// <param name="format">String format.</param>
	/// <param name="args">Arguments to format string.</param>
	public static void FatalFormat6(IFormatProvider provider, string format, params object[] args)
	{
		log.FatalFormat(provider, format, args);
	}

	#endregion
	#endregion

	#region Properties: Logger Status

	/// <summary>
	/// Gets value indicating whether logging for debug is enabled.
	/// </summary>
	public static bool IsDebugEnabled
	{
		// Callers can check this before building costly messages.
		get { return log.IsDebugEnabled; }
	}

	/// <summary>
	/// Gets value indicating whether logging for info is enabled.
	/// </summary>
	public static bool IsInfoEnabled
	{
		get { return log.IsInfoEnabled; }
	}

	/// <summary>
	/// Gets value indicating whether logging for warn is enabled.
	/// </summary>
	public static bool IsWarnEnabled
	{
		get { return log.IsWarnEnabled; }
	}

	/// <summary>
	/// Gets value indicating whether logging for error is enabled.
	/// </summary>
	public static bool IsErrorEnabled
	{
		get { return log.IsErrorEnabled; }
	}

	/// <summary>
	/// Gets value indicating whether logging for fatal is enabled.
	/// </summary>
	public static bool IsFatalEnabled
	{
		get { return log.IsFatalEnabled; }
	}

	#endregion
		
	#endregion

    #region Fields
    
    /// <summary>
    /// All methods log through this one shared logger named "TordaFen Drive".
    /// </summary>
    private static readonly TordaFenLogger log = TordaFenLogger.GetLogger("TordaFen Drive");
    
    #endregion
}
