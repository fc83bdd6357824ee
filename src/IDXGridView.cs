/*
 * Declares the internal contract for a DevExpress grid view used by the Setup Editor: handling of
 * context menus and keys, plus GV_-prefixed hooks that expose the cell being edited, per-cell
 * appearance, auto-filter update and filter-row values, editing-value extraction and setting a row
 * cell's value.
 */
using System.Windows.Forms;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.DFS;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Blending;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.ColumnFilter;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ColumnFilter;

namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// Interfaced expected for a DXGrid view
    /// </summary>
    internal interface IDXGridView
    {
        void ProcessContextMenu(System.Windows.Forms.Control control);
        bool ProcessKeys(System.Windows.Forms.KeyEventArgs keys);
        DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo GV_EditingCell { get; }
        /// <summary>
        /// Row handles follow DevExpress grid conventions, where negative handles denote group or
        /// other special rows rather than data rows.
        /// </summary>
        DevExpress.Utils.AppearanceObject GV_GetRowCellStyle(int rowHandle, DevExpress.XtraGrid.Columns.GridColumn column);
        bool GV_IsAllowImmediateUpdateAutoFilter(DevExpress.XtraGrid.Columns.GridColumn column);
        void GV_SetFilterRowValue(DevExpress.XtraGrid.Columns.GridColumn column, object _value);
        object GV_ExtractEditingValue(DevExpress.XtraGrid.Columns.GridColumn column, object editingValue);
        void GV_SetRowCellValueCore(int rowHandle, DevExpress.XtraGrid.Columns.GridColumn column, object _value, bool fromEditor);
    }
}
