/*
 * Dialog that lists one drop-down entry per value in the profile's c() map and selects or reports
 * an entry by its B() value. SetProfile must run before SelectByName, because the fallback match
 * reads the profile's F() value. Matching tries the requested name first, then F()'s B(), and
 * leaves no selection if neither matches.
 */
namespace TorbeRo.Drive.UI.Dialogs
{
    using TorbeRo.Drive;
    using TorbeRo.Shared.Dialogs;
    using Localization;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;

    public class S3EditFormAdvanced : BaseDialog
    {
        private S3Profile profile;
        private IContainer components;
        private Label label;
        private ComboBox comboBox;
        private CheckBox checkBox;

        public S3EditFormAdvanced()
        {
            this.InitializeComponent();
        }

        public S3Profile GetProfile()
        {
            return this.profile;
        }

        public void SetProfile(S3Profile value)
        {
            this.profile = value;
            // Clearing first keeps repeated SetProfile calls from stacking up entries from earlier
            // profiles.
            this.comboBox.Items.Clear();
            foreach (KeyValuePair<ProfileKey, BucketInfo2> entry in this.GetProfile().c())
            {
                this.comboBox.Items.Add(new ProfileItem(entry.Value));
            }
        }

        public string GetSelectedName()
        {
            // An item must be selected: with none, SelectedItem is null and the GetBucketInfo call
            // throws.
            return ((ProfileItem) this.comboBox.SelectedItem).GetBucketInfo().B();
        }

        public void SelectByName(string name)
        {
            NameMatcher nameMatcher = new NameMatcher();
            nameMatcher.Name = name;
            // FirstOrDefault follows list order, so when several entries share the name the one
            // added first wins. A null result means no entry matched.
            ProfileItem item = this.comboBox.Items.Cast<ProfileItem>().FirstOrDefault<ProfileItem>(new Func<ProfileItem, bool>(nameMatcher.Matches));
            if (item == null)
            {
                FallbackMatcher fallbackMatcher = new FallbackMatcher();
                fallbackMatcher.nameMatcher = nameMatcher;
                fallbackMatcher.targetBucket = this.GetProfile().F();
                item = this.comboBox.Items.Cast<ProfileItem>().FirstOrDefault<ProfileItem>(new Func<ProfileItem, bool>(fallbackMatcher.Matches));
            }
            // A null item clears the drop-down's selection.
            this.comboBox.SelectedItem = item;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each SetChildIndex call moves a control to the front, so the check box ends on top and
        /// ButtonsPanel lowest of these four.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(S3EditFormAdvanced));
            this.label = new Label();
            this.comboBox = new ComboBox();
            this.checkBox = new CheckBox();
            this.ButtonsPanel.SuspendLayout();
            base.SuspendLayout();
            manager.ApplyResources(this.btnCancel, StringTable.Entry74());
            manager.ApplyResources(this.btnOK, StringTable.Entry75());
            manager.ApplyResources(this.bottomLine, StringTable.Entry76());
            manager.ApplyResources(this.ButtonsPanel, StringTable.Entry77());
            manager.ApplyResources(this.label, StringTable.Entry116());
            this.label.Name = StringTable.Entry116();
            manager.ApplyResources(this.comboBox, StringTable.Entry117());
            this.comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox.FormattingEnabled = true;
            this.comboBox.Name = StringTable.Entry117();
            manager.ApplyResources(this.checkBox, StringTable.Entry118());
            this.checkBox.Name = StringTable.Entry118();
            this.checkBox.UseVisualStyleBackColor = true;
            manager.ApplyResources(this, StringTable.Entry14());
            base.Controls.Add(this.checkBox);
            base.Controls.Add(this.comboBox);
            base.Controls.Add(this.label);
            base.Name = StringTable.Entry119();
            base.Controls.SetChildIndex(this.ButtonsPanel, 0);
            base.Controls.SetChildIndex(this.label, 0);
            base.Controls.SetChildIndex(this.comboBox, 0);
            base.Controls.SetChildIndex(this.checkBox, 0);
            this.ButtonsPanel.ResumeLayout(false);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Wraps one bucket entry; the drop-down shows its ToString text, which is a().
        /// </summary>
        private class ProfileItem
        {
            private BucketInfo2 bucketInfo;

            public BucketInfo2 GetBucketInfo()
            {
                return this.bucketInfo;
            }

            private void SetBucketInfo(BucketInfo2 value)
            {
                this.bucketInfo = value;
            }

            public ProfileItem(BucketInfo2 value)
            {
                this.SetBucketInfo(value);
            }

            public override string ToString()
            {
                return this.GetBucketInfo().a();
            }
        }

        private sealed class NameMatcher
        {
            public string Name;

            public bool Matches(ProfileItem item)
            {
                // Plain string equality, so case and whitespace must match exactly.
                return (item.GetBucketInfo().B() == this.Name);
            }
        }

        private sealed class FallbackMatcher
        {
            public S3EditFormAdvanced.NameMatcher nameMatcher;
            public BucketInfo2 targetBucket;

            public bool Matches(S3EditFormAdvanced.ProfileItem item)
            {
                // Compares each entry against targetBucket's B(), so targetBucket must be set
                // before this runs.
                return (item.GetBucketInfo().B() == this.targetBucket.B());
            }
        }
    }
}
