using Microsoft.Win32;

/// <summary>
/// The Active Directory gateway's endpoint, as the installer writes it to the registry for the machine.
/// </summary>
internal static class ActiveDirectoryGatewayEndpointHelper
{
	private const string ValueName = "ActiveDirectoryGatewayEndpoint";

	/// <summary>
	/// The endpoint, or null when the key or the value is missing.
	/// </summary>
	public static string GetValue()
	{
		using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\" + AppContext.PublisherSettingsFolder + @"\" + AppContext.ProductSettingsFolder))
		{
			return key == null ? null : key.GetValue(ValueName) as string;
		}
	}
}
