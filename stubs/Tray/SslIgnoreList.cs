// Stand-in for the maker's certificate checks (TorbeRo.Base): hosts whose certificate errors are accepted, and the validator that reads them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;

namespace TorbeRo.Base
{
    /// <summary>Host names whose server certificate is accepted despite errors.</summary>
    [Serializable]
    public class SslIgnoreList
    {
        public List<string> Hosts { get; set; } = new List<string>();

        public bool Contains(string host)
        {
            return Hosts.Exists(h => string.Equals(h, host, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>Accepts a valid server certificate, or one of a host on the ignore list.</summary>
    public class ServerCertificateValidator
    {
        private static readonly ServerCertificateValidator s_instance = new ServerCertificateValidator();

        public static Func<SslIgnoreList> IgnoreListProvider { get; set; }

        public static ServerCertificateValidator GetInstance()
        {
            return s_instance;
        }

        public void SetEnabled(bool enabled)
        {
            ServicePointManager.ServerCertificateValidationCallback = enabled ? Validate : (RemoteCertificateValidationCallback)null;
        }

        private static bool Validate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            if (errors == SslPolicyErrors.None)
            {
                return true;
            }
            var request = sender as HttpWebRequest;
            var list = IgnoreListProvider != null ? IgnoreListProvider() : null;
            return request != null && list != null && list.Contains(request.RequestUri.Host);
        }
    }
}

namespace TorbeRo.Base.Options.Certificates
{
    /// <summary>The ignore list kept as an XML file with the options.</summary>
    public static class SslIgnoreListInOptions
    {
        public static SslIgnoreList Load(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return new SslIgnoreList();
            }
            using (var stream = File.OpenRead(fileName))
            {
                return (SslIgnoreList)new XmlSerializer(typeof(SslIgnoreList)).Deserialize(stream);
            }
        }
    }
}
