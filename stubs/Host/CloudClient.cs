// Stands in for the storage client engine's settings (TorbeRo.Client).
namespace TorbeRo.Client
{
    public class AdvancedOptions
    {
        public bool UseParallelUpload { get; set; }

        public bool UseFederatedUserCredentialsForSG { get; set; }

        public int ThreadCount { get; set; }

        public bool UseEncryption { get; set; }

        public string DecryptionPassword { get; set; }
    }

    public class GeneralOptions
    {
        public int TimeBetweenRetryAttempts { get; set; }

        public int RetryAttempts { get; set; }
    }

    /// <summary>Settings every storage client of the process uses.</summary>
    public class ClientSettings
    {
        public AdvancedOptions AdvancedOptions { get; private set; } = new AdvancedOptions();

        public GeneralOptions GeneralOptions { get; private set; } = new GeneralOptions();
    }

    public partial class CloudClient
    {
        public ClientSettings Settings { get; private set; } = new ClientSettings();

        public ClientSettings CacheContainer
        {
            get { return Settings; }
        }
    }
}
