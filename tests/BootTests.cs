using System;
using System.Collections.Generic;
using System.IO;
using Oblelor.McLibs;
using Xunit;
using Values = Oblelor.McLibs.Values;

namespace Oblelor.RecipeFile.Tests
{
    public class BootFileTests
    {
        internal static OblelorBootFile Changed()
        {
            OblelorBootFile b = new OblelorBootFile();
            b.HeadCount = 6;
            b.HeadPitch = 4;
            b.BandPitch = 20.25;
            b.CsOrigin.SetXY(1.5, -2.25);
            b.HeadGap[3] = 0.5;
            b.BandInfo[2] = 7.5;
            b.VbCount[1] = false;
            b.MaxPlotSize.SetXY(600, 500);
            b.CsMarkPosLimit.Set(-2, 2);
            b.EdacType = Values.EdacType.Lacs;
            b.DmdType = Values.DmdType.XGA;
            b.MidLineMode = Values.MidLineMode.MLM192x4;
            b.MachineType = Values.MachineType.FDi10;
            b.FontName = new[] { "a.fno", "b.fno", "c.fno", "d.fno" };
            b.TimeStampEnable = true;
            b.MeasureTimeOut = 30;
            b.PrismlessMode = "ON";
            b.OppositeStartX = true;
            b.extParam.Add("Custom = 1, 2");
            b.OutControl.Info = new List<string> { "COM1", "9600" };
            b.VecControl.Info = new List<string> { "COM2", "19200" };
            b.Imager.Info = new List<string> { "CAM1", "5000" };
            b.Edac.Info = new List<string> { "COM4", "38400" };
            b.PlcUnit.Info = new List<string> { "COM5", "115200" };
            return b;
        }

        [Fact]
        public void SaveReadsBackEveryKey()
        {
            using (TempFolder t = new TempFolder())
            {
                OblelorBootFile b = Changed();
                string f = t.File("boot.cfg");
                b.Save(f);
                OblelorBootFile back = new OblelorBootFile();
                back.Read(f, false);
                Assert.Equal(b.ToString(), back.ToString());
                Assert.Equal(24, back.BandCount);
                Assert.Equal(7.5, back.BandInfo[2]);
                Assert.True(back.TimeStampEnable);
                Assert.Equal(Values.MachineType.FDi10, back.MachineType);
                Assert.Equal(Values.MidLineMode.MLM192x4, back.MidLineMode);
                Assert.Equal("d.fno", back.FontName[3]);
                Assert.Equal("Custom = 1, 2", Assert.Single(back.extParam));
                Assert.Equal("COM1, 9600", back.OutControl.Info2String());
                Assert.Equal("COM2, 19200", back.VecControl.Info2String());
                Assert.Equal("CAM1, 5000", back.Imager.Info2String());
                Assert.Equal("COM4, 38400", back.Edac.Info2String());
                Assert.Equal("COM5, 115200", back.PlcUnit.Info2String());

                b.Save4Cfg(t.File("boot4.cfg"));
                Assert.Contains(Environment.NewLine + "Custom = 1, 2", File.ReadAllText(t.File("boot4.cfg")));
            }
        }

        [Fact]
        public void ForcedReadSkipsABadLineAndStrictReadStops()
        {
            using (TempFolder t = new TempFolder())
            {
                string f = t.File("boot.cfg", "CfgType = Beam\nHeadCount = 99\nHeadPitch = 5\nBandPitch = x\n");
                OblelorBootFile b = new OblelorBootFile();
                b.Read(f);
                Assert.Equal(OblelorBootFile.DEFAULT_NUM_HEAD, b.HeadCount);
                Assert.Equal(5, b.HeadPitch);
                Assert.Equal(8 * 5, b.BandCount);

                Assert.Throws<BadFileFormatException>(() => new OblelorBootFile().Read(f, false));
                File.WriteAllText(f, "CfgType = Boot\nHeadCount = 99\n");
                Assert.Throws<InvalidValueException>(() => new OblelorBootFile().Read(f, false));
                Assert.Throws<Oblelor.McLibs.FileNotFoundException>(() => new OblelorBootFile().Read(t.File("none.cfg")));
            }
        }

        [Fact]
        public void EmptyFontSlotsFallBackToTheFirst()
        {
            using (TempFolder t = new TempFolder())
            {
                string f = t.File("boot.cfg", "FontName = none, g.fno\nFontName = y, y.fno\n");
                OblelorBootFile b = new OblelorBootFile();
                b.Read(f);
                Assert.Equal(new[] { "g.fno", "g.fno", "y.fno", "g.fno" }, b.FontName);
            }
        }
    }

    public class BootSelectFileTests
    {
        [Fact]
        public void WriteThenLoadGivesTypeAndNames()
        {
            using (TempFolder t = new TempFolder())
            {
                string f = t.File("bootsel.cfg");
                BootSelectFile s = new BootSelectFile();
                s.BootFile = new[] { "boot10.cfg", "boot20.cfg", "boot30.cfg" };
                s.Write(f, 20);
                BootSelectFile back = new BootSelectFile();
                back.Load(f);
                Assert.Equal(20, back.BootFileType);
                Assert.Equal(s.BootFile, back.GetBootFile);
                Assert.Throws<Oblelor.McLibs.FileNotFoundException>(() => back.Load(t.File("none.cfg")));
            }
        }
    }
}
