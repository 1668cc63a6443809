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

        /// <summary>The tokens of a line, without empty ones and without a pair of quotes that
        /// encloses a whole token; an empty list for a blank or '#' line.</summary>
        public static List<string> StrToken(string line, char[] delimiters)
        {
            if (line == null) return null;
            string s = line.Trim();
            List<string> tokens = new List<string>();
            if (s.Length == 0 || s.StartsWith("#")) return tokens;
            foreach (string t in s.Split(delimiters))
            {
                string v = t.Trim();
                if (v.Length >= 2 && v[0] == '"' && v[v.Length - 1] == '"') v = v.Substring(1, v.Length - 2);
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
            return string.Equals(Path.GetExtension(Basename(path)), ext, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Copies a file into backupDir (its own folder when null) as NAME.bak, or
        /// NAME.yyyyMMddHHmmss.bak with stamp; an existing backup is replaced only with overwrite.</summary>
        public static void Backup(string path, string backupDir, bool overwrite, bool stamp)
        {
            string dir = backupDir ?? Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            string name = Path.GetFileName(path) + (stamp ? "." + DateTime.Now.ToString("yyyyMMddHHmmss") : "") + ".bak";
            File.Copy(path, Path.Combine(dir, name), overwrite);
        }

        /// <summary>The file name after the last '/' or '\', as config files hold Windows paths.</summary>
        public static string Basename(string path)
        {
            return path == null ? null : path.Substring(path.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
        }

        /// <summary>True for a name that is empty or the word "none".</summary>
        public static bool IsNameNone(string name)
        {
            return string.IsNullOrEmpty(name) || CompareString.Lower(name.Trim(), "none");
        }

        public static void Exists(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) throw new FileNotFoundException(path);
        }
    }

    public static class OblelorBoolConversion
    {
        public static string ToOnOff(this bool v)
        {
            return v ? "on" : "off";
        }

        public static short ToShort(bool v)
        {
            return (short)(v ? 1 : 0);
        }

        public static string ToShortString(bool[] v, string delimiter)
        {
            string[] s = new string[v.Length];
            for (int i = 0; i < v.Length; i++) s[i] = ToShort(v[i]).ToString();
            return string.Join(delimiter, s);
        }
    }

    public static class InitValue
    {
        public static void Set(double[] a)
        {
            Array.Clear(a, 0, a.Length);
        }

        public static void Set(int[] a)
        {
            Array.Clear(a, 0, a.Length);
        }

        public static void Set(int[] a, int v)
        {
            for (int i = 0; i < a.Length; i++) a[i] = v;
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

        /// <summary>The text of an unset stamp, DateTime.MinValue.</summary>
        public static string MinTimeToString()
        {
            return TimeStamp(DateTime.MinValue);
        }

        public static string TimeNowStamp()
        {
            return TimeStamp(DateTime.Now);
        }
    }
}
