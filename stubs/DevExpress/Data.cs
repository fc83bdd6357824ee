// Stand-in for the DevExpress grid, written from this library's callers (src/).
// The data controller: binds a view to its grid's data source and reads/writes rows.
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace DevExpress.Data
{
    public class DataController
    {
        private readonly Func<object> _Source;
        private readonly Action<bool> _Changed;
        private object _Bound;
        private IList _List;
        private PropertyDescriptorCollection _Properties = PropertyDescriptorCollection.Empty;

        /// <param name="changed">told when rows (true) or only values (false) changed</param>
        internal DataController(Func<object> source, Action<bool> changed)
        {
            _Source = source;
            _Changed = changed;
        }

        /// <summary>The bound list: the grid's data source, or the list of a DataTable/DataSet.</summary>
        public object DataSource
        {
            get { Bind(); return _Bound; }
        }

        internal int Count
        {
            get { Bind(); return _List == null ? 0 : _List.Count; }
        }

        internal PropertyDescriptorCollection Properties
        {
            get { Bind(); return _Properties; }
        }

        internal object GetRow(int index)
        {
            return index >= 0 && index < Count ? _List[index] : null;
        }

        internal PropertyDescriptor FindProperty(string name)
        {
            return string.IsNullOrEmpty(name) ? null : Properties.Find(name, true);
        }

        internal object GetValue(int index, string field)
        {
            object row = GetRow(index);
            PropertyDescriptor pd = FindProperty(field);
            return row == null || pd == null ? null : pd.GetValue(row);
        }

        internal void SetValue(int index, string field, object value)
        {
            object row = GetRow(index);
            PropertyDescriptor pd = FindProperty(field);
            if (row == null || pd == null) return;
            pd.SetValue(row, ConvertTo(pd.PropertyType, value, row is DataRowView));
            var drv = row as DataRowView;
            if (drv != null && drv.IsNew) drv.EndEdit();
        }

        private static object ConvertTo(Type type, object value, bool dbNull)
        {
            if (value == null || value is DBNull)
                return dbNull ? DBNull.Value : null;
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            if (t.IsInstanceOfType(value)) return value;
            if (value is string s) return TypeDescriptor.GetConverter(t).ConvertFromString(s);
            if (t.IsEnum) return Enum.ToObject(t, value);
            return Convert.ChangeType(value, t);
        }

        private void Bind()
        {
            object ds = _Source();
            if (!(ds is IList) && ds is IListSource ls) ds = ls.GetList();
            if (ReferenceEquals(ds, _Bound)) return;
            if (_Bound is IBindingList old) old.ListChanged -= OnListChanged;
            _Bound = ds;
            _List = ds as IList;
            ReadProperties();
            if (ds is IBindingList bl) bl.ListChanged += OnListChanged;
            _Changed(true);
        }

        private void ReadProperties()
        {
            _Properties = _Bound == null ? PropertyDescriptorCollection.Empty : ListBindingHelper.GetListItemProperties(_Bound);
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.PropertyDescriptorChanged || e.ListChangedType == ListChangedType.Reset)
                ReadProperties();
            _Changed(e.ListChangedType != ListChangedType.ItemChanged);
        }
    }
}
