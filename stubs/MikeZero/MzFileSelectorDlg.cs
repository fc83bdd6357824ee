// Stand-in for the outside DFS file and item selector dialog, written from this library's callers.
// DoModal shows a plain OpenFileDialog with the filter and start folder; on OK the selection is
// the preselected items that the chosen file has, else one item per item request, in file order.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LANNOLOR.Generic.MikeZero.DFS;

namespace LANNOLOR.Generic.MikeZero
{
    /// <summary>
    /// DoModal opens the chosen file through DfsFileFactory only to read its item numbers and
    /// closes it again. It keeps the path and selection for GetFilePath and GetSelectedItems, which
    /// stay empty until a dialog ends with OK. A cancel leaves any earlier selection in place.
    /// </summary>
    public class MzFileSelectorDlg
    {
        private readonly string _DefaultExt;
        private readonly string _PathOrFolder;
        private readonly string _Filter;
        private int[] _Preselected = new int[0];
        private readonly List<MzRqDfsItem> _Requests = new List<MzRqDfsItem>();
        private string _FilePath = string.Empty;
        private int[] _SelectedItems = new int[0];

        public MzFileSelectorDlg(string defaultExt, string pathOrFolder, string filter)
        {
            _DefaultExt = defaultExt;
            _PathOrFolder = pathOrFolder;
            _Filter = filter;
        }

        private TimeAxisType _TimeAxisType;
        private eumUnit[] _TimeAxisEumUnits;

        public void SetSelectedItems(int[] items) { _Preselected = items ?? new int[0]; }

        public void SetTimeAxisType(TimeAxisType type) { _TimeAxisType = type; }

        public void SetTimeAxisMultiEumUnitEquivalentWith(eumUnit[] units) { _TimeAxisEumUnits = units; }

        public MzRqDfsItem AddMzRqDfsItem()
        {
            var item = new MzRqDfsItem();
            _Requests.Add(item);
            return item;
        }

        public DialogResult DoModal()
        {
            using (var dialog = new OpenFileDialog())
            {
                dialog.Filter = _Filter;
                dialog.DefaultExt = _DefaultExt;
                if (File.Exists(_PathOrFolder))
                {
                    dialog.InitialDirectory = Path.GetDirectoryName(_PathOrFolder);
                    dialog.FileName = Path.GetFileName(_PathOrFolder);
                }
                else
                    dialog.InitialDirectory = _PathOrFolder;
                DialogResult result = dialog.ShowDialog();
                if (result != DialogResult.OK)
                    return result;
                IDfsFile file = DfsFileFactory.DfsGenericOpen(dialog.FileName);
                int[] numbers = file.ItemInfo.Select(i => i.ItemNumber).ToArray();
                file.Close();
                int[] kept = _Preselected.Where(n => numbers.Contains(n)).ToArray();
                _SelectedItems = kept.Length > 0 ? kept : numbers.Take(_Requests.Count).ToArray();
                _FilePath = dialog.FileName;
                return result;
            }
        }

        public string GetFilePath() { return _FilePath; }

        public int[] GetSelectedItems() { return _SelectedItems; }
    }

    /// <summary>One item request of the selector: what the chosen item should be.</summary>
    public class MzRqDfsItem
    {
        private eumItem[] _EumTypes = new eumItem[0];
        private int _Dimensions;
        private bool _Optional;

        public void SetEumType(eumItem item) { _EumTypes = new[] { item }; }

        public void SetMultiEumType(eumItem[] items) { _EumTypes = items; }

        public void SetDimensions(int dimensions) { _Dimensions = dimensions; }

        public void SetItemRequestOptional(bool optional) { _Optional = optional; }
    }
}
