/*
 * A modal property-grid editor that lets the user pick a file path. It reads a
 * LannolorSeFileDialogAttribute from the property to choose between an open and a save dialog and
 * to set the filter, the start folder and the default extension. It then shows the dialog and
 * returns the chosen path, or the previous value if the user cancels.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using LANNOLOR.Generic.MikeZero.DFS;
using System.Drawing.Design;

namespace LANNOLOR.SetupEditorEx.Gui
{
    public class LannolorSeUIFileDialogEditor : UITypeEditor
    {
        #region Methods

        /// <summary>
        /// Method which returns the edit style;
        /// UITypeEditorEditStyle.Modal (like a messagebox - user can't do anything in application)
        /// UITypeEditorEditStyle.DropDown (like a combobox dropdown)
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if ((context != null) && (context.Instance != null) && !context.PropertyDescriptor.IsReadOnly)
            {
                return UITypeEditorEditStyle.Modal;
            }

            return UITypeEditorEditStyle.None;
        }

        /// <summary>
        /// Method which edits the value of our property item
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if ((context == null) || (provider == null) || (context.Instance == null))
            {
                return base.EditValue(context, provider, value);
            }

            // Without this attribute there is nothing to configure a dialog with, so the value
            // stays unchanged, as in the other fallbacks.
            LannolorSeFileDialogAttribute FileDlgAttr = (LannolorSeFileDialogAttribute)(context.PropertyDescriptor.Attributes[typeof(LannolorSeFileDialogAttribute)]);
            if (FileDlgAttr == null)
            {
                return value;
            }

            FileDialog w32Dialog = null;
            if (FileDlgAttr.DialogType == FileDialogType.LoadFileDialog)
            {
                w32Dialog = new OpenFileDialog();
            }
            else if (FileDlgAttr.DialogType == FileDialogType.SaveFileDialog)
            {
                w32Dialog = new SaveFileDialog();
            }
            else
            {
                // A dialog type other than open or save shows nothing and keeps the current value.
                return value;
            }

            // For example, a property displayed as "Input file" gives the title "Select Input
            // file".
            w32Dialog.Title = "Select " + context.PropertyDescriptor.DisplayName;
            // The current value must be a string or null, or this cast throws. An existing path is
            // preselected in the dialog.
            w32Dialog.FileName = (string)value;
            w32Dialog.Filter = FileDlgAttr.Filter;
            w32Dialog.InitialDirectory = FileDlgAttr.InitDir;
            w32Dialog.DefaultExt = FileDlgAttr.DefaultExt; //As associated with a file type (extension)
          
            // ShowDialog blocks until the dialog closes. Only OK replaces the value, and Cancel
            // keeps the old one.
            DialogResult dlg = w32Dialog.ShowDialog();
            if (dlg == DialogResult.OK)
            {
                value = w32Dialog.FileName;
            }
            // The dialog is disposed only after FileName has been read.
            w32Dialog.Dispose();

            return value;
        }

        #endregion
    }
}
