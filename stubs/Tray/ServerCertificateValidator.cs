// Stand-in for the maker's server certificate check (TorbeRo.Base): accepts what the certificate ignore list names.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace TorbeRo.Base
{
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

        /// <summary>A missing ignore list accepts nothing.</summary>
        private static bool Validate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
        {
            if (errors == SslPolicyErrors.None)
            {
                return true;
            }
            var request = sender as HttpWebRequest;
            if (request == null || IgnoreListProvider == null)
            {
                return false;
            }
            try
            {
                return IgnoreListProvider().Contains(request.RequestUri.Host);
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
