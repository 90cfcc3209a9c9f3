/*
 * Console commands that add, edit and delete the cloud storage accounts held in
 * AppContext.UserConfig.SettingsCollection. Each Run method registers CommandOption objects on a
 * CommandParser, parses the arguments, and prints the help text when there are no arguments or a
 * help switch is given. Otherwise it validates the options and acts on them. Add and edit pass the
 * option values to the entry in CloudStorageHelper.StoragesResources for the account's CloudType,
 * and that entry fills the Settings object; the commands themselves set only the name. Changes are
 * saved with AppContext.SaveUserConfig, and failures reach the caller as exceptions that carry the
 * original message.
 */
using System;
using TorbeRo.Base;
using TorbeRo.Drive.Cmd.Properties;
using TorbeRo.Drive.UI.Utils;
using TorbeRo.Client.Options;

internal class AccountCommands: CommandBase
{
	/// <summary>
	/// Hides CommandBase's static GetSharedOption property with a method of the same name, so
	/// AccountCommands.GetSharedOption() returns the add-account command option instead of the
	/// shared version option.
	/// </summary>
	public static new CommandOption GetSharedOption()
	{
		return new CommandOption(Messages.Cmd_option_add_account, Resources.strAddNewAccountCommand);
	}

	/// <summary>
	/// Hides the base MatchesSharedOption property in the same way, returning the edit-account
	/// command option; inside this class, WriteMessage still reads the base property.
	/// </summary>
	public static new CommandOption MatchesSharedOption()
	{
		return new CommandOption(Messages.Cmd_option_edit_account, Resources.EditAccount_GetParameter_Edit_account_command);
	}

	public static CommandOption DeleteAccountOption()
	{
		return new CommandOption(Messages.Cmd_option_delete_account, Resources.DeleteAccount_GetParameter_Delete_account_command);
	}

