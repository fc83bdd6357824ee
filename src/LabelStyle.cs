namespace LANNOLOR.SetupEditorEx.Gui
{
	/// <summary>
	/// Defines the Label styles for showing properties
	/// </summary>
	public enum LabelStyle : int
	{
		/// <summary>Shows no text</summary>
		None = 0,
		/// <summary>Shows a normal label with the text</summary>
		Normal	= 1,
		/// <summary>Shows a normal label with the text and an ellipsis, where the data type of the property is shown</summary>
		TypeName = 2,
		/// <summary>Shows an elippse only</summary>
		Ellipsis = 3
	}
}
