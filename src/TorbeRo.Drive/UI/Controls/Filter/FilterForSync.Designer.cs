namespace TorbeRo.Drive.UI.Controls.Filter
{
    using TorbeRo.Drive.UI.Dialogs;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;

    [Obfuscation]
    public class FilterForSync : UserControl
    {
        private bool m_onInit;
        private EventHandler m_changedEvent;
        private System.ComponentModel.IContainer components;
        private CheckBox chkSkipFolders;
        private Label lblExample;
        private RadioButton rdbAll;
        private RadioButton rdbExclude;
        private RadioButton rdbInclude;
        private ChooseBox filterTextBoxIncludeFiles;
        private ChooseBox filterTextBoxExcludeFiles;
        private ChooseBox maskSkipFolders;

        [Obfuscation]
        [Localizable(true)]
        public string AllText
        {
            get
            {
                return this.rdbAll.Text;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    this.rdbAll.Text = value;
                }
            }
        }

        [Obfuscation]
        [Localizable(true)]
        public string IncludeText
        {
            get
            {
                return this.rdbInclude.Text;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    this.rdbInclude.Text = value;
                }
            }
        }

        [Obfuscation]
        [Localizable(true)]
        public string ExcludeText
        {
            get
            {
                return this.rdbExclude.Text;
            }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    this.rdbExclude.Text = value;
                }
            }
        }

        public bool IsValid
        {
            get
            {
                if (this.chkSkipFolders.Checked && (string.IsNullOrEmpty(this.maskSkipFolders.Text)))
                {
                    return false;
                }
                if (this.rdbAll.Checked)
                {
                    return true;
                }
                if (this.rdbInclude.Checked && (string.IsNullOrEmpty(this.filterTextBoxIncludeFiles.Text.Trim())))
                {
                    return false;
                }
                if (this.rdbExclude.Checked && (string.IsNullOrEmpty(this.filterTextBoxExcludeFiles.Text.Trim())))
                {
                    return false;
                }
                return true;
            }
        }

        public bool AutoOpenFilterDialog { get; set; }

        [Localizable(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TorbeRo.Client.Options.SyncFilter Filter
        {
            get
            {
                var filter = new TorbeRo.Client.Options.SyncFilter();
                if (this.rdbAll.Checked)
                {
                    filter.FilterType = TorbeRo.Client.Options.FilterTypes.DontUseFilter;
                }
                else if (this.rdbExclude.Checked)
                {
                    filter.FilterType = TorbeRo.Client.Options.FilterTypes.ExcludeFiles;
                    filter.Filters.Clear();
                    filter.Filters = this.filterTextBoxExcludeFiles.Items;
                }
                else if (this.rdbInclude.Checked)
                {
                    filter.FilterType = TorbeRo.Client.Options.FilterTypes.IncludeFiles;
                    filter.Filters.Clear();
                    filter.Filters = this.filterTextBoxIncludeFiles.Items;
                }
                filter.ExcludeFolderList = this.SkipFolders;
                return filter;
            }
            set
            {
                if (value == null)
                {
                    this.rdbAll.Checked = true;
                    this.SkipFolders = null;
                    return;
                }

                this.m_onInit = true;
                switch (value.FilterType)
                {
                    case TorbeRo.Client.Options.FilterTypes.DontUseFilter:
                        this.rdbAll.Checked = true;
                        break;

                    case TorbeRo.Client.Options.FilterTypes.ExcludeFiles:
                        this.rdbExclude.Checked = true;
                        this.filterTextBoxExcludeFiles.Items = value.Filters;
                        break;

                    case TorbeRo.Client.Options.FilterTypes.IncludeFiles:
                        this.rdbInclude.Checked = true;
                        this.filterTextBoxIncludeFiles.Items = value.Filters;
                        break;
                }
                this.m_onInit = false;
                this.SkipFolders = value.ExcludeFolderList;
            }

        }

        [DefaultValue(true)]
        public bool ShowSkipFolders
        {
            get
            {
                return this.chkSkipFolders.Visible;
            }
            set
            {
                this.chkSkipFolders.Visible = value;
                this.maskSkipFolders.Visible = value;
            }
        }

        protected System.Collections.Generic.List<string> SkipFolders
        {
            get
            {
                if (!this.chkSkipFolders.Checked || !this.chkSkipFolders.Enabled)
                {
                    return new System.Collections.Generic.List<string>();
                }
                return this.maskSkipFolders.Items;
            }
            set
            {
                if ((value != null) && (value.Count > 0))
                {
                    this.chkSkipFolders.Checked = true;
                    this.maskSkipFolders.Items = value;
                }
                else
                {
                    this.chkSkipFolders.Checked = false;
                    this.maskSkipFolders.Items = new System.Collections.Generic.List<string>();
                }
            }
        }

        public bool IncludeMaskEnabled
        {
            get
            {
                return this.rdbInclude.Enabled;
            }
            set
            {
                this.rdbInclude.Enabled = value;
                this.rdbInclude_CheckedChanged(this, EventArgs.Empty);
            }
        }

        public bool ExcludeMaskEnabled
        {
            get
            {
                return this.rdbExclude.Enabled;
            }
            set
            {
                this.rdbExclude.Enabled = value;
                this.rdbExclude_CheckedChanged(this, EventArgs.Empty);
            }
        }


        public FilterForSync()
        {
            this.InitializeComponent();
            this.rdbInclude_CheckedChanged(this, EventArgs.Empty);
            this.rdbExclude_CheckedChanged(this, EventArgs.Empty);
            this.chkSkipFolders_CheckedChanged(this, EventArgs.Empty);
        }

        public event EventHandler Changed
        {
            add
            {
                EventHandler handler;
                EventHandler changedEvent = this.m_changedEvent;
                do
                {
                    handler = changedEvent;
                    EventHandler handler3 = (EventHandler)Delegate.Combine(handler, value);
                    changedEvent = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.m_changedEvent, handler3, handler);
                }
                while (changedEvent != handler);
            }
            remove
            {
                EventHandler handler;
                EventHandler changedEvent = this.m_changedEvent;
                do
                {
                    handler = changedEvent;
                    EventHandler handler3 = (EventHandler)Delegate.Remove(handler, value);
                    changedEvent = System.Threading.Interlocked.CompareExchange<EventHandler>(ref this.m_changedEvent, handler3, handler);
                }
                while (changedEvent != handler);
            }
        }

        private void OnChanged()
        {
            if (this.m_changedEvent != null)
            {
                this.m_changedEvent(this, new EventArgs());
            }
        }

        private void rdbInclude_CheckedChanged(object sender, EventArgs e)
        {
            this.filterTextBoxIncludeFiles.Enabled = this.rdbInclude.Checked;
            if (!this.m_onInit && this.AutoOpenFilterDialog && this.filterTextBoxIncludeFiles.Enabled && (this.filterTextBoxIncludeFiles.Items.Count == 0))
            {
                this.filterTextBoxIncludeFiles.Edit();
            }
            this.OnChanged();
        }

        private void rdbExclude_CheckedChanged(object sender, EventArgs e)
        {
            this.filterTextBoxExcludeFiles.Enabled = this.rdbExclude.Checked;
            if (!this.m_onInit && this.AutoOpenFilterDialog && this.filterTextBoxExcludeFiles.Enabled && (this.filterTextBoxExcludeFiles.Items.Count == 0))
            {
                this.filterTextBoxExcludeFiles.Edit();
            }
            this.OnChanged();
        }

        private void txt_TextChanged(object sender, EventArgs e)
        {
            this.OnChanged();
        }

        private void chkSkipFolders_CheckedChanged(object sender, EventArgs e)
        {
            this.maskSkipFolders.Enabled = this.chkSkipFolders.Checked;
            this.OnChanged();
        }

        private void choiceBox_DialogShow(object sender, DialogShowEventArgs e)
        {
            using (FilterDialog dialog = new FilterDialog())
            {
                dialog.Text = e.GetTitle();
                dialog.Description = e.GetDescription();
                dialog.MaskItems = ((ChooseBox)sender).Items;
                if (dialog.ShowDialog(this.FindForm()) == DialogResult.OK)
                {
                    ((ChooseBox)sender).Items = dialog.MaskItems;
                }
            }
        }
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterForSync));
            this.chkSkipFolders = new System.Windows.Forms.CheckBox();
            this.lblExample = new System.Windows.Forms.Label();
            this.rdbAll = new System.Windows.Forms.RadioButton();
            this.rdbExclude = new System.Windows.Forms.RadioButton();
            this.rdbInclude = new System.Windows.Forms.RadioButton();
            this.maskSkipFolders = new ChooseBox();
            this.filterTextBoxExcludeFiles = new ChooseBox();
            this.filterTextBoxIncludeFiles = new ChooseBox();
            this.SuspendLayout();
            // 
            // chkSkipFolders
            // 
            resources.ApplyResources(this.chkSkipFolders, "chkSkipFolders");
            this.chkSkipFolders.Name = "chkSkipFolders";
            this.chkSkipFolders.UseVisualStyleBackColor = true;
            this.chkSkipFolders.CheckedChanged += new System.EventHandler(this.chkSkipFolders_CheckedChanged);
            // 
            // lblExample
            // 
            resources.ApplyResources(this.lblExample, "lblExample");
            this.lblExample.Name = "lblExample";
            // 
            // rdbAll
            // 
            resources.ApplyResources(this.rdbAll, "rdbAll");
            this.rdbAll.Checked = true;
            this.rdbAll.Name = "rdbAll";
            this.rdbAll.TabStop = true;
            this.rdbAll.UseVisualStyleBackColor = true;
            // 
            // rdbExclude
            // 
            resources.ApplyResources(this.rdbExclude, "rdbExclude");
            this.rdbExclude.Name = "rdbExclude";
            this.rdbExclude.TabStop = true;
            this.rdbExclude.UseVisualStyleBackColor = true;
            this.rdbExclude.CheckedChanged += new System.EventHandler(this.rdbExclude_CheckedChanged);
            // 
            // rdbInclude
            // 
            resources.ApplyResources(this.rdbInclude, "rdbInclude");
            this.rdbInclude.Name = "rdbInclude";
            this.rdbInclude.TabStop = true;
            this.rdbInclude.UseVisualStyleBackColor = true;
            this.rdbInclude.CheckedChanged += new System.EventHandler(this.rdbInclude_CheckedChanged);
            // 
            // maskSkipFolders
            // 
            resources.ApplyResources(this.maskSkipFolders, "maskSkipFolders");
            this.maskSkipFolders.Name = "maskSkipFolders";
            this.maskSkipFolders.TextChanged += new System.EventHandler(this.txt_TextChanged);
            this.maskSkipFolders.DialogShow += new System.EventHandler<DialogShowEventArgs>(this.choiceBox_DialogShow);
            // 
            // filterTextBoxExcludeFiles
            // 
            resources.ApplyResources(this.filterTextBoxExcludeFiles, "filterTextBoxExcludeFiles");
            this.filterTextBoxExcludeFiles.Name = "filterTextBoxExcludeFiles";
            this.filterTextBoxExcludeFiles.TextChanged += new System.EventHandler(this.txt_TextChanged);
            this.filterTextBoxExcludeFiles.DialogShow += new System.EventHandler<DialogShowEventArgs>(this.choiceBox_DialogShow);
            // 
            // filterTextBoxIncludeFiles
            // 
            resources.ApplyResources(this.filterTextBoxIncludeFiles, "filterTextBoxIncludeFiles");
            this.filterTextBoxIncludeFiles.Name = "filterTextBoxIncludeFiles";
            this.filterTextBoxIncludeFiles.TextChanged += new System.EventHandler(this.txt_TextChanged);
            this.filterTextBoxIncludeFiles.DialogShow += new System.EventHandler<DialogShowEventArgs>(this.choiceBox_DialogShow);
            // 
            // FilterForSync
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.maskSkipFolders);
            this.Controls.Add(this.chkSkipFolders);
            this.Controls.Add(this.lblExample);
            this.Controls.Add(this.filterTextBoxExcludeFiles);
            this.Controls.Add(this.rdbExclude);
            this.Controls.Add(this.filterTextBoxIncludeFiles);
            this.Controls.Add(this.rdbInclude);
            this.Controls.Add(this.rdbAll);
            this.MaximumSize = new System.Drawing.Size(0, 185);
            this.MinimumSize = new System.Drawing.Size(210, 185);
            this.Name = "FilterForSync";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
