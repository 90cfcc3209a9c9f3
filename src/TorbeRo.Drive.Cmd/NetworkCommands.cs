/*
 * Console commands that change network-related configuration: the product's common mode, the
 * Active Directory gateway, and the proxy settings. RunGateway and RunProxy each build a
 * CommandParser from CommandOption objects and print the help text when there are no arguments or
 * a help switch is given. Otherwise they update AppContext state and save it. Gateway mode changes
 * go to the product config file, gateway switches go to AppContext.Options, and the gateway
 * account and proxy values go to the user config.
 */
using System;

using TorbeRo.Client.Options;
using TorbeRo.Drive.Cmd.Properties;
using TorbeRo.Drive.Options;

internal class NetworkCommands : CommandBase
{
	/// <summary>
	/// Hides the base GetSharedOption property with a method that returns the gateway command
	/// option.
	/// </summary>
	public static new CommandOption GetSharedOption()
	{
		return new CommandOption(Messages.Cmd_option_gateway, Messages.Cmd_option_gateway_desc);
	}

	/// <summary>
	/// Hides the base MatchesSharedOption property with a method that returns the proxy-settings
	/// command option.
	/// </summary>
	public static new CommandOption MatchesSharedOption()
	{
		return new CommandOption(Messages.Cmd_option_proxy_settings, Messages.Cmd_option_proxy_settings_desc);
	}

