using System;
using System.Windows.Forms;
using System.Xml;


namespace LANNOLOR.SetupEditorEx.Gui
{
    //TOC Event defs
    /// <summary> 
    /// Event arguments for TOC selected
    /// </summary>
    public class TocEventArgs : EventArgs
    {
		private XmlNode data;
		/// <summary>
		/// The data
		/// </summary>
		public XmlNode Data
        {
			get { return data; }
			set { data = value; }
        }
    }


    //Index Event defs
    /// <summary> 
    /// Event arguments for Index selected selected
    /// </summary>
    public class IndexEventArgs : EventArgs
    {
		private XmlNode data;
		/// <summary>
		/// The data
		/// </summary>
		public XmlNode Data
        {
			get { return data; }
			set { data =    value; }
        }
    }

	// HandleCallbackSearch
    /// <summary> 
    /// Event arguments for hit selected
    /// </summary>
    public class HitEventArgs : EventArgs
    {
		private XmlNode data;
		/// <summary>
		/// The data
		/// </summary>
		public XmlNode Data
        {
			get { return data; }
			set { data = value; }
        }
    }
}
