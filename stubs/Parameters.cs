// Stand-in for the maker's library Oblelor.McLibs, written from what src/ calls: the key/id table
// of the config classes and the value parser their readers use.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Oblelor.McLibs
{
    /// <summary>One key of a config table with its id.</summary>
    public class OblelorParameterItem
    {
        public string Param;
        public int ID;

        public OblelorParameterItem(string param, int id)
        {
            Param = param;
            ID = id;
        }
    }

    /// <summary>
    /// The ordered key/id table of a config class: insertion order is the write order, keys match
    /// without regard to case.
    /// </summary>
    public class OblelorParameters
    {
        private readonly List<OblelorParameterItem> items = new List<OblelorParameterItem>();

        public void Add(string param, int id)
        {
            items.Add(new OblelorParameterItem(param, id));
        }

        public int Count
        {
            get { return items.Count; }
        }

        public OblelorParameterItem this[int index]
        {
            get { return items[index]; }
        }

        public int GetParam2ID(string param)
        {
            foreach (OblelorParameterItem item in items)
            {
                if (CompareString.Lower(item.Param, param)) return item.ID;
            }
            return -1;
        }

        public string GetID2Param(int id)
        {
            foreach (OblelorParameterItem item in items)
            {
                if (item.ID == id) return item.Param;
            }
            return null;
        }
    }

    /// <summary>
    /// Reads one value from text; unreadable or out-of-range text throws InvalidValueException.
    /// </summary>
    public static class OblelorParameterParser
    {
        private static string token(List<string> tokens, int index)
        {
            if (tokens == null || index < 0 || index >= tokens.Count)
                throw new InvalidValueException("token " + index + " is missing");
            return tokens[index];
        }

        private static int toInt(string name, string text)
        {
            int v;
            if (!int.TryParse(text.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
                throw new InvalidValueException(name + " = " + text);
            return v;
        }

        private static double toDouble(string name, string text)
        {
            double v;
            if (!double.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                throw new InvalidValueException(name + " = " + text);
            return v;
        }

        private static bool toBool(string name, string text)
        {
            string s = text.Trim().ToLowerInvariant();
            if (s == "on" || s == "true" || s == "1") return true;
            if (s == "off" || s == "false" || s == "0") return false;
            throw new InvalidValueException(name + " = " + text);
        }

        public static int GetInteger(List<string> tokens, int index)
        {
            return toInt(token(tokens, 0), token(tokens, index));
        }

        public static double GetDouble(List<string> tokens, int index)
        {
            return toDouble(token(tokens, 0), token(tokens, index));
        }

        public static string GetString(List<string> tokens, int index)
        {
            return token(tokens, index);
        }

        public static bool GetBoolean(List<string> tokens, int index)
        {
            return toBool(token(tokens, 0), token(tokens, index));
        }

        public static void ParseValue(string name, string text, out int value)
        {
            value = toInt(name, text);
        }

        public static void ParseValue(string name, string text, OblelorRange range, out int value)
        {
            value = toInt(name, text);
            if (!range.InRange(value)) throw new InvalidValueException(name + " = " + text + " is out of range");
        }

        public static void ParseValue(string name, string text, out double value)
        {
            value = toDouble(name, text);
        }

        public static void ParseValue(string name, string text, OblelorRangeD range, out double value)
        {
            value = toDouble(name, text);
            if (!range.InRange(value)) throw new InvalidValueException(name + " = " + text + " is out of range");
        }

        public static void ParseValue(string name, string text, ref bool value)
        {
            value = toBool(name, text);
        }

        public static void ParseValue(string name, string text, out string value)
        {
            value = text;
        }

        public static void ParseValue(string name, string text, out OblelorHeadInstration value)
        {
            value = new OblelorHeadInstration((short)toInt(name, text));
        }

        public static void ParseValue(string text, ref OblelorPlotDirection value)
        {
            value = new OblelorPlotDirection(toEnum<Values.PlotDirection>("PlotDirection", text));
        }

        public static void ParseValue(List<string> tokens, out OblelorPointD value)
        {
            value = new OblelorPointD(GetDouble(tokens, 1), GetDouble(tokens, 2));
        }

        public static void ParseValue(List<string> tokens, int start, ref OblelorXYD value)
        {
            value = new OblelorXYD(GetDouble(tokens, start), GetDouble(tokens, start + 1));
        }

        public static void ParseValue(List<string> tokens, ref BoardSizeD value)
        {
            value = new BoardSizeD(GetDouble(tokens, 1), GetDouble(tokens, 2), GetDouble(tokens, 3));
        }

        public static void ParseValue(List<string> tokens, ref OblelorAlignType value)
        {
            value = new OblelorAlignType(toEnum<Values.AlignType>(token(tokens, 0), token(tokens, 1)));
        }

        public static void ParseValue(List<string> tokens, ref OblelorScaleType value)
        {
            value = new OblelorScaleType(toEnum<Values.ScaleType>(token(tokens, 0), token(tokens, 1)));
        }

        /// <summary>A device port: the key and at least two values.</summary>
        public static void ParseValue(List<string> tokens, out OblelorDevicePort value)
        {
            if (tokens == null || tokens.Count < 3) throw new InvalidValueException("device port needs two values");
            value = new OblelorDevicePort();
            value.Info = tokens.GetRange(1, tokens.Count - 1);
        }

        private static int index(List<string> tokens, int maxIndex)
        {
            int i = GetInteger(tokens, 1);
            if (i < 0 || i > maxIndex) throw new InvalidValueException(tokens[0] + " index " + i + " is out of range");
            return i;
        }

        public static void ParseValueWithIndex(List<string> tokens, int maxIndex, out int idx, out double value)
        {
            idx = index(tokens, maxIndex);
            value = GetDouble(tokens, 2);
        }

        public static void ParseValueWithIndex(List<string> tokens, int maxIndex, OblelorRangeD range, out int idx, out double value)
        {
            idx = index(tokens, maxIndex);
            ParseValue(tokens[0], token(tokens, 2), range, out value);
        }

        public static void ParseValueWithIndex(List<string> tokens, int maxIndex, out int idx, out string value)
        {
            idx = index(tokens, maxIndex);
            value = token(tokens, 2);
        }

        public static void ParseValueWithIndex(List<string> tokens, int maxIndex, out int idx, out OblelorPointD value)
        {
            idx = index(tokens, maxIndex);
            value = new OblelorPointD(GetDouble(tokens, 2), GetDouble(tokens, 3));
        }

        public static void ParseValueWithIndex(List<string> tokens, int maxIndex, out int idx, out OblelorMaskCorrect value)
        {
            idx = index(tokens, maxIndex);
            value = new OblelorMaskCorrect(GetDouble(tokens, 2), GetDouble(tokens, 3), GetDouble(tokens, 4));
        }

        public static void ParseValueWithIndex(List<string> tokens, int maxIndex, ref int idx, ref int value)
        {
            idx = index(tokens, maxIndex);
            value = GetInteger(tokens, 2);
        }

        private static T toEnum<T>(string name, string text) where T : struct
        {
            T v;
            if (!Enum.TryParse<T>(text.Trim(), true, out v) || !Enum.IsDefined(typeof(T), v))
                throw new InvalidValueException(name + " = " + text);
            return v;
        }
    }
}
