namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// State of a cell in the Setup Editor grids
    /// </summary>
    public enum DXGridViewCellState : int
    {
        /// <summary>The cell is disabled</summary>
        Disabled = 0,
        /// <summary>The cell is enabled</summary>
        Enabled = 1,
        /// <summary>The cell is highlighted</summary>
        Highlighted = 2,
    }
}
