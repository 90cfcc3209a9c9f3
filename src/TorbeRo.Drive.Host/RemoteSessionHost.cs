/*
 * Loads drive settings for one or more accounts, mounts their mapped drives, then stays running
 * until stopped. CreateHost builds an Active instance that reads the common data folder plus each
 * logged-in user's folder listed in the registry. CreateClient builds an Inactive instance that
 * reads only the current user's folder and forces per-user mode. Initialize must run before Start
 * or Refresh, which throw while accountsToMount is null. Start launches the remote server, takes
 * global memory, queue, encryption, logging and certificate-ignore settings from the first account
 * that supplies each, mounts startup drives, and then blocks on mrStop until Stop sets it.
 */
using System;
using System.IO;
using System.Threading;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.Host;
using System.Collections.Generic;
using Microsoft.Win32;
using TorbeRo.Base;
using TorbeRo.Client;
using TorbeRo.Base.Encryption;
using TorbeRo.Base.Options;
using TorbeRo.Base.Options.Certificates;
using TorbeRo.Drive.Utils;
using TorbeRo.Drive.WebService.MBS;

internal class RemoteSessionHost
{
	/// <summary>
	/// 0 while running, set to 1 by Stop; IsShutdown reads it.
	/// </summary>
	private volatile int closeServer;
	private ManualResetEvent mrStop = new ManualResetEvent(false);
	private readonly StateFlag workingMode;
	private List<SettingsLoader> accountsToMount;
	private MappedDriveManager driveManager;
	private RemoteServer remoteServer;
	/// <summary>
	/// LogSettings accepted by UpdateLogger and handed to every Mount call; it stays null while no
	/// account has supplied logging settings.
	/// </summary>
	private LogSettings settingMode;
	private bool updatedLogSettings;

	/// <summary>
	/// Only the first non-null LogSettings takes effect, and once updatedLogSettings is true every
	/// later call returns at once. A null argument leaves the flag false, so a later account can
	/// still set the level.
	/// </summary>
	private void UpdateLogger(LogSettings ls, string message)
	{
		if (this.updatedLogSettings) 
			return;

		this.settingMode = ls;

		if (this.settingMode is null)
			return;

		this.updatedLogSettings = true;
		
		TordaFenLogger.LoggingLevel = ls.Level;
		AppLog.WriteInfo(Messages.HostWaitForDriveSettingsMessage, message);
	}

	public StateFlag Mode => this.workingMode;

	private RemoteServer Server
	{
		get => this.remoteServer;
		set => this.remoteServer = value;
	}

	/// <summary>
	/// Only stores the mode. Without Initialize, accountsToMount stays null and Start and Refresh
	/// throw, so the factory methods call Initialize right after construction.
	/// </summary>
	public RemoteSessionHost(StateFlag workingMode)
	{
		this.workingMode = workingMode;
	}

	public static RemoteSessionHost CreateClient()
	{
		var res = new RemoteSessionHost(StateFlag.Inactive);
		res.Initialize();
		return res;
	}

	public static RemoteSessionHost CreateHost()
	{
		var res = new RemoteSessionHost(StateFlag.Active);
		res.Initialize();
		return res;
	}

