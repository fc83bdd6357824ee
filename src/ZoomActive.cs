using System;

namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// Event arguments for zoom to active cell
    /// </summary>
    public partial class ZoomToActiveEventArgs
    {
        /// <summary>
        /// Row index
        /// </summary>
        public int RowIndex { get; set; }

        /// <summary>
        /// Column index
        /// </summary>
        public int ColumnIndex { get; set; }
    }

    /// <summary>
    /// Event delegate for zoom to active cell
    /// </summary>
    public delegate void ZoomToActiveHandler(object sender, ZoomToActiveEventArgs e);

}
