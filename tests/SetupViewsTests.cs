/*
 * Tests the setup editor's GUI controls: the workspace tree, the error list, help forwarding, the
 * progress bar, the dfs0 text box tooltips, unit-converting bindings, EUM item strings and the
 * tool strip colour scheme. Most tests build a small node tree with Tree, show the control through
 * UI.Show, call SetData and then check the nodes, items or texts it produced. The unit tests run
 * inside UI.WithUserUnits, so the user-unit setting holds only for that block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.SetupEditorEx.Data;
using Xunit;

namespace LANNOLOR.SetupEditorEx.Gui.Tests
{
    public class SetupViewsTests
    {
        /// <summary>
        /// Builds Root with the children Area and Boundaries, with Boundary 1 under Boundaries; the
        /// out parameters give each test direct handles for changing errors, titles and visibility.
        /// </summary>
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
            // An error on the grandchild is what gives it image index 2 below.
            b1.Errors.Add("No file");
            var own = new Bitmap(16, 16);
            b.Bitmap = own;
            // With NIDD = 1 the tree uses the titles and visibility set for view 1, so the title
            // set on the next line becomes the node text.
            var tree = new LannolorSeWorkspaceTreeview { PfsRoot = root, NIDD = 1 };
            a.SetTitle(1, "Area (view 1)");
            using (var form = UI.Show(tree))
            {
                tree.SetData();
                // Root gets no node of its own: its children are the top-level nodes.
                Assert.Equal(new[] { "Area (view 1)", "Boundaries" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal(0, tree.Nodes[0].ImageIndex);            // to do
                // Index 3 comes after the state images 0 to 2, so the node's own bitmap is added
                // to the image list after them.
                Assert.Equal(3, tree.Nodes[1].ImageIndex);            // its own bitmap
                Assert.Equal(2, tree.Nodes[1].Nodes[0].ImageIndex);   // not OK

                // Selecting a node marks it Touched, and its icon then moves from 0 to 1.
                tree.SelectFirstNode();
                Assert.True(a.Touched);
                Assert.Same(a, tree.SelectedPfs);
                Assert.Equal(1, tree.Nodes[0].ImageIndex);            // OK

                // the tree changes: a node hidden, one added, one removed
                a.SetVisible(1, false);
                var c = new LannolorSePfsBase("Output");
                root.Children.Add(c);
                b.Children.Remove(b1);
                // SetData rebuilds against the current model: Area is gone because it is hidden in
                // view 1, Boundary 1 because it was removed, and Output comes last as the newest
                // child.
                tree.SetData();
                Assert.Equal(new[] { "Boundaries", "Output" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Empty(tree.Nodes[0].Nodes);

                // Setting SelectedPfs selects the node whose Tag is that node object.
                tree.SelectedPfs = c;
                Assert.Same(c, tree.SelectedNode.Tag);
                c.Title = "Results";
                // The new title appears only after UpdateNode; changing Title alone does not
                // update the node text.
                tree.UpdateNode(tree.SelectedNode);
                Assert.Equal("Results", tree.SelectedNode.Text);
            }
        }
    

        [Fact]
        public void WorkspaceTreeRefreshesTheCurrentNode()
        {
            LannolorSePfsBase a, b, b1;
            var root = Tree(out a, out b, out b1);
            // This root has no children, so SetData has no node to select.
            var tree = new LannolorSeWorkspaceTreeview { PfsRoot = new LannolorSePfsGlobalBase("Empty") };
            var selected = new List<object>();
            // AfterSelect records the Tag of each selected node, so an empty selection is recorded
            // as null.
            tree.AfterSelect += (s, e) => selected.Add(e.Node.Tag);
            using (var form = UI.Show(tree))
            {
                tree.SetData();                       // nothing to show: the caller hears of an empty selection
                Assert.Equal(new object[] { null }, selected);

                tree.PfsRoot = root;
                tree.SetData();
                tree.RefreshCurrentNode();            // none selected: the first node
                Assert.Same(a, tree.SelectedPfs);
                Assert.True(a.Touched);
                tree.SelectedPfs = b1;
                selected.Clear();
                // The selection does not change here, yet AfterSelect fires again; that repeated
                // event is what a listener relies on to redraw.
                tree.RefreshCurrentNode();            // selected again, so the caller refreshes its view
                Assert.Same(b1, tree.SelectedPfs);
                Assert.Equal(new object[] { b1 }, selected);

                // a root hidden in this view still has its nodes once after each SetData
                root.SetVisible(-1, false);
                tree.SetData();
                // The second SetData checks that rebuilding does not stack up nodes: a duplicate
                // Boundary 1 would make the Single assert fail.
                tree.SetData();
                Assert.Equal(new[] { "Area", "Boundaries" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Single(tree.Nodes[1].Nodes);
            }
        }

        /// <summary>
        /// Exposes the protected OnDoubleClick so a test can fire a double-click without mouse
        /// input.
        /// </summary>
        private class ErrorList : LannolorSeErrorListView
        {
            public void DoubleClickSelected() { OnDoubleClick(EventArgs.Empty); }
        }

        [Fact]
        public void ErrorListShowsErrorsThenWarningsAndPassesTheDoubleClickedNode()
        {
            LannolorSePfsBase a, b, b1;
            var root = Tree(out a, out b, out b1);
            var p = new LannolorSePfsBase("Depth");
            a.Properties.Add(p);
            a.Warnings.Add("Large area");
            p.Errors.Add("Negative");
            b1.Errors.Add("No file");
            b1.ExtendErrors.Add("Gap in time");
            var list = new ErrorList { PfsRoot = root };
            var clicked = new List<LannolorSePfsBase>();
            list.LannolorSeErrorListViewDoubleClick += (s, e) => clicked.Add(e.Pfs);
            using (var form = UI.Show(list))
            {
                list.SetData();
                list.AddSuccessMessage();
                // Errors come first, in tree order and including property nodes such as Depth
                // under Area. A node's extended errors follow its own errors, and warnings come
                // last. AddSuccessMessage adds nothing because the list is not empty.
                Assert.Equal(new[] { "Depth: Negative", "Boundary 1: No file", "Boundary 1 extended validation: Gap in time", "Area: Large area" },
                             list.Items.Cast<object>().Select(i => i.ToString()));
                // Index 2 is an extended-validation line; the double-click still passes its node
                // b1.
                list.SelectedIndex = 2;
                list.DoubleClickSelected();
                Assert.Equal(new[] { b1 }, clicked);
            }
        }

        [Fact]
        public void ErrorListFollowsVisibilityAndTitlesAndReportsSuccess()
        {
            LannolorSePfsBase a, b, b1;
            var root = Tree(out a, out b, out b1);
            var list = new ErrorList { PfsRoot = root };
            var clicked = new List<LannolorSePfsBase>();
            var plain = 0;
            list.DoubleClick += (s, e) => plain++;
            list.LannolorSeErrorListViewDoubleClick += (s, e) => clicked.Add(e.Pfs);
            using (var form = UI.Show(list))
            {
                list.SetData();
                list.DoubleClickSelected();           // nothing selected: no node
                // The plain DoubleClick event still fires even though no item is selected.
                Assert.Equal(1, plain);
                Assert.Empty(clicked);

                list.AddSuccessMessage();             // nothing listed: success, linked to the first node
                Assert.Single(list.Items);
                list.SelectedIndex = 0;
                list.DoubleClickSelected();
                // The success line is tied to the first node, Area, so double-clicking it opens
                // that node.
                Assert.Equal(new[] { a }, clicked);

                // hidden in views 0 and 5: the node's own messages are listed, its subtree's not
                b.SetVisible(0, false);
                b.SetVisible(5, false);
                b.Errors.Add("Empty");
                b.Warnings.Add("Unused");
                b1.Errors.Add("No file");
                // The list shows the view 5 title of Area, as the first expected item shows.
                a.SetTitle(5, "Area (errors)");
                a.Errors.Add("Too small");
                b1.Warnings.Add("Old");
                list.SetData();
                list.AddSuccessMessage();
                // b1's error and warning are absent because their parent b is hidden. Errors from
                // Area and Boundaries come before Boundaries' warning, and Area has no warnings
                // yet.
                Assert.Equal(new[] { "Area (errors): Too small", "Boundaries: Empty", "Boundaries: Unused" }, list.Items.Cast<object>().Select(i => i.ToString()));

                a.SetTitle(5, "");                    // no title for view 5: view 0's
                a.SetTitle(0, "Area (0)");
                root.SetVisible(0, false);            // a root hidden in view 0 has no warnings and no success line
                a.Errors.Clear();
                a.Warnings.Add("Large");
                b.Errors.Clear();
                list.SetData();
                list.AddSuccessMessage();
                // Without errors, no success line is added; the warnings of Area and Boundaries
                // are also dropped.
                Assert.Empty(list.Items);
                root.SetVisible(0, true);
                list.SetData();
                // The warnings return once the root is visible again. Area shows its view 0 title,
                // and b1's warning Old stays out because b is still hidden.
                Assert.Equal(new[] { "Area (0): Large", "Boundaries: Unused" }, list.Items.Cast<object>().Select(i => i.ToString()));
            }
        }

        /// <summary>
        /// Returns the name length of the asking control, so a button named Run gives 3.
        /// </summary>
        private class Help : IHelpProvider
        {
            public bool GetHelpID(Control ctrl, ref int helpID) { helpID = ctrl.Name.Length; return true; }
        }

        [Fact]
        public void HelpRequestsGoToTheHelpProvider()
        {
            var tree = new LannolorSeWorkspaceTreeview();
            var list = new LannolorSeErrorListView();
            var log = new LannolorSeRunLogView();
            var panel = new Panel();
            panel.Controls.AddRange(new Control[] { tree, list, log });
            using (var form = UI.Show(panel))
            {
                var asker = new Button { Name = "Run" };
                foreach (Control c in new Control[] { tree, list, log })
                {
                    int id = 0;
                    // Without a HelpProvider, each control answers false and leaves the id alone.
                    Assert.False(((IHelpProvider)c).GetHelpID(asker, ref id));
                }
                tree.HelpProvider = list.HelpProvider = log.HelpProvider = new Help();
                foreach (Control c in new Control[] { tree, list, log })
                {
                    int id = 0;
                    // Each control passes the asking control on to its provider, which gives
                    // "Run".Length, that is 3.
                    Assert.True(((IHelpProvider)c).GetHelpID(asker, ref id));
                    Assert.Equal(3, id);
                }
            }
        }

        [Fact]
        public void ProgressBarDrawsItsPercentage()
        {
            // 37 of 200 is 18.5%; across a width of 260 the fill reaches about 48 px, so the
            // middle strip sampled below lies outside the fill.
            var bar = new LannolorSeProgressBar { Maximum = 200, Value = 37, Dock = DockStyle.Top, Height = 30 };
            using (var form = UI.Show(bar, 300, 100))
            {
                // UI.Show docks the control to Fill, so docking is turned off here to let
                // SetBounds fix the bar at 260 by 30.
                bar.Dock = DockStyle.None;
                bar.SetBounds(10, 10, 260, 30);
                bar.Refresh();
                UI.Pump();
                // Captures 60 px centred on the bar, from x = 100 to 160. Dark pixels there come
                // from the drawn text and not from the fill. The capture is taken from the screen,
                // so Refresh and Pump must finish painting before it.
                var at = bar.PointToScreen(new Point(bar.Width / 2 - 30, 0));
                using (var shot = new Bitmap(60, bar.Height))
                {
                    using (var g = Graphics.FromImage(shot))
                        g.CopyFromScreen(at, Point.Empty, shot.Size);
                    int dark = 0;
                    for (int x = 0; x < shot.Width; x++)
                        for (int y = 0; y < shot.Height; y++)
                        {
                            var c = shot.GetPixel(x, y);
                            if (c.R < 90 && c.G < 90 && c.B < 90) dark++;
                        }
                    Assert.True(dark > 10, "dark pixels: " + dark);
                }
            }
        }
    
        /// <summary>
        /// Hover raises the hover handler that sets the tooltip. Tip reads the private m_ToolTip
        /// field by reflection and returns the text set for this box.
        /// </summary>
        private class Dfs0Box : Dfs0TextBox
        {
            public void Hover() { OnMouseHover(EventArgs.Empty); }

            public string Tip
            {
                get { return ((ToolTip)typeof(Dfs0TextBox).GetField("m_ToolTip", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this)).GetToolTip(this); }
            }
        }

        /// <summary>
        /// The binding source item whose Selection property the box's Text is bound to.
        /// </summary>
        private class DfsOwner
        {
            public LannolorSeDfsSelection Selection { get; set; }
        }

        /// <summary>
        /// Writes the text into a shared temp folder and returns the path. A later call with the
        /// same name overwrites the file.
        /// </summary>
        private static string DfsFile(string name, string text)
        {
            var dir = Path.Combine(Path.GetTempPath(), "views-dfs");
            Directory.CreateDirectory(dir);
            var path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void Dfs0TextBoxHoverShowsTheBoundFileAndItems()
        {
            var path = DfsFile("flow.dfs0", "DFS\nLevel\nDischarge\nVelocity\nDepth\nArea\n");
            // Items are numbered from 1 over the lines after the first, so 2 and 5 select
            // Discharge and Area.
            var selection = new LannolorSeDfsSelection(path, new[] { 2, 5 });
            var source = new BindingSource { DataSource = new List<DfsOwner> { new DfsOwner { Selection = selection } } };
            var box = new Dfs0Box();
            box.DataBindings.Add("Text", source, "Selection");
            using (var form = UI.Show(box))
            {
                // The bound selection is shown as its file path.
                Assert.Equal(path, box.Text);
                Assert.Same(selection, box.GetBindingDfsSelection());
                box.Hover();
                // The tooltip is the file name and a colon, followed by each selected item name on
                // its own line.
                Assert.Equal("flow.dfs0:\nDischarge\nArea", box.Tip);
                Assert.Same(selection, box.DfsSelectionData);
            }
        }

        [Fact]
        public void Dfs0ToolTipTextSaysWhyItHasNoItems()
        {
            var path = DfsFile("five.dfs0", "DFS\nA\nB\nC\nD\nE\n");
            Assert.Equal("five.dfs0:\nC", Dfs0TextBox.GetToolTipText(path, new[] { 3 }));
            // The -1 is skipped quietly, while 1 and 5 still resolve to A and E.
            Assert.Equal("five.dfs0:\nA\nE", Dfs0TextBox.GetToolTipText(path, new[] { 1, -1, 5 }));
            // The file has five items, so 6 is out of range and gets the singular message.
            Assert.Equal("five.dfs0:\nItem number out of bound", Dfs0TextBox.GetToolTipText(path, new[] { 6 }));
            // A 0 replaces the whole list with the plural message, even though 1 is valid.
            Assert.Equal("five.dfs0:\nItem numbers out of bounds", Dfs0TextBox.GetToolTipText(path, new[] { 1, 0 }));
            Assert.Equal("gone.dfs0:\nFile is not found!", Dfs0TextBox.GetToolTipText(Path.Combine(Path.GetDirectoryName(path), "gone.dfs0"), new[] { 1 }));
            // A file that is not a dfs0 file, and a blank path, both give an empty text with no
            // file line.
            Assert.Equal("", Dfs0TextBox.GetToolTipText(DfsFile("notes.txt", "just text\n"), new[] { 1 }));
            Assert.Equal("", Dfs0TextBox.GetToolTipText(" ", new[] { 1 }));

            // without a binding the box shows its own selection, hover after hover; a missing file shows nothing
            var box = new Dfs0Box { DfsSelectionData = new LannolorSeDfsSelection(path, new[] { 4 }) };
            using (var form = UI.Show(box))
            {
                box.Hover();
                // A second hover still leaves a single item line, so the text is replaced and not
                // appended.
                box.Hover();
                Assert.Equal("five.dfs0:\nD", box.Tip);
                box.DfsSelectionData = new LannolorSeDfsSelection(path + ".old", new[] { 1 });
                box.Hover();
                // Through the box a missing file leaves the tooltip empty, unlike the "File is not
                // found!" text returned by GetToolTipText directly.
                Assert.Equal("", box.Tip);
            }
        }

        private class Gauge
        {
            public double Level { get; set; }
            public double Share { get; set; }
        }

        /// <summary>
        /// Shows water level in feet and temperature in Fahrenheit while WithUserUnits runs.
        /// </summary>
        private const string UserUnits = "eumIWaterLevel=eumUfeet;eumITemperature=eumUdegreeFahrenheit";

        [Fact]
        public void UnitTextBoxShowsUserUnitsAndStoresBaseUnits()
        {
            UI.WithUserUnits(UserUnits, () =>
            {
                var gauge = new Gauge { Level = 1 };
                var box = new UnitTextBox();
                var binding = new UnitBinding("Text", gauge, "Level") { FormatString = "0.00" };
                box.DataBindings.Add(binding);
                box.EUMItem = eumItem.eumIWaterLevel;
                using (var form = UI.Show(box))
                {
                    // The binding takes metre, the item's base unit, as the unit of the stored
                    // value.
                    Assert.Equal(eumUnit.eumUmeter, binding.EUMUnit);
                    // 1 m is 3.28084 ft, which the format "0.00" writes as 3.28.
                    Assert.Equal("3.28", box.Text);
                    Assert.Equal("Water Level: [ft]", box.UnitToolTip);
                    box.Text = "10";
                    binding.WriteValue();
                    // 10 ft typed in is stored as 3.048 m.
                    Assert.Equal(3.048, gauge.Level, 6);
                    // SetValue takes a base-unit value: 2 m is 6.56168 ft, shown as 6.562, and
                    // GetValue converts back to 2.
                    box.SetValue(2, "0.000");
                    Assert.Equal("6.562", box.Text);
                    Assert.Equal(2, box.GetValue(), 3);
                }
            });
        }

        [Fact]
        public void UnitBindingsHandleOffsetsPercentsAndEmptyValues()
        {
            UI.WithUserUnits(UserUnits, () =>
            {
                var gauge = new Gauge { Level = 100, Share = 0.25 };
                var temp = new TextBox();
                var share = new TextBox { Top = 30 };
                // 100 °C reads as 212 °F. A source value equal to NullValue is shown as an empty
                // text.
                var tb = new UnitBinding("Text", gauge, "Level") { EUMItem = eumItem.eumITemperature, FormatString = "0.#", NullValue = -1e-35 };
                // Discharge has no entry in UserUnits, and the asserts show the share passing
                // through unconverted in percent format.
                var sb = new UnitBinding("Text", gauge, "Share") { EUMItem = eumItem.eumIDischarge, FormatString = "P" };
                temp.DataBindings.Add(tb);
                share.DataBindings.Add(sb);
                var panel = new Panel();
                panel.Controls.AddRange(new Control[] { temp, share });
                using (var form = UI.Show(panel))
                {
                    Assert.Equal("212", temp.Text);
                    temp.Text = "32";
                    tb.WriteValue();
                    // 32 °F is written back as 0 °C.
                    Assert.Equal(0, gauge.Level, 9);
                    gauge.Level = -1e-35;
                    tb.ReadValue();
                    Assert.Equal("", temp.Text);

                    // The expected text comes from ToString("P"), so the check holds in any
                    // culture.
                    Assert.Equal(0.25.ToString("P"), share.Text);
                    share.Text = 0.4.ToString("P");
                    sb.WriteValue();
                    Assert.Equal(0.4, gauge.Share, 9);
                }
                var table = new System.Data.DataTable();          // a database null shows an empty text
                table.Columns.Add("Level", typeof(double));
                table.Rows.Add(DBNull.Value);
                // A fresh BindingContext lets the binding fill the text without a form.
                var empty = new TextBox { BindingContext = new BindingContext() };
                empty.DataBindings.Add(new UnitBinding("Text", table, "Level") { EUMItem = eumItem.eumIWaterLevel });
                Assert.Equal("", empty.Text);
                var box = new UnitTextBox();
                box.SetValue(0.125, "P");
                // A "P" value round-trips: 0.125 is written as a percent and parsed back to 0.125.
                Assert.Equal(0.125, box.GetValue("P"), 9);
                box.Text = "x";
                // Text that cannot be parsed reads as 0.
                Assert.Equal(0, box.GetValue());
            });
        }

        [Fact]
        public void EumItemStringsNameItemAndUnit()
        {
            UI.WithUserUnits(UserUnits, () =>
            {
                Assert.Equal("Temperature: [deg F]", LannolorSeUtil.GetEumItemString(eumItem.eumITemperature));
                // An explicit unit overrides the Fahrenheit user unit.
                Assert.Equal("Temperature: [deg C]", LannolorSeUtil.GetEumItemString(eumItem.eumITemperature, eumUnit.eumUdegreeCelsius));
                Assert.Equal("", LannolorSeUtil.GetEumItemString(eumItem.eumIItemUndefined));
                // An undefined item or an undefined unit gives an empty string.
                Assert.Equal("", LannolorSeUtil.GetEumItemString(eumItem.eumIDischarge, eumUnit.eumUUnitUndefined));
                // The base unit is Celsius whatever the user unit is.
                Assert.Equal((int)eumUnit.eumUdegreeCelsius, LannolorSeUtil.GetEumBaseUnitId(eumItem.eumITemperature));
                // A box with no EUM item has an empty unit tooltip.
                Assert.Equal("", new UnitTextBox().UnitToolTip);
            });
        }

        [Fact]
        public void ColorSchemePaintsToolStrips()
        {
            var scheme = new LannolorSeColorScheme();
            var strip = new ToolStrip { Renderer = new ToolStripProfessionalRenderer(scheme), Dock = DockStyle.Top };
            strip.Items.Add("Run");
            using (var form = UI.Show(strip))
            using (var shot = new Bitmap(strip.Width, strip.Height))
            {
                strip.DrawToBitmap(shot, new Rectangle(Point.Empty, shot.Size));
                var colours = new HashSet<Color>();
                for (int y = 0; y < shot.Height; y++)
                    colours.Add(shot.GetPixel(shot.Width - 20, y));
                // Only red and blue are compared with the gradient end colour, each within 8.
                Assert.Contains(colours, c => Math.Abs(c.R - scheme.ToolStripGradientEnd.R) < 8 && Math.Abs(c.B - scheme.ToolStripGradientEnd.B) < 8);
            }
        }
    }
}
