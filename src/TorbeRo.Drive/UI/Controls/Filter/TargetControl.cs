/*
 * Edits a rule's target as a BucketFilter chosen by one of five radio buttons, two of which carry
 * a bucket list held in a ChooseBox. Checking a radio runs UpdateState, which enables only the
 * matching list, may open the bucket picker, and raises Changed; edits to either list raise
 * Changed too. The BucketFilter setter sets m_onInit so these handlers stay quiet until one final
 * UpdateState. SelectedAccount supplies the storage-specific wording and, through the picker, the
 * bucket names.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TorbeRo.Client.Options.UploadRules;
using TorbeRo.Drive.UI.Utils;
using TorbeRo.Shared.Dialogs;

namespace TorbeRo.Drive.UI.Controls.Filter
{
    /// <summary>
    /// Where a rule applies: any bucket of the account, only the listed buckets, any bucket but
    /// the listed ones, or (Amazon) the distributions.
    /// </summary>
    [System.Reflection.Obfuscation]
    public class TargetControl : UserControl
    {
        private readonly RadioButton rdbAny;
        private readonly RadioButton rdbInclude;
        private readonly RadioButton rdbExclude;
        private readonly RadioButton rdbAnyDistribution;
        private readonly RadioButton rdbExceptDistribution;
        private readonly ChooseBox chooseInclude;
        private readonly ChooseBox chooseExclude;
        /// <summary>
        /// Source of the picker's bucket names; while null, the list buttons do nothing.
        /// </summary>
        private CloudAccount m_account;
        /// <summary>
        /// True only inside the BucketFilter setter; it blocks both Changed and the automatic
        /// picker.
        /// </summary>
        private bool m_onInit;

        public event EventHandler Changed;

        public TargetControl()
        {
            // Radios sit 23 px apart, with each list indented under its radio; 168 px is the last
            // radio's top (144) plus its 20 px height and 4 px to spare.
            Size = new Size(360, 168);
            var texts = new SpecificStorageText();
            rdbAny = AddRadio(texts.AnyBucketText, 0);
            rdbInclude = AddRadio(texts.SpecificBucketText, 23);
            chooseInclude = AddChooseBox(46);
            rdbExclude = AddRadio(texts.ExceptBucketText, 72);
            chooseExclude = AddChooseBox(95);
            rdbAnyDistribution = AddRadio(Properties.Resources.strRuleAnyCloudFront, 121);
            rdbExceptDistribution = AddRadio(Properties.Resources.strRuleExceptCloudFront, 144);
            // This already runs UpdateState(true), but AutoOpenFilterDialog is still false and
            // nothing has subscribed to Changed yet, so it only picks the default.
            rdbAny.Checked = true;
            UpdateState(false);
        }

        [DefaultValue(false)]
        public bool AutoOpenFilterDialog { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CloudAccount SelectedAccount
        {
            get { return m_account; }
            set
            {
                m_account = value;
                StorageResources storage;
                // A null account, or one whose storage type isn't registered, keeps the wording
                // already shown.
                if (value != null && CloudStorageHelper.StoragesResources.TryGetValue(value.GetStorage().CloudType, out storage))
                {
                    rdbAny.Text = storage.UiSpecificText.AnyBucketText;
                    rdbInclude.Text = storage.UiSpecificText.SpecificBucketText;
                    rdbExclude.Text = storage.UiSpecificText.ExceptBucketText;
                    chooseInclude.DialogTitle = chooseExclude.DialogTitle = storage.UiSpecificText.SelectBucketsText;
                    chooseInclude.DialogDescription = chooseExclude.DialogDescription = storage.UiSpecificText.SelectBucketsDescription;
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BucketFilter BucketFilter
        {
            get
            {
                // With rdbAny checked no branch runs, and the filter keeps the FilterType a new
                // BucketFilter starts with.
                var filter = new BucketFilter();
                if (rdbInclude.Checked)
                {
                    // The list is copied, so the returned filter doesn't share the box's Items
                    // list.
                    filter.FilterType = BucketSelection.ToStorage;
                    filter.Buckets = new List<string>(chooseInclude.Items);
                }
                else if (rdbExclude.Checked)
                {
                    filter.FilterType = BucketSelection.ExceptStorage;
                    filter.Buckets = new List<string>(chooseExclude.Items);
                }
                else if (rdbAnyDistribution.Checked)
                {
                    filter.FilterType = BucketSelection.AnyDistribution;
                }
                else if (rdbExceptDistribution.Checked)
                {
                    filter.FilterType = BucketSelection.ExceptDistribution;
                }
                return filter;
            }
            set
            {
                m_onInit = true;
                BucketFilter filter = value ?? new BucketFilter();
                // Only the list matching the type is filled; the other is cleared, since ChooseBox
                // turns null into an empty list. For example, ExceptStorage with ["a","b"] leaves
                // the include box empty and shows "a; b" in the exclude box.
                chooseInclude.Items = filter.FilterType == BucketSelection.ToStorage ? new List<string>(filter.Buckets) : null;
                chooseExclude.Items = filter.FilterType == BucketSelection.ExceptStorage ? new List<string>(filter.Buckets) : null;
                switch (filter.FilterType)
                {
                    case BucketSelection.ToStorage:
                        rdbInclude.Checked = true;
                        break;
                    case BucketSelection.ExceptStorage:
                        rdbExclude.Checked = true;
                        break;
                    case BucketSelection.AnyDistribution:
                        rdbAnyDistribution.Checked = true;
                        break;
                    case BucketSelection.ExceptDistribution:
                        rdbExceptDistribution.Checked = true;
                        break;
                    default:
                        rdbAny.Checked = true;
                        break;
                }
                m_onInit = false;
                // Once loading is over, this single call sets which list is enabled and raises
                // Changed once, without opening the picker.
                UpdateState(false);
            }
        }

        public bool IsValid
        {
            get
            {
                // A list choice with an empty list is invalid; the other three choices are always
                // valid.
                return (!rdbInclude.Checked || chooseInclude.Items.Count > 0)
                    && (!rdbExclude.Checked || chooseExclude.Items.Count > 0);
            }
        }

        /// <summary>
        /// Distributions are Amazon's: other storages offer only buckets.
        /// </summary>
        public void HideDistribution()
        {
            // A hidden choice can't stay selected, so the selection falls back to rdbAny, which
            // itself raises Changed through UpdateState.
            if (rdbAnyDistribution.Checked || rdbExceptDistribution.Checked)
            {
                rdbAny.Checked = true;
            }
            rdbAnyDistribution.Visible = rdbExceptDistribution.Visible = false;
            // The first distribution radio's top (121) becomes the height, which cuts the control
            // off just below the exclude list (95 + 21).
            Height = rdbAnyDistribution.Top;
        }

        private RadioButton AddRadio(string text, int top)
        {
            var radio = new RadioButton { Text = text, Location = new Point(0, top), Size = new Size(350, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            radio.CheckedChanged += (s, e) =>
            {
                // Unchecking the previous radio raises CheckedChanged too; acting only on the
                // newly checked one keeps UpdateState to one call per switch.
                if (radio.Checked)
                {
                    UpdateState(true);
                }
            };
            Controls.Add(radio);
            return radio;
        }

        private ChooseBox AddChooseBox(int top)
        {
            var box = new ChooseBox { Location = new Point(20, top), Size = new Size(330, 21), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            box.DialogShow += chooseBox_DialogShow;
            // ChooseBox passes on its text box's TextChanged, so replacing a list's Items changes
            // its text and raises Changed here.
            box.TextChanged += (s, e) => OnChanged();
            Controls.Add(box);
            return box;
        }

        private void UpdateState(bool userChange)
        {
            chooseInclude.Enabled = rdbInclude.Checked;
            chooseExclude.Enabled = rdbExclude.Checked;
            // The picker opens only when a user switches to a list choice whose list is still
            // empty, and only with AutoOpenFilterDialog on.
            if (userChange && !m_onInit && AutoOpenFilterDialog)
            {
                ChooseBox box = rdbInclude.Checked ? chooseInclude : rdbExclude.Checked ? chooseExclude : null;
                if (box != null && box.Items.Count == 0)
                {
                    box.Edit();
                }
            }
            OnChanged();
        }

        private void OnChanged()
        {
            if (!m_onInit && Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Picks buckets from those the account lists.
        /// </summary>
        private void chooseBox_DialogShow(object sender, DialogShowEventArgs e)
        {
            var box = (ChooseBox)sender;
            if (m_account == null)
            {
                return;
            }
            string[] names;
            try
            {
                // Names are fetched each time the picker opens. On failure, the error is shown
                // with the form's title (or this control's text) as caption, and the list is left
                // as it was.
                names = m_account.GetClient().ListBuckets().Select(b => b.DisplayName).ToArray();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.ShowError(this, ex.Message, FindForm() != null ? FindForm().Text : Text);
                return;
            }
            // The picker pre-checks names already in the list, and on OK the list becomes exactly
            // the checked names. So a saved name the account no longer lists is dropped: with
            // ["x","old"] and listed names x and y, x starts checked, and checking y gives
            // ["x","y"].
            using (var dialog = new BucketPicker(e.GetTitle(), e.GetDescription(), names, box.Items))
            {
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    box.Items = dialog.Selected;
                }
            }
        }

        private class BucketPicker : BaseDialog
        {
            private readonly CheckedListBox lstBuckets;

            public BucketPicker(string title, string description, string[] names, List<string> selected)
            {
                Text = title;
                var lblDescription = new Label { Text = description, Dock = DockStyle.Top, Height = 24 };
                lstBuckets = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
                foreach (string name in names)
                {
                    lstBuckets.Items.Add(name, selected.Contains(name));
                }
                Controls.Add(lstBuckets);
                Controls.Add(lblDescription);
                // Keeps the fill-docked list at the front, so the top-docked label is laid out
                // first and the list takes the space below it.
                lstBuckets.BringToFront();
                ClientSize = new Size(320, 280);
            }

            public List<string> Selected
            {
                // The checked names in their listed order, as a new list.
                get { return lstBuckets.CheckedItems.Cast<string>().ToList(); }
            }
        }
    }
}
