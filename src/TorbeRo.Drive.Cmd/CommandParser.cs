using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

/// <summary>
/// Parses command-line arguments against a set of options and builds the help text. An argument
/// that names an option (or an alias, ignoring case) marks it present; the arguments after it that
/// name no option are its values (one, or all of them for a params array).
/// </summary>
public class CommandParser
{
	private const string UnknownOptionFormat = "Unknown option: {0}";

	private readonly List<CommandOption> m_options = new List<CommandOption>();

	public string Description { get; set; }

	/// <summary>
	/// When true, parsing an empty argument list prints the description. Off by default: the
	/// commands print their whole help, description included, for an empty argument list.
	/// </summary>
	public bool SaveTxtInHelp { get; set; }

	public bool PrintDescriptionWhenNoParamsSpecified
	{
		set { SaveTxtInHelp = value; }
	}

	public void AddHeader(string text)
	{
		Description = string.IsNullOrEmpty(Description) ? text : Description + Environment.NewLine + text;
	}

	public void B(string text) { AddHeader(text); }

	public void AddParam(CommandOption option)
	{
		m_options.Add(option);
	}

	public void A(CommandOption option) { AddParam(option); }

	public void AddParameter(CommandOption option) { AddParam(option); }

	public void Parse(string[] args)
	{
		Parse(args, true);
	}

	public void A(string[] args) { Parse(args); }

	public void ProcessParams(string[] args) { Parse(args); }

	/// <summary>
	/// With strict set, an argument that starts with "-" or "/" and is neither an option nor a
	/// value throws; without it such arguments are ignored. Other free arguments are always
	/// ignored, as commands read them from args themselves.
	/// </summary>
	public void Parse(string[] args, bool strict)
	{
		if (args.Length == 0 && SaveTxtInHelp && !string.IsNullOrEmpty(Description))
		{
			Console.WriteLine(Description);
		}

		foreach (CommandOption option in m_options)
		{
			option.Reset();
		}

		CommandOption current = null;
		foreach (string arg in args)
		{
			CommandOption option = m_options.Find(o => o.Matches(arg));
			if (option != null)
			{
				option.Specify();
				current = option.IsFlag ? null : option;
			}
			else if (current != null && (current.IsParamsArray || current.SingleValue == null))
			{
				current.Values.Add(arg);
			}
			else if (strict && (arg.StartsWith("-") || arg.StartsWith("/")))
			{
				throw new ArgumentException(string.Format(UnknownOptionFormat, arg));
			}
		}
	}

	/// <summary>
	/// The description, then each option: name, aliases, value help, and its description.
	/// </summary>
	public string GetHelp()
	{
		StringBuilder help = new StringBuilder();
		if (!string.IsNullOrEmpty(Description))
		{
			help.AppendLine(Description);
			help.AppendLine();
		}

		foreach (CommandOption option in m_options)
		{
			help.Append("  ").Append(option.Name);
			foreach (string alias in option.Aliases)
			{
				help.Append(", ").Append(alias);
			}
			if (!string.IsNullOrEmpty(option.ValuesHelp))
			{
				help.Append(" <").Append(option.ValuesHelp).Append('>');
			}
			help.AppendLine();
			help.Append("      ").AppendLine(option.Description);
		}
		return help.ToString();
	}

	public string C() { return GetHelp(); }

	public string GetHelpText() { return GetHelp(); }
}

/// <summary>
/// One command-line option: its name and aliases, whether it was given, and its values.
/// </summary>
public class CommandOption
{
	private const string InvalidValueFormat = "Invalid value for {0}: {1}";
	private static readonly string[] TrueValues = { "true", "yes", "on", "1" };
	private static readonly string[] FalseValues = { "false", "no", "off", "0" };

	private readonly List<string> m_aliases = new List<string>();
	private readonly List<string> m_values = new List<string>();
	private bool m_specified;

	public CommandOption(string name, string description)
		: this(name, description, false, null)
	{
	}

	/// <summary>
	/// A flag takes no value.
	/// </summary>
	public CommandOption(string name, string description, bool isFlag)
		: this(name, description, isFlag, null)
	{
	}

