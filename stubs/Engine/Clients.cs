// Stands in for the maker's provider clients (S3, Azure, Google, OpenStack): every family keeps its objects
// in the account's local folder (CloudConnection.GetRootFolder), so a provider only carries its options.
using System;
using System.IO;
using System.Linq;
using TorbeRo.Base.Exceptions;
using TorbeRo.Client.Options;

namespace TorbeRo.Client
{
    /// <summary>A storage provider family and what it supports.</summary>
    public class StorageProvider : CloudFeatures
    {
        public StorageProvider()
            : base('/', true)
        {
        }
    }

    /// <summary>Client-side encryption options passed to a provider.</summary>
    public class EncryptionOptions
    {
        public EncryptionOptions(bool enabled)
        {
            this.Enabled = enabled;
        }

        public bool Enabled { get; private set; }

        public bool B()
        {
            return this.Enabled;
        }
    }

    /// <summary>Key options passed to a provider.</summary>
    public class KeyOptions
    {
        private readonly string key;

        public KeyOptions(string key)
        {
            this.key = key;
        }

        public string A()
        {
            return this.key;
        }
    }

    public interface IStorageClient
    {
        Settings A();
    }

    /// <summary>A client command that checks the account can be reached.</summary>
    public interface IOperation
    {
        void gI(ICancelable cancel);
    }

    /// <summary>A client that lists the containers of an account: the folders under its local folder.</summary>
    public class ListingClient : IStorageClient, IOperation
    {
        private readonly Settings settings;

        public ListingClient(Settings settings)
        {
            this.settings = settings;
        }

        public Settings A()
        {
            return this.settings;
        }

        public string[] E()
        {
            string root = CloudConnection.GetRootFolder(this.settings);
            if (!Directory.Exists(root))
            {
                throw new DirectoryNotFoundException(root);
            }
            return Directory.GetDirectories(root).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        public void gI(ICancelable cancel)
        {
            if (cancel != null && cancel.IsCancelled)
            {
                throw new OperationCanceledException();
            }
            this.E();
        }
    }

    /// <summary>Keeps the sign-in values of the current session.</summary>
    public static class SessionManager
    {
        public static string UserName { get; private set; }

        public static string Password { get; private set; }

        public static bool Remember { get; private set; }

        public static bool UseWindowsAuthentication { get; private set; }

        public static void A(string userName, string password, bool remember, bool useWindowsAuthentication)
        {
            UserName = userName;
            Password = password;
            Remember = remember;
            UseWindowsAuthentication = useWindowsAuthentication;
        }
    }

    public class AuthResult
    {
        public string RefreshToken { get; set; }
    }

    public interface IGoogleAuthClient
    {
        void EH(string refreshToken, ICancelable cancel);

        AuthResult Ei(string clientId, string clientSecret, string code, ICancelable cancel);
    }

    /// <summary>
    /// The authorization server can't be had: revoking only forgets the token here, and a token request is refused.
    /// </summary>
    public class GoogleAuthClient : IGoogleAuthClient
    {
        public void EH(string refreshToken, ICancelable cancel)
        {
        }

        public AuthResult Ei(string clientId, string clientSecret, string code, ICancelable cancel)
        {
            throw new Status403Exception("The authorization server refused the request.");
        }
    }

    public class TokenInfo
    {
        public string RefreshToken { get; set; }

        public string EMail { get; set; }
    }

    public class TokenEventArgs : EventArgs
    {
        private readonly TokenInfo token;

        public TokenEventArgs(TokenInfo token)
        {
            this.token = token;
        }

        public TokenInfo A()
        {
            return this.token;
        }
    }
}

namespace TorbeRo.Client.Options
{
    public interface IGoogleSettings
    {
        string RefreshToken { get; set; }

        string ServiceAccountEMail { get; set; }

        event EventHandler InteractiveAuthenticationProceeded;
    }

    public partial class GoogleSettings : IGoogleSettings
    {
        [field: NonSerialized]
        public event EventHandler InteractiveAuthenticationProceeded;
    }

    public partial class AzureSettings
    {
        public string ServicePoint { get; set; }
    }
}

namespace TorbeRo.S3Client
{
    public enum ServerSideEncryption
    {
        None,
        Aes256,
    }

    public class ServerSideEncryptionOptions
    {
        public ServerSideEncryption Encryption { get; private set; }

        public void A(ServerSideEncryption value)
        {
            this.Encryption = value;
        }
    }

    public class S3ClientBase : TorbeRo.Client.StorageProvider
    {
        public ServerSideEncryptionOptions ServerSideEncryption { get; private set; }

        public void A(ServerSideEncryptionOptions options)
        {
            this.ServerSideEncryption = options;
        }
    }
}

namespace TorbeRo.S3Client.S3
{
    public class S3Provider : S3ClientBase
    {
        public string Key { get; private set; }

        public void A(string key)
        {
            this.Key = key;
        }
    }
}

namespace TorbeRo.AzureClient.Azure
{
    public class AzureProvider : TorbeRo.Client.StorageProvider
    {
    }
}

namespace TorbeRo.AzureClient.Options { internal static class NamespaceMarker { } }
namespace TorbeRo.GoogleClient.Generic { internal static class NamespaceMarker { } }

namespace TorbeRo.GoogleClient.Google
{
    public class GoogleStorageProvider : TorbeRo.Client.StorageProvider
    {
        public string Key { get; private set; }

        public void A(string key)
        {
            this.Key = key;
        }
    }
}

namespace TorbeRo.OpenStackClient.OpenStack
{
    /// <summary>An OpenStack client: its containers are the folders under the account's local folder.</summary>
    public class OpenStackClient : TorbeRo.Client.ListingClient
    {
        public OpenStackClient(OpenStackSettings settings)
            : base(settings)
        {
        }

        /// <summary>The containers of a region.</summary>
        public string[] A(string region, ICancelable cancel)
        {
            this.gI(cancel);
            return this.E();
        }
    }
}
