/*
 * Opens the dialogs of the UI library directly on the test thread, without a tray, and drives them
 * by control name. Each test gets a fresh settings folder from SettingsFolder, finds controls by a
 * depth-first walk, clicks them with PerformClick and checks the settings objects or files left
 * behind. Message boxes block the thread that shows them, so a WinForms timer answers them: its
 * Tick runs from the modal loop of the box itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TorbeRo.Client.Options;
using TorbeRo.Drive.UI.Dialogs;
using Xunit;

namespace TorbeRo.Drive.Tests
{
    /// <summary>
    /// The UI library's screens, opened on the display (the tests run under xvfb-run).
    /// </summary>
    public class UiTests : SettingsFolder
    {
        private static IEnumerable<Control> All(Control root)
        {
            foreach (Control c in root.Controls)
            {
                yield return c;
                foreach (Control d in All(c))
                {
                    yield return d;
                }
            }
        }

        /// <summary>
        /// First throws when no control has that name, which fails the test.
        /// </summary>
        private static T Find<T>(Control root, string name) where T : Control
        {
            return All(root).OfType<T>().First(c => c.Name == name);
        }

        /// <summary>
        /// Answers every message box that opens with the given button, keeping their messages.
        /// </summary>
        internal static Timer Answer(string button, List<string> texts = null)
        {
            // The timer ticks on the message loop of the creating thread, which a modal box keeps
            // pumping; every 100 ms it answers all boxes whose type name contains "MessageBox",
            // reading each text before the click. Disposing the timer in a using stops it.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    if (texts != null)
                    {
                        texts.Add((string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box));
                    }
                    All(box).OfType<Button>().First(b => b.Text.Replace("&", string.Empty) == button).PerformClick();
                }
            };
            timer.Start();
            return timer;
        }

        private static OptionsDialog OpenOptionsWithThreadCount(int threads)
        {
            var options = new OptionsDialog();
            options.Show();
            TabControl tabs = All(options).OfType<TabControl>().First();
            // The third page holds the thread count.
            tabs.SelectedIndex = 2;
            Find<NumericUpDown>(tabs.TabPages[2], "numThreadCount").Value = threads;
            return options;
        }

        [Fact]
        public void Options_OkSavesThePages()
        {
            // Any question raised when OK is clicked is answered No.
            using (Answer("No"))
            using (OptionsDialog options = OpenOptionsWithThreadCount(7))
            {
                Find<Button>(options, "btnOK").PerformClick();
            }
            // Reloads from the test's folder, so 7 shows that OK wrote the value to disk.
            AppContext.Reload();
            Assert.Equal(7, AppContext.MappedDriveSettings.QueueSettings.ThreadCount);
        }

        [Fact]
        public void Options_CancelSavesNothing()
        {
            using (OptionsDialog options = OpenOptionsWithThreadCount(7))
            {
                Find<Button>(options, "btnCancel").PerformClick();
            }
            // Cancel writes no mapped drives file.
            Assert.False(File.Exists(AppContext.MappedDrivesFilePath));
        }

        [Fact]
        public void AccountEditors_LoadAndSaveTheirSettings()
        {
            // One account of each of the four kinds, each edited in turn.
            var accounts = new Settings[]
            {
                new AzureSettings { Name = "Azure", Account = "account1", SharedKey = "key1" },
                new FtpSettings { Name = "Ftp", FtpServer = "ftp.local", UserName = "user1", Password = "pass1" },
                new OpenStackSettings { Name = "Swift", UserName = "user2", ApiKey = "key2", AuthEndpoint = "https://keystone.local/v2.0", AuthType = OpenStackSettings.AuthTypes.Keystone_v2_0, Tenant = "tenant2" },
                new S3Settings { Name = "S3", AWSKey = "key3", AWSSecret = "secret3" },
            };
            foreach (Settings account in accounts)
            {
                string name = account.Name;
                using (var editor = new EditStorageAccount { AccountSettings = account })
                {
                    editor.Show();
                    Assert.Equal(name, Find<TextBox>(editor, "txtName").Text);
                    Find<TextBox>(editor, "txtName").Text = name + " edited";
                    Find<Button>(editor, "btnOK").PerformClick();
                    Assert.Equal(DialogResult.OK, editor.DialogResult);
                    Assert.Equal(name + " edited", editor.AccountSettings.Name);
                }
            }
            // Fields with no box in the name check, the Azure key and the OpenStack tenant,
            // survive the editor's round trip.
            Assert.Equal("key1", ((AzureSettings)accounts[0]).SharedKey);
            Assert.Equal("tenant2", ((OpenStackSettings)accounts[2]).Tenant);
        }

        [Fact]
        public void AccountEditors_KeepRefusedInputOpen()
        {
            var account = new S3Settings { Name = "S3", AWSKey = "key3", AWSSecret = "secret3" };
            using (Answer("OK"))
            {
                // Both the add and the edit editor get an empty name, which they must refuse.
                foreach (EditStorageAccount editor in new[] { new AddStorageAccount(), new EditStorageAccount { AccountSettings = account } })
                using (editor)
                {
                    bool keptOpen = false;
                    Find<TextBox>(editor, "txtName").Text = string.Empty;
                    // OK is clicked once the dialog is shown; the refusal's box is answered by the
                    // timer, and BeginInvoke queues the check after it, so keptOpen is true only
                    // if the editor stayed visible.
                    editor.Shown += (s, e) =>
                    {
                        Find<Button>(editor, "btnOK").PerformClick();
                        editor.BeginInvoke(new Action(() => { keptOpen = editor.Visible; editor.Close(); }));
                    };
                    editor.ShowDialog();
                    Assert.True(keptOpen);
                }
            }
            // The refused input added no account and left the edited one's name unchanged.
            Assert.Empty(AppContext.UserConfig.SettingsCollection);
            Assert.Equal("S3", account.Name);
        }

        [Fact]
        public void RulesPage_ShowsTheSelectedRulesPanel()
        {
            var account = new S3Settings { Name = "S3", AWSKey = "key3", AWSSecret = "secret3" };
            AppContext.UserConfig.SettingsCollection.Add(account);
            // An HTTP headers rule for that account, so the rules list has one row.
            AppContext.CommonRules.Rules.Add(new TorbeRo.Client.Options.UploadRules.HttpHeadersRules { AccountID = account.ID });
            using (var options = new OptionsDialog())
            {
                options.Show();
                TabControl tabs = All(options).OfType<TabControl>().First();
                // The sixth page holds the rules.
                tabs.SelectedIndex = 5;
                Find<ListView>(tabs.SelectedTab, "lvRules").Items[0].Selected = true;
                Panel rule = Find<Panel>(tabs.SelectedTab, "panelRules");
                Assert.True(Find<Control>(rule, "setHttpHeader").Visible);
                // The rule panel ends below the description label and inside its parent, so it is
                // not cut off.
                Assert.InRange(rule.Bottom, Find<Label>(tabs.SelectedTab, "lblRuleDescription").Bottom, rule.Parent.ClientSize.Height);
            }
        }

        [Fact]
        public void RuleDialog_EditsAStoredCompressionRule()
        {
            var account = new S3Settings { Name = "S3", AWSKey = "key3", AWSSecret = "secret3" };
            using (var dialog = new TorbeRo.Drive.UI.UploadRules.RuleDialog())
            {
                dialog.SelectedAccount = CloudInstanceFactory.Create(account);
                dialog.Rule = new TorbeRo.Client.Options.UploadRules.CompressionRules { AccountID = account.ID };
                // Setting a stored compression rule selects an action in the list.
                Assert.NotNull(Find<ComboBox>(dialog, "cmbAction").SelectedItem);
            }
        }

        [Fact]
        public void About_OffersThePurchaseWhenUnlicensed()
        {
            using (var about = new About())
            {
                about.Show();
                Assert.True(Find<LinkLabel>(about, "linkBuyProduct").Visible);
                // The version label starts with "Build".
                Assert.StartsWith("Build", Find<Label>(about, "lblVersion").Text);
            }
        }

        [Fact]
        public void Activation_RegisterIsRefused()
        {
            var texts = new List<string>();
            // Answers each box with OK and collects its text.
            using (Answer("OK", texts))
            using (var banner = new UnregisteredForm())
            {
                banner.Show();
                Find<TextBox>(banner, "txtUserName").Text = "Tester";
                Find<TextBox>(banner, "txtEmail").Text = "tester@example.com";
                Find<TextBox>(banner, "txtRegisterKey").Text = "ABCD-1234";
                Find<Button>(banner, "btnOK").PerformClick();
            }
            Assert.Contains("The registration key is not valid.", texts);
            // The refused key is not written to the licence file.
            Assert.DoesNotContain("ABCD-1234", File.ReadAllText(LicenseSettings.FilePath));
        }

        [Fact]
        public void SmallDialogs_ReturnTheirValues()
        {
            using (var types = new SelectFileTypesDialog { Filter = new SyncFilter { FilterType = FilterTypes.IncludeFiles, Filters = new List<string> { "*.jpg" } } })
            {
                types.Show();
                // Choosing all files turns the *.jpg include filter into no filter.
                Find<RadioButton>(types, "rdbAll").PerformClick();
                Find<Button>(types, "btnOK").PerformClick();
                Assert.Equal(FilterTypes.DontUseFilter, types.Filter.FilterType);
            }
            using (var advanced = new MappedDriveAdvancedOptionsDialog())
            {
                advanced.SetSettings(new TorbeRo.Drive.Options.MappedDriveSettings());
                advanced.Show();
                // Ticks the checkbox whose caption contains "compression", and GetSettings then
                // reports compression on.
                All(advanced).OfType<CheckBox>().First(c => c.Text.Contains("compression")).Checked = true;
                Find<Button>(advanced, "btnOK").PerformClick();
                Assert.True(advanced.GetSettings().UseCompression);
            }
        }
    }
}
