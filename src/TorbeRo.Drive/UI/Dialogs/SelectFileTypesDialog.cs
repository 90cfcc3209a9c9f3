/*
 * Wraps a FilterForSync editor in a standard dialog, so a caller can pass in a SyncFilter and read
 * the edited one after OK.
 */
using System.ComponentModel;
using System.Windows.Forms;
using TorbeRo.Client.Options;
using TorbeRo.Shared.Dialogs;

namespace TorbeRo.Drive.UI.Dialogs
{
	[System.Reflection.Obfuscation]
	public partial class SelectFileTypesDialog : BaseDialog
	{
		public SelectFileTypesDialog()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Gets or sets the user's file types filter.
		/// </summary>
		[Browsable(false)]
		[Localizable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public SyncFilter Filter
		{
			// Both directions pass straight through to the embedded editor, so the dialog keeps no
			// filter of its own.
			get { return filterForSync.Filter; }
			set { filterForSync.Filter = value; }
		}
	}
}
