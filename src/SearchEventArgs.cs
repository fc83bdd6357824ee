using System;
using System.Windows.Forms;

namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// Event arguments to full text search.
    /// </summary>
    public class SearchEventArgs : System.EventArgs
    {
	    private string searchText = string.Empty; 
	    private ListBox searchList;
		private RadioButton prevTopicsRadioButton;
		private RadioButton currTopicsRadioButton;
		private RadioButton allTopicsRadioButton;

        /// <summary>
        /// The search text
        /// </summary>
        public string SearchText
        {
            get { return searchText; }
            set { searchText = value; }
        }
        
        /// <summary>
        /// List of hits found during search.
        /// </summary>
        public ListBox SearchList
        {
            get { return searchList; }
            set { searchList = value; }
        }

		/// <summary>
		/// Radio button for searching only the previous topic
		/// </summary>
		public RadioButton PrevTopicsRadioButton
		{
			get { return prevTopicsRadioButton; }
			set { prevTopicsRadioButton = value; }
		}
		
		/// <summary>
		/// Radio button for searching only the current topic
		/// </summary>
		public RadioButton CurrTopicsRadioButton
		{
			get { return currTopicsRadioButton; }
			set { currTopicsRadioButton = value; }
		}

		/// <summary>
		/// Radio button for searching all topics
		/// </summary>
		public RadioButton AllTopicsRadioButton
		{
			get { return allTopicsRadioButton; }
			set { allTopicsRadioButton = value; }
		}
    }

}
