/*
 * Names four HTML Help file types for internal use here.
 */
namespace LANNOLOR.SetupEditorEx.Gui
{
    internal enum HtmlHelpFileType
    {
        CHM,
        CHI,
        CHQ,
        CHW
    }
}
