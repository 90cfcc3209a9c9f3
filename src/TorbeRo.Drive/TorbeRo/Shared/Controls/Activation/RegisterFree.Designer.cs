namespace TorbeRo.Shared.Controls.Activation
{
	partial class RegisterFree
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RegisterFree));
			this.lblIsNotRegistered = new System.Windows.Forms.Label();
			this.lnkGetKey = new System.Windows.Forms.LinkLabel();
			this.lblDescription = new System.Windows.Forms.Label();
			this.txtRegisterKey = new System.Windows.Forms.TextBox();
			this.txtUserName = new System.Windows.Forms.TextBox();
			this.lblUserName = new System.Windows.Forms.Label();
			this.lblEnterEmail = new System.Windows.Forms.Label();
			this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.panelName = new System.Windows.Forms.Panel();
			this.noteControl = new NoteControl();
			this.panelNote = new System.Windows.Forms.Panel();
			this.panelEmail.SuspendLayout();
			this.flowLayoutPanel.SuspendLayout();
			this.panelName.SuspendLayout();
			this.panelNote.SuspendLayout();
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
			// lblIsNotRegistered
			// 
			resources.ApplyResources(this.lblIsNotRegistered, "lblIsNotRegistered");
			this.lblIsNotRegistered.Name = "lblIsNotRegistered";
			// 
			// lnkGetKey
			// 
			resources.ApplyResources(this.lnkGetKey, "lnkGetKey");
			this.lnkGetKey.Name = "lnkGetKey";
			this.lnkGetKey.TabStop = true;
			this.lnkGetKey.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkGetKey_LinkClicked);
			// 
			// lblDescription
			// 
			resources.ApplyResources(this.lblDescription, "lblDescription");
			this.lblDescription.Name = "lblDescription";
			// 
			// txtRegisterKey
			// 
			resources.ApplyResources(this.txtRegisterKey, "txtRegisterKey");
			this.txtRegisterKey.Name = "txtRegisterKey";
			// 
			// txtUserName
			// 
			resources.ApplyResources(this.txtUserName, "txtUserName");
			this.txtUserName.Name = "txtUserName";
			// 
			// lblUserName
			// 
			resources.ApplyResources(this.lblUserName, "lblUserName");
			this.lblUserName.Name = "lblUserName";
			// 
			// lblEnterEmail
			// 
			resources.ApplyResources(this.lblEnterEmail, "lblEnterEmail");
			this.lblEnterEmail.Name = "lblEnterEmail";
			// 
			// flowLayoutPanel
			// 
			resources.ApplyResources(this.flowLayoutPanel, "flowLayoutPanel");
			this.flowLayoutPanel.Controls.Add(this.lblIsNotRegistered);
			this.flowLayoutPanel.Controls.Add(this.lblEnterEmail);
			this.flowLayoutPanel.Name = "flowLayoutPanel";
			// 
			// panelName
			// 
			resources.ApplyResources(this.panelName, "panelName");
			this.panelName.Controls.Add(this.lblUserName);
			this.panelName.Controls.Add(this.txtUserName);
			this.panelName.Name = "panelName";
			// 
			// noteControl
			// 
			resources.ApplyResources(this.noteControl, "noteControl");
			this.noteControl.BackColor = System.Drawing.Color.Transparent;
			this.noteControl.Name = "noteControl";
			this.noteControl.TabStop = false;
			// 
			// panelNote
			// 
			resources.ApplyResources(this.panelNote, "panelNote");
			this.panelNote.Controls.Add(this.noteControl);
			this.panelNote.Name = "panelNote";
			// 
			// RegisterFree
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.txtRegisterKey);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.lnkGetKey);
			this.Controls.Add(this.panelNote);
			this.Controls.Add(this.panelName);
			this.Controls.Add(this.flowLayoutPanel);
			this.Name = "RegisterFree";
			this.ShowReportIssue = false;
			this.Controls.SetChildIndex(this.panelLinks, 0);
			this.Controls.SetChildIndex(this.flowLayoutPanel, 0);
			this.Controls.SetChildIndex(this.panelName, 0);
			this.Controls.SetChildIndex(this.panelEmail, 0);
			this.Controls.SetChildIndex(this.panelNote, 0);
			this.Controls.SetChildIndex(this.lnkGetKey, 0);
			this.Controls.SetChildIndex(this.lblDescription, 0);
			this.Controls.SetChildIndex(this.txtRegisterKey, 0);
			this.panelEmail.ResumeLayout(false);
			this.panelEmail.PerformLayout();
			this.flowLayoutPanel.ResumeLayout(false);
			this.flowLayoutPanel.PerformLayout();
			this.panelName.ResumeLayout(false);
			this.panelName.PerformLayout();
			this.panelNote.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Label lblIsNotRegistered;
		private System.Windows.Forms.LinkLabel lnkGetKey;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.TextBox txtRegisterKey;
		private System.Windows.Forms.TextBox txtUserName;
		private System.Windows.Forms.Label lblUserName;
		private System.Windows.Forms.Label lblEnterEmail;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
		private System.Windows.Forms.Panel panelName;
		private NoteControl noteControl;
		private System.Windows.Forms.Panel panelNote;
	}
}
