using System.Windows.Forms;
using TorbeRo.Client.Options;

namespace TorbeRo.Drive.UI.Controls.Options.Accounts
{
    /// <summary>
    /// Editor of S3-compatible accounts: the S3 keys plus the service endpoint.
    /// </summary>
    [System.Reflection.Obfuscation]
    public class ScalityOptions : S3Options
    {
        private readonly TextBox txtServicePoint;

        public ScalityOptions()
        {
            txtServicePoint = AddTextRow("Service point:", 2, false);
            // The machine's IAM role is Amazon's; the row it took holds the endpoint.
            chkUseIamRole.Visible = false;
        }

        public override bool IsValid
        {
            get
            {
                if (!base.IsValid)
                {
                    return false;
                }
                if (txtServicePoint.Text.Trim().Length == 0)
                {
                    m_errorMessage = "Specify the service point.";
                    m_invalidControl = txtServicePoint;
                    return false;
                }
                return true;
            }
        }

        protected override void InitMore(S3SettingsBase settings)
        {
            txtServicePoint.Text = settings.ServicePoint;
        }

        protected override void ApplyMore(S3SettingsBase settings)
        {
            settings.ServicePoint = txtServicePoint.Text.Trim();
        }
    }
}
