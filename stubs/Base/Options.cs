// Stand-in for the maker's shared option types (TorbeRo.Base.Options, TorbeRo.Base.Encryption): plain serializable data.
using System;

namespace TorbeRo.Base.Options
{
    [Serializable]
    public partial class Bandwidth
    {
        public bool BandwidthLimitEnabled { get; set; }

        /// <summary>Upload limit in KB/s.</summary>
        public int BandwidthLimit { get; set; }
    }
}

namespace TorbeRo.Base.Encryption
{
    public enum EncryptionAlgorithm { AES128, AES192, AES256 }

    [Serializable]
    public partial class EncryptionSettings
    {
        public bool UseEncryption { get; set; }
        public string Password { get; set; }
        public EncryptionAlgorithm Algorithm { get; set; } = EncryptionAlgorithm.AES256;

        public static bool IsEncryptionUsed(EncryptionSettings settings)
        {
            return settings != null && settings.UseEncryption && !string.IsNullOrEmpty(settings.Password);
        }
    }
}
