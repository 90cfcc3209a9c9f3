using TorbeRo.Client.Options;
using TorbeRo.Drive.UI.Controls.Filter;

namespace TorbeRo.Drive.UI.Dialogs
{
	partial class SelectFileTypesDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectFileTypesDialog));
			filterForSync = new FilterForSync();
			ButtonsPanel.SuspendLayout();
			SuspendLayout();
			// 
			// ButtonsPanel
			// 
			resources.ApplyResources(ButtonsPanel, "ButtonsPanel");
			// 
			// filterForSync
			// 
			resources.ApplyResources(filterForSync, "filterForSync");
			filterForSync.AutoOpenFilterDialog = true;
			filterForSync.BackColor = System.Drawing.SystemColors.Control;
			filterForSync.ExcludeMaskEnabled = true;
			filterForSync.IncludeMaskEnabled = true;
			filterForSync.Name = "filterForSync";
			filterForSync.ShowSkipFolders = false;
			// 
			// SelectFileTypesDialog
			// 
			resources.ApplyResources(this, "$this");
			Controls.Add(filterForSync);
			Name = "SelectFileTypesDialog";
			Controls.SetChildIndex(ButtonsPanel, 0);
			Controls.SetChildIndex(filterForSync, 0);
			ButtonsPanel.ResumeLayout(false);
			ResumeLayout(false);
		}

		#endregion

		private FilterForSync filterForSync;
	}
}
