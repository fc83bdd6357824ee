namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// Event aguments for Paste Add Row from LannolorSeDataGridView
    /// </summary>
    public delegate void PasteAddRowHandler(object sender, PasteAddRowEventArgs e);

    /// <summary>
    /// Event aguments for Paste End Row from LannolorSeDataGridView
    /// </summary>
    public delegate void PasteEndRowHandler(object sender, PasteRowEventArgs e);

    /// <summary>
    /// Event aguments for Paste Row from LannolorSeDataGridView
    /// </summary>
    public delegate void PasteParsingHandler(object sender, PasteParsingEventArgs e);
}
