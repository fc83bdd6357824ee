/*
 * Stores contexts keyed by SyncPoint, so each sync point name holds at most one context.
 */
namespace LANNOLOR.SetupEditorEx.Gui
{
    using System.Collections.ObjectModel;

    public class SyncContextCollection : KeyedCollection<string, SyncContext>
    {
        protected override string GetKeyForItem(SyncContext item)
        {
            return item.SyncPoint;
        }
    }
}
