/*
 * Stores free-form text pairs, one string value per key, in a Hashtable and passes them through
 * the ConfigFile base. setParameter turns a tokenized line into a key and a joined value, and
 * storeParameters writes every pair back as a "key = value" line. Add is the one path by which
 * values enter the table, and CopyFrom rebuilds the table from another instance through it.
 */
using Oblelor.McLibs;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Oblelor.RecipeFile
{
    public class UsrTextData : ConfigFile
    {
        public const int MaxTextData = 5;

        private Hashtable textData;
        private string Emsg = string.Empty;

        public UsrTextData()
        {
            textData = new Hashtable();
        }

        public void Clear()
        {
            textData.Clear();
        }

        public int Count { get { return textData.Count; } }

        protected override void initialize()
        {
            Clear();
        }

        public override void Save(string path)
        {
            Emsg = string.Empty;
            base.Save(path);
        }

        protected override void setParameter(List<string> args)
        {
            if (args == null) return;
            int v = args.Count;
            if (v == 1)
            {
                Add(args[0], "");
            }
            else if (v >= 2)
            {
                string buf = string.Empty;
                // Tokens after the key are joined with no separator, and any token that holds a
                // space is wrapped in quotes. For example, the tokens Title, My Board and A give
                // the value "My Board"A.
                for (int i = 1; i < v; i++)
                {
                    if (args[i].IndexOf(' ') != -1) buf += "\"" + args[i] + "\""; else buf += args[i];
                }
                Add(args[0], buf);
            }
        }

        protected override void storeParameters(StreamWriter writer)
        {
            writer.Write(ToString());
        }

        /// <summary>
        /// A null or empty key is refused. An existing key is overwritten, with a null value stored
        /// as empty text, while a new key keeps a null value as given. An exception from the
        /// Hashtable is kept in Emsg and reported as false.
        /// </summary>
        public bool Add(string key, string value)
        {
            Emsg = string.Empty;
            if (key == null || key.Length <= 0) return false;
            else if (textData.ContainsKey(key))
            {
                if (value != null) textData[key] = value; else textData[key] = "";
                return true;
            }

            try
            {
                textData.Add(key, value);
            }
            catch (System.Exception ex)
            {
                Emsg = ex.Message;
                return false;
            }

            return true;
        }

        public override string ToString()
        {
            StringBuilder buf = new StringBuilder(256);
            string v;

            // A Hashtable keeps no fixed key order, so the lines may come out in a different order
            // from the one in which the keys were added.
            foreach (string key in textData.Keys)
            {
                v = (string)textData[key];
                buf.AppendFormat("{0} = {1}", key, v);
                buf.AppendLine();
            }

            return buf.ToString();
        }

        public void CopyFrom(UsrTextData src)
        {
            if (src == null) return;
            // Copying into itself would Clear the source before reading it and leave it empty, so
            // the method returns early instead.
            if (ReferenceEquals(this, src)) return;
            Clear();
            string v;
            foreach (string key in src.textData.Keys)
            {
                v = (string)src.textData[key];
                Add(key, v);
            }
        }
    }
}
