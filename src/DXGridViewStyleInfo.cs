namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// Cell style information of a DXGridView cell.
    /// </summary>
    public class DXGridViewStyleInfo
    {
    }
}
