using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Drive.UI.Controls;
using TorbeRo.Drive.UI.Controls.Filter;

namespace TorbeRo.Drive.UI.UploadRules {
    partial class RuleDialog {
        private IContainer components;

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            var resources = new ComponentResourceManager(typeof(RuleDialog));
            this.panelActionOptions = new Panel();
            this.pnlHeaders = new Panel();
            this.lnkSpecifyHeaders = new LinkLabel();
            this.lblCompression = new Label();
            this.panelControls = new Panel();
            this.cmbAction = new ComboBox();
            this.lblSelectAction = new Label();
            this.panelSpecifyTarget = new Panel();
            this.lblTarget = new Label();
            this.label1 = new Label();
            this.targetControl = new TargetControl();
            this.panelSpecifyCondition = new Panel();
            this.lblCondition = new Label();
            this.label2 = new Label();
            this.fileFilter = new FilterForSync();
            this.ButtonsPanel.SuspendLayout();
            this.panelActionOptions.SuspendLayout();
            this.pnlHeaders.SuspendLayout();
            this.panelControls.SuspendLayout();
            this.panelSpecifyTarget.SuspendLayout();
            this.panelSpecifyCondition.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // bottomLine
            // 
            resources.ApplyResources(this.bottomLine, "bottomLine");
            // 
            // ButtonsPanel
            // 
            resources.ApplyResources(this.ButtonsPanel, "ButtonsPanel");
            // 
            // panelActionOptions
            // 
            this.panelActionOptions.Controls.Add(this.pnlHeaders);
            this.panelActionOptions.Controls.Add(this.lblCompression);
            resources.ApplyResources(this.panelActionOptions, "panelActionOptions");
            this.panelActionOptions.Name = "panelActionOptions";
            // 
            // pnlHeaders
            // 
            this.pnlHeaders.Controls.Add(this.lnkSpecifyHeaders);
            resources.ApplyResources(this.pnlHeaders, "pnlHeaders");
            this.pnlHeaders.Name = "pnlHeaders";
            // 
            // lnkSpecifyHeaders
            // 
            resources.ApplyResources(this.lnkSpecifyHeaders, "lnkSpecifyHeaders");
            this.lnkSpecifyHeaders.Name = "lnkSpecifyHeaders";
            this.lnkSpecifyHeaders.TabStop = true;
            this.lnkSpecifyHeaders.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkSpecifyHeaders_LinkClicked);
            // 
            // lblCompression
            // 
            resources.ApplyResources(this.lblCompression, "lblCompression");
            this.lblCompression.Name = "lblCompression";
            // 
            // panelControls
            // 
            this.panelControls.Controls.Add(this.cmbAction);
            this.panelControls.Controls.Add(this.lblSelectAction);
            resources.ApplyResources(this.panelControls, "panelControls");
            this.panelControls.Name = "panelControls";
            // 
            // cmbAction
            // 
            resources.ApplyResources(this.cmbAction, "cmbAction");
            this.cmbAction.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbAction.FormattingEnabled = true;
            this.cmbAction.Name = "cmbAction";
            this.cmbAction.SelectedIndexChanged += new System.EventHandler(this.cmbAction_SelectedIndexChanged);
            // 
            // lblSelectAction
            // 
            resources.ApplyResources(this.lblSelectAction, "lblSelectAction");
            this.lblSelectAction.Name = "lblSelectAction";
            // 
            // panelSpecifyTarget
            // 
            resources.ApplyResources(this.panelSpecifyTarget, "panelSpecifyTarget");
            this.panelSpecifyTarget.Controls.Add(this.lblTarget);
            this.panelSpecifyTarget.Controls.Add(this.label1);
            this.panelSpecifyTarget.Name = "panelSpecifyTarget";
            // 
            // lblTarget
            // 
            resources.ApplyResources(this.lblTarget, "lblTarget");
            this.lblTarget.Name = "lblTarget";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BorderStyle = BorderStyle.Fixed3D;
            this.label1.Name = "label1";
            // 
            // targetControl
            // 
            this.targetControl.AutoOpenFilterDialog = true;
            resources.ApplyResources(this.targetControl, "targetControl");
            this.targetControl.Name = "targetControl";
            this.targetControl.Changed += new System.EventHandler(this.targetControl_Changed);
            // 
            // panelSpecifyCondition
            // 
            resources.ApplyResources(this.panelSpecifyCondition, "panelSpecifyCondition");
            this.panelSpecifyCondition.Controls.Add(this.lblCondition);
            this.panelSpecifyCondition.Controls.Add(this.label2);
            this.panelSpecifyCondition.Name = "panelSpecifyCondition";
            // 
            // lblCondition
            // 
            resources.ApplyResources(this.lblCondition, "lblCondition");
            this.lblCondition.Name = "lblCondition";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.BorderStyle = BorderStyle.Fixed3D;
            this.label2.Name = "label2";
            // 
            // fileFilter
            // 
            resources.ApplyResources(this.fileFilter, "fileFilter");
            this.fileFilter.AutoOpenFilterDialog = true;
            this.fileFilter.ExcludeMaskEnabled = true;
            this.fileFilter.IncludeMaskEnabled = true;
            this.fileFilter.Name = "fileFilter";
            this.fileFilter.ShowSkipFolders = false;
            this.fileFilter.Changed += new System.EventHandler(this.targetControl_Changed);
            // 
            // RuleDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.fileFilter);
            this.Controls.Add(this.panelSpecifyCondition);
            this.Controls.Add(this.targetControl);
            this.Controls.Add(this.panelSpecifyTarget);
            this.Controls.Add(this.panelActionOptions);
            this.Controls.Add(this.panelControls);
            this.Name = "RuleDialog";
            this.Controls.SetChildIndex(this.panelControls, 0);
            this.Controls.SetChildIndex(this.panelActionOptions, 0);
            this.Controls.SetChildIndex(this.panelSpecifyTarget, 0);
            this.Controls.SetChildIndex(this.targetControl, 0);
            this.Controls.SetChildIndex(this.panelSpecifyCondition, 0);
            this.Controls.SetChildIndex(this.fileFilter, 0);
            this.Controls.SetChildIndex(this.ButtonsPanel, 0);
            this.ButtonsPanel.ResumeLayout(false);
            this.panelActionOptions.ResumeLayout(false);
            this.pnlHeaders.ResumeLayout(false);
            this.pnlHeaders.PerformLayout();
            this.panelControls.ResumeLayout(false);
            this.panelControls.PerformLayout();
            this.panelSpecifyTarget.ResumeLayout(false);
            this.panelSpecifyTarget.PerformLayout();
            this.panelSpecifyCondition.ResumeLayout(false);
            this.panelSpecifyCondition.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Panel panelActionOptions;
        private Panel pnlHeaders;
        private LinkLabel lnkSpecifyHeaders;
        private Label lblCompression;
        private Panel panelControls;
        private ComboBox cmbAction;
        private Label lblSelectAction;
        private Panel panelSpecifyTarget;
        private Label lblTarget;
        protected Label label1;
        private Panel panelSpecifyCondition;
        private FilterForSync fileFilter;
        private Label lblCondition;
        protected Label label2;
        private TargetControl targetControl;
    }
}
