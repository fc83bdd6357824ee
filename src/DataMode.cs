namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// Used for setting data mode when using TextBased or Binary
    /// </summary>
    public enum DataMode : int
    {
        /// <summary>Binary mode</summary>
        Binary = 1,
        /// <summary>Text mode</summary>
        TextBased = 0
    }
}
