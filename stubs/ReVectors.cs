// Stand-in for the maker's vector-file library Oblelor.ReVectors, written from what src/ calls.
// It reads only the header of a vector file, in a plain layout of its own:
//   32-bit integers, all in one byte order (either), the format number first (20 = OVF,
//   21 = OVF2), then one page-parameter block per board side, each the 15 integers
//   Xmin, Ymin, Xmax, Ymax, DotPitch, BandWidth, BandHeight, BandPitch, BandSpace,
//   PartHeight, PartMaxno, HoleNum, BoardFace, BposM[0], BposM[1].
// An .ovl file is a text list of vector files, one a line; its first line names the start file,
// relative to the list's folder.
using System;
using System.Collections.Generic;
using System.IO;
using Oblelor.McLibs;

namespace Oblelor.ReVectors
{
    public class OvfHeader
    {
        /// <summary>The format number as stored, in the file's byte order.</summary>
        public int Format;
    }

    /// <summary>The page parameters of one side, in the order the file holds them.</summary>
    public class OvfPageParam
    {
        public const int Count = 15;

        public int Xmin;
        public int Ymin;
        public int Xmax;
        public int Ymax;
        public int DotPitch;
        public int BandWidth;
        public int BandHeight;
        public int BandPitch;
        public int BandSpace;
        public int PartHeight;
        public int PartMaxno;
        public int HoleNum;
        public int BoardFace;
        public int[] BposM = new int[2];

        internal OvfPageParam(int[] v)
        {
            Xmin = v[0]; Ymin = v[1]; Xmax = v[2]; Ymax = v[3]; DotPitch = v[4];
            BandWidth = v[5]; BandHeight = v[6]; BandPitch = v[7]; BandSpace = v[8];
            PartHeight = v[9]; PartMaxno = v[10]; HoleNum = v[11]; BoardFace = v[12];
            BposM[0] = v[13]; BposM[1] = v[14];
        }
    }

    /// <summary>Reads the header and the page parameters of a vector file's side.</summary>
    public class OvfFileReader
    {
        private FileStream stream;

        public OvfHeader Header { get; private set; }
        public OvfPageParam Param { get; private set; }

        /// <summary>Throws when the file can't be read, holds no known format, or has no such side.</summary>
        public void Open(string path, int side)
        {
            Close();
            stream = new FileStream(path, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(stream);
            int format = readInt(reader);
            bool swapped = format != 20 && format != 21;
            if (swapped && OblelorByteSwap.Swap(format) != 20 && OblelorByteSwap.Swap(format) != 21)
                throw new BadFileFormatException(path + " is not a vector file");
            long offset = 4L + 4L * OvfPageParam.Count * side;
            if (side < 0 || offset + 4L * OvfPageParam.Count > stream.Length)
                throw new BadFileFormatException(path + " has no page for side " + side);
            stream.Seek(offset, SeekOrigin.Begin);
            int[] values = new int[OvfPageParam.Count];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = readInt(reader);
                if (swapped) values[i] = OblelorByteSwap.Swap(values[i]);
            }
            Header = new OvfHeader { Format = format };
            Param = new OvfPageParam(values);
        }

        public void Close()
        {
            if (stream != null) stream.Dispose();
            stream = null;
        }

        private static int readInt(BinaryReader reader)
        {
            byte[] b = reader.ReadBytes(4);
            if (b.Length < 4) throw new EndOfStreamException();
            return b[0] | (b[1] << 8) | (b[2] << 16) | (b[3] << 24);
        }
    }

    /// <summary>The reader for OVF2 files; the header layout is the same.</summary>
    public class Ovf2FileReader : OvfFileReader
    {
    }

    /// <summary>An .ovl list of vector files.</summary>
    public class OvlFileInfoList
    {
        public List<string> Files = new List<string>();

        public string StartFullName
        {
            get { return Files.Count > 0 ? Files[0] : string.Empty; }
        }

        /// <summary>Reads the list; each name is made full against the list's folder.</summary>
        public void Load(string path)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Files.Clear();
            foreach (string line in File.ReadAllLines(path))
            {
                if (line.Trim().Length > 0) Files.Add(Path.GetFullPath(Path.Combine(dir, line.Trim())));
            }
            if (Files.Count == 0) throw new BadFileFormatException(path + " names no file");
        }

        public static bool IsOvlSuffix(string path)
        {
            return FileUtil.CheckFileExtension(path, ".ovl");
        }

        /// <summary>An .ovl file whose first line names a vector file that exists.</summary>
        public static bool IsOvlFormat(string path)
        {
            if (!IsOvlSuffix(path) || !File.Exists(path)) return false;
            OvlFileInfoList list = new OvlFileInfoList();
            try
            {
                list.Load(path);
            }
            catch (Exception)
            {
                return false;
            }
            return FileUtil.CheckFileExtension(list.StartFullName, ".ovf") && File.Exists(list.StartFullName);
        }
    }
}

namespace Oblelor.McLibs
{
    public static class OblelorByteSwap
    {
        public static int Swap(int v)
        {
            uint u = (uint)v;
            return (int)((u >> 24) | ((u >> 8) & 0xFF00) | ((u << 8) & 0xFF0000) | (u << 24));
        }
    }
}
