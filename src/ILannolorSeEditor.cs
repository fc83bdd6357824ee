using System;

namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// ILannolorSeEditor Interface for setup editor
    /// </summary>
    public interface ILannolorSeEditor
    {
        /// <summary>
        /// To get or set host object
        /// </summary>
        ILannolorSeEditorHost Host { get; set; }

        /// <summary>
        /// Create a new document
        /// </summary>
        /// <returns>If execute successfully</returns>
        bool OnNewDocument();

        /// <summary>
        /// Open an existing document
        /// </summary>
        /// <param name="filePath">The data file path</param>
        /// <returns>If execute successfully</returns>
        bool OnOpenDocument(string filePath);

        /// <summary>
        /// Save the document to the file at given path
        /// </summary>
        /// <param name="filePath">The data file path</param>
        /// <returns>If execute successfully</returns>
        bool OnSaveDocument(string filePath);

        /// <summary>
        /// Close current active document
        /// </summary>
        /// <returns>If execute successfully</returns>
        bool OnCloseDocument();

        /// <summary>
        /// Used for the undo operation in each input dialog.
        /// </summary>
        void Undo();

        /// <summary>
        /// Used for redo operation in each input dialog.
        /// </summary>
        void Redo();
    } //end of interface ILannolorSeEditor

    /// <summary>
    /// ILannolorSeEditorHost Interface for setup editor
    /// </summary>
    public interface ILannolorSeEditorHost
    {
        /// <summary>
        /// Show help contents
        /// </summary>
        /// <param name="helpID">HelpID in map file</param>
        void ShowModalHelp(int helpID);

        /// <summary>
        /// Data modified event
        /// </summary>
        /// <param name="modified"></param>
        void OnDataChanged(bool modified);

        /// <summary>
        /// Docking window created event
        /// </summary>
        /// <param name="handle">the docking window handle</param>
        void OnDockingHandleCreated(IntPtr handle);

        /// <summary>
        /// Docking window destroyed event
        /// </summary>
        /// <param name="handle">the docking window handle</param>
        void OnDockingHandleDestroyed(IntPtr handle);

        /// <summary>
        /// Docking window float event
        /// </summary>
        /// <param name="handle">the docking window handle</param>
        void OnDockingWindowFloat(IntPtr handle);

        /// <summary>
        /// For setup editor to trigger an event
        /// </summary>
        /// <param name="eventID">the id of event</param>
        /// <param name="args">event arguments</param>
        void OnEditorEvent(int eventID, object[] args);
    } //end of interface ILannolorSeEditorHost
} //end of namespace LANNOLOR.SetupEditorEx.Gui
