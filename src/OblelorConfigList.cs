/*
 * Collects the .cfg files in a folder and returns how many were found.
 */
namespace Oblelor.RecipeFile
{
    using System;
    using Oblelor.McLibs;

    public class OblelorConfigList : FileList
    {
        public OblelorConfigList()
            : base()
        {
        }

        public virtual int GetList(string path)
        {
            try
            {
                string ext = ".cfg";
                string search = "*" + ext;

                base.GetList(path, search);
                if (files == null) return (0);
                if (files.Count <= 0) return 0;

                // Walks backwards so RemoveAt does not shift entries not yet checked; files that
                // fail the extension check are dropped, and -1 is returned if anything throws.
                for (int i = files.Count - 1; i >= 0; i--)
                {
                    if (FileUtil.CheckFileExtension((string)files[i], ext) == false) files.RemoveAt(i);
                }
                return (files.Count);
            }
            catch
            {
                return (-1);
            }
        }
    }

}
