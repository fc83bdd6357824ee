using System;
using System.Data;
using System.Linq;
using System.Resources;
using LANNOLOR.Generic.MikeZero;
using System.Windows.Forms;
using System.ComponentModel;

namespace LANNOLOR.SetupEditorEx.Gui
{
    internal sealed class MSDataGridViewHelper : GridViewHelper
    {
        // Fields
        // ------
        private MSDataGridView _View;

        /// <summary>
        /// Constructor
        /// </summary>
        internal MSDataGridViewHelper(MSDataGridView gridView)
        {
            _View = gridView;
            _View.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            _View.SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;
            _View.MultiSelect = true;
        }

        /// <summary>
        /// Gets the grid view into Component.
        /// </summary>
        protected override Component GetGridView()
        {
            return _View;
        }

        /// <summary>
        /// Determines whether the grid view in edit state or not.
        /// </summary>
        /// <returns></returns>
        protected override Boolean IsInEdit()
        {
            if (_View.IsCurrentCellInEditMode && _View.CurrentCell is DataGridViewCheckBoxCell == false)
                return true;
            return false;
        }

        /// <summary>
        /// Resets the grid view's editing cell to change the edit state.
        /// </summary>
        protected override void ResetEditingCell()
        {
            _View.RefreshEdit();
        }

        /// <summary>
        /// Copies the copied data to clipboard.
        /// </summary>
        protected override void CopyToClipboardCore()
        {
            DataObject dataObject = _View.GetClipboardContent();
            if (dataObject != null)
                Clipboard.SetDataObject(dataObject);
        }

        /// <summary>
        /// Gets the start row index.
        /// </summary>
        protected override void GetStartRow(out Int32 rowIndex, out Int32 columnIndex)
        {
            const Int32 invalid = -1;
            rowIndex = invalid;
            columnIndex = invalid;

            // selected cells
            DataGridViewSelectedCellCollection selectedCells = _View.SelectedCells;
            if (selectedCells.Count == 0)
                return;

            // find the start cell by row/column index
            DataGridViewCell startCell = selectedCells[0];
            for (Int32 i = selectedCells.Count - 1; i >= 0; i--)
                if (selectedCells[i].RowIndex < startCell.RowIndex || (selectedCells[i].RowIndex == startCell.RowIndex && selectedCells[i].ColumnIndex < startCell.ColumnIndex))
                    startCell = selectedCells[i];

            rowIndex = startCell.RowIndex;
            columnIndex = startCell.ColumnIndex;
        }

        /// <summary>
        /// Gets the next row index.
        /// </summary>
        /// <param name="rowIndex"></param>
        protected override Int32 GetNextRow(Int32 rowIndex)
        {
            if (rowIndex + 1 >= _View.RowCount || _View.Rows[rowIndex + 1].IsNewRow)
                return -1;
            return rowIndex + 1;
        }

        /// <summary>
        /// Gets the data source index of grid view.
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        protected override Int32 GetDataSourceIndex(Int32 rowIndex)
        {
            return rowIndex;
        }

        /// <summary>
        /// Gets the grid view index of data source.
        /// </summary>
        /// <param name="dataSourceIndex"></param>
        /// <returns></returns>
        protected override Int32 GetRowIndex(Int32 dataSourceIndex)
        {
            return dataSourceIndex;
        }

        /// <summary>
        /// Checks whether the columns are in range or not.
        /// </summary>
        /// <param name="columnIndex"></param>
        /// <param name="rowInfo"></param>
        protected override void CheckColumnRange(Int32 columnIndex, RowPasteInfo rowInfo)
        {
            int columnCount = 0;
            for (int i = columnIndex; i < _View.Columns.Count; i++)
            {
                if (_View.Columns[i].Visible)
                    columnCount++;
            }
            if (columnCount < rowInfo.Cells.Count)
                throw new Exception("Pasting column count exceeds the column count of grid view.");
        }

        /// <summary>
        /// Gets the column index by visibility.
        /// </summary>
        /// <param name="startColumn"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        protected override Int32 GetColumnIndex(Int32 startColumn, Int32 index)
        {
            for (Int32 i = startColumn; i < _View.Columns.Count; i++)
            {
                if (_View.Columns[i].Visible == false)
                    continue;
                if (index == 0)
                    return i;
                index--;
            }
            return -1;
        }

