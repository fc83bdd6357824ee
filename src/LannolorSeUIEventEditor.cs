/*
 * A property-grid editor that shows a modal button and, when clicked, calls a delegate taken from
 * the property's LannolorSeDelegateAttribute. It passes the property descriptor as the sender.
 * Whatever the delegate returns becomes the edited value. The delegate and the sender are stored
 * in fields on the first edit, so later edits through the same editor instance reuse them.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using LANNOLOR.Generic.MikeZero.DFS;
using System.Drawing.Design;
using System.Xml.XPath;

namespace LANNOLOR.SetupEditorEx.Gui
{
    #region DEPRECATED

    public class LannolorSeUIEventEditor : UITypeEditor
    {
        #region Methods

        /// <summary>
        /// Method which returns the edit style;
        /// UITypeEditorEditStyle.Modal (like a messagebox - user can't do anything in application)
        /// UITypeEditorEditStyle.DropDown (like a combobox dropdown)
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // The button only appears for a writable property on a real instance. Otherwise None
            // hides the editor entirely.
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
            // The base UITypeEditor.EditValue returns the value unchanged, so the property keeps
            // its old value here.
            if ((context == null) || (provider == null) || (context.Instance == null))
            {
                return base.EditValue(context, provider, value);
            }

            // The attribute is looked up only once per editor instance. After that the cached
            // delegate is called directly.
            if (m_MethodDelegate == null)
            {
                LannolorSeDelegateAttribute DelAttr = (LannolorSeDelegateAttribute)(context.PropertyDescriptor.Attributes[typeof(LannolorSeDelegateAttribute)]);
                m_MethodDelegate = DelAttr.GetMethod;
            }

            if (m_Sender == null)
                m_Sender = context.PropertyDescriptor as LannolorSePropertyDescriptor;

            // The second argument is always null. The delegate's result replaces the property
            // value, even when it is null.
            return m_MethodDelegate(m_Sender, null);
        }

        #endregion

        #region Variables

        /// <summary>
        /// Filled lazily in EditValue from the property's LannolorSeDelegateAttribute.
        /// </summary>
        protected LannolorSeUIEventEditorOnClick m_MethodDelegate = null;
        protected LannolorSePropertyDescriptor m_Sender;

        #endregion
    }

    #endregion
}
