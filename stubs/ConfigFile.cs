// Stand-in for the maker's library Oblelor.McLibs, written from what src/ calls: the base of the
// config file classes and the folder listing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Oblelor.McLibs
{
    /// <summary>
    /// A text config file read line by line: each line is split into tokens and handed to
    /// setParameter; Save hands an open writer to storeParameters.
    /// </summary>
    public abstract class ConfigFile
    {
        protected static readonly char[] DefaultDelimiters = new char[] { '=', ',', '\t', '\n' };

        protected ConfigFile()
        {
        }

        protected abstract void initialize();
        protected abstract void setParameter(List<string> args);
        protected abstract void storeParameters(StreamWriter writer);

        /// <summary>Resets the values with initialize(), then reads the file.</summary>
        public virtual void Load(string path)
        {
            initialize();
            Load(path, DefaultDelimiters);
        }

        public void Load(string path, char[] delimiters)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                throw new FileNotFoundException(path);

            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.Trim();
                List<string> tokens = line.StartsWith("@")
                    ? new List<string> { line }
                    : OblelorStringToken.StrToken(line, delimiters);
                if (tokens != null && tokens.Count > 0) setParameter(tokens);
            }
        }

        public virtual void Save(string path)
        {
            write(path);
        }

        public void Save(string path, string ext)
        {
            write(Path.ChangeExtension(path, ext));
        }

        private void write(string path)
        {
            using (StreamWriter writer = new StreamWriter(path, false))
            {
                storeParameters(writer);
            }
        }

        protected int getInteger(List<string> args, int index)
        {
            return OblelorParameterParser.GetInteger(args, index);
        }

        protected double getDouble(List<string> args, int index)
        {
            return OblelorParameterParser.GetDouble(args, index);
        }

        protected string getString(List<string> args, int index)
        {
            return OblelorParameterParser.GetString(args, index);
        }

        protected bool getBoolean(List<string> args, int index)
        {
            return OblelorParameterParser.GetBoolean(args, index);
        }

        protected string getPathName(List<string> args, int index)
        {
            return OblelorParameterParser.GetString(args, index).Trim('"');
        }
    }

    /// <summary>
    /// The files of a folder that match a wildcard.
    /// </summary>
    public class FileList
    {
        protected ArrayList files = null;

        public FileList()
        {
        }

        public ArrayList Files
        {
            get { return files; }
        }

        public int GetList(string path, string searchPattern)
        {
            string[] found = Directory.GetFiles(path, searchPattern);
            Array.Sort(found, StringComparer.Ordinal);
            files = new ArrayList(found);
            return files.Count;
        }
    }
}
