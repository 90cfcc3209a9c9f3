using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using TorbeRo.Drive.UI.Dialogs;

namespace TorbeRo.Drive.UI.Dialogs
{
    [Obfuscation]
    public class FilterDialog : TorbeRo.Shared.Dialogs.BaseDialog
    {
        private bool m_isNewItem;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.ListView listView;
        private System.Windows.Forms.ColumnHeader columnHeader;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.ToolTip toolTip;
        readonly string[] invalidCharacters = new string[] {"/", "\"", ">", "<", "|"};

        public FilterDialog()
        {
            InitializeComponent();
            CheckListViewColumnWidth();
        }

        #region Properties

        public string Description
        {
            get { return lblDescription.Text; }
            set { lblDescription.Text = value; }
        }

        public List<string> MaskItems
        {
            get
            {
                var maskItems = new List<string>();
                foreach (ListViewItem lvItem in listView.Items)
                {
                    maskItems.Add(lvItem.Text);
                }
                return maskItems;
            }

            set
            {
                List<string> maskItems = value ?? new List<string>();
                listView.Items.Clear();
                foreach (string item in maskItems)
                    listView.Items.Add(item);
            }
        }

        #endregion

        private void CheckListViewColumnWidth()
        {
            columnHeader.Width = listView.Width - SystemInformation.Border3DSize.Width * 2 - (ControlLayout.NeedVerticalScrollBar(listView) ? SystemInformation.VerticalScrollBarWidth : 0);
        }

        private void ShowWarning(string message, int itemIndex)
        {
            Point warningPoint = listView.Items[itemIndex].Position;
            warningPoint = Point.Add(warningPoint, new Size(10, listView.Items[itemIndex].Bounds.Height));
            warningPoint = Point.Add(warningPoint, new Size(listView.Location.X, listView.Location.Y));
            warningPoint = Point.Add(warningPoint, new Size(0, SystemInformation.CaptionHeight));
            warningPoint = Point.Add(warningPoint, new Size(0, SystemInformation.Border3DSize.Height * 2));
            toolTip.Show(message, this, warningPoint.X, warningPoint.Y, 5000);
        }

        private void Edit(ListViewItem listViewItem)
        {
            if (listViewItem == null)
            {
                return;
            }
            m_isNewItem = false;
            listViewItem.BeginEdit();
        }

        private void Remove()
        {
            if (listView.SelectedItems.Count <= 0)
            {
                return;
            }
            int selectedItem = listView.SelectedItems[0].Index;
            listView.SelectedItems[0].Remove();
            if (listView.Items.Count > selectedItem)
            {
                listView.Items[selectedItem].Selected = true;
            }
            else if (listView.Items.Count > selectedItem - 1 && listView.Items.Count > 0)
            {
                listView.Items[selectedItem - 1].Selected = true;
            }
            else if (listView.Items.Count > 0)
            {
                listView.Items[0].Selected = true;
            }
            CheckListViewColumnWidth();
        }
        
        #region btn Add/Edit/Remove

        private void btnAdd_Click(object sender, EventArgs e)
        {
            ListViewItem listViewItem = listView.Items.Add(string.Empty);
            m_isNewItem = true;
            CheckListViewColumnWidth();
            listViewItem.BeginEdit();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            if (listView.SelectedItems.Count <= 0)
            {
                return;
            }
            Edit(listView.SelectedItems[0]);
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            Remove();
        }
        #endregion
        #region listView Events


        private void listView_DoubleClick(object sender, EventArgs e)
        {
            Point mousePosotion = Cursor.Position;
            mousePosotion = new Point(mousePosotion.X, Cursor.Position.Y);
            mousePosotion = listView.PointToClient(mousePosotion);
            ListViewItem lvi = listView.GetItemAt(mousePosotion.X, mousePosotion.Y);
            Edit(lvi);
        }

        private void listView_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            if (e.Label == null)
            {
                if (!m_isNewItem)
                {
                    listView_SelectedIndexChanged(null, null);
                    return;
                }
                listView.Items[e.Item].Remove();
                CheckListViewColumnWidth();
                listView_SelectedIndexChanged(null, null);
                return;
            }
            if (e.Label.Trim().Length <= 0)
            {
                ShowWarning(Drive.UI.Properties.Resources.strMaskCannotBeEmpty, e.Item);
                e.CancelEdit = true;
                listView.Items[e.Item].BeginEdit();
                return;
            }

            foreach (string str in invalidCharacters)
            {
                if (e.Label.Contains(str))
                {
                    ShowWarning(Drive.UI.Properties.Resources.strMaskCannotBeEmpty, e.Item);
                    e.CancelEdit = true;
                    listView.Items[e.Item].BeginEdit();
                    return;
                }
            }
            foreach (ListViewItem listViewItem in listView.Items)
            {
                if (listViewItem.Index != e.Item && listViewItem.Text.Equals(e.Label))
                {
                    ShowWarning(Drive.UI.Properties.Resources.strMaskIsAlreadyExist, e.Item);
                    e.CancelEdit = true;
                    listView.Items[e.Item].BeginEdit();
                    return;
                }
            }
            listView_SelectedIndexChanged(null, null);
        }

        private void listView_BeforeLabelEdit(object sender, LabelEditEventArgs e)
        {
            btnEdit.Enabled = btnRemove.Enabled = false;
        }

        private void listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            btnEdit.Enabled = btnRemove.Enabled = listView.SelectedItems.Count > 0;
        }

        private void listView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                Remove();
                e.Handled = true;
                return;
            }

            if (e.KeyCode == Keys.F2)
            {
                if (listView.SelectedItems.Count <= 0)
                {
                    return;
                }
                Edit(listView.SelectedItems[0]);
                e.Handled = true;
            }
        }
        #endregion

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterDialog));
            this.lblDescription = new System.Windows.Forms.Label();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnEdit = new System.Windows.Forms.Button();
            this.listView = new System.Windows.Forms.ListView();
            this.columnHeader = new System.Windows.Forms.ColumnHeader();
            this.btnAdd = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.ButtonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblDescription
            // 
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            // 
            // btnRemove
            // 
            resources.ApplyResources(this.btnRemove, "btnRemove");
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnEdit
            // 
            resources.ApplyResources(this.btnEdit, "btnEdit");
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // listView
            // 
            resources.ApplyResources(this.listView, "listView");
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader});
            this.listView.FullRowSelect = true;
            this.listView.GridLines = true;
            this.listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listView.HideSelection = false;
            this.listView.LabelEdit = true;
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.ShowItemToolTips = true;
            this.listView.UseCompatibleStateImageBehavior = false;
            this.listView.View = System.Windows.Forms.View.Details;
            this.listView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listView_AfterLabelEdit);
            this.listView.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.listView_BeforeLabelEdit);
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);
            this.listView.DoubleClick += new System.EventHandler(this.listView_DoubleClick);
            this.listView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView_KeyDown);
            // 
            // columnHeader
            // 
            resources.ApplyResources(this.columnHeader, "columnHeader");
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 5000;
            this.toolTip.InitialDelay = 0;
            this.toolTip.ReshowDelay = 0;
            // 
            // FilterDialog
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.btnAdd);
            this.Name = "FilterDialog";
            this.Controls.SetChildIndex(this.ButtonsPanel, 0);
            this.Controls.SetChildIndex(this.btnAdd, 0);
            this.Controls.SetChildIndex(this.listView, 0);
            this.Controls.SetChildIndex(this.btnEdit, 0);
            this.Controls.SetChildIndex(this.btnRemove, 0);
            this.Controls.SetChildIndex(this.lblDescription, 0);
            this.ButtonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
