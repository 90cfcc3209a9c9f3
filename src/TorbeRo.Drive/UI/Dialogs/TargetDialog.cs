/*
 * Hosts one TargetControl and keeps OK enabled only while that control reports a valid filter.
 * Filter passes straight through to the control, so reading it returns whatever the user has
 * edited. Setting SelectedAccount also hides the distribution section for any storage type other
 * than Amazon.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TorbeRo.Base;
using TorbeRo.Client.Options.UploadRules;
using TorbeRo.Drive.UI.Controls.Filter;
using TorbeRo.Shared.Dialogs;

namespace TorbeRo.Drive.UI.Dialogs
{
    /// <summary>
    /// Edits where an upload rule applies (its bucket filter).
    /// </summary>
    [System.Reflection.Obfuscation]
    public class TargetDialog : BaseDialog
    {
        private readonly TargetControl targetControl;

        public TargetDialog()
        {
            ClientSize = new Size(384, 240);
            Text = Properties.Resources.strSelectBuckets;
            targetControl = new TargetControl { Location = new Point(12, 12), AutoOpenFilterDialog = true, Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            // OK is refreshed only when the control raises Changed, so until then it keeps its
            // earlier enabled state.
            targetControl.Changed += (s, e) => btnOK.Enabled = targetControl.IsValid;
            Controls.Add(targetControl);
        }

        public BucketFilter Filter
        {
            get { return targetControl.BucketFilter; }
            set { targetControl.BucketFilter = value; }
        }

        public CloudAccount SelectedAccount
        {
            set
            {
                targetControl.SelectedAccount = value;
                // A null account throws here. The setter only ever hides the distribution section,
                // so setting an Amazon account afterwards does not bring it back.
                if (value.GetStorage().CloudType != CloudType.Amazon)
                {
                    targetControl.HideDistribution();
                }
            }
        }
    }
}
