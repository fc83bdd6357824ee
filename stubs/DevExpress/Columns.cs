// Stand-in for the DevExpress grid, written from this library's callers (src/).
// Grid columns: a field of the data source, its editor, formats, options and auto-filter value.
using System;
using System.Collections.ObjectModel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
    }

    public class OptionsColumnFilter
    {
        /// <summary>Whether typing in the auto-filter row filters at once.</summary>
        public bool ImmediateUpdateAutoFilter { get; set; } = true;
    }

    public class GridColumn
    {
        /// <summary>
        /// A column created in code starts visible in this stub. In DevExpress a new column stays
        /// hidden until Visible is set or it gets a VisibleIndex.
        /// </summary>
        private bool _Visible = true;

        public string FieldName { get; set; } = string.Empty;
        public string Caption { get; set; } = string.Empty;

        public bool Visible
        {
            get { return _Visible; }
            set { _Visible = value; View?.OnColumnsChanged(); }
        }

        /// <summary>The type of the bound field (object when the data source has no such field).</summary>
        public Type ColumnType
        {
            get { return View?.GetColumnType(this) ?? typeof(object); }
        }

        public RepositoryItem ColumnEdit { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public AppearanceObject AppearanceCell { get; private set; } = new AppearanceObject();
        public OptionsColumn OptionsColumn { get; private set; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; private set; } = new OptionsColumnFilter();

        /// <summary>The column's index in its view's Columns.</summary>
        public int AbsoluteIndex
        {
            get { return View == null ? -1 : View.Columns.IndexOf(this); }
        }

        internal GridView View { get; set; }

        /// <summary>The auto-filter row's value: rows whose display text does not begin with it are hidden.</summary>
        internal object FilterValue { get; set; }

        internal string FilterText
        {
            get { return FilterValue == null || FilterValue is DBNull ? string.Empty : Convert.ToString(FilterValue); }
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(Caption) ? FieldName : Caption;
        }

        internal GridColumn Clone()
        {
            var c = new GridColumn { FieldName = FieldName, Caption = Caption, _Visible = _Visible, ColumnEdit = ColumnEdit };
            c.DisplayFormat.Assign(DisplayFormat);
            c.AppearanceCell = (AppearanceObject)AppearanceCell.Clone();
            c.OptionsColumn = new OptionsColumn { AllowEdit = OptionsColumn.AllowEdit, ReadOnly = OptionsColumn.ReadOnly };
            c.OptionsFilter = new OptionsColumnFilter { ImmediateUpdateAutoFilter = OptionsFilter.ImmediateUpdateAutoFilter };
            return c;
        }
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        private readonly GridView _View;

        internal GridColumnCollection(GridView view)
        {
            _View = view;
        }

        public GridColumn this[string fieldName]
        {
            get
            {
                foreach (GridColumn c in this)
                    if (c.FieldName == fieldName) return c;
                return null;
            }
        }

        public GridColumn AddField(string fieldName)
        {
            var c = new GridColumn { FieldName = fieldName };
            Add(c);
            return c;
        }

        protected override void InsertItem(int index, GridColumn item)
        {
            if (item.View != null && item.View != _View)
                throw new ArgumentException("The column belongs to another view.");
            item.View = _View;
            base.InsertItem(index, item);
            _View.OnColumnsChanged();
        }

        protected override void SetItem(int index, GridColumn item)
        {
            this[index].View = null;
            item.View = _View;
            base.SetItem(index, item);
            _View.OnColumnsChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].View = null;
            base.RemoveItem(index);
            _View.OnColumnsChanged();
        }

        protected override void ClearItems()
        {
            foreach (GridColumn c in this) c.View = null;
            base.ClearItems();
            _View.OnColumnsChanged();
        }
    }
}
