/*
 * Fills a combo box with the storages from CloudStorageHelper.StoragesResources, sorted by display
 * name, each with a 16-pixel icon found by its cloud type. Callers run Init to build the list.
 * SelectedStorage then reads or sets the selection by matching CloudType.
 */
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using TorbeRo.Base;
using TorbeRo.Drive.UI.Utils;


namespace TorbeRo.Drive.UI.Controls
{
    [Obfuscation]
    public class StoragesComboBox : ImageIndexComboBox
    {
        private IContainer components;

        public StoragesComboBox()
        {
            InitializeComponent();
        }

        public void Init()
        {
            // Paired with EndUpdate so the list is redrawn once, after every item is added.
            BeginUpdate();

            SetImageList(CloudStorageHelper.ImageList16);
            ClearItems();

            foreach (var storage in CloudStorageHelper
                .StoragesResources.OrderBy(s => s.Value.DisplayName))
            {
                // IndexOfKey gives -1 when no image has this cloud type's name as its key.
                AddItem(new StoragesComboBoxItem(storage.Value),
                    CloudStorageHelper.ImageList16.Images.IndexOfKey(storage.Value.CloudType.ToString()));
            }

            // Selects the first storage, or nothing when the list is empty.
            SelectedIndex = Items.Count > 0 ? 0 : -1;
            EndUpdate();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public StorageResources SelectedStorage
        {
            get
            {
                // Returns null in the designer or when nothing is selected.
                if (!DesignTimeHelper.IsInDesignMode(this) && SelectedItem != null)
                    return ((StoragesComboBoxItem)SelectedItem).Storage;

                return null;
            }

            set
            {
                // Null leaves the current selection unchanged.
                if (value == null )
                    return;

                foreach (StoragesComboBoxItem item in Items)
                {
                    // The loop has no break, so if several items share a CloudType the last one is
                    // selected. With no match the selection stays as it was.
                    if (value.CloudType == item.Storage.CloudType)
                        SelectedItem = item;
                }
            }
        }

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
            components = new System.ComponentModel.Container();
        }
        #endregion Component Designer generated code
    }
}
