using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using System.Globalization;
using LANNOLOR.Generic.MikeZero;
using System.Runtime.InteropServices;

namespace LANNOLOR.SetupEditorEx.Gui
{
    /// <summary>
    /// This class inherites the Binding class, which can process Unit conversion when binding data to the control.
    /// </summary>
    public class UnitBinding : System.Windows.Forms.Binding
    {
        private eumItem eumitem = eumItem.eumIItemUndefined;
        private eumUnit eumunit = eumUnit.eumUUnitUndefined;

        /// <summary>
        /// To get or set the EUM item of binding data item.
        /// </summary>
        public LANNOLOR.Generic.MikeZero.eumItem EUMItem
        {
            get { return eumitem; }
            set
            {
                eumitem = value;
                int u;
                string s;
                EUMWrapper.eumGetItemUnitSeq((int)eumitem, 1, out u, out s);
                eumunit = (eumUnit)u;
            }
        }

        /// <summary>
        /// To get the EUM unit of binding data item.
        /// </summary>
        public LANNOLOR.Generic.MikeZero.eumUnit EUMUnit { get { return eumunit; } }

        /// <summary>
        /// The constuctor of UnitBinding
        /// </summary>
        /// <param name="propertyName">Name of property</param>
        /// <param name="dataSource">The Data Source of binding</param>
        /// <param name="dataMember">The Data Field of Source</param>
        /// <param name="formattingEnabled">If Format is enable</param>
        /// <param name="dataSourceUpdateMode">Date update mode</param>
        public UnitBinding(string propertyName, object dataSource, string dataMember, bool formattingEnabled = true, DataSourceUpdateMode dataSourceUpdateMode = DataSourceUpdateMode.OnValidation)
            :base(propertyName, dataSource, dataMember, formattingEnabled, dataSourceUpdateMode)
        {
        }

        /// <summary>
        /// This function is automaticly called
        /// </summary>
        /// <param name="cevent"></param>
        protected override void OnFormat(ConvertEventArgs cevent)
        {
            if (eumitem != eumItem.eumIItemUndefined && eumunit != eumUnit.eumUUnitUndefined)
            {
                double value = cevent.Value is DBNull ? 0 : Convert.ToDouble(cevent.Value);
                if (!(cevent.Value is DBNull) && (NullValue == null || Convert.ToDouble(NullValue) != value))
                {
                    double v;
                    EUMWrapper.eumConvertToUserUnit((int)eumitem, (int)eumunit, value, out v);
                    cevent.Value = v.ToString(FormatString);
                }
                else
                {
                    cevent.Value = string.Empty;
                }
            }
            base.OnFormat(cevent);
        }

		/// <summary>
		/// This method will be automatically called when value changed
		/// </summary>
		/// <param name="cevent"></param>
        protected override void OnParse(ConvertEventArgs cevent)
        {
            if (FormatString != null && FormatString.EndsWith("P", StringComparison.OrdinalIgnoreCase))
            {
                var stringvalue = (string)cevent.Value;
                var symbol = NumberFormatInfo.CurrentInfo.PercentSymbol[0];
                stringvalue = stringvalue.Replace(symbol, ' ').Trim();
                cevent.Value = Double.Parse(stringvalue, System.Globalization.CultureInfo.CurrentCulture)/100d;
            }                
            double baseValue;
            if (eumitem != eumItem.eumIItemUndefined && eumunit != eumUnit.eumUUnitUndefined && double.TryParse(cevent.Value.ToString(), out baseValue))
            {
                double v = 0;
                EUMWrapper.eumConvertFromUserUnit((int)eumitem, (int)eumunit, baseValue, ref v);
                cevent.Value = Convert.ChangeType(v, cevent.DesiredType);
            }
            base.OnParse(cevent);
        }
    }

    /// <summary>
    /// This class inherites the UnitTextBox class, which can convert the unit from SI unit into user unit.
    /// </summary>
    public class UnitTextBox : TextBox
    {
        private eumItem eumitem = eumItem.eumIItemUndefined;
        private eumUnit eumunit = eumUnit.eumUUnitUndefined;
        private eumUnit baseUnit = eumUnit.eumUUnitUndefined; 

