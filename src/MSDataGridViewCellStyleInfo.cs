namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// Cell style information of an MSDataGridView cell.
    /// </summary>
    public class MSDataGridViewCellStyleInfo
    {
    }
}
