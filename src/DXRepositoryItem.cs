using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// A repository item that copies another (Assign) and parses a text the way that item's editor
    /// would (CallParseEditValue): through the ParseEditValue handlers it copied.
    /// </summary>
    internal class DXRepositoryItem : RepositoryItem
    {
        /// <summary>The value the copied item's editor makes of a text, or null when it leaves the text alone.</summary>
        internal object CallParseEditValue(string text)
        {
            var e = new ConvertEditValueEventArgs(text);
            RaiseParseEditValue(e);
            return e.Handled ? e.Value : null;
        }
    }
}
