/*
 * One property shown in a property grid through a LannolorSePropertyCollection: its value and
 * default, how it is shown (name, category, description, format, read-only, browsable, label
 * style), its child properties, its unit item, its choices, list box source and DFS requests, and
 * the attributes (editor, converter, LannolorSe...Attribute) that the caller puts on it. The unit
 * and base unit follow from the unit item.
 */
using System;
using System.Collections.Generic;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Generic.MikeZero.DFS;

namespace LANNOLOR.SetupEditorEx.Gui
{
    public class LannolorSeProperty : ILannolorSePropertyItem
    {
        public LannolorSeProperty(string name, object value, params Attribute[] attributes)
        {
            Name = name;
            Value = value;
            Type = value == null ? typeof(object) : value.GetType();
            Category = string.Empty;
            Description = string.Empty;
            IsBrowsable = true;
            BrowsableLabelStyle = LabelStyle.Normal;
            Children = new LannolorSePropertyCollection();
            EUMItem = eumItem.eumIItemUndefined;
            TimeAxisEumUnitEquivalentWithList = new List<eumUnit>();
            DFSItemTypeRequests = new List<LannolorSePropertyRqDfsItem>();
            Attributes = new List<Attribute>(attributes);
        }

        public string Name { get; set; }

        public object Value { get; set; }

        public object DefaultValue { get; set; }

        public Type DefaultType { get; set; }

        public Type Type { get; set; }

        public string Format { get; set; }

        public string Description { get; set; }

        public string Category { get; set; }

        public bool IsReadOnly { get; set; }

        public bool IsBrowsable { get; set; }

        public LabelStyle BrowsableLabelStyle { get; set; }

        public LannolorSePropertyCollection Children { get; private set; }

        public eumItem EUMItem { get; set; }

        /// <summary>The unit the value is shown in: the item's user unit.</summary>
        public eumUnit EUMUnit
        {
            get
            {
                int unit;
                EUMWrapper.eumGetItemUserUnit((int)EUMItem, out unit);
                return (eumUnit)unit;
            }
        }

        /// <summary>The unit the value is stored in: the item's base unit.</summary>
        public eumUnit EUMBaseUnit
        {
            get { return (eumUnit)LannolorSeUtil.GetEumBaseUnitId(EUMItem); }
        }

        public LannolorSeChoices Choices { get; set; }

        public object Datasource { get; set; }

        public string DisplayMember { get; set; }

        public string ValueMember { get; set; }

        public object RawValue { get; set; }

        public TimeAxisType? TimeAxisType { get; set; }

        public List<eumUnit> TimeAxisEumUnitEquivalentWithList { get; private set; }

        public List<LannolorSePropertyRqDfsItem> DFSItemTypeRequests { get; private set; }

        /// <summary>The attributes its descriptor carries.</summary>
        public List<Attribute> Attributes { get; private set; }
    }
}
