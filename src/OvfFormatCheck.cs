using Oblelor.McLibs;
using Oblelor.ReVectors;

namespace Oblelor.RecipeFile
{
    /// <summary>
    /// Vector File Format Check class
    /// </summary>
    public class OvfFormatCheck
    {
        /// <summary>
        /// Check for .ovf or .ovl file extension
        /// </summary>
        /// <param name="path"> file path </param>
        /// <returns> true: file extension is .ovf or .ovl</returns>
        public static bool IsOvfSuffix(string path)
        {
            if (FileUtil.CheckFileExtension(path, ".ovf"))
            {
                return true;
            }
            else if(FileUtil.CheckFileExtension(path, ".ovl"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Check the vector file format by header
        /// </summary>
        /// <param name="path">vector file path</param>
        /// <returns>true: OVF Format</returns>
        public static bool IsOvfFormat(string path)
        {
            // The header format number identifying plain OVF; IsOvf2Format uses 21 for OVF2.
            int myOvfFormat = 20; //OVF Format Number

            if (IsOvfSuffix(path) == false)
            {
                return false;
            }

            try
            {
                OvfFileReader ovfReader = new OvfFileReader();
                try
                {
                    // Open reads the header, and the reader is closed straight away because only
                    // Header is used afterwards, read from the closed reader.
                    ovfReader.Open(path, 0);
                }
                catch
                {
                    // A file that fails to open counts as not this format instead of raising an
                    // error.
                    return false;
                }
                finally
                {
                    ovfReader.Close();
                }

                OvfHeader hdr = ovfReader.Header;
                int format = hdr.Format;
                ovfReader = null;
                hdr = null;

                if (format == myOvfFormat)
                {
                    return true;
                }
                else if (OblelorByteSwap.Swap(format) == myOvfFormat)
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Check the vector file format OVF2 by header
        /// </summary>
        /// <param name="path">vector file path</param>
        /// <returns>true: OVF2 Format</returns>
        public static bool IsOvf2Format(string path)
        {
            int myOvfFormat = 21; //OVF2 Format Number

            if (IsOvfSuffix(path) == false)
            {
                return false;
            }

            try
            {
                Ovf2FileReader ovfReader = new Ovf2FileReader();
                try
                {
                    ovfReader.Open(path, 0);
                }
                catch
                {
                    return false;
                }
                finally
                {
                    ovfReader.Close();
                }

                OvfHeader hdr = ovfReader.Header;
                int format = hdr.Format;
                ovfReader = null;
                hdr = null;

                if (format == myOvfFormat)
                {
                    return true;
                }
                else if (OblelorByteSwap.Swap(format) == myOvfFormat)
                {
                    return true;
                }
                hdr = null;
            }
            catch
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Obtain the vector format number by header
        /// </summary>
        /// <param name="path">vector file path</param>
        /// <returns>Vector format number</returns>
        public static int GetOvfFormat(string path)
        {
            if(IsOvfSuffix(path) == false)
            {
                return -1;
            }

            try
            {
                OvfFileReader ovfReader = new OvfFileReader();
                ovfReader.Open(path, 0);
                ovfReader.Close();

                OvfHeader hdr = ovfReader.Header;
                int format = hdr.Format;
                ovfReader = null;
                hdr = null;

                if (format == 20 || format == 21)
                {
                    return format;
                }

                format = OblelorByteSwap.Swap(format);
                if (format == 20 || format == 21)
                {
                    return format;
                }
            }
            catch
            {
                return -1;
            }

            return -1;
        }

        /// <summary>
        /// Get the vector file format
        /// </summary>
        /// <param name="path"> Vector File path </param>
        public static string GetOvfFormatString(string path)
        {

            // The OVL check runs first, so a file that passes it is reported as "OVL" before any
            // OVF header is read.
            if(IsOvlFormat(path) == true)
            {
                return "OVL";
            }


            int format = GetOvfFormat(path);
            if(format == 20)
            {
                return "OVF";
            }
            else if(format == 21)
            {
                return "OVF2";
            }

            return "Unknown";
        }

        /// <summary>
        /// Check for .ovl file extension
        /// </summary>
        /// <param name="path"> file path </param>
        /// <returns> true: file extension is .ovl</returns>
        public static bool IsOvlSuffix(string path)
        {
            return OvlFileInfoList.IsOvlSuffix(path);
        }

        /// <summary>
        /// Check the vector file format OVL by header
        /// </summary>
        /// <param name="path"> vector file path </param>
        /// <returns> true: OVL Format </returns>
        public static bool IsOvlFormat(string path)
        {
            return OvlFileInfoList.IsOvlFormat(path);
        }
    }
}
