/*
 * Adapts one LannolorSeProperty to the PropertyDescriptor contract so a property grid can read,
 * edit, reset and persist it. Reads go through GetValue: it returns the child list when there is
 * one, and otherwise converts a unit-bearing number out of its base unit and hands it back as
 * formatted text. SetValue runs the reverse conversion before storing. Name, category, read-only
 * and browsable flags come straight from the wrapped property. The unit text is built once in the
 * constructor and appended to the description.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.SetupEditorEx.Gui
{
	/// 
	/// Represents a custom Property Descriptor.
	/// 
	public class LannolorSePropertyDescriptor : PropertyDescriptor
	{
		/// 
		/// Holds the custom Property.
		/// 
		protected LannolorSeProperty m_CustomProperty;

        /// <summary>
        /// Unit text for this parameter; when it is null or empty, Description shows the plain
        /// description alone.
        /// </summary>
        private string unitStr;

		/// 
		/// Initializes a new instance of the <see cref="LannolorSePropertyDescriptor" /> class.
		/// 
		/// The custom Property.
		/// An array of type <see cref="Attribute" /> containing the attributes.
		public LannolorSePropertyDescriptor(
			LannolorSeProperty myProperty,
			Attribute[] attrs) : base(myProperty.Name, attrs)
		{
			if (myProperty == null)
			{
				m_CustomProperty = null;
			}
			else
			{
				m_CustomProperty = myProperty;
			}
            // The unit text is fixed here, so later changes to EUMItem or EUMUnit do not reach
            // Description.
            this.unitStr = LannolorSeUtil.GetEumItemString(myProperty.EUMItem, myProperty.EUMUnit);
        }

		#region reimplemented members of PropertyDescriptor
		/// 
		/// When overridden in a derived class,
		/// indicates whether resetting the
		/// <paramref name="component" />
		/// will change its value.
		/// </summary>
		/// <param name="component">A <see cref="T:System.ComponentModel.PropertyDescriptor" /> that represents the component to test for reset capability.</param>
		/// <returns>
		/// <see langword="true" /> if resetting the
		/// <paramref name="component" />
		/// changes its value; otherwise, <see langword="false" />.
		/// </returns>
		public override bool CanResetValue(
			object component)
		{
			// A default value or a default type is enough to offer Reset, although ResetValue
			// itself only copies DefaultValue.
			if (m_CustomProperty.DefaultValue != null ||
				m_CustomProperty.DefaultType != null)
				return true;
			else
				return false;
		}

		/// 
		/// When overridden in a derived class,
		/// gets the type of the component this
		/// property is bound to.
		/// 
		public override Type ComponentType
		{ get { return this.GetType(); } }

		/// 
		/// When overridden in a derived class,
		/// gets the current value of the property on
		/// a component.
		/// 
		public override object GetValue(
			object component)
		{
            // A property with children is shown as an expandable node: on every read it is forced
            // browsable with no label style, and the child list is returned in place of the value.
            if (m_CustomProperty.Children.Count > 0)
            {
                m_CustomProperty.IsBrowsable = true;
                m_CustomProperty.BrowsableLabelStyle = LabelStyle.None;
                return m_CustomProperty.Children;
            }
            else
            {
                // Conversion applies only when an item is set and the unit is nonzero. The value
                // is parsed through its string form, so any numeric type or numeric text
                // qualifies.
                if (m_CustomProperty.EUMItem != eumItem.eumIItemUndefined && m_CustomProperty.EUMUnit != 0)
                {
                    double dV;
                    if (double.TryParse(m_CustomProperty.Value.ToString(), out dV))
                    {
                        double dValue;
                        EUMWrapper.eumConvertToUserUnit((int)m_CustomProperty.EUMItem, (int)m_CustomProperty.EUMBaseUnit, dV, out dValue);
                        // The converted number comes back as a string in Format, not in the stored
                        // type. A value that does not parse is returned unchanged.
                        return dValue.ToString(m_CustomProperty.Format);
                    }
                    else
                        return m_CustomProperty.Value;
                }
                else
                {
                    // Without units, only double and float values are formatted, and only when
                    // Format is set; for example, 2.5 with Format "F3" shows as "2.500".
                    if (m_CustomProperty.Value.GetType() == typeof(double) && !string.IsNullOrEmpty(m_CustomProperty.Format))
                    {
                        double dV = (double)m_CustomProperty.Value;
                        return dV.ToString(m_CustomProperty.Format);
                    }
                    if (m_CustomProperty.Value.GetType() == typeof(System.Single) && !string.IsNullOrEmpty(m_CustomProperty.Format))
                    {
                        float dV = (System.Single)m_CustomProperty.Value;
                        return dV.ToString(m_CustomProperty.Format);
                    }
                    return m_CustomProperty.Value;
                }
            }
		}

		/// 
		/// When overridden in a derived class,
		/// gets a value indicating whether this
		/// property is read-only.
		/// 
		public override bool IsReadOnly
		{ get { return m_CustomProperty.IsReadOnly; } }

		/// 
		/// When overridden in a derived class,
		/// gets the type of the property.
		/// 
		public override Type PropertyType
		{ get { return m_CustomProperty.Type; } }

		/// 
		/// When overridden in a derived class,
		/// resets the value for this
		/// property of the component to the default value.
		/// 
		public override void ResetValue(object component)
		{
			m_CustomProperty.Value = m_CustomProperty.DefaultValue;
			// Raising ValueChanged here, as SetValue does, makes listeners treat a reset like an
			// edit.
			OnValueChanged(component, EventArgs.Empty);
		}

        public override void SetValue(object component, object value)
        {
            // Mirrors GetValue: the grid's entry, usually the formatted text, is parsed and
            // converted back to the base unit before it is stored.
            if (m_CustomProperty.EUMItem != eumItem.eumIItemUndefined && m_CustomProperty.EUMUnit != 0)
            {
                double dV;
                double dValue = 0;
                if (double.TryParse(value.ToString(), out dV))
                {
                    EUMWrapper.eumConvertFromUserUnit((int)m_CustomProperty.EUMItem, (int)m_CustomProperty.EUMBaseUnit, dV, ref dValue);
                    // ChangeType keeps the stored value's existing runtime type, so an int
                    // property receives the converted double rounded back to an int.
                    m_CustomProperty.Value = Convert.ChangeType(dValue, m_CustomProperty.Value.GetType());
                }
                else
                    m_CustomProperty.Value = value;
            }
            else
                m_CustomProperty.Value = value;


            OnValueChanged(component, EventArgs.Empty);
        }

		/// 
		/// When overridden in a derived class,
		/// determines a value indicating whether the value of this
		/// property needs to be persisted.
		/// </summary>
		/// <param name="component">A <see cref="T:System.ComponentModel.PropertyDescriptor" /> that represents the component to test for reset capability.</param>
		/// <returns>
		/// <see langword="true" /> if the property should be persisted; otherwise, <see langword="false" />.
		/// </returns>
		public override bool ShouldSerializeValue(object component)
		{
			object objValue = m_CustomProperty.Value;
			if (m_CustomProperty.DefaultValue != null && objValue != null)
			{
				// The value is persisted only when a default exists and the current value is not
				// Equals to it. A null value or a null default is never persisted.
				return !objValue.Equals(m_CustomProperty.DefaultValue);
			}
			return false;
		}
		#endregion reimplemented members of PropertyDescriptor

		#region Descriptor_EntryProperties
        /// 
		/// Gets the description of the member, followed by the unit text
		/// when there is one.
		/// 
		/// </value>
		public override string Description
		{
            get
            {
                // A non-empty unit text goes on its own line below the description.
                if (string.IsNullOrEmpty(this.unitStr))
                    return m_CustomProperty.Description;
                else
                    return m_CustomProperty.Description + "\n" + this.unitStr;
            }
		}

		/// 
		/// Gets the category name of this member.
		/// 
		/// </value>
		public override string Category
		{ get { return m_CustomProperty.Category; } }

		/// 
		/// Gets the friendly name that can be displayed to users in the Properties
		/// Explorer.
		/// 
		/// 
		/// The name to display to users.
		/// </returns>
		public override string DisplayName
		{ get { return m_CustomProperty.Name; } }

		/// 
		/// Gets a value indicating whether this property should be shown
		/// in the Properties Explorer.
		/// 
		/// <value>
		/// <see langword="true" /> if the property should be shown in the Properties
		/// Explorer; otherwise, <see langword="false" />.
		/// </value>
		public override bool IsBrowsable
		{ get { return m_CustomProperty.IsBrowsable; } }
		#endregion Descriptor_EntryProperties

		/// 
		/// Gets the custom attribute.
		/// 
		public LannolorSeProperty CustomProperty
		{
			// Gives callers access to the wrapped property's fields that the descriptor does not
			// pass through.
			get { return m_CustomProperty; }
		}
	}

}
