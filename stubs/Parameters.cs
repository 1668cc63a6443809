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
    }
}
