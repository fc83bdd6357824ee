using System;

namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// Type of file dialog
    /// </summary>
    public enum FileDialogType
    {
        /// <summary>LoadFileDialog</summary>
        LoadFileDialog = 0,
        /// <summary>SaveFileDialog</summary>
        SaveFileDialog = 1,
        /// <summary>MZDfsFileDialog</summary>
        MzDfsFileDialog = 2
    }
}
