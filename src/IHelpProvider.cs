using System.Windows.Forms;

namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// Help helper interface
    /// </summary>
    public interface IHelpProvider
    {
        /// <summary>
        /// Method for getting a HelpID in the Htmlhelp map file from a control (e.g. UserControl or Form).
        /// </summary>
        /// <param name="ctrl">The control to obtain a HelpID for.</param>
        /// <param name="helpID">The helpID will be placed in this out parameter.</param>
        /// <returns>Returns true if a helpID was located</returns>
        bool GetHelpID(Control ctrl, ref int helpID);
    }
}
