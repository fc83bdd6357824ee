// Stand-in for the outside DFS file library LANNOLOR.Generic.MikeZero.DFS, written from this
// library's callers. A "DFS file" here is a plain text file: the first line is DFS, then one item
// name a line. Opening anything else throws, as opening a non-DFS file does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LANNOLOR.Generic.MikeZero.DFS
{
    public enum TimeAxisType
    {
        Undefined = 0,
        EquidistantTime = 1,
        NonEquidistantTime = 2,
        EquidistantCalendar = 3,
        NonEquidistantCalendar = 4,
    }

    public interface IDfsSimpleItemInfo
    {
        string Name { get; }
        int ItemNumber { get; }
    }

    public interface IDfsFile
    {
        IList<IDfsSimpleItemInfo> ItemInfo { get; }
        void Close();
    }

    public static class DfsFileFactory
    {
        public static IDfsFile DfsGenericOpen(string path)
        {
            string[] lines = File.ReadAllLines(path);
            if (lines.Length == 0 || lines[0].Trim() != "DFS")
                throw new IOException("Not a dfs file: " + path);
            return new DfsTextFile(lines.Skip(1).Where(l => l.Trim().Length > 0).ToArray());
        }

        private class DfsTextFile : IDfsFile
        {
            public DfsTextFile(string[] names)
            {
                ItemInfo = names.Select((n, i) => (IDfsSimpleItemInfo)new ItemInfoEntry(n.Trim(), i + 1)).ToList();
            }

            public IList<IDfsSimpleItemInfo> ItemInfo { get; private set; }

            public void Close() { }
        }

        private class ItemInfoEntry : IDfsSimpleItemInfo
        {
            public ItemInfoEntry(string name, int itemNumber) { Name = name; ItemNumber = itemNumber; }
            public string Name { get; private set; }
            public int ItemNumber { get; private set; }
        }
    }
}
