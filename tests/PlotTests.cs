/*
 * These tests cover the plot configuration in two forms. OblelorPlotCfgFile keeps values in a row
 * and column grid, and OblelorPlotCfgFileFace keeps them per face. They check round trips through
 * Save and Read, strict reads against forced reads, and the job file that Save4Cfg writes, whose
 * speed conditions are worked out again from SfcSpeed. They also check the text renderings and the
 * copies that CopyFrom makes. Each instance gets a boot file through SetBootcfg before it reads,
 * and the Save4Cfg tests attach an Rdl2File first. A round trip counts as good when the ToString
 * text of the original and the reread object match.
 */
using System;
using System.IO;
using Oblelor.McLibs;
using Xunit;
using Values = Oblelor.McLibs.Values;

namespace Oblelor.RecipeFile.Tests
{
    public class PlotCfgTests
    {
        internal static OblelorPlotCfgFile New()
        {
            OblelorPlotCfgFile p = new OblelorPlotCfgFile();
            p.SetBootcfg(new OblelorBootFile());
            return p;
        }

        /// <summary>
        /// The sample has one line of each form: plain numbers, on/off flags, comma lists, eight
        /// ChangePlaneSizeHeadCount values, a single SequenceNoData path, and HolePos and
        /// TransformRegion lines that start with a row and a column index. The second
        /// TransformRegion line has only five values, yet the strict read still accepts the sample.
        /// </summary>
        internal const string Sample =
            "CfgType = Plot\nImageMode = 1\nPlotSpeed = 200\nPlotPitch = 0.01\nOnLength = 0.005\n" +
            "DataTransform = on\nBoardSize = 500, 400, 1.2\nExpPower = 12.5\nStockEnable = on\nStockDivision = 2\n" +
            "StockRepeatCount = 3\nStockBlockLength = 4\nEdacBuffer = 5\nChangePlaneSizeHeadCount = 1,2,3,4,5,6,7,8\n" +
            "SequenceNoData = seq.txt\nHolePos = 0, 1, 2.5, 3.5\nTransformRegion = 0, 1, 1, 2, 3, 4\nTransformRegion = 0, 2, 1, 2, 3\n";

        [Fact]
        public void SaveReadsBackEveryKeyItWrites()
        {
            using (TempFolder t = new TempFolder())
            {
                OblelorPlotCfgFile p = New();
                // The false argument makes the read strict; the strict test below shows it throws
                // on a foreign CfgType.
                p.Read(t.File("plot.cfg", Sample), false);
                string f = t.File("plot2.cfg");
                p.Save(f);
                OblelorPlotCfgFile back = New();
                back.Read(f, false);
                Assert.Equal(p.ToString(), back.ToString());
                Assert.Equal(12.5, back.ExpPower);
                Assert.True(back.StockEnable);
                Assert.Equal(4, back.StockBlockLength);
                // The list 1,2,3,4,5,6,7,8 fills the array in order, so index 6 holds 7.
                Assert.Equal(7, back.ChangePlaneSizeHeadCount[6]);

                // A file left at its defaults must save into text that a strict read accepts.
                // There is no assert: the test passes when Read does not throw.
                OblelorPlotCfgFile def = New();
                def.Save(f);
                New().Read(f, false);
            }
        }

        [Fact]
        public void ReaderTakesEachLineFormIntoItsOwnField()
        {
            using (TempFolder t = new TempFolder())
            {
                OblelorPlotCfgFile p = New();
                p.Read(t.File("plot.cfg", Sample), false);
                // The SequenceNoData line fills its own grid and does not leak into PlotData.
                Assert.Equal("seq.txt", p.SequenceNoData[0, 0]);
                Assert.NotEqual("seq.txt", p.PlotData[0, 0]);
                // "HolePos = 0, 1, 2.5, 3.5" means row 0 and column 1, then the point (2.5, 3.5),
                // so Y is 3.5.
                Assert.Equal(3.5, p.HolePos[0, 1].HolePos[0].Y);
                // "0, 1, 1, 2, 3, 4" means cell (0,1) with Min (1,2) and Max (3,4), so Max.Y is 4.
                Assert.Equal(4, p.TransformRegion[0, 1].Max.Y);
            }
        }

