using TorbeRo.Client;
using TorbeRo.Client.Options;
using TorbeRo.OpenStackClient.OpenStack;

public partial class StorageHelpers
{
    /// <summary>The client of an account: OpenStack settings give an OpenStackClient.</summary>
    public static IStorageClient CreateClient(Settings settings)
    {
        OpenStackSettings openStack = settings as OpenStackSettings;
        if (openStack != null)
        {
            return new OpenStackClient(openStack);
        }
        return new ListingClient(settings);
    }
}