	/// <summary>
	/// Precedence is mode, then disable, then enable: only the first of these that is present takes
	/// effect, and the method returns after handling it.
	/// </summary>
	public static void RunGateway(string[] args)
	{
		CommandParser helpDoc = new CommandParser();
		helpDoc.AddHeader(Messages.Cmd_gateway_help);

		CommandOption disable = new CommandOption(Messages.Cmd_options_ad_disable, Messages.Cmd_options_ad_disable_desc, true);
		helpDoc.AddParam(disable);

		CommandOption enable = new CommandOption(Messages.Cmd_options_ad_enable, Messages.Cmd_options_ad_enable_desc, true);
		helpDoc.AddParam(enable);

		CommandOption endpoint = new CommandOption(Messages.Cmd_options_ad_endpoint, Messages.Cmd_options_ad_endpoint_desc);
		endpoint.PossibleValues.Add(Messages.Cmd_options_ad_endpoint_alias);
		helpDoc.AddParam(endpoint);

		CommandOption mode = new CommandOption(Messages.Cmd_option_mode, Messages.Cmd_option_mode_desc, Messages.Cmd_option_mode_values);
		helpDoc.AddParam(mode);

		CommandOption showHelp = new CommandOption(Messages.Cmd_option_Help, Messages.Cmd_gateway_help_desc);
		showHelp.PossibleValues.Add(Messages.Cmd_option_Help_2);
		showHelp.PossibleValues.Add(Messages.Cmd_option_Help_3);
		showHelp.PossibleValues.Add(Messages.Cmd_option_Help_4);
		showHelp.PossibleValues.Add(Messages.Cmd_option_Help_5);
		helpDoc.AddParam(showHelp);
		helpDoc.Parse(args);

		if (args.Length == 0 || showHelp.IsExists())
		{
			Console.Write(helpDoc.GetHelp());
			return;
		}

		if (mode.IsExists())
		{
			// The comparisons ignore case, and each recognised value sets the matching
			// ProductCommonMode before the change is reported and logged.
			if (string.Compare(mode.SingleValue, Messages.Cmd_mode_standard, true) == 0)
			{
				AppContext.CurrentProductConfig.CommonMode = ProductCommonMode.Standard;
				WriteMessage(Messages.Cmd_ModeChanged);
				AppLog.InfoFormat4(Messages.Cmd_ModeChangedLog, mode.SingleValue);
			}
			else if (string.Compare(mode.SingleValue, Messages.Cmd_mode_gateway, true) == 0)
			{
				AppContext.CurrentProductConfig.CommonMode = ProductCommonMode.Gateway;
				WriteMessage(Messages.Cmd_ModeChanged);
				AppLog.InfoFormat4(Messages.Cmd_ModeChangedLog, mode.SingleValue);
			}
			else if (string.Compare(mode.SingleValue, Messages.Cmd_mode_client, true) == 0)
			{
				AppContext.CurrentProductConfig.CommonMode = ProductCommonMode.Client;
				WriteMessage(Messages.Cmd_ModeChanged);
				AppLog.InfoFormat4(Messages.Cmd_ModeChangedLog, mode.SingleValue);
			}
			else
			{
				WriteFormattedMessage(Messages.Cmd_UnknownMode, mode.Value);
			}

			// The product config is saved even when the value was not recognised, in which case
			// the previous mode is written back unchanged.
			AppLog.Info3(Messages.Cmd_SavingProductConfig);
			ProductConfig.Save(AppContext.CurrentProductConfig, AppContext.ProductConfigPath);
			return;
		}

		// When both switches are given, disable wins, because it returns before enable is checked.
		if (disable.IsExists())
		{
			AppContext.Options.ActiveDirectoryGateway = false;
			AppContext.SaveOptions();
			return;
		}

		if (enable.IsExists())
		{
			AppContext.Options.ActiveDirectoryGateway = true;

			// The endpoint is optional: without it only a warning is logged and the stored
			// endpoint keeps its previous value.
			if (!endpoint.IsExists())
			{
				AppLog.Warn3(Messages.Cmd_NoAdEndpointWarning);
			}
			else
			{
				AppContext.Options.ActiveDirectoryGatewayEndpoint = endpoint.SingleValue;
			}

			// Options are applied before the gateway account is looked up or created below.
			AppContext.ApplyOptions();

			// The existing gateway account is reused if the user config has one; otherwise a new
			// S3Settings account with the resource name is added to the collection.
			Settings adAccount = AppContext.UserConfig.GetADAccount();
			if (adAccount == null)
			{
				adAccount = new S3Settings();
				adAccount.Name = Resources.strADGatewayAccountName;
				AppContext.UserConfig.SettingsCollection.Add(adAccount);
			}

			// The SG settings object is rebuilt from the endpoint value on every enable, and
			// Windows authentication is then switched on for it. The user config and the options
			// are saved afterwards.
			adAccount.SGSettings = adAccount.CreateSGSettingsObject(endpoint.SingleValue);
			adAccount.SGSettings.UseWindowsAuthentication = true;

			AppContext.SaveUserConfig();
			AppContext.SaveOptions();
		}
	}