	/// <summary>
	/// Creates one account: a name and a storage type are required, credentials are checked by
	/// storage type, the type-specific Settings object is built and filled, and it is then
	/// appended, saved and reported with its generated ID.
	/// </summary>
	public static void RunAddAccount(string[] args)
	{
		CommandParser helpDoc = new CommandParser();
		helpDoc.AddHeader(Resources.strAddAccountCommandHelp);

		CommandOption name = new CommandOption(Messages.Cmd_option_name, Resources.strDisplayNameDescription);
		helpDoc.AddParam(name);
		// This list only feeds the help text; the parse further down accepts any CloudType member
		// name, including ones not listed here.
		CommandOption storageType = new CommandOption(Messages.Cmd_option_storage_type, Resources.strStorageTypeParameterDescription, string.Join(Messages.Cmd_list_separator, CloudType.S3.ToString(), CloudType.Azure.ToString(), CloudType.GoogleBlob.ToString(), CloudType.RackspaceCDN.ToString(), CloudType.Swift.ToString(), CloudType.Wasabi.ToString(), CloudType.BackBlaze.ToString(), CloudType.BackBlazeS4.ToString(), CloudType.IDrive.ToString(), CloudType.IDriveE2.ToString(), CloudType.OneDrive.ToString(), CloudType.FileSystem.ToString(), CloudType.Sftp.ToString(), CloudType.OneDriveForBusiness.ToString(), CloudType.GoogleDrive.ToString(), CloudType.SharepointOnline.ToString(), CloudType.Dropbox.ToString(), CloudType.HubiC.ToString(), CloudType.AmazonCloudDrive.ToString(), CloudType.Egnyte.ToString(), CloudType.Ninefold.ToString()));
		helpDoc.AddParam(storageType);
		CommandOption accessKey = new CommandOption(Messages.Cmd_option_access_key, Resources.strAccessKeyParameterDescription);
		helpDoc.AddParam(accessKey);
		CommandOption secretKey = new CommandOption(Messages.Cmd_option_secret_key, Resources.strSecretKeyParameterDescription);
		helpDoc.AddParam(secretKey);
		CommandOption servicePoint = new CommandOption(Messages.Cmd_option_service_point, Resources.strServicePointParameterDescription);
		helpDoc.AddParam(servicePoint);
		CommandOption windowsIntegratedAuth = new CommandOption(Messages.Cmd_option_windows_integrate_auth, Messages.Cmd_option_windows_integrate_auth_desc);
		helpDoc.AddParam(windowsIntegratedAuth);
		CommandOption useAbsolutePath = new CommandOption(Messages.Cmd_option_use_absolute_path, Messages.Cmd_option_use_absolute_path_desc);
		helpDoc.AddParam(useAbsolutePath);
		CommandOption accountType = new CommandOption(Messages.Cmd_option_account_type, Messages.Cmd_option_account_type_desc, string.Format(Messages.Cmd_account_type_desc, AccountType.Public, AccountType.Private));
		helpDoc.AddParam(accountType);
		CommandOption useSSL = new CommandOption(Messages.Cmd_option_use_ssl, Resources.strSslParameterDescription);
		helpDoc.AddParam(useSSL);
		CommandOption showHelp = new CommandOption(Messages.Cmd_option_Help, Resources.strAddAccountShowHelpParameterDescription);
		showHelp.PossibleValues.Add(Messages.Cmd_option_Help_2);
		showHelp.PossibleValues.Add(Messages.Cmd_option_Help_3);
		showHelp.PossibleValues.Add(Messages.Cmd_option_Help_4);
		showHelp.PossibleValues.Add(Messages.Cmd_option_Help_5);
		helpDoc.AddParam(showHelp);
		helpDoc.SaveTxtInHelp = false;
		helpDoc.Parse(args);

		// Runs after Parse so that showHelp.IsExists reflects the arguments; asking for help skips
		// every check below.
		if (args.Length == 0 || showHelp.IsExists())
		{
			Console.Write(helpDoc.GetHelp());
			return;
		}

		if (!name.IsExists())
		{
			throw new Exception(Resources.strAccountNameIsNotSpecifed);
		}

		if (!storageType.IsExists())
		{
			throw new Exception(Resources.Storage_type_is_not_specified);
		}

		CloudType cloudType;
		// Parsing ignores case, so "s3" and "S3" both give CloudType.S3.
		if (!Enum.TryParse(storageType.SingleValue, true, out cloudType))
		{
			throw new Exception(string.Format(Messages.Cmd_unknownStorageType, storageType.SingleValue));
		}

		// "None" parses successfully as a member name, so it has to be rejected separately.
		if (cloudType == CloudType.None)
		{
			throw new Exception(string.Format(Messages.Cmd_unknownStorageType, storageType.SingleValue));
		}

		// S3 with Windows integrated authentication must not be given access or secret keys. Every
		// other combination, including S3 without that switch, goes to the else branch, which
		// requires both keys.
		if(cloudType == CloudType.S3 && windowsIntegratedAuth.IsExists())
		{
			if(accessKey.IsExists() || secretKey.IsExists())
			{
				throw new Exception(Messages.Cmd_WindowsAuthWithAccessKeys);
			}
		}
		else 
		{
			if (!accessKey.IsExists())
			{

				string accessKeyError = Resources.Access_key_is_not_specified;

				// Only the wording changes by type: with Azure and no access key the error names
				// the account, with OneDrive it names the query ID, and any other type gets the
				// generic access-key message.
				switch (cloudType)
				{
					case CloudType.Azure:
						accessKeyError = Resources.Account_is_not_specified;
						break;
					case CloudType.OneDrive:
						accessKeyError = Resources.Query_ID_is_not_specifed;
						break;
				}

				if (!string.IsNullOrEmpty(accessKeyError))
				{
					throw new Exception(accessKeyError);
				}

			}

			if (!secretKey.IsExists())
			{ 
				// Azure reports a missing shared key; every other type reports a missing secret
				// key.
				string secretKeyError = Resources.Secret_key_is_not_specified;

				switch (cloudType)
				{
					case CloudType.Azure:
						secretKeyError = Resources.Shared_key_is_not_specifed;
						break;
				}

				if (!string.IsNullOrEmpty(secretKeyError))
				{
					throw new Exception(secretKeyError);
				}
			}

			// This line is reached only when the type is not S3, because S3 with the switch took
			// the first branch; so the Windows authentication switch is refused for every other
			// storage type.
			if (windowsIntegratedAuth.IsExists())
			{
				throw new Exception(Messages.Cmd_InvalidWindowsAuth);
			}

		}

		// File system accounts require the absolute-path option, and SFTP accounts require the
		// account type; these checks run after the credential checks.
		if (cloudType == CloudType.FileSystem && !useAbsolutePath.IsExists())
		{
			throw new Exception(Messages.Cmd_NoAbsolutePath);
		}

		if (cloudType == CloudType.Sftp && !accountType.IsExists())
		{
			throw new Exception(Messages.Cmd_NoAccountType);
		}

		try
		{
			// The storage entry for the chosen type supplies the concrete settings class, which is
			// created through its parameterless constructor and cast to Settings.
			Type storageSettingsType = CloudStorageHelper.StoragesResources[cloudType].SettingsType;
			Settings settings = (Settings) Activator.CreateInstance(storageSettingsType);

			// Optional options that are absent are passed as null so the type-specific setter can
			// tell them apart from given values. SSL is passed as the option's IsSet flag, and
			// Windows authentication is either true or null.
			CloudStorageHelper.StoragesResources[cloudType].SetCmdAccountSettings(
				settings,
				accessKey.SingleValue,
				secretKey.SingleValue,
				servicePoint.IsExists() ? servicePoint.SingleValue : null,
				useAbsolutePath.IsExists() ? useAbsolutePath.SingleValue : null,
				accountType.IsExists() ? accountType.SingleValue : null,
				useSSL.IsExists() ? useSSL.IsSet : (bool?)null,
				windowsIntegratedAuth.IsExists() ? windowsIntegratedAuth.IsExists() : (bool?)null);

			// The name is assigned after the type-specific setter runs. Names are not checked
			// against existing accounts here, while edit and delete act on the first account whose
			// name matches.
			settings.Name = name.SingleValue;
			AppContext.UserConfig.SettingsCollection.Add(settings);
			AppContext.SaveUserConfig();
			WriteMessage(Resources.Account_is_successfully_created);
			WriteFormattedMessage(Messages.Cmd_GeneratedAccountID, settings.ID);
		}
		catch (Exception e)
		{
			// Any failure in this block, such as a missing storage entry or an error from the
			// setter, is rethrown as a plain Exception that keeps only the message.
			throw new Exception(e.Message);
		}

	}

