using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using TorbeRo.Base.Encryption;
using TorbeRo.Drive.WebService.MBS;
using TorbeRo.Drive.Utils;

namespace TorbeRo.Drive.Options
{
	/// <summary>
	/// Upload and download queue settings of the mapped drives.
	/// </summary>
	[Serializable]
	public class QueueSettings
	{
		public const Int32 DefaultThreadCount = 5;

		public Int32 ThreadCount { get; set; } = DefaultThreadCount;

		public Boolean IsDefault()
		{
			return ThreadCount == DefaultThreadCount;
		}
	}

	/// <summary>
	/// Memory used by the drive engine for its buffers.
	/// </summary>
	[Serializable]
	public class MemoryManagerSettings
	{
		public Int64 MemoryManagerMaxMemoryUsage { get; set; }

		public Int64 MemoryManagerMaxDiskUsage { get; set; }

		public String MemoryManagerTemporaryFolder { get; set; }

		public Boolean IsDefault()
		{
			return MemoryManagerMaxMemoryUsage == 0 && MemoryManagerMaxDiskUsage == 0 && String.IsNullOrEmpty(MemoryManagerTemporaryFolder);
		}
	}

	/// <summary>
	/// Encryption applied to the mapped drives that use it.
	/// </summary>
	[Serializable]
	public class EncryptionDrivesSettings
	{
		public EncryptionSettings EncryptionSettings
		{
			get { return m_encryptionSettings ?? (m_encryptionSettings = new EncryptionSettings()); }
			set { m_encryptionSettings = value; }
		}
		private EncryptionSettings m_encryptionSettings;

		[XmlIgnore]
		public Boolean UseEncryption
		{
			get { return EncryptionSettings.UseEncryption; }
			set { EncryptionSettings.UseEncryption = value; }
		}

		[XmlIgnore]
		public EncryptionAlgorithm EncryptionAlgorithm
		{
			get { return EncryptionSettings.Algorithm; }
			set { EncryptionSettings.Algorithm = value; }
		}

		public Int32 EncryptionKeySize { get; set; } = 256;

		[XmlIgnore]
		public String EncryptionPassword
		{
			get { return EncryptionSettings.Password; }
			set { EncryptionSettings.Password = value; }
		}
	}

	/// <summary>
	/// Product-wide configuration: the installation scope and product mode.
	/// </summary>
	[Serializable]
	public class ProductConfig
	{
		public ProductCommonMode CommonMode { get; set; } = ProductCommonMode.UnInitialized;

		public static ProductConfig Load(String fileName)
		{
			return XmlSettingsFile.Load<ProductConfig>(fileName, "Failed to read product config") ?? new ProductConfig();
		}

		public static void Save(ProductConfig target, String fileName)
		{
			XmlSettingsFile.Save(target, fileName);
		}
	}

	/// <summary>
	/// Sign-in of the managed backup service and the destinations it last reported.
	/// </summary>
	[Serializable]
	public class MbsSettings
	{
		public String UserEmail { get; set; }

		[XmlIgnore]
		public String UserPassword
		{
			get { return TorbeRo.Client.Options.Settings.Decrypt(UserPasswordEncrypted); }
			set { UserPasswordEncrypted = TorbeRo.Client.Options.Settings.Encrypt(value); }
		}

		[XmlElement("UserPassword")]
		public String UserPasswordEncrypted { get; set; }

		public String RebrandedServicesEndpoint { get; set; }

		public String MBSRebranderEndpoint { get; set; }

		public String WebServiceUrlEndUser
		{
			get { return RebrandedServicesEndpoint; }
		}

		public DateTime LastUpdateTimeStamp { get; set; }

		public List<BackupDestination> Destinations { get; set; } = new List<BackupDestination>();

		public List<BackupDestination> GetDestinations()
		{
			return Destinations;
		}

		/// <summary>
		/// Asks the service for the user's destinations.
		/// </summary>
		public void RefreshDestinations()
		{
			Destinations = MbsHelper.GetDestinationList(this);
			LastUpdateTimeStamp = DateTime.UtcNow;
		}
	}
}

namespace TorbeRo.Drive.Options
{
	/// <summary>
	/// Logging of the drives: level, folder and filters.
	/// </summary>
	[Serializable]
	public class LogSettings
	{
		public TorbeRo.Base.LoggingLevel Level { get; set; } = TorbeRo.Base.LoggingLevel.Info;

		public String LogFolder { get; set; }

		public String FileFilter { get; set; }

		public String CallbackFilter { get; set; }
	}
}
