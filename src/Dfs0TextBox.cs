/*
 * A text box shows a hover tooltip with a dfs file's name and the names of the items selected in
 * it. On hover, it first looks for a selection through its data bindings, using reflection. If
 * there is none, it uses the stored DfsSelectionData. It then builds the text with the static
 * GetToolTipText, which opens the file, turns 1-based item numbers into item names and closes the
 * file again.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Permissions;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.SetupEditorEx.Data;
using System.Reflection;
using System.IO;

namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// Text box displaying Dfs0 item names as tool tip.
    /// </summary>
    public class Dfs0TextBox : TextBox
    {
        /// <summary>
        /// Owned by this control and disposed together with it.
        /// </summary>
        private ToolTip m_ToolTip;

        /// <summary>
        /// Constructor
        /// </summary>
        public Dfs0TextBox()
        {
            m_ToolTip = CreateTooltip();
            ToolTipLoaded = false;
            // Must run after m_ToolTip exists, because the property wraps its Active flag; this
            // turns on the tooltip that CreateTooltip left inactive.
            ToolTipActive = true;
            MouseHover += new EventHandler(Dfs0TextBox_MouseHover);
            Disposed += (sender, e) => m_ToolTip.Dispose();
        }

        /// <summary>
        /// Gets or sets whether tool tip is active or not.
        /// </summary>
        [DefaultValue(false)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Boolean ToolTipActive
        {
            get { return m_ToolTip.Active; }
            set { m_ToolTip.Active = value; }
        }

        /// <summary>
        /// Gets or sets the dfs selection.
        /// </summary>
        [DefaultValue(false)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LannolorSeDfsSelection DfsSelectionData { get; set; }

        private Boolean ToolTipLoaded { get; set; }

        /// <summary>
        /// Updates the tool tip.
        /// </summary>
        /// <param name="dfsSelection"></param>
        public void UpdateToolTip(LannolorSeDfsSelection dfsSelection)
        {
            // A null selection leaves the current tooltip text unchanged.
            if (dfsSelection == null)
                return;

            // This path has no file check of its own; a missing file still gives a tooltip such as
            // "flow.dfs0:\nFile is not found!".
            var lText = GetToolTipText(dfsSelection.FilePath, dfsSelection.SelectedItems);
            m_ToolTip.SetToolTip(this, lText);
            ToolTipLoaded = true;
        }

        /// <summary>
        /// Raised when the mouse is hovering over.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Dfs0TextBox_MouseHover(Object sender, EventArgs e)
        {
            LannolorSeDfsSelection bindingDfsSelection = GetBindingDfsSelection();

            // Active if clicked
            if (ToolTipActive == false)
                return;

            // A selection read from the bindings takes precedence over the stored
            // DfsSelectionData.
            var dfsSel = bindingDfsSelection ?? DfsSelectionData;

            // Clears the text when no file is available, so names from an earlier file are not
            // shown.
            if (dfsSel == null || File.Exists(dfsSel.FilePath) == false)
            {
                m_ToolTip.SetToolTip(this, String.Empty);
                return;
            }

            // Update tool tip
            String lText = GetToolTipText(dfsSel);
            m_ToolTip.SetToolTip(this, lText);
            // Stores the resolved selection, so a later hover can fall back to it when the
            // bindings yield nothing.
            DfsSelectionData = dfsSel;
            ToolTipLoaded = true;
        }

        /// <summary>
        /// Creates a tool tip.
        /// </summary>
        /// <returns></returns>
        private static ToolTip CreateTooltip()
        {
            var toolTip = new ToolTip();

            // Times are in milliseconds, so the tip stays up for 30 seconds and appears 50 ms
            // after hovering starts.
            toolTip.AutoPopDelay = 30000;
            toolTip.InitialDelay = 50;
            toolTip.ReshowDelay = 10;
            toolTip.ShowAlways = true;
            toolTip.Active = false;

            return toolTip;
        }

        /// <summary>
        /// Gets the binding dfs selection.
        /// </summary>
        /// <returns></returns>
        public LannolorSeDfsSelection GetBindingDfsSelection()
        {
            LannolorSeDfsSelection bindingDfsSelection = null;

            // Only bindings whose source is a BindingSource are used; the bound member of its
            // Current item is read by reflection, the first value that is a LannolorSeDfsSelection
            // wins, and null is returned if none is found.
            foreach (Binding textBoxBind in DataBindings)
            {
                var bindingSource = textBoxBind.DataSource as BindingSource;
                if (bindingSource == null)
                    continue;

                var bindingObject = bindingSource.Current;
                if (bindingObject != null)
                {
                    var dataSourceType = bindingObject.GetType();
                    var bindingMemberInfo = textBoxBind.BindingMemberInfo;
                    var propertyInfo = dataSourceType.GetProperty(bindingMemberInfo.BindingMember);

                    if (propertyInfo != null)
                    {
                        bindingDfsSelection = propertyInfo.GetValue(bindingObject, null) as LannolorSeDfsSelection;
                        if (bindingDfsSelection != null)
                            break;
                    }
                }
            }

            return bindingDfsSelection;
        }

        /// <summary>
        /// Gets the tool tip text.
        /// </summary>
        /// <param name="dfsSelection"></param>
        /// <returns></returns>
        public static String GetToolTipText(LannolorSeDfsSelection dfsSelection)
        {
            // dfsSelection must not be null, since its members are read directly.
            return GetToolTipText(dfsSelection.FilePath, dfsSelection.SelectedItems);
        }

        /// <summary>
        /// Gets the tool tip text.
        /// </summary>
        /// <param name="filename"></param>
        /// <param name="itemNumbers"></param>
        /// <returns></returns>
        public static String GetToolTipText(String filename, Int32[] itemNumbers)
        {
            var lText = String.Empty;

            // A blank name yields an empty tooltip rather than a bare colon.
            if (String.IsNullOrWhiteSpace(filename))
                return String.Empty;

            lText += Path.GetFileName(filename);
            lText += ":";

            if (File.Exists(filename) == false)
                return lText + "\nFile is not found!";

            IDfsFile lDfsFile = null;
            try
            {
                if (!String.IsNullOrEmpty(filename))
                    lDfsFile = DfsFileFactory.DfsGenericOpen(filename);
                else
                    return lText + "\nFile is not in dfs format!";

                var lItemsText = String.Empty;

                // Any exception in this block, such as a null itemNumbers or a failed open, is
                // caught below and produces an empty string.
                foreach (var lItemNumber in itemNumbers)
                {
                    // Entries of -1 are skipped and add no name.
                    if (lItemNumber == -1)
                        continue;

                    // With 3 items in the file, {1,3} gives "flow.dfs0:\nName1\nName3" and {4}
                    // gives "Item number out of bound". With {1,4}, the plural message is returned
                    // and the names collected so far are dropped.
                    if (lItemNumber > 0 && lItemNumber <= lDfsFile.ItemInfo.Count)
                    {
                        var lItem = lDfsFile.ItemInfo[lItemNumber - 1]; // Item numbers start at '1' in setup
                        lItemsText = lItemsText + "\n" + lItem.Name;
                    }
                    else
                    {
                        if (itemNumbers.GetLength(0) > 1)
                            return lText + "\nItem numbers out of bounds";
                        return lText + "\nItem number out of bound";
                    }
                }

                lText += lItemsText;
            }
            catch
            {
                return String.Empty;
            }
            finally
            {
                // Runs on every exit after the open, including the early returns inside the loop,
                // so the file is always closed.
                if (lDfsFile != null)
                    lDfsFile.Close();
            }

            return lText;
        }
    }
}