        /// <summary>
        /// To get or set the EUM item
        /// </summary>
        [DefaultValue(eumItem.eumIItemUndefined)]
        [Category("Unit")]
        [TypeConverter(typeof(MyEnumConverter))]
        public LANNOLOR.Generic.MikeZero.eumItem EUMItem
        {
            get { return eumitem; }
            set
            {
                eumitem = value;
                int u;
                string s;
                EUMWrapper.eumGetItemUnitSeq((int)eumitem, 1, out u, out s);
                baseUnit = (eumUnit)u;
                EUMWrapper.eumGetItemUserUnit((int)eumitem, out u);
                eumunit = (eumUnit)u;
                foreach (Binding binding in DataBindings)
                {
                    if (binding is UnitBinding)
                    {
                        (binding as UnitBinding).EUMItem = value;
                    }
                }
            }
        }

        /// <summary>
        /// Get the EUM Unit
        /// </summary>
        [Bindable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public LANNOLOR.Generic.MikeZero.eumUnit EUMUnit { get { return eumunit; } }

        /// <summary>
        /// Get Unit ToolTip
        /// </summary>
        [Bindable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public string UnitToolTip { get { return LannolorSeUtil.GetEumItemString(EUMItem, EUMUnit); } }

        /// <summary>
        /// The constuctor of UnitTextBpx
        /// </summary>
        public UnitTextBox() : base() { }

        /// <summary>
        /// Set current Text value
        /// </summary>
        /// <param name="val">current value</param>
        /// <param name="format">format string</param>
        public void SetValue(double val, string format)
        {
            if (eumitem != eumItem.eumIItemUndefined && eumunit != eumUnit.eumUUnitUndefined)
            {
                double v;
                EUMWrapper.eumConvertToUserUnit((int)eumitem, (int)baseUnit, val, out v);
                Text = v.ToString(format);
            }
            else
                Text = val.ToString(format);
        }

        /// <summary>
        /// Get current Text value
        /// </summary>
        /// <param name="format">format string</param>
        /// <returns>current value</returns>
        public double GetValue(string format = null)
        {
            double v, dbvalue;
            if (format != null && format.EndsWith("P", StringComparison.OrdinalIgnoreCase))
            {
                var stringvalue = Text;
                var symbol = NumberFormatInfo.CurrentInfo.PercentSymbol[0];
                stringvalue = stringvalue.Replace(symbol, ' ').Trim();
                if(Double.TryParse(stringvalue, out dbvalue))
                    return Double.Parse(stringvalue, System.Globalization.CultureInfo.CurrentCulture) / 100d;
            }
            if (eumitem != eumItem.eumIItemUndefined && eumunit != eumUnit.eumUUnitUndefined)
            {
                if (double.TryParse(Text, out v))
                {
                    double b = 0;
                    EUMWrapper.eumConvertFromUserUnit((int)eumitem, (int)baseUnit, v, ref b);
                    return b;
                }
            }
            else
            {
                if (double.TryParse(Text, out v))
                    return v;
            }
            return 0;
        }
    }

    /// <summary>
    /// This class is for EUM item to add sort
    /// </summary>
    public class MyEnumConverter : EnumConverter, System.Collections.IComparer
    {
        /// <summary>
        /// This property is for comparing
        /// </summary>
        protected override System.Collections.IComparer Comparer
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// The constructor of MyEnumConverter
        /// </summary>
        /// <param name="type">Data type</param>
        public MyEnumConverter(Type type)
            : base(type)
        {

        }
        /// <summary>
        /// To compare two items
        /// </summary>
        /// <param name="x">item 1</param>
        /// <param name="y">item 2</param>
        /// <returns>compare result</returns>
        public int Compare(object x, object y)
        {
            if (x is eumItem && y is eumItem)
            {
                string v1 = Enum.GetName(typeof(eumItem), x);
                string v2 = Enum.GetName(typeof(eumItem), y);
                return string.Compare(v1, v2, true, System.Globalization.CultureInfo.InvariantCulture);
            }
            else
                return base.Comparer.Compare(x, y);
        }
    }

    public class LannolorSeUtil
    {
        public const int VK_CONTROL = 0x11;
        public const int VK_ALT = 0x12;
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_KEYUP = 0x101;
        public const int WM_CUT = 0x0300;
        public const int WM_COPY = 0x0301;
        public const int WM_PASTE = 0x0302;
        public const int WM_CLEAR = 0x0303;

        /// <summary>
        /// Sends a message to the specified window
        /// </summary>
        /// <param name="hwnd">The handle of the designated window</param>
        /// <param name="wMsg">The unit-defined message number</param>
        /// <param name="wParam">The contents of the wParam parameter of the message</param>
        /// <param name="lParam">The contents of the lParam parameter of the message</param>
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hwnd, uint wMsg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hwnd, uint wMsg, System.Text.StringBuilder wParam, IntPtr lParam);

        /// <summary>
        /// Native GetAsyncKeyState function of user32
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetAsyncKeyState", CharSet = CharSet.Auto)]
        private static extern short getAsyncKeyState(int nVirtKey);

        /// <summary>
        /// Defines a new window message that is guaranteed to be unique throughout the system.
        /// </summary>
        /// <param name="message">Message string</param>
        /// <returns>message id in case of successfull execution</returns>
        [DllImport("user32.dll")]
        private static extern uint RegisterWindowMessage(string message);
        [DllImport("user32.dll")]
        public static extern IntPtr GetFocus();

        /// <summary>
        /// Determines whether a key is up or down at the time the function is called, and whether the key was pressed after a previous call to GetAsyncKeyState.
        /// </summary>
        /// <param name="nVirtKey">Virtual key code</param>
        /// <returns>If the most significant bit is set, the key is down, and if the least significant bit is set, the key was pressed after the previous call to GetAsyncKeyState</returns>
        public static bool GetAsyncKeyState(int nVirtKey)
        {
            return Convert.ToBoolean(getAsyncKeyState(nVirtKey) & 0x8000);
        }


        /// <summary>
        /// To get a unique window message by the message string
        /// </summary>
        public static uint MIKEZeroSwitchBoardSeviceID
        {
            get
            {
                return RegisterWindowMessage("MIKEZeroSwitchBoardSevice");
            }
        }

        public static uint MMIKEZeroResultFolderID
        {
            get
            {
                return RegisterWindowMessage("MZM_RESULTFOLDER");
            }
        }

        public static uint MIKEZeroOpenFileID
        {
            get
            {
                return RegisterWindowMessage("MZM_OPEN_FILE");
            }
        }

        public static bool GetProjectResultRoot(ref string strFolder)
        {
            System.Text.StringBuilder wParam = new System.Text.StringBuilder(256);
            for (int i = 0; i < 256; i++)
            {
                wParam.Append('\0');
            }
            IntPtr returnValue = SendMessage(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, MMIKEZeroResultFolderID, wParam, IntPtr.Zero);
            if (returnValue == IntPtr.Zero && wParam.Length > 0)
            {
                strFolder = wParam.ToString();
                return true;
            }
            return false;
        }

        public static string GetEumItemString(eumItem item, eumUnit unit)
        {
            if (item == eumItem.eumIItemUndefined || unit == eumUnit.eumUUnitUndefined)
                return string.Empty;
            string itemText, unitText;
            EUMWrapper.eumGetItemTypeKey((int)item, out itemText);
            EUMWrapper.eumGetUnitKey((int)unit, out unitText);
            return string.Format("{0}: [{1}]", itemText, unitText);
        }

        public static string GetEumItemString(eumItem item)
        {
            if (item == eumItem.eumIItemUndefined)
                return string.Empty;
            int unit;
            EUMWrapper.eumGetItemUserUnit((int)item, out unit);
            return GetEumItemString(item, (eumUnit)unit);
        }

        public static int GetEumBaseUnitId(eumItem item)
        {
            int u;
            string s;
            EUMWrapper.eumGetItemUnitSeq((int)item, 1, out u, out s);
            return u;
        }
    }
} //end of namespace LANNOLOR.SetupEditorEx.Gui
