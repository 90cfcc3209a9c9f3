/*
 * Dialog that collects a single code in a text box. Its link label passes StringTable.Entry120()
 * to AppHelpers.OpenUrlInBackground. Texts and layout come from resources keyed by StringTable
 * entries.
 */
namespace TorbeRo.Drive.UI.Dialogs
{
    using TorbeRo.Drive.UI.Properties;
    using TorbeRo.Shared.Controls;
    using TorbeRo.Shared.Dialogs;
    using Localization;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class SpecifyMFA : BaseDialog
    {
        private IContainer components;
        private NoteControl noteControl;
        private LinkLabel linkLabel;
        private Label codeLabel;
        private TextBox codeTextBox;

        public SpecifyMFA()
        {
            this.InitializeComponent();
        }

        public string GetCode()
        {
            // Returns the text exactly as typed, with no trimming or format check.
            return this.codeTextBox.Text;
        }

        public void SetCode(string value)
        {
            this.codeTextBox.Text = value;
        }

        private void linkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            AppHelpers.OpenUrlInBackground(StringTable.Entry120());
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The SetChildIndex calls leave the code box at the front of the z-order and the note
        /// control behind the other three.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(SpecifyMFA));
            this.noteControl = new NoteControl();
            this.linkLabel = new LinkLabel();
            this.codeLabel = new Label();
            this.codeTextBox = new TextBox();
            base.SuspendLayout();
            manager.ApplyResources(this.btnCancel, StringTable.Entry74());
            manager.ApplyResources(this.btnOK, StringTable.Entry75());
            manager.ApplyResources(this.bottomLine, StringTable.Entry76());
            manager.ApplyResources(this.noteControl, StringTable.Entry121());
            this.noteControl.BackColor = Color.Transparent;
            this.noteControl.Name = StringTable.Entry121();
            manager.ApplyResources(this.linkLabel, StringTable.Entry122());
            this.linkLabel.Name = StringTable.Entry122();
            this.linkLabel.TabStop = true;
            this.linkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel_LinkClicked);
            manager.ApplyResources(this.codeLabel, StringTable.Entry123());
            this.codeLabel.Name = StringTable.Entry123();
            manager.ApplyResources(this.codeTextBox, StringTable.Entry124());
            this.codeTextBox.Name = StringTable.Entry124();
            manager.ApplyResources(this, StringTable.Entry14());
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.codeTextBox);
            base.Controls.Add(this.codeLabel);
            base.Controls.Add(this.linkLabel);
            base.Controls.Add(this.noteControl);
            base.Name = StringTable.Entry125();
            base.Controls.SetChildIndex(this.noteControl, 0);
            base.Controls.SetChildIndex(this.linkLabel, 0);
            base.Controls.SetChildIndex(this.codeLabel, 0);
            base.Controls.SetChildIndex(this.codeTextBox, 0);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
