/*
 * Extends the DevExpress GridView and hands nearly all added behaviour to one DXGridViewHelper per
 * view. That behaviour covers copy and paste, zoom, cell editing and validation events, per-column
 * unit conversion and per-column cell state. The view overrides grid hooks such as editor posting,
 * filter-row changes, cell styles, display text, tooltips, editor activation and editability, and
 * passes each one to the helper. The explicit IDXGridView members give the helper a way back into
 * protected GridView members. Key-down and right-click input go through that same interface.
 * DXGridInfoRegistrator lets a GridControl create this view under the name "DXGridView".
 */
using LANNOLOR.Generic.MikeZero;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Registrator;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LANNOLOR.SetupEditorEx.Gui
{
    [DefaultEvent("CellValueEditing")]
    public class DXGridView : GridView, IDXGridView
    {
        #region Class variables

        /// <summary>
        /// Holds every setting and event subscription exposed below. It is created only in
        /// Initialize, so all property and event accessors depend on one of the constructors having
        /// run.
        /// </summary>
        private DXGridViewHelper _Helper;

        #endregion

        #region Iniitialization Code

        /// <summary>
        /// Must equal DXGridInfoRegistrator.ViewName so the grid can pair this view with its
        /// registrator.
        /// </summary>
        protected override string ViewName
        {
            get
            {
                return "DXGridView";
            }
        }

        /// <summary>
        /// Like the other LANNOLOR properties, this only reads and writes the helper's value, so
        /// Assign copies it only through the helper.
        /// </summary>
        [Category("LANNOLOR")]
        [DefaultValue(true)]
        public bool AllowCopy
        {
            get { return _Helper.AllowCopy; }
            set { _Helper.AllowCopy = value; }
        }

        [Category("LANNOLOR")]
        [DefaultValue(true)]
        public bool AllowPaste
        {
            get { return _Helper.AllowPaste; }
            set { _Helper.AllowPaste = value; }
        }

        [Category("LANNOLOR")]
        [DefaultValue(false)]
        public bool AllowPasteAddRow
        {
            get { return _Helper.AllowPasteAddRow; }
            set { _Helper.AllowPasteAddRow = value; }
        }

        [Category("LANNOLOR")]
        [DefaultValue(false)]
        public bool AllowZoom
        {
            get { return _Helper.AllowZoom; }
            set  { _Helper.AllowZoom = value; }
        }
        
        /// <summary>
        /// Handlers are never stored on the view itself. Add and remove pass them straight to the
        /// helper, which is the object that raises them.
        /// </summary>
        [Category("LANNOLOR")]
        public event DXGridViewCellValidatingEventHandler CellValueValidating
        {
            add { _Helper.CellValueValidating += value; }
            remove { _Helper.CellValueValidating -= value; }
        }

        [Category("LANNOLOR")]
        public event DXGridViewCellEditingEventHandler CellValueEditing
        {
            add { _Helper.CellValueEditing += value; }
            remove { _Helper.CellValueEditing -= value; }
        }

        [Category("LANNOLOR")]
        public event DXGridViewCellEventHandler CellValueEdited
        {
            add { _Helper.CellValueEdited += value; }
            remove { _Helper.CellValueEdited -= value; }
        }

        [Category("LANNOLOR")]
        public event EventHandler PasteBegin
        {
            add { _Helper.PasteBegin += value; }
            remove { _Helper.PasteBegin -= value; }
        }

        [Category("LANNOLOR")]
        public event EventHandler PasteEnd
        {
            add { _Helper.PasteEnd += value; }
            remove { _Helper.PasteEnd -= value; }
        }

        [Category("LANNOLOR")]
        public event EventHandler PasteCancel
        {
            add { _Helper.PasteCancel += value; }
            remove { _Helper.PasteCancel -= value; }
        }

        [Category("LANNOLOR")]
        public event PasteParsingHandler PasteParsing
        {
            add { _Helper.PasteParsing += value; }
            remove { _Helper.PasteParsing -= value; }
        }

        [Category("LANNOLOR")]
        public event PasteAddRowHandler PasteAddRow
        {
            add { _Helper.PasteAddRow += value; }
            remove { _Helper.PasteAddRow -= value; }
        }

        [Category("LANNOLOR")]
        public event PasteEndRowHandler PasteEndRow
        {
            add { _Helper.PasteEndRow += value; }
            remove { _Helper.PasteEndRow -= value; }
        }

        [Category("LANNOLOR")]
        public event ZoomToActiveHandler ZoomToActive
        {
            // The public event is ZoomToActive, but it subscribes to the helper's event named
            // Zoom.
            add { _Helper.Zoom += value; }
            remove { _Helper.Zoom -= value; }
        }

        public DXGridView()
            : base()
        {
            Initialize();
        }

        public DXGridView(GridControl ownerGrid)
            : base(ownerGrid)
        {
            Initialize();
        }

        /// <summary>
        /// Both constructors share this setup. The lambdas cast to IDXGridView because ProcessKeys
        /// and ProcessContextMenu are explicit interface members and cannot be called on the class
        /// type. Only a right-button release opens the context menu, and the owning GridControl is
        /// passed as the control.
        /// </summary>
        private void Initialize()
        {
            _Helper = new DXGridViewHelper(this);
            KeyDown += (s, e) => ((IDXGridView)this).ProcessKeys(e);
            MouseUp += (s, e) => { if (e.Button == MouseButtons.Right) ((IDXGridView)this).ProcessContextMenu(GridControl); };
        }

        #endregion

        #region Grid Overrides

        /// <summary>
        /// Filter-row edits go only to the helper, and base is not called. The helper can apply the
        /// value through GV_SetFilterRowValue and GV_IsAllowImmediateUpdateAutoFilter.
        /// </summary>
        protected override void OnFilterRowValueChanging(GridColumn column, object _value)
        {
            _Helper.OnFilterRowValueChanging(column, _value);
        }

        /// <summary>
        /// Posting is decided entirely by the helper, and base.PostEditor is not called here. A
        /// value reaches the row only if the helper writes it, for example through
        /// GV_ExtractEditingValue and GV_SetRowCellValueCore.
        /// </summary>
        protected override bool PostEditor(bool causeValidation)
        {
            return _Helper.PostEditor(causeValidation);
        }

        protected override void RaiseInvalidValueException(DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
        {
            // The helper sees the arguments before base handles them, so any change it makes to
            // them reaches the base handling.
            _Helper.RaiseInvalidValueException(e);
            base.RaiseInvalidValueException(e);
        }

        /// <summary>
        /// A null source is ignored. BeginUpdate and EndUpdate in try/finally stop repainting
        /// during the copy and resume it even if Assign throws. Helper settings and events are
        /// copied only when the source is also a DXGridView; any other view copies only base
        /// settings.
        /// </summary>
        public override void Assign(BaseView v, bool copyEvents)
        {
            if (v == null)
                return;
            this.BeginUpdate();
            try
            {
                base.Assign(v, copyEvents);
                {
                    DXGridView bgv = v as DXGridView;
                    if (bgv != null)
                        _Helper.Assign(bgv._Helper, copyEvents);
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        #endregion

        #region IDXGridView Explicit Interface Implementation

        void IDXGridView.ProcessContextMenu(Control control)
        {
            _Helper.ProcessContextMenu(control);
        }

        bool IDXGridView.ProcessKeys(KeyEventArgs keys)
        {
            return _Helper.ProcessKeys(keys);
        }

        /// <summary>
        /// These members can be reached only through IDXGridView, and each one passes through to
        /// the matching protected GridView member.
        /// </summary>
        GridCellInfo IDXGridView.GV_EditingCell { get { return EditingCell; } }
        AppearanceObject IDXGridView.GV_GetRowCellStyle(int rowHandle, GridColumn column)
        {
            // Cloning the column's cell appearance means the overridden GetRowCellStyle, including
            // the helper's changes, writes into a copy and not into the column's own
            // AppearanceCell. The Dirty state is passed with it.
            AppearanceObject result = column.AppearanceCell.Clone() as AppearanceObject;
            return GetRowCellStyle(rowHandle, column, GridRowCellState.Dirty, result);
        }
        bool IDXGridView.GV_IsAllowImmediateUpdateAutoFilter(GridColumn column) { return IsAllowImmediateUpdateAutoFilter(column); }
        void IDXGridView.GV_SetFilterRowValue(GridColumn column, object _value)
        {
            SetFilterRowValue(column, _value);
        }

        object IDXGridView.GV_ExtractEditingValue(GridColumn column, object editingValue)
        {
            return this.ExtractEditingValue(column, editingValue);
        }

        void IDXGridView.GV_SetRowCellValueCore(int rowHandle, GridColumn column, object _value, bool fromEditor)
        {
            this.SetRowCellValueCore(rowHandle, column, _value, fromEditor);
        }
    
        #endregion

        /// <summary>
        /// Unit info is stored by column.AbsoluteIndex, the same key that RequestCellEditor and
        /// RaiseCustomColumnDisplayText later check.
        /// </summary>
        public void AddColumnUnit(GridColumn column, eumItem item)
        {
            _Helper.AddEumInfo(column.AbsoluteIndex, item);

        }

        public void AddColumnUnit(GridColumn column, EumInfoDelegate handler)
        {
            _Helper.AddEumInfo(column.AbsoluteIndex, handler);
        }

        public void DeleteColumnUnit(GridColumn column)
        {
           _Helper.RemoveEumInfo(column.AbsoluteIndex);
        }

        /// <summary>
        /// Update removes the column's entry first and then adds the new one, so the new item or
        /// delegate replaces the old one.
        /// </summary>
        public void UpdateColumnUnit(GridColumn column, eumItem item)
        {
            DeleteColumnUnit(column);
            AddColumnUnit(column, item);
        }

        public void UpdateColumnUnit(GridColumn column, EumInfoDelegate handler)
        {
            DeleteColumnUnit(column);
            AddColumnUnit(column, handler);
        }
        protected override void ActivateInplaceEditor(GridCellInfo cell)
        {
            // The helper updates the cell's value before base opens the editor, so the editor
            // starts from the helper's value.
            _Helper.UpdateEditorCellValue(cell);
            base.ActivateInplaceEditor(cell);
        }

        protected override RepositoryItem RequestCellEditor(GridCellInfo cell)
        {
            RepositoryItem item =  base.RequestCellEditor(cell);

            if (_Helper.ContainsEumInfo(cell.Column.AbsoluteIndex))
            {
                // need to set the display and edit format, otherwise
                // the displayed value will have a precision of 19 when
                // activated (a MIKE Zero feature), and stays five digits if
                // not activated. So all values have the same display behaviour
                // i.e.  6 digits. This could surely be solved in other ways, by
                // by providing it in mzEUM, but not enough time..

                item.DisplayFormat.FormatType = FormatType.Custom;
                // The edit format also takes the column's DisplayFormat string, not its EditFormat
                // string.
                item.DisplayFormat.FormatString = cell.Column.DisplayFormat.FormatString;
                item.EditFormat.FormatType = FormatType.Custom;
                item.EditFormat.FormatString = cell.Column.DisplayFormat.FormatString;
            }
            return item;
        }

        protected override void RaiseCustomColumnDisplayText(CustomColumnDisplayTextEventArgs e)
        {
            // Applies only to columns with unit info; DBNull values keep base handling. The
            // list-source index is turned into a row handle because the helper looks values up by
            // row handle.
            if (_Helper.ContainsEumInfo(e.Column.AbsoluteIndex) && !(e.Value is DBNull))
            {
                double d = Convert.ToDouble(e.Value);
                int rowHandle = this.GetRowHandle(e.ListSourceRowIndex);
                d = _Helper.GetEumValue(rowHandle, e.Column.AbsoluteIndex, d);

                // With no format string, the default double ToString is used. With "F3", for
                // example, a converted value of 2.5 shows as "2.500".
                if (string.IsNullOrEmpty(e.Column.DisplayFormat.FormatString))
                    e.DisplayText = d.ToString();
                else
                    e.DisplayText = d.ToString(e.Column.DisplayFormat.FormatString);
            }
            // Base runs after the conversion, so any CustomColumnDisplayText handlers see the
            // converted text and can still replace it.
            base.RaiseCustomColumnDisplayText(e);
        }
                
        protected override ToolTipControlInfo GetToolTipObjectInfoCore(GraphicsCache cache, Point p)
        {
            // The helper gets the first chance to supply a tooltip, and null falls back to the
            // standard grid tooltip.
            ToolTipControlInfo info = _Helper.GetToolTipObjectInfo(cache, p);
            if (info == null) return base.GetToolTipObjectInfoCore(cache, p);
            return info;
        }

        /// <summary>
        /// State info is also stored by AbsoluteIndex. GetCanShowEditor reads it to decide whether
        /// a cell can be edited.
        /// </summary>
        public void AddStateInfo(GridColumn column, DXGridViewCellStateInfoDelegate handler)
        {
            _Helper.AddStateInfo(column.AbsoluteIndex, handler);
        }

        public void RemoveStateInfo(GridColumn column)
        {
            _Helper.RemoveStateInfo(column.AbsoluteIndex);
        }

        // a hack for now, can't use the new popup container edit ue editor to pick from list
        protected override DevExpress.Utils.AppearanceObject GetRowCellStyle(int rowHandle, GridColumn column, GridRowCellState state, DevExpress.Utils.AppearanceObject appearance)
        {
            AppearanceObject a = base.GetRowCellStyle(rowHandle, column, state, appearance);
            // The helper changes the appearance that base returned, and that same object is
            // returned. GV_GetRowCellStyle therefore receives the helper's changes on its clone.
            _Helper.UpdateRowCellStyle(rowHandle, column, a);
            return a;
        }

        // another hack to get around the measure conversion problem when the
        // cell is not editable but the underlying cell is time shifted and receives
        // a conversion (on display)
        protected override bool GetCanShowEditor(GridColumn column)
        {
            bool editable = base.GetCanShowEditor(column);
            // The state can only narrow editing: if base already forbids the editor, the state is
            // not read. The state is read for FocusedRowHandle because this override receives only
            // the column. Any state other than Enabled or Highlighted blocks the editor.
            if(editable && _Helper.ContainsStateInfo(column.AbsoluteIndex))
             {
                 DXGridViewCellState state = _Helper.GetStateInfo(this.FocusedRowHandle, column.AbsoluteIndex);
                 editable = state == DXGridViewCellState.Enabled || state == DXGridViewCellState.Highlighted;
             }       
            return editable;
        }
    }

    /// <summary>
    /// Its ViewName must equal DXGridView's. CreateView builds the view through the ownerGrid
    /// constructor, so the new view is tied to the grid that asks for it.
    /// </summary>
    public class DXGridInfoRegistrator : GridInfoRegistrator
    {
        public override string ViewName
        {
            get
            {
                return "DXGridView";
            }
        }

        public override BaseView CreateView(GridControl grid)
        {
            return new DXGridView(grid);
        }

    }
}
