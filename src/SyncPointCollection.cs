/*
 * Keeps SyncPoint objects keyed by Name, along with a set of preset points whose names are
 * reserved and a callback told each name before its item is removed. The presets are never items
 * of the collection; they only block their names.
 */
namespace LANNOLOR.SetupEditorEx.Gui
{
    using System;
    using System.Collections.ObjectModel;

    public class SyncPointCollection : KeyedCollection<string, SyncPoint>
    {
        private SyncPoint[] _Presets;
        private ItemRemovingDelegate _RemovingHandler;

        protected internal SyncPointCollection(SyncPoint[] presets, ItemRemovingDelegate handler)
        {
            if ((presets != null) && (presets.Length > 0))
            {
                // The array is copied, so later changes to the caller's array do not alter the
                // reserved names.
                this._Presets = new SyncPoint[presets.Length];
                presets.CopyTo(this._Presets, 0);
            }
            else
            {
                this._Presets = new SyncPoint[0];
            }
            this._RemovingHandler = handler;
        }

        protected internal SyncPointCollection(SyncPoint[] presets)
        {
            if ((presets != null) && (presets.Length > 0))
            {
                this._Presets = new SyncPoint[presets.Length];
                presets.CopyTo(this._Presets, 0);
            }
            else
            {
                this._Presets = new SyncPoint[0];
            }
            this._RemovingHandler = null;
        }

        protected internal SyncPointCollection(ItemRemovingDelegate handler)
        {
            this._Presets = new SyncPoint[0];
            this._RemovingHandler = handler;
        }

        protected internal SyncPointCollection()
        {
            this._Presets = new SyncPoint[0];
            this._RemovingHandler = null;
        }

        protected override void ClearItems()
        {
            if (this._RemovingHandler != null)
            {
                // The handler sees each name while the items are still present, before
                // base.ClearItems empties the list.
                foreach (SyncPoint point in this)
                {
                    this._RemovingHandler(point.Name);
                }
            }
            base.ClearItems();
        }

        protected override string GetKeyForItem(SyncPoint item)
        {
            return item.Name;
        }

        private bool IsInPresets(string key)
        {
            foreach (SyncPoint point in this._Presets)
            {
                if (point.Name == key)
                {
                    return true;
                }
            }
            return false;
        }

        protected override void InsertItem(int index, SyncPoint item)
        {
            // Checked before the base insert, so a preset or duplicate name raises this Exception
            // rather than KeyedCollection's own duplicate-key error. For example, with the preset
            // "a", Add(new SyncPoint("a")) throws.
            if (this.IsInPresets(item.Name) || this.Contains(item.Name))
            {
                throw new Exception("A sync point already exists");
            }
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            if (this._RemovingHandler != null)
            {
                // Called with the name while the item is still in the collection.
                this._RemovingHandler(this[index].Name);
            }
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, SyncPoint item)
        {
            // Replacing an item with one of the same name is allowed; a name held by another item
            // or by a preset is rejected.
            if (this.IsInPresets(item.Name) || (this.Contains(item.Name) && (((index >= 0) && (index < base.Count)) && (this[index].Name != item.Name))))
            {
                throw new Exception("A sync point already exists");
            }
            base.SetItem(index, item);
        }

        public delegate void ItemRemovingDelegate(string key);
    }
}
