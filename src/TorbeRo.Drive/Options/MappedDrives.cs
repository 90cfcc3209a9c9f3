/*
 * Serves as the root XML document for all mapped drives, holding the drive list and the shared
 * cache, bandwidth, memory, queue, encryption and logging options. Load and Save wrap
 * XmlSerializer and bracket file access with FileHelper.SuspendWritingToFile and
 * RestoreWritingToFile. Neither method throws: failures are logged, and Load falls back to a new
 * default instance.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using TorbeRo.Base.Options;
using TorbeRo.Client;
using TorbeRo.Client.Options;

namespace TorbeRo.Drive.Options
{
	/// <summary>
	/// Application mapping settings
	/// </summary>
	[Serializable]
	[System.Reflection.Obfuscation]
	public class MappedDrives
	{		
		public List<MappedDriveSettings> MappedDriveCollection
		{
			get { return m_mappedDrives; }
			set { m_mappedDrives = value; }
		}

		[XmlElement("Cache")]
		public CacheOptions CacheOptions
		{
			get { return m_cacheOptions; }
			set { m_cacheOptions = value; }
		}

		[XmlElement("Bandwidth")]
		public Bandwidth Bandwidth
		{
			// These lazy getters return a new default object whenever the field is null, which
			// covers the memory, queue and encryption fields that start null or any field set to
			// null. Callers therefore never see null here, and serialization always writes these
			// elements.
			get { return m_bandwidth ?? (m_bandwidth = new Bandwidth());}
			set { m_bandwidth = value; }
		}

		[XmlElement("MemorySettings")] 
		public MemoryManagerSettings MemoryManager
		{
			get { return m_memoryManager ?? (m_memoryManager = new MemoryManagerSettings()); }
			set { m_memoryManager = value;}
		}

		[XmlElement("QueueSettings")]
		public QueueSettings QueueSettings
		{
			get { return m_queueSettings ?? (m_queueSettings = new QueueSettings()); }
			set { m_queueSettings = value; }
		}

		[XmlElement("EncryptionSettings")]
		public EncryptionDrivesSettings Encryption
		{
			get { return m_encryption ?? (m_encryption = new EncryptionDrivesSettings()); }
			set { m_encryption = value; }
		}

		/// <summary>
		/// Load settings from the specified file
		/// </summary>
		/// <param name="fileName">Path to file with application settings</param>
		/// <returns>Settings</returns>
		public static MappedDrives Load(String fileName)
		{
			Log.Info3(String.Format("Load mapped drives settings from: '{0}'", fileName));
			try
			{
				// Paired with RestoreWritingToFile in the finally block, so the restore runs on
				// every exit path, including the return inside the using block.
				FileHelper.SuspendWritingToFile(fileName);
				System.IO.FileInfo file = new System.IO.FileInfo(fileName);
				// A missing file is not an error: control drops past the try block and a default
				// instance is returned.
				if (file.Exists)
				{
					using (System.IO.FileStream stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
					{
						XmlSerializer serializer = new XmlSerializer(typeof(MappedDrives));
						MappedDrives settings = (MappedDrives)serializer.Deserialize(stream);

						// A null result is replaced with defaults so callers always receive an
						// instance.
						if (settings == null)
						{
							settings = new MappedDrives();
						}
						return settings;
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error2("Failed to read mapped drives settings", ex);
				try
				{
					// Renames an unreadable file to its own name plus a fourteen-digit local
					// timestamp and ".bak". Its content is kept while the next Save writes a fresh
					// file.
					String newSettingFileName = String.Format("{0}.{1:yyyyMMddHHmmss}.bak", fileName, DateTime.Now);
					System.IO.FileInfo oldSettingFile = new System.IO.FileInfo(fileName);
					if (oldSettingFile.Exists)
					{
						oldSettingFile.MoveTo(newSettingFileName);
						Log.ErrorFormat5("Bad settings file moved to {0}", newSettingFileName);
					}
				}
				catch (Exception ex2)
				{
					Log.Error2("Filed to create mapped drives settings file", ex2);
				}
			}
			finally
			{
				FileHelper.RestoreWritingToFile(fileName);
			}
			return new MappedDrives();
		}

		/// <summary>
		/// Save settings to the specified file
		/// </summary>
		/// <param name="target">Settings to be saved</param>
		/// <param name="fileName">Path to file where to save application settings</param>
		public static void Save(MappedDrives target, String fileName)
		{
			if (target == null)
			{
				return;
			}

			Log.Info3(String.Format("Save mapped drives settings to: '{0}'", fileName));

			try
			{
				FileHelper.SuspendWritingToFile(fileName);
				// Takes everything before the last backslash as the folder. A path without a
				// backslash makes LastIndexOf return -1, so Substring throws and the exception is
				// caught and logged below.
				System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(fileName.Substring(0, fileName.LastIndexOf("\\")));
				if (!dir.Exists)
				{
					dir.Create();
				}
				// FileMode.Create truncates an existing file before writing.
				using (System.IO.FileStream stream = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read))
				{
					XmlSerializer serializer = new XmlSerializer(typeof (MappedDrives));
					serializer.Serialize(stream, target);
				}
			}
			catch (Exception ex)
			{
				// Errors are only logged, so the caller gets no failure signal.
				Log.Error2("Failed to save mapped drives settings", ex);
			}
			finally
			{
				FileHelper.RestoreWritingToFile(fileName);
			}
		}

		/// <summary>
		/// A public field, which XmlSerializer writes and reads like the properties.
		/// </summary>
		public LogSettings Logging = new LogSettings();
		private List<MappedDriveSettings> m_mappedDrives = new List<MappedDriveSettings>();
		private CacheOptions m_cacheOptions = new CacheOptions();
		private Bandwidth m_bandwidth = new Bandwidth();
		private MemoryManagerSettings m_memoryManager;
		private QueueSettings m_queueSettings;
		private EncryptionDrivesSettings m_encryption;
	}
}