	private void Initialize()
	{
		this.accountsToMount = new List<SettingsLoader>();
		List<string> configPaths = new List<string>();

		string serviceName;
		if (this.workingMode == StateFlag.Active)
		{
			// Relative folder appended under each user folder found in the registry below.
			serviceName = GetProductFolderName();

			// Initialize configuration
			var productConfig = ProductConfig.Load(AppContext.ProductConfigPath);
			string accountsPath = PathBuilder.Combine(AppContext.CommonDataFolder, AppContext.AccountsFileName());

			// On first run the mode defaults to PerUserOnly and switches to PerMachine only when
			// the common accounts file exists and lists at least one account. Saving the result
			// sends later starts into one of the other branches.
			if (productConfig.CommonMode == ProductCommonMode.UnInitialized)
			{
				AppLog.WriteInfo((object)Messages.HostInitializeDefaultSettingsMessage);

				productConfig.CommonMode = ProductCommonMode.PerUserOnly;

				// check if current configuration have accounts
				if (File.Exists(accountsPath))
				{
					var accounts = Accounts.Load(accountsPath);

					if (accounts.SettingsCollection.Count > 0)
						productConfig.CommonMode = ProductCommonMode.PerMachine;
				}

				AppLog.WriteInfo(Messages.HostInitializeDefaultSettingsResultMessage, productConfig.CommonMode);

				ProductConfig.Save(productConfig, AppContext.ProductConfigPath);
			}
			else if (productConfig.CommonMode == ProductCommonMode.PerMachine)
			{
				// Per-machine mode expects both common files to exist, so empty ones are written
				// when missing.
				if (!File.Exists(accountsPath))
				{
					Accounts.Save(new Accounts(), accountsPath);
				}


				string mountedDrivePathForUser = PathBuilder.Combine(AppContext.CommonDataFolder, AppContext.MappedDrivesFileName);
				if (!File.Exists(mountedDrivePathForUser))
					MappedDrives.Save(new MappedDrives(), mountedDrivePathForUser);


			}

			// The common folder is added first, so in Start its account wins wherever the first
			// account supplying a setting is chosen.
			configPaths.Add(AppContext.CommonDataFolder);


			using (RegistryKey productKey = Registry.LocalMachine.OpenSubKey(Messages.LoggedInUsersSubKey))
			{
				if (productKey == null)
				{
					// A missing key ends host creation; there is no fallback to the common folder
					// alone.
					throw new ApplicationException(Messages.HostRegistryKeyNotFoundMessage);
				}

				// Add user's accounts
				foreach (string userKey in productKey.GetSubKeyNames())
				{
					// Subkey names of 10 characters or fewer are skipped without a log entry.
					if (userKey.Length > 10)
					{
						RegistryKey ukey = productKey.OpenSubKey(userKey);
						try
						{
							if (ukey == null)
							{
								AppLog.WriteWarn(Messages.HostRegistryReadKeyFailureMessage, userKey);
								continue;
							}

							string regValue = ukey.GetValue(Messages.RegistryUserFolderName) as string;
							if (regValue != null)
							{
								// Example: a registry value of D:\Profile and a service name of
								// AppData\Local give D:\Profile\AppData\Local, followed by the
								// config and user folder names.
								string userFolderPath = Path.Combine(regValue, serviceName);
								userFolderPath = Path.Combine(userFolderPath, AppContext.ConfigFolderName());
								userFolderPath = Path.Combine(userFolderPath, AppContext.UserFolderName());

								configPaths.Add(userFolderPath);
							}
							else
							{
								AppLog.WriteWarn(Messages.HostUserFolderNotFoundRegistryMessage, userKey);
							}
						}
						finally
						{
							ukey?.Dispose();
						}
					}
				}
			}
		}
		else if (this.workingMode == StateFlag.Inactive)
		{
			// Path.Combine with a single argument returns it unchanged.
			string userPath = Path.Combine(AppContext.UserDataFolder());
			configPaths.Add(userPath);
			
			// Client mode rewrites both the saved product mode and the login mode to PerUserOnly
			// when they differ.
			if(AppContext.CurrentProductConfig.CommonMode != ProductCommonMode.PerUserOnly)
			{
				AppContext.CurrentProductConfig.CommonMode = ProductCommonMode.PerUserOnly;
				ProductConfig.Save(AppContext.CurrentProductConfig, (AppContext.ProductConfigPath));
			}

			if(AppContext.GetLoginMode() != ProductCommonMode.PerUserOnly)
				AppContext.SetLoginMode(ProductCommonMode.PerUserOnly);
			
		}
		else
		{
			throw new NotSupportedException(string.Format(Messages.HostUnknownWorkingModeExceptionMessage, this.workingMode));
		}
		

		// A folder is skipped when it doesn't exist, when its settings are incomplete, when MBS
		// mode finds no MbsSettings, or when loading throws. A failed ReadVersion is only logged,
		// and those settings are still used.
		foreach (string configPath in configPaths)
		{
			if (!Directory.Exists(configPath))
			{
				AppLog.WriteInfo(Messages.HostUserFolderDoesNotExistMessage, configPath);
				continue;
			}

			AppLog.WriteInfo(Messages.HostLoadingSettingsMessage, configPath);

			try
			{
				SettingsLoader apInfo = SettingsLoader.Load(configPath);

				try
				{
					apInfo.ReadVersion();

				}
				catch (Exception e)
				{
					AppLog.WriteError((object)string.Format(Messages.HostSkipSomeSettingsMessage, apInfo.GetAccounts().Version), e);
				}

				if (apInfo.IsIncomplete)
				{
					// skip empty account
					continue;
				}

				if (AppContext.IsMbsMode() && apInfo.GetAccounts().MbsSettings == null)
                {
					AppLog.WriteError((object)string.Format(Messages.HostVBSettingsDoesNotExist, configPath));
					continue;
                }

				this.accountsToMount.Add(apInfo);
			}
			catch (Exception e)
			{
				AppLog.WriteError((object)string.Format(Messages.HostLoadingSettingsErrorMessage, configPath), e);
			}
		}

		// Subscribes the shared OperationQueue to command-queue creation before any drive is
		// mounted in Start.
		OperationQueue.Instance.RegisterHandler();

		this.driveManager = new MappedDriveManager();
	}

