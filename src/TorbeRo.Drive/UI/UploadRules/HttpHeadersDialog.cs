/*
 * Dialog that hosts one HttpHeadersControl and passes its Headers and KeepHeadersType straight
 * through, so reads and writes act on the control's state. The dialog also follows the control's
 * Changed event to decide whether OK can be pressed.
 */
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using TorbeRo.Base.HttpUtil;
using TorbeRo.Shared.Dialogs;
using System.Collections.Generic;

namespace TorbeRo.Drive.UI.UploadRules
{
    /// <summary>
    /// Headers dialog
    /// </summary>
    [Obfuscation(Exclude = false, Feature = "renaming")]
    public class HttpHeadersDialog : BaseDialog
    {
        private IContainer components;
        private HttpHeadersControl httpHeadersControl;

        /// <summary>
        /// Dialog consturctor
        /// </summary>
        public HttpHeadersDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Headers data
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Localizable(false)]
        [DefaultValue(null)]
        public List<HttpFileHeader> Headers
        {
            // Returns the control's newly built list, so changing it later does not affect the
            // dialog.
            get { return this.httpHeadersControl.Headers; }
            set { this.httpHeadersControl.Headers = value; }
        }

        /// <summary>
        /// Keep or Reset Headers
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Localizable(false)]
        public KeepHeadersType KeepHeadersType
        {
            get { return httpHeadersControl.KeepHeadersType; }
            set { httpHeadersControl.KeepHeadersType = value; }
        }

        private void httpHeadersControl_Changed(object sender, System.EventArgs e)
        {
            // OK is enabled only while at least one header is listed. Assigning Headers raises
            // Changed, so setting Headers, including to null, also sets this state.
            this.btnOK.Enabled = !httpHeadersControl.Empty;

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(HttpHeadersDialog));
            this.httpHeadersControl = new HttpHeadersControl();
            this.ButtonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            // 
            // bottomLine
            // 
            resources.ApplyResources(this.bottomLine, "bottomLine");
            // 
            // ButtonsPanel
            // 
            resources.ApplyResources(this.ButtonsPanel, "ButtonsPanel");
            // 
            // httpHeadersControl
            // 
            resources.ApplyResources(this.httpHeadersControl, "httpHeadersControl");
            this.httpHeadersControl.Name = "httpHeadersControl";
            this.httpHeadersControl.Changed += new System.EventHandler(this.httpHeadersControl_Changed);
            // 
            // HttpHeadersDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.httpHeadersControl);
            this.Name = "HttpHeadersDialog";
            this.Controls.SetChildIndex(this.ButtonsPanel, 0);
            this.Controls.SetChildIndex(this.httpHeadersControl, 0);
            this.ButtonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
