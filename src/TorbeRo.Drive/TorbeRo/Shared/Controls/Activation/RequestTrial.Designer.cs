namespace TorbeRo.Shared.Controls.Activation
{
	partial class RequestTrial
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RequestTrial));
			this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.lblEnterEmail = new System.Windows.Forms.Label();
			this.lnkOfflineActivation = new System.Windows.Forms.LinkLabel();
			this.panelEdition = new System.Windows.Forms.Panel();
			this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.lblProductEdition = new System.Windows.Forms.Label();
			this.cmbEditions = new System.Windows.Forms.ComboBox();
			this.lnkEditions = new System.Windows.Forms.LinkLabel();
			this.panelEmail.SuspendLayout();
			this.flowLayoutPanel.SuspendLayout();
			this.panelEdition.SuspendLayout();
			this.tableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelEmail
			// 
			resources.ApplyResources(this.panelEmail, "panelEmail");
			// 
			// panelLinks
			// 
			resources.ApplyResources(this.panelLinks, "panelLinks");
			// 
			// txtEmail
			// 
			resources.ApplyResources(this.txtEmail, "txtEmail");
			// 
			// lblEmail
			// 
			resources.ApplyResources(this.lblEmail, "lblEmail");
			// 
			// flowLayoutPanel
			// 
			resources.ApplyResources(this.flowLayoutPanel, "flowLayoutPanel");
			this.flowLayoutPanel.Controls.Add(this.lblEnterEmail);
			this.flowLayoutPanel.Name = "flowLayoutPanel";
			// 
			// lblEnterEmail
			// 
			resources.ApplyResources(this.lblEnterEmail, "lblEnterEmail");
			this.lblEnterEmail.Name = "lblEnterEmail";
			// 
			// lnkOfflineActivation
			// 
			resources.ApplyResources(this.lnkOfflineActivation, "lnkOfflineActivation");
			this.lnkOfflineActivation.Name = "lnkOfflineActivation";
			this.lnkOfflineActivation.TabStop = true;
			this.lnkOfflineActivation.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkOfflineActivation_LinkClicked);
			// 
			// panelEdition
			// 
			resources.ApplyResources(this.panelEdition, "panelEdition");
			this.panelEdition.Controls.Add(this.tableLayoutPanel);
			this.panelEdition.Name = "panelEdition";
			// 
			// tableLayoutPanel
			// 
			resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
			this.tableLayoutPanel.Controls.Add(this.lblProductEdition, 0, 0);
			this.tableLayoutPanel.Controls.Add(this.cmbEditions, 1, 0);
			this.tableLayoutPanel.Controls.Add(this.lnkEditions, 1, 1);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			// 
			// lblProductEdition
			// 
			resources.ApplyResources(this.lblProductEdition, "lblProductEdition");
			this.lblProductEdition.Name = "lblProductEdition";
			// 
			// cmbEditions
			// 
			resources.ApplyResources(this.cmbEditions, "cmbEditions");
			this.cmbEditions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbEditions.FormattingEnabled = true;
			this.cmbEditions.Name = "cmbEditions";
			this.cmbEditions.SelectedIndexChanged += new System.EventHandler(this.cmbEditions_SelectedIndexChanged);
			// 
			// lnkEditions
			// 
			resources.ApplyResources(this.lnkEditions, "lnkEditions");
			this.lnkEditions.Name = "lnkEditions";
			this.lnkEditions.TabStop = true;
			this.lnkEditions.UseCompatibleTextRendering = true;
			this.lnkEditions.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkEditions_LinkClicked);
			// 
			// RequestTrial
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelEdition);
			this.Controls.Add(this.lnkOfflineActivation);
			this.Controls.Add(this.flowLayoutPanel);
			this.Name = "RequestTrial";
			this.Controls.SetChildIndex(this.flowLayoutPanel, 0);
			this.Controls.SetChildIndex(this.panelLinks, 0);
			this.Controls.SetChildIndex(this.panelEmail, 0);
			this.Controls.SetChildIndex(this.lnkOfflineActivation, 0);
			this.Controls.SetChildIndex(this.panelEdition, 0);
			this.panelEmail.ResumeLayout(false);
			this.panelEmail.PerformLayout();
			this.flowLayoutPanel.ResumeLayout(false);
			this.flowLayoutPanel.PerformLayout();
			this.panelEdition.ResumeLayout(false);
			this.tableLayoutPanel.ResumeLayout(false);
			this.tableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
		private System.Windows.Forms.Label lblEnterEmail;
		private System.Windows.Forms.LinkLabel lnkOfflineActivation;
		private System.Windows.Forms.Panel panelEdition;
		private System.Windows.Forms.Label lblProductEdition;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
		private System.Windows.Forms.ComboBox cmbEditions;
		private System.Windows.Forms.LinkLabel lnkEditions;
	}
}
