/*
 * A DFS file path and the numbers (from 1) of the items selected in it. Grids and bound text boxes
 * show it by its path.
 */
namespace LANNOLOR.SetupEditorEx.Data
{
    public class LannolorSeDfsSelection
    {
        public LannolorSeDfsSelection(string filePath, int[] selectedItems)
        {
            FilePath = filePath;
            SelectedItems = selectedItems;
        }

        public string FilePath { get; private set; }

        public int[] SelectedItems { get; private set; }

        public override string ToString()
        {
            return FilePath;
        }
    }
}
