// Stand-in for the DevExpress grid, written from this library's callers (src/).
// The grid view: columns over the rows of the data source, the auto-filter row (row handles
// count the rows it lets through), selected and focused cells, in-place editing, display
// text, cell looks, copy to the clipboard, and a plain fixed layout for hit tests and paint.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum GridMultiSelectMode { RowSelect, CellSelect }

    public class GridOptionsBehavior
    {
        public bool CopyToClipboardWithColumnHeaders { get; set; } = true;
    }

    public class GridOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public GridMultiSelectMode MultiSelectMode { get; set; }
    }

    public delegate void RowIndicatorCustomDrawEventHandler(object sender, RowIndicatorCustomDrawEventArgs e);

    /// <summary>The indicator cell left of a row (or of the header), whose text a handler may set.</summary>
    public class RowIndicatorCustomDrawEventArgs : EventArgs
    {
        internal RowIndicatorCustomDrawEventArgs(int rowHandle, IndicatorObjectInfoArgs info)
        {
            RowHandle = rowHandle;
            Info = info;
        }

        public int RowHandle { get; }
        public IndicatorObjectInfoArgs Info { get; }
    }

    public class GridView : BaseView
    {
        // Fixed layout: a header row, the auto-filter row, then one row per row handle from the top;
        // the indicator column (IndicatorWidth) left, then one column per visible column.
        private const int RowHeight = 20;
        private const int ColumnWidth = 75;

        private readonly List<int> _Rows = new List<int>(); // row handle -> data source index
        private bool _RowsValid;
        private bool _BuildingRows;
        private readonly HashSet<(int, GridColumn)> _Selected = new HashSet<(int, GridColumn)>();
        private int _FocusedRowHandle;
        private GridColumn _FocusedColumn;
        private BaseEdit _Editor;
        private bool _EditingValueModified;

        public GridView()
            : this(null)
        {
        }

        public GridView(GridControl ownerGrid)
            : base(ownerGrid)
        {
            Columns = new GridColumnCollection(this);
            DataController = new DataController(() => GridControl?.DataSource, OnDataChanged);
        }

        protected override string ViewName
        {
            get { return "GridView"; }
        }

        public GridColumnCollection Columns { get; }
        public DataController DataController { get; }
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public int IndicatorWidth { get; set; } = 20;

        public event RowIndicatorCustomDrawEventHandler CustomDrawRowIndicator;

        public override void Assign(BaseView v, bool copyEvents)
        {
            var gv = v as GridView;
            if (gv == null || gv == this) return;
            BeginUpdate();
            try
            {
                HideEditor();
                Columns.Clear();
                foreach (GridColumn c in gv.Columns) Columns.Add(c.Clone());
                OptionsBehavior.CopyToClipboardWithColumnHeaders = gv.OptionsBehavior.CopyToClipboardWithColumnHeaders;
                OptionsSelection.MultiSelect = gv.OptionsSelection.MultiSelect;
                OptionsSelection.MultiSelectMode = gv.OptionsSelection.MultiSelectMode;
                IndicatorWidth = gv.IndicatorWidth;
                if (copyEvents) CustomDrawRowIndicator += gv.CustomDrawRowIndicator;
            }
            finally
            {
                EndUpdate();
            }
        }

        #region Rows

        /// <summary>The number of rows the auto-filter row lets through.</summary>
        public int RowCount
        {
            get { EnsureRows(); return _Rows.Count; }
        }

        public int GetRowHandle(int dataSourceIndex)
        {
            EnsureRows();
            int handle = _Rows.BinarySearch(dataSourceIndex);
            return handle >= 0 ? handle : GridControl.InvalidRowHandle;
        }

        /// <summary>The data-source index of a row, or -1.</summary>
        public int GetDataSourceRowIndex(int rowHandle)
        {
            return IsDataRow(rowHandle) ? _Rows[rowHandle] : -1;
        }

        public object GetRow(int rowHandle)
        {
            return DataController.GetRow(GetDataSourceRowIndex(rowHandle));
        }

        /// <summary>Reads the data source anew and filters its rows again.</summary>
        public override void RefreshData()
        {
            object bind = DataController.DataSource; // binds a new data source (and makes its columns)
            _RowsValid = false;
            Invalidate();
        }

        private bool IsDataRow(int rowHandle)
        {
            EnsureRows();
            return rowHandle >= 0 && rowHandle < _Rows.Count;
        }

        private void EnsureRows()
        {
            if (_BuildingRows) return; // display texts read while filtering see the rows let through so far
            object bind = DataController.DataSource;
            if (_RowsValid) return;
            _BuildingRows = true;
            try
            {
                _Rows.Clear();
                List<GridColumn> filters = Columns.Where(c => c.FilterText.Length > 0).ToList();
                for (int i = 0, n = DataController.Count; i < n; i++)
                {
                    _Rows.Add(i);
                    int handle = _Rows.Count - 1;
                    if (!filters.All(c => GetRowCellDisplayText(handle, c).StartsWith(c.FilterText, StringComparison.CurrentCultureIgnoreCase)))
                        _Rows.RemoveAt(handle);
                }
                _RowsValid = true;
                _Selected.RemoveWhere(c => c.Item1 >= _Rows.Count);
            }
            finally
            {
                _BuildingRows = false;
            }
        }

        private void OnDataChanged(bool rowsChanged)
        {
            if (rowsChanged)
            {
                if (Columns.Count == 0)
                {
                    foreach (PropertyDescriptor pd in DataController.Properties)
                        if (pd.IsBrowsable) Columns.Add(new GridColumn { FieldName = pd.Name, Caption = pd.DisplayName });
                }
                _RowsValid = false;
            }
            Invalidate();
        }

        internal void OnColumnsChanged()
        {
            if (EditingCell != null && (EditingCell.Column.View != this || !EditingCell.Column.Visible)) HideEditor();
            _RowsValid = false;
            Invalidate();
        }

        internal Type GetColumnType(GridColumn column)
        {
            return DataController.FindProperty(column.FieldName)?.PropertyType;
        }

        #endregion

        #region Cell values and display text

        /// <summary>A cell's value; on the auto-filter row, the column's filter value.</summary>
        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            if (column == null) return null;
            if (rowHandle == GridControl.AutoFilterRowHandle) return column.FilterValue;
            return DataController.GetValue(GetDataSourceRowIndex(rowHandle), column.FieldName);
        }

        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            SetRowCellValueCore(rowHandle, column, value, false);
        }

        protected virtual void SetRowCellValueCore(int rowHandle, GridColumn column, object value, bool fromEditor)
        {
            if (column == null) return;
            if (rowHandle == GridControl.AutoFilterRowHandle)
                SetFilterRowValue(column, value);
            else if (IsDataRow(rowHandle))
                DataController.SetValue(_Rows[rowHandle], column.FieldName, value);
            if (fromEditor) _EditingValueModified = false;
            Invalidate();
        }

        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            if (column == null) return string.Empty;
            if (rowHandle == GridControl.AutoFilterRowHandle) return column.FilterText;
            int index = GetDataSourceRowIndex(rowHandle);
            if (index < 0) return string.Empty;
            object value = DataController.GetValue(index, column.FieldName);
            var e = new CustomColumnDisplayTextEventArgs(column, index, value, GetDisplayTextByColumnValue(column, value));
            RaiseCustomColumnDisplayText(e);
            return e.DisplayText ?? string.Empty;
        }

        public string GetDisplayTextByColumnValue(GridColumn column, object value)
        {
            return column.DisplayFormat.GetDisplayText(value);
        }

        /// <summary>Called for every cell text the view shows, copies or filters by.</summary>
        protected virtual void RaiseCustomColumnDisplayText(CustomColumnDisplayTextEventArgs e)
        {
        }

        /// <summary>Called for every cell look the view paints or is asked for.</summary>
        protected virtual AppearanceObject GetRowCellStyle(int rowHandle, GridColumn column, GridRowCellState state, AppearanceObject appearance)
        {
            return appearance;
        }

        #endregion

        #region Auto-filter row

        /// <summary>Called as the auto-filter row's editor value changes.</summary>
        protected virtual void OnFilterRowValueChanging(GridColumn column, object value)
        {
            if (column.OptionsFilter.ImmediateUpdateAutoFilter && IsAllowImmediateUpdateAutoFilter(column))
                SetFilterRowValue(column, value);
        }

        protected virtual bool IsAllowImmediateUpdateAutoFilter(GridColumn column)
        {
            return column.View == this && column.Visible;
        }

        protected void SetFilterRowValue(GridColumn column, object value)
        {
            column.FilterValue = value;
            RefreshData();
        }

        #endregion

        #region Focus and selection

        public int FocusedRowHandle
        {
            get { return _FocusedRowHandle; }
            set
            {
                if (value == _FocusedRowHandle) return;
                CloseEditor();
                if (_Editor != null) return;
                _FocusedRowHandle = value;
                Invalidate();
            }
        }

        /// <summary>The focused column; the first visible column unless one is set.</summary>
        public GridColumn FocusedColumn
        {
            get
            {
                if (_FocusedColumn != null && _FocusedColumn.View == this && _FocusedColumn.Visible) return _FocusedColumn;
                return Columns.FirstOrDefault(c => c.Visible);
            }
            set
            {
                if (value == FocusedColumn) return;
                CloseEditor();
                if (_Editor != null) return;
                _FocusedColumn = value;
                Invalidate();
            }
        }

        /// <summary>Selects a cell (its whole row in RowSelect mode); without MultiSelect, only it.</summary>
        public void SelectCell(int rowHandle, GridColumn column)
        {
            if (!IsDataRow(rowHandle) || column == null || column.View != this || !column.Visible) return;
            if (!OptionsSelection.MultiSelect) _Selected.Clear();
            if (OptionsSelection.MultiSelectMode == GridMultiSelectMode.RowSelect)
            {
                foreach (GridColumn c in VisibleColumns) _Selected.Add((rowHandle, c));
            }
            else
                _Selected.Add((rowHandle, column));
            Invalidate();
        }

        public void ClearSelection()
        {
            _Selected.Clear();
            Invalidate();
        }

        /// <summary>The selected cells, by row and then by column.</summary>
        public GridCell[] GetSelectedCells()
        {
            EnsureRows();
            return _Selected.Where(c => c.Item2.View == this && c.Item2.Visible)
                .OrderBy(c => c.Item1).ThenBy(c => c.Item2.AbsoluteIndex)
                .Select(c => new GridCell(c.Item1, c.Item2)).ToArray();
        }

        /// <summary>Puts the display texts of the selected cells on the clipboard: a line per row,
        /// tab between columns, empty where a cell in the selection's span is not selected.</summary>
        public void CopyToClipboard()
        {
            GridCell[] cells = GetSelectedCells();
            if (cells.Length == 0) return;
            List<int> rows = cells.Select(c => c.RowHandle).Distinct().ToList();
            List<GridColumn> columns = cells.Select(c => c.Column).Distinct().OrderBy(c => c.AbsoluteIndex).ToList();
            var lines = new List<string>();
            if (OptionsBehavior.CopyToClipboardWithColumnHeaders)
                lines.Add(string.Join("\t", columns.Select(c => c.ToString())));
            foreach (int row in rows)
                lines.Add(string.Join("\t", columns.Select(c => _Selected.Contains((row, c)) ? GetRowCellDisplayText(row, c) : string.Empty)));
            string text = string.Join("\r\n", lines);
            if (text.Length > 0) Clipboard.SetText(text);
        }

        #endregion

        #region In-place editing

        public BaseEdit ActiveEditor
        {
            get { return _Editor; }
        }

        /// <summary>The cell being edited, or null.</summary>
        protected GridCellInfo EditingCell { get; private set; }

        /// <summary>The editor's value: the cell value when shown, the typed text after typing.</summary>
        public object EditingValue
        {
            get { return _Editor?.EditValue; }
            set
            {
                if (_Editor == null) return;
                _Editor.EditValue = value;
                OnEditingValueChanged();
            }
        }

        public bool EditingValueModified
        {
            get { return _Editor != null && _EditingValueModified; }
        }

        /// <summary>Opens the editor on the focused cell (a data row or the auto-filter row).</summary>
        public void ShowEditor()
        {
            GridColumn column = FocusedColumn;
            int row = FocusedRowHandle;
            bool filterRow = row == GridControl.AutoFilterRowHandle;
            if (column == null || !(filterRow || IsDataRow(row))) return;
            if (_Editor != null)
            {
                if (EditingCell.RowHandle == row && EditingCell.Column == column) return;
                CloseEditor();
                if (_Editor != null) return;
            }
            if (!filterRow && !GetCanShowEditor(column)) return;
            var cell = new GridCellInfo(row, column, GetRowCellValue(row, column));
            cell.Editor = RequestCellEditor(cell);
            ActivateInplaceEditor(cell);
        }

        protected virtual bool GetCanShowEditor(GridColumn column)
        {
            return column.OptionsColumn.AllowEdit && !column.OptionsColumn.ReadOnly;
        }

        /// <summary>The repository item the cell is edited with: the column's, else a plain one.</summary>
        protected virtual RepositoryItem RequestCellEditor(GridCellInfo cell)
        {
            return cell.Column.ColumnEdit ?? new RepositoryItem();
        }

        /// <summary>Puts the editor over the cell with the cell's CellValue.</summary>
        protected virtual void ActivateInplaceEditor(GridCellInfo cell)
        {
            if (_Editor == null)
            {
                _Editor = new BaseEdit();
                _Editor.EditValueChanged += (s, e) => OnEditingValueChanged();
                _Editor.KeyDown += OnEditorKeyDown;
                GridControl?.Controls.Add(_Editor);
            }
            EditingCell = cell;
            _Editor.Properties = cell.Editor;
            _Editor.EditValue = cell.CellValue;
            if (_Editor.ErrorText.Length > 0) _Editor.ErrorText = string.Empty;
            _Editor.Bounds = GetCellBounds(cell.RowHandle, cell.Column);
            _EditingValueModified = false;
            if (_Editor.Parent != null) _Editor.Focus();
        }

        /// <summary>Gives the editor the cell's value again (updateEditorValue) and repaints.</summary>
        public void RefreshEditor(bool updateEditorValue)
        {
            if (_Editor != null && updateEditorValue)
            {
                var cell = new GridCellInfo(EditingCell.RowHandle, EditingCell.Column, GetRowCellValue(EditingCell.RowHandle, EditingCell.Column));
                cell.Editor = EditingCell.Editor;
                ActivateInplaceEditor(cell);
            }
            Invalidate();
        }

        /// <summary>Whether the editing value parses; a failure goes through RaiseInvalidValueException,
        /// which throws it (ThrowException) or shows it beside the editor (DisplayError).</summary>
        public bool ValidateEditor()
        {
            if (_Editor == null) return true;
            try
            {
                ExtractEditingValue(EditingCell.Column, EditingValue);
            }
            catch (Exception ex)
            {
                var e = new InvalidValueExceptionEventArgs(ex.Message, new EditorValueException(ex.Message, ex));
                RaiseInvalidValueException(e);
                if (e.ExceptionMode == ExceptionMode.ThrowException) throw e.Exception;
                _Editor.ErrorText = e.ErrorText;
                return false;
            }
            if (_Editor.ErrorText.Length > 0) _Editor.ErrorText = string.Empty;
            return true;
        }

        protected virtual void RaiseInvalidValueException(InvalidValueExceptionEventArgs e)
        {
        }

        /// <summary>The value an editing value stands for: a text parsed by the editor's repository item,
        /// else by the column type's converter (empty text is null).</summary>
        protected object ExtractEditingValue(GridColumn column, object editingValue)
        {
            string text = editingValue as string;
            Type type = column.ColumnType;
            if (text == null || type == typeof(string) || type == typeof(object)) return editingValue;
            RepositoryItem item = EditingCell != null && EditingCell.Column == column ? EditingCell.Editor : column.ColumnEdit;
            object value = item?.ParseText(text);
            if (value != null) return value;
            if (text.Length == 0) return null;
            return TypeDescriptor.GetConverter(Nullable.GetUnderlyingType(type) ?? type).ConvertFromString(text);
        }

        public bool PostEditor()
        {
            return PostEditor(true);
        }

        /// <summary>Writes a modified editing value to the cell; false when it may not be written.</summary>
        protected virtual bool PostEditor(bool causeValidation)
        {
            if (_Editor == null || !_EditingValueModified) return true;
            if (causeValidation && !ValidateEditor()) return false;
            SetRowCellValueCore(EditingCell.RowHandle, EditingCell.Column, ExtractEditingValue(EditingCell.Column, EditingValue), true);
            return true;
        }

        /// <summary>Posts and closes the editor; it stays open while it holds a value that was not posted.</summary>
        public void CloseEditor()
        {
            if (_Editor == null) return;
            if (PostEditor() || !EditingValueModified) HideEditor();
        }

        /// <summary>Closes the editor without posting.</summary>
        public void HideEditor()
        {
            if (_Editor == null) return;
            BaseEdit editor = _Editor;
            _Editor = null;
            EditingCell = null;
            _EditingValueModified = false;
            editor.Parent?.Controls.Remove(editor);
            editor.Dispose();
            Invalidate();
        }

        private void OnEditingValueChanged()
        {
            _EditingValueModified = true;
            if (EditingCell.RowHandle == GridControl.AutoFilterRowHandle)
                OnFilterRowValueChanging(EditingCell.Column, EditingValue);
        }

        private void OnEditorKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter) CloseEditor();
            else if (e.KeyCode == Keys.Escape) HideEditor();
            else return;
            e.Handled = e.SuppressKeyPress = true;
        }

        #endregion

        #region Layout, hit test, painting, mouse and keys

        private List<GridColumn> VisibleColumns
        {
            get { return Columns.Where(c => c.Visible).ToList(); }
        }

        private Rectangle GetCellBounds(int rowHandle, GridColumn column)
        {
            int line = rowHandle == GridControl.AutoFilterRowHandle ? 1 : rowHandle + 2;
            return new Rectangle(IndicatorWidth + VisibleColumns.IndexOf(column) * ColumnWidth, line * RowHeight, ColumnWidth, RowHeight);
        }

        /// <summary>The column and row under a point: the header row and the space below the rows
        /// have no row (InvalidRowHandle), the indicator column has no column.</summary>
        public GridHitInfo CalcHitInfo(Point p)
        {
            var info = new GridHitInfo();
            if (p.X < 0 || p.Y < 0) return info;
            List<GridColumn> columns = VisibleColumns;
            int k = (p.X - IndicatorWidth) / ColumnWidth;
            if (p.X >= IndicatorWidth && k < columns.Count) info.Column = columns[k];
            int line = p.Y / RowHeight;
            if (line == 1) info.RowHandle = GridControl.AutoFilterRowHandle;
            else if (line >= 2 && line - 2 < RowCount) info.RowHandle = line - 2;
            return info;
        }

        internal override void Paint(Graphics g, Size size)
        {
            List<GridColumn> columns = VisibleColumns;
            g.Clear(SystemColors.Window);
            PaintIndicator(g, GridControl.InvalidRowHandle, false, 0);
            for (int k = 0; k < columns.Count; k++)
                PaintCell(g, new Rectangle(IndicatorWidth + k * ColumnWidth, 0, ColumnWidth, RowHeight), columns[k].ToString(), SystemColors.Control);
            PaintIndicator(g, GridControl.AutoFilterRowHandle, true, RowHeight);
            for (int k = 0; k < columns.Count; k++)
                PaintCell(g, GetCellBounds(GridControl.AutoFilterRowHandle, columns[k]), columns[k].FilterText, SystemColors.Window);
            for (int row = 0; row < RowCount && (row + 2) * RowHeight < size.Height; row++)
            {
                PaintIndicator(g, row, true, (row + 2) * RowHeight);
                foreach (GridColumn c in columns)
                {
                    AppearanceObject a = GetRowCellStyle(row, c, GridRowCellState.Default, (AppearanceObject)c.AppearanceCell.Clone());
                    Color back = a.Options.UseBackColor ? a.BackColor : _Selected.Contains((row, c)) ? SystemColors.Highlight : SystemColors.Window;
                    PaintCell(g, GetCellBounds(row, c), GetRowCellDisplayText(row, c), back);
                }
            }
        }

        private void PaintIndicator(Graphics g, int rowHandle, bool isRowIndicator, int top)
        {
            var e = new RowIndicatorCustomDrawEventArgs(rowHandle, new IndicatorObjectInfoArgs(isRowIndicator));
            CustomDrawRowIndicator?.Invoke(this, e);
            PaintCell(g, new Rectangle(0, top, IndicatorWidth, RowHeight), e.Info.DisplayText, SystemColors.Control);
        }

        private static void PaintCell(Graphics g, Rectangle r, string text, Color back)
        {
            using (var brush = new SolidBrush(back)) g.FillRectangle(brush, r);
            g.DrawRectangle(SystemPens.ControlDark, r);
            TextRenderer.DrawText(g, text, Control.DefaultFont, r, SystemColors.ControlText,
                TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        /// <summary>A click focuses the cell; on a data row it also selects it (added to the selection with Ctrl),
        /// on the auto-filter row it opens the filter editor.</summary>
        internal override void MouseDown(Point p)
        {
            GridHitInfo hit = CalcHitInfo(p);
            bool filterRow = hit.RowHandle == GridControl.AutoFilterRowHandle;
            if (hit.Column == null || !(filterRow || IsDataRow(hit.RowHandle))) return;
            FocusedRowHandle = hit.RowHandle;
            FocusedColumn = hit.Column;
            if (_Editor != null) return;
            if (filterRow)
            {
                ShowEditor();
                return;
            }
            if ((Control.ModifierKeys & Keys.Control) == 0) _Selected.Clear();
            SelectCell(hit.RowHandle, hit.Column);
        }

        internal override void DoubleClick(Point p)
        {
            GridHitInfo hit = CalcHitInfo(p);
            if (hit.Column != null && hit.RowHandle == FocusedRowHandle && hit.Column == FocusedColumn) ShowEditor();
        }

        internal override void ProcessKey(KeyEventArgs e)
        {
            if (e.KeyCode != Keys.F2) return;
            ShowEditor();
            e.Handled = true;
        }

        internal override void Detach()
        {
            HideEditor();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) HideEditor();
            base.Dispose(disposing);
        }

        #endregion
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridColumnInfoArgs
    {
        internal GridColumnInfoArgs(GridColumn column)
        {
            Column = column;
        }

        public GridColumn Column { get; }
    }

    /// <summary>A cell being edited: its row, column and the value the editor starts with.</summary>
    public class GridCellInfo
    {
        internal GridCellInfo(int rowHandle, GridColumn column, object cellValue)
        {
            RowHandle = rowHandle;
            ColumnInfo = new GridColumnInfoArgs(column);
            CellValue = cellValue;
        }

        public int RowHandle { get; }
        public GridColumnInfoArgs ColumnInfo { get; }
        public GridColumn Column
        {
            get { return ColumnInfo.Column; }
        }

        public object CellValue { get; set; }

        internal RepositoryItem Editor { get; set; }
    }

    public class GridHitInfo
    {
        internal GridHitInfo()
        {
            RowHandle = GridControl.InvalidRowHandle;
        }

        public GridColumn Column { get; internal set; }
        public int RowHandle { get; internal set; }
    }

    public class IndicatorObjectInfoArgs
    {
        internal IndicatorObjectInfoArgs(bool isRowIndicator)
        {
            IsRowIndicator = isRowIndicator;
        }

        public bool IsRowIndicator { get; }
        public string DisplayText { get; set; } = string.Empty;
    }
}
