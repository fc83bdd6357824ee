/*
 * Connects a DevExpress GridView to the shared grid helper logic for cell editing, clipboard
 * paste, unit conversion and per-cell state colouring. The view must also implement IDXGridView,
 * which supplies the low-level cell reads and writes. Edits flow through PostEditor, which
 * converts unit-bearing values back to base units, raises CellValueValidating and then
 * CellValueEditing (either can cancel), writes the cell and raises CellValueEdited. Paste
 * overrides find the top-left selected cell, map pasted text to visible columns and parse each
 * cell in a fixed order of fallbacks. A re-entrancy counter and a posting flag are shared between
 * editor posting, filter-row updates and invalid-value handling.
 */
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using LANNOLOR.Generic.MikeZero;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// Implements grid view helper for DevExpress.
    /// </summary>
    internal sealed class DXGridViewHelper : GridViewHelper
    {
        #region Members

        /// <summary>
        /// Always non-null after construction; the constructor rejects null views and views that do
        /// not implement IDXGridView.
        /// </summary>
        private GridView _View;
        /// <summary>
        /// Nesting counter, not a flag: while it is above zero, PostEditor returns true at once
        /// without writing. Both writers increment it in try and decrement it in finally, so it
        /// returns to its prior value even when an exception escapes.
        /// </summary>
        private int _PostingEditorValue;
        /// <summary>
        /// True only while PostEditor is writing a value; RaiseInvalidValueException reads it to
        /// decide whether editor errors are thrown.
        /// </summary>
        private bool _PostingEditor;
        /// <summary>
        /// Maps a column's absolute index to the callback that decides that column's cell state per
        /// row; at most one callback per column.
        /// </summary>
        private Dictionary<int, DXGridViewCellStateInfoDelegate> _States;

        #endregion

        #region Constructor & events

        /// <summary>
        /// Occurs when a cell's value is committed.
        /// </summary>
        internal event DXGridViewCellValidatingEventHandler CellValueValidating;

        /// <summary>
        /// Occurs when a cell's value is entered into the active editor.
        /// </summary>
        internal event DXGridViewCellEditingEventHandler CellValueEditing;

        /// <summary>
        /// Occurs after a cell's value has been changed.
        /// </summary>
        internal event DXGridViewCellEventHandler CellValueEdited;

        /// <summary>
        /// Creates a DXGridViewHelper object from a Grid view. 
        /// This requires that the grid view implement IDXGridView interface.
        /// </summary>
        /// <param name="gridView">The specified grid view.</param>
        internal DXGridViewHelper(GridView gridView)
        {
            this._View = gridView;
            // Both the null case and the wrong-interface case throw ArgumentNullException.
            if (this._View == null || !(this._View is IDXGridView))
                throw new ArgumentNullException();

            this._PostingEditorValue = 0;
            this._PostingEditor = false;
            this._States = new Dictionary<int, DXGridViewCellStateInfoDelegate>();
            // Selection is set to multi-cell mode because GetStartRow and the paste logic work
            // from a set of selected cells, not whole rows.
            this._View.OptionsBehavior.CopyToClipboardWithColumnHeaders = false;
            this._View.OptionsSelection.MultiSelect = true;
            this._View.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CellSelect;
            // 45 pixels of indicator width leave room for the 1-based row numbers drawn by
            // OnCustomDrawRowIndicator.
            this._View.IndicatorWidth = 45;
            this._View.CustomDrawRowIndicator += OnCustomDrawRowIndicator;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Pushes a filter-row value into the view immediately, but only when the column and the
        /// view both allow immediate auto-filter updates; otherwise nothing happens.
        /// </summary>
        internal void OnFilterRowValueChanging(GridColumn column, object _value)
        {
            if (column == null || !column.OptionsFilter.ImmediateUpdateAutoFilter ||
                !_IView.GV_IsAllowImmediateUpdateAutoFilter(column))
                return;

            try
            {
                // Raising the counter makes any PostEditor call triggered while the filter value
                // is set return true without posting.
                _PostingEditorValue++;
                _IView.GV_SetFilterRowValue(column, _value);
            }
            finally
            {
                _PostingEditorValue--;
            }
        }

        /// <summary>
        /// Commits the active editor's value to the cell and returns true when it was written or
        /// nothing needed posting, false when it was cancelled, rejected or failed. Returns true
        /// straight away when re-entered, when no editor is open, when the editor value is
        /// unmodified, or when the view reports no editing cell. On any false result the editor is
        /// refreshed, which discards the typed value.
        /// </summary>
        internal bool PostEditor(bool causeValidation)
        {
            if (_PostingEditorValue != 0)
                return true;
            if (_View.ActiveEditor == null || !_View.EditingValueModified ||
                _IView.GV_EditingCell == null)
                return true;

            bool posted = false;
            try
            {
                _PostingEditorValue++;
                _PostingEditor = true;
                // With causeValidation false the view's own editor validation is skipped and only
                // the events below can reject the value.
                if (!causeValidation || _View.ValidateEditor())
                {
                    GridColumn col = _IView.GV_EditingCell.ColumnInfo.Column;
                    int rowHandle = _IView.GV_EditingCell.RowHandle;
                    bool cancel = false;
                    if (this.CellValueValidating != null)
                    {
                        // Validating handlers receive the raw editor value, before any unit
                        // conversion.
                        var d = new DXGridViewCellEditingEventArgs(col, rowHandle, _View.EditingValue);
                        this.CellValueValidating(_IView, d);
                        cancel = d.Cancel;
                    }

                    object editingValue = null;
                    if (!cancel)
                    {
                        // For unit-bearing columns the typed number is converted from display
                        // units back to base units before comparing or storing.
                        editingValue = this.ExtractEditingValue(rowHandle, col, _View.EditingValue);
                        object curValue = _View.GetRowCellValue(rowHandle, col);
                        // A DBNull value, or null over null, is never written. Null over a
                        // non-null value, or a value over null, is not cancelled here and goes on
                        // to be written.
                        if (editingValue is DBNull || (editingValue == null && curValue == null))
                            cancel = true;
                        else if (editingValue != null && curValue != null)
                        {
                            // Both values are converted to the column type before comparing, so
                            // equal values of differing types count as unchanged. Example: editor
                            // holds 5.0 (double), column type int, cell holds 5; both become 5, so
                            // no write happens and false is returned. A failed conversion throws
                            // and ends in the catch below.
                            var newValue = Convert.ChangeType(editingValue, col.ColumnType);
                            var oldValue = Convert.ChangeType(curValue, col.ColumnType);
                            if (object.Equals(newValue, oldValue))
                                cancel = true;
                        }
                    }

                    if (!cancel && this.CellValueEditing != null)
                    {
                        // Unlike CellValueValidating, editing handlers receive the converted value
                        // that will be stored.
                        var d = new DXGridViewCellEditingEventArgs(col, rowHandle, editingValue);
                        this.CellValueEditing(_IView, d);
                        cancel = d.Cancel;
                    }

                    if (!cancel)
                    {
                        // The value is written through the view's core setter; the later
                        // CellValueEdited event marks the change as made by editing.
                        _IView.GV_SetRowCellValueCore(rowHandle, col, editingValue, true);
                        this.OnCellValueEdited(rowHandle, col, true);
                        posted = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // EditorValueException supplies its own error text; any other exception shows its
                // Message. The error is reported here and not rethrown, so callers only see the
                // false result.
                string strMsg = (ex is EditorValueException) ? (ex as EditorValueException).ErrorText : ex.Message;
                MessageBox.Show(strMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                _PostingEditorValue--;
                _PostingEditor = false;
            }

            if (posted)
                return true;

            _View.RefreshEditor(true);
            return false;
        }

        /// <summary>
        /// Replaces a unit-bearing cell's base value with its value in display units before it is
        /// shown; other columns and DBNull values are left as they are.
        /// </summary>
        internal void UpdateEditorCellValue(GridCellInfo cell)
        {
            if (base.ContainsEumInfo(cell.Column.AbsoluteIndex) && !(cell.CellValue is DBNull))
            {
                double val = Convert.ToDouble(cell.CellValue);
                cell.CellValue = base.GetEumValue(cell.RowHandle, cell.Column.AbsoluteIndex, val);
            }
        }

        /// <summary>
        /// Switching to ThrowException only while posting lets an invalid editor value raise an
        /// exception that PostEditor catches and reports; at other times the mode set by the view
        /// is kept.
        /// </summary>
        internal void RaiseInvalidValueException(InvalidValueExceptionEventArgs e)
        {
            if (_PostingEditor)
                e.ExceptionMode = ExceptionMode.ThrowException;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Raised both after editor posts (byEditing true) and after pasted values (byEditing
        /// false).
        /// </summary>
        private void OnCellValueEdited(int rowHandle, GridColumn column, bool byEditing)
        {
            if (this.CellValueEdited != null)
            {
                var d = new DXGridViewCellEventArgs(column, rowHandle, byEditing);
                this.CellValueEdited(_IView, d);
            }
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// Copies posting state, the state-callback map and, when copyEvents is true, the event
        /// subscriptions from another helper. Only the base data is copied when the source is not a
        /// DXGridViewHelper. Copied handlers are added to any this helper already has, not swapped
        /// for them.
        /// </summary>
        internal override void Assign(GridViewHelper helper, bool copyEvents)
        {
            base.Assign(helper, copyEvents);

            var thelper = helper as DXGridViewHelper;
            if (thelper == null)
                return;

            _PostingEditorValue = thelper._PostingEditorValue;
            _PostingEditor = thelper._PostingEditor;
            // The map is cleared first so that only the source's callbacks remain; both helpers
            // then share the same callback instances.
            _States.Clear();
            foreach (int key in thelper._States.Keys)
            {
                _States.Add(key, thelper._States[key]);
            }

            if (copyEvents)
            {
                this.CellValueValidating += thelper.CellValueValidating;
                this.CellValueEditing += thelper.CellValueEditing;
                this.CellValueEdited += thelper.CellValueEdited;
            }
        }

        protected override System.ComponentModel.Component GetGridView()
        {
            return _View;
        }

        /// <summary>
        /// A cell counts as being edited when an editor is open, or when the view still reports an
        /// editing cell without one.
        /// </summary>
        protected override bool IsInEdit()
        {
            if (_View.ActiveEditor != null)
                return true;
            else
                return (_IView.GV_EditingCell != null);
        }

        protected override void ResetEditingCell()
        {
            _View.RefreshEditor(true);
        }

        protected override void CopyToClipboardCore()
        {
            _View.CopyToClipboard();
        }

        /// <summary>
        /// Finds the top-left cell of the selection: the smallest row handle, with ties broken by
        /// the smallest absolute column index. Example: cells (row 3, col 1), (row 2, col 4), (row
        /// 2, col 0) give row 2, column 0. Both outputs stay -1 when nothing is selected.
        /// </summary>
        protected override void GetStartRow(out int rowIndex, out int columnIndex)
        {
            rowIndex = columnIndex = -1;
            var cells = this._View.GetSelectedCells();
            if (cells.Length == 0)
                return;

            GridCell cell = cells[0];
            for (int i=1; i<cells.Length; i++)
            {
                if(cells[i].RowHandle < cell.RowHandle || (cells[i].RowHandle == cell.RowHandle && cells[i].Column.AbsoluteIndex < cell.Column.AbsoluteIndex))
                    cell = cells[i];
            }
            rowIndex = cell.RowHandle;
            columnIndex = cell.Column.AbsoluteIndex;
        }

        /// <summary>
        /// Returns -1 once the next index would reach RowCount, which signals the end of the
        /// visible rows.
        /// </summary>
        protected override int GetNextRow(int rowIndex)
        {
            if (rowIndex + 1 >= _View.RowCount)
                return -1;
            else
                return rowIndex + 1;
        }

        protected override int GetDataSourceIndex(int rowIndex)
        {
            return _View.GetDataSourceRowIndex(rowIndex);
        }

        protected override int GetRowIndex(int dataSourceIndex)
        {
            return _View.GetRowHandle(dataSourceIndex);
        }

        /// <summary>
        /// Throws when the pasted row has more cells than there are visible columns from
        /// columnIndex to the end, counted by position in the Columns collection. Example: five
        /// columns, start 2, with only columns 2 and 4 visible gives room for 2 cells, so a 3-cell
        /// row throws.
        /// </summary>
        protected override void CheckColumnRange(int columnIndex, RowPasteInfo rowInfo)
        {
            int end = 0;
            for (int i = columnIndex; i < _View.Columns.Count; i++)
            {
                if (_View.Columns[i].Visible)
                    end++;
            }
            if (end < rowInfo.Cells.Count)
                throw new Exception("Pasting column count exceeds the column count of grid view.");
        }

        /// <summary>
        /// Returns the Columns position of the index-th visible column at or after startColumn,
        /// counting from zero and skipping hidden columns. Example: start 1, columns 1 and 3
        /// visible and 2 hidden; index 1 returns 3. Returns -1 when there are too few visible
        /// columns.
        /// </summary>
        protected override int GetColumnIndex(int startColumn, int index)
        {
            for (int i = startColumn; i < _View.Columns.Count; i++)
            {
                if (_View.Columns[i].Visible)
                {
                    if (index == 0)
                        return i;
                    index--;
                }
            }
            return -1;
        }

        /// <summary>
        /// Turns a pasted text cell into a value, trying in order: the skip check, unit conversion,
        /// the column's repository editor, bool display text, combo box items, then the default
        /// parser. The first step that yields a value returns.
        /// </summary>
        protected override void ParseCellInfo(int rowIndex, CellPasteInfo cellInfo, bool setIgnore)
        {
            var col = _View.Columns[cellInfo.ColumnIndex];
            if (setIgnore)
            {
                AppearanceObject ao = _IView.GV_GetRowCellStyle(rowIndex, col);
                // Read-only or non-editable columns are always skipped. An editable cell is
                // skipped only when its style uses a LightGray back colour, the same colour
                // UpdateRowCellStyle gives to Disabled cells.
                cellInfo.Ignore = (!col.OptionsColumn.ReadOnly && col.OptionsColumn.AllowEdit) ? (ao.Options.UseBackColor ? ao.BackColor == Color.LightGray : false) : true;
                if (cellInfo.Ignore)
                    return;
            }

            double eumValue;
            // Numeric text in a unit-bearing column is read as a display-unit value and stored in
            // base units.
            if (base.ContainsEumInfo(col.AbsoluteIndex) && double.TryParse(cellInfo.Text, out eumValue))
            {
                cellInfo.Value = base.GetBaseValue(rowIndex, col.AbsoluteIndex, eumValue);
                return;
            }

            var reItem = col.ColumnEdit;
            if (reItem != null)
            {
                // The column editor is copied into a DXRepositoryItem so its parse routine can be
                // called on the text; a null or DBNull result falls through to the later steps.
                DXRepositoryItem item = new DXRepositoryItem();
                item.Assign(reItem);
                var value = item.CallParseEditValue(cellInfo.Text);
                if (value != null && !(value is DBNull))
                {
                    cellInfo.Value = value;
                    return;
                }
            }

            if (col.ColumnType.IsSubclassOf(typeof(ValueType)))
            {
                // Bool columns first match the column's display texts for true and false, ignoring
                // case. Other text goes to bool.Parse, which throws when the text is not a bool
                // literal. Value types other than bool fall through to DefParseCellInfo.
                if (col.ColumnType == typeof(bool))
                {
                    if (string.Compare(cellInfo.Text, _View.GetDisplayTextByColumnValue(col, true), true) == 0)
                        cellInfo.Value = true;
                    else if (string.Compare(cellInfo.Text, _View.GetDisplayTextByColumnValue(col, false), true) == 0)
                        cellInfo.Value = false;
                    else
                        cellInfo.Value = bool.Parse(cellInfo.Text);
                    return;
                }
            }
            else
            {
                // Reference types other than string and the Dfs types can be set only from combo
                // box items; with no match the value becomes null.
                if (typeof(string) != col.ColumnType && !IsDfsType(col.ColumnType))
                {
                    var cell = reItem as RepositoryItemComboBox;
                    if (cell != null && this.ParseComboBoxCell(cell, cellInfo))
                        return;
                    cellInfo.Value = null;
                    return;
                }
            }
            DefParseCellInfo(col.ColumnType, cellInfo);
        }

        /// <summary>
        /// Adds a new item to the data source and returns its row handle, or -1 when adding failed.
        /// The data is refreshed first so the new item already has a row handle.
        /// </summary>
        protected override int AddPasteRowCore()
        {
            object dataObj;
            int dataRow = AddListItem(_View.DataController.DataSource, out dataObj);
            _View.RefreshData();
            if (dataRow == -1)
                return dataRow;
            else
                return _View.GetRowHandle(dataRow);
        }

        protected override void PasteCellValue(int rowIndex, CellPasteInfo cellInfo)
        {
            var col = _View.Columns[cellInfo.ColumnIndex];
            // Dfs-typed columns need their value built by GetDfsCellValue; other columns take the
            // parsed value as it is.
            if (IsDfsType(col.ColumnType))
                _View.SetRowCellValue(rowIndex, col, GetDfsCellValue(cellInfo, col.ColumnType));
            else
                _View.SetRowCellValue(rowIndex, col, cellInfo.Value);
            // Pasted values raise CellValueEdited with byEditing false, so handlers can tell them
            // from editor posts.
            OnCellValueEdited(rowIndex, col, false);
        }

        /// <summary>
        /// Raises the zoom request with the focused row's data object, and only when such an object
        /// exists.
        /// </summary>
        protected override void ZoomToActiveCore()
        {
            var obj = _View.GetRow(_View.FocusedRowHandle);
            if (obj != null)
                OnZoomToActive(obj);
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Matches pasted text against the combo items' ToString results, ignoring case; the first
        /// match becomes the value. On no match the value is reset to null and false is returned.
        /// </summary>
        private bool ParseComboBoxCell(RepositoryItemComboBox cell, CellPasteInfo cellInfo)
        {
            foreach (var item in cell.Items)
            {
                string text = item.ToString();
                if (string.Compare(text, cellInfo.Text, true) == 0)
                {
                    cellInfo.Value = item;
                    return true;
                }
            }
            cellInfo.Value = null;
            return false;
        }

        private void OnCustomDrawRowIndicator(object sender, RowIndicatorCustomDrawEventArgs e)
        {
            // Only data rows (handle 0 or above) are numbered, and from 1: handle 0 shows "1".
            // Rows with negative handles keep their default indicator text.
            if (e.Info.IsRowIndicator)
            {
                if (e.RowHandle >= 0)
                    e.Info.DisplayText = string.Format("{0}", e.RowHandle + 1);
            }
        }

        /// <summary>
        /// Unit-bearing columns whose value reads as a number are converted from display to base
        /// units; every other value is extracted by the view.
        /// </summary>
        private object ExtractEditingValue(int rowHandle, GridColumn column, object editingValue)
        {
            double value;
            if (base.ContainsEumInfo(column.AbsoluteIndex) && double.TryParse(Convert.ToString(editingValue), out value))
                return base.GetBaseValue(rowHandle, column.AbsoluteIndex, value);
            else
                return _IView.GV_ExtractEditingValue(column, editingValue);
        }

        #endregion

        #region Eum

        /// <summary>
        /// Gives a tooltip only over unit-bearing columns, titled with the row handle and column
        /// and showing the unit description for that cell; returns null elsewhere, including over
        /// parts of the grid without a column.
        /// </summary>
        internal DevExpress.Utils.ToolTipControlInfo GetToolTipObjectInfo(DevExpress.Utils.Drawing.GraphicsCache cache, Point p)
        {
            GridHitInfo info = _View.CalcHitInfo(p);
            if (info.Column != null && base.ContainsEumInfo(info.Column.AbsoluteIndex))
            {
                string title = info.RowHandle.ToString() + " - " + info.Column.ToString();
                return new DevExpress.Utils.ToolTipControlInfo(title, base.GetEumString(info.RowHandle, info.Column.AbsoluteIndex));
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Dictionary.Add throws when the column already has a callback, so remove the old one
        /// before replacing it.
        /// </summary>
        internal void AddStateInfo(int colIndex, DXGridViewCellStateInfoDelegate handler)
        {
            _States.Add(colIndex, handler);
        }

        internal void RemoveStateInfo(int colIndex)
        {
            _States.Remove(colIndex);
        }

        internal bool ContainsStateInfo(int colIndex)
        {
            return _States.ContainsKey(colIndex);
        }

        /// <summary>
        /// Throws KeyNotFoundException for a column without a callback; check ContainsStateInfo
        /// first, as UpdateRowCellStyle does.
        /// </summary>
        internal DXGridViewCellState GetStateInfo(int rowIndex, int colIndex)
        {
            return _States[colIndex].Invoke(_IView, rowIndex, colIndex);
        }

        /// <summary>
        /// Colours a cell by its state: Disabled gets LightGray, which ParseCellInfo later reads to
        /// skip the cell when pasting. Enabled turns off the custom back colour and Highlighted
        /// gets cyan. Columns without a callback, and any other state, leave the appearance
        /// unchanged.
        /// </summary>
        internal void UpdateRowCellStyle(int rowHandle, GridColumn column, AppearanceObject ao)
        {
            if (ContainsStateInfo(column.AbsoluteIndex))
            {
                var state = GetStateInfo(rowHandle, column.AbsoluteIndex);
                switch (state)
                {
                    case DXGridViewCellState.Disabled:
                        {
                            ao.BackColor = Color.LightGray;
                            break;
                        }
                    case DXGridViewCellState.Enabled:
                        {
                            ao.Options.UseBackColor = false;
                            break;
                        }
                    case DXGridViewCellState.Highlighted:
                        {
                            ao.BackColor = Color.FromArgb(0, 255, 255); // cyan
                            break;
                        }
                }
            }
        }

        #region IDXGridView

        /// <summary>
        /// Casts on each access; never null because the constructor rejects views without the
        /// interface.
        /// </summary>
        private IDXGridView _IView
        {
            get { return this._View as IDXGridView; }
        }

        #endregion
    }

    /// <summary>Provides data for the CellValueValidating and CellValueEditing events.</summary>
    public partial class DXGridViewCellEditingEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>Gets the column specifying the edited cell.</summary>
        public GridColumn Column { get; private set; }

        /// <summary>Gets the handle to the row specifying the edited cell.</summary>
        public int RowHandle { get; private set; }

        /// <summary>
        /// Cancel starts false, so handlers must set it to stop the change; Value carries the raw
        /// editor value for validating and the converted value for editing.
        /// </summary>
        internal DXGridViewCellEditingEventArgs(GridColumn column, int rowHandle, object value)
            : base(false)
        {
            this.Column = column;
            this.RowHandle = rowHandle;
            this.Value = value;
        }
    }

    /// <summary>Provides data for the CellValueEdited events.</summary>
    public class DXGridViewCellEventArgs : EventArgs
    {
        /// <summary>Gets the column specifying the edited cell.</summary>
        public GridColumn Column { get; private set; }

        /// <summary>Gets the handle to the row specifying the edited cell.</summary>
        public int RowHandle { get; private set; }

        /// <summary>Gets whether or not the cell's value was changed through the editor.</summary>
        public bool ByEditing { get; private set; }

        /// <summary>
        /// ByEditing is true for editor posts and false for pasted values.
        /// </summary>
        internal DXGridViewCellEventArgs(GridColumn column, int rowHandle, bool byEditing)
        {
            this.Column = column;
            this.RowHandle = rowHandle;
            this.ByEditing = byEditing;
        }
    }

    #region Paste Info

    /// <summary>
    /// Cell paste information.
    /// </summary>
    internal class CellPasteInfo
    {
        /// <summary>
        /// ColumnIndex stays -1 until the paste logic assigns a column; Value stays null until a
        /// parse step sets it.
        /// </summary>
        internal CellPasteInfo(string text)
        {
            this.Text = text;
            this.ColumnIndex = -1;
            this.Ignore = false;
            this.Value = null;
            this.Tag = null;
        }

        /// <summary>
        /// Gets text string of the cell.
        /// </summary>
        internal string Text { get; private set; }

        /// <summary>
        /// Gets or sets the absolute column index of the cell.
        /// </summary>
        internal int ColumnIndex { get; set; }

        /// <summary>
        /// Gets or sets whether or not the value is to be skipped.
        /// </summary>
        internal bool Ignore { get; set; }

        /// <summary>
        /// Gets or sets the parsed value of the cell.
        /// </summary>
        internal object Value { get; set; }

        /// <summary>
        /// Gets or sets the tag info.
        /// </summary>
        internal object Tag { get; set; }
    }

    /// <summary>
    /// Row paste information.
    /// </summary>
    internal class RowPasteInfo
    {
        /// <summary>
        /// Creates a RowPasteInfo object.
        /// </summary>
        internal RowPasteInfo()
        {
            // -1 means the row is not yet linked to a data source item.
            this.DataSourceIndex = -1;
            this.Cells = new List<CellPasteInfo>();
        }

        internal int DataSourceIndex { get; set; }

        internal List<CellPasteInfo> Cells { get; private set; }
    }

    /// <summary>
    /// Provides data for PasteParsing event.
    /// </summary>
    public partial class PasteParsingEventArgs : EventArgs
    {
        /// <summary>
        /// Every pasted cell starts unhandled and not ignored, with no value, so the default
        /// parsing runs unless a handler changes them.
        /// </summary>
        internal PasteParsingEventArgs(string text, int rowIndex, int columnIndex)
        {
            Text = text;
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
            this.Ignore = false;
            this.Value = null;
            this.Tag = null;
            this.Handled = false;
        }

        /// <summary>
        /// Gets the text string to be parsed.
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Gets the current row index of the grid view.
        /// </summary>
        public int RowIndex { get; private set; }

        /// <summary>
        /// Gets the current column index of the grid view.
        /// </summary>
        public int ColumnIndex { get; private set; }

        /// <summary>
        /// Gets or sets whether or not the value is to be skipped.
        /// </summary>
        public bool Ignore { get; set; }

        /// <summary>
        /// Gets or sets the parsed value to be retrieved.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Gets or sets the tag info.
        /// </summary>
        public object Tag { get; set; }

        /// <summary>
        /// Wether all work has done during parsing.
        /// If true, all work will not be done during parsing default.
        /// </summary>
        public bool Handled { get; set; }
    }

    /// <summary>
    /// Provides data for the PasteAddRow event.
    /// </summary>
    public partial class PasteAddRowEventArgs : EventArgs
    {
        /// <summary>
        /// -1 means no row has been supplied for the paste.
        /// </summary>
        internal PasteAddRowEventArgs()
        {
            this.RowIndex = -1;
        }

        /// <summary>
        /// Gets or sets the row index that can be created copying.
        /// </summary>
        public int RowIndex { get; set; }
    }

    /// <summary>
    /// Provides data for the PasteRow event.
    /// </summary>
    public partial class PasteRowEventArgs : EventArgs
    {
        internal PasteRowEventArgs(int rowIndex)
        {
            this.RowIndex = rowIndex;
        }

        /// <summary>
        /// Gets the row index that can be pasted.
        /// </summary>
        public int RowIndex { get; private set; }
    }

    #endregion

    #region Zoom To Active Object

    /// <summary>
    /// Provides data for the ZoomToActive event.
    /// </summary>
    public partial class ZoomToActiveEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the data object of the focused row, as passed by ZoomToActiveCore.
        /// </summary>
        internal ZoomToActiveEventArgs(object obj)
        {
            this.Obj = obj;
        }

        public object Obj { get; private set; }
    }

    #endregion

    #region Eum

    /// <summary>
    /// Represents information of Eum.
    /// </summary>
    internal class EumInfo
    {
        /// <summary>
        /// Fixed mode: the item is known up front, and its unit is looked up once here and never
        /// changes.
        /// </summary>
        internal EumInfo(eumItem item)
        {
            _Handler = null;
            _Item = item;
            _Unit = this.GetItemUnit(_Item);
        }

        /// <summary>
        /// Per-cell mode: item and unit stay undefined until a call with a row index resolves them
        /// through the handler.
        /// </summary>
        internal EumInfo(EumInfoDelegate eumHandler)
        {
            _Handler = eumHandler;
            _Item = eumItem.eumIItemUndefined;
            _Unit = eumUnit.eumUUnitUndefined;
        }

        /// <summary>
        /// Asks EUMWrapper for the item's unit; the abbreviation it also returns is dropped.
        /// </summary>
        private eumUnit GetItemUnit(eumItem item)
        {
            int unit;
            string unitAbbrev;
            EUMWrapper.eumGetItemUnitSeq((int)item, 1, out unit, out unitAbbrev);
            return (eumUnit)unit;
        }

        /// <summary>
        /// In per-cell mode, recomputes item and unit for the cell about to be converted, so they
        /// always describe the most recent cell asked for. A negative row index, such as a filter
        /// or header row, resets both to undefined. Fixed-mode instances are never changed here.
        /// </summary>
        private void UpdateEumInfo(object sender, int rowIndex, int colIndex)
        {
            if (_Handler != null)
            {
                if (rowIndex >= 0)
                {
                    _Item = _Handler.Invoke(sender, rowIndex, colIndex);
                    _Unit = this.GetItemUnit(_Item);
                }
                else
                {
                    _Item = eumItem.eumIItemUndefined;
                    _Unit = eumUnit.eumUUnitUndefined;
                }
            }
        }

        /// <summary>
        /// Converts a base value to display units. With an undefined item the value comes back
        /// unchanged.
        /// </summary>
        internal double GetEumValue(object sender, int rowIndex, int colIndex, double baseValue)
        {
            UpdateEumInfo(sender, rowIndex, colIndex);
            double value = baseValue;
            if (_Item != eumItem.eumIItemUndefined)
                EUMWrapper.eumConvertToUserUnit((int)_Item, (int)_Unit, baseValue, out value);

            return value;
        }

        /// <summary>
        /// The reverse of GetEumValue: converts a display-unit value back to base units, passing it
        /// through unchanged when the item is undefined.
        /// </summary>
        internal double GetBaseValue(object sender, int rowIndex, int colIndex, double eumValue)
        {
            UpdateEumInfo(sender, rowIndex, colIndex);
            double value = eumValue;
            if (_Item != eumItem.eumIItemUndefined)
                EUMWrapper.eumConvertFromUserUnit((int)_Item, (int)_Unit, eumValue, ref value);

            return value;
        }

        /// <summary>
        /// Returns an empty string when the item is undefined, so tooltips for such cells have no
        /// unit text.
        /// </summary>
        internal string GetEumString(object sender, int rowIndex, int colIndex)
        {
            UpdateEumInfo(sender, rowIndex, colIndex);
            if (_Item != eumItem.eumIItemUndefined)
                return LannolorSeUtil.GetEumItemString(_Item);
            return string.Empty;
        }

        /// <summary>
        /// Rewritten by UpdateEumInfo on each conversion call in per-cell mode, so callers should
        /// not rely on it between calls.
        /// </summary>
        private eumItem _Item;
        private eumUnit _Unit;
        private EumInfoDelegate _Handler;
    }

    #endregion
}
