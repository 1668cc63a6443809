/*
 * Reads and writes a small key-value file that selects a boot file type (10, 20 or 30) and holds
 * one boot file path for each type. Load fills the fields from the file line by line; Write saves
 * the current paths together with a given type, using the same keys.
 */
using Oblelor.McLibs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Oblelor.RecipeFile
{
    public class BootSelectFile
    {
        public int BootFileType;
        /// <summary>
        /// Indexes 0, 1 and 2 hold the 10um, 20um and 30um paths.
        /// </summary>
        public string[] BootFile = new string[3];
        /// <summary>
        /// Holds the lines from the most recent Write.
        /// </summary>
        public List<string> writeFile = new List<string>();

        #region method
        public void Load(string fName)
        {

            // The existence check comes before any reading, so a missing file is reported with the
            // read-fail alarm text.
            if (!File.Exists(fName))
                throw new Oblelor.McLibs.FileNotFoundException(fName + Alarm.DIM.FILE_READ_FAIL);

            using (StreamReader infile = new StreamReader(fName))
            {
                string str;
                while ((str = infile.ReadLine()) != null)
                {
                    try
                    {
                        List<string> strArray = OblelorStringToken.StrToken(str);

                        // Lines with fewer than two tokens are skipped. Fields not named in the
                        // file keep their previous values, because Load does not reset them.
                        if (strArray == null || strArray.Count <= 1)
                            continue;

                        int i = strArray.Count;

                        if (CompareString.Lower(strArray[0], "type"))
                        {
                            if (i < 2)
                                continue;

                            // Any value other than exactly 10um or 20um selects 30; for example,
                            // 25um gives 30.
                            if (strArray[1] == "10um")
                                BootFileType = 10;
                            else if (strArray[1] == "20um")
                                BootFileType = 20;
                            else
                                BootFileType = 30;
                        }
                        else if (CompareString.Lower(strArray[0], "10um"))
                            BootFile[0] = strArray[1];
                        else if (CompareString.Lower(strArray[0], "20um"))
                            BootFile[1] = strArray[1];
                        else if (CompareString.Lower(strArray[0], "30um"))
                            BootFile[2] = strArray[1];
                    }
                    catch
                    {
                        // A failure on any line is reported as a file-not-found exception carrying
                        // the parsing-fail alarm text, and reading stops there.
                        throw new Oblelor.McLibs.FileNotFoundException(fName + Alarm.DIM.SYSTEM_FILE_PARSNG_FAIL);
                    }
                }
            }
        }

        /// <summary>
        /// type is written with um appended, so passing 20 produces Type = 20um, which Load reads
        /// back as 20. A null path is written as an empty value after the equals sign.
        /// </summary>
        public void Write(string fName, int type)
        {
            StreamWriter outFile = new StreamWriter(fName);
            writeFile.Clear();
            writeFile.Add("Type = " + type + "um");
            writeFile.Add("10um = " + BootFile[0]);
            writeFile.Add("20um = " + BootFile[1]);
            writeFile.Add("30um = " + BootFile[2]);

            try
            {
                for (int i = 0; i < writeFile.Count; i++)
                    outFile.WriteLine(writeFile[i]);

                outFile.Close();
            }
            catch
            {
                // Write errors are swallowed after the writer is closed, so a failed write returns
                // normally to the caller.
                outFile.Close();
            }
        }
        #endregion

        #region property
        /// <summary>
        /// Returns the live array, not a copy.
        /// </summary>
        public string[] GetBootFile
        {
            get { return BootFile; }
        }
        #endregion
    }
}
