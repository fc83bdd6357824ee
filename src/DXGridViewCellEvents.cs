#region Using

using System.Drawing.Design;
using System.Windows.Forms.Design;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Generic.DfsSelection;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.Utils;
using LANNOLOR.Generic.DfsSelection.GUI;

#endregion

namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// Event delegate for beginning an edit for a cell under control of a form in Setup Editor.
    /// </summary>
    public delegate void DXGridViewCellEditingEventHandler(object sender, DXGridViewCellEditingEventArgs e);
    
    /// <summary>
    /// Event delegate for during something happening in a cell under control of a form in Setup Editor.
    /// </summary>
    public delegate void DXGridViewCellEventHandler(object sender, DXGridViewCellEventArgs e);

    /// <summary>
    /// Event delegate for ending an edit for a cell under control of a form in Setup Editor.
    /// </summary>
    public delegate void DXGridViewCellValidatingEventHandler(object sender, DXGridViewCellEditingEventArgs e);

    /// <summary>
    /// Event delegate for getting EUM information defined on the property.
    /// </summary>
    /// <param name="sender">Sender of the event</param>
    /// <param name="rowIndex">Row index</param>
    /// <param name="colIndex">Column index</param>
    /// <returns>EUM item</returns>
    public delegate eumItem EumInfoDelegate(object sender, int rowIndex, int colIndex);

}
