using System;

namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// LannolorSeUIEventEditorOnClick Interface for setup editor
    /// </summary>
    public delegate object LannolorSeUIEventEditorOnClick(object sender, EventArgs e);

    [Flags]
    public enum SyncOption :int
    {
        /// <summary>
        /// Performing the standard sync - no explicit options are passed
        /// </summary>
        None = 0,
        /// <summary>
        /// No synchronisation rules will be applied - e.g. no refreshing dependent/related editors - just simply perform the synchronisation action.
        /// </summary>
        NoRules = 255,
        /// <summary>
        /// Fires the SycnEnded event of the context after synchronisation has ended on this context.
        /// This means that SyncEnded will be fired twice for the same context, one for the Synced event
        /// via the editor host, one for the Synced event via the SyncContextCollection. This is what is
        /// requested by some specific editors (try-files, deterministic rain).
        /// </summary>
        FireEnded = 256,        
    }

    /// <summary>
    /// Delegate for exchanging sync information between different board ends.
    /// Param: Sender Context, Reveiver Context.
    /// </summary>
    public delegate void SyncConvDelegate(SyncContext source, SyncContextCollection targets);

    /// <summary>
    /// Invoked when syncing successfully ended for a specific context
    /// </summary>
    public delegate void SyncEndedDelegate(object sender, SyncContext context);

    /// <summary>
    /// Delegate for synced event
    /// </summary>
    public delegate void SyncedDelegate(object sender, SyncContext context);

    /// <summary>
    /// Delegate for synced event
    /// </summary>
    public delegate bool SyncingDelegate(object sender, SyncContext context);

    /// <summary>
    /// Enum for EditorBoard bound editors to control the information shows 
    /// </summary>
    public enum InformationTypeMode
    {
        /// <summary>
        /// Show the information just related to this data page type.
        /// </summary>
        Inclusive,
        /// <summary>
        /// Hide the information just related to this data page type.
        /// </summary>
        Exclusive,
        /// <summary>
        /// Show env or st.
        /// </summary>
        Hidden,
    }
 
    /// <summary>
    /// Delegate for returning the label text of a property
    /// </summary>
    /// <param name="property">Property to get the label from</param>
    /// <returns>label</returns>
    public delegate string StringDelegate(LannolorSeProperty property);
}
