using System;

namespace LANNOLOR.SetupEditorEx.Gui
{
	/// <summary>
	/// Delegate for use when property type is Boolean
	/// </summary>
	public delegate bool BooleanDelegate(LannolorSeProperty property);
}