	/// <summary>
	/// Blocks the calling thread until Stop sets mrStop.
	/// </summary>
	public void Start()
	{
		this.Server = RemoteServer.CreateAndStartServer(this.workingMode == StateFlag.Inactive, this, this.driveManager);
		this.ValidateInitializeORCheckWorkingMode();


		// Each flag marks a global setting already taken from an earlier account, so later
		// accounts leave that setting alone. loggingFixed tracks the certificate ignore list.
		bool memoryFixed = false;
		bool queueFixed = false;
		bool loggingFixed = false;
		string certIgnoreListPath;
		if (AppContext.GatewaySettings().ActiveDirectoryGateway)
		{
			// An empty endpoint is filled from ActiveDirectoryGatewayEndpointHelper. A read
			// failure or a null result ends Start with an ApplicationException; after a read
			// failure that exception carries only the original message.
			if (string.IsNullOrEmpty(AppContext.GatewaySettings().ActiveDirectoryGatewayEndpoint))
			{
				try
				{
					certIgnoreListPath = ActiveDirectoryGatewayEndpointHelper.GetValue();
				}
				catch (Exception e)
				{
					AppLog.WriteError(Messages.HostEndpointErrorMessage);
					throw new ApplicationException(e.Message);

				}

				if (certIgnoreListPath == null)
					throw new ApplicationException(Messages.HostEndpointRegistryErrorMessage);

				AppContext.GatewaySettings().ActiveDirectoryGatewayEndpoint = certIgnoreListPath;
			}


			AppLog.WriteInfo(Messages.EndpointAdGatewayEndpointMessage, AppContext.GatewaySettings().ActiveDirectoryGatewayEndpoint);
		}

		foreach (SettingsLoader accountInfo in this.accountsToMount)
		{

			if (AppContext.IsMbsMode())
			{
				try
				{
					// With a valid license, destinations are refreshed and an empty list skips the
					// account. When CheckLicense returns false, the account is processed without a
					// refresh. Any exception from the check also skips the account.
					if (MbsHelper.CheckLicense(accountInfo.GetAccounts().MbsSettings))
					{
						try
						{
							accountInfo.GetAccounts().MbsSettings.RefreshDestinations();

							if (accountInfo.GetAccounts().MbsSettings.GetDestinations().Count == 0)
								throw new Exception(string.Format(Messages.HostFailToAddDestinationMessage, accountInfo.GetAccounts().MbsSettings.UserEmail));

						}
						catch (Exception e)
						{
							AppLog.WriteError((object)Messages.MbsDestinationsNotFoundMessage, e);
							continue;
						}
					}
				}
				catch (Exception e)
				{
					AppLog.WriteError((object)Messages.HostFailedToLicenseCheckMessage, e);
					continue;
				}						
			}


			if (accountInfo.IsIncomplete)
			{
				AppLog.WriteInfo(Messages.HostMountingDisableMessage, accountInfo.SettingsFolder);
			}
			else
			{
				this.AddSettingsToApplication(accountInfo);

				if (accountInfo.GetMappedDrives() != null)
				{
					CacheDatabaseManager.Instance.InstallationCacheDatabase(accountInfo.SettingsFolder, accountInfo.GetMappedDrives());
				}

				//set memory settings
				if (!memoryFixed)
				{
					MemoryManagerSettings ms = null;
					
					// In per-machine mode only an account from the common folder may supply memory
					// settings; otherwise any account may. Default settings are passed over, so a
					// later account can still supply its own.
					if (AppContext.CurrentProductConfig.CommonMode == ProductCommonMode.PerMachine)
					{
						if(accountInfo.IsInCommonFolder && accountInfo.GetMappedDrives().MemoryManager != null)
							ms = accountInfo.GetMappedDrives().MemoryManager;
					}
					else
					{
						if (accountInfo.GetMappedDrives().MemoryManager != null)
							ms = accountInfo.GetMappedDrives().MemoryManager;
					}

					if (ms != null && !ms.IsDefault())
					{
						SetMemoryManagerSettings(ms);
						memoryFixed = true;
						AppLog.WriteInfo(Messages.HostMemoryManagerSettingsApplyMessage, accountInfo.SettingsFolder);
					}
				}

				//set queue settings
				if (!queueFixed)
				{
					if (AppContext.CurrentProductConfig.CommonMode == ProductCommonMode.PerMachine)
					{
						if (accountInfo.IsInCommonFolder && !accountInfo.GetMappedDrives().QueueSettings.IsDefault())
						{
							CloudClient.Instance.Settings.AdvancedOptions.ThreadCount = accountInfo.GetMappedDrives().QueueSettings.ThreadCount;
						}
					}
					else
					{
						if (!accountInfo.GetMappedDrives().QueueSettings.IsDefault())
							CloudClient.Instance.Settings.AdvancedOptions.ThreadCount = accountInfo.GetMappedDrives().QueueSettings.ThreadCount;
					}

					// queueFixed follows the resulting ThreadCount. An account with default queue
					// settings leaves ThreadCount unchanged, and unless that value already differs
					// from DefaultThreadCount, the next account is tried.
					if (CloudClient.Instance.Settings.AdvancedOptions.ThreadCount != QueueSettings.DefaultThreadCount)
					{
						queueFixed = true;
						AppLog.WriteInfo(Messages.HostQueueSettingsApplyMessage, accountInfo.SettingsFolder);
					}
				}

				// Once an account turns UseEncryption on, later accounts no longer overwrite the
				// decryption password.
				if (!CloudClient.Instance.Settings.AdvancedOptions.UseEncryption && accountInfo.GetMappedDrives().Encryption != null &&
					EncryptionSettings.IsEncryptionUsed(accountInfo.GetMappedDrives().Encryption.EncryptionSettings))
				{
					CloudClient.Instance.Settings.AdvancedOptions.DecryptionPassword = accountInfo.GetMappedDrives().Encryption.EncryptionSettings.Password;
					CloudClient.Instance.Settings.AdvancedOptions.UseEncryption = accountInfo.GetMappedDrives().Encryption.EncryptionSettings.UseEncryption;
				}

				// On an Active host with the AD gateway on, the whole logging, certificate and
				// mounting block is skipped for every account.
				if (!AppContext.GatewaySettings().ActiveDirectoryGateway || this.Mode != StateFlag.Active)
				{
					if (AppContext.CurrentProductConfig.CommonMode == ProductCommonMode.PerMachine)
					{
						if (accountInfo.IsInCommonFolder && accountInfo.GetMappedDrives().Logging != null)
							this.UpdateLogger(accountInfo.GetMappedDrives().Logging, accountInfo.SettingsFolder);
					}
					else
					{
						if (accountInfo.GetMappedDrives().Logging != null)
							this.UpdateLogger(accountInfo.GetMappedDrives().Logging, accountInfo.SettingsFolder);
					}


					if (!loggingFixed)
					{
						try
						{
							var pathLocal =
								PathBuilder.Combine(accountInfo.SettingsFolder, AppContext.SslIgnoreHostsFileName());

							if (File.Exists(pathLocal))
							{
								AppLog.WriteInfo(Messages.HostObtainCertificateIgnoreListMessage, pathLocal);

								// The list is passed as a load function rather than as loaded
								// data. Once one folder holds the file, later folders are not
								// checked.
								var ignoreList = new RuntimeConfig.LazySslIgnoreList(() => SslIgnoreListInOptions.Load(pathLocal));

								RuntimeConfig.SslIgnoreList = ignoreList;
								loggingFixed = true;
							}
						}
						catch (Exception e)
						{
							AppLog.WriteWarn(Messages.HostFailedCertInfoMessage, (object)e);
						}
					}

					bool adGateway = AppContext.GatewaySettings().ActiveDirectoryGateway;
					if (this.workingMode == StateFlag.Active && adGateway)
					{
						AppLog.WriteDebug(Messages.HostActiveDirectoryConfigMessage, accountInfo.SettingsFolder);
					}
					else
					{
						TorbeRo.Client.Options.Settings adAccount = accountInfo.GetAccounts().GetADAccount();
						// With the gateway on and no AD account defined, Start ends with an
						// ApplicationException in client mode.
						if (adGateway && adAccount == null)
						{
							if (this.workingMode == StateFlag.Inactive)
								throw new ApplicationException(Messages.HostActiveDirectoryCloudAccountIsNotDefinedMessage);

							AppLog.WriteError((object)Messages.HostActiveDirectoryCloudAccountIsNotDefinedMessage);
							continue;
						}

						List<MappedDriveSettings> mappedDriveInfos = new List<MappedDriveSettings>();
						// Drives are filtered one by one. Null entries are skipped, and so are
						// drives whose account GUID has no MBS destination. With the gateway on,
						// drives of any account other than the AD account are skipped; with it
						// off, drives bound to the AD account are reserved and skipped.
						foreach (MappedDriveSettings info in accountInfo.GetMappedDrives().MappedDriveCollection)
						{
							if (info == null)
							{
								AppLog.WriteWarn(Messages.HostMountWarning, accountInfo.SettingsFolder);
								continue;
							}

							if (AppContext.IsMbsMode())
							{
								List<BackupDestination> destinations = accountInfo.GetAccounts().MbsSettings.GetDestinations();
								if (!destinations.Exists(f => f.DestinationID.Equals(new Guid(info.AccountID))))
								{
									AppLog.WriteWarn(Messages.HostMountDestinationDoesNotExisit, info.DriveLetter,
										accountInfo.SettingsFolder);

									continue;
								}

							}

							if (adGateway)
							{
								if (info.AccountID != adAccount.ID)
								{
									AppLog.WriteDebug(Messages.HostSkipForActiveDirectoryMessage, info.DriveLetter, info.ID);
									continue;
								}

								this.UpdateLogger(accountInfo.GetMappedDrives().Logging, accountInfo.SettingsFolder);
							}
							else
							{
								if (adAccount != null && info.AccountID == adAccount.ID)
								{
									AppLog.WriteDebug(Messages.HostSkipReservedForActiveDirectoryMessage, info.DriveLetter, info.ID);
									continue;
								}

								// Marks drives loaded from the common folder as common drives.
								info.IsCommonDrive = accountInfo.IsInCommonFolder;

								if (accountInfo.IsInCommonFolder && (AppContext.CurrentProductConfig.CommonMode == ProductCommonMode.PerMachine))
								{
									this.UpdateLogger(accountInfo.GetMappedDrives().Logging, accountInfo.SettingsFolder);
								}
							}

							TorbeRo.Client.Options.Settings account = accountInfo.GetAccounts().GetById(info.AccountID);

							// Drive rules are set only when the drive's account ID resolves to a
							// known account; otherwise DriveRules is left as loaded.
							if (account != null)
							{
								info.DriveRules = accountInfo.Rules.GetRules(account);
							}


							// Only drives marked MountAtStartup are collected. In MBS mode their
							// Path is set from the matching destination and is cleared again after
							// the mount attempt.
							if (info.MountAtStartup)
							{
								if (AppContext.IsMbsMode())
								{
									info.Path = MbsHelper.GetDestinationPath
									(
										new Guid(info.AccountID),
										accountInfo.GetAccounts().MbsSettings.GetDestinations()
									);
								}

								mappedDriveInfos.Add(info);
							}
							else
							{
								AppLog.WriteInfo(Messages.HostMappedDriveSkipMessage, info.DriveLetter, info.ID);
							}

							if (AppContext.IsMbsMode())
								accountInfo.GetAccounts().MbsSettings.RefreshDestinations();
						}

						AppLog.WriteInfo(Messages.HostMountMessage, mappedDriveInfos.Count);

						foreach (MappedDriveSettings drive in mappedDriveInfos)
						{
							// A failed mount is logged and the loop moves to the next drive, so
							// one bad drive doesn't block the rest.
							try
							{

								DriveSettings mountOptions = new DriveSettings(accountInfo.GetMappedDrives(), drive);
								UpdateLogger(accountInfo.GetMappedDrives().Logging, accountInfo.SettingsFolder);

								AppLog.WriteInfo(
									Messages.HostMountMappedDrives,
									drive.DriveLetter, drive.ID, accountInfo.SettingsFolder);

								// settingMode can still be null here when no account supplied
								// LogSettings.
								this.driveManager.Mount(drive, accountInfo.GetAccounts(), (LogSettings)this.settingMode, (CacheSettings)mountOptions);
							}
							catch (Exception ex)
							{
								AppLog.WriteError((object)string.Format(Messages.HostFailToMountMessage, drive.DriveLetter, drive.ID), ex);
							}
							finally
							{
								// Runs after both success and failure, so in MBS mode the
								// destination path is not left in the drive settings.
								if (AppContext.IsMbsMode())
									drive.Path = string.Empty;
							}
						}
					}
				}
			}
		}

		if (!loggingFixed)
		{
			AppLog.WriteInfo((object)Messages.HostWithoutCertificateIgnoreListMessage);
				
		}

		// When no account supplied non-default memory settings, a default MemoryManagerSettings is
		// applied, so the memory manager exists before RemoteCacheStore.Init runs.
		if (!memoryFixed)
		{
			SetMemoryManagerSettings(new MemoryManagerSettings());
			AppLog.WriteInfo((object)Messages.HostDefaultMemoryManagerSettingsApplyMessage);
		}

		RemoteCacheStore.Instance.Init();
		mrStop.WaitOne();
	}



