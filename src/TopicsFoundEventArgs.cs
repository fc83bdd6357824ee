using System;

namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// Event arguments for topics found
    /// </summary>
    public class TopicsFoundEventArgs : EventArgs
    {
    }
}
