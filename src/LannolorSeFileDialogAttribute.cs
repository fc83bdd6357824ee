/*
 * Property-only attributes that hold the filter, initial directory, default extension and
 * FileDialogType for a file dialog. All four are fixed at construction and exposed read-only.
 */
using System;

namespace LANNOLOR.SetupEditorEx.Gui
{
	[AttributeUsage(AttributeTargets.Property)]
	public class LannolorSeFileDialogAttribute:Attribute
	{
		string _Filter;
		string _InitDir;
		string _DefaultExt;
		FileDialogType _dialogType;
		public LannolorSeFileDialogAttribute(string filter, string initDir, string defaultExt, FileDialogType dialogType)
		{
			_Filter=filter;
			_InitDir=initDir;
			_DefaultExt=defaultExt;
			_dialogType = dialogType;
		}
		public string Filter
		{
			get{return _Filter;}
		}
		public string InitDir
		{
			get{return _InitDir;}
		}
		public string DefaultExt
		{
			get{return _DefaultExt;}
		}
		public FileDialogType DialogType
		{
			get{return _dialogType;}
		}
	}
	
	[AttributeUsage(AttributeTargets.Property)]
	public class LannolorSeDfsFileDialogAttribute : LannolorSeFileDialogAttribute
	{
		/// <summary>
		/// Adds no members and forwards all four arguments to the base, so it carries the same
		/// settings under a distinct attribute type.
		/// </summary>
		public LannolorSeDfsFileDialogAttribute(string filter,
										   string initDir,
										   string defaultExt,
										   FileDialogType dialogType) : base(filter,initDir,defaultExt,dialogType)
		{

		}
	}
}
