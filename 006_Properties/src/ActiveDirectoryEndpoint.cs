using Microsoft.Win32;

/// <summary>
/// The Active Directory gateway's endpoint, as the installer writes it to the registry.
/// </summary>
internal static class ActiveDirectoryEndpoint
{
    private const string EndpointValueName = "ActiveDirectoryGatewayEndpoint";

    /// <summary>
    /// Null when the key or the value is missing.
    /// </summary>
    public static string LoadEndpointInformation()
    {
        string keyName = "SOFTWARE\\" + AppContext.PublisherSettingsFolder + "\\" + AppContext.ProductSettingsFolder;
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName))
        {
            return key == null ? null : key.GetValue(EndpointValueName) as string;
        }
    }
}
