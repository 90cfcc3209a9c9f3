using System;
using System.Collections.Generic;
using TorbeRo.Client.Options;
using TorbeRo.Client.Options.UploadRules;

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

	/// <summary>
	/// Upload rules of a settings folder: the rules that apply to the drives of each account.
	/// </summary>
	[Serializable]
	public class UploadRules
	{
		public List<AccountUploadRules> AccountRules { get; set; } = new List<AccountUploadRules>();

		/// <summary>
		/// The rules of the account; empty when it has none.
		/// </summary>
		public RulesCollection GetRules(Settings account)
		{
			AccountUploadRules rules = AccountRules.Find(a => String.Equals(a.AccountID, account.ID, StringComparison.OrdinalIgnoreCase));
			return rules == null ? new RulesCollection() : rules.Rules;
		}

		/// <summary>
		/// The rules of the file; none when there is no file or it can't be read.
		/// </summary>
		public static UploadRules Load(String fileName)
		{
			return XmlSettingsFile.Load<UploadRules>(fileName, "Failed to read upload rules") ?? new UploadRules();
		}
	}

	[Serializable]
	public class AccountUploadRules
	{
		public String AccountID { get; set; }

		public RulesCollection Rules { get; set; } = new RulesCollection();
	}
}
