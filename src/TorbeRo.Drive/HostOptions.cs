using System;

namespace TorbeRo.Drive.Options
{
	/// <summary>
	/// Per-user settings of the host: the user's working mode.
	/// </summary>
	[Serializable]
	public class UserSetting
	{
		public const String UserSettingsFileName = "UserSettings.xml";

		public ProductCommonMode PersonMode { get; set; } = ProductCommonMode.PerUserOnly;

		/// <summary>
		/// The settings of the file, or null when there is none or it can't be read.
		/// </summary>
		public static UserSetting Load(String fileName)
		{
			return XmlSettingsFile.Load<UserSetting>(fileName, "Failed to read user settings");
		}

		public static void Save(UserSetting target, String fileName)
		{
			XmlSettingsFile.Save(target, fileName);
		}
	}
}
