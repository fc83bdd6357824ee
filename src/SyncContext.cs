/*
 * Carries a sync point name, an optional item parameter and a link to a previous context.
 */
namespace LANNOLOR.SetupEditorEx.Gui
{
    using LANNOLOR.SetupEditorEx.Data;
    using System;

    public class SyncContext
    {
        public SyncContext(string syncPoint, LannolorSePfsBase param)
        {
            // An empty name is rejected just like a null one, both with ArgumentNullException.
            if (string.IsNullOrEmpty(syncPoint))
            {
                throw new ArgumentNullException();
            }
            this.SyncPoint = syncPoint;
            this.Param = param;
            this.Prev = null;
        }

        public SyncContext(string syncPoint) : this(syncPoint, null)
        {
        }

        /// <summary>
        /// Keeps Param but takes the new sync point name and starts with Prev set to null.
        /// </summary>
        protected internal SyncContext ShadowClone(string syncPoint)
        {
            return new SyncContext(syncPoint, this.Param);
        }

        public string SyncPoint { get; private set; }

        public LannolorSePfsBase Param { get; set; }

        public SyncContext Prev { get; internal set; }
    }
}
