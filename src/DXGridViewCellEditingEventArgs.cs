using System;
using System.Data;

namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// Event arguments for editing a DataGridView cell when using a Flagged Enumerator
    /// </summary>
    public partial class DXGridViewCellEditingEventArgs
    {
        private object _value;
        private DXGridViewStyleInfo _cellstyleinfo;

        /// <summary>
        /// The cell value
        /// </summary>
        public object Value { get { return _value; } set { _value = value; } }

        /// <summary>
        /// The DataRowView which contained the cell
        /// </summary>
        public DataRowView DataRowView { get; set; }

        /// <summary>
        /// Cell style information, such as SelectionState, Foreground Color, Background Color, and Enum Type
        /// </summary>
        public DXGridViewStyleInfo CellStyleInfo { get { return _cellstyleinfo; } set { _cellstyleinfo = value; } }

        /// <summary>
        /// If the TextBox text changed part let control change related values in other place.
        /// </summary>
        public bool IsTextChanged { get; set; }

        /// <summary>
        /// Used to save the TextBox text when enter in TextBox
        /// </summary>
        public string OldText { get; set; }

        /// <summary>
        /// return item definition since v17.10
        /// </summary>
        public LannolorSeEditableItem Item { get; internal set; }
    }

}
