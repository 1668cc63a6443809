// Stand-in for the maker's library Oblelor.McLibs, written from what src/ calls: the user text
// variables and barcode text settings a recipe's setting changes carry, the XML table helper, and
// the logging names src/ aliases.
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace Oblelor.McLibs
{
    /// <summary>The user text variables of a recipe.</summary>
    public class UserTextVariableList
    {
        private readonly List<object> items = new List<object>();

        public UserTextVariableList(UserTextVariableList src)
        {
            items.AddRange(src.items);
        }

        public int Count
        {
            get { return items.Count; }
        }

        public object this[int index]
        {
            get { return items[index]; }
        }
    }

    /// <summary>The barcode text input settings, one line a setting.</summary>
    public class BarcodeTextInputInfo
    {
        private readonly List<string> lines = new List<string>();

        public void CopyFrom(BarcodeTextInputInfo src)
        {
            lines.Clear();
            lines.AddRange(src.lines);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (string line in lines) sb.AppendLine(line);
            return sb.ToString();
        }
    }

    /// <summary>Writes and reads a DataTable as XML.</summary>
    public class XmlFileUtil
    {
        public void Save(string fname, string rootName, DataTable table)
        {
            DataSet set = new DataSet(rootName);
            set.Tables.Add(table.Copy());
            set.WriteXml(fname, XmlWriteMode.WriteSchema);
        }

        /// <summary>Replaces table with the table tableName that the file holds.</summary>
        public void Load(string fname, string tableName, ref DataTable table)
        {
            DataSet set = new DataSet();
            set.ReadXml(fname, XmlReadMode.ReadSchema);
            DataTable read = set.Tables[tableName];
            if (read == null) throw new BadFileFormatException(fname + " has no table " + tableName);
            set.Tables.Remove(read);
            table = read;
        }
    }

    // src/ names these only in using aliases.
    public static class LogChannelConstants
    {
    }

    public static class Logger
    {
    }

    public static class LogChannelId
    {
    }
}
