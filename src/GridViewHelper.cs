/*
 * Adds clipboard copy and paste, zoom-to-active and per-column EumInfo lookups to a WinForms grid,
 * with each grid-specific step left to subclasses through abstract methods. ProcessContextMenu
 * adds Copy, Paste and Zoom items to the control's menu and removes them again when that menu
 * collapses or closes. PasteFromClipboard reads tab-separated clipboard text into RowPasteInfo
 * rows and ties each row to a grid row, adding rows if allowed. It then parses every cell, through
 * the PasteParsing event or ParseCellInfo, before it writes any cell with PasteCellValue.
 * PasteBegin, PasteEndRow, PasteEnd or PasteCancel are raised with GetGridView() as sender.
 */
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.SetupEditorEx.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using TC=System.ComponentModel.TypeConverter;

namespace LANNOLOR.SetupEditorEx.Gui
{
    internal abstract class GridViewHelper
    {
        /// <summary>
        /// Plain objects used only as identity tags: menu item Tags are compared by reference with
        /// these, so this helper finds and removes only its own items, even in a menu that holds
        /// other items.
        /// </summary>
        object _MiCopy;
        object _MiPaste;
        object _MiZoom;
        /// <summary>
        /// The constructor turns copy and paste on and turns add-row and zoom off; HookContextMenu
        /// reads the flags each time it adds items.
        /// </summary>
        bool _AllowCopy;
        bool _AllowPaste;
        bool _AllowPasteAddRow;
        bool _AllowZoom;
        /// <summary>
        /// Keyed by grid column index; Dictionary.Add throws if a column already has an entry, and
        /// the indexer throws KeyNotFoundException for a column without one.
        /// </summary>
        Dictionary<int, EumInfo> _Eums;

        /// <summary>
        /// For Copy and Paste.
        /// </summary>
        internal GridViewHelper()
        {
            _MiCopy = new Object();
            _MiPaste = new Object();
            _MiZoom = new Object();
            _AllowCopy = true;
            _AllowPaste = true;
            _AllowPasteAddRow = false;
            _AllowZoom = false;
            _Eums = new Dictionary<int, EumInfo>();
        }

        /// <summary>
        /// Occurs when pasting beginning.
        /// </summary>
        internal event EventHandler PasteBegin;

        /// <summary>
        /// Occurs when pasting ending.
        /// </summary>
        internal event EventHandler PasteEnd;

        /// <summary>
        /// Occurs when pasting canceled.
        /// </summary>
        internal event EventHandler PasteCancel;

        /// <summary>
        /// Occurs when pasting parsing row info.
        /// </summary>
        internal event PasteParsingHandler PasteParsing;

        /// <summary>
        /// Occurs when pasting adds new row.
        /// </summary>
        internal event PasteAddRowHandler PasteAddRow;

        /// <summary>
        /// Occurs when pasting ends row.
        /// </summary>
        internal event PasteEndRowHandler PasteEndRow;

        /// <summary>
        /// Occurs when zooming to active object.
        /// </summary>
        internal event ZoomToActiveHandler Zoom;

        /// <summary>
        /// The returned component is passed as the sender of every event this class raises.
        /// </summary>
        protected abstract Component GetGridView();

        protected abstract bool IsInEdit();

        protected abstract void ResetEditingCell();

        protected abstract void CopyToClipboardCore();

        protected abstract void ZoomToActiveCore();

        /// <summary>
        /// Handles clicks from both legacy MenuItem and ToolStripMenuItem; any other sender leaves
        /// tag null, and because the three tags are never null no action runs.
        /// </summary>
        private void OnMenuItemClicked(object sender, EventArgs e)
        {
            object tag = null;
            if (sender is MenuItem) tag = (sender as MenuItem).Tag;
            else if (sender is ToolStripMenuItem) tag = (sender as ToolStripMenuItem).Tag;
            if (tag == _MiCopy)
            {
                CopyToClipboard();
            }
            else if (tag == _MiPaste)
            {
                PasteFromClipboard();
            }
            else if (tag == _MiZoom)
            {
                ZoomToActive();
            }
        }

        /// <summary>
        /// Once the menu has collapsed or closed, its items are removed, so they show again only if
        /// ProcessContextMenu is called again.
        /// </summary>
        private void ContextMenu_Collapse(object sender, EventArgs e)
        {
            UnhookContextMenu(sender as ContextMenu);
        }

        private void ContextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            UnhookContextMenu(sender as ContextMenuStrip);
        }

