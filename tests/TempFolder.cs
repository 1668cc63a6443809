/*
 * Gives each test its own new folder, named with a fresh GUID under the system temp path. Dispose
 * deletes the folder together with everything inside it.
 */
using System;
using System.IO;

namespace Oblelor.RecipeFile.Tests
{
    /// <summary>A temporary folder for a test's input and output files.</summary>
    public sealed class TempFolder : IDisposable
    {
        public readonly string Path;

        public TempFolder()
        {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "orf-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
        }

        /// <summary>
        /// With no text, only the path is returned and nothing is created. With text, any missing
        /// parent folders are made and the file is written.
        /// </summary>
        public string File(string name, string text = null)
        {
            string p = System.IO.Path.Combine(Path, name);
            if (text != null)
            {
                Directory.CreateDirectory(System.IO.Path.GetDirectoryName(p));
                System.IO.File.WriteAllText(p, text);
            }
            return p;
        }

        public void Dispose()
        {
            // An IOException while deleting is swallowed, and the folder is then left behind.
            try { Directory.Delete(Path, true); } catch (IOException) { }
        }
    }
}
