/*
 * Shared output helpers for the command classes. Messages are always logged, and their console
 * echo is suppressed when the lazily created version option carries the value
 * Messages.Cmd_proname.
 */
using System;

public class CommandBase
{
	private static CommandOption m_VersionCommand;

	protected static CommandOption GetSharedOption
	{
		get
		{
			return m_VersionCommand ?? (m_VersionCommand = new CommandOption(Messages.Cmd_option_version, Messages.Cmd_option_version_desc, Messages.Cmd_option_version_value));
		}
	}

	protected static bool MatchesSharedOption
	{
		get
		{
			// Stays false until GetSharedOption has been read, because the option object is
			// created only there.
			if(m_VersionCommand == null)
			{
				return false;
			}

			if(!m_VersionCommand.IsExists())
			{
				return false;
			}

			return m_VersionCommand.SingleValue.Equals(Messages.Cmd_proname, StringComparison.InvariantCultureIgnoreCase);
		}
	}

	public static void LogAndWriteFormatted(string msg, params string[] args)
	{
		// The prefix comes before the formatted text, and the same line is written to the error
		// log and to the console regardless of MatchesSharedOption.
		string msgTimeStamp = string.Format("{0}{1}", Messages.Cmd_LogTimestamp, string.Format(msg, args));
		AppLog.ErrorFormat6(msgTimeStamp, new object[0]);
		Console.WriteLine(msgTimeStamp);
	}

	protected static void WriteMessage(string msg)
	{
		AppLog.Info3(msg);

		if(MatchesSharedOption)
		{
			return;
		}

		Console.WriteLine(msg);
	}

	protected static void WriteFormattedMessage(string msg, params object[] args)
	{
		WriteMessage(string.Format(msg, args));
	}
}
