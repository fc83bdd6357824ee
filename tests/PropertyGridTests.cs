/*
 * These tests check how a collection of named properties appears in a WinForms PropertyGrid and
 * through TypeDescriptor: unit conversion, formatting, resets, child nodes, converters and
 * drop-down, file and delegate editors. xUnit creates a new instance for each test, so the
 * constructor's unit setting and temporary folder apply to one test, and Dispose restores or
 * removes them afterwards. Most editor tests skip the grid. They build a GridContext that acts as
 * both the descriptor context and the editor service, and call the editor directly. Any list the
 * editor drops down goes to a Pick callback, which reads the list and sets the choice before the
 * editor reads it back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.SetupEditorEx.Data;
using Xunit;

namespace LANNOLOR.SetupEditorEx.Gui.Tests
{
    /// <summary>
    /// Implements IDisposable so that xUnit calls Dispose after each test, even when the test
    /// fails.
    /// </summary>
    public class PropertyGridTests : IDisposable
    {
        /// <summary>
        /// Under this setting the tests expect water levels in feet and temperatures in Fahrenheit.
        /// The expected texts 6.56 and 212 below depend on it.
        /// </summary>
        private const string UnitsVariable = "LANNOLOR_EUM_USER_UNITS";
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the value from
        /// before the test changed it. If it was unset, it is null, and Dispose passes null, which
        /// removes the variable again.
        /// </summary>
        private readonly string oldUnits = Environment.GetEnvironmentVariable(UnitsVariable);
        /// <summary>
        /// A new GUID for each instance keeps the files of different tests apart, even if the tests
        /// run in parallel.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "prop-" + Guid.NewGuid().ToString("N"));

        public PropertyGridTests()
        {
            // Semicolon-separated pairs of item and unit. Only water level and temperature are
            // overridden here.
            Environment.SetEnvironmentVariable(UnitsVariable, "eumIWaterLevel=eumUfeet;eumITemperature=eumUdegreeFahrenheit");
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(UnitsVariable, oldUnits);
            // The recursive delete also removes the files the tests wrote, such as the text and
            // dfs0 files.
            Directory.Delete(dir, true);
        }

        /// <summary>Stands for the grid's entry and its drop-down service when an editor is edited.</summary>
        private class GridContext : ITypeDescriptorContext, IWindowsFormsEditorService
        {
            /// <summary>
            /// Instance is the property collection and PropertyDescriptor is the descriptor of one
            /// of its entries, matching what an editor receives from the grid.
            /// </summary>
            public GridContext(object instance, PropertyDescriptor descriptor) { Instance = instance; PropertyDescriptor = descriptor; }
            /// <summary>
            /// By default the drop-down is left as the editor prepared it, so the editor sees its
            /// own preselection or no selection at all.
            /// </summary>
            public Action<ListBox> Pick = list => { };
            /// <summary>
            /// Counts calls to DropDownControl, so a test can assert that an editor returned
            /// without showing a list.
            /// </summary>
            public int DroppedDown;
            public IContainer Container { get { return null; } }
            public object Instance { get; private set; }
            public PropertyDescriptor PropertyDescriptor { get; private set; }
            public void OnComponentChanged() { }
            public bool OnComponentChanging() { return true; }
            /// <summary>
            /// Only the editor service is provided, and this object serves it. Any other service
            /// type returns null.
            /// </summary>
            public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
            public void CloseDropDown() { }
            /// <summary>
            /// The cast assumes the editor drops down a ListBox. Pick runs before this method
            /// returns, so it takes the place of the user's click, and the editor reads
            /// SelectedIndex afterwards.
            /// </summary>
            public void DropDownControl(Control control) { DroppedDown++; Pick((ListBox)control); }
            /// <summary>
            /// Shows the real modal form. The file editors' dialogs are answered by the UI helpers
            /// used in the tests.
            /// </summary>
            public DialogResult ShowDialog(Form dialog) { return dialog.ShowDialog(); }
        }

        private static GridContext Context(LannolorSePropertyCollection c, string name)
        {
            // The descriptor is found by display name among the properties TypeDescriptor reports
            // for the collection. If the name is unknown, the indexer yields null.
            return new GridContext(c, TypeDescriptor.GetProperties(c)[name]);
        }

        /// <summary>Edits a property through its descriptor's editor as the grid does.</summary>
        private static object Edit(GridContext context)
        {
            // Asks the descriptor for its editor, just as the grid does. The attributes passed to
            // the LannolorSeProperty constructor decide which editor that is.
            var editor = (UITypeEditor)context.PropertyDescriptor.GetEditor(typeof(UITypeEditor));
            // An edit style other than None means the grid would show a button or an arrow.
            // Read-only cases are checked separately with the same lookup.
            Assert.NotEqual(UITypeEditorEditStyle.None, editor.GetEditStyle(context));
            // The context is passed twice, as the descriptor context and as the service provider.
            // The current value comes from the descriptor, so any unit conversion has already been
            // applied.
            return editor.EditValue(context, context, context.PropertyDescriptor.GetValue(context.Instance));
        }

        private static object Edit(LannolorSePropertyCollection c, string name, Action<ListBox> pick = null)
        {
            var context = Context(c, name);
            // The callback is replaced only when one is given. Otherwise the no-op default leaves
            // the editor's own selection in place.
            if (pick != null)
                context.Pick = pick;
            return Edit(context);
        }

        private static string Shown(LannolorSePropertyCollection c, string name)
        {
            var context = Context(c, name);
            // Converts the descriptor's value with the descriptor's converter and context, the
            // same path the grid uses for a row's text.
            return context.PropertyDescriptor.Converter.ConvertToString(context, context.PropertyDescriptor.GetValue(c));
        }

        private static object Parsed(LannolorSePropertyCollection c, string name, string text)
        {
            var context = Context(c, name);
            // Parses text the way the grid does when a user types into a row. The collection
            // itself is not changed.
            return context.PropertyDescriptor.Converter.ConvertFromString(context, text);
        }

        private static IEnumerable<GridItem> Items(GridItem parent)
        {
            // Walks the tree depth first, yielding each item before its children.
            foreach (GridItem item in parent.GridItems)
            {
                yield return item;
                foreach (GridItem child in Items(item))
                    yield return child;
            }
        }

        private static GridItem Item(PropertyGrid grid, string label)
        {
            GridItem root = grid.SelectedGridItem;
            // Climbs from the selected item to the root, so the search covers every category and
            // not just the selected branch.
            while (root.Parent != null)
                root = root.Parent;
            // Returns null when no property row has the label. Category rows are skipped, even one
            // labelled the same as a property.
            return Items(root).FirstOrDefault(i => i.Label == label && i.GridItemType == GridItemType.Property);
        }

        /// <summary>The text a grid row shows: the value through the row's converter.</summary>
        private static string Shown(GridItem item)
        {
            // Grid items serve as their own descriptor context, so the converter sees the same
            // context it gets inside the grid.
            return item.PropertyDescriptor.Converter.ConvertToString((ITypeDescriptorContext)item, item.Value);
        }

        /// <summary>Answers the file dialog: types the path in the file-name box and clicks Open or Save.</summary>
        private static Action<Form> Choose(string path)
        {
            return form =>
            {
                var controls = UI.AllControls(form).ToList();
                // The file-name box is taken to be the first combo box whose text can be edited.
                controls.OfType<ComboBox>().First(b => b.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                // Finds the button by its English caption, so either a load or a save dialog can
                // be answered.
                controls.OfType<Button>().First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
            };
        }

        private static EditorAttribute Editor<T>() where T : UITypeEditor
        {
            // The base type UITypeEditor is what GetEditor is asked for in Edit.
            return new EditorAttribute(typeof(T), typeof(UITypeEditor));
        }

        [Fact]
        public void PropertyGridShowsPropertiesInTheUserUnitAndStoresEditsInTheBaseUnit()
        {
            // The stored 2.0 is in the base unit of metres. Shown in feet it is 2.0 / 0.3048 =
            // 6.5617, which Format F2 turns into "6.56".
            var level = new LannolorSeProperty("Level", 2.0) { EUMItem = eumItem.eumIWaterLevel, Format = "F2", Category = "Hydraulics", Description = "Initial level", DefaultValue = 1.0 };
            // One browsable, one hidden and one read-only entry, to check which rows the grid
            // builds.
            var c = new LannolorSePropertyCollection { level, new LannolorSeProperty("Hidden", 1) { IsBrowsable = false }, new LannolorSeProperty("Id", 7) { IsReadOnly = true } };
            var grid = new PropertyGrid();
            using (UI.Show(grid))
            {
                grid.SelectedObject = c;
                UI.Pump();
                GridItem item = Item(grid, "Level");
                Assert.Equal("Hydraulics", item.Parent.Label);
                Assert.Equal("6.56", Shown(item));
                // The description grows a second line naming the item and its displayed unit.
                Assert.Equal("Initial level\nWater Level: [ft]", item.PropertyDescriptor.Description);
                Assert.Null(Item(grid, "Hidden"));
                Assert.True(Item(grid, "Id").PropertyDescriptor.IsReadOnly);

                PropertyDescriptor descriptor = item.PropertyDescriptor;
                // The converted "10" goes through SetValue. Ten feet becomes 10 × 0.3048 = 3.048
                // metres in storage, as the next assertion checks.
                descriptor.SetValue(c, descriptor.Converter.ConvertFromString("10"));
                Assert.Equal(3.048, (double)level.Value, 6);
                // The value now differs from DefaultValue 1.0, so the grid would show it in bold
                // and serialize it.
                Assert.True(descriptor.ShouldSerializeValue(c));
                // After Refresh the row is looked up again instead of reusing the old item, so the
                // test reads the grid's current row for Level.
                grid.Refresh();
                Assert.Equal("10.00", Shown(Item(grid, "Level")));

                Assert.True(descriptor.CanResetValue(c));
                // Reset stores DefaultValue unchanged, because the default is already in the base
                // unit, and after that ShouldSerializeValue is false.
                descriptor.ResetValue(c);
                Assert.Equal(1.0, level.Value);
                Assert.False(descriptor.ShouldSerializeValue(c));
            }

            var set = new LannolorSePropertyCollectionSet();
            set.Add(c);
            // Add without an argument returns the index of a new, empty collection added after c.
            int added = set.Add();
            Assert.Same(c, set[0]);
            Assert.Empty(set[added]);
            Assert.Equal(new[] { c, set[added] }, (LannolorSePropertyCollection[])set.ToArray());
        }

        [Fact]
        public void DescriptorConvertsWithUnitOffsetsFormatsFloatingValuesAndSignalsResets()
        {
            var temperature = new LannolorSeProperty("Temperature", 100) { EUMItem = eumItem.eumITemperature };
            var count = new LannolorSeProperty("Count", 4) { Format = "F1", DefaultValue = 0 };
            var c = new LannolorSePropertyCollection { temperature, count, new LannolorSeProperty("Ratio", 2.5) { Format = "F3" }, new LannolorSeProperty("Factor", 0.5f) { Format = "F2" } };
            PropertyDescriptorCollection descriptors = TypeDescriptor.GetProperties(c);

            // 100 °C shows as 100 × 9/5 + 32 = 212 °F. GetValue returns text here, not a number.
            Assert.Equal("212", descriptors["Temperature"].GetValue(c));
            descriptors["Temperature"].SetValue(c, "50");           // 50 deg F = 10 deg C, kept an int
            Assert.Equal(10, temperature.Value);
            descriptors["Temperature"].SetValue(c, "warm");         // no number: stored and shown as given
            Assert.Equal("warm", descriptors["Temperature"].GetValue(c));

            // Format F3 applies to the double and F2 to the float. Both come back as strings.
            Assert.Equal("2.500", descriptors["Ratio"].GetValue(c));
            Assert.Equal("0.50", descriptors["Factor"].GetValue(c));
            Assert.Equal(4, descriptors["Count"].GetValue(c));      // only floating values take Format
            // Ratio has no DefaultValue, so it can't be reset and isn't flagged as changed.
            Assert.False(descriptors["Ratio"].CanResetValue(c));
            Assert.False(descriptors["Ratio"].ShouldSerializeValue(c));

            int changed = 0;
            // Resetting Count must raise the value-changed notification exactly once.
            descriptors["Count"].AddValueChanged(c, (s, e) => changed++);
            descriptors["Count"].ResetValue(c);
            Assert.Equal(0, count.Value);
            Assert.Equal(1, changed);
        }

        [Fact]
        public void ChildPropertiesShowAsAnExpandableNodeKeepingItsLabelStyle()
        {
            // A property with a null value and children becomes an expandable node. The Ellipsis
            // style sets the text in its value column.
            var outlet = new LannolorSeProperty("Outlet", null) { BrowsableLabelStyle = LabelStyle.Ellipsis };
            outlet.Children.Add(new LannolorSeProperty("Width", 3.5));
            var c = new LannolorSePropertyCollection { outlet };
            var grid = new PropertyGrid();
            using (UI.Show(grid))
            {
                grid.SelectedObject = c;
                UI.Pump();
                GridItem node = Item(grid, "Outlet");
                Assert.True(node.Expandable);
                node.Expanded = true;
                // Expanding the node lists its child entries as rows.
                Assert.Equal(new[] { "Width" }, node.GridItems.Cast<GridItem>().Select(i => i.Label));
                Assert.Equal("(...)", Shown(node));

                // Refresh rebuilds the rows. The look-up afterwards shows that the label style
                // holds for the new item too.
                grid.Refresh();
                Assert.Equal("(...)", Shown(Item(grid, "Outlet")));
            }
        }

        [Fact]
        public void LabelStylesShowNoTextTheValueTextOrTheTypeName()
        {
            var c = new LannolorSePropertyCollection();
            // Each node is named after its style, so Shown can find it by that name.
            foreach (LabelStyle style in new[] { LabelStyle.None, LabelStyle.Normal, LabelStyle.TypeName })
            {
                var node = new LannolorSeProperty(style.ToString(), null) { BrowsableLabelStyle = style };
                node.Children.Add(new LannolorSeProperty("Width", 3.5));
                c.Add(node);
            }
            // With None the converter gives null. Normal gives the full name of the child
            // collection's type, and TypeName gives the short name in parentheses.
            Assert.Null(Shown(c, "None"));
            Assert.Equal(typeof(LannolorSePropertyCollection).FullName, Shown(c, "Normal"));
            Assert.Equal("(LannolorSePropertyCollection)", Shown(c, "TypeName"));
        }

        [Fact]
        public void ChoiceEditorDropsDownTheSortedChoicesAndChoicesConverterOffersTheListedValues()
        {
            var c = new LannolorSePropertyCollection
            {
                new LannolorSeProperty("Scheme", "Euler", Editor<LannolorSeChoiceEditor>()) { Choices = new LannolorSeChoices(new[] { "Runge", "Euler", "Heun" }, true) },
                new LannolorSeProperty("Solver", "Fast", new TypeConverterAttribute(typeof(LannolorSeChoicesTypeConverter)), new LannolorSeChoicesAttributeList(new[] { "Fast", "Exact" })),
            };
            string[] listed = null;
            int preselected = -1;
            // The callback records the list and the preselected index, then picks index 1. In the
            // sorted list that is "Heun".
            object picked = Edit(c, "Scheme", list => { listed = list.Items.Cast<string>().ToArray(); preselected = list.SelectedIndex; list.SelectedIndex = 1; });
            Assert.Equal(new[] { "Euler", "Heun", "Runge" }, listed);
            // The current value "Euler" comes first after sorting, so index 0 is preselected.
            Assert.Equal(0, preselected);
            Assert.Equal("Heun", picked);

            var context = Context(c, "Solver");
            TypeConverter converter = context.PropertyDescriptor.Converter;
            // The choices converter offers exactly the listed values, in the order given, and no
            // free text.
            Assert.True(converter.GetStandardValuesSupported(context));
            Assert.True(converter.GetStandardValuesExclusive(context));
            Assert.Equal(new[] { "Fast", "Exact" }, converter.GetStandardValues(context).Cast<string>());
        }

        [Fact]
        public void ChoiceEditorKeepsUnsortedOrderAndTypesAndTheValueWhenNothingIsPicked()
        {
            var c = new LannolorSePropertyCollection
            {
                new LannolorSeProperty("Step", 30.0, Editor<LannolorSeChoiceEditor>()) { Choices = new LannolorSeChoices(new[] { 60.0, 30.0, 10.0 }) },
                new LannolorSeProperty("Plain", "x", new TypeConverterAttribute(typeof(LannolorSeChoicesTypeConverter))),
            };
            object[] listed = null;
            // Index 2 in the unsorted list 60, 30, 10 is 10.0, returned as a double.
            object picked = Edit(c, "Step", list => { listed = list.Items.Cast<object>().ToArray(); list.SelectedIndex = 2; });
            Assert.Equal(new object[] { 60.0, 30.0, 10.0 }, listed);
            Assert.Equal(10.0, picked);

            c[0].Value = 45.0;                                       // not a choice: nothing preselected
            // No Pick is given and nothing is preselected, so the editor returns the current value
            // 45.0.
            Assert.Equal(45.0, Edit(c, "Step"));

            var context = Context(c, "Plain");
            // Plain has the choices converter but no list of choices, so it offers no standard
            // values.
            Assert.False(context.PropertyDescriptor.Converter.GetStandardValuesSupported(context));
        }

        private static LannolorSeProperty Gauge(object source, params Attribute[] members)
        {
            // Each gauge property gets the listbox editor, the listbox value converter and the
            // datasource attribute. The test's member attributes follow.
            var attributes = new List<Attribute> { Editor<LannolorSeUIListboxEditor>(), new TypeConverterAttribute(typeof(LannolorSeUIListboxValueConverter)), new LannolorSeUIListboxDatasource(ref source) };
            attributes.AddRange(members);
            // The current value 2 is a Key in Gauges. DisplayMember and ValueMember name the
            // fields of KeyValuePair.
            return new LannolorSeProperty("Gauge", 2, attributes.ToArray()) { Datasource = source, DisplayMember = "Value", ValueMember = "Key" };
        }

        /// <summary>
        /// Keys 1 to 3 are the stored values, and the strings are what the list shows.
        /// </summary>
        private static readonly List<KeyValuePair<int, string>> Gauges = new List<KeyValuePair<int, string>>
        {
            new KeyValuePair<int, string>(1, "Upstream"), new KeyValuePair<int, string>(2, "Weir"), new KeyValuePair<int, string>(3, "Outlet"),
        };

        [Fact]
        public void ListboxEditorShowsDisplayTextsAndReturnsTheValueMemberAndConverterParsesTextsBack()
        {
            var c = new LannolorSePropertyCollection { Gauge(Gauges, new LannolorSeUIListboxDisplayMember("Value"), new LannolorSeUIListboxValueMember("Key")) };
            string preselected = null;
            // The value 2 matches the key of "Weir", so that text is preselected. Index 2 is
            // "Outlet", whose key 3 is returned.
            object picked = Edit(c, "Gauge", list => { preselected = list.Text; list.SelectedIndex = 2; });
            Assert.Equal("Weir", preselected);
            Assert.Equal(3, picked);

            // The row shows the display text for the stored key, not the key itself.
            Assert.Equal("Weir", Shown(c, "Gauge"));
            Assert.Equal(3, Parsed(c, "Gauge", "Outlet"));
            // Text that matches no display entry throws a plain Exception with this message.
            Assert.Equal("Invalid display value", Assert.Throws<Exception>(() => Parsed(c, "Gauge", "Nowhere")).Message);
        }

        [Fact]
        public void ListboxEditorWithoutDisplayMemberReturnsTheValueMemberAndWithoutListKeepsTheValue()
        {
            var c = new LannolorSePropertyCollection { Gauge(Gauges, new LannolorSeUIListboxValueMember("Key")) };
            // Without a display member, picking index 0 still returns its value member, the key 1.
            Assert.Equal(1, Edit(c, "Gauge", list => list.SelectedIndex = 0));

            // A string datasource is not a list. The editor returns the value 2 unchanged and
            // never drops down, as DroppedDown shows.
            c = new LannolorSePropertyCollection { Gauge("not a list", new LannolorSeUIListboxValueMember("Key")) };
            var context = Context(c, "Gauge");
            Assert.Equal(2, Edit(context));
            Assert.Equal(0, context.DroppedDown);
        }

        [Fact]
        public void EditorsKeepTheValueWithoutTheGridsContextServiceOrDescriptor()
        {
            // The two-argument EditValue passes a null context. A ServiceContainer with nothing
            // registered provides no editor service.
            var editors = new UITypeEditor[] { new LannolorSeChoiceEditor(), new LannolorSeUIListboxEditor(), new LannolorSeUIFileDialogEditor(), new LannolorSeUIDfsFileDialogEditor(), new LannolorSeUIEventEditor() };
            var noService = new ServiceContainer();
            foreach (UITypeEditor editor in editors)
                Assert.Equal("old", editor.EditValue(noService, "old"));

            var c = new LannolorSePropertyCollection { new LannolorSeProperty("Scheme", "old") };
            var context = Context(c, "Scheme");
            // Here there is a context but still no editor service, so the editor keeps the old
            // value.
            Assert.Equal("old", editors[0].EditValue(context, noService, "old"));
            Assert.Equal("old", editors[1].EditValue(context, noService, "old"));
            // This descriptor belongs to LannolorSeProperty's own Name property, not to a
            // collection entry. The listbox editor returns the value without dropping down.
            var foreign = new GridContext(c, TypeDescriptor.GetProperties(typeof(LannolorSeProperty))["Name"]);
            Assert.Equal("old", editors[1].EditValue(foreign, foreign, "old"));
            Assert.Equal(0, foreign.DroppedDown);
        }

        [Fact]
        public void FileDialogEditorReturnsTheFileChosenInTheLoadDialog()
        {
            string file = Path.Combine(dir, "levels.txt");
            File.WriteAllText(file, "1.0");
            // The file-dialog attribute supplies the filter, starting folder, extension and a load
            // dialog.
            var c = new LannolorSePropertyCollection { new LannolorSeProperty("Input file", "", Editor<LannolorSeUIFileDialogEditor>(), new LannolorSeFileDialogAttribute("Text (*.txt)|*.txt", dir, "txt", FileDialogType.LoadFileDialog)) };
            object chosen = null;
            List<string> dialogs = UI.AnswerDialogs(() => chosen = Edit(c, "Input file"), Choose(file));
            // Only one dialog appears, and its recorded text starts with "Select " and the
            // property name.
            Assert.StartsWith("Select Input file|", dialogs.Single());
            Assert.Equal(file, chosen);
        }

        [Fact]
        public void FileDialogEditorSavesToANewFileKeepsTheOldOnCancelAndNeedsItsAttribute()
        {
            string old = Path.Combine(dir, "old.txt"), file = Path.Combine(dir, "new.txt");
            var c = new LannolorSePropertyCollection
            {
                new LannolorSeProperty("Output file", old, Editor<LannolorSeUIFileDialogEditor>(), new LannolorSeFileDialogAttribute("Text (*.txt)|*.txt", dir, "txt", FileDialogType.SaveFileDialog)),
                new LannolorSeProperty("Bare", old, Editor<LannolorSeUIFileDialogEditor>()),
            };
            object chosen = null;
            // A save dialog accepts a name that doesn't exist yet, and the editor returns it.
            UI.AnswerDialogs(() => chosen = Edit(c, "Output file"), Choose(file));
            Assert.Equal(file, chosen);
            // With no answer given, the editor returns the old path, as the test name says happens
            // on cancel.
            UI.AnswerDialogs(() => chosen = Edit(c, "Output file"));
            Assert.Equal(old, chosen);
            // Without a file-dialog attribute, the editor returns the value unchanged.
            Assert.Equal(old, Edit(c, "Bare"));
        }

        private LannolorSeProperty Boundary(out string dfs)
        {
            dfs = Path.Combine(dir, "boundary.dfs0");
            // Writes a small text file with a header line and three item names, which the dfs0
            // editor reads through the library.
            File.WriteAllText(dfs, "DFS\nLevel\nDischarge\nTemperature\n");
            var boundary = new LannolorSeProperty("Boundary", "", Editor<LannolorSeUIDfsFileDialogEditor>(), new LannolorSeDfsFileDialogAttribute("DFS0 (*.dfs0)|*.dfs0", dir, "dfs0", FileDialogType.MzDfsFileDialog))
            {
                RawValue = new LannolorSeDfsSelection(string.Empty, new int[0]),
                TimeAxisType = TimeAxisType.EquidistantCalendar,
            };
            boundary.TimeAxisEumUnitEquivalentWithList.Add(eumUnit.eumUsec);
            boundary.DFSItemTypeRequests.Add(new LannolorSePropertyRqDfsItem(new[] { eumItem.eumIWaterLevel }, 0));
            // Two item requests: water level alone, then discharge or temperature with an extra
            // true argument.
            boundary.DFSItemTypeRequests.Add(new LannolorSePropertyRqDfsItem(new[] { eumItem.eumIDischarge, eumItem.eumITemperature }, 0, true));
            return boundary;
        }

        [Fact]
        public void DfsFileEditorReturnsThePathAndStoresTheNewSelection()
        {
            string dfs;
            var boundary = Boundary(out dfs);
            var c = new LannolorSePropertyCollection { boundary };
            object chosen = null;
            UI.AnswerDialogs(() => chosen = Edit(c, "Boundary"), Choose(dfs));
            Assert.Equal(dfs, chosen);
            var selection = (LannolorSeDfsSelection)boundary.RawValue;
            Assert.Equal(dfs, selection.FilePath);
            // Picking the file replaces RawValue with a selection that stores its path and items 1
            // and 2.
            Assert.Equal(new[] { 1, 2 }, selection.SelectedItems);
        }

        [Fact]
        public void DfsFileEditorReselectsTheStoredItemsAndKeepsAllOnCancel()
        {
            string dfs;
            var boundary = Boundary(out dfs);
            boundary.Value = dfs;
            boundary.RawValue = new LannolorSeDfsSelection(dfs, new[] { 3 });
            var c = new LannolorSePropertyCollection { boundary };
            // Choosing the same file again keeps the stored item 3.
            UI.AnswerDialogs(() => Edit(c, "Boundary"), Choose(dfs));
            Assert.Equal(new[] { 3 }, ((LannolorSeDfsSelection)boundary.RawValue).SelectedItems);

            object stored = boundary.RawValue, chosen = null;
            // With no answer, the path is returned and RawValue is still the same object, not a
            // copy.
            UI.AnswerDialogs(() => chosen = Edit(c, "Boundary"));
            Assert.Equal(dfs, chosen);
            Assert.Same(stored, boundary.RawValue);
        }

        [Fact]
        public void EventEditorCallsTheDelegateWithTheDescriptorAndTakesItsResult()
        {
            object sender = null;
            // The delegate records its sender and returns the new value.
            LannolorSeUIEventEditorOnClick onClick = (s, e) => { sender = s; return "Run 2"; };
            var c = new LannolorSePropertyCollection { new LannolorSeProperty("Run", "Run 1", Editor<LannolorSeUIEventEditor>(), new LannolorSeDelegateAttribute(onClick)) };
            Assert.Equal("Run 2", Edit(c, "Run"));
            // The sender is the property's descriptor, so the callback can tell which property was
            // clicked.
            Assert.Equal("Run", ((LannolorSePropertyDescriptor)sender).Name);
        }

        [Fact]
        public void ModalEditorsOfferNoButtonOnAReadOnlyProperty()
        {
            var c = new LannolorSePropertyCollection
            {
                new LannolorSeProperty("Run", "", Editor<LannolorSeUIEventEditor>()) { IsReadOnly = true },
                new LannolorSeProperty("File", "", Editor<LannolorSeUIFileDialogEditor>()) { IsReadOnly = true },
                new LannolorSeProperty("Dfs", "", Editor<LannolorSeUIDfsFileDialogEditor>()) { IsReadOnly = true },
            };
            foreach (var property in c)
            {
                var context = Context(c, property.Name);
                var editor = (UITypeEditor)context.PropertyDescriptor.GetEditor(typeof(UITypeEditor));
                // A read-only property offers no button for the event, file or dfs0 editor.
                Assert.Equal(UITypeEditorEditStyle.None, editor.GetEditStyle(context));
            }
        }

        [Fact]
        public void ConvertersShowAndParseYesNoFormattedDatesPercentagesAndSortedUnitItems()
        {
            var start = new DateTime(2024, 3, 1, 6, 30, 0);
            var c = new LannolorSePropertyCollection
            {
                new LannolorSeProperty("Wet", true),
                new LannolorSeProperty("Start", start, new TypeConverterAttribute(typeof(LannolorSeDateTimeConverter))) { Format = "yyyy-MM-dd HH:mm" },
                new LannolorSeProperty("Share", 0.125, new TypeConverterAttribute(typeof(LannolorSePercentageConverter))),
                new LannolorSeProperty("Item", eumItem.eumIWaterLevel, new TypeConverterAttribute(typeof(MyEnumConverter))),
            };
            // A bool value gets a converter that shows Yes and No, and offers them in that order.
            Assert.Equal("Yes", Shown(c, "Wet"));
            TypeConverter yesNo = Context(c, "Wet").PropertyDescriptor.Converter;
            Assert.Equal(new[] { "Yes", "No" }, yesNo.GetStandardValues().Cast<bool>().Select(v => yesNo.ConvertToString(v)));
            Assert.Equal(false, Parsed(c, "Wet", "No"));

            Assert.Equal("2024-03-01 06:30", Shown(c, "Start"));
            Assert.Equal(new DateTime(2024, 12, 31, 23, 0, 0), Parsed(c, "Start", "2024-12-31 23:00"));
            // Text that can't be parsed leaves the current value, here start.
            Assert.Equal(start, Parsed(c, "Start", "tomorrow"));

            // Both sides use the current culture's percent format, so the test passes in any
            // culture.
            Assert.Equal((0.125).ToString("P"), Shown(c, "Share"));
            Assert.Equal(0.4, (double)Parsed(c, "Share", (0.4).ToString("P")), 10);

            // The converter offers the item names sorted alphabetically.
            Assert.Equal(new[] { "eumIDischarge", "eumIItemUndefined", "eumITemperature", "eumITimeStep", "eumIWaterLevel" },
                Context(c, "Item").PropertyDescriptor.Converter.GetStandardValues().Cast<eumItem>().Select(i => i.ToString()));
        }
    }
}
