/*
 * Supplies PropertyGrid helpers: two list conversions that swap between a display text and an
 * underlying value by reading named members, through reflection, on the items of an enumerable
 * data source; an attribute carrying a value member name; a modal editor that opens a DFS file
 * selector; and a converter between percent text and fractional doubles. The list converters and
 * the editor cast context.PropertyDescriptor to LannolorSePropertyDescriptor and read its
 * CustomProperty, so they only work with that descriptor. The editor seeds the selector from the
 * property's current raw selection and its item requests, and on OK writes the new selection back
 * into RawValue.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;

// ----------------------------------------------
// Type Converters
// ----------------------------------------------
namespace LANNOLOR.SetupEditorEx.Gui
{
    /// This class is used for fixing a strange behaviour of PropertyGrid.
    /// When we are editing the TypeConverter (the combobox) value, and then
    /// we click on another Propertygrid item,  the new value is not shown correct!
    /// It shows the previous value.
    public class LannolorSeUIListboxValueConverter : TypeConverter
    {
        /// <summary>
        /// Only string input is accepted; the base class is not consulted, so every other source
        /// type reports false.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            // Supports conversion from string
            return (sourceType == typeof(string));
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Assumes context is non-null and the descriptor is a LannolorSePropertyDescriptor;
            // otherwise the cast or member access throws.
            var pd = (LannolorSePropertyDescriptor)context.PropertyDescriptor;
            var property = pd.CustomProperty;
            // try to convert displayText to the underlying value
            if (property.Datasource is System.Collections.IEnumerable && !string.IsNullOrEmpty(property.ValueMember) && !string.IsNullOrEmpty(property.DisplayMember))
            {
                // Reached only when Datasource is enumerable and both member names are set;
                // anything else falls through to base.ConvertFrom.
                var enumerator = (property.Datasource as System.Collections.IEnumerable).GetEnumerator();
                if (enumerator == null)
                    return value;
                enumerator.Reset();

                while (enumerator.MoveNext())
                {
                    if (enumerator.Current == null)
                        continue;
                    var type = enumerator.Current.GetType();
                    // The display member is looked up on each item's runtime type; if that type
                    // has no such property, GetProperty returns null and GetValue throws, and a
                    // null display value makes the Equals call throw.
                    object displayValue = type.GetProperty(property.DisplayMember).GetValue(enumerator.Current, null);
                    // The first item whose display text equals the input wins, so duplicate texts
                    // resolve to the earliest item; for example, "High" returns that item's
                    // ValueMember value.
                    if (displayValue.Equals(value))
                        return type.GetProperty(property.ValueMember).GetValue(enumerator.Current, null);
                }
                // No item matched, such as typed text absent from the list; the exception
                // propagates to the caller instead of keeping the old value.
                throw new Exception("Invalid display value");
            }
            else
                return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Mirror of ConvertFrom: items are matched on ValueMember and their DisplayMember
                // is returned.
                var pd = (LannolorSePropertyDescriptor)context.PropertyDescriptor;
                var property = pd.CustomProperty;
                if (property.Datasource is System.Collections.IEnumerable && !string.IsNullOrEmpty(property.ValueMember) && !string.IsNullOrEmpty(property.DisplayMember))
                {
                    var enumerator = (property.Datasource as System.Collections.IEnumerable).GetEnumerator();
                    if (enumerator == null)
                        return value;
                    enumerator.Reset();

                    while (enumerator.MoveNext())
                    {
                        if (enumerator.Current == null)
                            continue;
                        var type = enumerator.Current.GetType();
                        object rawValue = type.GetProperty(property.ValueMember).GetValue(enumerator.Current, null);
                        // Equals on boxed values is type-sensitive, so an int 3 matches a stored
                        // int 3 but not a long 3.
                        if (rawValue.Equals(value))
                            return type.GetProperty(property.DisplayMember).GetValue(enumerator.Current, null);
                    }

                    // An unmatched value shows as blank text rather than going to base conversion.
                    return string.Empty;
                }
            }
            // Used for non-string destinations or when the data source is not configured for
            // lookup.
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    // ----------------------------------------------
    // Custom Attributes
    // ----------------------------------------------

    [AttributeUsage(AttributeTargets.Property)]
    public class LannolorSeUIListboxValueMember : Attribute
    {
        /// <summary>
        /// Holds only the member name exactly as given; no validation is done.
        /// </summary>
        private string m_ValueMember;
        public LannolorSeUIListboxValueMember(string valueMember)
        {
            m_ValueMember = valueMember;
        }

        public string Value
        {
            get { return (m_ValueMember); }
            set { m_ValueMember = value; }
        }
    }

    // ----------------------------------------------
    // Editors
    // ----------------------------------------------

    public class LannolorSeUIDfsFileDialogEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Offers the modal button only when there is an instance and the property is writable;
            // a non-null context is assumed to carry a descriptor.
            if (context != null && context.Instance != null && !context.PropertyDescriptor.IsReadOnly)
                return (UITypeEditorEditStyle.Modal);

            return (UITypeEditorEditStyle.None);
        }

        [RefreshProperties(RefreshProperties.All)]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Without context, provider or instance there is nothing to edit, so the base editor
            // handles the value.
            if (context == null || provider == null || context.Instance == null)
                return (base.EditValue(context, provider, value));

            var pd = context.PropertyDescriptor as LannolorSePropertyDescriptor;
            var property = pd.CustomProperty;

            // The attribute supplies the default extension, initial directory and filter; if it is
            // absent, attr is null and the constructor calls below throw.
            var attr = (LannolorSeDfsFileDialogAttribute)context.PropertyDescriptor.Attributes[typeof(LannolorSeDfsFileDialogAttribute)];
            var rawValue = (LANNOLOR.SetupEditorEx.Data.LannolorSeDfsSelection)property.RawValue;

            LANNOLOR.Generic.MikeZero.MzFileSelectorDlg fileSelection;
            // An empty stored path opens the dialog at attr.InitDir, otherwise at the current
            // file; a null FilePath is not equal to string.Empty and takes the second branch.
            if (rawValue.FilePath == string.Empty)
                fileSelection = new LANNOLOR.Generic.MikeZero.MzFileSelectorDlg(attr.DefaultExt, attr.InitDir, attr.Filter);
            else
                fileSelection = new LANNOLOR.Generic.MikeZero.MzFileSelectorDlg(attr.DefaultExt, rawValue.FilePath, attr.Filter);

            // reselect
            fileSelection.SetSelectedItems(rawValue.SelectedItems);

            // Specify the DFS item requests inherited from the property
            if (property.TimeAxisType != null)
                fileSelection.SetTimeAxisType((LANNOLOR.Generic.MikeZero.DFS.TimeAxisType)property.TimeAxisType);

            // The time axis unit list is passed only when it has entries.
            if (property.TimeAxisEumUnitEquivalentWithList.Count > 0)
                fileSelection.SetTimeAxisMultiEumUnitEquivalentWith(property.TimeAxisEumUnitEquivalentWithList.ToArray());

            foreach (var rq in property.DFSItemTypeRequests)
            {
                var rqItem = fileSelection.AddMzRqDfsItem();
                // One EUM type uses SetEumType, several use SetMultiEumType, and none leaves the
                // request's type unset.
                if (rq.EumTypeList.Count == 1)
                    rqItem.SetEumType(rq.EumTypeList[0]);
                else if (rq.EumTypeList.Count > 1)
                    rqItem.SetMultiEumType(rq.EumTypeList.ToArray());

                if (rq.Dimensions != null)
                    rqItem.SetDimensions((int)rq.Dimensions);

                rqItem.SetItemRequestOptional(rq.Optional);
            }

            // On OK, RawValue is replaced with the new path and selected items before the path
            // string is returned as the grid's displayed value.
            if (fileSelection.DoModal() == DialogResult.OK)
            {
                property.RawValue = new LANNOLOR.SetupEditorEx.Data.LannolorSeDfsSelection(fileSelection.GetFilePath(), fileSelection.GetSelectedItems());
                return fileSelection.GetFilePath();
            }

            // Cancel returns the incoming value and leaves RawValue untouched.
            return(value);
        }
    }

    public class LannolorSePercentageConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return (base.CanConvertFrom(context, sourceType));
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                // Uses the current thread culture's percent symbol rather than the culture
                // argument, and strips only its first character.
                char charPercent = NumberFormatInfo.CurrentInfo.PercentSymbol[0];
                var s = ((string)value).Replace(charPercent, ' ').Trim();
                // Example with en-US settings: "12.5 %" becomes "12.5", which parses to 12.5 and
                // divides to 0.125. Non-numeric text makes Parse throw FormatException.
                double dPercent = (double.Parse(s, System.Globalization.CultureInfo.CurrentCulture.NumberFormat) / 100.0);
                return dPercent;
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == null)
                throw new ArgumentNullException("destinationType");

            if (destinationType == typeof(string))
            {
                // The value must be a boxed double, or the unboxing throws. Format "P" multiplies
                // by 100 with two decimals under the current culture, so 0.125 shows as 12.50 with
                // the percent symbol, and ConvertFrom reads that back as 0.125.
                double dPercent = (double)value;
                return dPercent.ToString("P");
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
