using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LANNOLOR.SetupEditorEx.Data;
using Xunit;

namespace LANNOLOR.SetupEditorEx.Gui.Tests
{
    public class SetupViewsTests
    {
        private static LannolorSePfsGlobalBase Tree(out LannolorSePfsBase a, out LannolorSePfsBase b, out LannolorSePfsBase b1)
        {
            var root = new LannolorSePfsGlobalBase("Root");
            a = new LannolorSePfsBase("Area");
            b = new LannolorSePfsBase("Boundaries");
            b1 = new LannolorSePfsBase("Boundary 1");
            root.Children.Add(a);
            root.Children.Add(b);
            b.Children.Add(b1);
            return root;
        }

        [Fact]
        public void WorkspaceTreeShowsVisibleNodesWithTitlesAndIcons()
        {
            LannolorSePfsBase a, b, b1;
            var root = Tree(out a, out b, out b1);
            b1.Errors.Add("No file");
            var own = new Bitmap(16, 16);
            b.Bitmap = own;
            var tree = new LannolorSeWorkspaceTreeview { PfsRoot = root, NIDD = 1 };
            a.SetTitle(1, "Area (view 1)");
            using (var form = UI.Show(tree))
            {
                tree.SetData();
                Assert.Equal(new[] { "Area (view 1)", "Boundaries" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(0, tree.Nodes[0].ImageIndex);            // to do
                Assert.Equal(3, tree.Nodes[1].ImageIndex);            // its own bitmap
                Assert.Equal(2, tree.Nodes[1].Nodes[0].ImageIndex);   // not OK

                tree.SelectFirstNode();
                Assert.True(a.Touched);
                Assert.Same(a, tree.SelectedPfs);
                Assert.Equal(1, tree.Nodes[0].ImageIndex);            // OK

                // the tree changes: a node hidden, one added, one removed
                a.SetVisible(1, false);
                var c = new LannolorSePfsBase("Output");
                root.Children.Add(c);
                b.Children.Remove(b1);
                tree.SetData();
                Assert.Equal(new[] { "Boundaries", "Output" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Empty(tree.Nodes[0].Nodes);

                tree.SelectedPfs = c;
                Assert.Same(c, tree.SelectedNode.Tag);
                c.Title = "Results";
                tree.UpdateNode(tree.SelectedNode);
                Assert.Equal("Results", tree.SelectedNode.Text);
            }
        }
    }
}
