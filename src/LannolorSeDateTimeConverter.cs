/*
 * Type converter that turns a date property's text into a DateTime and back, using the Format
 * string of the LannolorSeProperty behind the context's LannolorSePropertyDescriptor. Both
 * directions read that property from the descriptor. They fall back to the base converter when its
 * CustomProperty is null or the types don't fit.
 */
using System;
using System.CodeDom;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace LANNOLOR.SetupEditorEx.Gui
{
	public class LannolorSeDateTimeConverter : TypeConverter
	{
		/// <summary>
		/// Empty marker attribute that carries no data.
		/// </summary>
		public class LannolorSeDateTimeConverterAttribute:Attribute
		{
			public LannolorSeDateTimeConverterAttribute()
			{}
		}
		public override bool CanConvertFrom(ITypeDescriptorContext context, System.Type sourceType)
		{
			return sourceType == typeof(string);
		}
		public override object ConvertFrom(ITypeDescriptorContext typeDescriptorContext, System.Globalization.CultureInfo cultureInfo, object source)
		{
			if(source == null)
			{                
				throw new NotSupportedException();           
			}
			string st = source as string;
			LannolorSeProperty p=(typeDescriptorContext.PropertyDescriptor as LannolorSePropertyDescriptor).CustomProperty;
			if((st != null) && (p != null))
			{
				DateTime val = new DateTime();
				// Exact match against Format, using the current culture (null provider) and no
				// whitespace allowance. Text that fails to parse returns the property's current
				// Value, so bad input leaves it as it was.
				if(DateTime.TryParseExact(st,p.Format,null,System.Globalization.DateTimeStyles.None,out val))
				{
					return val;
				}
				else
				{
					return p.Value;
				}
			}
			return base.ConvertFrom(typeDescriptorContext, cultureInfo, source);
			
		}
		public override object ConvertTo(ITypeDescriptorContext typeDescriptorContext, System.Globalization.CultureInfo cultureInfo, object value, System.Type destinationType)
		{
			LannolorSeProperty p=(typeDescriptorContext.PropertyDescriptor as LannolorSePropertyDescriptor).CustomProperty;
			if((destinationType == typeof(string)) && (p != null))
			{
				DateTime dt=System.Convert.ToDateTime(value);
				string txt=dt.ToString(p.Format);
				return txt;
			}
			return base.ConvertTo(typeDescriptorContext,cultureInfo,value,destinationType);
		}    
    
	}
}
