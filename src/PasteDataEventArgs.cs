using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// Event arguments for PasteAddRow event from LannolorSeDataGridView
    /// </summary>
    public partial class PasteAddRowEventArgs
    {
        /// <summary>
        /// Number of Copied table columns
        /// </summary>
        public int ColumnCount { get; set; }

        /// <summary>
        /// Indicates if the row(s) should be added (True) or repaced (False) when paste event occurs.
        /// </summary>
        public bool AddRow { get; set; }
    }

    /// <summary>
    /// Event arguments for PasteEndRow event from LannolorSeDataGridView
    /// </summary>
    public partial class PasteRowEventArgs
    {
        /// <summary>
        /// List of pasted DataRowViews
        /// </summary>
        public List<System.Data.DataRowView> DataRowViews { get; set; }
    }

    /// <summary>
    /// Event arguments for PasteParsing from LannolorSeDataGridView
    /// </summary>
    public partial class PasteParsingEventArgs
    {
        /// <summary>
        /// DataGridView which the event is called on
        /// </summary>
        public DataGridView SenderDataGridView { get; set; }

        /// <summary>
        /// DataGridViewCell of the cell to be parsed
        /// </summary>
        public DataGridViewCell Cell { get; set; }

        /// <summary>
        /// Parsed value to be set in the DataGridViewCell Value
        /// </summary>
        public string ParsedValue { get; set; }
    }
}
