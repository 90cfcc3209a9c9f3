/*
 * Lets the user pick or type an upload HTTP header name and a value for it. The constructor builds
 * the controls and then fills the header list from the stored upload headers, leaving out names
 * the caller's set already has. Choosing a listed header loads its known values and example text.
 * A caller can preset HttpHeader before the dialog loads to edit an existing header rather than
 * add one. OK either appends the value to the chosen listed header or adds a new header item to
 * the stored settings.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using TorbeRo.Base;
using TorbeRo.Base.HttpUtil;
using TorbeRo.Shared;
using TorbeRo.Drive;
using TorbeRo.Drive.UI;
using TorbeRo.Drive.UI.UploadRules;
using TorbeRo.Base.StructBase;


namespace TorbeRo.Drive.UI.UploadRules
{
    [System.Reflection.Obfuscation]
    public class EditHeaderDialog : TorbeRo.Shared.Dialogs.BaseDialog
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox cmbValues;
        private System.Windows.Forms.ComboBox cmbHeaders;
        private System.Windows.Forms.Label lblValue;
        private System.Windows.Forms.Label lblHttpHeader;
        private System.Windows.Forms.Label lblExample;

        /// <summary>
        /// InitializeComponent must run first, because MyInitializeComponent fills cmbHeaders,
        /// which is only created there.
        /// </summary>
        public EditHeaderDialog(HttpHeaderSet headers)
        {
            InitializeComponent();
            MyInitializeComponent(headers);
        }

        /// <summary>
        /// Offers only upload headers whose names are not already in headers; with null headers
        /// every upload header is offered.
        /// </summary>
        void MyInitializeComponent(HttpHeaderSet headers)
        {
            cmbHeaders.Items.Clear();
            foreach (HttpHeaderItem cur in AppSettingsProvider.Instance.Store.HttpHeaders.UploadHeaders)
            {
                if (!cur.IsDownloadHeader)
                {
                    if (headers == null || !headers.ContainsKey(cur.Name))
                    {
                        cmbHeaders.Items.Add(cur);
                    }
                }
            }
        }

        private void txtHttpHeader_TextChanged(object sender, EventArgs e)
        {
            this.CheckOK();
        }

        /// <summary>
        /// Called on both text and selection changes of the header box, so OK follows whatever name
        /// is currently shown.
        /// </summary>
        private void CheckOK()
        {
            // Whitespace-only text still counts as present here.
            btnOK.Enabled = !string.IsNullOrEmpty(cmbHeaders.Text);
        }

        /// <summary>
        /// Setting this before the dialog is shown is what the Load handler reads to choose between
        /// edit and add mode.
        /// </summary>
        public string HttpHeader
        {
            get { return cmbHeaders.Text; }
            set { cmbHeaders.Text = value; }
        }

        public HttpFileHeader HttpValue
        {
            get { return new HttpFileHeader(cmbHeaders.Text, cmbValues.Text, false); }
            // Only the value is copied; the name comes through HttpHeader, and the getter builds a
            // new object on each read.
            set
            {                
                cmbValues.Text = value.Value;
            }
        }

        
        private void EditHeader_Load(object sender, EventArgs e)
        {
            // An empty name at load means adding; a preset name locks the header box and the title
            // switches to editing.
            cmbHeaders.Enabled = string.IsNullOrEmpty(cmbHeaders.Text.Trim());                
            Text = !cmbHeaders.Enabled ? Drive.UI.Properties.Resources.strEditHeader : Drive.UI.Properties.Resources.strAddHeader;
        }

        private void cmbHeaders_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only a catalogue entry refreshes the value list and the example; typed names keep
            // the current ones.
            if (cmbHeaders.SelectedItem is HttpHeaderItem)
            {
                HttpHeaderItem header = (HttpHeaderItem)cmbHeaders.SelectedItem;
                // The value text is cleared along with the list so a value left from a previously
                // chosen header is not kept.
                cmbValues.Items.Clear();
                cmbValues.Text = string.Empty;
                foreach (string value in header.Values)
                {
                    cmbValues.Items.Add(value);
                }
                if (string.IsNullOrEmpty(header.Example))
                {
                    lblExample.Text = string.Empty;
                }
                else
                {
                    // The example is inserted into the resource format string, so the label shows
                    // it with its localized wording.
                    lblExample.Text = string.Format(Drive.UI.Properties.Resources.strExample, header.Example);
                }
            }
            // Runs even for typed names, since a selection change also changes the header text.
            CheckOK();
        }

        void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // A catalogue entry gets the value appended; a typed name adds a new header item
                // to the store.
                if(cmbHeaders.SelectedItem is HttpHeaderItem)
                {
                    ((HttpHeaderItem)cmbHeaders.SelectedItem).Values.Add(cmbValues.Text);
                }
                else
                {
                    // A typed name not in the list becomes a new stored header holding the entered
                    // value as its single value.
                    HttpHeaderItem header = new HttpHeaderItem();
                    header.Name = cmbHeaders.Text;
                    header.Values.Add(cmbValues.Text);
                    AppSettingsProvider.Instance.Store.HttpHeaders.Add(header);
                }
            }
            catch(Exception ex)
            {
                // Failures are logged and shown rather than escaping the click handler.
                AppLogger.Error2(ex.Message, ex);
                MessageBoxHelper.ShowError(this, ex.Message, AppContext.ProductName);
            }
        }

        /// <summary>
        /// Disposes the designer container, if one was created, before the base dialog releases its
        /// own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the two combo boxes and three labels, and wires the OK click,
        /// header selection and text changes, and Load; btnOK and ButtonsPanel come from the base
        /// dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmbValues = new System.Windows.Forms.ComboBox();
            this.cmbHeaders = new System.Windows.Forms.ComboBox();
            this.lblValue = new System.Windows.Forms.Label();
            this.lblHttpHeader = new System.Windows.Forms.Label();
            this.lblExample = new System.Windows.Forms.Label();
            this.ButtonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // ButtonsPanel
            // 
            this.ButtonsPanel.Location = new System.Drawing.Point(0, 83);
            // 
            // cmbValues
            // 
            this.cmbValues.FormattingEnabled = true;
            this.cmbValues.Location = new System.Drawing.Point(107, 35);
            this.cmbValues.Name = "cmbValues";
            this.cmbValues.Size = new System.Drawing.Size(275, 21);
            this.cmbValues.TabIndex = 7;
            // 
            // cmbHeaders
            // 
            this.cmbHeaders.FormattingEnabled = true;
            this.cmbHeaders.Location = new System.Drawing.Point(107, 8);
            this.cmbHeaders.Name = "cmbHeaders";
            this.cmbHeaders.Size = new System.Drawing.Size(275, 21);
            this.cmbHeaders.TabIndex = 5;
            this.cmbHeaders.SelectedIndexChanged += new System.EventHandler(this.cmbHeaders_SelectedIndexChanged);
            this.cmbHeaders.TextChanged += new System.EventHandler(this.txtHttpHeader_TextChanged);
            // 
            // lblValue
            // 
            this.lblValue.AutoSize = true;
            this.lblValue.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblValue.Location = new System.Drawing.Point(12, 38);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(34, 13);
            this.lblValue.TabIndex = 6;
            this.lblValue.Text = "&Value";
            // 
            // lblHttpHeader
            // 
            this.lblHttpHeader.AutoSize = true;
            this.lblHttpHeader.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblHttpHeader.Location = new System.Drawing.Point(12, 11);
            this.lblHttpHeader.Name = "lblHttpHeader";
            this.lblHttpHeader.Size = new System.Drawing.Size(65, 13);
            this.lblHttpHeader.TabIndex = 4;
            this.lblHttpHeader.Text = "&Http Header";
            // 
            // lblExample
            // 
            this.lblExample.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblExample.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblExample.Location = new System.Drawing.Point(107, 57);
            this.lblExample.Name = "lblExample";
            this.lblExample.Size = new System.Drawing.Size(275, 16);
            this.lblExample.TabIndex = 8;
            // 
            // EditHeaderDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(390, 131);
            this.Controls.Add(this.lblExample);
            this.Controls.Add(this.cmbValues);
            this.Controls.Add(this.cmbHeaders);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.lblHttpHeader);
            this.Name = "EditHeaderDialog";
            this.Load += new System.EventHandler(this.EditHeader_Load);
            this.Controls.SetChildIndex(this.ButtonsPanel, 0);
            this.Controls.SetChildIndex(this.lblHttpHeader, 0);
            this.Controls.SetChildIndex(this.lblValue, 0);
            this.Controls.SetChildIndex(this.cmbHeaders, 0);
            this.Controls.SetChildIndex(this.cmbValues, 0);
            this.Controls.SetChildIndex(this.lblExample, 0);
            this.ButtonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }    
}
