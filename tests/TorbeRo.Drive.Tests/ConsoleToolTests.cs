/*
 * Tests the console tool by calling CommandDispatcher.RunCommand in this process with argument
 * arrays, capturing what it writes to Console.Out and its exit code. Settings live in the folder
 * that the SettingsFolder base provides. Commands save to disk, so a test calls AppContext.Reload
 * before reading AppContext state back. AddAccount creates an S3 account whose service point is a
 * folder under the test folder, and the drive tests then map drives onto it. ConsoleToolHostTests
 * instead points AppContext at the shared HostFixture folder, so that mount and unmount reach a
 * running host.
 */
using System;
using System.IO;
using System.Linq;
using TorbeRo.Client.Options;
using TorbeRo.Drive.Options;
using Xunit;

namespace TorbeRo.Drive.Tests
{
    /// <summary>
    /// The console tool's commands, run through CommandDispatcher as Program.Main runs them.
    /// </summary>
    public class ConsoleToolTests : SettingsFolder
    {
        /// <summary>
        /// Swaps Console.Out for a StringWriter while the command runs and restores it in finally,
        /// so a throwing command doesn't leave later tests writing into this buffer; such an
        /// exception reaches the test after the swap back.
        /// </summary>
        private static string Run(out int exitCode, params string[] args)
        {
            var output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                exitCode = CommandDispatcher.RunCommand(args);
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>
        /// Overload for commands expected to succeed: a non-zero exit code fails the test, with the
        /// captured output as the assertion message. It is internal so that ConsoleToolHostTests
        /// can reuse it.
        /// </summary>
        internal static string Run(params string[] args)
        {
            int exitCode;
            string output = Run(out exitCode, args);
            Assert.True(exitCode == 0, output);
            return output;
        }

        /// <summary>
        /// Adds an S3 account from the command line, then reloads so the saved accounts file is
        /// read back; Single throws if the name is absent or appears twice.
        /// </summary>
        private Settings AddAccount(string name)
        {
            Run("/addaccount", "-name", name, "-type", "S3", "-accesskey", "AK", "-secretkey", "SK", "-servicepoint", Path.Combine(Folder, "store"));
            AppContext.Reload();
            return AppContext.UserConfig.SettingsCollection.Single(s => s.Name == name);
        }

        [Fact]
        public void Help_ListsEveryCommand()
        {
            // '/?' should list the commands; two of them are checked.
            string help = Run("/?");
            Assert.Contains("/adddrive", help);
            Assert.Contains("/proxy", help);
        }

        [Fact]
        public void UnknownSwitch_PrintsNothingAndSucceeds()
        {
            // An unrecognised switch writes nothing and still exits 0, which Run asserts.
            Assert.Equal(string.Empty, Run("/bogus"));
        }

        [Fact]
        public void NoArguments_ExitsWithSuccess()
        {
            // Calls the assembly's entry point directly with an empty argument array and expects
            // it to return 0.
            Assert.Equal(0, (int)typeof(CommandDispatcher).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }));
        }

        [Fact]
        public void Driver_InstallStatusUninstall()
        {
            // Installs the driver and then queries its status two ways: on the console, and with
            // /windowhandle, where the status goes to a message owned by that window.
            Run("/installdiskdriver", "/silent");
            Assert.DoesNotContain("NotInstalled", Run("/checkdiskdriver"));
            var shown = new System.Collections.Generic.List<string>();
            using (var window = new System.Windows.Forms.Form())
            using (UiTests.Answer("OK", shown))
            {
                window.Show();
                // With a window handle the console output is empty; the status text is captured in
                // shown by UiTests.Answer, which answers OK.
                Assert.Equal(string.Empty, Run("/checkdiskdriver", "/windowhandle", window.Handle.ToString()));
            }
            Assert.Contains("Driver status: dsRunning", shown.Single());
            // After removal the status reads NotInstalled again.
            Run("/removediskdriver", "/silent");
            Assert.Contains("NotInstalled", Run("/checkdiskdriver"));
        }

        [Fact]
        public void License_ActivationAndTrialAreRefused()
        {
            int exitCode;
            // Both a key activation and a trial request are refused and exit with
            // ExitCodes.Failure; /releaselicense also fails, and /licenseinfo prints only a
            // newline.
            Assert.Contains("refused", Run(out exitCode, "/license", "-email", "user@example.com", "-key", "KEY"));
            Assert.Equal(ExitCodes.Failure, exitCode);
            Assert.Contains("refused", Run(out exitCode, "/license", "-email", "user@example.com", "-trial"));
            Assert.Equal(ExitCodes.Failure, exitCode);
            Run(out exitCode, "/releaselicense", "/silent");
            Assert.Equal(ExitCodes.Failure, exitCode);
            Assert.Equal(Environment.NewLine, Run("/licenseinfo"));
        }

        [Fact]
        public void Gateway_ModeIsSavedToTheProductConfig()
        {
            // The mode is written to the product config file, so it is read back with
            // ProductConfig.Load from AppContext.ProductConfigPath.
            Run("/gateway", "-mode", "client");
            Assert.Equal(ProductCommonMode.Client, ProductConfig.Load(AppContext.ProductConfigPath).CommonMode);
        }

