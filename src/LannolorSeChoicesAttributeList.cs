/*
 * Custom attribute that holds a fixed list of choices for a property. The items are copied in at
 * construction from an array, an ArrayList or list box items, and are handed out as a
 * standard-values collection.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;

namespace LANNOLOR.SetupEditorEx.Gui
{
	public class LannolorSeChoicesAttributeList : Attribute
	{
		private ArrayList m_List=new ArrayList();
		public LannolorSeChoicesAttributeList(string[] list)
		{
			m_List.AddRange(list);
		}
		public LannolorSeChoicesAttributeList(ArrayList list)
		{
			m_List.AddRange(list);
		}
		public LannolorSeChoicesAttributeList(ListBox.ObjectCollection list)
		{
			m_List.AddRange(list);
		}
		public ArrayList Item
		{
			get{ return m_List; }
		}
		public TypeConverter.StandardValuesCollection Values
		{
			get { return new TypeConverter.StandardValuesCollection(m_List); }
		}
	}
}
