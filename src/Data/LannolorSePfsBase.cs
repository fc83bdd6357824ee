/*
 * One node of a setup tree, as the tree view, the error list and the grids read it: a title and a
 * visibility that may differ per view index (an index with none set uses the node's default),
 * child nodes, property nodes, an optional bitmap, and the errors, extended-validation errors and
 * warnings that the caller fills. A node is valid while it has no errors.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LANNOLOR.SetupEditorEx.Data
{
    public class LannolorSePfsBase
    {
        private readonly Dictionary<int, string> _Titles = new Dictionary<int, string>();
        private readonly Dictionary<int, bool> _Visibles = new Dictionary<int, bool>();

        public LannolorSePfsBase(string title)
        {
            Title = title;
            Visible = true;
            Children = new List<LannolorSePfsBase>();
            Properties = new List<LannolorSePfsBase>();
            Errors = new List<string>();
            ExtendErrors = new List<string>();
            Warnings = new List<string>();
        }

        /// <summary>The title of every index that has none of its own.</summary>
        public string Title { get; set; }

        /// <summary>The visibility of every index that has none of its own.</summary>
        public bool Visible { get; set; }

        /// <summary>The node's own bitmap, or null for the status icons.</summary>
        public Bitmap Bitmap { get; set; }

        public bool Touched { get; set; }

        public bool UndoEnabled { get; private set; }

        public List<LannolorSePfsBase> Children { get; private set; }

        public List<LannolorSePfsBase> Properties { get; private set; }

        public List<string> Errors { get; private set; }

        public List<string> ExtendErrors { get; private set; }

        public List<string> Warnings { get; private set; }

        public int ChildCount { get { return Children.Count; } }

        public int PropertyCount { get { return Properties.Count; } }

        public void SetTitle(int index, string title) { _Titles[index] = title; }

        public void SetVisible(int index, bool visible) { _Visibles[index] = visible; }

        public string GetTitle(int index)
        {
            string title;
            return _Titles.TryGetValue(index, out title) ? title : Title;
        }

        public bool GetVisible(int index)
        {
            bool visible;
            return _Visibles.TryGetValue(index, out visible) ? visible : Visible;
        }

        public Bitmap GetBmp(int index) { return Bitmap; }

        public bool Valid() { return Errors.Count == 0; }

        public LannolorSePfsBase GetChild(int index) { return Children[index]; }

        public LannolorSePfsBase GetProperty(int index) { return Properties[index]; }

        public int GetError(ref string message, int cursor) { return Next(Errors, ref message, cursor); }

        public int GerExtendError(ref string message, int cursor) { return Next(ExtendErrors, ref message, cursor); }

        public int GetWarning(ref string message, int cursor) { return Next(Warnings, ref message, cursor); }

        public void EnableUndo(bool enable) { UndoEnabled = enable; }

        /// <summary>Puts message number cursor into message and returns the next cursor, or -1 when there is none.</summary>
        private static int Next(List<string> messages, ref string message, int cursor)
        {
            if (cursor < 0 || cursor >= messages.Count)
                return -1;
            message = messages[cursor];
            return cursor + 1;
        }
    }
}
