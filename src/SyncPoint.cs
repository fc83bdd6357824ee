/*
 * Names a synchronization step and holds two handler chains: Syncing, whose bool result OnSyncing
 * returns, and Synced, which OnSynced invokes and times. Subscribing through the events ignores
 * handlers that are already present.
 */
namespace LANNOLOR.SetupEditorEx.Gui
{
    using System;
    using System.Diagnostics;

    public class SyncPoint
    {
        private SyncingDelegate _SyncingHandler;
        private SyncedDelegate _SyncedHandler;

        public SyncPoint(string name, SyncingDelegate syncing, SyncedDelegate synced)
        {
            if (string.IsNullOrEmpty(name))
            {
                // The (Exception) cast selects the overload taking a message and an inner
                // exception, so the text becomes the message rather than a parameter name.
                throw new ArgumentNullException("A sync point must have a name", (Exception) null);
            }
            this.Name = name;
            this._SyncingHandler = syncing;
            this._SyncedHandler = synced;
        }

        public SyncPoint(string name) : this(name, null, null)
        {
        }

        /// <summary>
        /// With no handler this returns true. With several handlers, a multicast call yields only
        /// the last handler's result.
        /// </summary>
        internal bool OnSyncing(object sender, SyncContext context)
        {
            if (this._SyncingHandler == null)
            {
                return true;
            }
            return this._SyncingHandler(sender, context);
        }

        internal void OnSynced(object sender, SyncContext context)
        {
            // The timing and console output happen even when no handler is set. context must not
            // be null, because its SyncPoint is printed.
            Stopwatch watch = new Stopwatch();
            watch.Start();
            if (this._SyncedHandler != null)
            {
                this._SyncedHandler(sender, context);
            }
            watch.Stop();
            Console.WriteLine("SP " + context.SyncPoint + " " + watch.ElapsedMilliseconds);
        }

        public override string ToString()
        {
            return this.Name;
        }

        public string Name { get; private set; }

        public event SyncingDelegate Syncing
        {
            add
            {
                // Adds only those of value's handlers that are not subscribed yet, whereas a plain
                // event would add duplicates.
                this._SyncingHandler = SyncHelper.MergeEventHandler<SyncingDelegate>(this._SyncingHandler, value);
            }
            remove
            {
                this._SyncingHandler = SyncHelper.RemoveEventHandler<SyncingDelegate>(this._SyncingHandler, value);
            }
        }

        public event SyncedDelegate Synced
        {
            add
            {
                this._SyncedHandler = SyncHelper.MergeEventHandler<SyncedDelegate>(this._SyncedHandler, value);
            }
            remove
            {
                this._SyncedHandler = SyncHelper.RemoveEventHandler<SyncedDelegate>(this._SyncedHandler, value);
            }
        }
    }
}
