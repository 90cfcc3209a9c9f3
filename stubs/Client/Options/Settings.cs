// Stand-in for the maker's storage account settings (TorbeRo.Client.Options): plain serializable data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using TorbeRo.Base;

namespace TorbeRo.Client.Options
{
    public enum AccountType { Public, Private, US, UK }

    public enum AzureAccountType { BlobStorage, Default = BlobStorage, GovernmentAccount, AzureUSGov = GovernmentAccount, ChinaAccount, AzureInChina = ChinaAccount, AzureInGermany, DevStoreAccount, DevelopmentStorage = DevStoreAccount }

    public enum AmazonAuthTypes { AccessKeys, UseAwsIamRole }

    public enum GoogleAuthType { AccessKeys, OAuth20, OAuth = OAuth20, ServiceAccount }

    public enum GoogleOAuth20AppType { InstalledApplication, WebApplication }

    public enum GDocAccountType { Standard, Free, Business }

    public enum StorageClassType { Standard, RRS, SIA }

    public enum OracleCloudRegion { None, US2, EM2, US6 }

    /// <summary>Server gateway (AD) part of an account.</summary>
    [Serializable]
    public partial class SGSettings
    {
        public string ServiceUrl { get; set; }
        public string BucketName { get; set; }
        public string OwnerID { get; set; }
        public string AccountID { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public bool UseWindowsAuthentication { get; set; }
    }

    [Serializable]
    public partial class ContainerSettings
    {
        public string Name { get; set; }
    }

    [Serializable]
    public partial class S3ContainerSettings : ContainerSettings
    {
        public StorageClassType StorageClass { get; set; }
        public bool UseS3Accelerate { get; set; }
    }

    /// <summary>One storage account.</summary>
    [Serializable]
    public abstract partial class Settings
    {
        private static readonly byte[] Key = new Rfc2898DeriveBytes("TorbeRo.Client.Options.Settings", Encoding.ASCII.GetBytes("settings-salt"), 1000).GetBytes(32);

        protected Settings()
        {
            ID = Guid.NewGuid().ToString();
            ContainerSettings = new List<ContainerSettings>();
        }

        public string ID { get; set; }
        public string Name { get; set; }
        public SGSettings SGSettings { get; set; }
        public List<ContainerSettings> ContainerSettings { get; set; }

        [XmlIgnore]
        public abstract CloudType CloudType { get; }

        [XmlIgnore]
        public virtual char DefaultPathDelimiter
        {
            get { return '/'; }
        }

        public SGSettings CreateSGSettingsObject(string endPoint)
        {
            return new SGSettings { ServiceUrl = endPoint };
        }

        public SGSettings CreateSGSettingsObject(string source, string login, string pass, string endPoint)
        {
            return new SGSettings { AccountID = source, Login = login, Password = pass, ServiceUrl = endPoint };
        }

        public void AddContainerSettings(ContainerSettings settings)
        {
            ContainerSettings.Add(settings);
        }

        public ContainerSettings GetContainerSettings(string name)
        {
            return ContainerSettings.FindLast(c => c.Name == name);
        }

        public virtual Settings Clone()
        {
            var serializer = new XmlSerializer(typeof(Settings), new[] { GetType() });
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, this);
                stream.Position = 0;
                return (Settings)serializer.Deserialize(stream);
            }
        }

        public override string ToString()
        {
            return Name;
        }