        [Fact]
        public void Gateway_AdEnableAddsOneGatewayAccount()
        {
            // Enabling the AD gateway twice with different endpoints must update the one gateway
            // account instead of adding another: afterwards it holds the second URL and the
            // collection has a single entry.
            Run("/gateway", "-adenable", "-adendpoint", "http://127.0.0.1:8080/");
            Run("/gateway", "-adenable", "-adendpoint", "http://127.0.0.1:8081/");
            AppContext.Reload();
            Assert.True(AppContext.Options.ActiveDirectoryGateway);
            Settings account = AppContext.UserConfig.GetADAccount();
            Assert.Equal("http://127.0.0.1:8081/", account.SGSettings.ServiceUrl);
            Assert.Single(AppContext.UserConfig.SettingsCollection);
        }

        [Fact]
        public void Accounts_AddEditDelete()
        {
            Settings account = AddAccount("first");
            Assert.Equal("AK", ((S3Settings)account).AWSKey);

            // The rename means the account is looked up afterwards by its ID, not by its name.
            Run("/editaccount", "-name", "first", "-newname", "renamed", "-secretkey", "SK2");
            AppContext.Reload();
            Assert.Equal("SK2", ((S3Settings)AppContext.UserConfig.GetById(account.ID)).AWSSecret);

            AddAccount("second");
            int exitCode;
            // Names are handled in order and handling stops at the first unknown name: 'renamed'
            // is deleted, 'missing' fails the command, and 'second' is left in place, as the final
            // assertion shows.
            Run(out exitCode, "/deleteaccount", "renamed", "missing", "second");
            Assert.Equal(ExitCodes.Failure, exitCode);
            AppContext.Reload();
            Assert.Equal(new[] { "second" }, AppContext.UserConfig.SettingsCollection.Select(s => s.Name));
        }

        [Fact]
        public void Accounts_EachListedTypeAddsItsSettings()
        {
            // One account per type name, read back in the order added; Swift is stored as
            // OpenStackSettings and GoogleBlob as GoogleSettings.
            Run("/addaccount", "-name", "azure", "-type", "Azure", "-accesskey", "account", "-secretkey", "key");
            Run("/addaccount", "-name", "google", "-type", "GoogleBlob", "-accesskey", "AK", "-secretkey", "SK");
            Run("/addaccount", "-name", "swift", "-type", "Swift", "-accesskey", "user", "-secretkey", "key");
            Run("/addaccount", "-name", "numergy", "-type", "Numergy", "-accesskey", "AK", "-secretkey", "SK");
            AppContext.Reload();
            Assert.Equal(new[] { typeof(AzureSettings), typeof(GoogleSettings), typeof(OpenStackSettings), typeof(NumergySettings) },
                AppContext.UserConfig.SettingsCollection.Select(s => s.GetType()));
        }

        [Fact]
        public void Drives_AddEditRemove()
        {
            AddAccount("acc");
            // Maps P to /bucket; the edit then moves it to Q and sets the label, and Single checks
            // that the edit changed the drive in place and did not add a second one.
            Run("/adddrive", "-letter", "P", "-account", "acc", "-path", "/bucket", "-mounttype", "local");
            Run("/editdrive", "-letter", "P", "-newletter", "Q", "-label", "Data");
            AppContext.Reload();
            MappedDriveSettings drive = AppContext.MappedDriveSettings.MappedDriveCollection.Single();
            Assert.Equal("Q", drive.DriveLetter);
            Assert.Equal("Data", drive.VolumeLabel);

            // /removedrive accepts the letter followed by a colon.
            Run("/removedrive", "Q:");
            AppContext.Reload();
            Assert.Empty(AppContext.MappedDriveSettings.MappedDriveCollection);
        }

        [Fact]
        public void Drives_MountUnmountAndClearCacheFailWithoutHost()
        {
            AddAccount("acc");
            Run("/adddrive", "-letter", "P", "-account", "acc", "-path", "/bucket", "-mounttype", "local");
            int exitCode;
            // With no running host, mount, unmount and clearcache each exit with Failure.
            foreach (string command in new[] { "/mount", "/unmount", "/clearcache" })
            {
                Run(out exitCode, command, "P");
                Assert.Equal(ExitCodes.Failure, exitCode);
            }
        }

        [Fact]
        public void Proxy_SpecifiedProxyIsSaved()
        {
            // '-use usespecified' sets UseProxy and clears UseDefault; the password reads back as
            // the plain text given.
            Run("/proxy", "-use", "usespecified", "-address", "127.0.0.1", "-port", "3128", "-auth", "true", "-user", "u", "-password", "p");
            AppContext.Reload();
            ProxySettings proxy = AppContext.UserConfig.ProxySettings;
            Assert.True(proxy.UseProxy);
            Assert.False(proxy.UseDefault);
            Assert.Equal("127.0.0.1", proxy.Address);
            Assert.Equal(3128, proxy.Port);
            Assert.True(proxy.UseAuthentication);
            Assert.Equal("p", proxy.Password);
        }
    }

    /// <summary>
    /// The console tool's drive commands against a running host.
    /// </summary>
    public class ConsoleToolHostTests : IClassFixture<HostFixture>
    {
        /// <summary>
        /// xUnit shares one HostFixture among this class's tests; pointing
        /// AppContext.SettingsFolder at its folder makes the commands read the host's
        /// configuration, in which Y is not mounted at startup.
        /// </summary>
        public ConsoleToolHostTests(HostFixture fixture)
        {
            AppContext.SettingsFolder = fixture.Folder;
        }

        [Fact]
        public void Drives_MountAndUnmountThroughTheHost()
        {
            Assert.Contains("Drive Y is mounted.", ConsoleToolTests.Run("/mount", "Y"));
            Assert.Contains("Drive Y is unmounted.", ConsoleToolTests.Run("/unmount", "Y"));
        }
    }
}
