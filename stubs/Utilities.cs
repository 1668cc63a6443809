// Stand-in for the maker's library Oblelor.McLibs, written from what src/ calls: string, file,
// number and time helpers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Oblelor.McLibs
{
    public static class OblelorStringToken
    {
        private static readonly char[] DefaultDelimiters = new char[] { ' ', '\t', '=', ',', '\r', '\n' };

        public static List<string> StrToken(string line)
        {
            return StrToken(line, DefaultDelimiters);
        }

        /// <summary>The tokens of a line, without empty ones; null for a blank or '#' line.</summary>
        public static List<string> StrToken(string line, char[] delimiters)
        {
            if (line == null) return null;
            string s = line.Trim();
            if (s.Length == 0 || s.StartsWith("#")) return null;
            List<string> tokens = new List<string>();
            foreach (string t in s.Split(delimiters))
            {
                string v = t.Trim();
                if (v.Length > 0) tokens.Add(v);
            }
            return tokens;
        }
    }

    public static class CompareString
    {
        /// <summary>Equality without regard to case.</summary>
        public static bool Lower(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }

    public static class FileUtil
    {
        public static bool CheckFileExtension(string path, string ext)
        {
            return string.Equals(Path.GetExtension(path), ext, StringComparison.OrdinalIgnoreCase);
        }

        public static void Exists(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) throw new FileNotFoundException(path);
        }
    }

    public static class DataToString
    {
        public static string DoubleToString(double value, int digits)
        {
            return value.ToString("F" + digits, CultureInfo.InvariantCulture);
        }
    }

    public static class StampTools
    {
        public static string TimeStamp(DateTime t)
        {
            return t.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public static string TimeNowStamp()
        {
            return TimeStamp(DateTime.Now);
        }
    }
}
