/*
 * Builds a fixed-size dialog form whose bottom panel holds OK and Cancel buttons, registered as
 * the form's accept and cancel buttons with matching DialogResult values. At run time the
 * constructor makes sure IconStore has an app icon, falling back to the product icon, and throws
 * if none results. A tab index given to SetDefaultBottomPanelTabIndex is applied to the button
 * panel of each dialog constructed afterwards.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace TorbeRo.Shared.Dialogs
{

    /// <summary>
    /// Base class used for dialogs. This
    /// implements a standard dialog with OK/Cancel buttons at the bottom.
    /// </summary>
    public class BaseDialog : Form
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        protected Label bottomLine;
        protected Button btnCancel;
        protected Button btnOK;
        protected Panel ButtonsPanel;
        /// <summary>
        /// Shared by every dialog created after SetDefaultBottomPanelTabIndex is called; dialogs
        /// already open keep their index.
        /// </summary>
        private static int? m_defaultButtonsTabIndex;

        public static bool IsDesignMode
        {
            // Designtime means the form is hosted by a forms designer rather than running.
            get { return LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
        }

        public BaseDialog()
        {
            InitializeComponent();
            // The designer has no icon store, so the icon check runs only at run time.
            if (!IsDesignMode)
            {
                // Uses the product's icon when IconStore holds none.
                if (IconStore.GetAppIcon() == null)
                    IconStore.SetAppIcon(TorbeRo.Drive.Product.Resources.MainIcon);
                // Catches a null product icon as well, so construction fails rather than showing
                // an iconless dialog.
                if (IconStore.GetAppIcon() == null)
                    throw new InvalidOperationException("Default Icon not initialized");
                Icon = IconStore.GetAppIcon();    
            }            

            // Set after InitializeComponent so it replaces the index loaded from resources; when
            // unset, the resource value stays.
            if (m_defaultButtonsTabIndex.HasValue)
                ButtonsPanel.TabIndex = m_defaultButtonsTabIndex.Value;
        }

        public static void SetDefaultBottomPanelTabIndex(int p_tabIndex)
        {
            m_defaultButtonsTabIndex = p_tabIndex;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BaseDialog));
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.bottomLine = new Label();
            this.ButtonsPanel = new Panel();
            this.ButtonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // bottomLine
            // 
            resources.ApplyResources(this.bottomLine, "bottomLine");
            this.bottomLine.BorderStyle = BorderStyle.Fixed3D;
            this.bottomLine.Name = "bottomLine";
            // 
            // ButtonsPanel
            // 
            this.ButtonsPanel.Controls.Add(this.bottomLine);
            this.ButtonsPanel.Controls.Add(this.btnCancel);
            this.ButtonsPanel.Controls.Add(this.btnOK);
            resources.ApplyResources(this.ButtonsPanel, "ButtonsPanel");
            this.ButtonsPanel.Name = "ButtonsPanel";
            // 
            // BaseDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.ButtonsPanel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BaseDialog";
            this.ShowInTaskbar = false;
            this.ButtonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
