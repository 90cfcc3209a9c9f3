/*
 * Keeps a bandwidth control in step with the stored upload limit. Init copies the stored enabled
 * flag and limit into the control, user edits reach the base class through OnChanged, and Apply
 * writes the control's state back. Init is meant to run before Apply so the control starts from
 * stored values.
 */
using System;
using System.Windows.Forms;
using TorbeRo.Drive.Options;

namespace TorbeRo.Drive.UI.Controls.Options
{
    [System.Reflection.Obfuscation]
    public partial class BandwidthOptions : BaseOptions
    {
        public BandwidthOptions()
        {
            InitializeComponent();
        }

        public override bool IsRestartService
        {
            get { return true; }
        }
        public override void Init()
        {
            // Held true while stored values are loaded, so any Changed events raised by these
            // assignments fire with the flag set.
            m_skipOnChanged = true;

            // The control's Unlimited is the inverse of the stored enabled flag.
            bandwidthUpload.Unlimited = !OptionBandwidth.BandwidthLimitEnabled;
            bandwidthUpload.MaxSpeed = OptionBandwidth.BandwidthLimit;

            m_skipOnChanged = false;
            IsInit = true;
        }
        
        public override bool Apply()
        {
            OptionBandwidth.BandwidthLimitEnabled = !bandwidthUpload.Unlimited;

            // When unlimited is chosen, the stored limit keeps its old value, and Init will show
            // that value again the next time it runs.
            if (OptionBandwidth.BandwidthLimitEnabled)
            {
                OptionBandwidth.BandwidthLimit = bandwidthUpload.MaxSpeed;
            }

            m_isChanged = false;
            return true;
        }

        private void bandwidthUpload_Changed(object sender, EventArgs e)
        {
            OnChanged();
        }

        private Base.Options.Bandwidth OptionBandwidth
        {
            get
            {
                if (AppContext.Options.ActiveDirectoryGateway)
                    return AppContext.MappedDriveSettings.Bandwidth;

                if (AppContext.CurrentProductConfig.CommonMode == ProductCommonMode.Normal)
                {
                    return AppContext.MappedDriveSettings.Bandwidth;
                }
                else return AppContext.MappedDriveSettings.Bandwidth;                    
                
            }
        }
    }
}
