/*
 * A plain data holder that describes one required time-series data item: which item types are
 * accepted, how many dimensions it has, its unit, its projection, origin and orientation, its time
 * interval, its value limits and its minimum point count. Every constructor chains to the
 * parameterless one, so the type list exists before any items are added.
 */
using System.Collections.Generic;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.DFS;
using LANNOLOR.Generic.DfsSelection;
using System.Xml.XPath;

namespace LANNOLOR.SetupEditorEx.Gui
{
    public class LannolorSePropertyRqDfsItem
    {
        public int? Dimensions { get; set; }

        /// <summary>
        /// Never null, because every constructor creates it, and the setter is private. Callers add
        /// or remove entries but cannot replace the list.
        /// </summary>
        public List<eumItem> EumTypeList { get; private set; }

        public eumUnit? EumUnit { get; set; }

        public string ProjectionID { get; set; }

        public double? Longitude { get; set; }

        public double? Latitude { get; set; }

        public double? Orient { get; set; }

        public int? Direction { get; set; }

        public float? Interval { get; set; }

        public bool Optional { get; set; }

        public double? Maximum { get; set; }

        public double? Minimum { get; set; }

        public int? MinNoPoints { get; set; }

        public string SelecDescr { get; set; }

        public LannolorSePropertyRqDfsItem()
        {
            EumTypeList = new List<eumItem>();
        }

        public LannolorSePropertyRqDfsItem(eumItem[] itemType, int dimensions)
            : this()
        {
            // AddRange throws ArgumentNullException when itemType is null. An empty array leaves
            // the list empty.
            EumTypeList.AddRange(itemType);
            Dimensions = dimensions;
        }

        public LannolorSePropertyRqDfsItem(eumItem[] itemType, int dimensions, bool optional)
            : this(itemType, dimensions)
        {
            Optional = optional;
        }

    }
}
