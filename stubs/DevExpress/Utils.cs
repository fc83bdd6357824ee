// Stand-in for the DevExpress grid, written from this library's callers (src/).
// Appearances, display/edit formats and tool-tip information.
using System;
using System.Drawing;

namespace DevExpress.Utils
{
    public enum FormatType { None, Custom }

    /// <summary>How a value is turned into text: FormatString applies unless FormatType is None.</summary>
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = string.Empty;

        internal string GetDisplayText(object value)
        {
            if (value == null || value is DBNull) return string.Empty;
            if (FormatType != FormatType.None && !string.IsNullOrEmpty(FormatString) && value is IFormattable f)
                return f.ToString(FormatString, null);
            return Convert.ToString(value);
        }

        internal void Assign(FormatInfo source)
        {
            FormatType = source.FormatType;
            FormatString = source.FormatString;
        }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
    }

    /// <summary>A cell's look; setting BackColor switches UseBackColor on.</summary>
    public class AppearanceObject : ICloneable
    {
        private Color _BackColor = Color.Empty;

        public AppearanceOptions Options { get; } = new AppearanceOptions();

        public Color BackColor
        {
            get { return _BackColor; }
            set { _BackColor = value; Options.UseBackColor = true; }
        }

        public object Clone()
        {
            var a = new AppearanceObject();
            a._BackColor = _BackColor;
            a.Options.UseBackColor = Options.UseBackColor;
            return a;
        }
    }

    /// <summary>A tool tip: the object it belongs to (a new object shows it anew) and its text.</summary>
    public class ToolTipControlInfo
    {
        public ToolTipControlInfo(object obj, string text)
        {
            Object = obj;
            Text = text;
        }

        public object Object { get; }
        public string Text { get; }
    }
}

namespace DevExpress.Utils.Drawing
{
    /// <summary>Handed to tool-tip look-ups; the stand-in draws nothing through it.</summary>
    public class GraphicsCache
    {
        internal GraphicsCache() { }
    }
}