	/// <summary>
	/// Changes an existing account found by exact name. The new name and any credential or
	/// connection options given are applied, and then the configuration is saved.
	/// </summary>
	public static void RunEditAccount(string[] args)
	{
		CommandParser helpDoc = new CommandParser();
		helpDoc.AddHeader(Resources.strEditAccountCommandHelp);

		CommandOption name = new CommandOption(Messages.Cmd_option_name, Resources.EditAccount_Run_accountName_Account_name_to_edit);
		helpDoc.AddParam(name);
		CommandOption newName = new CommandOption(Messages.Cmd_option_new_name, Resources.EditAccount_Run_newAccountName_Rename_account);
		helpDoc.AddParam(newName);
		CommandOption accessKey = new CommandOption(Messages.Cmd_option_access_key, Resources.strAccessKeyParameterDescription);
		helpDoc.AddParam(accessKey);
		CommandOption secretKey = new CommandOption(Messages.Cmd_option_secret_key, Resources.strSecretKeyParameterDescription);
		helpDoc.AddParam(secretKey);
		CommandOption servicePoint = new CommandOption(Messages.Cmd_option_service_point, Resources.strServicePointParameterDescription);
		helpDoc.AddParam(servicePoint);
		CommandOption windowsIntegratedAuth = new CommandOption(Messages.Cmd_option_windows_integrate_auth, Messages.Cmd_option_windows_integrate_auth_desc);
		helpDoc.AddParam(windowsIntegratedAuth);
		CommandOption useAbsolutePath = new CommandOption(Messages.Cmd_option_use_absolute_path, Messages.Cmd_option_use_absolute_path_desc);
		helpDoc.AddParam(useAbsolutePath);
		CommandOption accountType = new CommandOption(Messages.Cmd_option_account_type, Messages.Cmd_option_account_type_desc, string.Format(Messages.Cmd_account_type_desc, AccountType.Public, AccountType.Private));
		helpDoc.AddParam(accountType);
		CommandOption useSSL = new CommandOption(Messages.Cmd_option_use_ssl, Resources.strSslParameterDescription);
		helpDoc.AddParam(useSSL);
		CommandOption showHelp = new CommandOption(Messages.Cmd_option_Help, Resources.strAddAccountShowHelpParameterDescription);
		showHelp.PossibleValues.Add(Messages.Cmd_option_Help_2);
		showHelp.PossibleValues.Add(Messages.Cmd_option_Help_3);
		showHelp.PossibleValues.Add(Messages.Cmd_option_Help_4);
		showHelp.PossibleValues.Add(Messages.Cmd_option_Help_5);
		helpDoc.AddParam(showHelp);
		helpDoc.SaveTxtInHelp = false;
		helpDoc.Parse(args);

		if (args.Length == 0 || showHelp.IsExists())
		{
			Console.Write(helpDoc.GetHelp());
			return;
		}

		if (!name.IsExists())
		{
			throw new Exception(Resources.strAccountNameIsNotSpecifed);
		}

		try
		{
			Settings settings = null;
			// Name matching is ordinal and case-sensitive, and the first matching account wins.
			foreach (Settings potentialSettings in AppContext.UserConfig.SettingsCollection)
			{
				if (potentialSettings.Name.Equals(name.SingleValue))
				{
					settings = potentialSettings;
					break;
				}
			}

			if (settings == null)
			{
				throw new Exception(string.Format(Resources.AccountWithNameNotFound, name.SingleValue));
			}

			// The S3 Windows authentication and key conflict rule from add is repeated here. The
			// other add-time checks (required keys, absolute path, account type) are not applied
			// on edit.
			if(settings.CloudType == CloudType.S3 && windowsIntegratedAuth.IsExists())
			{
				if(accessKey.IsExists() || secretKey.IsExists())
				{
					throw new Exception(Messages.Cmd_WindowsAuthWithAccessKeys);
				}
			}

			if (newName.IsExists())
			{
				settings.Name = newName.SingleValue; 
			}

			// Unlike add, the access and secret keys are also passed as null when absent, so the
			// storage-specific setter receives only the options the user gave.
			CloudStorageHelper.StoragesResources[settings.CloudType].SetCmdAccountSettings(
				settings,
				accessKey.IsExists() ? accessKey.SingleValue : null,
				secretKey.IsExists() ? secretKey.SingleValue : null,
				servicePoint.IsExists() ? servicePoint.SingleValue : null,
				useAbsolutePath.IsExists() ? useAbsolutePath.SingleValue : null,
				accountType.IsExists() ? accountType.SingleValue : null,
				useSSL.IsExists() ? useSSL.IsSet : (bool?)null,
				windowsIntegratedAuth.IsExists() ? windowsIntegratedAuth.IsExists() : (bool?)null);

			AppContext.SaveUserConfig();
			WriteMessage(Resources.Account_is_successfully_modified);
		}
		catch (Exception e)
		{
			throw new Exception(e.Message);
		}
	}

