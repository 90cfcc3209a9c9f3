/*
 * User control for editing a set of HTTP headers in a two-column list view, with an embedded
 * KeepHeadersOptions for the keep-or-reset choice. The m_headers set, keyed by header name, and
 * the list view items are kept in step. Each item shows name and value and carries the header
 * object in its Tag. Adding, editing, removing and assigning Headers all update both and then
 * raise Changed. Add and edit go through EditHeaderDialog and reject a name that already belongs
 * to another header. Changing the keep/reset radio buttons does not raise this control's Changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using TorbeRo.Base.HttpUtil;
using TorbeRo.Drive.UI.Properties;
using ResID = TorbeRo.Drive.UI.Properties.Resources;

namespace TorbeRo.Drive.UI.UploadRules
{
    /// <summary>
    /// Headers control
    /// </summary>
    [Obfuscation(Exclude = false, Feature = "renaming")]
    public class HttpHeadersControl : UserControl
    {
        /// <summary>
        /// Raised after the header set is replaced, added to, edited or shortened; the hosting
        /// dialog uses it to refresh its OK button.
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Header objects keyed by name; it must always hold exactly the names shown in
        /// lvHttpHeaders, because edit and remove look entries up by the selected item's text.
        /// </summary>
        readonly HttpHeaderSet m_headers = new HttpHeaderSet();
        readonly ListViewColumnSorter lvwColumnSorter;

        /// <summary>
        /// Last list view width used to size the value column; it starts at 0, so the first
        /// ResizeWidth call sizes the column unless the list view's width is 0.
        /// </summary>
        private int savedWidth;

        private IContainer components;
        private ColumnHeader colHeader;
        private ListView lvHttpHeaders;
        private ColumnHeader colValue;
        private Button btnRemove;
        private Button btnEdit;
        private Button btnAdd;
        private KeepHeadersOptions keepHeadersOptions1;

        /// <summary>
        /// Control constructor
        /// </summary>
        public HttpHeadersControl()
        {
            InitializeComponent();
            // The sorter is attached after InitializeComponent, so lvHttpHeaders exists; from then
            // on Sort() orders items through it.
            this.lvwColumnSorter = new ListViewColumnSorter();
            this.lvHttpHeaders.ListViewItemSorter = lvwColumnSorter;


            // configure the width of the control
            this.ResizeWidth();
        }

        private void InvokeChanged()
        {
            if (this.Changed != null)
                this.Changed(this, EventArgs.Empty);
        }


        /// <summary>
        /// Headers data
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Localizable(false)]
        [DefaultValue(null)]
        public List<HttpFileHeader> Headers
        {
            // Builds a new list on each call, so adding or removing entries in the returned list
            // does not change the control.
            get
            {
                var list = new List<HttpFileHeader>();
                foreach (var header in m_headers.Values)
                {
                    list.Add(header);
                }

                return list;
            }

            // Replaces everything: both stores are cleared first, and a null value leaves the
            // control empty. When names repeat, the first header wins and later ones are skipped,
            // so input [A=1, A=2] keeps A=1. Changed is raised even for null.
            set
            {
                m_headers.Clear();
                lvHttpHeaders.Items.Clear();
                if (value != null)
                {
                    // BeginUpdate/EndUpdate keep the list view from redrawing once per added item.
                    lvHttpHeaders.BeginUpdate();

                    foreach (var header in value)
                    {
                        if (m_headers.ContainsKey(header.Name))
                            continue;

                        m_headers.Add(header.Name, header);
                        var item = new ListViewItem(new[] { header.Name, header.Value }) {Tag = header};
                        lvHttpHeaders.Items.Add(item);
                    }

                    lvHttpHeaders.EndUpdate();
                }

                this.InvokeChanged();
            }
        }

        /// <summary>
        /// Keep or Reset Headers
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Localizable(false)]
        public KeepHeadersType KeepHeadersType
        {
            get { return keepHeadersOptions1.KeepHeadersType; }
            set { this.keepHeadersOptions1.KeepHeadersType = value; }
        }


        /// <summary>
        /// True when the list view has no items, which the hosting dialog uses to enable or disable
        /// OK.
        /// </summary>
        public bool Empty
        {
            get { return this.lvHttpHeaders.Items.Count == 0; }
        }

        /// <summary>
        /// Sizes the value column to fill what the header column leaves, minus 20 pixels; for
        /// example, a list 400 wide with a 120-wide header column gives a value column of 260. It
        /// does nothing while the width is unchanged.
        /// </summary>
        private void ResizeWidth()
        {
            if (this.savedWidth != this.lvHttpHeaders.Width)
            {
                this.savedWidth = this.lvHttpHeaders.Width;
                this.colValue.Width = this.lvHttpHeaders.Width - this.colHeader.Width - 20;
            }
        }



        /// <summary>
        /// EditHeaderDialog receives the current set. The duplicate check is repeated here after
        /// OK, and a clash shows a warning and adds nothing.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            using (var dlg = new EditHeaderDialog(m_headers))
            {
                if (DialogResult.OK == dlg.ShowDialog(this))
                {
                    if (this.m_headers.ContainsKey(dlg.HttpHeader))
                    {
                        MessageBoxHelper.ShowWarning(this, ResID.strHeaderAlreadyExist, AppContext.GetAppName());
                        return;
                    }

                    // The name becomes the key and the dialog's header object the value; the same
                    // object goes into the item's Tag so edit can compare by reference.
                    this.m_headers.Add(dlg.HttpHeader, dlg.HttpValue);
                    var item = new ListViewItem(new[] { dlg.HttpHeader, dlg.HttpValue.Value });
                    item.Tag = dlg.HttpValue;

                    this.lvHttpHeaders.Items.Add(item);
                    this.InvokeChanged();
                }
            }
        }


        private void btnEdit_Click(object sender, EventArgs e)
        {
            Edit();
        }

        /// <summary>
        /// Edits the single selected item; MultiSelect is off, so SelectedItems[0] is the only
        /// candidate.
        /// </summary>
        private void Edit()
        {
            if (this.lvHttpHeaders.SelectedItems.Count == 0)
                return;

            using (var dlg = new EditHeaderDialog(null))
            {
                dlg.HttpHeader = this.lvHttpHeaders.SelectedItems[0].Text;
                var value = (HttpFileHeader)this.lvHttpHeaders.SelectedItems[0].Tag;
                dlg.HttpValue = value;

                if (DialogResult.OK == dlg.ShowDialog(this))
                {
                    // A name already present is allowed only when it maps to this same header
                    // object, i.e. the name was kept; renaming onto another header is refused with
                    // nothing changed.
                    if (this.m_headers.ContainsKey(dlg.HttpHeader) && !ReferenceEquals(this.m_headers[dlg.HttpHeader], value))
                    {
                        MessageBoxHelper.ShowWarning(this, ResID.strHeaderAlreadyExist, AppContext.GetAppName());
                        return;
                    }

                    // The old key must be removed using the item's text before Text is overwritten
                    // below; otherwise a renamed header would leave its old name behind in
                    // m_headers.
                    this.m_headers.Remove(this.lvHttpHeaders.SelectedItems[0].Text);
                    this.lvHttpHeaders.SelectedItems[0].Tag = dlg.HttpValue;
                    this.lvHttpHeaders.SelectedItems[0].Text = dlg.HttpHeader;
                    this.lvHttpHeaders.SelectedItems[0].SubItems[1].Text = dlg.HttpValue.Value;
                    // The indexer assignment inserts the entry under the possibly new name after
                    // the old one was removed.
                    this.m_headers[dlg.HttpHeader] = dlg.HttpValue;

                    this.InvokeChanged();
                }
            }
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // The user must confirm; No is the default button, so pressing Enter keeps the header.
            if (this.lvHttpHeaders.SelectedItems.Count == 0 || this.m_headers == null)
                return;

            if (DialogResult.Yes == MessageBox.Show(this, ResID.strDeleteHeaderConfirmation, 
                this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2))
            {
                // The dictionary entry is removed by name first, while the selected item still
                // exists to supply it.
                m_headers.Remove(this.lvHttpHeaders.SelectedItems[0].Text);
                this.lvHttpHeaders.Items.Remove(lvHttpHeaders.SelectedItems[0]);

                this.InvokeChanged();
            }
        }

        private void lvHeaders_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Edit and Remove are usable only while an item is selected, which also gates
            // double-click editing.
            this.btnEdit.Enabled = this.btnRemove.Enabled = this.lvHttpHeaders.SelectedItems.Count > 0;
        }

        private void lvHeaders_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking the sorted column again flips its direction; clicking another column sorts
            // that column ascending.
            if (e.Column == this.lvwColumnSorter.GetColumnIndex())
            {
                // Reverse the current sort direction for this column.
                if (this.lvwColumnSorter.GetSortOrder() == SortOrder.Ascending)
                {
                    this.lvwColumnSorter.SetSortOrder(SortOrder.Descending);
                }
                else
                {
                    this.lvwColumnSorter.SetSortOrder(SortOrder.Ascending);
                }
            }
            else
            {
                // Set the column number that is to be sorted; default to ascending.
                this.lvwColumnSorter.SetColumnIndex(e.Column);
                this.lvwColumnSorter.SetSortOrder(SortOrder.Ascending);
            }

            // Perform the sort with these new sort options.
            this.lvHttpHeaders.Sort();

        }

        private void lvHeaders_Resize(object sender, EventArgs e)
        {
            this.ResizeWidth();
        }

        private void lvHeaders_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // The double-click opens the editor only when it lands on an item, not on empty space
            // below the rows.
            if (this.btnEdit.Enabled)
            {
                var item = this.lvHttpHeaders.GetItemAt(e.X, e.Y);
                if (item != null)
                {
                    Edit();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(HttpHeadersControl));
            this.colHeader = new ColumnHeader();
            this.lvHttpHeaders = new ListView();
            this.colValue = new ColumnHeader();
            this.btnRemove = new Button();
            this.btnEdit = new Button();
            this.btnAdd = new Button();
            this.keepHeadersOptions1 = new KeepHeadersOptions();
            this.SuspendLayout();
            // 
            // colHeader
            // 
            resources.ApplyResources(this.colHeader, "colHeader");
            // 
            // lvHttpHeaders
            // 
            resources.ApplyResources(this.lvHttpHeaders, "lvHttpHeaders");
            this.lvHttpHeaders.Columns.AddRange(new[] { this.colHeader, this.colValue });
            this.lvHttpHeaders.FullRowSelect = true;
            this.lvHttpHeaders.GridLines = true;
            this.lvHttpHeaders.HideSelection = false;
            this.lvHttpHeaders.MultiSelect = false;
            this.lvHttpHeaders.Name = "lvHttpHeaders";
            this.lvHttpHeaders.UseCompatibleStateImageBehavior = false;
            this.lvHttpHeaders.View = View.Details;
            this.lvHttpHeaders.ColumnClick += new ColumnClickEventHandler(this.lvHeaders_ColumnClick);
            this.lvHttpHeaders.SelectedIndexChanged += new EventHandler(this.lvHeaders_SelectedIndexChanged);
            this.lvHttpHeaders.MouseDoubleClick += new MouseEventHandler(this.lvHeaders_MouseDoubleClick);
            this.lvHttpHeaders.Resize += new EventHandler(this.lvHeaders_Resize);
            // 
            // colValue
            // 
            resources.ApplyResources(this.colValue, "colValue");
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // keepHeadersOptions1
            // 
            resources.ApplyResources(this.keepHeadersOptions1, "keepHeadersOptions1");
            this.keepHeadersOptions1.KeepHeadersType = KeepHeadersType.NotSet;
            this.keepHeadersOptions1.Name = "keepHeadersOptions1";
            // 
            // HttpHeadersControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.keepHeadersOptions1);
            this.Controls.Add(this.lvHttpHeaders);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.btnAdd);
            this.Name = "HttpHeadersControl";
            this.ResumeLayout(false);
        }
    }
}
