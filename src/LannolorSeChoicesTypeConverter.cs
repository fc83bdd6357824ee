/*
 * Type converter that offers a property's choices as a closed drop-down list taken from the
 * LannolorSeChoicesAttributeList on that property. The first support or exclusivity query caches
 * that attribute in m_Choices. After that, all three overrides use the cached list without
 * rereading the attribute. GetStandardValues falls back to the base result until one of the other
 * two has filled the cache.
 */
namespace LANNOLOR.SetupEditorEx.Gui
{
	public class LannolorSeChoicesTypeConverter:System.ComponentModel.TypeConverter
	{
		private LannolorSeChoicesAttributeList m_Choices;
		public override bool GetStandardValuesSupported(System.ComponentModel.ITypeDescriptorContext context)
		{
			// The context and its PropertyDescriptor are read before any check, so both must be
			// non-null.
			LannolorSeChoicesAttributeList attr = (LannolorSeChoicesAttributeList)context.PropertyDescriptor.Attributes[typeof(LannolorSeChoicesAttributeList)];
			if(m_Choices != null)
				return true;
			if(attr != null)
			{
				m_Choices = attr;
				return true;
			}
			else
				return false;
		}
		public override bool GetStandardValuesExclusive(System.ComponentModel.ITypeDescriptorContext context)
		{
			LannolorSeChoicesAttributeList attr = (LannolorSeChoicesAttributeList)context.PropertyDescriptor.Attributes[typeof(LannolorSeChoicesAttributeList)];
			if(m_Choices != null)
				return true;
			if(attr != null)
			{
				m_Choices = attr;
				return true;
			}
			else
				return false;
		}
		public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext context)
		{
			LannolorSeChoicesAttributeList attr = (LannolorSeChoicesAttributeList)context.PropertyDescriptor.Attributes[typeof(LannolorSeChoicesAttributeList)];
			if(m_Choices != null)
				return m_Choices.Values;
			return base.GetStandardValues(context);
		}
	}
}
