// Stand-in for the DevExpress grid, written from this library's callers (src/).
// The base of views, and the small types views hand to their callers.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    /// <summary>Which look a cell is asked for: as painted (Default) or recomputed for a caller (Dirty).</summary>
    public enum GridRowCellState { Default, Dirty }

    /// <summary>A selected cell.</summary>
    public class GridCell
    {
        public GridCell(int rowHandle, GridColumn column)
        {
            RowHandle = rowHandle;
            Column = column;
        }

        public int RowHandle { get; }
        public GridColumn Column { get; }
    }

    /// <summary>A cell's display text, which a view may change.</summary>
    public class CustomColumnDisplayTextEventArgs : EventArgs
    {
        internal CustomColumnDisplayTextEventArgs(GridColumn column, int listSourceRowIndex, object value, string displayText)
        {
            Column = column;
            ListSourceRowIndex = listSourceRowIndex;
            Value = value;
            DisplayText = displayText;
        }

        public GridColumn Column { get; }
        public int ListSourceRowIndex { get; }
        public object Value { get; }
        public string DisplayText { get; set; }
    }

    /// <summary>A view of a grid's data; the grid hands it painting, mouse and keys.</summary>
    public abstract class BaseView : Component
    {
        private int _UpdateLock;

        protected BaseView(GridControl ownerGrid)
        {
            GridControl = ownerGrid;
        }

        public GridControl GridControl { get; private set; }

        /// <summary>Raised for a key pressed on the grid, before the view handles it itself.</summary>
        public event KeyEventHandler KeyDown;

        /// <summary>Raised for a mouse button released over the grid.</summary>
        public event MouseEventHandler MouseUp;

        /// <summary>The name the view is registered under (see GridInfoRegistrator).</summary>
        protected abstract string ViewName { get; }

        internal string RegisteredViewName
        {
            get { return ViewName; }
        }

        /// <summary>Copies the settings (and, if asked, the event handlers) of another view.</summary>
        public abstract void Assign(BaseView v, bool copyEvents);

        public void BeginUpdate()
        {
            _UpdateLock++;
        }

        public void EndUpdate()
        {
            if (_UpdateLock > 0 && --_UpdateLock == 0) Invalidate();
        }

        internal void Invalidate()
        {
            if (_UpdateLock == 0) GridControl?.Invalidate();
        }

        protected virtual ToolTipControlInfo GetToolTipObjectInfoCore(GraphicsCache cache, Point p)
        {
            return null;
        }

        internal ToolTipControlInfo GetToolTipInfo(Point p)
        {
            return GetToolTipObjectInfoCore(new GraphicsCache(), p);
        }

        public abstract void RefreshData();

        internal virtual void Attach(GridControl grid)
        {
            GridControl = grid;
            RefreshData();
        }

        internal virtual void Detach() { }
        internal virtual void Paint(Graphics g, Size size) { }
        internal virtual void MouseDown(Point p) { }
        internal virtual void DoubleClick(Point p) { }
        internal virtual void ProcessKey(KeyEventArgs e) { }

        internal void RaiseKeyDown(KeyEventArgs e)
        {
            KeyDown?.Invoke(this, e);
            if (!e.Handled) ProcessKey(e);
        }

        internal void RaiseMouseUp(MouseEventArgs e)
        {
            MouseUp?.Invoke(this, e);
        }
    }
}
