/*
 * Holds the service's communication settings (channel type, port and an optional Active Directory
 * gateway) and loads or saves them as XML with XmlSerializer. Load and Save bracket file access
 * with FileHelper.SuspendWritingToFile and RestoreWritingToFile in a finally block, and they log
 * failures instead of throwing. When a file cannot be read, Load moves it to a timestamped .bak
 * copy and returns default settings.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using TorbeRo.Client;

namespace TorbeRo.Drive.Options
{
	[Serializable]
	[System.Reflection.Obfuscation]
	public class ServiceSettings
	{
		[XmlElement("Channel")]
		public String ChannelType
		{
			get { return m_channelType; }
			set { m_channelType = value; }
		}
		/// <summary>
		/// The channel defaults to "ipc", and Port defaults to 0 when absent from the XML.
		/// </summary>
		private String m_channelType = "ipc";

		public Int32 Port { get; set; }

		[XmlIgnore]
		public Boolean ActiveDirectoryGateway
		{
			// Only the exact string "true" reads as true. Setting false writes null, so the
			// element is omitted rather than written as "false".
			get { return ActiveDirectoryGatewayString ==  "true";}
			set { ActiveDirectoryGatewayString = value ? "true" : null;  }
		}

		[XmlElement("ActiveDirectoryGateway")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public String ActiveDirectoryGatewayString { get; set; }

		public String ActiveDirectoryGatewayEndpoint { get; set;}

		/// <summary>
		/// Load settings from the specified file
		/// </summary>
		/// <param name="fileName">Path to file with service settings</param>
		/// <returns>Settings</returns>
		public static ServiceSettings Load(String fileName)
		{
			try
			{
				FileHelper.SuspendWritingToFile(fileName);
				System.IO.FileInfo file = new System.IO.FileInfo(fileName);
				// A missing file leads, after the finally block, to new default settings.
				if (file.Exists)
				{
					using (System.IO.FileStream stream = new System.IO.FileStream(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read))
					{
						XmlSerializer serializer = new XmlSerializer(typeof(ServiceSettings));
						// Unlike MappedDrives.Load, the deserialized result is returned without a
						// null check.
						ServiceSettings settings = (ServiceSettings)serializer.Deserialize(stream);
                    
						return settings;
					}
				}
			}
			catch (Exception ex)
			{
				Log.Error2("Failed to read service settings", ex);
				try
				{
					// The bad file keeps its name with a fourteen-digit local timestamp and ".bak"
					// appended. If the move fails, the error is logged and defaults are still
					// returned.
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
					Log.Error2("Filed to create service settings file", ex2);
				}
			}
			finally
			{
				FileHelper.RestoreWritingToFile(fileName);
			}
			return new ServiceSettings();
		}

		/// <summary>
		/// Save settings to the specified file
		/// </summary>
		/// <param name="target">Settings to be saved</param>
		/// <param name="fileName">Path to file where to save service settings</param>
		public static void Save(ServiceSettings target, String fileName)
		{
			if (target == null)
			{
				return;
			}

			Log.Info3(String.Format("Save service settings to: '{0}'", fileName));

			try
			{
				FileHelper.SuspendWritingToFile(fileName);
				// A path without a backslash makes Substring throw; the exception is caught and
				// logged below, and nothing is written.
				System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(fileName.Substring(0, fileName.LastIndexOf("\\")));
				if (!dir.Exists)
				{
					dir.Create();
				}
				// FileMode.Create replaces any existing file, and FileShare.Read lets other
				// readers open it meanwhile.
				using (System.IO.FileStream stream = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.Read))
				{
					XmlSerializer serializer = new XmlSerializer(typeof(ServiceSettings));
					serializer.Serialize(stream, target);
				}
			}
			catch (Exception ex)
			{
				// Only logged, so a failed save is invisible to the caller.
				Log.Error2("Failed to save service settings", ex);
			}
			finally
			{
				FileHelper.RestoreWritingToFile(fileName);
			}
		}
	}
}
