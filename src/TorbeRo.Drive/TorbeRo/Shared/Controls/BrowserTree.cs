/*
 * A user control holding a folder tree, filled lazily from BucketInfo listings on background
 * workers, and a read-only box showing the selected folder's path. Each unloaded node carries a
 * placeholder child whose Tag is null. Expanding the node starts a BackgroundWorker that calls
 * Browse off the UI thread, and the completion handler replaces the placeholder with the child
 * nodes. Fill can also walk a path: after each level loads, the matching child is expanded in
 * turn, until the path is used up and that node is selected. Selecting a node writes its path to
 * the box, and every change to that text raises SelectedPathChanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TorbeRo.Client.IO;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;

namespace TorbeRo.Shared.Controls
{
	[Obfuscation]
	public class BrowserTree : UserControl
	{
		#region Events

		public event EventHandler SelectedPathChanged;

		#endregion
		#region Fields
		
		/// <summary>
		/// Instance created only to hand its icon list to GetTreeImages.
		/// </summary>
		private static BrowserTree m_instance;
		/// <summary>
		/// When set, Fill loads under the selected node instead of replacing the tree, and
		/// GetDisplayPath trims paths to start at this folder's name.
		/// </summary>
		private BucketInfo   m_visibleRoot;
		
		/// <summary>
		/// Text of the placeholder nodes (image 9) shown until a folder's children arrive.
		/// </summary>
		public string StrRetrievingData;

		/// <summary>
		/// Browse throws with the message only when this flag is on, the message is non-empty, and
		/// the folder's client reports that listing was denied.
		/// </summary>
		public bool ShowListBucketsAccessDeniedError;
		public string ListBucketsAccessDeniedErrorMessage;

		[Localizable(false)]
		public string StrProductName;

		#endregion

		#region Controls

		private IContainer components;
		protected ImageList ilSmallIcons;
		protected TextBox txtPath;
		private Label lblPath;
		protected Panel panelBottom;
		protected TreeView navigateTree;

		#endregion

		public BrowserTree()
		{
			InitializeComponent();
		}
		#region Properties
		/// <summary>
		/// True when the path box holds any non-whitespace text.
		/// </summary>
		public bool Valid{get{return !string.IsNullOrEmpty(this.txtPath.Text.Trim());}}

		[Browsable(false)]
		[Localizable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string SelectedPath
		{
			get{return txtPath.Text;}
			set{this.txtPath.Text = value;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[Localizable(false)]
		public BucketInfo SelectedFolder{get;set;}
		#endregion
		#region   Public Methods
		/// <summary>
		/// With no visible root, the whole tree is replaced by one placeholder and rootFolder
		/// itself is listed. With a visible root, the placeholder goes under the selected node and
		/// that node's folder is listed, so a node must be selected, as SetVisibleRoot arranges.
		/// rootFolder is ignored in that case.
		/// </summary>
		public void Fill(BucketInfo rootFolder, string path)
		{
			object[] pparams = null;

			var lsNode = new TreeNode(this.StrRetrievingData, 9, 9);

			if(m_visibleRoot == null)
			{
				this.navigateTree.Nodes.Clear();
				this.navigateTree.Nodes.Add(lsNode);
				// A BucketInfo here instead of a TreeNode makes DoWork report a null node, so the
				// completion handler fills the top-level node collection.
				pparams = new object[]{rootFolder, path};
			}
			else
			{
				this.navigateTree.SelectedNode.Nodes.Add(lsNode);
				pparams = new object[]{this.navigateTree.SelectedNode, path};
			}

			var bworker = new System.ComponentModel.BackgroundWorker();
			bworker.DoWork += this.bworker_DoWork;
			bworker.RunWorkerCompleted += this.bworker_RunWorkerCompleted;
			bworker.RunWorkerAsync(pparams);
		}
		/// <summary>
		/// The root gets a placeholder child so it shows an expand sign. Its children load on first
		/// expansion or through Fill.
		/// </summary>
		public void SetVisibleRoot(BucketInfo rootFolder)
		{
			m_visibleRoot = rootFolder;
            
			this.navigateTree.Nodes.Clear();
            
            var rootNode = new TreeNode(rootFolder.DisplayName);
			rootNode.Tag = rootFolder;
			int index = GetImageIndex(rootFolder);
			rootNode.ImageIndex = index;
			rootNode.SelectedImageIndex = index;
			rootNode.Nodes.Add(new TreeNode(this.StrRetrievingData, 9, 9));
			navigateTree.Nodes.Add(rootNode);
			navigateTree.SelectedNode = rootNode;
		}

		public static ImageList GetTreeImages()
		{
			if(m_instance == null)
			{
				m_instance = new BrowserTree();
			}
			return m_instance.ilSmallIcons;
		}


		#endregion
		#region Protected Methods

		/// <summary>
		/// Runs on the worker thread and builds unattached nodes, each tagged with its folder and
		/// given a placeholder child. ListFolders runs before the access-denied check, so the check
		/// sees the client's state after this listing. A null listing yields an empty array.
		/// </summary>
		protected virtual TreeNode[] Browse(BucketInfo folder)
		{

			var folders = new List<TreeNode>();

			var list = folder.ListFolders();
			if (this.ShowListBucketsAccessDeniedError && !string.IsNullOrEmpty(this.ListBucketsAccessDeniedErrorMessage) &&
                folder.Client != null && folder.Client.ListBucketsAccessDenied)
			{
				throw new Exception(this.ListBucketsAccessDeniedErrorMessage);
			}
			
			if (list != null)
			{
				for (int i = 0; i < list.Length; i++)
				{
					var tni = new TreeNode(list[i].DisplayName);
					tni.Tag = list[i];
					
					int index = GetImageIndex(list[i]);
					tni.ImageIndex = index;
					tni.SelectedImageIndex = index;

					tni.Nodes.Add(new TreeNode(this.StrRetrievingData, 9, 9));
					folders.Add(tni);
				}
			}
			return folders.ToArray();
		}

		/// <summary>
		/// The returned numbers index ilSmallIcons, e.g. Bucket gives 3, keyed "bucket2.png". A
		/// RemoteFile item is cast to BucketInfo and gets 6 when not populated, 7 otherwise.
		/// </summary>
		protected virtual int GetImageIndex(CloudFolderNode item)
		{
			switch (item.Type)
			{
				case ObjectType.Root:
				case ObjectType.Bucket:
					return 3;
				case ObjectType.Disk:
                    return 4;
				case ObjectType.Folder:
				case ObjectType.VirtualFolder:
					return 1;
				case ObjectType.RemoteFile:
					{
						if (!((BucketInfo)item).IsPopulated)
							return 6;
						return 7;
					}
				
				default:
					return 0;
			}
		}

		#endregion



		/// <summary>
		/// A null Tag on the first child marks an unloaded placeholder. Tagging it before the
		/// worker starts keeps later expansions of the same node from starting another load. Loaded
		/// nodes have children tagged with folders, so they are skipped.
		/// </summary>
		private void Expland(TreeNode node, string path)
		{
			if (node.Nodes.Count > 0 && node.Nodes[0].Tag == null)
			{
				node.Nodes[0].Tag = new object();
				var bworker = new System.ComponentModel.BackgroundWorker();
				bworker.DoWork += this.bworker_DoWork;
				bworker.RunWorkerCompleted += this.bworker_RunWorkerCompleted;
				bworker.RunWorkerAsync(new object[] { node, path });
			}
		}

		private void navigateTree_AfterExpand(object sender, TreeViewEventArgs e)
		{
			this.Expland(e.Node, null);
		}

		/// <summary>
		/// Runs on the UI thread with the array from DoWork: node, child nodes or exception,
		/// remaining path. If DoWork returned early, Result is null and the placeholder stays.
		/// Clearing the collection removes the placeholder. On error the node is left empty and a
		/// message box shows the exception text.
		/// </summary>
		protected virtual void bworker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{

			if (e.Result is object[])
			{
				var result = (object[])e.Result;
				var treeNode = (TreeNode)result[0];
				var path = (string)result[2];

				// The clear and refill happen inside BeginUpdate/EndUpdate so the tree redraws
				// once.
				navigateTree.BeginUpdate();
				var nodes = treeNode == null ? navigateTree.Nodes : treeNode.Nodes;
				nodes.Clear();

				if (result[1] is Exception)
				{
					MessageBox.Show(this, ((Exception)(result[1])).Message, this.StrProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				else
				{
					var folders = (TreeNode[])result[1];
                    
					nodes.AddRange(folders);
					if (!string.IsNullOrEmpty(path))
					{
						// Example: path "a/b" splits to ["a","b"]. The child whose text, minus
						// trailing backslashes, equals "a" (ordinal, case-sensitive) matches, and
						// path becomes "/b". That is not empty, so that child is expanded with
						// "/b" and the walk repeats one level down. When only separators remain,
						// the match is selected and the tree focused.
						var startPath = path.Split(new char[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
						if (startPath.Length > 0)
						{
							foreach(var folder in folders)
							{
								if(string.Equals(folder.Text.TrimEnd('\\'), startPath[0]))
								{
									path = path.TrimStart(new char[] { '\\', '/' });
									if (path.StartsWith(startPath[0]))
									{
										path = path.Substring(startPath[0].Length);
									}										
									if (string.IsNullOrEmpty(path.Trim(new char[] { '\\', '/' })))
									{
										this.navigateTree.SelectedNode = folder;
										this.navigateTree.Select();
									}
									else
									{
										this.Expland(folder, path);
									}
									break;
								}
							}
						}
					}
				}
				navigateTree.EndUpdate();
				// Scrolls the node picked by the path walk, or any earlier selection, into view.
				if (navigateTree.SelectedNode != null)
				{
					navigateTree.SelectedNode.EnsureVisible();
				}
			}
		}

		/// <summary>
		/// Runs on the worker thread. The folder comes from the node's Tag, or from param[0] itself
		/// when it is a BucketInfo. Without a folder, Result stays unset. A Browse exception is
		/// returned in slot 1 with a null path, so no path walk follows it.
		/// </summary>
		protected void bworker_DoWork(object sender, DoWorkEventArgs e)
		{
			BucketInfo folder = null;
			var param = (object[])e.Argument;
			var treeNode = param[0] as TreeNode;
			var path = param[1] as string;
			folder = treeNode == null ? (param[0] as BucketInfo) : (treeNode.Tag as BucketInfo);
			if (folder == null)
				return;
			try
			{
				var subfolders = this.Browse(folder);
				e.Result = new object[] { treeNode, subfolders, path };
			}
			catch (Exception exception)
			{
				e.Result = new object[] { treeNode, exception, null };
			}
		}
		/// <summary>
		/// Placeholder nodes have no BucketInfo tag: SelectedFolder becomes null and the path text
		/// is left as it was.
		/// </summary>
		protected virtual void navigateTree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			this.SelectedFolder = e.Node.Tag as BucketInfo;
			if (this.SelectedFolder != null)
			{
				this.txtPath.Text = GetDisplayPath(this.SelectedFolder);
			}
		}

		/// <summary>
		/// The box is read-only, so this fires on changes made by selection or through the
		/// SelectedPath setter.
		/// </summary>
		private void txtPath_TextChanged(object sender, EventArgs e)
		{
			if(this.SelectedPathChanged==null)
			{
				return;
			}
			this.SelectedPathChanged(this,EventArgs.Empty);
		}

		#region Helpers

		/// <summary>
		/// Example: full path "acct/root/sub" with visible root "root" gives "root/sub". The cut
		/// starts at the first occurrence of the root's name.
		/// </summary>
		protected string GetDisplayPath(CloudFolderNode item)
		{
			if(m_visibleRoot != null)
			{
				var startPos = item.DisplayFullPath.IndexOf(m_visibleRoot.DisplayName);
				return item.DisplayFullPath.Substring(startPos);
			}
			return item.DisplayFullPath;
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

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowserTree));
			this.navigateTree = new System.Windows.Forms.TreeView();
			this.ilSmallIcons = new System.Windows.Forms.ImageList(this.components);
			this.panelBottom = new System.Windows.Forms.Panel();
			this.lblPath = new System.Windows.Forms.Label();
			this.txtPath = new System.Windows.Forms.TextBox();
			this.panelBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// navigateTree
			// 
			resources.ApplyResources(this.navigateTree, "navigateTree");
			this.navigateTree.ImageList = this.ilSmallIcons;
			this.navigateTree.Name = "navigateTree";
			this.navigateTree.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.navigateTree_AfterExpand);
			this.navigateTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.navigateTree_AfterSelect);
			// 
			// ilSmallIcons
			// 
			this.ilSmallIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSmallIcons.ImageStream")));
			this.ilSmallIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.ilSmallIcons.Images.SetKeyName(0, "file.ico");
			this.ilSmallIcons.Images.SetKeyName(1, "folder.ico");
			this.ilSmallIcons.Images.SetKeyName(2, "up.png");
			this.ilSmallIcons.Images.SetKeyName(3, "bucket2.png");
			this.ilSmallIcons.Images.SetKeyName(4, "disk.png");
			this.ilSmallIcons.Images.SetKeyName(5, "virtualfolder.PNG");
			this.ilSmallIcons.Images.SetKeyName(6, "open_bucket.png");
			this.ilSmallIcons.Images.SetKeyName(7, "error_bucket.png");
			this.ilSmallIcons.Images.SetKeyName(8, "bucket_distr.png");
			this.ilSmallIcons.Images.SetKeyName(9, "process4.gif");
			this.ilSmallIcons.Images.SetKeyName(10, "bucket2_clock.png");
			this.ilSmallIcons.Images.SetKeyName(11, "bucket_distr_clock.png");
			this.ilSmallIcons.Images.SetKeyName(12, "streaming_distribution.png ");
			this.ilSmallIcons.Images.SetKeyName(13, "distribution_and_streaming_distribution.png");
			// 
			// panelBottom
			// 
			this.panelBottom.Controls.Add(this.lblPath);
			this.panelBottom.Controls.Add(this.txtPath);
			resources.ApplyResources(this.panelBottom, "panelBottom");
			this.panelBottom.Name = "panelBottom";
			// 
			// lblPath
			// 
			resources.ApplyResources(this.lblPath, "lblPath");
			this.lblPath.Name = "lblPath";
			// 
			// txtPath
			// 
			resources.ApplyResources(this.txtPath, "txtPath");
			this.txtPath.BackColor = System.Drawing.SystemColors.Window;
			this.txtPath.Name = "txtPath";
			this.txtPath.ReadOnly = true;
			this.txtPath.TextChanged += new System.EventHandler(this.txtPath_TextChanged);
			// 
			// BrowserTree
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.navigateTree);
			this.Controls.Add(this.panelBottom);
			this.Name = "BrowserTree";
			this.panelBottom.ResumeLayout(false);
			this.panelBottom.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}	
