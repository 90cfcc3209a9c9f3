/*
 * Hosts a tabbed options dialog in which each tab page carries an options page control, and runs
 * those pages through a shared lifecycle. On load, Init links each options page on a tab to that
 * tab, initialises it and subscribes to its Changed event, which enables the Apply button. OK and
 * Apply both call Apply, which handles the selected page first and then the first control of every
 * other tab, and records whether any applied page asks for a service restart. Cancel reverts the
 * pages that changed, and subclasses override Init, Cancel, Apply and TabChanged to extend this
 * flow.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Drive.UI.Controls.Options;
using TorbeRo.Drive.UI.Properties;
using TorbeRo.Shared.Dialogs;

namespace TorbeRo.Drive.UI.Dialogs {
    /// <summary>
    /// Base Tab Form class
    /// </summary>
    [System.Reflection.Obfuscation]
    public class BaseTabForm : BaseDialog {
        /// <summary>
        /// When a subclass sets this flag, the Deselecting handler lets tabs change without
        /// validating them.
        /// </summary>
        protected bool m_isSkipSelectingEvents;
        private bool _isValidateTabOnDeselecting;
        /// <summary>
        /// Cleared at the start of each Apply and set when any applied page reports
        /// IsRestartService; the user can clear it again by answering No to the restart prompt.
        /// </summary>
        protected bool _isRestartService;
        private IContainer components;
        protected RestorableTabControl tabControl;
        protected TabPage tabGeneral;
        protected Button btnApply;

        public BaseTabForm() {
            InitializeComponent();
        }

        protected virtual void Init() {
            foreach (TabPage tabPage in tabControl.TabPages) {
                // An exception from one tab is logged and shown, and the loop then moves on to the
                // next tab, so one failing page does not stop the others from initialising.
                try {
                    foreach (object item in tabPage.Controls) {
                        var p = item as IOptionsPage;
                        if (p == null)
                            continue;
                        p.TabPage = tabPage;
                        p.Init();
                        p.Changed += currentControl_Changed;
                    }
                } catch (Exception ex) {
                    AppLogger.Error2("Init BaseTabForm error.", ex);
                    MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        protected virtual void Cancel() {
            foreach (TabPage tabPage in tabControl.TabPages) {
                if (tabPage.Controls.Count <= 0)
                    continue;
                // Only the first control of a tab counts as its options page here, and pages that
                // have not changed are skipped.
                if (!(tabPage.Controls[0] is IOptionsPage))
                    continue;
                var opt = (IOptionsPage) tabPage.Controls[0];
                if (!opt.IsChanged)
                    continue;
                opt.Cancel();
            }
        }

        protected virtual bool Apply(bool showErrorForAllPages) {
            Cursor = Cursors.WaitCursor;
            _isRestartService = false;

            // The visible page is checked first; if it is invalid, focus moves to the offending
            // control and nothing is applied.
            var opt = (IOptionsPage) tabControl.SelectedTab.Controls[0];
            if (!opt.IsValid) {
                opt.SetFocusToInvalidControl();
                Cursor = Cursors.Default;
                return false;
            }

            if (opt.IsChanged) {
                opt.Apply();
                _isRestartService = _isRestartService || opt.IsRestartService;
            }

            foreach (TabPage tabPage in tabControl.TabPages) {
                if (tabPage.Controls.Count < 1)
                    continue;
                if (!(tabPage.Controls[0] is IOptionsPage))
                    continue;
                // The selected tab was already handled above.
                if (tabPage == tabControl.SelectedTab)
                    continue;

                var opts = (IOptionsPage) tabPage.Controls[0];
                var isValid = opts.IsValid;
                // If showErrorForAllPages is false, an invalid page is skipped without notice
                // while valid changed pages still apply. If it is true, the first invalid page is
                // selected and its error shown, and Apply stops, although pages applied earlier in
                // the loop stay applied.
                if (!isValid) {
                    if (showErrorForAllPages) {
                        tabControl.SelectedTab = tabPage;
                        MessageBoxHelper.ShowWarning(this, opts.ErrorMessage, Text);
                        Cursor = Cursors.Default;
                        return false;
                    }
                }
                if (!opts.IsChanged)
                    continue;
                if (isValid) {
                    opts.Apply();
                    _isRestartService = _isRestartService || opts.IsRestartService;
                }
            }

            Cursor = Cursors.Default;

            if (_isRestartService) {
                // Cancel returns false, so OK keeps the dialog open; No keeps the changes but
                // clears the restart flag; Yes returns true with the flag still set.
                var result = MessageBox.Show(
                    this,
                    string.Format(Resources.msgRestartService, AppContext.GetProductName()),
                    Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                if (result == DialogResult.Cancel)
                    return false;
                if (result == DialogResult.No)
                    _isRestartService = false;
            }

            return true;
        }

        protected virtual void TabChanged() {}

        private void btnOk_Click(object sender, EventArgs e) {
            // DialogResult.None keeps the form open after a failed apply.
            DialogResult = Apply(true) ? DialogResult.OK : DialogResult.None;
        }

        private void btnApply_Click(object sender, EventArgs e) { Apply(true); }

        private void BaseTabForm_Load(object sender, EventArgs e) {
            Init();
            TabChanged();
        }

        private void btnCancel_Click(object sender, EventArgs e) {
            Cancel();
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e) {
            TabChanged();
        }

        private void currentControl_Changed(object sender, EventArgs e) {
            btnApply.Enabled = true;
        }

        /// <summary>
        /// Cancelling the deselection keeps the user on an invalid tab, with focus moved to its
        /// invalid control.
        /// </summary>
        protected virtual void tabControl_Deselecting(object sender, TabControlCancelEventArgs e) {
            if (!_isValidateTabOnDeselecting)
                return;
            if (DesignTimeHelper.IsInDesignMode(this))
                return;
            if (m_isSkipSelectingEvents)
                return;
            if (((BaseOptions) e.TabPage.Controls[0]).IsValid)
                return;
            ((BaseOptions) e.TabPage.Controls[0]).SetFocusToInvalidControl();
            e.Cancel = true;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            var resources = new ComponentResourceManager(typeof(BaseTabForm));
            tabControl = new RestorableTabControl();
            tabGeneral = new TabPage();
            btnApply = new Button();
            ButtonsPanel.SuspendLayout();
            tabControl.SuspendLayout();
            SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.Click += btnCancel_Click;
            // 
            // btnOK
            // 
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.Click += btnOk_Click;
            // 
            // bottomLine
            // 
            resources.ApplyResources(bottomLine, "bottomLine");
            // 
            // ButtonsPanel
            // 
            ButtonsPanel.Controls.Add(btnApply);
            resources.ApplyResources(ButtonsPanel, "ButtonsPanel");
            ButtonsPanel.Controls.SetChildIndex(btnOK, 0);
            ButtonsPanel.Controls.SetChildIndex(btnApply, 0);
            ButtonsPanel.Controls.SetChildIndex(btnCancel, 0);
            ButtonsPanel.Controls.SetChildIndex(bottomLine, 0);
            // 
            // tabControl
            // 
            tabControl.Controls.Add(tabGeneral);
            tabControl.SetPendingTab(null);
            resources.ApplyResources(tabControl, "tabControl");
            tabControl.SetSuppressSelection(false);
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            tabControl.SelectedIndexChanged += tabControl_SelectedIndexChanged;
            // 
            // tabGeneral
            // 
            resources.ApplyResources(tabGeneral, "tabGeneral");
            tabGeneral.Name = "tabGeneral";
            tabGeneral.UseVisualStyleBackColor = true;
            // 
            // btnApply
            // 
            resources.ApplyResources(btnApply, "btnApply");
            btnApply.Name = "btnApply";
            btnApply.UseVisualStyleBackColor = true;
            btnApply.Click += btnApply_Click;
            // 
            // BaseTabForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tabControl);
            Name = "BaseTabForm";
            Load += BaseTabForm_Load;
            Controls.SetChildIndex(ButtonsPanel, 0);
            Controls.SetChildIndex(tabControl, 0);
            ButtonsPanel.ResumeLayout(false);
            tabControl.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
