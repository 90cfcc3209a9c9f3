// Stands in for the maker's runtime settings, traffic counters and certificate ignore list (TorbeRo.Base).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using TorbeRo.Base.Options.Certificates;

namespace TorbeRo.Base
{
    /// <summary>Process-wide settings of the storage clients.</summary>
    public class RuntimeConfig
    {
        private static readonly RuntimeConfig s_instance = new RuntimeConfig();

        public static RuntimeConfig Instance
        {
            get { return s_instance; }
        }

        public bool UseNetFramework45 { get; set; }

        /// <summary>Hosts whose certificate errors are ignored.</summary>
        public static SslIgnoreList SslIgnoreList { get; set; }

        /// <summary>A list read when it is first asked about.</summary>
        public class LazySslIgnoreList : SslIgnoreList
        {
            private readonly Lazy<SslIgnoreList> list;

            public LazySslIgnoreList(Func<SslIgnoreList> load)
            {
                list = new Lazy<SslIgnoreList>(load);
            }

            public override bool Contains(string host)
            {
                return list.Value.Contains(host);
            }
        }
    }

    /// <summary>The storage API's identity: user agent and client key.</summary>
    public static class CloudAPISetting
    {
        public static string UserAgent { get; private set; }

        public static string ClientKey { get; private set; }

        public static bool UseFips { get; private set; }

        public static bool UseDualStack { get; private set; }

        public static void Initialize(string userAgent, string clientKey, bool useFips, bool useDualStack)
        {
            UserAgent = userAgent;
            ClientKey = clientKey;
            UseFips = useFips;
            UseDualStack = useDualStack;
        }
    }

    /// <summary>Bytes moved in one direction.</summary>
    public class TrafficCounter
    {
        private static TrafficCounter s_inbound = new TrafficCounter();
        private static TrafficCounter s_outbound = new TrafficCounter();
        private long total;

        public static TrafficCounter Inbound
        {
            get { return s_inbound; }
        }

        public static TrafficCounter Outbound
        {
            get { return s_outbound; }
        }

        public static void ResetInstance()
        {
            s_inbound = new TrafficCounter();
            s_outbound = new TrafficCounter();
        }

        public void Add(long bytes)
        {
            Interlocked.Add(ref total, bytes);
        }

        public long GetTotal()
        {
            return Interlocked.Read(ref total);
        }
    }

    /// <summary>Requests of one kind that succeeded and failed.</summary>
    public class RequestCount
    {
        public long Success;

        public long Failure;
    }

    /// <summary>Requests sent to the storage, by kind (GET, PUT, LIST...), since start or reset.</summary>
    public class TrafficStatistics
    {
        private static readonly TrafficStatistics s_instance = new TrafficStatistics();
        private readonly Dictionary<string, RequestCount> requests = new Dictionary<string, RequestCount>();
        private DateTime started = DateTime.UtcNow;

        public static TrafficStatistics Instance
        {
            get { return s_instance; }
        }

        public TimeSpan RunningTime
        {
            get { return DateTime.UtcNow - started; }
        }

        public void AddRequest(string kind, bool success)
        {
            lock (requests)
            {
                RequestCount count;
                if (!requests.TryGetValue(kind, out count))
                {
                    requests[kind] = count = new RequestCount();
                }
                if (success)
                {
                    count.Success++;
                }
                else
                {
                    count.Failure++;
                }
            }
        }

        public Dictionary<string, RequestCount> GetRequestSummary()
        {
            lock (requests)
            {
                return new Dictionary<string, RequestCount>(requests);
            }
        }

        public void Reset()
        {
            lock (requests)
            {
                requests.Clear();
                started = DateTime.UtcNow;
            }
        }
    }
}

namespace TorbeRo.Base
{
    /// <summary>Host names whose certificate errors are ignored.</summary>
    public class SslIgnoreList
    {
        public List<string> Hosts { get; set; } = new List<string>();

        public virtual bool Contains(string host)
        {
            return Hosts.Exists(h => string.Equals(h, host, StringComparison.OrdinalIgnoreCase));
        }
    }
}

namespace TorbeRo.Base.Options.Certificates
{
    /// <summary>The ignore list kept in a settings file.</summary>
    public class SslIgnoreListInOptions : SslIgnoreList
    {
        public static SslIgnoreListInOptions Load(string fileName)
        {
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return (SslIgnoreListInOptions)new XmlSerializer(typeof(SslIgnoreListInOptions)).Deserialize(stream);
            }
        }
    }
}