	/// <summary>
	/// Reapplies bandwidth limits from the accounts loaded by Initialize. Settings are not reloaded
	/// from disk, and no drive is mounted or unmounted.
	/// </summary>
	public void Refresh()
	{
		this.ValidateInitializeORCheckWorkingMode();

		foreach (SettingsLoader accountInfo in this.accountsToMount)
		{
			if (accountInfo.IsIncomplete)
			{
				AppLog.WriteInfo(Messages.HostMountingDisableMessage, accountInfo.SettingsFolder);
			}
			else
			{
				this.AddSettingsToApplication(accountInfo);
			}
		}

	}


	private void ValidateInitializeORCheckWorkingMode()
	{
		if (this.accountsToMount == null)
			throw new ApplicationException(Messages.HostInitializedMessage);
	}

	private void SetMemoryManagerSettings(MemoryManagerSettings ms)
	{
		RemoteCacheStore.Instance.CreateMemoryManager(ms.MemoryManagerMaxMemoryUsage, ms.MemoryManagerMaxDiskUsage, ms.MemoryManagerTemporaryFolder);
	}

	/// <summary>
	/// Picks the bandwidth source: with the AD gateway on, any account's settings; in per-machine
	/// mode, only the common folder's; otherwise, any account's. Limits are applied only when
	/// BandwidthLimitEnabled is set.
	/// </summary>
	private void AddSettingsToApplication(SettingsLoader apInfo)
	{
		if (apInfo.GetMappedDrives() == null)
			return;

		Bandwidth bandwidth = null;

		if (AppContext.GatewaySettings().ActiveDirectoryGateway)
		{
			bandwidth = apInfo.GetMappedDrives().Bandwidth;
		}
		else
		{

			if (AppContext.CurrentProductConfig.CommonMode == ProductCommonMode.PerMachine)
			{
				bandwidth = apInfo.IsInCommonFolder ? apInfo.GetMappedDrives().Bandwidth : null;
			}
			else
			{
				bandwidth = apInfo.GetMappedDrives().Bandwidth;
			}
		}


		if (bandwidth != null && bandwidth.BandwidthLimitEnabled)
		{
			bandwidth.Apply();
			AppLog.WriteInfo(Messages.HostSetUpBandwidthMessage, apInfo.SettingsFolder);

		}
		else
		{
			AppLog.WriteInfo(Messages.HostBandWidthDisableMessage, apInfo.SettingsFolder);
		}
	}


