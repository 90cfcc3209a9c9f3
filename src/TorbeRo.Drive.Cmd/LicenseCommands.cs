/*
 * Parses the license command line and drives LicenseManager<LicenseService> down one of three
 * routes: key activation (online, offline request code, or offline activation with a supplied
 * value), trial request, or nothing when none of those option groups applies. Option values are
 * written into LicenseSettings.Instance before the manager calls that use them. WriteMessage
 * reports the current license state in place of the base message. ReleaseLicense asks for
 * confirmation unless forced, then releases and may stop the service.
 */
using System;
using System.Windows.Forms;
using TorbeRo.Drive.Options;
using TorbeRo.Drive.Remote;

/// <summary>
/// Registration commands
/// </summary>
public class LicenseCommands : CommandBase
{
    /// <summary>
    /// Displays help about Manage License command
    /// </summary>
    /// <returns>Instance of the CommandOption object</returns>
    public static new CommandOption GetSharedOption()
    {
        return new CommandOption(Messages.Bn(), Messages.BO());
    }

    /// <summary>
    /// Displays help about embedded Test command
    /// </summary>
    /// <returns>Instance of the CommandOption object</returns>
    public static new CommandOption MatchesSharedOption()
    {
        return new CommandOption(Messages.Bo(), Messages.BP() + Environment.NewLine);
    }

    /// <summary>
    /// Displays help about Release License command
    /// </summary>
    /// <returns>Instance of the CommandOption object</returns>
    public static CommandOption CreateTrialOption()
    {
        // Unlike the two factories above, this option gets Messages.Bq() added to the collection
        // returned by a() before it is returned.
        CommandOption c = new CommandOption(Messages.Bp(), Messages.BQ());

        c.a().Add(Messages.Bq());

        return c;
    }

    /// <summary>
    /// Performs Manage License command
    /// </summary>
    /// <param name="args">Argument of the command</param>
    public static void Execute(string[] args)
    {
        CommandParser parser = new CommandParser();

        parser.B(Messages.BR());

        CommandOption mail = new CommandOption(Messages.Br(), Messages.BS());

        mail.a().Add(Messages.Bs());
        parser.A(mail);

        CommandOption key = new CommandOption(Messages.BT(), Messages.Bt());

        key.a().Add(Messages.BU());
        parser.A(key);

        CommandOption trial = new CommandOption(Messages.Bu(), Messages.BV());

        trial.a().Add(Messages.Bv());
        parser.A(trial);

        CommandOption offline = new CommandOption(Messages.BW(),
            string.Format(Messages.Bw(), LogFileLocator.C()), true);
        offline.a().Add(Messages.BX());
        parser.A(offline);

        CommandOption activationKey = new CommandOption(Messages.Bx(), Messages.BY());

        activationKey.a().Add(Messages.By());
        parser.A(activationKey);

        parser.A(CommandBase.GetSharedOption);

        // The help option is registered last, with four further entries added through a(), the
        // same set the other commands in this program use.
        CommandOption helpParameter = new CommandOption(Messages.L(), Messages.BZ());
        helpParameter.a().Add(Messages.l());
        helpParameter.a().Add(Messages.M());
        helpParameter.a().Add(Messages.m());
        helpParameter.a().Add(Messages.N());
        parser.A(helpParameter);

        parser.A(args);

        // An empty argument array returns here before any license call, so running the command
        // bare only writes parser.C() to the console.
        if (args.Length == 0 || helpParameter.E())
        {
            Console.Write(parser.C());
            return;
        }


        // Key route: entered when E() holds for key, or for mail while it does not hold for trial.
        // So mail alone enters here and then fails on the key check below, while mail together
        // with trial goes on to the trial route.
        if (key.E() || (mail.E() && !trial.E()))
        {
            // The checks run in a fixed order (B(), then key, then mail, then c()), so when B() is
            // true the Bz message wins even if key or mail is also missing.
            if (LicenseManager<LicenseService>.B())
            {
                throw new Exception(Messages.Bz());
            }

            if (!key.E())
            {
                throw new Exception(Messages.bA());
            }

            if (!mail.E())
            {
                throw new Exception(Messages.ba());
            }

            if (!LicenseManager<LicenseService>.c())
            {
                throw new Exception(Messages.bB());
            }

            // The email and key are stored on the shared LicenseSettings instance before any of
            // the three activation routes; unlike the trial route, no Save() call follows in this
            // method.
            LicenseSettings.Instance.UserEmail = mail.c();
            LicenseSettings.Instance.ActivateKey = key.c();

            // Offline request: the code returned by A(mail, key) is printed together with the
            // LogFileLocator.C() value, and the method returns without activating anything.
            if (offline.E())
            {
                CommandBase.WriteMessage(TorbeRo.Drive.Cmd.Properties.Resources.strOfflineRequest);

                string code = LicenseManager<LicenseService>.A(mail.c(), key.c());
                CommandBase.WriteFormattedMessage(TorbeRo.Drive.Cmd.Properties.Resources.strPleaseSendTheFollowingTo, new object[] { LogFileLocator.C() });
                CommandBase.WriteMessage(code);
                return;
            }

            if (activationKey.E())
            {
                CommandBase.WriteMessage(TorbeRo.Drive.Cmd.Properties.Resources.strOfflineActivation);

                // An activation option that is present but has an empty value is rejected with a
                // message formatted with activationKey.A().
                if (string.IsNullOrEmpty(activationKey.c()))
                {
                    throw new Exception(string.Format(Messages.bb(), activationKey.A()));
                }

                // True from the three-argument A prints success and returns; false falls through
                // to an exception formatted with LogFileLocator.C().
                if (
                    LicenseManager<LicenseService>.A(
                        mail.c(), key.c(),
                        activationKey.c()))
                {
                    CommandBase.WriteMessage(TorbeRo.Drive.Cmd.Properties.Resources.strLicenseSuccessfullyActivated);
                    return;
                }

                throw new Exception(string.Format(TorbeRo.Drive.Cmd.Properties.Resources.strActivationFailed,
                    LogFileLocator.C()));
            }

            CommandBase.WriteMessage(TorbeRo.Drive.Cmd.Properties.Resources.strActivatingLicense);
            string errorMessage;
            // Online activation: on a false result, the errorMessage filled in by the call becomes
            // the exception text.
            bool result = LicenseManager<LicenseService>.A(mail.c(), key.c(), out errorMessage);
            if (result)
            {
                Console.WriteLine(Messages.bC());
            }
            else
            {
                throw new Exception(errorMessage);
            }
            return;
        }

        // Reached only outside the key route, so offline or activation options given without a key
        // (or with mail plus trial) are refused here instead of being ignored.
        if (offline.E() || activationKey.E())
        {
            throw new Exception(Messages.bc());
        }


        // Trial route. When neither this branch nor the key route applies and no offline or
        // activation option was given, Execute returns without output.
        if (trial.E())
        {
            if (LicenseManager<LicenseService>.B())
            {
                throw new Exception(Messages.Bz());
            }

            // A state of LicenseState.License read from a() blocks the trial request with the bD
            // message.
            if (((LicenseInfo)LicenseManager<LicenseService>.a()).EY() == LicenseState.License)
            {
                throw new Exception(Messages.bD());
            }

            // mail must hold E() and pass the one-argument A check; either failure produces the
            // same bd message.
            if (!mail.E() || !LicenseManager<LicenseService>.A(mail.c()))
            {
                throw new Exception(Messages.bd());
            }

            CommandBase.WriteMessage(TorbeRo.Drive.Cmd.Properties.Resources.strRequestingTrial);

            // Unlike the key route, the email is saved before the request, so it is persisted even
            // if the request below fails.
            LicenseSettings.Instance.UserEmail = mail.c();
            LicenseSettings.Instance.Save();

            // request new trial key;
            (AppContext.t() ?? AppContext.w()).ProxySettings.Apply();
            string errorMessage;
            DateTime? expirationDate;
            // The request sends the stored email with an empty key and true; on a false result,
            // the returned errorMessage becomes the exception text.
            bool result = LicenseManager<LicenseService>.a().A(LicenseSettings.Instance.UserEmail, string.Empty, true, out errorMessage, out expirationDate);
            if (result)
            {
                CommandBase.WriteMessage(TorbeRo.Drive.Cmd.Properties.Resources.strTtrialLicenseHasBeenActivated);
                return;
            }

            throw new Exception(errorMessage);
        }
    }