	/// <summary>
	/// The values help is shown in the help text after the name, e.g. "a|b".
	/// </summary>
	public CommandOption(string name, string description, string valuesHelp)
		: this(name, description, false, valuesHelp)
	{
	}

	private CommandOption(string name, string description, bool isFlag, string valuesHelp)
	{
		Name = name;
		Description = description;
		IsFlag = isFlag;
		ValuesHelp = valuesHelp;
	}

	public string Name { get; private set; }

	internal string Description { get; private set; }

	internal string ValuesHelp { get; private set; }

	internal bool IsFlag { get; private set; }

	internal List<string> Values
	{
		get { return m_values; }
	}

	/// <summary>
	/// When true the option takes every following argument that names no option.
	/// </summary>
	public bool IsParamsArray { get; set; }

	/// <summary>
	/// Alias names of the option.
	/// </summary>
	public List<string> PossibleValues
	{
		get { return m_aliases; }
	}

	public List<string> Aliases
	{
		get { return m_aliases; }
	}

	public bool IsSpecified
	{
		get { return m_specified; }
	}

	/// <summary>
	/// The first value, or null when none was given.
	/// </summary>
	public string SingleValue
	{
		get { return m_values.Count > 0 ? m_values[0] : null; }
	}

	public string Value
	{
		get { return SingleValue; }
	}

	/// <summary>
	/// True when given without a value or with a true value (true, yes, on, 1); a value that is not
	/// a boolean throws.
	/// </summary>
	public bool IsSet
	{
		get
		{
			if (!m_specified)
			{
				return false;
			}
			bool result;
			if (!TryParseBool(SingleValue, out result))
			{
				throw new ArgumentException(string.Format(InvalidValueFormat, Name, SingleValue));
			}
			return result;
		}
	}

	public bool BoolValue
	{
		get { return IsSet; }
	}

	public string A() { return Name; }

	public List<string> a() { return m_aliases; }

	public bool IsExists() { return m_specified; }

	public bool E() { return m_specified; }

	public string c() { return SingleValue; }

	/// <summary>
	/// True when the value is one of the given ones (ignoring case); otherwise false, and the
	/// problem is printed when showError is set.
	/// </summary>
	public bool ValidateFromPossible(string[] possibleValues, bool showError)
	{
		foreach (string possible in possibleValues)
		{
			if (string.Equals(possible, SingleValue, StringComparison.OrdinalIgnoreCase))
			{
				return true;
			}
		}
		return Invalid(showError, " (" + string.Join("|", possibleValues) + ")");
	}

	/// <summary>
	/// True when the value is an integer; otherwise false, printed when showError is set.
	/// </summary>
	public bool AsInt(bool showError)
	{
		int result;
		return int.TryParse(SingleValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out result) || Invalid(showError, string.Empty);
	}

	public int AsInt()
	{
		return int.Parse(SingleValue, NumberStyles.Integer, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// True when IsSet can be read (no value or a boolean); otherwise false, printed when showError
	/// is set.
	/// </summary>
	public bool AsBool(bool showError)
	{
		bool result;
		return TryParseBool(SingleValue, out result) || Invalid(showError, string.Empty);
	}

	internal bool Matches(string arg)
	{
		if (string.Equals(arg, Name, StringComparison.OrdinalIgnoreCase))
		{
			return true;
		}
		return m_aliases.Exists(alias => string.Equals(arg, alias, StringComparison.OrdinalIgnoreCase));
	}

	internal void Specify()
	{
		m_specified = true;
		m_values.Clear();
	}

	internal void Reset()
	{
		m_specified = false;
		m_values.Clear();
	}

	private bool Invalid(bool showError, string hint)
	{
		if (showError)
		{
			Console.WriteLine(string.Format(InvalidValueFormat, Name, SingleValue) + hint);
		}
		return false;
	}

	private static bool TryParseBool(string value, out bool result)
	{
		result = true;
		if (value == null || Array.Exists(TrueValues, v => v.Equals(value, StringComparison.OrdinalIgnoreCase)))
		{
			return true;
		}
		result = false;
		return Array.Exists(FalseValues, v => v.Equals(value, StringComparison.OrdinalIgnoreCase));
	}
}
