/*
 * Shows boolean properties in the property grid using two resource strings instead of the built-in
 * True and False text. ConvertTo picks one of the two strings, and ConvertFrom turns text back
 * into a bool by exact match against the string for true, so a value round-trips through the grid.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

using LANNOLOR.SetupEditorEx.Data;
using LANNOLOR.SetupEditorEx.Gui.Properties;

namespace LANNOLOR.SetupEditorEx.Gui
{
    class LannolorSeBooleanTypeConverter : BooleanConverter
    {
        /// <summary>
        /// Only strings are accepted as input, which is what the grid supplies when a value is
        /// typed or chosen.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
        {
            return sourceType == typeof (string);
        }

        /// <summary>
        /// Converts the given object to a value of this converter's type.
        /// </summary>
        /// <param name="typeDescriptorContext">
        /// An <see cref="ITypeDescriptorContext" /> that represents the context information 
        /// of a type.
        /// </param>
        /// <param name="cultureInfo">
        /// The <see cref="CultureInfo" /> to use as the current culture.
        /// </param>
        /// <param name="source">
        /// The <see cref="Object" /> to convert.
        /// </param>
        /// <returns>
        /// The converted object.
        /// </returns>
        public override object ConvertFrom(ITypeDescriptorContext typeDescriptorContext,
                                           CultureInfo cultureInfo, object source)
        {
            if (source == null)
            {
                throw new NotSupportedException();
            }

            // Exact, case-sensitive comparison with the resource string for true; any other text,
            // and any non-string source, gives false.
            string stringSource = source as string;
            return stringSource == Resources.LannolorSeBooleanTypeConverter_True;
        }

        /// <summary>
        /// Converts the given value object to the specified type, using the specified
        /// context and culture information.
        /// </summary>
        /// <param name="typeDescriptorContext">
        /// An <see cref="ITypeDescriptorContext" /> that provides a format context.
        /// </param>
        /// <param name="cultureInfo">
        /// A <see cref="CultureInfo" /> to use as the current culture.
        /// </param>
        /// <param name="value">
        /// The <see cref="Object" /> to convert.
        /// </param>
        /// <param name="destinationType">
        /// The <see cref="Type" /> to convert the <code>value</code> parameter to.
        /// </param>
        /// <returns>
        /// An <see cref="Object" /> that represents the converted value.
        /// </returns>
        public override object ConvertTo(ITypeDescriptorContext typeDescriptorContext,
                                         CultureInfo cultureInfo, object value, System.Type destinationType)
        {
            // Casts without checking destinationType, so the result is always one of the two
            // labels whatever type was requested; a value that is not a bool throws
            // InvalidCastException.
            bool boolValue = (bool) value;
            return boolValue
                       ? Resources.LannolorSeBooleanTypeConverter_True
                       : Resources.LannolorSeBooleanTypeConverter_False;
        }
    }
}
