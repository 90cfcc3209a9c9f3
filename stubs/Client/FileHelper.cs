// Stand-in for the maker's settings-file guard (TorbeRo.Client): serializes readers and writers of one file.
using System;
using System.Collections.Generic;
using System.Threading;

namespace TorbeRo.Client
{
    public static partial class FileHelper
    {
        private static readonly Dictionary<string, object> s_locks = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public static void SafeFileEnter(string fileName)
        {
            Monitor.Enter(GetLock(fileName));
        }

        public static void SafeFileExit(string fileName)
        {
            var fileLock = GetLock(fileName);
            if (Monitor.IsEntered(fileLock))
            {
                Monitor.Exit(fileLock);
            }
        }

        public static void SuspendWritingToFile(string fileName)
        {
            SafeFileEnter(fileName);
        }

        public static void RestoreWritingToFile(string fileName)
        {
            SafeFileExit(fileName);
        }

        private static object GetLock(string fileName)
        {
            lock (s_locks)
            {
                object fileLock;
                if (!s_locks.TryGetValue(fileName ?? string.Empty, out fileLock))
                {
                    fileLock = new object();
                    s_locks.Add(fileName ?? string.Empty, fileLock);
                }
                return fileLock;
            }
        }
    }

    /// <summary>Proxy used by every web request of this process.</summary>
    public partial class ProxyConfiguration
    {
        private bool m_useProxy;
        private bool m_useDefault;
        private string m_address;
        private int m_port;
        private bool m_useAuthorization;
        private string m_userName;
        private string m_userDomain;
        private string m_password;

        public void SetUseProxy(bool value) { m_useProxy = value; }
        public void SetUseDefaultProxySettings(bool value) { m_useDefault = value; }
        public void SetAddress(string value) { m_address = value; }
        public void SetPort(int value) { m_port = value; }
        public void SetUseAuthorization(bool value) { m_useAuthorization = value; }
        public void SetUserName(string value) { m_userName = value; }
        public void SetUserDomen(string value) { m_userDomain = value; }
        public void SetPassword(string value) { m_password = value; }
        public bool GetUseProxy() { return m_useProxy; }
        public bool GetUseDefaultProxySettings() { return m_useDefault; }
        public bool GetUseAuthorization() { return m_useAuthorization; }

        /// <summary>Makes the settings the process-wide default proxy.</summary>
        public void Save()
        {
            if (!m_useProxy)
            {
                System.Net.WebRequest.DefaultWebProxy = null;
            }
            else if (m_useDefault)
            {
                System.Net.WebRequest.DefaultWebProxy = System.Net.WebRequest.GetSystemWebProxy();
            }
            else
            {
                var proxy = new System.Net.WebProxy(m_address, m_port);
                if (m_useAuthorization)
                {
                    proxy.Credentials = new System.Net.NetworkCredential(m_userName, m_password, m_userDomain);
                }
                System.Net.WebRequest.DefaultWebProxy = proxy;
            }
        }
    }

    /// <summary>The storage client engine of this process.</summary>
    public partial class CloudClient
    {
        private static readonly CloudClient s_instance = new CloudClient();

        public static CloudClient Instance
        {
            get { return s_instance; }
        }

        public ProxyConfiguration Proxy { get; private set; } = new ProxyConfiguration();
    }
}
