using System;
using TorbeRo.CbfsInterface;
using TorbeRo.Client.Options;
using TorbeRo.Drive.Cmd.Properties;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.Remote;
using TorbeRo.Drive.Utils;

/// <summary>
/// Account management commands.
/// </summary>
class AddAccountCommand : CommandBase
{
    /// <summary>
    /// Displays help about add account command.
    /// </summary>
    /// <returns>Instance of the CommandOption object.</returns>
    public static new CommandOption GetSharedOption()
    {
        return new CommandOption(Messages.c(), Resources.strAddNewAccountCommand);
    }

    /// <summary>
    /// Displays help about edit account command.
    /// </summary>
    /// <returns>Instance of the CommandOption object.</returns>
    public static new CommandOption MatchesSharedOption()
    {
        return new CommandOption(Messages.D(), Resources.EditAccount_GetParameter_Edit_account_command);
    }

    /// <summary>
    /// Create new MBS account.
    /// </summary>
    /// <param name="args">Argument of the command.</param>
    public static void AddAccount(string[] args)
    {
        UpdateAccount(args, true);
    }
    /// <summary>
    /// Edit MBS account.
    /// </summary>
    /// <param name="args">Argument of the command.</param>
    public static void EditAccount(string[] args)
    {
        UpdateAccount(args, false);
    }

    /// <summary>
    /// Add new or edit existing MBS account.
    /// </summary>
    /// <param name="args">Argument of the command.</param>
    /// <param name="isNewAccount"><code>true</code> for new account, <code>false</code> to edit existing one.</param>
    private static void UpdateAccount(string[] args, bool isNewAccount)
    {
        CommandParser parser = new CommandParser();

        parser.AddHeader(isNewAccount
                ? Resources.strAddMBSAccountCommandHelp
                : Resources.strEditMBSAccountCommandHelp);

        CommandOption mail = new CommandOption(Messages.Br(), Resources.AddMBSAccount_Run_email_Specify_user_email);
        parser.AddParam(mail);

        CommandOption pass = new CommandOption(Messages.aT(), Resources.AddMBSAccount_Run_password_Specify_password_for_user);
        parser.AddParam(pass);

        CommandOption ssl = new CommandOption(Messages.k(), Resources.strSslParameterDescription);
        parser.AddParam(ssl);

        CommandOption showHelp = new CommandOption(Messages.L(), Resources.strAddAccountShowHelpParameterDescription);
        showHelp.Aliases.Add(Messages.l());
        showHelp.Aliases.Add(Messages.M());
        showHelp.Aliases.Add(Messages.m());
        showHelp.Aliases.Add(Messages.N());
        parser.AddParam(showHelp);

        parser.PrintDescriptionWhenNoParamsSpecified = false;
        parser.Parse(args);


        if (args.Length == 0 || showHelp.IsSpecified)
        {
            Console.Write(parser.GetHelp());
            return;
        }


        // Both the e-mail and the password are required for add and edit alike; isNewAccount only
        // changes which help text is shown.
        if (!mail.IsSpecified)
        {
            throw new Exception(Resources.strUser_email_is_not_specified);
        }

        if (!pass.IsSpecified)
        {
            throw new Exception(Resources.strUser_password_is_not_specified);
        }

        try
        {
            // The credentials are written to the shared settings object before
            // MbsHelper.UpdateSettings runs, and AppContext.Save() runs only if that call succeeds.
            AppContext.UserConfig.MbsSettings.UserEmail = mail.SingleValue;
            AppContext.UserConfig.MbsSettings.UserPassword = pass.SingleValue;
            // SSL is false unless the option is given; when it is given, its own value is used.
            MbsHelper.UpdateSettings(AppContext.UserConfig, AppContext.MappedDriveSettings,
                ssl.IsSpecified ? ssl.IsSet : false);

            AppContext.Save();

            // The same success message is printed for edit as well as add.
            WriteMessage(Resources.Account_is_successfully_created);

        }
        catch (Exception ex)
        {
            // Only the message text is kept when rethrowing; the original exception type and stack
            // trace are lost.
            throw new Exception(ex.Message);
        }
    }
}
