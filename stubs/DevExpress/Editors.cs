// Stand-in for the DevExpress grid, written from this library's callers (src/).
// Repository items (editor settings and text parsing), the in-place editor and editor errors.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>The in-place editor: a text box over the edited cell holding the editing value.</summary>
    public class BaseEdit : TextBox
    {
        private object _EditValue;
        private bool _Setting;
        private ErrorProvider _Error;

        internal RepositoryItem Properties { get; set; }

        /// <summary>Raised when the user changes the text (the value then is that text).</summary>
        internal event EventHandler EditValueChanged;

        internal object EditValue
        {
            get { return _EditValue; }
            set
            {
                _EditValue = value;
                _Setting = true;
                try { Text = Properties == null ? Convert.ToString(value) : Properties.EditFormat.GetDisplayText(value); }
                finally { _Setting = false; }
            }
        }

        /// <summary>Shown beside the editor (not modal); empty clears it.</summary>
        internal string ErrorText
        {
            get { return _Error == null ? string.Empty : _Error.GetError(this); }
            set
            {
                if (_Error == null) _Error = new ErrorProvider();
                _Error.SetError(this, value ?? string.Empty);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (_Setting) return;
            _EditValue = Text;
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && _Error != null) _Error.Dispose();
            base.Dispose(disposing);
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ExceptionMode { DisplayError, ThrowException }

    /// <summary>An editor value that does not parse; ExceptionMode says what the grid does next.</summary>
    public class InvalidValueExceptionEventArgs : EventArgs
    {
        public InvalidValueExceptionEventArgs(string errorText, Exception exception)
        {
            ErrorText = errorText;
            Exception = exception;
            ExceptionMode = ExceptionMode.DisplayError;
        }

        public string ErrorText { get; set; }
        public Exception Exception { get; }
        public ExceptionMode ExceptionMode { get; set; }
    }

    public class EditorValueException : Exception
    {
        public EditorValueException(string errorText, Exception innerException)
            : base(errorText, innerException)
        {
            ErrorText = errorText;
        }

        public string ErrorText { get; }
    }

    public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);

    /// <summary>A text to parse: a handler that parses it sets Value and Handled.</summary>
    public class ConvertEditValueEventArgs : EventArgs
    {
        public ConvertEditValueEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; set; }
        public bool Handled { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>An editor's settings, shared by the cells of a column (GridColumn.ColumnEdit).</summary>
    public class RepositoryItem : Component
    {
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();

        /// <summary>Raised when the editor turns a typed text into a value.</summary>
        public event ConvertEditValueEventHandler ParseEditValue;

        /// <summary>Copies the settings and the ParseEditValue handlers of another item.</summary>
        public virtual void Assign(RepositoryItem item)
        {
            DisplayFormat.Assign(item.DisplayFormat);
            EditFormat.Assign(item.EditFormat);
            ParseEditValue = item.ParseEditValue;
        }

        protected virtual void RaiseParseEditValue(ConvertEditValueEventArgs e)
        {
            ParseEditValue?.Invoke(this, e);
        }

        /// <summary>The value the editor makes of a text, or null when it leaves the text to the column type.</summary>
        internal virtual object ParseText(string text)
        {
            var e = new ConvertEditValueEventArgs(text);
            RaiseParseEditValue(e);
            return e.Handled ? e.Value : null;
        }
    }

    /// <summary>A combo box: a text names one of its items (case ignored).</summary>
    public class RepositoryItemComboBox : RepositoryItem
    {
        public List<object> Items { get; } = new List<object>();

        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            var combo = item as RepositoryItemComboBox;
            if (combo == null) return;
            Items.Clear();
            Items.AddRange(combo.Items);
        }

        internal override object ParseText(string text)
        {
            object value = base.ParseText(text);
            if (value != null) return value;
            foreach (object item in Items)
            {
                if (string.Compare(Convert.ToString(item), text, true) == 0)
                    return item;
            }
            return null;
        }
    }
}
