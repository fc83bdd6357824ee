/*
 * Lists the validation messages of a setup tree and lets the user jump to their source; the file
 * also provides a progress bar that prints its percentage. SetData clears the list and walks the
 * tree from PfsRoot twice, first for errors and then for warnings, so every error appears above
 * every warning. Each entry keeps the node it came from, and a double-click passes that node to
 * LannolorSeErrorListViewDoubleClick. AddSuccessMessage follows SetData and adds its line only
 * when nothing was found.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Reflection;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.BandedGrid;

using LANNOLOR.SetupEditorEx.Data;
using LANNOLOR.SetupEditorEx.Gui.Properties;

namespace LANNOLOR.SetupEditorEx.Gui
{
    public class LannolorSeErrorListView : ListBox, IHelpProvider
    {
        /// <summary>
        /// Pairs the displayed text with its source node; ToString supplies the text the ListBox
        /// shows.
        /// </summary>
        private class ListItemObject
        {
            public ListItemObject(string s, LannolorSePfsBase pfs)
            {
                this.Text = s;
                this.Pfs = pfs;
            }

            public string Text
            {
                get;
                set;
            }

            public LannolorSePfsBase Pfs
            {
                get;
                set;
            }

            public override string ToString()
            {
                return Text;
            }
        }

        #region Event

        public event EventHandler<PfsEventArgs> LannolorSeErrorListViewDoubleClick;

        #endregion
        
        /// <summary>
        /// Hidden from the designer and from serialization; SetData leaves the list unchanged while
        /// this is null.
        /// </summary>
        [Browsable(false)]
        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LannolorSePfsGlobalBase PfsRoot { get; set; }

        [Browsable(false)]
        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IHelpProvider HelpProvider { get; set; }

        /// <summary>
        /// Help requests are forwarded to HelpProvider; without one, no help ID is supplied.
        /// </summary>
        bool IHelpProvider.GetHelpID(Control ctrl, ref int helpID)
        {
            if (this.HelpProvider == null)
                return false;

            return this.HelpProvider.GetHelpID(ctrl, ref helpID);
        }

        /// <summary>
        /// Create a new instance of the LannolorSeErrorListView class
        /// </summary>
        public LannolorSeErrorListView()
        {
            HelpProvider = null;                      
        }

        public void SetData()
        {
            if (PfsRoot == null)
                return;

            Items.Clear();

            AddErrorMessage(PfsRoot);
            AddWarningMessage(PfsRoot);
        }

        /// <summary>
        /// Recursively visits property nodes first and then child nodes, adding each node's errors
        /// and extended-validation errors before descending into it. A node that is visible under
        /// neither index 0 nor index 5 has its whole subtree skipped; its own messages come from
        /// its parent's pass.
        /// </summary>
        private void AddErrorMessage(LannolorSePfsBase pfs)
        {
            if (! (pfs.GetVisible(0) || pfs.GetVisible(5)))
                return;

            string mess = string.Empty;
            int i;
            string s;

            LannolorSePfsBase child;
            int j, k;
            int n = pfs.PropertyCount;
            for (i = 0; i < n; ++i)
            {
                child = pfs.GetProperty(i);

                // GetError fills mess and returns the cursor for the next call, or -1 when there
                // are no more; the loop starts at 0 and feeds each returned cursor back in.
                for (j = 0; (k = child.GetError(ref mess, j)) != -1; j = k)
                {
                    s = GetPfsTitle(child) + ": " + mess;
                    Items.Add(new ListItemObject(s, child));
                }

                for (j = 0; (k = child.GerExtendError(ref mess, j)) != -1; j = k)
                {
                    s = GetPfsTitle(child) + " extended validation: " + mess;
                    Items.Add(new ListItemObject(s, child));
                }

                AddErrorMessage(child);
            }

            int m = pfs.ChildCount;
            for (i = 0; i < m; ++i)
            {
                LannolorSePfsBase branch = pfs.GetChild(i);

                for (j = 0; (k = branch.GetError(ref mess, j)) != -1; j = k)
                {
                    s = GetPfsTitle(branch) + ": " + mess;
                    Items.Add(new ListItemObject(s, branch));
                }

                for (j = 0; (k = branch.GerExtendError(ref mess, j)) != -1; j = k)
                {
                    s = GetPfsTitle(branch) + " extended validation: " + mess;
                    Items.Add(new ListItemObject(s, branch));
                }

                AddErrorMessage(branch);
            }
        }

        /// <summary>
        /// Same walk as AddErrorMessage but for warnings only, and here a subtree is pruned
        /// whenever visibility index 0 is false.
        /// </summary>
        private void AddWarningMessage(LannolorSePfsBase pfs)
        {
            if (!pfs.GetVisible(0))
                return;

            string mess = string.Empty;
            int i;
            string s;

            LannolorSePfsBase child;
            int j, k;
            int n = pfs.PropertyCount;
            for (i = 0; i < n; ++i)
            {
                child = pfs.GetProperty(i);

                for (j = 0; (k = child.GetWarning(ref mess, j)) != -1; j = k)
                {
                    s = GetPfsTitle(child) + ": " + mess;
                    Items.Add(new ListItemObject(s, child));
                }

                AddWarningMessage(child);
            }

            int m = pfs.ChildCount;
            for (i = 0; i < m; ++i)
            {
                LannolorSePfsBase branch = pfs.GetChild(i);

                for (j = 0; (k = branch.GetWarning(ref mess, j)) != -1; j = k)
                {
                    s = GetPfsTitle(branch) + ": " + mess;
                    Items.Add(new ListItemObject(s, branch));
                }

                AddWarningMessage(branch);
            }
        }

        /// <summary>
        /// Adds the success line, linked to the root's first child, only when the root is visible
        /// and the list is empty.
        /// </summary>
        public void AddSuccessMessage()
        {
            if (PfsRoot == null || PfsRoot.GetVisible(0) == false)
                return ;

            if (Items.Count > 0)
                return ;

            Items.Add( new ListItemObject(Resources.ErrListView_ExtendValidationSucceed, PfsRoot.GetFirstChild()) );
        }

        /// <summary>
        /// Raises the DoubleClick event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDoubleClick(EventArgs e)
        {
            // The base call runs first, so ordinary DoubleClick handlers still fire even when no
            // node is linked.
            base.OnDoubleClick(e);            

            ListItemObject lio = (ListItemObject)this.SelectedItem;
            if (lio == null || lio.Pfs == null || this.LannolorSeErrorListViewDoubleClick == null)
            {
                return;
            }

            this.LannolorSeErrorListViewDoubleClick(this, new PfsEventArgs(lio.Pfs));
        }

        /// <summary>
        /// Prefers title index 5 and falls back to index 0 when that one is empty.
        /// </summary>
        private string GetPfsTitle(LannolorSePfsBase pfs)
        {
            string s = pfs.GetTitle(5);
            if (string.IsNullOrEmpty(s))
                s = pfs.GetTitle(0);

            return s;
        }
    }

    public class PfsEventArgs : EventArgs
    {
        public LannolorSePfsBase Pfs { get; set; }

        public PfsEventArgs(LannolorSePfsBase pfs)
        {
            this.Pfs = pfs;
        }
    }

    public class LannolorSeProgressBar : ProgressBar
    {
        private Graphics g;
        /// <summary>
        /// Tracks whether g holds a Graphics object for the current window handle.
        /// </summary>
        private bool IsHandleCreated;

        private const int WM_PAINT = 0x000F;

        /// <summary>
        /// The percentage is truncated by integer division: Value 37 of Maximum 200 gives 3700 /
        /// 200 = 18, shown centred as "18%".
        /// </summary>
        private void DrawText()
        {
            // Set Text
            int Precent = this.Value * 100 / this.Maximum;
            string text = Precent.ToString("0") + "%";

            // declare string size
            SizeF stringSize = new SizeF();
            // measure size
            stringSize = this.g.MeasureString(text, this.Font, this.Width, StringFormat.GenericDefault);
            // draw
            this.g.DrawString(text, this.Font, Brushes.Black, (this.Width - stringSize.Width) / 2, (this.Height - stringSize.Height) / 2);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // create the graphics object
            this.g = Graphics.FromHwnd(this.Handle);
            this.IsHandleCreated = true;
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            base.OnHandleDestroyed(e);
            // clean up
            this.g.Dispose();
            this.IsHandleCreated = false;
        }

        protected override void WndProc(ref Message m)
        {
            // The native paint runs first, and the text is then drawn over the finished bar.
            base.WndProc(ref m);

            switch (m.Msg)
            {
                case WM_PAINT:
                    {
                        if (IsHandleCreated)
                            DrawText();
                    }
                    break;
            }

        }
    }
}