        /// <summary>
        /// Parses the pasted cell value to a target value.
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="cellInfo"></param>
        /// <param name="setIgnore"></param>
        protected override void ParseCellInfo(Int32 rowIndex, CellPasteInfo cellInfo, Boolean setIgnore)
        {
            // column and cell
            DataGridViewColumn dataColumn = _View.Columns[cellInfo.ColumnIndex];
            DataGridViewCell gridCell = _View[cellInfo.ColumnIndex, rowIndex];

            // determine whether the cell is ignored
            if (setIgnore)
            {
                cellInfo.Ignore = !IsDfsType(gridCell.ValueType) && (gridCell.ReadOnly || dataColumn.ReadOnly || dataColumn is DataGridViewButtonColumn || dataColumn is DataGridViewImageColumn);
                if (cellInfo.Ignore)
                    return;
            }

            // custom parsing
            Object parsedValue = _View.GV_OnCellParsing(rowIndex, cellInfo.ColumnIndex, cellInfo.Text);
            if (parsedValue != null && parsedValue is DBNull == false)
            {
                cellInfo.Value = parsedValue;
                return;
            }

            // computed value type
            if (gridCell.ValueType.IsSubclassOf(typeof(ValueType)))
            {
                if (gridCell.ValueType != typeof(Boolean))
                {
                    // combo box cell
                    DataGridViewComboBoxCell comboBoxCell = gridCell as DataGridViewComboBoxCell;
                    if (comboBoxCell != null)
                        if (ParseComboBoxCell(comboBoxCell, cellInfo))
                            return;

                    // default
                    DataGridViewCellStyle dataGridViewCellStyle = gridCell.GetInheritedStyle(null, rowIndex, true);
                    cellInfo.Value = gridCell.ParseFormattedValue(cellInfo.Text, dataGridViewCellStyle, null, null);
                    return;
                }
            }
            // computed value type
            else if (gridCell.ValueType != typeof(String) && IsDfsType(gridCell.ValueType) == false)
            {
                // combo box cell
                DataGridViewComboBoxCell comboBoxCell = gridCell as DataGridViewComboBoxCell;
                if (comboBoxCell != null)
                    if (ParseComboBoxCell(comboBoxCell, cellInfo))
                        return;

                // default
                cellInfo.Value = null;
                return;
            }

            // default
            DefParseCellInfo(gridCell.ValueType, cellInfo);
        }

        /// <summary>
        /// Adds a row to target
        /// </summary>
        /// <returns></returns>
        protected override Int32 AddPasteRowCore()
        {
            Object itemAdded;
            Int32 rowIndex = AddListItem(_View.DataSource, out itemAdded);

            // update settings
            BindingSource source = _View.DataSource as BindingSource;
            if (source != null)
            {
                source.ResetBindings(false);
                return rowIndex;
            }
            return -1;
        }

        /// <summary>
        /// Puts a value to a cell.
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="cellInfo"></param>
        protected override void PasteCellValue(Int32 rowIndex, CellPasteInfo cellInfo)
        {
            DataGridViewCell gridCell = _View[cellInfo.ColumnIndex, rowIndex];
            if (IsDfsType(gridCell.ValueType))
            {
                gridCell.Value = GetDfsCellValue(cellInfo, gridCell.ValueType);
            }
            else
            {
                gridCell.Value = cellInfo.Value;
            }

            _View.GV_OnCellValueEdited(rowIndex, cellInfo.ColumnIndex, false);
        }

        /// <summary>
        /// Zooms to the active cell.
        /// </summary>
        protected override void ZoomToActiveCore()
        {
            Object zoomedObject = _View.CurrentRow.DataBoundItem;
            if (zoomedObject != null)
                OnZoomToActive(zoomedObject);
        }

        /// <summary>
        /// Parses the specified cell info for DataGridViewComboBoxCell.
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="cellInfo"></param>
        /// <returns></returns>
        private Boolean ParseComboBoxCell(DataGridViewComboBoxCell cell, CellPasteInfo cellInfo)
        {
            PropertyDescriptorCollection properties = ListBindingHelper.GetListItemProperties(cell.Items);
            PropertyDescriptor displayProperty = null;
            PropertyDescriptor valueProperty = null;

            if (String.IsNullOrEmpty(cell.DisplayMember) == false)
                displayProperty = properties.Find(cell.DisplayMember, true);
            if (String.IsNullOrEmpty(cell.ValueMember) == false)
                valueProperty = properties.Find(cell.ValueMember, true);

            foreach (Object item in cell.Items)
            {
                String name = String.Empty;
                if (displayProperty != null)
                {
                    Object value = displayProperty.GetValue(item);
                    if (value != null)
                        name = value.ToString();
                }
                else
                {
                    name = item.ToString();
                }

                if (String.Compare(name, cellInfo.Text, true) == 0)
                {
                    cellInfo.Value = valueProperty == null ? item : valueProperty.GetValue(item);
                    return true;
                }
            }
            cellInfo.Value = null;
            return false;
        }
    }
}
