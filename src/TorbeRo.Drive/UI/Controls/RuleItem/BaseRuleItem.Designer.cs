namespace TorbeRo.Drive.UI.Controls.RuleItem
{
	partial class BaseRuleItem
	{
		/// <summary>
		///  Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseRuleItem));
			label1 = new System.Windows.Forms.Label();
			flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			lnkFilesTypes = new System.Windows.Forms.LinkLabel();
			label3 = new System.Windows.Forms.Label();
			lnkSelectBucket = new System.Windows.Forms.LinkLabel();
			flowLayoutPanel.SuspendLayout();
			SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(label1, "label1");
			label1.Name = "label1";
			label1.Click += new System.EventHandler(label_Click);
			// 
			// flowLayoutPanel
			// 
			flowLayoutPanel.Controls.Add(label1);
			flowLayoutPanel.Controls.Add(lnkFilesTypes);
			flowLayoutPanel.Controls.Add(label3);
			flowLayoutPanel.Controls.Add(lnkSelectBucket);
			resources.ApplyResources(flowLayoutPanel, "flowLayoutPanel");
			flowLayoutPanel.Name = "flowLayoutPanel";
			flowLayoutPanel.Click += new System.EventHandler(flowLayoutPanel_Click);
			// 
			// lnkFilesTypes
			// 
			resources.ApplyResources(lnkFilesTypes, "lnkFilesTypes");
			lnkFilesTypes.Name = "lnkFilesTypes";
			lnkFilesTypes.TabStop = true;
			lnkFilesTypes.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(lnkFilesTypes_LinkClicked);
			// 
			// label3
			// 
			resources.ApplyResources(label3, "label3");
			label3.Name = "label3";
			// 
			// lnkSelectBucket
			// 
			resources.ApplyResources(lnkSelectBucket, "lnkSelectBucket");
			lnkSelectBucket.Name = "lnkSelectBucket";
			lnkSelectBucket.TabStop = true;
			lnkSelectBucket.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(lnkSelectBucket_LinkClicked);
			lnkSelectBucket.LocationChanged += new System.EventHandler(label_SizeOrLocationChanged);
			lnkSelectBucket.SizeChanged += new System.EventHandler(label_SizeOrLocationChanged);
			// 
			// BaseItem
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			BackColor = System.Drawing.Color.Transparent;
			Controls.Add(flowLayoutPanel);
			Name = "BaseItem";
			Enter += new System.EventHandler(BaseItem_Enter);
			flowLayoutPanel.ResumeLayout(false);
			flowLayoutPanel.PerformLayout();
			ResumeLayout(false);
		}

		#endregion

		protected System.Windows.Forms.Label label1;
		protected System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
		protected System.Windows.Forms.LinkLabel lnkFilesTypes;
		protected System.Windows.Forms.Label label3;
		protected System.Windows.Forms.LinkLabel lnkSelectBucket;
	}
}