    /// <summary>
    /// Prints license state.
    /// </summary>
    /// <param name="defaultMessage">Default message</param>
    public static new void WriteMessage(string defaultMessage)
    {
        // Three outcomes: when B() is true, the email and key from LicenseSettings are printed; in
        // a trial state, the expiry date is printed; otherwise defaultMessage is written.
        if (LicenseManager<LicenseService>.B())
        {
            CommandBase.WriteFormattedMessage(TorbeRo.Drive.Cmd.Properties.Resources.strLicensedTo, new object[] { LicenseSettings.Instance.UserEmail });
            CommandBase.WriteFormattedMessage(TorbeRo.Drive.Cmd.Properties.Resources.strLicenseKey, new object[] { LicenseSettings.Instance.ActivateKey });
            return;
        }

        if (((LicenseInfo)LicenseManager<LicenseService>.a()).EY() == LicenseState.TrialLicense)
        {
            DateTime? expirationDate = LicenseManager<LicenseService>.D();
            // A trial with no expiry date from D() prints nothing at all, not even defaultMessage,
            // because the return below sits outside this check.
            if (expirationDate != null)
            {
                CommandBase.WriteFormattedMessage(TorbeRo.Drive.Cmd.Properties.Resources.strTrialVersionExpiresOn,
                              new object[] { expirationDate.Value.ToLongDateString() });
            }
            return;
        }

        CommandBase.WriteMessage(defaultMessage);
    }

    /// <summary>
    /// Performs Release License command
    /// </summary>
    /// <param name="force"></param>
    public static void ReleaseLicense(bool force)
    {
        // Releasing requires B() to be true; otherwise bE is thrown before any dialog is shown.
        if (!LicenseManager<LicenseService>.B())
        {
            throw new Exception(Messages.bE());
        }

        if (!force)
        {
            // With force false, a Yes/No box opens with No (Button2) as the default button, so
            // pressing Enter cancels; only Yes continues to the release.
            DialogResult result = MessageBox.Show(null, TorbeRo.Drive.Cmd.Properties.Resources.strReleaseLicenseConfirmation,
                    AppContext.D(), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

            if (result != DialogResult.Yes)
            {
                return;
            }
        }

        // The service is stopped only when release returns None or LicenseReleased; any other
        // result skips it silently.
        switch (LicenseManager<LicenseService>.f())
        {
            case DriveRemovability.None:
            case DriveRemovability.LicenseReleased:
                ServiceMonitor.GetInstance().StopService();
                break;
        }
    }
}