	public void Stop()
	{
		AppLog.WriteInfo(Messages.HostCloseCloudDriveMessage);

		// CompareExchange moves closeServer from 0 to 1 only once, and repeated calls leave it at
		// 1. Setting an already-set event changes nothing.
		Interlocked.CompareExchange(ref this.closeServer, 1, 0);
		this.mrStop.Set();
	}

	/// <summary>
	/// Returns the last two segments of the local application data path, after trailing backslashes
	/// and spaces are trimmed. Example: for C:\Users\Name\AppData\Local, idx is the backslash
	/// before Local and idxPrev the one before AppData, so the result is AppData\Local. When no
	/// second-to-last backslash is found past the first character, an error is logged and an empty
	/// string is returned.
	/// </summary>
	public static string GetProductFolderName()
	{
		string result = string.Empty;

		string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData).TrimEnd('\\', ' ');

		int idxPrev = 0;
		int idx = folderPath.LastIndexOf('\\', folderPath.Length - 1);
		if (idx > 0)
		{
			idxPrev = folderPath.LastIndexOf('\\', idx - 1);
		}

		if (idxPrev > 0)
		{
			result = folderPath.Substring(idxPrev + 1);
		}
		else
		{
			AppLog.WriteError(Messages.HostIncorrectServiceFolderMessage, folderPath);
		}

		return result;
	}

	public bool IsShutdown => this.closeServer == 1;
}
