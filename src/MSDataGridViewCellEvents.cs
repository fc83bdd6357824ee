using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Generic.DfsSelection;

namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// Event delegate for beginning an edit for a cell under control of a form in Setup Editor.
    /// </summary>
    public delegate void MSDataGridViewCellEditingEventHandler(object sender, MSDataGridViewCellEditingEventArgs e);
    
    /// <summary>
    /// Event delegate for during something happening in a cell under control of a form in Setup Editor.
    /// </summary>
    public delegate void MSDataGridViewCellEventHandler(object sender, MSDataGridViewCellEventArgs e);

    /// <summary>
    /// Event delegate for ending an edit for a cell under control of a form in Setup Editor.
    /// </summary>
    public delegate void MSDataGridViewCellValidatingEventHandler(object sender, MSDataGridViewCellValidatingEventArgs e);
}
