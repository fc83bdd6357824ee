// Stand-in for the outside units library LANNOLOR.Generic.MikeZero (EUM items, units and their
// conversions), written from this library's callers. It knows a handful of items; each item's
// first unit is its base unit. The user unit of an item is its base unit unless the environment
// variable LANNOLOR_EUM_USER_UNITS names another, e.g. "eumIWaterLevel=eumUfeet;eumITemperature=eumUdegreeFahrenheit".
using System;
using System.Collections.Generic;

namespace LANNOLOR.Generic.MikeZero
{
    /// <summary>
    /// Two tables drive every answer: each known item lists its units in order, and each unit
    /// carries an abbreviation plus a factor and offset to its base unit. Both conversions first
    /// ask eumGetItemUserUnit, which rereads the environment variable on each call, lets the last
    /// matching pair win and ignores a unit outside the item's list. The value then passes through
    /// the base unit, so 212 deg F into a Celsius user unit gives 212 × 5/9 − 160/9 = 100. An
    /// unknown item or unit number makes each method return false.
    /// </summary>
    public enum eumItem
    {
        eumIItemUndefined = 0,
        eumIWaterLevel = 1,
        eumIDischarge = 2,
        eumITemperature = 3,
        eumITimeStep = 4,
    }

    public enum eumUnit
    {
        eumUUnitUndefined = 0,
        eumUmeter = 1,
        eumUfeet = 2,
        eumUm3PerSec = 3,
        eumUft3PerSec = 4,
        eumUdegreeCelsius = 5,
        eumUdegreeFahrenheit = 6,
        eumUsec = 7,
        eumUminute = 8,
    }

    public static class EUMWrapper
    {
        private class UnitInfo
        {
            public string Abbrev;
            public double Factor; // value in base unit = value * Factor + Offset
            public double Offset;
            public UnitInfo(string abbrev, double factor, double offset) { Abbrev = abbrev; Factor = factor; Offset = offset; }
        }

        private static readonly Dictionary<eumUnit, UnitInfo> Units = new Dictionary<eumUnit, UnitInfo>
        {
            { eumUnit.eumUmeter, new UnitInfo("m", 1, 0) },
            { eumUnit.eumUfeet, new UnitInfo("ft", 0.3048, 0) },
            { eumUnit.eumUm3PerSec, new UnitInfo("m^3/s", 1, 0) },
            { eumUnit.eumUft3PerSec, new UnitInfo("ft^3/s", 0.028316846592, 0) },
            { eumUnit.eumUdegreeCelsius, new UnitInfo("deg C", 1, 0) },
            { eumUnit.eumUdegreeFahrenheit, new UnitInfo("deg F", 5.0 / 9.0, -160.0 / 9.0) },
            { eumUnit.eumUsec, new UnitInfo("sec", 1, 0) },
            { eumUnit.eumUminute, new UnitInfo("min", 60, 0) },
        };

        private static readonly Dictionary<eumItem, KeyValuePair<string, eumUnit[]>> Items = new Dictionary<eumItem, KeyValuePair<string, eumUnit[]>>
        {
            { eumItem.eumIWaterLevel, Item("Water Level", eumUnit.eumUmeter, eumUnit.eumUfeet) },
            { eumItem.eumIDischarge, Item("Discharge", eumUnit.eumUm3PerSec, eumUnit.eumUft3PerSec) },
            { eumItem.eumITemperature, Item("Temperature", eumUnit.eumUdegreeCelsius, eumUnit.eumUdegreeFahrenheit) },
            { eumItem.eumITimeStep, Item("Time Step", eumUnit.eumUsec, eumUnit.eumUminute) },
        };

        private static KeyValuePair<string, eumUnit[]> Item(string key, params eumUnit[] units)
        {
            return new KeyValuePair<string, eumUnit[]>(key, units);
        }

        /// <summary>Unit number seq (1 = base unit) of an item; false when there is none.</summary>
        public static bool eumGetItemUnitSeq(int item, int seq, out int unit, out string abbrev)
        {
            KeyValuePair<string, eumUnit[]> info;
            if (Items.TryGetValue((eumItem)item, out info) && seq >= 1 && seq <= info.Value.Length)
            {
                unit = (int)info.Value[seq - 1];
                abbrev = Units[info.Value[seq - 1]].Abbrev;
                return true;
            }
            unit = (int)eumUnit.eumUUnitUndefined;
            abbrev = string.Empty;
            return false;
        }

        /// <summary>The unit that values of the item are shown in.</summary>
        public static bool eumGetItemUserUnit(int item, out int unit)
        {
            string abbrev;
            if (!eumGetItemUnitSeq(item, 1, out unit, out abbrev))
                return false;
            string setting = Environment.GetEnvironmentVariable("LANNOLOR_EUM_USER_UNITS") ?? string.Empty;
            foreach (string pair in setting.Split(';'))
            {
                string[] parts = pair.Split('=');
                eumUnit userUnit;
                if (parts.Length == 2 && parts[0].Trim() == ((eumItem)item).ToString()
                    && Enum.TryParse(parts[1].Trim(), out userUnit)
                    && Array.IndexOf(Items[(eumItem)item].Value, userUnit) >= 0)
                    unit = (int)userUnit;
            }
            return true;
        }

        /// <summary>Converts a value given in fromUnit to the item's user unit.</summary>
        public static bool eumConvertToUserUnit(int item, int fromUnit, double value, out double result)
        {
            int userUnit;
            result = value;
            if (!eumGetItemUserUnit(item, out userUnit) || !Units.ContainsKey((eumUnit)fromUnit))
                return false;
            UnitInfo from = Units[(eumUnit)fromUnit], to = Units[(eumUnit)userUnit];
            result = (value * from.Factor + from.Offset - to.Offset) / to.Factor;
            return true;
        }

        /// <summary>Converts a value given in the item's user unit to toUnit.</summary>
        public static bool eumConvertFromUserUnit(int item, int toUnit, double value, ref double result)
        {
            int userUnit;
            if (!eumGetItemUserUnit(item, out userUnit) || !Units.ContainsKey((eumUnit)toUnit))
                return false;
            UnitInfo from = Units[(eumUnit)userUnit], to = Units[(eumUnit)toUnit];
            result = (value * from.Factor + from.Offset - to.Offset) / to.Factor;
            return true;
        }

        public static bool eumGetItemTypeKey(int item, out string key)
        {
            KeyValuePair<string, eumUnit[]> info;
            bool found = Items.TryGetValue((eumItem)item, out info);
            key = found ? info.Key : string.Empty;
            return found;
        }

        public static bool eumGetUnitKey(int unit, out string key)
        {
            UnitInfo info;
            bool found = Units.TryGetValue((eumUnit)unit, out info);
            key = found ? info.Abbrev : string.Empty;
            return found;
        }
    }
}
