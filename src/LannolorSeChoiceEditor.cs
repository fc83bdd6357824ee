/*
 * Shows a drop-down list of allowed values for a property in the property grid. EditValue takes
 * the choices from the LannolorSeProperty behind the grid's LannolorSePropertyDescriptor,
 * preselects the current value, and then blocks in DropDownControl. SelectedItem, fired on a
 * selection change, closes the drop-down, and EditValue returns the chosen item. A single ListBox
 * is reused across edits, so it is cleared and refilled each time.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

using LANNOLOR.SetupEditorEx.Data;

namespace LANNOLOR.SetupEditorEx.Gui
{
    public class LannolorSeChoiceEditor : UITypeEditor
    {
        private object selectedValue;
        private IWindowsFormsEditorService editorService;

        /// <summary>
        /// Created once per editor instance and reused for every drop-down.
        /// </summary>
        private ListBox listBox = new ListBox();
        
        /// <summary>
        /// Gets the edit style.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public override UITypeEditorEditStyle
        GetEditStyle(ITypeDescriptorContext context)
        {
            // A drop-down is offered only when the grid supplies an object being edited.
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return UITypeEditorEditStyle.None;
        }

        /// <summary>
        /// Edits the value.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="provider">The provider.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        [RefreshProperties(RefreshProperties.All)]
        public override object EditValue(
            ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without a context, provider or instance, the value goes through the base editor,
            // which returns it unchanged.
            if (context == null || provider == null || context.Instance == null)
            {
                return base.EditValue(context, provider, value);
            }

            // access the editor service for later
            this.editorService = (IWindowsFormsEditorService)
                provider.GetService(typeof(IWindowsFormsEditorService));

            // if this service is available, then we can edit this way.
            if (this.editorService != null)
            {
                // The cast assumes the grid describes this property with a
                // LannolorSePropertyDescriptor; any other descriptor throws InvalidCastException.
                LannolorSePropertyDescriptor lannolorPropertyDescriptor = (LannolorSePropertyDescriptor)context.PropertyDescriptor;

                LannolorSeProperty property = lannolorPropertyDescriptor.CustomProperty;

                listBox.Items.Clear();

                // A null or empty Choices collection leaves the list empty, so the drop-down opens
                // with nothing to pick.
                if (property.Choices != null)
                {
                    if (property.Choices.Count > 0)
                    {
                        listBox.Items.AddRange(property.Choices.ToArray());
                    }
                }
                listBox.BorderStyle = BorderStyle.None;
                listBox.IntegralHeight = true;

                if (value != null)
                {
                    // Strings are matched through ListBox.Text, which selects the item whose
                    // displayed text is equal; other values are selected by object equality, and
                    // when nothing matches nothing is preselected.
                    if (value.GetType().Name == "String")
                    {
                        listBox.Text = (string)value;
                    }
                    else 
                    {
                        listBox.SelectedItem = value;
                    }
                }

                // Removing the handler before adding it keeps exactly one subscription on the
                // shared list box, however many edits are made.
                listBox.SelectedIndexChanged -= new EventHandler(SelectedItem);
                listBox.SelectedIndexChanged += new EventHandler(SelectedItem);

                // show this control as a drop down.
                this.editorService.DropDownControl(listBox);

                // retrieve the new value from the control's Text property
                if (listBox.SelectedIndices.Count == 1)
                {
                    // DropDownControl above blocks until the list closes; if exactly one item is
                    // selected, its text becomes the new value.
                    value = listBox.Text;
                }

                // close the drop down
                this.editorService.CloseDropDown();

            }
            // if not, just edit the value using the default implementation.
            else
            {
                return base.EditValue(context, provider, value);
            }

            // return the new control value
            if (listBox.SelectedIndex >= 0)
            {
                // A selected item takes precedence and is returned as the object itself, so
                // non-string choices keep their type; otherwise the incoming value is returned.
                return listBox.SelectedItem;
            }

            return value;
        }

        /// <summary>
        /// Selecteds the item.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void SelectedItem(object sender, EventArgs e)
        {
            // Any selection change closes the drop-down, which releases the DropDownControl call
            // in EditValue.
            if (this.editorService != null)
            {
                // Close the drop down upon customer selection.
                if (listBox.SelectedValue != null)
                {
                    selectedValue = listBox.SelectedValue;
                }

                this.editorService.CloseDropDown();
            }
        }        
    }
}
