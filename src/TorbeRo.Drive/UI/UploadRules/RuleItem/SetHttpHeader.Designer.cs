using System.ComponentModel;
using System.Windows.Forms;

namespace TorbeRo.Drive.UI.UploadRules.RuleItem {
    partial class SetHttpHeader {
        private IContainer components;

        #region Component Designer generated code

        private void InitializeComponent() {
            var resources = new ComponentResourceManager(typeof(SetHttpHeader));
            this.lnkSpecifyHttpHeaders = new LinkLabel();
            this.label2 = new Label();
            this.SuspendLayout();
            // 
            // lnkSpecifyHttpHeaders
            // 
            resources.ApplyResources(this.lnkSpecifyHttpHeaders, "lnkSpecifyHttpHeaders");
            this.lnkSpecifyHttpHeaders.Name = "lnkSpecifyHttpHeaders";
            this.lnkSpecifyHttpHeaders.TabStop = true;
            this.lnkSpecifyHttpHeaders.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkSpecifyHttpHeaders_LinkClicked);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // SetHttpHeader
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "SetHttpHeader";
            this.ResumeLayout(false);
        }

        #endregion

        protected LinkLabel lnkSpecifyHttpHeaders;
        protected Label label2;
    }
}
