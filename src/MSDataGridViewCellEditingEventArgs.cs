using System;
using System.Data;

namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// Event arguments for editing a DataGridView cell when using a Flagged Enumerator
    /// </summary>
	public partial class MSDataGridViewCellEditingEventArgs
    {
        /// <summary>
        /// The cell value
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// The DataRowView which contained the cell
        /// </summary>
        public DataRowView DataRowView { get; set; }

        /// <summary>
        /// Cell style information, such as SelectionState, Foreground Color, Background Color, and Enum Type
        /// </summary>
        public MSDataGridViewCellStyleInfo CellStyleInfo { get; set; }
    }

}