	/// <summary>
	/// Updates the stored proxy settings in place; only the options present are changed, and each
	/// change is reported as it is made.
	/// </summary>
	public static void RunProxy(string[] args)
	{
		CommandParser helpDoc = new CommandParser();
		helpDoc.AddHeader(Messages.Cmd_proxy_help);

		CommandOption proxy = new CommandOption(Messages.Cmd_options_proxy, Messages.Cmd_options_proxy_desc, Messages.Cmd_options_proxy_default);
		helpDoc.AddParam(proxy);
		CommandOption address = new CommandOption(Messages.Cmd_options_proxy_add, Messages.Cmd_options_proxy_add_desc);
		helpDoc.AddParam(address);
		CommandOption port = new CommandOption(Messages.Cmd_options_proxy_port, Messages.Cmd_options_proxy_port_desc);
		helpDoc.AddParam(port);
		CommandOption auth = new CommandOption(Messages.Cmd_options_proxy_auth, Messages.Cmd_options_proxy_auth_desc, Messages.Cmd_options_proxy_auth_default);
		helpDoc.AddParam(auth);
		CommandOption domain = new CommandOption(Messages.Cmd_options_proxy_domain, Messages.Cmd_options_proxy_domain_desc);
		helpDoc.AddParam(domain);
		CommandOption user = new CommandOption(Messages.Cmd_options_proxy_user, Messages.Cmd_options_proxy_user_desc);
		helpDoc.AddParam(user);
		CommandOption password = new CommandOption(Messages.Cmd_options_proxy_password, Messages.Cmd_options_proxy_password_desc);
		helpDoc.AddParam(password);

		CommandOption showHelp = new CommandOption(Messages.Cmd_option_Help, Messages.Cmd_proxy_help_desc);
		showHelp.PossibleValues.Add(Messages.Cmd_option_Help_2);
		showHelp.PossibleValues.Add(Messages.Cmd_option_Help_3);
		showHelp.PossibleValues.Add(Messages.Cmd_option_Help_4);
		showHelp.PossibleValues.Add(Messages.Cmd_option_Help_5);
		helpDoc.AddParam(showHelp);
		helpDoc.Parse(args);

		if (args.Length == 0 || showHelp.IsExists())
		{
			Console.Write(helpDoc.GetHelp());
			return;
		}

		ProxySettings proxySettings = AppContext.UserConfig.ProxySettings;

		if (proxy.IsExists())
		{
			string[] possibileProxies = new[] {Messages.Proxy_DoNotUse, Messages.Proxy_UseDefault, Messages.Proxy_UseSpecified};
			// Only the three listed values are accepted, compared without regard to case. Choosing
			// not to use a proxy leaves UseDefault unchanged.
			if (proxy.ValidateFromPossible(possibileProxies, true))
			{
				if (string.Compare(proxy.SingleValue, Messages.Proxy_DoNotUse, StringComparison.OrdinalIgnoreCase) == 0)
				{
					proxySettings.UseProxy = false;
				}
				else if (string.Compare(proxy.SingleValue, Messages.Proxy_UseDefault, StringComparison.OrdinalIgnoreCase) == 0)
				{
					proxySettings.UseProxy = true;
					proxySettings.UseDefault = true;
				}
				else if (string.Compare(proxy.SingleValue, Messages.Proxy_UseSpecified, StringComparison.OrdinalIgnoreCase) == 0)
				{
					proxySettings.UseProxy = true;
					proxySettings.UseDefault = false;
				}

				WriteFormattedMessage(Messages.Cmd_ProxyUsedSetTo, proxy.SingleValue.ToLower());
			}
		}
		
		if (address.IsExists())
		{
			proxySettings.Address = address.SingleValue;
			WriteFormattedMessage(Messages.Cmd_ProxyAddressSetTo, address.SingleValue);
		}
		
		// The port is stored only when the option is present and AsInt(true) returns true;
		// otherwise the old port stays.
		if (port.IsExists() && port.AsInt(true))
		{
			proxySettings.Port = port.AsInt();
			WriteFormattedMessage(Messages.Cmd_ProxyPortSetTo, proxySettings.Port);
		}
		
		// The authentication flag follows the same pattern: it must pass AsBool(true), and then
		// the option's IsSet value is stored.
		if (auth.IsExists() && auth.AsBool(true))
		{
			proxySettings.UseAuthentication = auth.IsSet;
			WriteFormattedMessage(Messages.Cmd_ProxyUseAuthSetTo, proxySettings.UseAuthentication);
		}
		
		if (domain.IsExists())
		{
			proxySettings.Domain = domain.SingleValue;
			WriteFormattedMessage(Messages.Cmd_ProxyDomainSetTo, domain.SingleValue);
		}
		
		if (user.IsExists())
		{
			proxySettings.User = user.SingleValue;
			WriteFormattedMessage(Messages.Cmd_ProxyUserSetTo, user.SingleValue);
		}
		
		if (password.IsExists())
		{
			proxySettings.Password = password.SingleValue;
			// Unlike the other settings, the password value is not echoed; only a fixed
			// confirmation is written.
			WriteMessage(Messages.Cmd_ProxyPasswordSet);
		}

		// The user config is saved once at the end, even if no option changed anything.
		AppContext.SaveUserConfig();
	}

}