        [Fact]
        public void StrictReadRejectsAnotherCfgTypeAndForcedReadTakesIt()
        {
            using (TempFolder t = new TempFolder())
            {
                string f = t.File("plot.cfg", "CfgType = Beam\nPlotSpeed = 150\n");
                Assert.Throws<BadFileFormatException>(() => New().Read(f, false));
                OblelorPlotCfgFile p = New();
                // The one-argument Read is forced: it loads a file marked Beam and still takes
                // PlotSpeed 150. An empty name throws even in a forced read.
                p.Read(f);
                Assert.Equal(150, p.PlotSpeed);
                Assert.Throws<BadFileNameException>(() => p.Read(""));
            }
        }

        [Fact]
        public void Save4CfgWritesTheConditionsForTheSfcSpeed()
        {
            using (TempFolder t = new TempFolder())
            {
                OblelorPlotCfgFile p = New();
                // PlotData entries at (0,0) and (1,1) make the grid 2 by 2.
                p.Read(t.File("plot.cfg", "CfgType = Plot\nPlotSpeed = 200\nPlotPitch = 0.01\nOnLength = 0.005\n" +
                    "PlotData = 0, 0, E:\\work\\a10.dat\nPlotData = 1, 1, E:\\work\\b10.dat\n"), false);
                p.IsEDiSeries = false;
                p.SetRdl2File(new Rdl2File());
                p.SetStockTableFile(new StockTableFile());
                // The conditions for SfcSpeed 5 are worked out before saving, so they can be
                // compared with what Save4Cfg writes. The job file carries the recomputed speed
                // and pitch, not the 200 that was read in.
                p.SfcSpeed = 5;
                PlotSpeedConditions c = p.GetPlotConditions(5);
                string f = t.File("job.cfg");
                p.Save4Cfg(f);
                OblelorPlotCfgFile back = New();
                back.Read(f, false);
                Assert.Equal(c.PlotSpeed, back.PlotSpeed, 6);
                Assert.Equal(c.PlotPitch, back.PlotPitch, 6);
                Assert.True(back.PlotSpeed < 200);
                Assert.Equal(2, back.numRows);
                Assert.Equal(2, back.numCols);
                // In this form the absolute path E:\work\b10.dat is written as Data/b10.dat, under
                // Data and with a forward slash.
                Assert.Equal("Data/b10.dat", back.PlotData[1, 1]);
            }
        }

        [Fact]
        public void CfgSaveWritesTheErrorLineWhenTheSfcCalculationFailsAndEachHeadOfAMultiPlot()
        {
            using (TempFolder t = new TempFolder())
            {
                OblelorPlotCfgFile p = New();
                p.Read(t.File("plot.cfg", "CfgType = Plot\nPlotSpeed = 200\nPlotPitch = 0.01\n"), false);
                p.IsEDiSeries = false;
                p.SetRdl2File(new Rdl2File());
                // No conditions exist for SfcSpeed 0.001, since GetPlotConditions returns null.
                // Save4Cfg then writes the "# Error New PlotCalculation" line and keeps the speed
                // of 200 that was read in.
                p.SfcSpeed = 0.001;
                Assert.Null(p.GetPlotConditions(0.001));
                string f = t.File("job.cfg");
                p.Save4Cfg(f);
                Assert.Contains("# Error New PlotCalculation", File.ReadAllText(f));
                OblelorPlotCfgFile back = New();
                back.Read(f, false);
                Assert.Equal(200, back.PlotSpeed);
                // Under the default SpeedSelection, ParamToStringBySpeed(0.5) leaves PlotSpeed at
                // 200. Under SpeedChangeMode.Speed it scales the speed: 200 × 0.5 = 100.
                Assert.Contains("PlotSpeed        = 200", p.ParamToStringBySpeed(0.5));
                p.SpeedSelection = Values.SpeedChangeMode.Speed;
                Assert.Contains("PlotSpeed        = 100", p.ParamToStringBySpeed(0.5));

                // With a boot file of four heads, the line "ChangePlaneSizeHeadCount = 0, 1, 2, 3,
                // 4" turns MultiPlotEnable on. After Save4Cfg and a reread, the array holds {1, 2,
                // 3, 4}, and "backward" comes back as the enum value Backward.
                OblelorPlotCfgFile multi = new OblelorPlotCfgFile();
                multi.SetBootcfg(new OblelorBootFile { HeadCount = 4 });
                multi.Read(t.File("multi.cfg", "CfgType = Plot\nPlotDirection = backward\nChangePlaneSizeHeadCount = 0, 1, 2, 3, 4\n"), false);
                Assert.True(multi.MultiPlotEnable);
                multi.SetRdl2File(new Rdl2File());
                multi.Save4Cfg(f);
                back = new OblelorPlotCfgFile();
                back.SetBootcfg(new OblelorBootFile { HeadCount = 4 });
                back.Read(f, false);
                Assert.Equal(new[] { 1, 2, 3, 4 }, back.ChangePlaneSizeHeadCount);
                Assert.Equal("Backward", back.PlotDirection.ToString());

                // CopyFrom gives the copy its own arrays, so writing into the copy's
                // ChangePlaneSizeHeadCount or LdPower leaves the source as it was.
                OblelorPlotCfgFile copy = New();
                copy.CopyFrom(back);
                copy.ChangePlaneSizeHeadCount[0] = 9;
                copy.LdPower[0] = 9;
                Assert.Equal(1, back.ChangePlaneSizeHeadCount[0]);
                Assert.NotEqual(9, back.LdPower[0]);
            }
        }

