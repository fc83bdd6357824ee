namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// Event delegate for a selected entry in the table of contents
    /// </summary>
    public delegate void TocSelectedEventHandler(object sender, TocEventArgs e);

    /// <summary>
    /// Event delegate for a selected entry in the index
    /// </summary>
    public delegate void IndexSelectedEventHandler(object sender, IndexEventArgs e);

    /// <summary>
    /// Event delegate for a selected search hit
    /// </summary>
    public delegate void HitSelectedEventHandler(object sender, HitEventArgs e);

    /// <summary>
    /// Event delegate for topics found
    /// </summary>
    public delegate void TopicsFoundEventHandler(object sender, TopicsFoundEventArgs e);
}
