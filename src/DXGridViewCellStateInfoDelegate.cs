namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// Event delegate for setting styles for enabled, disabled, or hightlighted cells the Setup Editor.
    /// </summary>
    /// <param name="sender">The sender of the event</param>
    /// <param name="rowIndex">Row index</param>
    /// <param name="colIndex">Column index</param>
    /// <returns>Cell state</returns>
    public delegate DXGridViewCellState DXGridViewCellStateInfoDelegate(object sender, int rowIndex, int colIndex);

}
