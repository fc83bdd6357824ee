namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// The definition of an edited item.
    /// </summary>
    public class LannolorSeEditableItem
    {
    }
}
