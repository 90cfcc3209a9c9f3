// Stand-in for the maker's account settings (TorbeRo.Client.Options): the members the account editors read and write.
using System;
using System.Collections.Specialized;
using System.Xml.Serialization;
using TorbeRo.Base;

namespace TorbeRo.Client.Options
{
    public abstract partial class Settings
    {
        /// <summary>Encrypts with a password (the master password), not with the settings key.</summary>
        public static string Encrypt(string text, string password)
        {
            return MasterPasswordCipher.Encrypt(text, password);
        }
    }

    public partial class GoogleSettings
    {
        /// <summary>Folders other users shared with this account.</summary>
        public StringCollection SharedToMe { get; set; } = new StringCollection();

        /// <summary>The service account's key file, base64.</summary>
        [XmlIgnore]
        public string PrivateKey
        {
            get { return Decrypt(PrivateKeyEncrypted); }
            set { PrivateKeyEncrypted = Encrypt(value); }
        }
    }

    public partial class GDocsSettings
    {
        public GoogleAuthType AuthType { get; set; }
        public string AccessKey { get; set; }
        public string SecretKey { get; set; }
        public bool UseSSL { get; set; } = true;
        public bool ConvertGoogleDocs { get; set; }
    }
}