        [Fact]
        public void VecPlotPitchKeepsItsPointUnderACommaCulture()
        {
            // The culture is restored in finally, so the comma culture set here cannot reach later
            // tests on this thread.
            System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
            try
            {
                // The de-DE culture uses a comma as its decimal separator. Both text forms must
                // still write a point and eight decimals.
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                OblelorPlotCfgFile p = New();
                p.VecPlotPitch = 0.5;
                Assert.Contains("VecPlotPitch : 0.50000000", new OblelorPlotCfgToString(p).ParamToString());
                Assert.Contains("VecPlotPitch     = 0.50000000", p.ParamToString());
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TextGivesNameValueLines()
        {
            using (TempFolder t = new TempFolder())
            {
                OblelorPlotCfgFile p = New();
                p.Read(t.File("plot.cfg", Sample), false);
                // The text form writes "Name : value" lines, with numbers to eight decimals and
                // flags as on. The sample gives 15 non-empty lines.
                string text = new OblelorPlotCfgToString(p).ParamToString();
                Assert.Contains("PlotSpeed : 200.00000000", text);
                Assert.Contains("DataTransform : on", text);
                Assert.Contains("StockBlockLength : 4", text);
                Assert.Equal(15, text.Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries).Length);
            }
        }

        [Fact]
        public void LdPowerFileFillsPowerAndRange()
        {
            using (TempFolder t = new TempFolder())
            {
                // SetLdFilePath reads DefLdPower.cfg, the default name, from the given folder.
                // "LdPower = 1, 0.75" sets LdPower[1] to 0.75, and Range sets LdPowerRange. The
                // expected exception is named in full because System.IO, which is also imported,
                // has a FileNotFoundException of its own.
                t.File("DefLdPower.cfg", "LdPower = 1, 0.75\nRange = 3.5\n");
                OblelorPlotCfgFile p = New();
                p.SetLdFilePath(t.Path);
                Assert.Equal(0.75, p.LdPower[1]);
                Assert.Equal(3.5, p.LdPowerRange);
                Assert.Equal("DefLdPower.cfg", p.LdPowerFileName);
                p.LdPowerFileName = "none.cfg";
                Assert.Throws<Oblelor.McLibs.FileNotFoundException>(() => p.SetLdFilePath(t.Path));
            }
        }
    }
}

namespace Oblelor.RecipeFile.Tests
{
    /// <summary>
    /// The face form names the face first on its lines ("top" or "bottom"). Every instance here
    /// gets a boot file with two heads.
    /// </summary>
    public class PlotCfgFaceTests
    {
        static OblelorPlotCfgFileFace New()
        {
            OblelorPlotCfgFileFace p = new OblelorPlotCfgFileFace();
            p.SetBootcfg(new OblelorBootFile { HeadCount = 2 });
            return p;
        }

