/*
 * Drives DXGridView through a real GridControl on a shown form, reaching it the way a user or the
 * framework would: key presses, the right-click context menu, the clipboard and pixels rendered to
 * a bitmap. Each test builds a Grid over fresh data with Make, disposes the form through using,
 * and checks the bound objects as well as the view. Message boxes are collected by Messages as
 * caption and text, so failures are checked by their wording. The unit tests run inside
 * UI.WithUserUnits, which is handed a user-unit setting string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.SetupEditorEx.Data;
using Xunit;

namespace LANNOLOR.SetupEditorEx.Gui.Tests
{
    public class DXGridViewTests
    {
        /// <summary>
        /// One public property per kind of column the tests need. The tests count on columns
        /// following declaration order: Name is visible column 0, N is 1 and Level is 2, which Cell
        /// relies on.
        /// </summary>
        public class Row
        {
            public string Name { get; set; }
            public int N { get; set; }
            public double Level { get; set; }
            public bool B { get; set; }
            public Kind Kind { get; set; }
            public LannolorSeDfsSelection File { get; set; }
            public int Id { get; set; }
        }

        /// <summary>
        /// ToString returns Text, which the combo box shows. The paste test expects the pasted
        /// "BIG" to match the item whose text is "big".
        /// </summary>
        public class Kind
        {
            public string Text;
            public override string ToString() { return Text; }
        }

        /// <summary>The grid as the framework drives it: keys and a right mouse-up over it.</summary>
        private class Grid : GridControl
        {
            /// <summary>
            /// The registration must come first because the view is then created by its registered
            /// name.
            /// </summary>
            public Grid()
            {
                AvailableViews.Add(new DXGridInfoRegistrator());
                MainView = CreateView("DXGridView");
            }

            /// <summary>
            /// The cast throws if MainView is not a DXGridView; after a test assigns another
            /// MainView, View returns that view.
            /// </summary>
            public DXGridView View { get { return (DXGridView)MainView; } }

            /// <summary>
            /// Calls OnKeyDown as the control's own key handling would, so Control+C, Control+V and
            /// F2 reach the view without a keyboard.
            /// </summary>
            public void Press(Keys keys) { OnKeyDown(new KeyEventArgs(keys)); }

            /// <summary>Right-clicks the grid, clicks the menu item and closes the menu.</summary>
            public void Menu(string text)
            {
                // The right-button mouse-up is raised before the menu is shown, at the same point,
                // as on a real right-click.
                OnMouseUp(new MouseEventArgs(MouseButtons.Right, 1, 100, 50, 0));
                ContextMenuStrip.Show(this, 100, 50);
                // Single throws unless exactly one item has the text, so a missing or doubled menu
                // entry fails the test.
                ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == text).PerformClick();
                ContextMenuStrip.Close();
            }

            public string Paste(string text)
            {
                // Control+V reads the system clipboard, so the text is put there first; an empty
                // return means the paste showed no message.
                Clipboard.SetText(text);
                return Messages(() => Press(Keys.Control | Keys.V));
            }

            /// <summary>Opens the editor on a cell (F2), types the text and closes the editor; returns the messages shown.</summary>
            public string Edit(int row, string column, string text)
            {
                // F2 opens the editor on the focused cell, so the row and column are focused
                // before it.
                View.FocusedRowHandle = row;
                View.FocusedColumn = View.Columns[column];
                Press(Keys.F2);
                View.ActiveEditor.Text = text;
                // Only CloseEditor is wrapped, because posting the value is where parse and
                // validation messages appear.
                return Messages(() => View.CloseEditor());
            }

            public Color[] Pixels(params Point[] points)
            {
                // Renders the whole control into a bitmap of its size and samples the points;
                // called with no points it only forces a paint.
                using (var bmp = new Bitmap(Width, Height))
                {
                    DrawToBitmap(bmp, new Rectangle(0, 0, Width, Height));
                    return points.Select(p => bmp.GetPixel(p.X, p.Y)).ToArray();
                }
            }
        }

        /// <summary>Runs the action, closing the message boxes it shows; returns caption and text of each (Mono draws the text).</summary>
        private static string Messages(Action action)
        {
            var texts = new List<string>();
            UI.AnswerDialogs(action, f =>
            {
                // The text is read from the private field msgbox_text; where the form has no such
                // field, ?. yields null and only the caption and ": " are kept.
                texts.Add(f.Text + ": " + f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(f));
                f.Close();
            });
            // Messages are joined with |, and no message gives an empty string, which the tests
            // assert as success.
            return string.Join("|", texts);
        }

        /// <summary>
        /// A new list on each call: alpha, beta and alps, with N and Level set to 1, 2 and 3. Two
        /// names begin with "al", which the filter test counts on.
        /// </summary>
        private static BindingList<Row> Rows()
        {
            return new BindingList<Row>
            {
                new Row { Name = "alpha", N = 1, Level = 1 }, new Row { Name = "beta", N = 2, Level = 2 }, new Row { Name = "alps", N = 3, Level = 3 },
            };
        }

        /// <summary>
        /// DataSource is set before the form is shown; the form goes out so the caller can dispose
        /// it. 700 by 300 leaves room for the cells that Cell addresses.
        /// </summary>
        private static Grid Make(object data, out Form form)
        {
            var grid = new Grid { DataSource = data };
            form = UI.Show(grid, 700, 300);
            return grid;
        }

        /// <summary>A point inside a cell (clear of its text) of the fixed layout: 75 px per visible column right of the indicator, rows from y 40.</summary>
        private static Point Cell(DXGridView view, int row, int visibleColumn)
        {
            // Example: row 1, visible column 2 gives x = IndicatorWidth + 150 + 65 =
            // IndicatorWidth + 215 and y = 43 + 20 = 63.
            return new Point(view.IndicatorWidth + 75 * visibleColumn + 65, 43 + 20 * row);
        }

        /// <summary>
        /// Selecting Name and N in rows 0 and 1 makes a 2x2 block; copy writes it with tabs between
        /// columns and CRLF between rows. The paste starts at row 1, Name, and fills rows 1 and 2,
        /// leaving row 0. Once F2 has opened an editor, Copy from the menu is refused with a
        /// message.
        /// </summary>
        [Fact]
        public void CopyAndPasteThroughKeysAndContextMenuRefusedWhileEditing()
        {
            Form form;
            var rows = Rows();
            var grid = Make(rows, out form);
            using (form)
            {
                var view = grid.View;
                // SelectCell adds to the selection, so both cells of each row end up selected;
                // this is also why ClearSelection is called before the paste.
                foreach (int row in new[] { 0, 1 })
                {
                    view.SelectCell(row, view.Columns["Name"]);
                    view.SelectCell(row, view.Columns["N"]);
                }
                grid.Press(Keys.Control | Keys.C);
                Assert.Equal("alpha\t1\r\nbeta\t2", Clipboard.GetText());

                Clipboard.SetText("x\t5\r\ny\t6");
                view.ClearSelection();
                view.SelectCell(1, view.Columns["Name"]);
                grid.Menu("Paste");
                Assert.Equal(new[] { "alpha", "x", "y" }, rows.Select(r => r.Name));
                Assert.Equal(new[] { 1, 5, 6 }, rows.Select(r => r.N));

                grid.Press(Keys.F2);
                Assert.NotNull(view.ActiveEditor);
                Assert.Equal("Copy error: Datagrid is in editing.", Messages(() => grid.Menu("Copy")));
                // The clipboard still holds the earlier text, so the refused copy wrote nothing.
                Assert.Equal("x\t5\r\ny\t6", Clipboard.GetText());
            }
        }

        /// <summary>
        /// Two rows of six fields are pasted at row 0, Name. Level is hidden and skipped, so the
        /// fields go to Name, N, B, Kind, File and Id in turn. Id is read-only, so 99 and 98 are
        /// dropped and Id stays 0. Row 0's "seven" becomes 7 through the column's ParseEditValue
        /// handler. Row 1's N is disabled, so 8 is ignored and N stays 2. "skip" is ignored, so
        /// beta keeps its name.
        /// </summary>
        [Fact]
        public void PasteParsesPerColumnAndSkipsHiddenReadOnlyDisabledAndIgnoredCells()
        {
            Form form;
            var rows = Rows();
            // B starts true in row 1 so that the pasted "false" shows up as a change.
            rows[1].B = true;
            var grid = Make(rows, out form);
            string dfs = Path.GetTempFileName();
            // A file whose first line is DFS followed by two item names, so its path can be pasted
            // into the File column; the test expects items 1 and 2 to be selected.
            File.WriteAllLines(dfs, new[] { "DFS", "Rain", "Flow" });
            using (form)
            {
                var view = grid.View;
                view.Columns["Level"].Visible = false;
                view.Columns["Id"].OptionsColumn.ReadOnly = true;
                var number = new RepositoryItem();
                number.ParseEditValue += (s, e) => { if ((string)e.Value == "seven") { e.Value = 7; e.Handled = true; } };
                view.Columns["N"].ColumnEdit = number;
                Kind big = new Kind { Text = "big" }, small = new Kind { Text = "small" };
                var kinds = new RepositoryItemComboBox();
                kinds.Items.AddRange(new[] { big, small });
                view.Columns["Kind"].ColumnEdit = kinds;
                // The state handler gets the row index; disabling N only in row 1 keeps the pasted
                // 8 out.
                view.AddStateInfo(view.Columns["N"], (s, row, col) => row == 1 ? DXGridViewCellState.Disabled : DXGridViewCellState.Enabled);
                var log = new List<string>();
                view.PasteBegin += (s, e) => log.Add("begin");
                // Setting both Handled and Ignore makes the paste leave the cell untouched instead
                // of parsing the text.
                view.PasteParsing += (s, e) => { if (e.Text == "skip") e.Handled = e.Ignore = true; };
                view.PasteEndRow += (s, e) => log.Add("row " + e.RowIndex);
                view.PasteEnd += (s, e) => log.Add("end");
                view.SelectCell(0, view.Columns["Name"]);

                Assert.Equal("", grid.Paste("x\tseven\ttrue\tBIG\t" + dfs + "\t99\r\nskip\t8\tfalse\tsmall\t\t98"));

                // PasteEndRow is expected once for each pasted row, between PasteBegin and
                // PasteEnd.
                Assert.Equal(new[] { "begin", "row 0", "row 1", "end" }, log);
                Assert.Equal(new[] { "x", "beta" }, rows.Take(2).Select(r => r.Name));
                Assert.Equal(new[] { 7, 2 }, rows.Take(2).Select(r => r.N));
                Assert.Equal(new[] { true, false }, rows.Take(2).Select(r => r.B));
                Assert.Equal(new[] { big, small }, rows.Take(2).Select(r => r.Kind));
                Assert.Equal(dfs, rows[0].File.FilePath);
                Assert.Equal(new[] { 1, 2 }, rows[0].File.SelectedItems);
                Assert.Equal("", rows[1].File.FilePath);
                Assert.Equal(new[] { 1.0, 2.0 }, rows.Take(2).Select(r => r.Level));
                Assert.Equal(new[] { 0, 0 }, rows.Take(2).Select(r => r.Id));
            }
            File.Delete(dfs);
        }

        /// <summary>
        /// Each source has two rows. A paste of three lines at row 1 overwrites beta and adds two
        /// rows, so every grid reads alpha, c, d, e. The BindingList has AllowNew false and grows
        /// only through the PasteAddRow handler. The BindingSource over a List and the DataTable
        /// get their rows without the handler.
        /// </summary>
        [Fact]
        public void PasteAddsRowsThroughTheEventABindingSourceOrABindingList()
        {
            var byEvent = new BindingList<Row> { new Row { Name = "alpha" }, new Row { Name = "beta" } };
            byEvent.AllowNew = false;
            var list = new List<Row> { new Row { Name = "alpha" }, new Row { Name = "beta" } };
            var table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("N", typeof(int));
            table.Rows.Add("alpha", 1);
            table.Rows.Add("beta", 2);
            foreach (object source in new object[] { byEvent, new BindingSource { DataSource = list }, table })
            {
                Form form;
                var grid = Make(source, out form);
                using (form)
                {
                    var view = grid.View;
                    view.AllowPasteAddRow = true;
                    // The handler adds a Row and reports its index only for the BindingList; for
                    // the other sources it leaves e.RowIndex as given.
                    view.PasteAddRow += (s, e) => { if (source == byEvent) { byEvent.Add(new Row()); e.RowIndex = byEvent.Count - 1; } };
                    view.SelectCell(1, view.Columns["Name"]);
                    Assert.Equal("", grid.Paste("c\t3\r\nd\t4\r\ne\t5"));
                    var name = view.Columns["Name"];
                    Assert.Equal("alpha|c|d|e", string.Join("|", Enumerable.Range(0, view.RowCount).Select(i => view.GetRowCellDisplayText(i, name))));
                }
            }
            // The counts are checked on the underlying lists, so rows added through the
            // BindingSource must have reached list.
            Assert.Equal(4, byEvent.Count);
            Assert.Equal(4, list.Count);
            Assert.Equal(new object[] { 1, 3, 4, 5 }, table.Rows.Cast<DataRow>().Select(r => r["N"]));
        }

        /// <summary>
        /// Each of the six pastes fails, raises PasteCancel once and never PasteEnd, and leaves the
        /// data unchanged. Eight fields exceed the seven columns from Name onward. Four lines from
        /// row 0 exceed three rows while adding is off. Lines of two fields and one field are
        /// inconsistent. "not a number" cannot parse into N at (0,1). With adding allowed but no
        /// way to add, adding fails. An open editor refuses the paste.
        /// </summary>
        [Fact]
        public void PasteErrorsShowAMessageAndCancel()
        {
            Form form;
            var rows = Rows();
            // With AllowNew false and no PasteAddRow handler, the later paste with adding allowed
            // has no way to add a row.
            rows.AllowNew = false;
            var grid = Make(rows, out form);
            using (form)
            {
                var view = grid.View;
                int cancels = 0, ends = 0;
                view.PasteCancel += (s, e) => cancels++;
                view.PasteEnd += (s, e) => ends++;
                view.SelectCell(0, view.Columns["Name"]);
                Assert.Contains("column count exceeds", grid.Paste("1\t2\t3\t4\t5\t6\t7\t8"));
                Assert.Contains("more rows than the grid view", grid.Paste("c\r\nd\r\ne\r\nf"));
                Assert.Contains("inconsistent column count", grid.Paste("c\t1\r\nd"));
                Assert.Contains("Failed to parse pasting data(0,1) => grid cell(0,1)", grid.Paste("c\tnot a number"));
                view.AllowPasteAddRow = true;
                Assert.Contains("Failed to add new row", grid.Paste("c\r\nd\r\ne\r\nf"));
                grid.Press(Keys.F2);
                Assert.Contains("Datagrid is in editing.", grid.Paste("c"));
                Assert.Equal(6, cancels);
                Assert.Equal(0, ends);
                Assert.Equal(new[] { "alpha", "beta", "alps" }, rows.Select(r => r.Name));
                Assert.Equal(new[] { 1, 2, 3 }, rows.Select(r => r.N));
            }
        }

        /// <summary>
        /// With water level in feet, 3.048 m shows as 3.048 / 0.3048 = 10.00 under the 0.00 format,
        /// and the editor opens at 10. Typing 20 posts 20 × 0.3048 = 6.096 m. Pasting 100 posts
        /// 30.48 m.
        /// </summary>
        [Fact]
        public void UnitColumnsShowEditAndPostInTheUserUnit()
        {
            UI.WithUserUnits("eumIWaterLevel=eumUfeet", () =>
            {
                Form form;
                var rows = Rows();
                rows[0].Level = 3.048;
                var grid = Make(rows, out form);
                using (form)
                {
                    var view = grid.View;
                    var level = view.Columns["Level"];
                    level.DisplayFormat.FormatString = "0.00";
                    view.AddColumnUnit(level, eumItem.eumIWaterLevel);
                    Assert.Equal("10.00", view.GetRowCellDisplayText(0, level));

                    view.FocusedColumn = level;
                    grid.Press(Keys.F2);
                    Assert.Equal(10.0, (double)view.EditingValue, 9);
                    Assert.Equal("10.00", view.ActiveEditor.Text);
                    view.ActiveEditor.Text = "20";
                    view.CloseEditor();
                    Assert.Equal(6.096, rows[0].Level, 9);

                    view.SelectCell(1, level);
                    Assert.Equal("", grid.Paste("100"));
                    Assert.Equal(30.48, rows[1].Level, 9);

                    // Cell(view, 0, 2) is row 0's Level cell; the tip object joins the row index
                    // and the column name, and the text names the item and the unit.
                    var tip = grid.GetToolTipInfo(Cell(view, 0, 2));
                    Assert.Equal("0 - Level", tip.Object);
                    Assert.Equal("Water Level: [ft]", tip.Text);
                }

                var table = new DataTable();                      // a database null shows and edits as an empty text
                table.Columns.Add("Level", typeof(double));
                table.Rows.Add(DBNull.Value);
                var tableGrid = Make(table, out form);
                using (form)
                {
                    var level = tableGrid.View.Columns["Level"];
                    tableGrid.View.AddColumnUnit(level, eumItem.eumIWaterLevel);
                    Assert.Equal("", tableGrid.View.GetRowCellDisplayText(0, level));
                    tableGrid.View.FocusedColumn = level;
                    tableGrid.Press(Keys.F2);
                    Assert.Equal("", tableGrid.View.ActiveEditor.Text);
                }
            });
        }

        /// <summary>
        /// The handler picks the item per row. Row 0, a water level in feet, shows 10. Row 1, a
        /// temperature in Fahrenheit, turns 100 into (100 + 160/9) / (5/9) = 212. Updating the
        /// column to temperature keeps row 1 at 212. Deleting the unit brings back the stored value
        /// 3.048, and the cell then has no tool tip.
        /// </summary>
        [Fact]
        public void UnitColumnsByHandlerFollowTheRowAndCanBeUpdatedOrDeleted()
        {
            UI.WithUserUnits("eumIWaterLevel=eumUfeet;eumITemperature=eumUdegreeFahrenheit", () =>
            {
                Form form;
                var rows = Rows();
                rows[0].Level = 3.048;
                rows[1].Level = 100;
                var grid = Make(rows, out form);
                using (form)
                {
                    var view = grid.View;
                    var level = view.Columns["Level"];
                    view.AddColumnUnit(level, (s, row, col) => row == 0 ? eumItem.eumIWaterLevel : eumItem.eumITemperature);
                    Assert.Equal(new[] { "10", "212" }, new[] { 0, 1 }.Select(r => view.GetRowCellDisplayText(r, level)));
                    Assert.Equal("Temperature: [deg F]", grid.GetToolTipInfo(Cell(view, 1, 2)).Text);

                    view.UpdateColumnUnit(level, eumItem.eumITemperature);
                    Assert.Equal("212", view.GetRowCellDisplayText(1, level));
                    view.DeleteColumnUnit(level);
                    Assert.Equal("3.048", view.GetRowCellDisplayText(0, level));
                    Assert.Null(grid.GetToolTipInfo(Cell(view, 0, 2)));
                }
            });
        }

        /// <summary>
        /// N's state is set per row. Disabled paints LightGray and blocks the editor, Highlighted
        /// paints Cyan, and Enabled paints the window colour even though the column's back colour
        /// is yellow. After RemoveStateInfo the yellow shows and row 0 can be edited again.
        /// </summary>
        [Fact]
        public void CellStatesColourCellsAndDecideWhetherTheyAreEditable()
        {
            Form form;
            var grid = Make(Rows(), out form);
            using (form)
            {
                var view = grid.View;
                var n = view.Columns["N"];
                n.AppearanceCell.BackColor = Color.Yellow;
                var states = new[] { DXGridViewCellState.Disabled, DXGridViewCellState.Highlighted, DXGridViewCellState.Enabled };
                view.AddStateInfo(n, (s, row, col) => states[row]);
                // Hides the editor after checking it, so no editor is left open for the next call.
                Func<int, bool> editable = row =>
                {
                    view.FocusedRowHandle = row;
                    view.FocusedColumn = n;
                    grid.Press(Keys.F2);
                    bool shown = view.ActiveEditor != null;
                    view.HideEditor();
                    return shown;
                };

                var colors = grid.Pixels(Cell(view, 0, 1), Cell(view, 1, 1), Cell(view, 2, 1));
                Assert.Equal(new[] { Color.LightGray, Color.Cyan, SystemColors.Window }.Select(c => c.ToArgb()), colors.Select(c => c.ToArgb()));
                Assert.Equal(new[] { false, true, true }, new[] { 0, 1, 2 }.Select(editable));

                view.RemoveStateInfo(n);
                Assert.Equal(Color.Yellow.ToArgb(), grid.Pixels(Cell(view, 0, 1))[0].ToArgb());
                Assert.True(editable(0));
            }
        }

        /// <summary>
        /// Four edits of row 0, N. "5" is validated as text, converted to Int32, set, and Edited is
        /// raised with ByEditing true. "05" parses to the unchanged 5, so only validating is
        /// logged. With editing cancelled, 6 is never set. With validating cancelled, 7 stops at
        /// once.
        /// </summary>
        [Fact]
        public void PostEditorRaisesValidatingSkipsUnchangedRaisesEditingSetsAndRaisesEdited()
        {
            Form form;
            var rows = Rows();
            var grid = Make(rows, out form);
            using (form)
            {
                var view = grid.View;
                var log = new List<string>();
                bool cancelValidating = false, cancelEditing = false;
                view.CellValueValidating += (s, e) => { log.Add("validating " + e.Value); e.Cancel = cancelValidating; };
                view.CellValueEditing += (s, e) => { log.Add("editing " + e.Value.GetType().Name + " " + e.Value); e.Cancel = cancelEditing; };
                // Logging rows[0].N shows that the new value is already set when CellValueEdited
                // is raised.
                view.CellValueEdited += (s, e) => log.Add("edited " + e.RowHandle + " " + e.Column + " " + e.ByEditing + " " + rows[0].N);

                grid.Edit(0, "N", "5");
                grid.Edit(0, "N", "05");
                cancelEditing = true;
                grid.Edit(0, "N", "6");
                cancelValidating = true;
                grid.Edit(0, "N", "7");

                Assert.Equal(new[]
                {
                    "validating 5", "editing Int32 5", "edited 0 N True 5",
                    "validating 05",
                    "validating 6", "editing Int32 6",
                    "validating 7",
                }, log);
                Assert.Equal(5, rows[0].N);
                Assert.Null(view.ActiveEditor);
            }
        }

        /// <summary>
        /// Typing abc into the Int32 column shows a parse message when the editor closes; N keeps 1
        /// and the editor still closes.
        /// </summary>
        [Fact]
        public void PostEditorShowsAParseErrorAndKeepsTheValue()
        {
            Form form;
            var rows = Rows();
            var grid = Make(rows, out form);
            using (form)
            {
                Assert.Contains("abc is not a valid value for Int32", grid.Edit(0, "N", "abc"));
                Assert.Equal(1, rows[0].N);
                Assert.Null(grid.View.ActiveEditor);
            }
        }

        /// <summary>
        /// A paint raises CustomDrawRowIndicator for the header (InvalidRowHandle, no text), then a
        /// row with handle -2 and no text, then each data row with its handle + 1 as text. Typing
        /// "al" into the auto-filter row's editor filters at once, leaving alpha and alps, so row 1
        /// is alps, which Zoom to active hands out.
        /// </summary>
        [Fact]
        public void ViewNumbersRowsFiltersAtOnceAndZoomsToTheActiveRow()
        {
            Form form;
            var rows = Rows();
            var grid = Make(rows, out form);
            using (form)
            {
                var view = grid.View;
                var indicators = new List<string>();
                view.CustomDrawRowIndicator += (s, e) => indicators.Add(e.RowHandle + ":" + e.Info.DisplayText);
                // Called with no points only to paint, which raises the indicator events.
                grid.Pixels();
                Assert.Equal(new[] { GridControl.InvalidRowHandle + ":", "-2:", "0:1", "1:2", "2:3" }, indicators);

                view.FocusedRowHandle = GridControl.AutoFilterRowHandle;
                grid.Press(Keys.F2);
                view.ActiveEditor.Text = "al";
                Assert.Equal(2, view.RowCount);

                object zoomed = null;
                view.AllowZoom = true;
                view.ZoomToActive += (s, e) => zoomed = e.Obj;
                view.FocusedRowHandle = 1;
                grid.Menu("Zoom to active");
                Assert.Same(rows[2], zoomed);
            }
        }

        /// <summary>
        /// Assign with true carries AllowZoom, AllowPasteAddRow, the unit, the cell state and the
        /// handlers to a new view. Level shows 10 in feet, N in row 0 opens no editor, and editing
        /// row 1 and zooming reach the original handlers. After Assign with false, zooming adds
        /// nothing to the log.
        /// </summary>
        [Fact]
        public void AssignCopiesSettingsStatesUnitsAndEvents()
        {
            UI.WithUserUnits("eumIWaterLevel=eumUfeet", () =>
            {
                Form form;
                var rows = Rows();
                rows[0].Level = 3.048;
                var grid = Make(rows, out form);
                using (form)
                {
                    var view = grid.View;
                    view.AllowZoom = true;
                    view.AllowPasteAddRow = true;
                    view.AddColumnUnit(view.Columns["Level"], eumItem.eumIWaterLevel);
                    view.AddStateInfo(view.Columns["N"], (s, row, col) => row == 0 ? DXGridViewCellState.Disabled : DXGridViewCellState.Enabled);
                    var log = new List<string>();
                    view.ZoomToActive += (s, e) => log.Add("zoom " + ((Row)e.Obj).Name);
                    view.CellValueEdited += (s, e) => log.Add("edited " + e.RowHandle);

                    // CreateView can find "DXGridView" because the Grid constructor registered it.
                    var copy = (DXGridView)grid.CreateView("DXGridView");
                    copy.Assign(view, true);
                    grid.MainView = copy;
                    Assert.True(copy.AllowZoom && copy.AllowPasteAddRow);
                    Assert.Equal("10", copy.GetRowCellDisplayText(0, copy.Columns["Level"]));
                    copy.FocusedColumn = copy.Columns["N"];
                    grid.Press(Keys.F2);
                    Assert.Null(copy.ActiveEditor);
                    grid.Edit(1, "N", "9");
                    grid.Menu("Zoom to active");
                    Assert.Equal(new[] { "edited 1", "zoom beta" }, log);

                    var plain = (DXGridView)grid.CreateView("DXGridView");
                    plain.Assign(view, false);
                    grid.MainView = plain;
                    grid.Menu("Zoom to active");
                    Assert.Equal(2, log.Count);
                }
            });
        }
    }
}
