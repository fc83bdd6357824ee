/*
 * A list of LannolorSeProperty that a PropertyGrid shows as its selected object: it describes
 * itself with one LannolorSePropertyDescriptor per property, carrying that property's attributes.
 * A property with children is shown as an expandable node through LannolorSeBrowsableTypeConverter
 * with its label style, and a yes/no property through LannolorSeBooleanTypeConverter, unless the
 * caller put another converter on it. The label style is kept in the property's attributes from
 * its first description on, since the descriptor resets BrowsableLabelStyle to None on every read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace LANNOLOR.SetupEditorEx.Gui
{
    public class LannolorSePropertyCollection : List<LannolorSeProperty>, ICustomTypeDescriptor
    {
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            var descriptors = new List<PropertyDescriptor>();
            foreach (LannolorSeProperty property in this)
            {
                var descriptor = new LannolorSePropertyDescriptor(property, GetAttributes(property));
                if (attributes == null || descriptor.Attributes.Contains(attributes))
                    descriptors.Add(descriptor);
            }
            return new PropertyDescriptorCollection(descriptors.ToArray());
        }

        private static Attribute[] GetAttributes(LannolorSeProperty property)
        {
            if (property.Children.Count > 0 && !property.Attributes.OfType<LannolorSeBrowsableTypeConverter.LannolorSeBrowsableLabelStyleAttribute>().Any())
                property.Attributes.Add(new LannolorSeBrowsableTypeConverter.LannolorSeBrowsableLabelStyleAttribute(property.BrowsableLabelStyle));
            var attributes = new List<Attribute>(property.Attributes);
            attributes.Add(new BrowsableAttribute(property.IsBrowsable));
            if (!attributes.OfType<TypeConverterAttribute>().Any())
            {
                if (property.Children.Count > 0)
                    attributes.Add(new TypeConverterAttribute(typeof(LannolorSeBrowsableTypeConverter)));
                else if (property.Type == typeof(bool))
                    attributes.Add(new TypeConverterAttribute(typeof(LannolorSeBooleanTypeConverter)));
            }
            return attributes.ToArray();
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }

        public string GetClassName() { return TypeDescriptor.GetClassName(this, true); }

        public string GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }

        public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }

        public EventDescriptor GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }

        public PropertyDescriptor GetDefaultProperty() { return TypeDescriptor.GetDefaultProperty(this, true); }

        public object GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }

        public EventDescriptorCollection GetEvents() { return TypeDescriptor.GetEvents(this, true); }

        public EventDescriptorCollection GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }

        public object GetPropertyOwner(PropertyDescriptor pd) { return this; }
    }
}
