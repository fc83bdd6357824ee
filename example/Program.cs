// A short example of a caller of the library: one form that creates the library's controls over
// small data and sets them going.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.SetupEditorEx.Data;
using LANNOLOR.SetupEditorEx.Gui;

namespace LANNOLOR.SetupEditorEx.Example
{
    /// <summary>
    /// Rows of the grid below. The grid's columns find Name and Level by the names given as
    /// DataPropertyName, so renaming either property leaves that column unbound.
    /// </summary>
    public class Station
    {
        public string Name { get; set; }
        public double Level { get; set; }
    }

    public class ExampleForm : Form
    {
        /// <summary>
        /// Held in a field because both RunEngine and the FormClosing handler use the same view.
        /// </summary>
        private readonly LannolorSeRunLogView _RunLog = new LannolorSeRunLogView { Dock = DockStyle.Fill };

        public ExampleForm()
        {
            Text = "LANNOLOR.SetupEditorEx.Gui example";
            Width = 1000;
            Height = 700;

            // A property grid over a collection of properties.
            var properties = new LannolorSePropertyCollection();
            // The value 2.5 is a double, so the property's Type becomes double. EUMItem is the
            // source of the property's EUMUnit and EUMBaseUnit.
            properties.Add(new LannolorSeProperty("Water level", 2.5) { Category = "Model", Description = "Initial water level", EUMItem = eumItem.eumIWaterLevel, Format = "F2" });
            // The value "Implicit" is one of the two choices.
            properties.Add(new LannolorSeProperty("Method", "Implicit", new EditorAttribute(typeof(LannolorSeChoiceEditor), typeof(UITypeEditor)))
                { Category = "Model", Choices = new LannolorSeChoices(new[] { "Implicit", "Explicit" }) });
            // No converter is passed and the value is a bool, so the collection gives this
            // property LannolorSeBooleanTypeConverter.
            properties.Add(new LannolorSeProperty("Active", true) { Category = "Model" });
            // The filter follows the FileDialog format of a description and a pattern separated by
            // "|". The empty string value makes the Type string.
            properties.Add(new LannolorSeProperty("Input file", string.Empty, new EditorAttribute(typeof(LannolorSeUIFileDialogEditor), typeof(UITypeEditor)),
                new LannolorSeFileDialogAttribute("All files (*.*)|*.*", Environment.CurrentDirectory, "txt", FileDialogType.LoadFileDialog)) { Category = "Files" });
            // The grid reads its rows through the collection's
            // ICustomTypeDescriptor.GetProperties, which gives one descriptor per property. Rows
            // are grouped by Category.
            var propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = properties };

            // A grid over a small list, with a unit column.
            var stations = new BindingList<Station> { new Station { Name = "North", Level = 1.2 }, new Station { Name = "South", Level = 3.4 } };
            // With AutoGenerateColumns off, only the two columns added below are shown, not one
            // for every property of Station.
            var grid = new MSDataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false };
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "Name", HeaderText = "Station" });
            var level = new DataGridViewTextBoxColumn { DataPropertyName = "Level", HeaderText = "Level" };
            grid.Columns.Add(level);
            // Passes the column object just added to Columns together with the water-level item.
            grid.AddColumnUnit(level, eumItem.eumIWaterLevel);
            // The BindingSource wraps a BindingList, so rows added to stations later also reach
            // the grid.
            grid.DataSource = new BindingSource { DataSource = stations };

            // A setup tree with one error and one warning, in a tree view and an error list.
            var root = new LannolorSePfsGlobalBase("Setup");
            var domain = new LannolorSePfsBase("Domain");
            var boundary = new LannolorSePfsBase("Boundary");
            // Valid() counts only Errors, so domain is invalid, while boundary, which has only a
            // warning, stays valid.
            domain.Errors.Add("No mesh file given");
            boundary.Warnings.Add("Constant value used");
            root.Children.Add(domain);
            root.Children.Add(boundary);
            var tree = new LannolorSeWorkspaceTreeview { Dock = DockStyle.Fill, PfsRoot = root };
            var errors = new LannolorSeErrorListView { Dock = DockStyle.Fill, PfsRoot = root };
            // Both views are given PfsRoot first, and SetData is called only after the whole tree
            // is built.
            tree.SetData();
            errors.SetData();
            errors.AddSuccessMessage();

            // A run log view with a button that runs the engine stand-in.
            var run = new Button { Text = "Run", Dock = DockStyle.Top };
            run.Click += (s, e) => RunEngine();

            // The grid has two columns and three rows: the property grid and data grid on top, the
            // tree and error list in the middle, and the run log across the bottom.
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3 };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            // Percent row styles share space in proportion, so three rows of 33 each get equal
            // heights even though they total 99.
            for (int i = 0; i < 3; i++)
                layout.RowStyles.Add(new RowStyle(SizeType.Percent, 33));
            layout.Controls.Add(propertyGrid, 0, 0);
            layout.Controls.Add(grid, 1, 0);
            layout.Controls.Add(tree, 0, 1);
            layout.Controls.Add(errors, 1, 1);
            var runPanel = new Panel { Dock = DockStyle.Fill };
            runPanel.Controls.Add(_RunLog);
            // The button docks to the top and the log fills the rest of the panel.
            runPanel.Controls.Add(run);
            layout.Controls.Add(runPanel, 0, 2);
            layout.SetColumnSpan(runPanel, 2);
            Controls.Add(layout);
            // Detaches any run still attached to the log before the form closes.
            FormClosing += (s, e) => _RunLog.DetachEngineRun();
        }

        private void RunEngine()
        {
            // The same temporary file is rewritten on every click.
            string setup = Path.Combine(Path.GetTempPath(), "example.setup");
            File.WriteAllText(setup, "example setup\n");
            // Looks for the engine beside the running program, not in the current directory.
            string engine = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LannolorEngineStub.exe");
            _RunLog.AttachEngineRun(new LannolorEngineSimpleLauncher(setup, engine));
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment for OLE features such as the clipboard
        /// and common file dialogs.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Must come before any control is created to take effect.
            Application.EnableVisualStyles();
            Application.Run(new ExampleForm());
        }
    }
}
