// Stand-in for the maker's logger (TorbeRo.Base): a thin front over log4net writing to LogFileName.
using System;
using System.Collections.Generic;
using System.Reflection;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace TorbeRo.Base
{
    public enum LoggingLevel
    {
        Trace = 0,
        Debug = 1,
        Info = 2,
        Normal = Info,
        Simple = Info,
        Detailed = Info,
        Warning = 3,
        Error = 4,
        Min = Error,
        Critical = 5,
        None = 6
    }

    public partial class TordaFenLogger
    {
        private static readonly Level NoticeLevel = new Level(Level.Info.Value + 1, "NOTICE");
        private static string s_logFileName;
        private static LoggingLevel s_level = LoggingLevel.Info;
        private readonly ILog m_log;

        static TordaFenLogger()
        {
            var hierarchy = (Hierarchy)LogManager.GetRepository(Assembly.GetCallingAssembly());
            hierarchy.LevelMap.Add(NoticeLevel);
            hierarchy.Root.Level = ToLevel(s_level);
            hierarchy.Configured = true;
        }

        private TordaFenLogger(string name)
        {
            m_log = LogManager.GetLogger(typeof(TordaFenLogger).Assembly, name);
        }

        public static TordaFenLogger GetLogger(string name)
        {
            return new TordaFenLogger(name);
        }

        /// <summary>Events kept in memory besides the file (kept for callers; log4net holds none).</summary>
        public static int InMemoryEventListSize { get; set; }

        public static string LogFileName
        {
            get { return s_logFileName; }
            set
            {
                s_logFileName = value;
                var root = Root;
                root.RemoveAllAppenders();
                if (!string.IsNullOrEmpty(value))
                {
                    var layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline%exception");
                    layout.ActivateOptions();
                    var appender = new FileAppender { File = value, AppendToFile = true, Layout = layout, LockingModel = new FileAppender.MinimalLock() };
                    appender.ActivateOptions();
                    root.AddAppender(appender);
                }
            }
        }

        public static LoggingLevel LoggingLevel
        {
            get { return s_level; }
            set
            {
                s_level = value;
                Root.Level = ToLevel(value);
            }
        }

        public static string GetEnvironmentInfo()
        {
            return string.Format("OS: {0}; CLR: {1}; 64-bit: {2}", Environment.OSVersion, Environment.Version, Environment.Is64BitProcess);
        }

        private static Logger Root
        {
            get { return ((Hierarchy)LogManager.GetRepository(typeof(TordaFenLogger).Assembly)).Root; }
        }

        private static Level ToLevel(LoggingLevel level)
        {
            switch (level)
            {
                case LoggingLevel.None: return Level.Off;
                case LoggingLevel.Critical: return Level.Fatal;
                case LoggingLevel.Error: return Level.Error;
                case LoggingLevel.Warning: return Level.Warn;
                case LoggingLevel.Info: return Level.Info;
                case LoggingLevel.Debug: return Level.Debug;
                default: return Level.All;
            }
        }

        public bool IsDebugEnabled { get { return m_log.IsDebugEnabled; } }
        public bool IsInfoEnabled { get { return m_log.IsInfoEnabled; } }
        public bool IsWarnEnabled { get { return m_log.IsWarnEnabled; } }
        public bool IsErrorEnabled { get { return m_log.IsErrorEnabled; } }
        public bool IsFatalEnabled { get { return m_log.IsFatalEnabled; } }

        public void Debug(object message) { m_log.Debug(message); }
        public void Debug(object message, Exception e) { m_log.Debug(message, e); }
        public void DebugFormat(string format, params object[] args) { m_log.DebugFormat(format, args); }
        public void DebugFormat(string format, object arg0) { m_log.DebugFormat(format, arg0); }
        public void DebugFormat(string format, object arg0, object arg1) { m_log.DebugFormat(format, arg0, arg1); }
        public void DebugFormat(string format, object arg0, object arg1, object arg2) { m_log.DebugFormat(format, arg0, arg1, arg2); }
        public void DebugFormat(IFormatProvider provider, string format, params object[] args) { m_log.DebugFormat(provider, format, args); }

        public void Notice(string message) { Log(NoticeLevel, message, null); }
        public void Notice(string format, params object[] args) { Log(NoticeLevel, string.Format(format, args), null); }

        public void Info(object message) { m_log.Info(message); }
        public void Info(object message, Exception e) { m_log.Info(message, e); }
        public void InfoFormat(string format, params object[] args) { m_log.InfoFormat(format, args); }
        public void InfoFormat(string format, object arg0) { m_log.InfoFormat(format, arg0); }
        public void InfoFormat(string format, object arg0, object arg1) { m_log.InfoFormat(format, arg0, arg1); }
        public void InfoFormat(string format, object arg0, object arg1, object arg2) { m_log.InfoFormat(format, arg0, arg1, arg2); }
        public void InfoFormat(IFormatProvider provider, string format, params object[] args) { m_log.InfoFormat(provider, format, args); }

        public void Warn(object message) { m_log.Warn(message); }
        public void Warn(object message, Exception e) { m_log.Warn(message, e); }
        public void WarnFormat(string format, params object[] args) { m_log.WarnFormat(format, args); }
        public void WarnFormat(string format, object arg0) { m_log.WarnFormat(format, arg0); }
        public void WarnFormat(string format, object arg0, object arg1) { m_log.WarnFormat(format, arg0, arg1); }
        public void WarnFormat(string format, object arg0, object arg1, object arg2) { m_log.WarnFormat(format, arg0, arg1, arg2); }
        public void WarnFormat(IFormatProvider provider, string format, params object[] args) { m_log.WarnFormat(provider, format, args); }

        public void Error(object message) { m_log.Error(message); }
        public void Error(object message, Exception e) { m_log.Error(message, e); }
        public void ErrorFormat(string format, params object[] args) { m_log.ErrorFormat(format, args); }
        public void ErrorFormat(string format, object arg0) { m_log.ErrorFormat(format, arg0); }
        public void ErrorFormat(string format, object arg0, object arg1) { m_log.ErrorFormat(format, arg0, arg1); }
        public void ErrorFormat(string format, object arg0, object arg1, object arg2) { m_log.ErrorFormat(format, arg0, arg1, arg2); }
        public void ErrorFormat(IFormatProvider provider, string format, params object[] args) { m_log.ErrorFormat(provider, format, args); }

        public void Fatal(object message) { m_log.Fatal(message); }
        public void Fatal(object message, Exception e) { m_log.Fatal(message, e); }
        public void FatalFormat(string format, params object[] args) { m_log.FatalFormat(format, args); }
        public void FatalFormat(string format, object arg0) { m_log.FatalFormat(format, arg0); }
        public void FatalFormat(string format, object arg0, object arg1) { m_log.FatalFormat(format, arg0, arg1); }
        public void FatalFormat(string format, object arg0, object arg1, object arg2) { m_log.FatalFormat(format, arg0, arg1, arg2); }
        public void FatalFormat(IFormatProvider provider, string format, params object[] args) { m_log.FatalFormat(provider, format, args); }

        private void Log(Level level, string message, Exception e)
        {
            m_log.Logger.Log(typeof(TordaFenLogger), level, message, e);
        }
    }
}
