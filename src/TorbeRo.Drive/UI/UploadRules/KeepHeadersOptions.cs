/*
 * User control with three radio buttons that map to KeepHeadersType values. Reading the property
 * checks which button is on, and writing it turns on the matching one or clears all three. Any
 * button's CheckedChanged raises Changed.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using TorbeRo.Base.HttpUtil;

namespace TorbeRo.Drive.UI.UploadRules
{
    /// <summary>
    /// Keep HTTP Headers on File update/replace/copy
    /// </summary>
    [Obfuscation(Exclude = false, Feature = "renaming")]
    public class KeepHeadersOptions : UserControl
    {
        /// <summary>
        /// On change event
        /// </summary>
        public event EventHandler Changed;

        private IContainer components;
        private TableLayoutPanel tableLayoutPanel;
        private RadioButton rbResetAllApplyNew;
        private RadioButton rbKeepExistingWithOverwrite;
        private RadioButton rbKeepExistingAddNew;

        /// <summary>
        /// Init
        /// </summary>
        public KeepHeadersOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keep Or Reset Headers
        /// </summary>
        public KeepHeadersType KeepHeadersType
        {
            // Checked in the order reset, add-new, overwrite; when none is checked the result is
            // NotSet.
            get
            {
                return rbResetAllApplyNew.Checked ? KeepHeadersType.ResetAllApplyNewHeaders : 
                    rbKeepExistingAddNew.Checked ? KeepHeadersType.KeepExistingAddNewHeaders :
                    rbKeepExistingWithOverwrite.Checked ? KeepHeadersType.KeepExistingAndOverwriteHeaders : KeepHeadersType.NotSet;
            }
            set
            {
                switch (value)
                {
                    case KeepHeadersType.KeepExistingAddNewHeaders:
                        rbKeepExistingAddNew.Checked = true;
                        break;
                    case KeepHeadersType.ResetAllApplyNewHeaders:
                        rbResetAllApplyNew.Checked = true;
                        break;
                    case KeepHeadersType.KeepExistingAndOverwriteHeaders:
                        rbKeepExistingWithOverwrite.Checked = true;
                        break;
                    // NotSet, or any other value, clears all three buttons, so the getter then
                    // returns NotSet.
                    default:
                        rbKeepExistingAddNew.Checked = false;
                        rbResetAllApplyNew.Checked = false;
                        rbKeepExistingWithOverwrite.Checked = false;
                        break;
                }
            }
        }


        /// <summary>
        /// Shared by all three buttons. Switching from one button to another raises Changed twice:
        /// once when the old one turns off and once when the new one turns on.
        /// </summary>
        private void somethingCheckedChanged(object sender, EventArgs e)
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// On screen the reset option is row 0, keep-and-add-new is row 1 and keep-and-overwrite is
        /// row 2; this differs from the order the buttons are created in.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(KeepHeadersOptions));
            this.tableLayoutPanel = new TableLayoutPanel();
            this.rbResetAllApplyNew = new RadioButton();
            this.rbKeepExistingWithOverwrite = new RadioButton();
            this.rbKeepExistingAddNew = new RadioButton();
            this.tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel
            // 
            resources.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel");
            this.tableLayoutPanel.Controls.Add(this.rbResetAllApplyNew, 0, 0);
            this.tableLayoutPanel.Controls.Add(this.rbKeepExistingWithOverwrite, 0, 2);
            this.tableLayoutPanel.Controls.Add(this.rbKeepExistingAddNew, 0, 1);
            this.tableLayoutPanel.Name = "tableLayoutPanel";
            // 
            // rbResetAllApplyNew
            // 
            resources.ApplyResources(this.rbResetAllApplyNew, "rbResetAllApplyNew");
            this.rbResetAllApplyNew.Name = "rbResetAllApplyNew";
            this.rbResetAllApplyNew.TabStop = true;
            this.rbResetAllApplyNew.UseVisualStyleBackColor = true;
            this.rbResetAllApplyNew.CheckedChanged += new EventHandler(this.somethingCheckedChanged);
            // 
            // rbKeepExistingWithOverwrite
            // 
            resources.ApplyResources(this.rbKeepExistingWithOverwrite, "rbKeepExistingWithOverwrite");
            this.rbKeepExistingWithOverwrite.Name = "rbKeepExistingWithOverwrite";
            this.rbKeepExistingWithOverwrite.TabStop = true;
            this.rbKeepExistingWithOverwrite.UseVisualStyleBackColor = true;
            this.rbKeepExistingWithOverwrite.CheckedChanged += new EventHandler(this.somethingCheckedChanged);
            // 
            // rbKeepExistingAddNew
            // 
            resources.ApplyResources(this.rbKeepExistingAddNew, "rbKeepExistingAddNew");
            this.rbKeepExistingAddNew.Name = "rbKeepExistingAddNew";
            this.rbKeepExistingAddNew.TabStop = true;
            this.rbKeepExistingAddNew.UseVisualStyleBackColor = true;
            this.rbKeepExistingAddNew.CheckedChanged += new EventHandler(this.somethingCheckedChanged);
            // 
            // KeepHeadersOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel);
            this.Name = "KeepHeadersOptions";
            this.tableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
