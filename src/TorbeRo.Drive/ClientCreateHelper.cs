using TorbeRo.Client.Options;

/// <summary>Makes the connection to an account: its provider comes from ProviderFactory.</summary>
public static class ClientCreateHelper
{
    public static CloudConnection Create(Settings settings)
    {
        return new CloudConnection(settings, ProviderFactory.CreateProvider(settings, null));
    }
}
