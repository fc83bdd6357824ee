/*
 * A drop-down list editor for the property grid. Attributes on a property supply the list's data
 * source and its display member, and a value-member attribute supplies the member whose value is
 * returned. EditValue binds the editor's one ListBox to that source and preselects the current
 * value. It opens the list through the editor service and closes it as soon as the selection
 * changes. The result is either the selected item or the value of its value-member property.
 */
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System;
using System.ComponentModel;

namespace LANNOLOR.SetupEditorEx.Gui
{
    #region Class LannolorSeUIListboxEditor
    [AttributeUsage(AttributeTargets.Property)]
    public class LannolorSeUIListboxDatasource : Attribute
    {
        private object m_DataSource;

        /// <summary>
        /// Only the reference held at construction is stored. Later changes inside that same list
        /// are seen, but a new object assigned to the caller's variable is not.
        /// </summary>
        public LannolorSeUIListboxDatasource(ref object datasource)
        {
            m_DataSource = datasource;
        }

        public object Value
        {
            get { return m_DataSource; }
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class LannolorSeUIListboxDisplayMember : Attribute
    {
        /// <summary>
        /// Name of the item property shown as text for each list entry.
        /// </summary>
        private string m_DisplayMember;

        /// <param name="displayMember">The name of a property of an items in the datasource list that
        /// should be used for displaying. E,g, eumItem.Description ("Vertical:S-Coordinate -> vertical,S-Coordinate"
        /// see LANNOLOR.Generic.MikeZero.eumItemGroup class
        /// </param>
	    public LannolorSeUIListboxDisplayMember(string displayMember)
	    {	
		    m_DisplayMember = displayMember;
	    }
	 
	    /// <summary>
	    /// Unlike the data source, this can be changed after construction.
	    /// </summary>
	    public string Value
	    {
		    get {return m_DisplayMember;}
            set { m_DisplayMember = value; }
	    }
    }

    /// <summary>
    /// A UITypeEditor class which provides the user with a drop down box of specified entities from
    /// which to choose a property value.
    /// </summary>
    public class LannolorSeUIListboxEditor : UITypeEditor
    {
        /// <summary>
        /// One ListBox per editor instance, rebound on every edit.
        /// </summary>
        private ListBox m_ListBox;
        /// <summary>
        /// Set on each edit, so that OnSelectedIndexChanged can close the drop-down that is
        /// currently open.
        /// </summary>
        private IWindowsFormsEditorService m_EditorService;

        public LannolorSeUIListboxEditor()
        {
            m_ListBox = new ListBox();
            m_ListBox.BorderStyle = BorderStyle.None;
            m_ListBox.IntegralHeight = true;
            // The ListBox has no parent form, so it needs its own BindingContext. Without it,
            // DataSource, DisplayMember and SelectedValue binding would not take effect.
            m_ListBox.BindingContext = new BindingContext();
            m_EditorService = null;
        }

        /// <summary>
        /// Unlike the modal editors, this does not check whether the property is read-only.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if ((context != null) && (context.Instance != null))
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return UITypeEditorEditStyle.None;
        }

        [RefreshProperties(RefreshProperties.All)]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if ((context == null) || (provider == null) || (context.Instance == null))
            {
                return base.EditValue(context, provider, value);
            }

            // Without the Windows Forms editor service there is no way to drop the list down, so
            // the value stays unchanged.
            m_EditorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (m_EditorService == null)
            {
                return base.EditValue(context, provider, value);
            }

            // Only descriptors of type LannolorSePropertyDescriptor with a non-null CustomProperty
            // are edited. Anything else keeps its value.
            LannolorSePropertyDescriptor pd = context.PropertyDescriptor as LannolorSePropertyDescriptor;
            if (pd == null)
                return base.EditValue(context, provider, value);

            ILannolorSePropertyItem currentProperty = pd.CustomProperty;
            if (currentProperty == null)
                return base.EditValue(provider, value);

            //Data Source for ListBox    
            LannolorSeUIListboxDatasource ListboxDataSrc = (LannolorSeUIListboxDatasource)(pd.Attributes[typeof(LannolorSeUIListboxDatasource)]);
            LannolorSeUIListboxValueMember ValueMemberAttr = (LannolorSeUIListboxValueMember)(pd.Attributes[typeof(LannolorSeUIListboxValueMember)]);
            LannolorSeUIListboxDisplayMember DisplayMemberAttr = (LannolorSeUIListboxDisplayMember)(pd.Attributes[typeof(LannolorSeUIListboxDisplayMember)]);
            // The data source must implement IList. A missing or non-list source keeps the value
            // unchanged.
            if ((ListboxDataSrc == null) || (ListboxDataSrc.Value == null) || !(ListboxDataSrc.Value is System.Collections.IList))
            {
                return base.EditValue(context, provider, value);
            }

            this.m_ListBox.DataSource = ListboxDataSrc.Value;
            if (DisplayMemberAttr != null && !string.IsNullOrEmpty(DisplayMemberAttr.Value))
                m_ListBox.DisplayMember = DisplayMemberAttr.Value;
            // With a value member, the current value is matched against each item's member, for
            // example an item's Key. Without one, it is matched against the items themselves.
            if (ValueMemberAttr != null && !string.IsNullOrEmpty(ValueMemberAttr.Value))
            {
                m_ListBox.ValueMember = ValueMemberAttr.Value;
                m_ListBox.SelectedValue = value; //last value is initial value
            }
            else
            {
                m_ListBox.SelectedItem = value; //last value is initial value
            }

            m_ListBox.SelectedIndexChanged += new System.EventHandler(OnSelectedIndexChanged);
            // DropDownControl blocks until the drop-down closes, either by a selection or by the
            // user clicking away.
            m_EditorService.DropDownControl(this.m_ListBox);
            m_ListBox.SelectedIndexChanged -= new System.EventHandler(OnSelectedIndexChanged);

            // A SelectedIndex of -1 means nothing is selected, so the original value is returned.
            if (m_ListBox.SelectedIndex >= 0)
            {
                // With a value member, the member's value is returned, as it was matched above.
                // For example, with a value member "Key", the editor returns SelectedItem.Key read
                // through reflection. Without one, the whole item is returned.
                if (ValueMemberAttr != null && !string.IsNullOrEmpty(ValueMemberAttr.Value))
                {
                    Type t = m_ListBox.SelectedItem.GetType();
                    var output = t.GetProperty(ValueMemberAttr.Value).GetValue(m_ListBox.SelectedItem, null);
                    return output;
                }
                return m_ListBox.SelectedItem;
            }

            return value;
        }

        /// <summary>
        /// Any selection change closes the list at once, so a single click commits the choice.
        /// </summary>
        private void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.m_EditorService != null)
            {
                //We automatically close when the user selects an item.
                this.m_EditorService.CloseDropDown();
            }
        }
    }
    #endregion
}
