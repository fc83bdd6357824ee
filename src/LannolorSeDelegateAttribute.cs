/*
 * Property-only attribute that holds a LannolorSeUIEventEditorOnClick delegate, fixed at
 * construction and returned unchanged by GetMethod.
 */
using System;


namespace LANNOLOR.SetupEditorEx.Gui
{
	[AttributeUsage(AttributeTargets.Property)]
	public class LannolorSeDelegateAttribute:Attribute
	{
		protected LannolorSeUIEventEditorOnClick m_MethodDelegate;

		public LannolorSeDelegateAttribute(LannolorSeUIEventEditorOnClick MethodDelegate)
		{
			m_MethodDelegate=MethodDelegate;
		}

		public LannolorSeUIEventEditorOnClick GetMethod 
		{
			get {return m_MethodDelegate;}
		}
	}
}
