namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// Definition of Html help index type
    /// </summary>
    public enum IndexType
    {
        /// <summary>Keyword links</summary>
        KeywordLinks = 0,
        /// <summary>Assiciative links</summary>
        AssiciativeLinks = 1,
    }
}
