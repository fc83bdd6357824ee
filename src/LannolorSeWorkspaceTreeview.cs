/*
 * Shows a tree of LannolorSePfsBase items below PfsRoot, where each node's Tag holds its item and
 * its icon shows whether the item is invalid, valid but not yet visited, or visited. SetData
 * brings the tree in line with the model in two steps: AddRemoveTreeNodeIfNecessary drops nodes
 * whose item has left or become hidden and inserts new ones in model order, then
 * UpdateNodeRecursive refreshes every title and icon. Selecting a node marks its item Touched and
 * refreshes all icons, which moves that node from the first preset icon to the second. NIDD is
 * passed to every GetVisible, GetTitle and GetBmp call.
 */
namespace LANNOLOR.SetupEditorEx.Gui
{
    using LANNOLOR.SetupEditorEx.Data;
    using LANNOLOR.SetupEditorEx.Gui.Properties;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class LannolorSeWorkspaceTreeview : TreeView, IHelpProvider
    {
        /// <summary>
        /// Holds three preset icons at fixed indices, followed by bitmaps added on demand and keyed
        /// by the bitmap's hash code as text.
        /// </summary>
        private ImageList imageList1;
        private IContainer components;
        /// <summary>
        /// Saved and restored by RefreshCurrentNode. While it is true, OnAfterSelect neither raises
        /// AfterSelect nor marks the item Touched.
        /// </summary>
        private bool isInternal;

        public LannolorSeWorkspaceTreeview()
        {
            this.InitializeComponent();
            this.HelpProvider = null;
            // -1 is the value handed to GetVisible, GetTitle and GetBmp until a caller sets NIDD.
            this.NIDD = -1;
            // The order of these three adds fixes index 0 (valid, not touched), 1 (valid, touched)
            // and 2 (not valid). CreateTreeNodeFromPfs and UpdateNode use these indices as
            // literals, so reordering the adds would swap the icons.
            this.imageList1.Images.Add(Resources.todo_sig);
            this.imageList1.Images.Add(Resources.OKSign);
            this.imageList1.Images.Add(Resources.notOKSign);
            base.ImageList = this.imageList1;
            base.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        [Bindable(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LannolorSePfsGlobalBase PfsRoot { get; set; }

        public int NIDD { get; set; }

        [Bindable(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IHelpProvider HelpProvider { get; set; }

        /// <summary>
        /// Forwards help lookups to HelpProvider. With none set, it returns false and leaves helpID
        /// unchanged.
        /// </summary>
        bool IHelpProvider.GetHelpID(Control ctrl, ref int helpID)
        {
            if (this.HelpProvider == null)
            {
                return false;
            }
            return this.HelpProvider.GetHelpID(ctrl, ref helpID);
        }

        public void SetData()
        {
            // With no root, nothing happens and the existing nodes stay as they are.
            if (this.PfsRoot != null)
            {
                this.AddRemoveTreeNodeIfNecessary(this.PfsRoot, base.Nodes);
                // Runs after the structural pass so that nodes kept from earlier calls also get
                // current titles and icons.
                this.UpdateNodeRecursive(base.Nodes);
                if (base.Nodes.Count <= 0)
                {
                    // With an empty tree no real node can be selected, so a blank node with no Tag
                    // is passed instead. OnAfterSelect then raises AfterSelect but skips the
                    // Touched update, because the Tag is null.
                    this.OnAfterSelect(new TreeViewEventArgs(new TreeNode()));
                }
            }
        }

        /// <summary>
        /// Builds nodes for every visible child of pfs, depth first. A hidden child is skipped
        /// together with its whole subtree, even if some of its descendants are visible.
        /// </summary>
        private void AddAllTreeNodes(LannolorSePfsBase pfs, TreeNodeCollection nodes)
        {
            for (int i = 0; i < pfs.ChildCount; i++)
            {
                LannolorSePfsBase child = pfs.GetChild(i);
                if (child.GetVisible(this.NIDD))
                {
                    TreeNode node = this.CreateTreeNodeFromPfs(child);
                    nodes.Add(node);
                    this.AddAllTreeNodes(child, node.Nodes);
                }
            }
        }

        /// <summary>
        /// Picks the icon in this order: an invalid item gets index 2 even when it has a bitmap; a
        /// valid item with a bitmap gets that bitmap's entry; otherwise Touched selects index 1 and
        /// an untouched item gets index 0.
        /// </summary>
        private TreeNode CreateTreeNodeFromPfs(LannolorSePfsBase p)
        {
            TreeNode node = new TreeNode(p.GetTitle(this.NIDD));
            if (p.Valid())
            {
                Bitmap bmp = p.GetBmp(this.NIDD);
                if (bmp != null)
                {
                    // A bitmap is stored once per hash code, so later nodes with the same bitmap
                    // reuse its index. A newly added entry is the last one, hence Count - 1.
                    if (!this.imageList1.Images.ContainsKey(bmp.GetHashCode().ToString()))
                    {
                        this.imageList1.Images.Add(bmp.GetHashCode().ToString(), bmp);
                        node.ImageIndex = this.imageList1.Images.Count - 1;
                        node.SelectedImageIndex = this.imageList1.Images.Count - 1;
                    }
                    else
                    {
                        int index = this.imageList1.Images.IndexOfKey(bmp.GetHashCode().ToString());
                        node.ImageIndex = index;
                        node.SelectedImageIndex = index;
                    }
                }
                else if (p.Touched)
                {
                    node.ImageIndex = 1;
                    node.SelectedImageIndex = 1;
                }
                else
                {
                    node.ImageIndex = 0;
                    node.SelectedImageIndex = 0;
                }
            }
            else
            {
                node.ImageIndex = 2;
                node.SelectedImageIndex = 2;
            }
            // Every lookup in this class finds the item through Tag, so each node must carry its
            // item.
            node.Tag = p;
            return node;
        }

        /// <summary>
        /// Makes the nodes match the visible children of pfs without rebuilding nodes that still
        /// fit, so kept nodes keep their expansion state.
        /// </summary>
        private void AddRemoveTreeNodeIfNecessary(LannolorSePfsBase pfs, TreeNodeCollection nodes)
        {
            // Walks backwards so that removing a node does not shift the nodes still to be
            // checked.
            for (int i = nodes.Count - 1; i >= 0; i--)
            {
                TreeNode node = nodes[i];
                LannolorSePfsBase tag = node.Tag as LannolorSePfsBase;
                bool found = false;
                for (int j = 0; j < pfs.ChildCount; j++)
                {
                    // A node survives only if its item is still a child of pfs and is still
                    // visible under NIDD.
                    if ((tag == pfs.GetChild(j)) && tag.GetVisible(this.NIDD))
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    nodes.Remove(node);
                }
            }
            // Second pass, in model order: existing nodes are recursed into, and missing visible
            // children are created.
            for (int k = 0; k < pfs.ChildCount; k++)
            {
                LannolorSePfsBase child = pfs.GetChild(k);
                TreeNode childNode = null;
                foreach (TreeNode candidate in nodes)
                {
                    if (child.GetVisible(this.NIDD) && (candidate.Tag == child))
                    {
                        childNode = candidate;
                        break;
                    }
                }
                if (childNode == null)
                {
                    if (child.GetVisible(this.NIDD))
                    {
                        TreeNode newNode = this.CreateTreeNodeFromPfs(child);
                        // The insert position is the number of visible siblings before child, so
                        // the tree follows model order. For example, children A (visible), B
                        // (hidden) and C (new, visible) put C at index 1. Existing nodes are not
                        // moved.
                        int index = 0;
                        for (int m = 0; m < k; m++)
                        {
                            LannolorSePfsBase sibling = pfs.GetChild(m);
                            if (sibling.GetVisible(this.NIDD))
                            {
                                index++;
                            }
                        }
                        nodes.Insert(index, newNode);
                        // A new node gets its whole visible subtree at once and is then fully
                        // expanded.
                        this.AddAllTreeNodes(child, newNode.Nodes);
                        newNode.ExpandAll();
                    }
                }
                else
                {
                    this.AddRemoveTreeNodeIfNecessary(child, childNode.Nodes);
                }
            }
        }

        /// <summary>
        /// node.Tag must hold an item. The text is assigned only when the title differs from it.
        /// </summary>
        public void UpdateNode(TreeNode node)
        {
            LannolorSePfsBase tag = node.Tag as LannolorSePfsBase;
            if (node.Text != tag.GetTitle(this.NIDD))
            {
                node.Text = tag.GetTitle(this.NIDD);
            }
            Bitmap bmp = tag.GetBmp(this.NIDD);
            this.UpdateNode(node, bmp);
        }

        /// <summary>
        /// Applies the same icon rule as CreateTreeNodeFromPfs, with bmp in place of the item's own
        /// bitmap. The preset indices are written only when they differ from the current ones,
        /// while a bitmap index is always assigned.
        /// </summary>
        public void UpdateNode(TreeNode node, Bitmap bmp)
        {
            LannolorSePfsBase tag = node.Tag as LannolorSePfsBase;
            if (bmp != null && tag.Valid())
            {
                if (!this.imageList1.Images.ContainsKey(bmp.GetHashCode().ToString()))
                {
                    this.imageList1.Images.Add(bmp.GetHashCode().ToString(), bmp);
                    node.ImageIndex = this.imageList1.Images.Count - 1;
                    node.SelectedImageIndex = this.imageList1.Images.Count - 1;
                }
                else
                {
                    int index = this.imageList1.Images.IndexOfKey(bmp.GetHashCode().ToString());
                    node.ImageIndex = index;
                    node.SelectedImageIndex = index;
                }
            }
            else
            {
                if (tag.Valid())
                {
                    if (!tag.Touched)
                    {
                        if (node.ImageIndex != 0)
                        {
                            node.ImageIndex = 0;
                            node.SelectedImageIndex = 0;
                        }
                        return;
                    }
                    if (node.ImageIndex != 1)
                    {
                        node.ImageIndex = 1;
                        node.SelectedImageIndex = 1;
                    }
                    return;
                }
                if (node.ImageIndex != 2)
                {
                    node.ImageIndex = 2;
                    node.SelectedImageIndex = 2;
                }
            }
        }

        /// <summary>
        /// Goes depth first over the whole subtree, updating parents before their children.
        /// </summary>
        private void UpdateNodeRecursive(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                this.UpdateNode(node);
                this.UpdateNodeRecursive(node.Nodes);
            }
        }

        public void SelectFirstNode()
        {
            if (base.Nodes.Count > 0)
            {
                base.SelectedNode = base.Nodes[0];
            }
        }

        /// <summary>
        /// Clearing and then restoring the same node forces a fresh selection of it, so
        /// OnAfterSelect runs again and refreshes the icons. With no selection, the first root node
        /// is selected instead, which does nothing on an empty tree.
        /// </summary>
        public void RefreshCurrentNode()
        {
            bool wasInternal = this.isInternal;
            TreeNode selectedNode = base.SelectedNode;
            if (selectedNode != null)
            {
                base.SelectedNode = null;
                base.SelectedNode = selectedNode;
            }
            else
            {
                this.SelectFirstNode();
            }
            this.isInternal = wasInternal;
        }

        [Bindable(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LannolorSePfsBase SelectedPfs
        {
            get
            {
                if (base.SelectedNode == null)
                {
                    return null;
                }
                return (base.SelectedNode.Tag as LannolorSePfsBase);
            }
            set
            {
                this.SelectNodeRecursively(value, base.Nodes);
            }
        }

        private bool SelectNodeRecursively(LannolorSePfsBase pfs, TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if ((node.Tag as LannolorSePfsBase) == pfs)
                {
                    base.SelectedNode = node;
                    return true;
                }
                if (this.SelectNodeRecursively(pfs, node.Nodes))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Raises AfterSelect before marking the item Touched, so handlers still see the old
        /// Touched value. Afterwards every node's icon is refreshed, not only the selected one.
        /// </summary>
        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            if (!this.isInternal)
            {
                base.OnAfterSelect(e);
                LannolorSePfsBase tag = e.Node.Tag as LannolorSePfsBase;
                if (tag != null)
                {
                    tag.Touched = true;
                    this.UpdateNodeRecursive(base.Nodes);
                }
            }
        }

        /// <summary>
        /// The 16 by 16 size and 8-bit depth apply to every icon added later, so larger bitmaps
        /// from GetBmp are shown resized to that size.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.imageList1 = new ImageList(this.components);
            base.SuspendLayout();
            this.imageList1.ColorDepth = ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new Size(16, 16);
            this.imageList1.TransparentColor = Color.Transparent;
            base.LineColor = Color.Black;
            base.ResumeLayout(false);
        }

    }
}
