/*
 * A TabControl that can take back one selection change: while the suppress flag is set, the next
 * SelectedIndexChanged reselects the stored pending tab instead of notifying subscribers. Callers
 * store the pending tab and set the flag before the change happens, and the flag clears itself
 * after one use.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

public class RestorableTabControl : System.Windows.Forms.TabControl
	{
        private System.ComponentModel.IContainer components;
        private bool suppressSelection;
        private System.Windows.Forms.TabPage pendingTab;

        public bool GetSuppressSelection()
        {
            return this.suppressSelection;
        }

        public void SetSuppressSelection(bool value)
        {
            this.suppressSelection = value;
        }

        public System.Windows.Forms.TabPage GetPendingTab()
        {
            return this.pendingTab;
        }

        public void SetPendingTab(System.Windows.Forms.TabPage value)
        {
            this.pendingTab = value;
        }

        public RestorableTabControl()
        {
            this.InitializeComponent();
        }

        protected override void OnSelectedIndexChanged(System.EventArgs e)
        {
            // Because the flag is cleared only after the reassignment, any change event that
            // assignment raises while it runs is also kept from subscribers.
            if (this.GetSuppressSelection())
            {
                base.SelectedTab = this.GetPendingTab();
                this.SetSuppressSelection(false);
            }
            else
            {
                base.OnSelectedIndexChanged(e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
