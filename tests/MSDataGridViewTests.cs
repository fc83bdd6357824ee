/*
 * Tests for MSDataGridView's clipboard copy and paste, unit-converting columns, edit events and
 * row lookup, against a grid bound to a list of Row objects. Make builds the same layout every
 * time: Name at index 0, a hidden Fixed at 1, Level at 2, Active at 3, File at 4, a read-only
 * Fixed at 5 and an unbound button column at 6. Grid subclasses the control to reach protected
 * members, so tests can press keys, open the context menu, ask for tooltips and commit typed
 * values as a user would. Dialogs that the grid raises are answered by UI.AnswerDialogs, and
 * refusals are checked by their message text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.SetupEditorEx.Data;
using Xunit;

namespace LANNOLOR.SetupEditorEx.Gui.Tests
{
    public class MSDataGridViewTests
    {
        public class Row : LannolorSePfsBase
        {
            /// <summary>
            /// Each property is bound by name from a column in Make.
            /// </summary>
            public Row() : base("row") { }
            public string Name { get; set; }
            public double Level { get; set; }
            public bool Active { get; set; }
            public LannolorSeDfsSelection File { get; set; }
            public string Fixed { get; set; }
        }

        /// <summary>The caller's list: pasting can add rows to it.</summary>
        public class Rows : BindingList<Row>, ILannolorSeList
        {
            /// <summary>
            /// CreateItem and Add let the grid create and append a row when a paste runs past the
            /// last row. Add returns the new row's index, which is Count - 1.
            /// </summary>
            public object CreateItem() { return new Row(); }
            int ILannolorSeList.Add(object item) { Add((Row)item); return Count - 1; }
        }

        /// <summary>The grid as a user and the framework drive it: keys, context menu, tooltips.</summary>
        private class Grid : MSDataGridView
        {
            /// <summary>
            /// Calls OnKeyDown directly, so the grid's shortcut handling runs without a real key
            /// message.
            /// </summary>
            public void Press(Keys keys) { OnKeyDown(new KeyEventArgs(keys)); }

            /// <summary>
            /// Previews a key message as the editing control hands it on, with Ctrl held down in
            /// Mono's keyboard state, which Control.ModifierKeys reads.
            /// </summary>
            public void PreviewWithControl(int message, Keys key)
            {
                // Reaches the toolkit's private X11 keyboard table by reflection. The finally
                // block resets the Ctrl entry so later tests see no modifier held.
                const BindingFlags hidden = BindingFlags.Static | BindingFlags.Instance | BindingFlags.NonPublic;
                Type x11 = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11");
                object keyboard = x11.GetField("Keyboard", hidden).GetValue(null);
                var state = (byte[])keyboard.GetType().GetField("key_state_table", hidden).GetValue(keyboard);
                state[(int)Keys.ControlKey] = 0x80;
                try
                {
                    // The message is addressed to the editing control's handle, as if it were
                    // typed into the cell being edited.
                    var m = Message.Create(EditingControl.Handle, message, (IntPtr)(int)key, IntPtr.Zero);
                    ProcessKeyPreview(ref m);
                }
                finally { state[(int)Keys.ControlKey] = 0; }
            }

            public void Menu(string text)
            {
                // WndProc handles the message before any item is clicked. First throws if the menu
                // has no item with the given text.
                var m = Message.Create(Handle, 0x007B, IntPtr.Zero, IntPtr.Zero);
                WndProc(ref m);
                ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == text).PerformClick();
            }

            public string ToolTip(int column, int row)
            {
                // The event args have only a non-public constructor, which is called by reflection
                // with empty text, row, column. The grid's handler then fills in ToolTipText.
                var e = (DataGridViewCellToolTipTextNeededEventArgs)Activator.CreateInstance(typeof(DataGridViewCellToolTipTextNeededEventArgs),
                    BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { string.Empty, row, column }, null);
                OnCellToolTipTextNeeded(e);
                return e.ToolTipText;
            }

            /// <summary>
            /// Commits a typed value in the order the Windows framework does: validating, parsing,
            /// storing, validated. Mono's DataGridView neither marks the typed cell dirty nor raises
            /// CellParsing, so the test does the framework's part.
            /// </summary>
            public void Edit(int column, int row, string text)
            {
                const BindingFlags hidden = BindingFlags.Instance | BindingFlags.NonPublic;
                CurrentCell = this[column, row];
                BeginEdit(true);
                EditingControl.Text = text;
                FieldInfo dirty = typeof(DataGridView).GetField("isCurrentCellDirty", hidden);
                dirty.SetValue(this, true);
                var validating = (DataGridViewCellValidatingEventArgs)Activator.CreateInstance(typeof(DataGridViewCellValidatingEventArgs),
                    hidden, null, new object[] { column, row, text }, null);
                OnCellValidating(validating);
                if (!validating.Cancel)
                {
                    // Runs only when validation was not cancelled, so a refused value is never
                    // stored.
                    DataGridViewCell cell = this[column, row];
                    var parsing = new DataGridViewCellParsingEventArgs(row, column, text, cell.ValueType, cell.InheritedStyle);
                    OnCellParsing(parsing);
                    // A CellParsing handler's value wins when it sets ParsingApplied. Otherwise
                    // the cell's own parser converts the text using the cell's inherited style.
                    cell.Value = parsing.ParsingApplied ? parsing.Value : cell.ParseFormattedValue(text, cell.InheritedStyle, null, null);
                    OnCellValidated(new DataGridViewCellEventArgs(column, row));
                }
                // The dirty flag is cleared, then CancelEdit and EndEdit leave edit mode, keeping
                // the value already set through cell.Value.
                dirty.SetValue(this, false);
                CancelEdit();
                EndEdit();
            }
        }

        /// <summary>A bound column of type T; Mono's bound cells take their type from the cell template.</summary>
        private static T Column<T>(string property, Type type) where T : DataGridViewColumn, new()
        {
            var column = new T { DataPropertyName = property, ValueType = type };
            column.CellTemplate.ValueType = type;
            return column;
        }

        private static Grid Make(IList<Row> rows, out Form form, object dataSource = null)
        {
            // AllowUserToAddRows is off, so no new-row line follows the data. One paste test turns
            // it on.
            var grid = new Grid { AutoGenerateColumns = false, AllowUserToAddRows = false };
            grid.Columns.Add(Column<DataGridViewTextBoxColumn>("Name", typeof(string)));
            // Fixed is bound twice, once as a hidden column and once as a read-only visible one,
            // so a paste has to pass over both without writing to either.
            var hidden = Column<DataGridViewTextBoxColumn>("Fixed", typeof(string));
            hidden.Visible = false;
            grid.Columns.Add(hidden);
            grid.Columns.Add(Column<DataGridViewTextBoxColumn>("Level", typeof(double)));
            grid.Columns.Add(Column<DataGridViewCheckBoxColumn>("Active", typeof(bool)));
            grid.Columns.Add(Column<DataGridViewTextBoxColumn>("File", typeof(LannolorSeDfsSelection)));
            var fixedColumn = Column<DataGridViewTextBoxColumn>("Fixed", typeof(string));
            fixedColumn.ReadOnly = true;
            grid.Columns.Add(fixedColumn);
            grid.Columns.Add(new DataGridViewButtonColumn());
            grid.DataSource = dataSource ?? new BindingSource { DataSource = rows };
            form = UI.Show(grid, 900, 300);
            return grid;
        }

        private static Rows TwoRows()
        {
            // Both rows hold Fixed = "f", so a paste that reaches the read-only column can be seen
            // to change nothing.
            return new Rows { new Row { Name = "a", Level = 1, Fixed = "f" }, new Row { Name = "b", Level = 2, Fixed = "f" } };
        }

        /// <summary>
        /// Makes one cell both current and the only selected cell, which is where a paste starts.
        /// </summary>
        private static void Select(DataGridView grid, int column, int row)
        {
            grid.ClearSelection();
            grid.CurrentCell = grid[column, row];
            grid[column, row].Selected = true;
        }

        [Fact]
        public void CopyPutsSelectedCellsOnClipboardAndIsRefusedWhileEditing()
        {
            Form form;
            var rows = TwoRows();
            var grid = Make(rows, out form);
            using (form)
            {
                Clipboard.SetText("old");
                grid.ClearSelection();
                grid[2, 0].Selected = true;
                grid[2, 1].Selected = true;
                grid.Press(Keys.Control | Keys.C);
                // The two selected Level cells copy as lines "1" and "2". Line breaks are
                // normalised before comparing.
                Assert.Equal("1\n2", Clipboard.GetText().Trim().Replace("\r\n", "\n"));

                grid.ClearSelection();
                grid[0, 0].Selected = true;
                grid.Menu("Copy");
                Assert.Equal("a", Clipboard.GetText().Trim());

                grid.CurrentCell = grid[0, 1];
                grid.BeginEdit(true);
                // While a cell is in edit mode, Ctrl+C is refused with a message and the clipboard
                // keeps the last copy, "a".
                var messages = UI.AnswerDialogs(() => grid.Press(Keys.Control | Keys.C));
                Assert.Contains("Datagrid is in editing.", string.Join("|", messages));
                messages = UI.AnswerDialogs(() => { grid.PreviewWithControl(0x0100, Keys.C); grid.PreviewWithControl(0x0101, Keys.C); });
                Assert.Single(messages);                         // key-down only, not key-up as well
                Assert.Equal("a", Clipboard.GetText().Trim());
            }
        }

        [Fact]
        public void PasteParsesEachCellTypeSkipsReadOnlyCellsAndRaisesEvents()
        {
            string dfs = Path.GetTempFileName();
            File.WriteAllText(dfs, "DFS\nLevel\nFlow\n");
            Form form;
            var rows = TwoRows();
            var grid = Make(rows, out form);
            using (form)
            {
                var events = new List<string>();
                grid.PasteBegin += (s, e) => events.Add("begin");
                grid.PasteParsing += (s, e) => events.Add("parse " + e.Text);
                grid.PasteEndRow += (s, e) => events.Add("row " + e.RowIndex);
                grid.PasteEnd += (s, e) => events.Add("end");
                grid.CellParsing += (s, e) =>
                {
                    if (e.ColumnIndex == 0) { e.Value = e.Value.ToString().ToUpper(); e.ParsingApplied = true; }
                };
                // The second line holds only empty fields. It raises no row event and no error,
                // even though the grid has no third row.
                Clipboard.SetText("x\t2.5\ttrue\t" + dfs + "\tz\tq\r\n\t\t\t\t\t\r\n");
                Select(grid, 0, 1);
                Assert.Empty(UI.AnswerDialogs(() => grid.Menu("Paste")));

                Row row = rows[1];
                Assert.Equal("X", row.Name);
                Assert.Equal(2.5, row.Level);
                Assert.True(row.Active);
                Assert.Equal(dfs, row.File.FilePath);
                Assert.Equal(new[] { 1, 2 }, row.File.SelectedItems);
                Assert.Equal("f", row.Fixed);
                Assert.Equal("a", rows[0].Name);
                // The six fields fill the visible columns in order. The hidden column is skipped,
                // the read-only Fixed keeps "f", and the CellParsing handler turns "x" into "X".
                // PasteParsing fires once per field, then PasteEndRow once and PasteEnd once. Row
                // 0 is untouched because the paste started at row 1.
                Assert.Equal(new[] { "begin", "parse x", "parse 2.5", "parse true", "parse " + dfs, "parse z", "parse q", "row 1", "end" }, events);
            }
        }

        [Fact]
        public void PasteHandlerCanParseOrSkipACell()
        {
            Form form;
            var rows = TwoRows();
            var grid = Make(rows, out form);
            using (form)
            {
                // With Handled set, Ignore leaves the Name cell unchanged and a Value set by the
                // handler, 10.0, is stored as it is.
                grid.PasteParsing += (s, e) =>
                {
                    e.Handled = true;
                    if (e.Text == "skip") e.Ignore = true;
                    else if (e.Text == "ten") e.Value = 10.0;
                };
                Clipboard.SetText("skip\tten\tfalse");
                Select(grid, 0, 0);
                grid.Press(Keys.Control | Keys.V);
                Assert.Equal("a", rows[0].Name);
                Assert.Equal(10.0, rows[0].Level);
                Assert.False(rows[0].Active);
            }
        }

        [Fact]
        public void PasteAddsRowsWhenAllowed()
        {
            Form form;
            var rows = TwoRows();
            var grid = Make(rows, out form);
            using (form)
            {
                // Pasting three lines at row 1 overwrites "b" and appends "d" and "e" through the
                // list's ILannolorSeList Add.
                grid.AllowPasteAddRow = true;
                Clipboard.SetText("c\t3\r\nd\t4\r\ne\t5");
                Select(grid, 0, 1);
                grid.Press(Keys.Control | Keys.V);
                Assert.Equal(new[] { "a", "c", "d", "e" }, rows.Select(r => r.Name));
                Assert.Equal(5.0, rows[3].Level);
                Assert.True(rows[3].UndoEnabled);

                // the caller adds the row itself
                grid.PasteAddRow += (s, e) => { rows.Add(new Row()); ((BindingSource)grid.DataSource).ResetBindings(false); e.RowIndex = rows.Count - 1; };
                Clipboard.SetText("f\t6\r\ng\t7");
                Select(grid, 0, 3);
                grid.Press(Keys.Control | Keys.V);
                Assert.Equal(new[] { "a", "c", "d", "f", "g" }, rows.Select(r => r.Name));
            }

            // a BindingSource over a plain list that allows new items
            var plain = new BindingList<Row> { new Row { Name = "a" } };
            grid = Make(plain, out form);
            using (form)
            {
                grid.AllowPasteAddRow = true;
                Clipboard.SetText("b\r\nc");
                Select(grid, 0, 0);
                grid.Press(Keys.Control | Keys.V);
                // "b" overwrites "a", and "c" is appended even though this list does not implement
                // ILannolorSeList.
                Assert.Equal(new[] { "b", "c" }, plain.Select(r => r.Name));
            }

            // the new-row line ends the rows: refused, or a row is added when allowed
            var three = new Rows { new Row { Name = "a" }, new Row { Name = "b" }, new Row { Name = "c" } };
            grid = Make(three, out form);
            using (form)
            {
                // With the new-row line shown, two lines pasted at the last data row would run
                // onto it. The paste is refused until AllowPasteAddRow is set, and then "Delta 2"
                // goes into an added row.
                grid.AllowUserToAddRows = true;
                Clipboard.SetText("Delta 1\r\nDelta 2");
                Select(grid, 0, 2);
                Assert.Contains("more rows than the grid view", string.Join("|", UI.AnswerDialogs(() => grid.Press(Keys.Control | Keys.V))));
                Assert.Equal(new[] { "a", "b", "c" }, three.Select(r => r.Name));
                grid.AllowPasteAddRow = true;
                grid.Press(Keys.Control | Keys.V);
                Assert.Equal(new[] { "a", "b", "Delta 1", "Delta 2" }, three.Select(r => r.Name));
            }
        }

        [Fact]
        public void PasteErrorsShowAMessageAndCancel()
        {
            Form form;
            var rows = TwoRows();
            var grid = Make(rows, out form);
            using (form)
            {
                // Seven fields exceed the six visible columns. Three lines from row 0 exceed two
                // rows. Lines of two fields and one field are inconsistent. "not a number" fails
                // to parse as Level. Each case cancels the whole paste, so even "c", parsed before
                // the failing field, is never written.
                int cancels = 0, ends = 0;
                grid.PasteCancel += (s, e) => cancels++;
                grid.PasteEnd += (s, e) => ends++;
                var cases = new Dictionary<string, string>
                {
                    { "1\t2\t3\t4\t5\t6\t7", "column count exceeds" },
                    { "c\r\nd\r\ne", "more rows than the grid view" },
                    { "c\t1\r\nd", "inconsistent column count" },
                    { "c\tnot a number", "Failed to parse pasting data" },
                };
                foreach (var c in cases)
                {
                    Clipboard.SetText(c.Key);
                    Select(grid, 0, 0);
                    var messages = UI.AnswerDialogs(() => grid.Press(Keys.Control | Keys.V));
                    Assert.Contains(c.Value, string.Join("|", messages));
                }
                Assert.Equal(4, cancels);
                Assert.Equal(0, ends);
                Assert.Equal(new[] { "a", "b" }, rows.Select(r => r.Name));
                Assert.Equal(1.0, rows[0].Level);
            }
        }

        [Fact]
        public void UnitColumnsShowUserUnitStoreBaseUnitAndNameTheUnit()
        {
            // For this block, water level is shown in feet and temperature in degrees Fahrenheit.
            UI.WithUserUnits("eumIWaterLevel=eumUfeet;eumITemperature=eumUdegreeFahrenheit", () =>
            {
                Form form;
                var rows = TwoRows();
                rows[0].Level = 3.048;
                var grid = Make(rows, out form);
                using (form)
                {
                    var level = (DataGridViewTextBoxColumn)grid.Columns[2];
                    level.DefaultCellStyle.Format = "F2";
                    grid.AddColumnUnit(level, eumItem.eumIWaterLevel);
                    // The stored 3.048 shows as 10.00 because 3.048 / 0.3048 = 10. The header
                    // tooltip names the item and its unit.
                    Assert.Equal("10.00", grid[2, 0].FormattedValue);
                    Assert.Equal("Water Level: [ft]", grid.ToolTip(2, 0));
                    grid.Edit(2, 1, "20");
                    // Typing 20 ft stores 20 × 0.3048 = 6.096.
                    Assert.Equal(6.096, rows[1].Level, 6);

                    grid.UpdateColumnUnit(level, eumItem.eumITemperature);
                    rows[0].Level = 100;
                    // As a temperature, the stored 100 shows as 100 × 9/5 + 32 = 212.00.
                    Assert.Equal("212.00", grid[2, 0].FormattedValue);

                    // a handler names the item row by row
                    grid.UpdateColumnUnit(level, (s, r, c) => r == 0 ? eumItem.eumIWaterLevel : eumItem.eumIItemUndefined);
                    rows[0].Level = 3.048;
                    Assert.Equal("10.00", grid[2, 0].FormattedValue);
                    Assert.Equal("6.10", grid[2, 1].FormattedValue);
                    Assert.Equal(string.Empty, grid.ToolTip(2, 1));

                    grid.DeleteColumnUnit(level);
                    // Without a unit, the stored 3.048 shows unchanged as 3.05.
                    Assert.Equal("3.05", grid[2, 0].FormattedValue);
                }
            });
        }

        [Fact]
        public void EditingRaisesValidatingEditingAndEditedAndSkipsUnchangedValues()
        {
            Form form;
            var rows = TwoRows();
            var grid = Make(rows, out form);
            using (form)
            {
                var events = new List<string>();
                bool refuse = false, cancel = false;
                grid.CellValueValidating += (s, e) => { events.Add("validating " + e.FormattedValue); e.Cancel = refuse; };
                grid.CellValueEditing += (s, e) => { events.Add("editing " + rows[e.RowIndex].Level); e.Cancel = cancel; };
                grid.CellValueEdited += (s, e) => events.Add("edited " + rows[e.RowIndex].Level + " " + e.ByEditing);

                grid.Edit(2, 0, "5");
                // Validating sees the typed text, Editing sees the old Level of 1 before it is
                // stored, and Edited sees the new 5 with ByEditing true.
                Assert.Equal(new[] { "validating 5", "editing 1", "edited 5 True" }, events);

                events.Clear();
                grid.Edit(2, 0, "5");
                // Typing the same value again raises only Validating, because nothing changes.
                Assert.Equal(new[] { "validating 5" }, events);

                events.Clear();
                refuse = true;
                // A refused validation stops before Editing, and the value stays 5.
                grid.Edit(2, 0, "6");
                grid.CancelEdit();
                Assert.Equal(new[] { "validating 6" }, events);
                Assert.Equal(5.0, rows[0].Level);

                events.Clear();
                refuse = false;
                cancel = true;
                // Cancelling in CellValueEditing keeps the old value and raises no Edited.
                grid.Edit(2, 0, "7");
                grid.CancelEdit();
                Assert.Equal(new[] { "validating 7", "editing 5" }, events);
                Assert.Equal(5.0, rows[0].Level);

                // NullValue display
                grid[0, 1].Style.DataSourceNullValue = "-";
                grid[0, 1].Style.NullValue = "(none)";
                rows[1].Name = "-";
                // A value equal to DataSourceNullValue displays as NullValue.
                Assert.Equal("(none)", grid[0, 1].FormattedValue);
            }
        }

        [Fact]
        public void RowsAreNumberedFoundSelectedAndZoomedTo()
        {
            Form form;
            var rows = TwoRows();
            var grid = Make(rows, out form);
            using (form)
            {
                // Row headers number from 1, so row index 1 shows "2".
                Assert.Equal("2", grid.Rows[1].HeaderCell.FormattedValue);
                // FindRow returns the grid row bound to the object, or null when the object is not
                // in the list. SelectObject makes the given column of that row current and returns
                // false when the object is not found.
                Assert.Equal(1, grid.FindRow(rows[1]).Index);
                Assert.Null(grid.FindRow(new Row()));
                Assert.True(grid.SelectObject(rows[1], 2));
                Assert.Equal(2, grid.CurrentCell.ColumnIndex);
                Assert.False(grid.SelectObject(new Row(), 0));

                object zoomed = null;
                grid.ZoomToActive += (s, e) => zoomed = e.Obj;
                grid.AllowZoom = true;
                // The zoom item reports the current row's object, which is rows[1] as selected by
                // SelectObject above.
                grid.Menu("Zoom to active");
                Assert.Same(rows[1], zoomed);
            }
        }
    }
}
