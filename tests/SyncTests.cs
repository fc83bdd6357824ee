/*
 * Tests the sync types: a point collection keyed by name that rejects duplicates and presets and
 * reports removals, points whose handlers do not repeat and can be removed, and contexts keyed by
 * sync point name.
 */
using System;
using System.Collections.Generic;
using LANNOLOR.SetupEditorEx.Data;
using Xunit;

namespace LANNOLOR.SetupEditorEx.Gui.Tests
{
    public class SyncTests
    {
        private class Points : SyncPointCollection
        {
            public Points(SyncPoint[] presets, ItemRemovingDelegate removing) : base(presets, removing)
            {
            }
        }

        [Fact]
        public void SyncPointsAreKeyedByNameAndReportRemovals()
        {
            var removed = new List<string>();
            // removed.Add receives the name of each point removed; Open is a preset.
            var points = new Points(new[] { new SyncPoint("Open") }, removed.Add);
            var save = new SyncPoint("Save");
            points.Add(save);
            points.Add(new SyncPoint("Run"));
            Assert.Same(save, points["Save"]);

            // Throws<Exception> passes only when exactly Exception is thrown.
            Assert.Throws<Exception>(() => points.Add(new SyncPoint("Open")));      // a preset
            Assert.Throws<Exception>(() => points.Add(new SyncPoint("Save")));      // already there
            Assert.Throws<Exception>(() => points[1] = new SyncPoint("Save"));
            Assert.Throws<Exception>(() => points[1] = new SyncPoint("Open"));
            var run = new SyncPoint("Run");
            // Index 1 holds Run, so the preset is not counted in the index; a point with the same
            // name may replace it.
            points[1] = run;                                                         // same name, same place
            Assert.Same(run, points["Run"]);

            points.Remove("Save");
            points.Clear();
            // Clear reports Run but not the preset Open.
            Assert.Equal(new[] { "Save", "Run" }, removed);
            Assert.Empty(points);
        }

        [Fact]
        public void SyncPointHandlersMergeWithoutDuplicatesAndCanBeRemoved()
        {
            var calls = new List<string>();
            SyncingDelegate refuse = (s, c) => { calls.Add("refuse " + c.SyncPoint); return false; };
            SyncedDelegate synced = (s, c) => calls.Add("synced " + c.SyncPoint);
            var point = new SyncPoint("Save");
            var context = new SyncContext("Save");
            // With no handlers, OnSyncing returns true.
            Assert.True(point.OnSyncing(this, context));                             // none: syncing goes on

            point.Syncing += refuse;
            // Adding the same handler twice registers it once, as the single entry of each kind in
            // calls shows.
            point.Syncing += refuse;
            point.Synced += synced;
            point.Synced += synced;
            Assert.False(point.OnSyncing(this, context));
            point.OnSynced(this, context);
            Assert.Equal(new[] { "refuse Save", "synced Save" }, calls);

            calls.Clear();
            point.Syncing -= refuse;
            point.Synced -= synced;
            Assert.True(point.OnSyncing(this, context));
            point.OnSynced(this, context);
            Assert.Empty(calls);
        }

        [Fact]
        public void SyncContextsAreKeyedBySyncPoint()
        {
            var node = new LannolorSePfsBase("Area");
            var contexts = new SyncContextCollection { new SyncContext("Save", node), new SyncContext("Run") };
            Assert.Same(node, contexts["Save"].Param);
            Assert.Null(contexts["Run"].Param);
            // A second context for the same sync point name throws ArgumentException.
            Assert.Throws<ArgumentException>(() => contexts.Add(new SyncContext("Run")));
        }
    }
}