        /// <summary>
        /// Menu types other than ContextMenu and ContextMenuStrip are ignored and get no item.
        /// </summary>
        private void AddMenuItem(Component menu, String text, Object tag)
        {
            if (menu is ContextMenu)
            {
                MenuItem mi = new MenuItem(text);
                mi.Click += new EventHandler(OnMenuItemClicked);
                mi.Tag = tag;
                (menu as ContextMenu).MenuItems.Add(mi);
            }
            else if (menu is ContextMenuStrip)
            {
                ToolStripMenuItem mi = new ToolStripMenuItem(text);
                mi.Click += new EventHandler(OnMenuItemClicked);
                mi.Tag = tag;
                (menu as ContextMenuStrip).Items.Add(mi);
            }
        }

        /// <summary>
        /// Searches from the end and removes only the first match, so one call removes at most one
        /// item with this tag.
        /// </summary>
        private void RemoveMenuItem(Component menu, Object tag)
        {
            if (menu is ContextMenu)
            {
                Menu.MenuItemCollection mic = (menu as ContextMenu).MenuItems;
                for (int i = mic.Count - 1; i >= 0; i--)
                {
                    if (mic[i].Tag == tag)
                    {
                        mic.RemoveAt(i);
                        break;
                    }
                }
            }
            else if (menu is ContextMenuStrip)
            {
                ToolStripItemCollection tic = (menu as ContextMenuStrip).Items;
                for (int i = tic.Count - 1; i >= 0; i--)
                {
                    if (tic[i].Tag == tag)
                    {
                        tic.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds items in the order Copy, Paste, Zoom, each only if its flag is set, then subscribes
        /// so that UnhookContextMenu runs when the menu collapses or closes.
        /// </summary>
        private void HookContextMenu(Component menu)
        {
            if (_AllowCopy) AddMenuItem(menu, "Copy", _MiCopy);
            if (_AllowPaste) AddMenuItem(menu, "Paste", _MiPaste);
            if (_AllowZoom) AddMenuItem(menu, "Zoom to active", _MiZoom);

            ContextMenu cm = menu as ContextMenu;
            if (cm != null)
            {
                cm.Collapse += new EventHandler(ContextMenu_Collapse);
                return;
            }

            ContextMenuStrip cms = menu as ContextMenuStrip;
            if (cms != null)
            {
                cms.Closed += new ToolStripDropDownClosedEventHandler(ContextMenuStrip_Closed);
            }
        }

        /// <summary>
        /// Unsubscribing with a newly created delegate works because delegates with the same target
        /// and method compare equal.
        /// </summary>
        private void UnhookContextMenu(Component menu)
        {
            RemoveMenuItem(menu, _MiZoom);
            RemoveMenuItem(menu, _MiPaste);
            RemoveMenuItem(menu, _MiCopy);

            ContextMenu cm = menu as ContextMenu;
            if (cm != null)
            {
                cm.Collapse -= new EventHandler(ContextMenu_Collapse);
                return;
            }

            ContextMenuStrip cms = menu as ContextMenuStrip;
            if (cms != null)
            {
                cms.Closed -= new ToolStripDropDownClosedEventHandler(ContextMenuStrip_Closed);
            }
        }

        /// <summary>
        /// Gets or sets the value indicating whether copying to clipboard is allowed.
        /// </summary>
        internal bool AllowCopy
        {
            get { return _AllowCopy; }
            set { _AllowCopy = value; }
        }

        /// <summary>
        /// Gets or sets the value indicating whether pasting from clipboard is allowed.
        /// </summary>
        internal bool AllowPaste
        {
            get { return _AllowPaste; }
            set { _AllowPaste = value; }
        }

        /// <summary>
        /// Gets or sets the value indicating whether pasting from clipboard is allowed to add new row.
        /// </summary>
        internal bool AllowPasteAddRow
        {
            get { return _AllowPasteAddRow; }
            set { _AllowPasteAddRow = value; }
        }

        /// <summary>
        /// Gets or sets the value indicating whether zooming to acitve object is allowed.
        /// </summary>
        internal bool AllowZoom
        {
            get { return _AllowZoom; }
            set { _AllowZoom = value; }
        }

        /// <summary>
        /// Processes context menu.
        /// </summary>
        internal void ProcessContextMenu(Control control)
        {
            // A legacy ContextMenu takes precedence over a ContextMenuStrip; if the control has
            // neither, a new strip is assigned to it, so later calls hook that strip.
            if (control.ContextMenu != null)
            {
                HookContextMenu(control.ContextMenu);
            }
            else if (control.ContextMenuStrip != null)
            {
                HookContextMenu(control.ContextMenuStrip);
            }
            else
            {
                control.ContextMenuStrip = new ContextMenuStrip();
                HookContextMenu(control.ContextMenuStrip);
            }
        }

        /// <summary>
        /// Processes Ctrl+C and Ctrl+V.
        /// </summary>
        internal bool ProcessKeys(KeyEventArgs keys)
        {
            // Only the Control modifier is checked, so Ctrl+Shift+C also copies; SuppressKeyPress
            // keeps the key's character from reaching the grid.
            if (keys.Control && keys.KeyCode == Keys.C)
            {
                CopyToClipboard();
                keys.Handled = true;
                keys.SuppressKeyPress = true;
            }
            else if (keys.Control && keys.KeyCode == Keys.V)
            {
                PasteFromClipboard();
                keys.Handled = true;
                keys.SuppressKeyPress = true;
            }
            // Returns Handled, which can also be true when the key was neither C nor V if
            // something set it earlier.
            return keys.Handled;
        }

        /// <summary>
        /// Copies data from current cell to right bottom as the text format.
        /// </summary>
        internal void CopyToClipboard()
        {
            // The editing check comes before AllowCopy, so the error box appears even when copying
            // is not allowed.
            if (IsInEdit())
            {
                MessageBox.Show("Datagrid is in editing.", "Copy error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if(AllowCopy) CopyToClipboardCore();
        }

        /// <summary>
        /// Pastes text data into datagrid from the current cell and right in columns and down in rows.
        /// </summary>
        internal void PasteFromClipboard()
        {
            // Any exception from these steps, from subclasses or from event handlers is shown in a
            // message box and then CancelPaste runs; this includes failures before BeginPaste, so
            // PasteCancel can arrive without PasteBegin. The early returns raise no events, and
            // finally restores the cursor in every case.
            try
            {
                if (IsInEdit())
                    throw new InvalidOperationException("Datagrid is in editing.");
                if (!AllowPaste)
                    throw new InvalidOperationException("Paste is not allowed.");
                Cursor.Current = Cursors.WaitCursor;
                int startRow, startColumn;
                GetStartRow(out startRow, out startColumn);
                // A value of -1 from GetStartRow means there is no start cell to paste into.
                if (startRow == -1 || startColumn == -1) return;
                List<RowPasteInfo> pasteInfo = GetClipboardData();
                if (pasteInfo.Count == 0) return;
                // Only the first row is checked; GetClipboardData has already made every row the
                // same width.
                CheckColumnRange(startColumn, pasteInfo[0]);
                BeginPaste();
                // rowInfo is shared by both loops. For example, with 5 clipboard rows, start row 8
                // and a last grid row of 10, rows 8, 9 and 10 are mapped and rowInfo becomes 3;
                // two rows are then added, or the paste fails if adding rows is not allowed.
                int rowInfo = 0;
                for (int i = startRow; i != -1 && (rowInfo < pasteInfo.Count); i = GetNextRow(i), rowInfo++)
                {
                    // Rows are stored as data-source indexes and turned back into grid rows with
                    // GetRowIndex when parsing and writing, which happens after any rows are
                    // added.
                    pasteInfo[rowInfo].DataSourceIndex = GetDataSourceIndex(i);
                }
                for (; rowInfo < pasteInfo.Count && AllowPasteAddRow; rowInfo++)
                {
                    int i = AddPasteRow();
                    if (i == -1) throw new Exception("Failed to add new row to grid view.");
                    pasteInfo[rowInfo].DataSourceIndex = GetDataSourceIndex(i);
                }
                if(rowInfo < pasteInfo.Count)
                    throw new Exception("Pasting data has more rows than the grid view.");
                // All cells are parsed before any value is written, so a parse failure aborts the
                // paste with no cell changed.
                ParsePasteInfo(startColumn, pasteInfo);
                for (int i = 0; i < pasteInfo.Count; i++)
                {
                    RowPasteInfo rpi = pasteInfo[i];
                    int rowIndex = GetRowIndex(rpi.DataSourceIndex);
                    bool isPasted = false;
                    for (int j = 0; j < rpi.Cells.Count; j++)
                    {
                        CellPasteInfo cpi = rpi.Cells[j];
                        // Ignored cells and DBNull values are skipped; a row in which every cell
                        // was skipped raises no PasteEndRow.
                        if (cpi.Ignore || cpi.Value is DBNull) continue;
                        PasteCellValue(rowIndex, cpi);
                        isPasted = true;
                    }
                    if (isPasted && PasteEndRow != null)
                        PasteEndRow(GetGridView(), new PasteRowEventArgs(rowIndex));
                }
                EndPaste();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Paste error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                CancelPaste();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Zooms datagrid to the active object.
        /// </summary>
        internal void ZoomToActive()
        {
            if (IsInEdit())
            {
                MessageBox.Show("Datagrid is in editing.", "Zoom error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if(AllowZoom) ZoomToActiveCore();
        }

        /// <summary>
        /// Lines split on CRLF or LF with empty lines dropped, and each line is split on tabs.
        /// Lines whose cells are all blank are skipped, and every kept line must have as many cells
        /// as the first. For example, "1\t2\r\n\t \r\n3\t4" yields two rows of two cells, while
        /// "1\t2\n3" throws.
        /// </summary>
        List<RowPasteInfo> GetClipboardData()
        {
            List<RowPasteInfo> pasteInfo = new List<RowPasteInfo>();
            String text = Clipboard.GetText();
            if (String.IsNullOrEmpty(text)) return pasteInfo;
            String[] lines = text.Split(new String[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (String line in lines)
            {
                String[] cells = line.Split('\t');
                int emptyCount = 0;
                foreach (String cell in cells)
                {
                    if (String.IsNullOrWhiteSpace(cell)) emptyCount++;
                }
                if (emptyCount == cells.Length) continue;
                if (pasteInfo.Count > 0 && cells.Length != pasteInfo[0].Cells.Count)
                    throw new Exception("Pasting text has inconsistent column count.");
                RowPasteInfo rpi = new RowPasteInfo();
                foreach (String cell in cells)
                {
                    rpi.Cells.Add(new CellPasteInfo(cell));
                }
                pasteInfo.Add(rpi);
            }
            return pasteInfo;
        }

        protected void BeginPaste()
        {
            if (PasteBegin != null)
                PasteBegin(GetGridView(), new EventArgs());
        }

        protected void EndPaste()
        {
            if (PasteEnd != null)
                PasteEnd(GetGridView(), new EventArgs());
        }

        /// <summary>
        /// Resets the editing cell if the grid is left in edit mode by the failed paste.
        /// </summary>
        protected void CancelPaste()
        {
            if (PasteCancel != null)
                PasteCancel(GetGridView(), new EventArgs());
            if (IsInEdit())
                ResetEditingCell();
        }

        /// <summary>
        /// The indexes are declared outside the try so the wrapped message can name the failing
        /// clipboard position and grid cell; any index not reached yet stays -1.
        /// </summary>
        protected void ParsePasteInfo(int startColumn, List<RowPasteInfo> pasteInfo)
        {
            int rpiIndex = -1, cpiIndex = -1, rowIndex = -1, columnIndex = -1;
            try
            {
                for (rpiIndex = 0; rpiIndex < pasteInfo.Count; rpiIndex++)
                {
                    RowPasteInfo rpi = pasteInfo[rpiIndex];
                    rowIndex = GetRowIndex(rpi.DataSourceIndex);
                    for (cpiIndex = 0; cpiIndex < rpi.Cells.Count; cpiIndex++)
                    {
                        CellPasteInfo cpi = rpi.Cells[cpiIndex];
                        // Maps the cell's offset from the start column to a grid column; -1 means
                        // there is no matching column.
                        columnIndex = GetColumnIndex(startColumn, cpiIndex);
                        if (columnIndex == -1) throw new Exception("Failed to match pasting column with grid column.");
                        cpi.ColumnIndex = columnIndex;
                        if (PasteParsing != null)
                        {
                            PasteParsingEventArgs e = new PasteParsingEventArgs(cpi.Text, rowIndex, cpi.ColumnIndex);
                            PasteParsing(GetGridView(), e);
                            // A handler that sets Handled supplies Ignore and Value itself; if it
                            // neither ignores the cell nor gives a non-null value, ParseCellInfo
                            // still runs, with setIgnore false instead of true.
                            if (e.Handled)
                            {
                                cpi.Ignore = e.Ignore;
                                cpi.Value = e.Value;
                                if (cpi.Ignore || cpi.Value != null) continue;
                                ParseCellInfo(rowIndex, cpi, false);
                                continue;
                            }
                        }
                        ParseCellInfo(rowIndex, cpi, true);
                    }
                }
            }
            catch (Exception ex)
            {
                // For example, a failure on the second clipboard row's third cell is reported as
                // (1,2); the original exception is kept as inner exception, and
                // PasteFromClipboard's catch shows the message.
                throw new Exception(
                    String.Format("Failed to parse pasting data({0},{1}) => grid cell({2},{3}):\r\n  {4}", rpiIndex, cpiIndex, rowIndex,
                        columnIndex, ex.Message), ex);
            }
        }

        protected abstract void GetStartRow(out int rowIndex, out int columnIndex);

        protected abstract int GetNextRow(int rowIndex);

        protected abstract int GetDataSourceIndex(int rowIndex);

        protected abstract int GetRowIndex(int dataSourceIndex);

        protected abstract void CheckColumnRange(int columnIndex, RowPasteInfo rowInfo);

        protected abstract int GetColumnIndex(int startColumn, int index);

        protected abstract void ParseCellInfo(int rowIndex, CellPasteInfo cellInfo, Boolean setIgnore);

        /// <summary>
        /// A PasteAddRow handler may add the row and report its index; if no handler is attached or
        /// it leaves RowIndex at -1, AddPasteRowCore adds the row.
        /// </summary>
        protected int AddPasteRow()
        {
            int index = -1;
            if (PasteAddRow != null)
            {
                PasteAddRowEventArgs e = new PasteAddRowEventArgs();
                PasteAddRow(GetGridView(), e);
                index = e.RowIndex;
            }
            return index == -1 ? AddPasteRowCore() : index;
        }

        protected abstract int AddPasteRowCore();

        /// <summary>
        /// Returns the new item's index and the item through obj, or -1 and null when no supported
        /// list allows adding. A BindingSource is first resolved through its DataMember chain to
        /// the underlying list. If that list is an ILannolorSeList, its CreateItem and Add are
        /// used; if not, the BindingSource's AddNew is used when AllowNew is set.
        /// </summary>
        protected int AddListItem(Object dataSource, out object obj)
        {
            ILannolorSeList list = null;
            if (dataSource is BindingSource)
            {
                BindingSource bs = dataSource as BindingSource;
                String dataMember = bs.DataMember;
                Object ds = bs.DataSource;
                // Each step asks ListBindingHelper for the member's list; the loop continues only
                // while the result is another BindingSource with a non-empty DataMember.
                while (!String.IsNullOrEmpty(dataMember))
                {
                    ds = ListBindingHelper.GetList(ds, dataMember);
                    if (!(ds is BindingSource)) dataMember = String.Empty;
                    else dataMember = (ds as BindingSource).DataMember;
                }
                list = ds as ILannolorSeList;
                if (list == null)
                {
                    if (bs.AllowNew)
                    {
                        obj = bs.AddNew();
                        return bs.IndexOf(obj);
                    }
                }
            }
            else
            {
                list = dataSource as ILannolorSeList;
            }

            if (list != null)
            {
                obj = list.CreateItem();
                if (obj == null) throw new Exception("Failed to create list item.");
                int index = list.Add(obj);
                (obj as LannolorSePfsBase).EnableUndo(true);
                return index;
            }

            // A BindingSource that reached here has AllowNew false, so it also falls through to -1
            // at this check.
            IBindingList bl = dataSource as IBindingList;
            if (bl != null && bl.AllowNew)
            {
                obj = bl.AddNew();
                return bl.IndexOf(obj);
            }

            obj = null;
            return -1;
        }

        protected abstract void PasteCellValue(int rowIndex, CellPasteInfo cellInfo);

        /// <summary>
        /// For DFS selection types the text is opened as a DFS file path: the path becomes Value
        /// and the file's item numbers become Tag, and empty text gives an empty string and an
        /// empty array. Other types use the type's TypeConverter, whose failure on unconvertible
        /// text aborts the paste through ParsePasteInfo.
        /// </summary>
        protected void DefParseCellInfo(Type dataType, CellPasteInfo cellInfo)
        {
            if (IsDfsType(dataType))
            {
                if (String.IsNullOrEmpty(cellInfo.Text))
                {
                    cellInfo.Value = String.Empty;
                    cellInfo.Tag = new Int32[0];
                    return;
                }
                IDfsFile file = DfsFileFactory.DfsGenericOpen(cellInfo.Text);
                try
                {
                    Int32[] items = new Int32[file.ItemInfo.Count];
                    for (int j = 0; j < file.ItemInfo.Count; j++)
                    {
                        // Every item is cast to IDfsSimpleItemInfo, so an item of another kind
                        // throws InvalidCastException.
                        items[j] = ((IDfsSimpleItemInfo)file.ItemInfo[j]).ItemNumber;
                    }
                    cellInfo.Value = cellInfo.Text;
                    cellInfo.Tag = items;
                }
                finally
                {
                    // Closing in finally releases the file even when reading its items throws.
                    file.Close();
                }
            }
            else
            {
                TC tc = TypeDescriptor.GetConverter(dataType);
                cellInfo.Value = tc.ConvertFromString(cellInfo.Text);
            }
        }

        protected bool IsDfsType(Type t)
        {
            Type tDfs = typeof(LannolorSeDfsSelection);
            // True for LannolorSeDfsSelection itself or any type derived from it.
            return t.Equals(tDfs) || t.IsSubclassOf(tDfs);
        }

        protected LannolorSeDfsSelection GetDfsCellValue(CellPasteInfo cellInfo, Type objType)
        {
            // Needs objType to have a constructor taking a string and an Int32 array, matching the
            // Value and Tag set by DefParseCellInfo; the result is null if the new object is not a
            // LannolorSeDfsSelection.
            return Activator.CreateInstance(objType, cellInfo.Value as String,
                cellInfo.Tag as Int32[]) as LannolorSeDfsSelection;
        }

        /// <summary>
        /// Raises Zoom with the grid as sender and obj as the active object; with no subscribers it
        /// does nothing.
        /// </summary>
        protected void OnZoomToActive(object obj)
        {
            if (Zoom != null)
                Zoom(GetGridView(), new ZoomToActiveEventArgs(obj));
        }

        /// <summary>
        /// Copies the flags and the EumInfo entries, sharing the same EumInfo objects. With
        /// copyEvents, the other helper's handlers are added to this helper's own handlers, so
        /// calling Assign twice subscribes them twice.
        /// </summary>
        internal virtual void Assign(GridViewHelper helper, bool copyEvents)
        {
            _AllowCopy = helper._AllowCopy;
            _AllowPaste = helper._AllowPaste;
            _AllowPasteAddRow = helper._AllowPasteAddRow;
            _AllowZoom = helper._AllowZoom;
            _Eums.Clear();
            Dictionary<int, EumInfo> eums = helper._Eums;
            foreach (int key in eums.Keys)
            {
                _Eums.Add(key, eums[key]);
            }
            if (copyEvents)
            {
                PasteBegin += helper.PasteBegin;
                PasteEnd += helper.PasteEnd;
                PasteCancel += helper.PasteCancel;
                PasteParsing += helper.PasteParsing;
                PasteAddRow += helper.PasteAddRow;
                PasteEndRow += helper.PasteEndRow;
                Zoom += helper.Zoom;
            }
        }

        /// <summary>
        /// Throws ArgumentException if the column already has an entry; call RemoveEumInfo first to
        /// replace one.
        /// </summary>
        internal void AddEumInfo(int colIndex, eumItem item)
        {
            _Eums.Add(colIndex, new EumInfo(item));
        }

        internal void AddEumInfo(int colIndex, EumInfoDelegate handler)
        {
            _Eums.Add(colIndex, new EumInfo(handler));
        }

        /// <summary>
        /// Does nothing when the column has no entry.
        /// </summary>
        internal void RemoveEumInfo(int colIndex)
        {
            _Eums.Remove(colIndex);
        }

        internal Boolean ContainsEumInfo(int colIndex)
        {
            return _Eums.ContainsKey(colIndex);
        }

        /// <summary>
        /// Throws KeyNotFoundException when the column has no entry, so check ContainsEumInfo
        /// first; the grid, row and column are passed to that column's EumInfo.
        /// </summary>
        internal double GetEumValue(int rowIndex, int colIndex, double baseValue)
        {
            return _Eums[colIndex].GetEumValue(GetGridView(), rowIndex, colIndex, baseValue);
        }

        internal double GetBaseValue(int rowIndex, int colIndex, double eumValue)
        {
            return _Eums[colIndex].GetBaseValue(GetGridView(), rowIndex, colIndex, eumValue);
        }

        internal String GetEumString(int rowIndex, int colIndex)
        {
            return _Eums[colIndex].GetEumString(GetGridView(), rowIndex, colIndex);
        }
    }
}