	/// <summary>
	/// Treats every argument as an account name to delete, removing them one at a time in argument
	/// order.
	/// </summary>
	public static void RunDeleteAccount(string[] args)
	{
		CommandParser helpDoc = new CommandParser();
		helpDoc.AddHeader(Resources.strDeleteAccountCommandHelp);

		CommandOption showHelp = new CommandOption(Messages.Cmd_option_Help, Resources.strAddAccountShowHelpParameterDescription);
		showHelp.PossibleValues.Add(Messages.Cmd_option_Help_2);
		showHelp.PossibleValues.Add(Messages.Cmd_option_Help_3);
		showHelp.PossibleValues.Add(Messages.Cmd_option_Help_4);
		showHelp.PossibleValues.Add(Messages.Cmd_option_Help_5);
		showHelp.IsParamsArray = true;
		helpDoc.AddParam(showHelp);
		helpDoc.SaveTxtInHelp = false;
		helpDoc.Parse(args);

		if (args.Length == 0 || showHelp.IsExists())
		{
			Console.Write(helpDoc.GetHelp());
			return;
		}

		foreach (string settingsToDeleteName in args)
		{
			// Arguments equal to the all or none option text are skipped rather than treated as
			// account names.
			if (settingsToDeleteName.Equals(Messages.Cmd_option_all) || settingsToDeleteName.Equals(Messages.Cmd_option_none))
			{
				continue;
			}

			try
			{
				Settings settings = null;
				foreach (Settings potentialSettings in AppContext.UserConfig.SettingsCollection)
				{
					if (potentialSettings.Name.Equals(settingsToDeleteName))
					{
						settings = potentialSettings;
						break;
					}
				}

				// An unknown name stops the loop with an exception. Deletions of earlier names
				// have already been saved, because the save runs at the end of each pass.
				if (settings == null)
				{
					throw new Exception(string.Format(Resources.AccountWithNameNotFound, settingsToDeleteName));
				}
				AppContext.UserConfig.SettingsCollection.Remove(settings);
				WriteFormattedMessage(Resources.DeleteAccount_Run_Account_is_deleted, settingsToDeleteName);
			}
			catch (Exception e)
			{
				throw new Exception(e.Message);
			}
			AppContext.SaveUserConfig();
		}
	}
}