        [Fact]
        public void EachFaceSavesAndReadsBack()
        {
            using (TempFolder t = new TempFolder())
            {
                OblelorPlotCfgFileFace p = New();
                // "PlotData = top, 0, a.ovf" gives a face and one index, while the grid case below
                // gives a face, a row and a column.
                p.Read(t.File("plot.cfg", "CfgType = Plot\nPlotSpeed = top, 180\nPlotPitch = 0.01\nOnLength = 0.004\n" +
                    "PlotData = top, 0, a.ovf\nPlotData = bottom, 1, b.ovf\nBoardSize = 500, 400, 1.2\nTransformRegion = 0, 1, 1, 2, 3, 4\nTransformRegion = 0, 2, 1, 2, 3\n"), false);
                Assert.Equal(180, p.PlotSpeed);
                Assert.Equal(4, p.TransformRegion[0, 1].Max.Y);
                string f = t.File("plot2.cfg");
                p.Save(f);
                OblelorPlotCfgFileFace back = New();
                back.Read(f, false);
                Assert.Equal(p.ToString(), back.ToString());

                // For each face, Save4Cfg(file, face) writes a job file whose PlotDataTable[face]
                // holds that face's data file. Its speed is PlotSpeedResult, which lies below the
                // 180 that was read in.
                for (int face = 0; face < 2; face++)
                {
                    p.IsEDiSeries = false;
                    p.SetRdl2File(new Rdl2File());
                    p.SfcSpeed = 5;
                    p.Save4Cfg(t.File("job" + face + ".cfg"), face);
                    OblelorPlotCfgFileFace job = New();
                    job.Read(t.File("job" + face + ".cfg"), false);
                    Assert.Equal(face == 0 ? "a.ovf" : "b.ovf", Path.GetFileName(job.PlotDataTable[face]));
                    Assert.Equal(p.PlotSpeedResult.PlotSpeed, job.PlotSpeed, 6);
                    Assert.True(job.PlotSpeed < 180);
                }
                p.SfcSpeed = 0.001;
                p.Save4Cfg(f, 0);
                Assert.Contains("# Error New PlotCalculation", File.ReadAllText(f));

                OblelorPlotCfgFileFace grid = New();
                // Entries at (0,0) and (1,1) make the grid 2 by 2, and FileNamePath is kept per
                // cell like PlotData.
                grid.Read(t.File("grid.cfg", "CfgType = Plot\nPlotData = top, 0, 0, a.ovf\nPlotData = top, 1, 1, d.ovf\n" +
                    "FileNamePath = top, 1, 1, d.txt\n"), false);
                grid.Save(f);
                OblelorPlotCfgFileFace gridBack = New();
                gridBack.Read(f, false);
                Assert.Equal(2, gridBack.numRows);
                Assert.Equal(2, gridBack.numCols);
                Assert.Equal("d.ovf", gridBack.PlotData[1, 1]);
                Assert.Equal("d.txt", gridBack.FileNamePath[1, 1]);

                OblelorPlotCfgFileFace wide = New();
                // Two entries in row 0 make one row of two columns. Save4Cfg drops the drive and
                // turns backslashes into slashes, so D:\Jobs\F1\Data\t00.dat becomes
                // Jobs/F1/Data/t00.dat.
                wide.Read(t.File("wide.cfg", "CfgType = Plot\nPlotData = top, 0, 0, D:\\Jobs\\F1\\Data\\t00.dat\n" +
                    "PlotData = top, 0, 1, D:\\Jobs\\F1\\Data\\t01.dat\n"), false);
                wide.SetRdl2File(new Rdl2File());
                wide.Save4Cfg(f, 1);
                OblelorPlotCfgFileFace wideBack = New();
                wideBack.Read(f, false);
                Assert.Equal(1, wideBack.numRows);
                Assert.Equal(2, wideBack.numCols);
                Assert.Equal("Jobs/F1/Data/t00.dat", wideBack.PlotData[0, 0]);
                Assert.Equal("Jobs/F1/Data/t01.dat", wideBack.PlotData[0, 1]);

                // The face form's CopyFrom also gives the copy its own MaskScroll and LdPower
                // arrays.
                OblelorPlotCfgFileFace copy = New();
                copy.CopyFrom(wideBack);
                copy.MaskScroll[0] = 9;
                copy.LdPower[0] = 9;
                Assert.NotEqual(9, wideBack.MaskScroll[0]);
                Assert.NotEqual(9, wideBack.LdPower[0]);
            }
        }
    }
}
