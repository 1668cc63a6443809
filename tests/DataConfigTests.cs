using System;
using System.IO;
using Oblelor.McLibs;
using Xunit;

namespace Oblelor.RecipeFile.Tests
{
    /// <summary>Writes vector-file headers in the stand-in's layout.</summary>
    internal static class VectorFile
    {
        // Xmin, Ymin, Xmax, Ymax, DotPitch, BandWidth, BandHeight, BandPitch, BandSpace,
        // PartHeight, PartMaxno, HoleNum, BoardFace, BposM[0], BposM[1]
        public static readonly int[] Page = { 0, 0, 2000, 24000, 25400, 1100, 2000, 1000, 25, 100, 3, 0, 1, 0, 0 };

        public static string Write(string path, int format, bool bigEndian, int[] page)
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                w.Write(bigEndian ? OblelorByteSwap.Swap(format) : format);
                foreach (int v in page) w.Write(bigEndian ? OblelorByteSwap.Swap(v) : v);
            }
            return path;
        }
    }

    public class DataConfigTests
    {
        static OblelorDataConfig New(TempFolder t)
        {
            string boot = t.File("boot.cfg");
            if (!File.Exists(boot)) new OblelorBootFile().Save(boot);
            return new OblelorDataConfig
            {
                BootCfgName = boot,
                PlotCfgName = t.File("plot.cfg", "CfgType = Plot\nBoardSize = 500, 400, 1.2\nPlotDirection = backward\n"),
            };
        }

        [Fact]
        public void BuildsTheLayoutFromTheFilesAndReadsBackWhatItSaves()
        {
            using (TempFolder t = new TempFolder())
            {
                int[] wider = (int[])VectorFile.Page.Clone();
                wider[3] = 30000;
                string[] files = { VectorFile.Write(t.File("a.ovf"), 20, false, VectorFile.Page), VectorFile.Write(t.File("b.ovf"), 20, true, wider) };
                OblelorDataConfig d = New(t);
                d.LoadFromData(files, 2, 0);
                Assert.Equal("OVF", d.Format);
                Assert.Equal(0.001, d.DotPitch);
                Assert.Equal(2000 - 50, d.BandHeight);
                Assert.Equal(3, d.PlotCount);
                Assert.Equal(d.BandHeight - 1, d.StartX[0]);
                Assert.Equal(1000, d.StartY[1]);
                Assert.Equal(23, d.BandNo[7, 2]);
                Assert.Equal(365 - 250, d.BoardOrigin.X, 9);

                string f = t.File("data/data.cfg");
                d.Save(f);
                OblelorDataConfig back = New(t);
                back.Load(f);
                Assert.Equal(d.ToString(), back.ToString());
                Assert.Equal(d.StartX[0], back.StartX[0]);

                d.Save(t.File("data/face.cfg"), 1);
                OblelorPointD origin = New(t).GetPlotOrigin(t.File("data/face.cfg"), 1);
                Assert.Equal(d.PlotOrigin.X, origin.X, 6);
                Assert.Equal(d.PlotOrigin.Y, origin.Y, 6);
            }
        }

        [Fact]
        public void StoredParametersReadBack()
        {
            using (TempFolder t = new TempFolder())
            {
                OblelorDataConfig d = New(t);
                d.LoadFromData(new[] { VectorFile.Write(t.File("a.ovf"), 20, false, VectorFile.Page) }, 1, 0);
                d.Save(t.File("noboot.cfg"), ".cfg");
                d.BootCfg = new OblelorBootFile { EdacType = Oblelor.McLibs.Values.EdacType.BOTH };
                d.EdacBandWidth = 77;
                d.BoardFace = 2;
                string f = t.File("stored.cfg");
                d.Save(f, ".cfg");
                OblelorDataConfig back = New(t);
                back.Load(f);
                Assert.Equal(77, back.EdacBandWidth);
                Assert.Equal(3, back.PlotCount);
                Assert.Equal(2, back.BoardFace);
                Assert.Equal(d.StartX[2], back.StartX[2]);
                Assert.Equal(d.BandNo[7, 2], back.BandNo[7, 2]);
            }
        }

        [Fact]
        public void SpiralOrderWithOppositeStartXBeginsAtTheFarEnd()
        {
            using (TempFolder t = new TempFolder())
            {
                new OblelorBootFile { OppositeStartX = true }.Save(t.File("boot.cfg"));
                OblelorDataConfig d = New(t);
                File.WriteAllText(d.PlotCfgName, "CfgType = Plot\nBoardSize = 500, 400, 1.2\nPlotDirection = spiral\n");
                d.LoadFromData(new[] { VectorFile.Write(t.File("a.ovf"), 20, false, VectorFile.Page) }, 1, 0);
                Assert.Equal(new[] { 2000, 0, 1000 }, d.StartY);
            }
        }

        [Fact]
        public void RefusesFilesThatAreNotVectorFilesAndABadBootFile()
        {
            using (TempFolder t = new TempFolder())
            {
                OblelorDataConfig d = New(t);
                string text = t.File("x.ovf", "not a vector file");
                Assert.Throws<Exception>(() => d.LoadFromData(new[] { text }, 1, 0));
                Assert.Throws<InvalidValueException>(() => d.LoadFromData(new string[0], 0, 0));
                d.BootCfgName = t.File("none.cfg");
                Assert.Throws<OblelorException>(() => d.Load(t.File("data.cfg", "PlotCount = 3\n")));
            }
        }
    }

    public class OvfFormatCheckTests
    {
        [Fact]
        public void TellsEachKindApart()
        {
            using (TempFolder t = new TempFolder())
            {
                string ovf = VectorFile.Write(t.File("a.ovf"), 20, false, VectorFile.Page);
                string ovfBig = VectorFile.Write(t.File("b.ovf"), 20, true, VectorFile.Page);
                string ovf2 = VectorFile.Write(t.File("c.ovf"), 21, true, VectorFile.Page);
                string ovl = t.File("d.ovl", "a.ovf\nb.ovf\n");
                string text = t.File("e.ovf", "not a vector file");
                string other = VectorFile.Write(t.File("f.bin"), 20, false, VectorFile.Page);

                Assert.True(OvfFormatCheck.IsOvfSuffix(ovl));
                Assert.False(OvfFormatCheck.IsOvfSuffix(other));
                Assert.True(OvfFormatCheck.IsOvfFormat(ovf));
                Assert.True(OvfFormatCheck.IsOvfFormat(ovfBig));
                Assert.False(OvfFormatCheck.IsOvfFormat(ovf2));
                Assert.True(OvfFormatCheck.IsOvf2Format(ovf2));
                Assert.False(OvfFormatCheck.IsOvf2Format(ovf));
                Assert.Equal(20, OvfFormatCheck.GetOvfFormat(ovfBig));
                Assert.Equal(21, OvfFormatCheck.GetOvfFormat(ovf2));
                Assert.True(OvfFormatCheck.IsOvlFormat(ovl));
                Assert.False(OvfFormatCheck.IsOvlFormat(t.File("g.ovl", "missing.ovf\n")));
                Assert.Equal("OVL", OvfFormatCheck.GetOvfFormatString(ovl));
                Assert.Equal("OVF2", OvfFormatCheck.GetOvfFormatString(ovf2));
                Assert.False(OvfFormatCheck.IsOvfFormat(text));
                Assert.Equal(-1, OvfFormatCheck.GetOvfFormat(text));
                Assert.Equal(-1, OvfFormatCheck.GetOvfFormat(other));
                Assert.Equal("Unknown", OvfFormatCheck.GetOvfFormatString(text));
            }
        }
    }
}
