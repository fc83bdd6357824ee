/*
 * Lets an expandable object property choose its collapsed label in the property grid through an
 * attribute declared here. ConvertTo looks up LannolorSeBrowsableLabelStyleAttribute on the
 * property being shown and, depending on its LabelStyle, returns no text, the default text, the
 * value's type name in parentheses, or "(...)". Without the attribute the base
 * ExpandableObjectConverter behaviour applies.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using LANNOLOR.SetupEditorEx.Data;
using LANNOLOR.SetupEditorEx.Gui.Properties;

namespace LANNOLOR.SetupEditorEx.Gui
{
    public class LannolorSeBrowsableTypeConverter : ExpandableObjectConverter
    {
        /// <summary>
        /// This class is being used to mark a class using a special style label display
        /// </summary>
        public class LannolorSeBrowsableLabelStyleAttribute : Attribute
        {
            /// <summary>
            /// Placed on a property to pick its label style; the constructor always overwrites this
            /// initial Normal.
            /// </summary>
            private LabelStyle eLabelStyle = LabelStyle.Normal;

            public LannolorSeBrowsableLabelStyleAttribute(LabelStyle LabelStyle)
            {
                eLabelStyle = LabelStyle;
            }

            public LabelStyle LabelStyle
            {
                get { return eLabelStyle; }
                set { eLabelStyle = value; }
            }
        }

        /// <summary>
        /// Claims every destination type, so the grid always asks ConvertTo for a label.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return true;
        }

        /// <summary>
        /// Converts the given object to a value of this converter's type.
        /// </summary>
        /// <param name="context">
        /// An <see cref="ITypeDescriptorContext" /> that represents the context information 
        /// of a type.
        /// </param>
        /// <param name="culture">
        /// The <see cref="CultureInfo" /> to use as the current culture.
        /// </param>
        /// <param name="value">
        /// The <see cref="Object" /> to convert.
        /// </param>
        /// <param name="destinationType">
        /// The <see cref="Type" /> to convert the <code>value</code> parameter to.
        /// </param>
        /// <returns>
        /// The converted object.
        /// </returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, 
                                        Type destinationType)
        {
            // Find the LannolorSeBrowsableLabelStyleAttribute for the property. This tells us whether this property
            // should be treated as a type which needs special formatting in the PropertyGrid.
            LannolorSeBrowsableLabelStyleAttribute attribute =
                (LannolorSeBrowsableLabelStyleAttribute)context.PropertyDescriptor.Attributes[typeof(LannolorSeBrowsableLabelStyleAttribute)];
            // Requires a non-null context with a PropertyDescriptor, as the grid provides; the
            // attribute lookup above yields null when the property does not carry the attribute.
            if (attribute != null)
            {
                switch (attribute.LabelStyle)
                {
                    case LabelStyle.None:
                        return null;

                    case LabelStyle.Normal:
                        return base.ConvertTo(context, culture, value, destinationType);

                    // A value of type Mesh is labelled "(Mesh)"; a null value gets the base text.
                    case LabelStyle.TypeName:
                        if (value != null)
                            return "(" + value.GetType().Name + ")";
                        break;

                    case LabelStyle.Ellipsis:
                        return "(...)";
                }
            }

            // Reached when the attribute is absent, for a null value labelled by type name, and for
            // any LabelStyle value not handled above.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
