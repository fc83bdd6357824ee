namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// A property item shown in a property grid.
    /// </summary>
    public interface ILannolorSePropertyItem
    {
    }
}