        public static string Encrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                aes.GenerateIV();
                using (var encryptor = aes.CreateEncryptor())
                {
                    var plain = Encoding.UTF8.GetBytes(text);
                    var cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    var result = new byte[aes.IV.Length + cipher.Length];
                    aes.IV.CopyTo(result, 0);
                    cipher.CopyTo(result, aes.IV.Length);
                    return Convert.ToBase64String(result);
                }
            }
        }

        public static string Decrypt(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            var data = Convert.FromBase64String(text);
            using (var aes = Aes.Create())
            {
                aes.Key = Key;
                var iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (var decryptor = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length));
                }
            }
        }
    }

    /// <summary>The accounts of one settings file.</summary>
    [Serializable]
    public partial class SettingsCollection : List<Settings>
    {
    }

    [Serializable]
    public partial class PhysicalFileSettings : Settings
    {
        public string Path { get; set; }
        public override CloudType CloudType { get { return CloudType.FileSystem; } }
        public override char DefaultPathDelimiter { get { return '\\'; } }
    }

    [Serializable]
    public abstract partial class S3SettingsBase : Settings
    {
        public string AWSKey { get; set; }
        public string AWSSecret { get; set; }
        public string ServicePoint { get; set; }
        public bool UseSSL { get; set; }
    }

    [Serializable]
    public partial class S3Settings : S3SettingsBase
    {
        public S3Settings() { UseSSL = true; }
        public AmazonAuthTypes AmazonAuthType { get; set; }
        public override CloudType CloudType { get { return CloudType.Amazon; } }
    }

    [Serializable]
    public partial class S3ChineseSettings : S3Settings
    {
        public override CloudType CloudType { get { return CloudType.AmazonChina; } }
    }

    [Serializable]
    public partial class AzureSettings : Settings
    {
        public AzureSettings() { UseSSL = true; }
        public string Account { get; set; }
        public string SharedKey { get; set; }
        public bool UseSSL { get; set; }
        public AzureAccountType AccountType { get; set; }
        public override CloudType CloudType { get { return CloudType.Azure; } }
    }

    [Serializable]
    public partial class AzureSGSettings : SGSettings
    {
    }

    [Serializable]
    public partial class GoogleSettings : Settings
    {
        public GoogleSettings() { UseSSL = true; }
        public string AccessKey { get; set; }
        public string SecretKey { get; set; }
        public bool UseSSL { get; set; }
        public GoogleAuthType AuthType { get; set; }
        public GoogleOAuth20AppType OAuth20AppType { get; set; }
        public string PrivateKeyEncrypted { get; set; }
        public string ProjectID { get; set; }
        public string RefreshToken { get; set; }
        public string ServiceAccountEMail { get; set; }
        public override CloudType CloudType { get { return CloudType.Google; } }
    }

    [Serializable]
    public partial class VMwareVCloudAirGoogleSettings : GoogleSettings
    {
        public override CloudType CloudType { get { return CloudType.VMwareVCloudAirGoogle; } }
    }

    [Serializable]
    public partial class GDocsSettings : Settings
    {
        public GDocAccountType AccountType { get; set; }
        public override CloudType CloudType { get { return CloudType.GoogleDrive; } }
    }

    [Serializable]
    public partial class FtpSettings : Settings
    {
        public string FtpServer { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public bool UseSSL { get; set; }
        public bool UsePassive { get; set; }
        public bool KeepAlive { get; set; }
        public override CloudType CloudType { get { return CloudType.Ftp; } }
    }

    [Serializable]
    public partial class SFTPSettings : Settings
    {
        public SFTPSettings() { Port = 22; }
        public string SFTPServer { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public int Port { get; set; }
        public bool KeepAlive { get; set; }
        public bool UsePublicKeyAuthentication { get; set; }
        public string PrivateKeyFilePath { get; set; }
        public override CloudType CloudType { get { return CloudType.SFTP; } }
    }

    [Serializable]
    public partial class NirvanixSettings : Settings
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public override CloudType CloudType { get { return CloudType.None; } }
    }

    [Serializable]
    public partial class OpenStackSettings : Settings
    {
        public enum AuthTypes { Keystone_v1, Keystone_v2_0, Keystone_v3 }

        public enum TenantTypes { TenantName, TenantId }

        public enum KeyTypes { Name, Id }

        public string AuthEndpoint { get; set; }
        public string UserName { get; set; }
        public string ApiKey { get; set; }
        public AuthTypes AuthType { get; set; }
        public TenantTypes TenantType { get; set; }
        public string Tenant { get; set; }
        public bool UseScope { get; set; }
        public KeyTypes ProjectType { get; set; }
        public string Project { get; set; }
        public KeyTypes DomainType { get; set; }
        public string Domain { get; set; }
        public bool UseInternalUrls { get; set; }
        public string RegionSeparatorString { get; set; }
        public override CloudType CloudType { get { return CloudType.OpenStack; } }
    }

    [Serializable]
    public partial class RackSpaceSettings : OpenStackSettings
    {
        public AccountType AccountType { get; set; }
        public override CloudType CloudType { get { return CloudType.Rackspace; } }
    }

    [Serializable]
    public partial class OracleCloudSettings : OpenStackSettings
    {
        public OracleCloudRegion OracleCloudRegion { get; set; }
        public override CloudType CloudType { get { return CloudType.ORACLE; } }
    }
}
