namespace LANNOLOR.SetupEditorEx.Gui
{
	/// <summary>
	/// Event delegate for begin search in the search tab from Help Window in Software Release
	/// </summary>
	public delegate void FTSearchEventHandler(object sender, SearchEventArgs e);
}
