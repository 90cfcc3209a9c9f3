using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using TorbeRo.Client.Options;
using TorbeRo.Client.Options.UploadRules;
using TorbeRo.Drive.Options;

/// <summary>
/// The upload rules the options window edits, kept in the settings folder (the host reads the same file).
/// </summary>
public partial class AppContext
{
	private static UploadRules s_rules;

	public static string UploadRulesFilePath
	{
		get { return SettingsFolder + "\\" + UploadRulesFileName; }
	}

	public static UploadRules CommonRules
	{
		get { return s_rules ?? (s_rules = UploadRules.Load(UploadRulesFilePath)); }
	}

	/// <summary>
	/// Drops the rules read, so edits not saved are forgotten.
	/// </summary>
	public static void ReloadRules()
	{
		s_rules = null;
	}

	public static void SaveRules()
	{
		UploadRules.Save(CommonRules, UploadRulesFilePath);
		AppSettingsProvider.Instance.Save();
	}
}

namespace TorbeRo.Drive.Options
{
	/// <summary>
	/// The rules of every account in one list (each rule names its account); the file groups them
	/// by account.
	/// </summary>
	public class UploadRules
	{
		private readonly RulesCollection m_rules = new RulesCollection();

		public RulesCollection Rules
		{
			get { return m_rules; }
		}

		public RulesCollection GetRules(Settings account)
		{
			var result = new RulesCollection();
			result.AddRange(m_rules.FindAll(r => String.Equals(r.AccountID, account.ID, StringComparison.OrdinalIgnoreCase)));
			return result;
		}

		public static UploadRules Load(String fileName)
		{
			var set = new UploadRules();
			RulesFile file = XmlSettingsFile.Load<RulesFile>(fileName, "Failed to read upload rules") ?? new RulesFile();
			foreach (AccountRules account in file.AccountRules)
			{
				foreach (BaseRules rule in account.Rules)
				{
					rule.AccountID = account.AccountID;
					set.m_rules.Add(rule);
				}
			}
			return set;
		}

		public static void Save(UploadRules target, String fileName)
		{
			var file = new RulesFile();
			foreach (BaseRules rule in target.m_rules)
			{
				AccountRules account = file.AccountRules.Find(a => String.Equals(a.AccountID, rule.AccountID, StringComparison.OrdinalIgnoreCase));
				if (account == null)
				{
					account = new AccountRules { AccountID = rule.AccountID };
					file.AccountRules.Add(account);
				}
				account.Rules.Add(rule);
			}
			XmlSettingsFile.Save(file, fileName);
		}

		[XmlRoot("UploadRules")]
		public class RulesFile
		{
			public List<AccountRules> AccountRules { get; set; } = new List<AccountRules>();
		}

		[XmlType("AccountUploadRules")]
		public class AccountRules
		{
			public String AccountID { get; set; }

			public RulesCollection Rules { get; set; } = new RulesCollection();
		}
	}
}
