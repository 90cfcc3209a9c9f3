/*
 * Asks ProductInformation, on a BackgroundWorker, for the latest version and compares it with the
 * executing assembly's version. CheckForUpdates prepares a progress form and starts the worker. In
 * a visible check it then shows the form modally. The completion handler closes that form by
 * setting DialogResult to Yes or No, and the caller then shows either the new-version dialog or a
 * no-updates message. A silent check never shows the form; the handler goes straight to
 * ShowNewVersion, or raises Completed when there is nothing newer.
 */
using System;
using System.ComponentModel;
using TorbeRo.Base;
using TorbeRo.Drive.UI.Dialogs;
using TorbeRo.Drive.UI.Properties;
using TorbeRo.Drive.UI.WebServices;
using System.Windows.Forms;
using System.Reflection;
using TorbeRo.Drive.UI.Utils;
using TorbeRo.Drive.Options;
using Localization;

public class UpdateChecker
{
    private ErrorForm progressForm;
    private BackgroundWorker worker;
    private bool silent;
    private PInfo productInfo;

    public event EventHandler Completed;

    /// <summary>
    /// Created lazily with its handlers attached once, so later checks reuse the same worker.
    /// </summary>
    protected BackgroundWorker GetWorker()
    {
        if (worker == null)
        {
            worker = new BackgroundWorker();
            worker.DoWork += Worker_DoWork;
            worker.RunWorkerCompleted += Worker_RunWorkerCompleted;
        }
        return worker;
    }

    public void CheckForUpdates(bool silentChecking)
    {
        // A call made while a check is still running is ignored.
        if (GetWorker().IsBusy)
        {
            return;
        }
        silent = silentChecking;
        progressForm = new ErrorForm();
        progressForm.SetImage(Resources.checkingForUpdate);
        progressForm.SetMessage(Resources.strCheckingForUpdate);
        progressForm.ShowActionButton(true);
        progressForm.AllowClose = false;
        progressForm.ShowDetails(false);
        progressForm.SetActionButtonText(Resources.strCancel);
        progressForm.SetCloseButtonText(Resources.strClose);
        progressForm.StartProgress();
        progressForm.ShowInTaskbar = true;
        progressForm.StartPosition = FormStartPosition.CenterScreen;
        // Started before ShowDialog blocks. In WinForms the completion handler then runs back on
        // the UI thread and can set the form's DialogResult.
        GetWorker().RunWorkerAsync();
        if (!silent)
        {
            // Cancel, or closing the form after an error, falls to the default branch.
            switch (progressForm.ShowDialog())
            {
                case DialogResult.No:
                    MessageBoxHelper.ShowInformation(Resources.strNoNewVersions, AppContext.GetProductTitle());
                    OnCompleted();
                    break;
                case DialogResult.Yes:
                    ShowNewVersion();
                    break;
                default:
                    OnCompleted();
                    break;
            }
        }
    }

    private void OnCompleted()
    {
        if (Completed != null)
        {
            Completed(this, EventArgs.Empty);
        }
    }

    private void ShowNewVersion()
    {
        // A visible check always shows the dialog. A silent one shows it only when the server
        // forces the check and either the dialog is enabled or this version differs from the last
        // accepted one. For example, with ShowNewVersionDialog false and LastAcceptedVersion equal
        // to Version, a silent check skips it.
        if ((productInfo.ForceCheckForUpdate && (AppConfiguration.Settings.ShowNewVersionDialog || !productInfo.Version.Equals(AppConfiguration.Settings.LastAcceptedVersion))) || !silent)
        {
            bool dontShowDialog = false;
            DialogResult dialogResult = NewVersionDialog.ShowVersionDialogCentered(silent, out dontShowDialog, productInfo.Descriptions);
            if (dialogResult == DialogResult.Yes)
            {
                OpenDownloadPage();
            }
            // Only silent checks save the "don't show again" choice and the accepted version.
            if (silent)
            {
                AppConfiguration.Settings.ShowNewVersionDialog = !dontShowDialog;
                if (dontShowDialog)
                {
                    AppConfiguration.Settings.LastAcceptedVersion = productInfo.Version;
                }
                AppConfiguration.SaveSettings();
            }
        }
        OnCompleted();
    }

    private void OpenDownloadPage()
    {
        // Every value appended to the link is escaped with Uri.EscapeDataString.
        string text = StringTable.Entry348() + StringTable.Entry349() + Uri.EscapeDataString(AppContext.GetProductName());
        // Name and email are appended only when an email is stored.
        if (!string.IsNullOrEmpty(LicenseSettings.Instance.UserEmail))
        {
            string userName = LicenseSettings.Instance.UserName;
            string userEmail = LicenseSettings.Instance.UserEmail;
            text = text + StringTable.Entry350() + Uri.EscapeDataString(userName);
            text = text + StringTable.Entry351() + Uri.EscapeDataString(userEmail);
        }
        AppHelpers.OpenUrlAsync(text);
    }

    private void Worker_DoWork(object sender, DoWorkEventArgs e)
    {
        ProductInformation productInformation = new ProductInformation();
        // Runs on the worker thread. productInfo is written here and read later by the completion
        // handler.
        productInfo = productInformation.GetProductInformation2(AppContext.GetProductName(), AppContext.GetLatestVersionToken(), Assembly.GetExecutingAssembly().GetName().Version.ToString(), LicenseSettings.Instance.UserEmail, LicenseSettings.Instance.UserName, "", "");
    }

    private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // An exception thrown in Worker_DoWork arrives here as e.Error.
        if (e.Error != null)
        {
            AppLogger.Error2(StringTable.Entry352(), e.Error);
            if (!silent)
            {
                progressForm.SetImage(Resources.error32);
                progressForm.ShowActionButton(false);
                progressForm.AllowClose = true;
                progressForm.ShowDetails(true);
                progressForm.SetTextAnimation(false);
                // The inner exception is shown in the details when there is one.
                progressForm.ShowError(e.Error.Message, e.Error.InnerException ?? e.Error);
            }
            OnCompleted();
            return;
        }
        bool flag = false;
        string version = productInfo.Version;
        if (!string.IsNullOrEmpty(version))
        {
            flag = new Version(version) > Assembly.GetExecutingAssembly().GetName().Version;
        }
        if (!silent)
        {
            progressForm.DialogResult = (flag ? DialogResult.Yes : DialogResult.No);
        }
        else if (flag)
        {
            ShowNewVersion();
        }
        else
        {
            OnCompleted();
        }
    }
}
