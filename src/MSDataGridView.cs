using System;
using System.ComponentModel;
using System.Windows.Forms;
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// General purpose DataGridView.
    /// </summary>
    [DefaultEvent("CellValueEditing")]
    public class MSDataGridView : DataGridView
    {
        #region fields

        // Helper
        // ------
        MSDataGridViewHelper _Helper;

        // parsed value
        // ------------
        Boolean _ValueParsed;
        Object _ParsedValue;

        #endregion

        #region properties
        [Category("Contoso")]
        [DefaultValue(true)]
        public Boolean AllowCopy
        {
            get { return _Helper.AllowCopy; }
            set { _Helper.AllowCopy = value; }
        }

        [Category("Contoso")]
        [DefaultValue(true)]
        public Boolean AllowPaste
        {
            get { return _Helper.AllowPaste; }
            set { _Helper.AllowPaste = value; }
        }

        [Category("Contoso")]
        [DefaultValue(false)]
        public Boolean AllowPasteAddRow
        {
            get { return _Helper.AllowPasteAddRow; }
            set { _Helper.AllowPasteAddRow = value; }
        }

        [Category("Contoso")]
        [DefaultValue(false)]
        public Boolean AllowZoom
        {
            get { return _Helper.AllowZoom; }
            set { _Helper.AllowZoom = value; }
        }

        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new DataGridViewClipboardCopyMode ClipboardCopyMode
        {
            get { return base.ClipboardCopyMode; }
            set { base.ClipboardCopyMode = value; }
        }

        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public new DataGridViewSelectionMode SelectionMode
        {
            get { return base.SelectionMode; }
            set { base.SelectionMode = value; }
        }

        /// <summary>
        /// Occurs when the value of a cell is validating.
        /// </summary>
        [Category("Contoso")]
        public event MSDataGridViewCellValidatingEventHandler CellValueValidating;

        /// <summary>
        /// Occurs when the value of a cell is editing.
        /// </summary>
        [Category("Contoso")]
        public event MSDataGridViewCellEditingEventHandler CellValueEditing;

        /// <summary>
        /// Occurs when the value of a cell is edited.
        /// </summary>
        [Category("Contoso")]
        public event MSDataGridViewCellEventHandler CellValueEdited;

        /// <summary>
        /// Occurs when data paste action by user begins.
        /// </summary>
        [Category("Contoso")]
        public event EventHandler PasteBegin
        {
            add { _Helper.PasteBegin += value; }
            remove { _Helper.PasteBegin -= value; }
        }

        /// <summary>
        /// Occurs when data paste action by user ends.
        /// </summary>
        [Category("Contoso")]
        public event EventHandler PasteEnd
        {
            add { _Helper.PasteEnd += value; }
            remove { _Helper.PasteEnd -= value; }
        }

        /// <summary>
        /// Occurs when data paste action by user is cancelled.
        /// </summary>
        [Category("Contoso")]
        public event EventHandler PasteCancel
        {
            add { _Helper.PasteCancel += value; }
            remove { _Helper.PasteCancel -= value; }
        }

        /// <summary>
        /// Occurs when data paste action by user is parsed.
        /// </summary>
        [Category("Contoso")]
        public event PasteParsingHandler PasteParsing
        {
            add { _Helper.PasteParsing += value; }
            remove { _Helper.PasteParsing -= value; }
        }

        /// <summary>
        /// Occurs when a row will be added by data paste action.
        /// </summary>
        [Category("Contoso")]
        public event PasteAddRowHandler PasteAddRow
        {
            add { _Helper.PasteAddRow += value; }
            remove { _Helper.PasteAddRow -= value; }
        }

        /// <summary>
        /// Occurs when a row is pasted by data paste action.
        /// </summary>
        [Category("Contoso")]
        public event PasteEndRowHandler PasteEndRow
        {
            add { _Helper.PasteEndRow += value; }
            remove { _Helper.PasteEndRow -= value; }
        }

        /// <summary>
        /// Occurs when a zooming is performed to the active row.
        /// </summary>
        [Category("Contoso")]
        public event ZoomToActiveHandler ZoomToActive
        {
            add { _Helper.Zoom += value; }
            remove { _Helper.Zoom -= value; }
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public MSDataGridView()
        {
            _Helper = new MSDataGridViewHelper(this);
            _ValueParsed = false;
            _ParsedValue = null;

            // Set DataGridView.RowTemplate.DefaultHeaderCellType.
            // ---------------------------------------------------
            RowTemplate.DefaultHeaderCellType = typeof(MSDataGridViewRowHeaderCell);
            // Mono ignores DefaultHeaderCellType; rows take their header cell from the template.
            RowTemplate.HeaderCell = new MSDataGridViewRowHeaderCell();
            RowHeadersWidth = 50;
        }

        /// <summary>
        /// Raises the CellValidating event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnCellValidating(DataGridViewCellValidatingEventArgs e)
        {
            base.OnCellValidating(e);
            if (e.Cancel)
                return;
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            if (!IsCurrentCellInEditMode || !IsCurrentCellDirty)
                return;
            try
            {
                _ValueParsed = false;
                _ParsedValue = null;

                Boolean cancelled = false;
                Object parsedValue = null;

                // firstly user defined validating
                // -------------------------------
                if (CellValueValidating != null)
                {
                    MSDataGridViewCellValidatingEventArgs ve = new MSDataGridViewCellValidatingEventArgs(e.ColumnIndex, e.RowIndex, e.FormattedValue);
                    CellValueValidating(this, ve);
                    cancelled = ve.Cancel;
                }

                if (!cancelled)
                {
                    DataGridViewCell cell = this[e.ColumnIndex, e.RowIndex];
                    DataGridViewCellStyle dataGridViewCellStyle = cell.GetInheritedStyle(null, e.RowIndex, true);

                    DataGridViewCellParsingEventArgs cellParsingArgs = new DataGridViewCellParsingEventArgs(e.RowIndex, e.ColumnIndex, e.FormattedValue, cell.ValueType, dataGridViewCellStyle);
                    OnCellParsing(cellParsingArgs);

                    parsedValue = cellParsingArgs.ParsingApplied ? cellParsingArgs.Value : cell.ParseFormattedValue(e.FormattedValue, dataGridViewCellStyle, null, null);
                    Object currentValue = cell.Value;
                    cancelled = parsedValue is DBNull || (parsedValue == null && currentValue == null) || (parsedValue != null && currentValue != null && Object.Equals(Convert.ChangeType(parsedValue, cell.ValueType), Convert.ChangeType(currentValue, cell.ValueType)));
                }

                if (!cancelled && CellValueEditing != null)
                {
                    MSDataGridViewCellEditingEventArgs args = new MSDataGridViewCellEditingEventArgs(e.ColumnIndex, e.RowIndex);
                    CellValueEditing(this, args);
                    cancelled = args.Cancel;
                }

                if (!cancelled)
                {
                    _ValueParsed = true;
                    _ParsedValue = parsedValue;
                    e.Cancel = false;
                    return;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            e.Cancel = true;
            RefreshEdit();
        }

        /// <summary>
        /// Raises the CellParsing event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnCellParsing(DataGridViewCellParsingEventArgs e)
        {
            // parsed value
            if (_ValueParsed)
            {
                e.Value = _ParsedValue;
                e.ParsingApplied = true;
                return;
            }

            // eum information
            double value;
            if (_Helper.ContainsEumInfo(e.ColumnIndex) && Double.TryParse(e.Value.ToString(), out value))
            {
                e.Value = _Helper.GetBaseValue(e.RowIndex, e.ColumnIndex, value);
                e.ParsingApplied = true;
                return;
            }

            // default
            base.OnCellParsing(e);
        }

        /// <summary>
        /// Raises the CellValidated event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnCellValidated(DataGridViewCellEventArgs e)
        {
            if (_ValueParsed)
            {
                _ValueParsed = false;
                _ParsedValue = null;
                GV_OnCellValueEdited(e.RowIndex, e.ColumnIndex, true);
            }

            base.OnCellValidated(e);
        }

        /// <summary>
        /// Raises the KeyDown event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Control)
                if (e.KeyCode == Keys.C || e.KeyCode == Keys.V)
                    if (_Helper.ProcessKeys(e))
                        return;
            base.OnKeyDown(e);
        }

        /// <summary>
        /// Previews key messages for copy and paste.
        /// </summary>
        /// <param name="m"></param>
        /// <returns></returns>
        protected override bool ProcessKeyPreview(ref Message m)
        {
            KeyEventArgs e = new KeyEventArgs((Keys)(Int32)m.WParam | ModifierKeys);
            if (m.Msg == LannolorSeUtil.WM_KEYDOWN && e.Control)
                if (e.KeyCode == Keys.C || e.KeyCode == Keys.V)
                    if (_Helper.ProcessKeys(e))
                        return true;
            return base.ProcessKeyPreview(ref m);
        }

        /// <summary>
        /// Processes Windows messages for the context menu.
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            const Int32 WM_CONTEXTMENU = 0x007B;
            if (m.Msg == WM_CONTEXTMENU)
            {
                _Helper.ProcessContextMenu(this);
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Raises the CellParsing event by the specified parameters.
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <param name="formattedValue"></param>
        /// <returns></returns>
        internal Object GV_OnCellParsing(Int32 rowIndex, Int32 columnIndex, Object formattedValue)
        {
            DataGridViewCell cell = this[columnIndex, rowIndex];
            DataGridViewCellStyle dataGridViewCellStyle = cell.GetInheritedStyle(null, rowIndex, true);
            DataGridViewCellParsingEventArgs e = new DataGridViewCellParsingEventArgs(rowIndex, columnIndex, formattedValue, cell.ValueType, dataGridViewCellStyle);
            OnCellParsing(e);

            if (!e.ParsingApplied)
                return null;
            return e.Value;
        }

        /// <summary>
        /// Raises the CellValueEdited event by the specified parameters.
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        internal void GV_OnCellValueEdited(Int32 rowIndex, Int32 columnIndex, Boolean byEditing)
        {
            if (CellValueEdited != null)
                CellValueEdited(this, new MSDataGridViewCellEventArgs(columnIndex, rowIndex, byEditing));
        }

        /// <summary>
        /// Adds a physical unit information to a grid view column.
        /// </summary>
        /// <param name="column"></param>
        /// <param name="item"></param>
        public void AddColumnUnit(DataGridViewTextBoxColumn column, eumItem item)
        {
            _Helper.AddEumInfo(column.Index, item);
        }

        /// <summary>
        /// Adds a physical unit information to a grid view column.
        /// </summary>
        /// <param name="column"></param>
        /// <param name="handler"></param>
        public void AddColumnUnit(DataGridViewTextBoxColumn column, EumInfoDelegate handler)
        {
            _Helper.AddEumInfo(column.Index, handler);
        }

        /// <summary>
        /// Removes a physical unit information from a grid view column.
        /// </summary>
        /// <param name="column"></param>
        public void DeleteColumnUnit(DataGridViewTextBoxColumn column)
        {
            _Helper.RemoveEumInfo(column.Index);
        }

        /// <summary>
        /// Updates a physical unit information with the new one.
        /// </summary>
        /// <param name="column"></param>
        /// <param name="item"></param>
        public void UpdateColumnUnit(DataGridViewTextBoxColumn column, eumItem item)
        {
            DeleteColumnUnit(column);
            AddColumnUnit(column, item);
        }

        /// <summary>
        /// Updates a physical unit information with the new one.
        /// </summary>
        /// <param name="column"></param>
        /// <param name="handler"></param>
        public void UpdateColumnUnit(DataGridViewTextBoxColumn column, EumInfoDelegate handler)
        {
            DeleteColumnUnit(column);
            AddColumnUnit(column, handler);
        }

        /// <summary>
        /// Raises the CellFormatting event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            if (e.Value == null)
                return;

            // NullValue
            if (e.CellStyle.DataSourceNullValue != null && e.Value.Equals(e.CellStyle.DataSourceNullValue))
            {
                e.Value = e.CellStyle.NullValue;
                e.FormattingApplied = true;
            }

            // Eum
            else if (_Helper.ContainsEumInfo(e.ColumnIndex))
            {
                Double value = Convert.ToDouble(e.Value);
                value = _Helper.GetEumValue(e.RowIndex, e.ColumnIndex, value);
                if (String.IsNullOrEmpty(Columns[e.ColumnIndex].DefaultCellStyle.Format))
                    e.Value = value.ToString();
                else
                    e.Value = value.ToString(Columns[e.ColumnIndex].DefaultCellStyle.Format);
                e.FormattingApplied = true;
            }
            base.OnCellFormatting(e);
        }

        /// <summary>
        /// Raises the CellToolTipTextNeeded event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnCellToolTipTextNeeded(DataGridViewCellToolTipTextNeededEventArgs e)
        {
            if (_Helper.ContainsEumInfo(e.ColumnIndex))
            {
                e.ToolTipText = _Helper.GetEumString(e.RowIndex, e.ColumnIndex);
                return;
            }
            base.OnCellToolTipTextNeeded(e);
        }

        /// <summary>
        /// Selects the row linked to the given object.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="columnIndex"></param>
        /// <returns></returns>
        public Boolean SelectObject(Object obj, Int32 columnIndex)
        {
            foreach (DataGridViewRow row in Rows)
            {
                if (obj == row.DataBoundItem)
                {
                    CurrentCell = this[columnIndex, row.Index];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds a row linked to the given object.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public DataGridViewRow FindRow(Object obj)
        {
            foreach (DataGridViewRow row in Rows)
            {
                if (row.DataBoundItem == obj)
                    return row;
            }
            return null;
        }
    }

    #region Diverse classes

    /// <summary>
    /// Provides data for the CellValidating event.
    /// </summary>
    public class MSDataGridViewCellValidatingEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Gets the column index of a specified DataGridViewCell.
        /// </summary>
        public Int32 ColumnIndex { get; private set; }
        /// <summary>
        /// Gets the row index of a specified DataGridViewCell.
        /// </summary>
        public Int32 RowIndex { get; private set; }
        /// <summary>
        /// Gets the new, unparsed, formatted value of a cell.
        /// </summary>
        public Object FormattedValue { get; private set; }

        /// <summary>
        /// Initializes a new instance of the MSDataGridViewCellValidatingEventArgs class for the specified DataGridViewCell.
        /// </summary>
        /// <param name="columnIndex"></param>
        /// <param name="rowIndex"></param>
        /// <param name="formattedValue"></param>
        public MSDataGridViewCellValidatingEventArgs(Int32 columnIndex, Int32 rowIndex, Object formattedValue)
            : base(false)
        {
            ColumnIndex = columnIndex;
            RowIndex = rowIndex;
            FormattedValue = formattedValue;
        }
    }

    /// <summary>
    /// Represents the method that will handle the MSDataGridView.CellValueValidating event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void MSDataGridViewCellValidatingEventHandler(Object sender, MSDataGridViewCellValidatingEventArgs e);

    /// <summary>
    /// Provides data for the MSDataGridView.CellValueEditing event.
    /// </summary>
    public partial class MSDataGridViewCellEditingEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Gets the column index of a specified DataGridViewCell.
        /// </summary>
        public Int32 ColumnIndex { get; private set; }
        /// <summary>
        /// Gets the row index of a specified DataGridViewCell.
        /// </summary>
        public Int32 RowIndex { get; private set; }

        /// <summary>
        /// Initializes a new instance of the MSDataGridViewCellEditingEventArgs class for the specified DataGridViewCell.
        /// </summary>
        /// <param name="columnIndex"></param>
        /// <param name="rowIndex"></param>
        public MSDataGridViewCellEditingEventArgs(Int32 columnIndex, Int32 rowIndex)
            : base(false)
        {
            ColumnIndex = columnIndex;
            RowIndex = rowIndex;
        }
    }

    /// <summary>
    /// Represents the method that will handle the MSDataGridView.CellValueEditing event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void MSDataGridViewCellEditingEventHandler(Object sender, MSDataGridViewCellEditingEventArgs e);

    /// <summary>
    /// Provides data for the MSDataGridView.CellValueEdited event.
    /// </summary>
    public class MSDataGridViewCellEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the column index of a specified DataGridViewCell.
        /// </summary>
        public Int32 ColumnIndex { get; private set; }
        /// <summary>
        /// Gets the row index of a specified DataGridViewCell.
        /// </summary>
        public Int32 RowIndex { get; private set; }
        /// <summary>
        /// Gets the value that the cell was edited by or not.
        /// </summary>
        public Boolean ByEditing { get; private set; }

        /// <summary>
        /// Initializes a new instance of the MSDataGridViewCellEventArgs class for the specified DataGridViewCell.
        /// </summary>
        /// <param name="columnIndex"></param>
        /// <param name="rowIndex"></param>
        /// <param name="byEditing"></param>
        public MSDataGridViewCellEventArgs(Int32 columnIndex, Int32 rowIndex, Boolean byEditing)
        {
            ColumnIndex = columnIndex;
            RowIndex = rowIndex;
            ByEditing = byEditing;
        }
    }

    /// <summary>
    /// Represents the method that will handle the MSDataGridView.CellValueEdited event.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    public delegate void MSDataGridViewCellEventHandler(Object sender, MSDataGridViewCellEventArgs e);

    /// <summary>
    /// Represents a row header cell in an MSDataGridView control.
    /// </summary>
    public class MSDataGridViewRowHeaderCell : DataGridViewRowHeaderCell
    {
        /// <summary>
        /// Gets the value of the cell.
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        protected override Object GetValue(Int32 rowIndex)
        {
            if (this.DataGridView != null && rowIndex >= 0 && rowIndex < this.DataGridView.Rows.Count)
                return String.Format("{0}", rowIndex + 1);
            return base.GetValue(rowIndex);
        }
    }
    #endregion
}
