using System;
using System.IO;
using Oblelor.McLibs;
using Xunit;
using Values = Oblelor.McLibs.Values;

namespace Oblelor.RecipeFile.Tests
{
    public class AlignCfgTests
    {
        /// <summary>
        /// Channel lines give the index before the value, so "AlignRingLight = 1, 40" should land
        /// in AlignRingLight[1]. There is no PosLedOnTime line, which lets the test check that an
        /// absent key keeps its default.
        /// </summary>
        internal const string Sample =
            "StaticOffset = 0.5, -0.25\nPosLedPower = 30\n" +
            "AlignRingLight = 1, 40\nScaleRingLight2 = 2, 35\nFlashTimeAlignMark = 1, 7\nLightPosition = low\n" +
            "AlignType = rectcmm\nScaleType = noconfirm\nPeJeMode = JE\nAutoScale = false\n" +
            "AlignOffset = 0.1, 0.2\nAlignScale = 1.001, 0.999\n" +
            "ScaleLimit = 0.25\nMarkScoreLimit = 2, 0.45\nScaleXLimit = 0.99, 1.01\nPitchErrorLimit = 3, 4, -0.2, 0.3\n";

        [Fact]
        public void SaveReadsBackEverySection()
        {
            using (TempFolder t = new TempFolder())
            {
                OblelorAlignCfgFile a = new OblelorAlignCfgFile();
                Assert.True(a.Read(t.File("align.cfg", Sample)));
                Assert.Equal(-0.25, a.Mecha.StaticOffset.Y);
                Assert.Equal(40, a.Light.AlignRingLight[1]);
                Assert.Equal(35, a.Light.ScaleRingLight2[2]);
                Assert.Equal(7, a.Light.FlashTime[1]);
                Assert.Equal(Values.AlignType.RectCMM, a.Mode.AlignType.Value);
                Assert.Equal(1, a.Mode.PeJeMode);
                Assert.Equal(0.999, a.Correct.AlignScale.Y);
                Assert.Equal(0.25, a.Limit.ScaleLimit.Max);
                // This compares with a new section's default rather than a fixed number, so the
                // test does not depend on what that default is.
                Assert.Equal(new OblelorAlignCfgMecha().PosLedOnTime, a.Mecha.PosLedOnTime);

                string f = t.File("align2.cfg");
                Assert.True(a.Save(f));
                OblelorAlignCfgFile back = new OblelorAlignCfgFile();
                Assert.True(back.Read(f));
                // Comparing the whole text of both objects catches any key that Save drops or Read
                // misreads.
                Assert.Equal(a.ToString(), back.ToString());
                Assert.Equal(35, back.Light.ScaleRingLight2[2]);
                Assert.Equal(1, back.Mode.PeJeMode);
                Assert.Equal(0.3, back.Limit.PitchErrorLimit[3, 4].Max);

                Assert.True(a.Save4Cfg(t.File("align3.cfg")));
                Assert.Equal(File.ReadAllText(f), File.ReadAllText(t.File("align3.cfg")));

                // Reading a second file is expected to reset the keys it lacks. FlashTime[1] goes
                // back to 0, and LightPosition goes back to High although the sample said low.
                Assert.True(a.Read(t.File("other.cfg", "AlignRingLight = 2, 30\n")));
                Assert.Equal(30, a.Light.AlignRingLight[2]);
                Assert.Equal(0, a.Light.FlashTime[1]);
                Assert.Equal(Values.LightPosition.High, a.Light.LightPosition);
            }
        }

        [Fact]
        public void CopyFromCopiesEverySectionAndIdsNameTheirKeys()
        {
            using (TempFolder t = new TempFolder())
            {
                OblelorAlignCfgFile a = new OblelorAlignCfgFile();
                a.Read(t.File("align.cfg", Sample));
                OblelorAlignCfgFile copy = new OblelorAlignCfgFile();
                // The copy must be deep: changing FlashTime and initializing Mode on the copy must
                // leave the source as read.
                copy.CopyFrom(a);
                Assert.Equal(a.ToString(), copy.ToString());
                Assert.Equal(0.25, copy.Limit.ScaleLimit.Max);
                copy.Light.FlashTime[1] = 9;
                copy.Mode.Initialize();
                Assert.Equal(7, a.Light.FlashTime[1]);
                Assert.Equal(Values.ScaleType.NoConfirm, a.Mode.ScaleType.Value);

                // Ids map to file keys whose names differ from the enum names, such as
                // MechaMarkOffset to "StaticOffset".
                Assert.Equal("StaticOffset", a.GetID2Param((int)OblelorAlignParamDef.MechaMarkOffset));
                Assert.Equal("AlignCoaxialLight", a.GetID2Param((int)OblelorAlignParamDef.AlignCoaxLight));
                Assert.Equal("PeJeMode", a.GetID2Param((int)AlignCfgParamID.PeJeMode));
                Assert.Equal("ScaleLimit", a.GetID2Param((int)AlignCfgParamID.ScaleLimit));
                // An unknown id is expected to give an empty string, not null.
                Assert.Equal(string.Empty, a.GetID2Param(999));
            }
        }

        [Fact]
        public void ABadValueOrMissingFileReadsFalseWithTheReason()
        {
            using (TempFolder t = new TempFolder())
            {
                OblelorAlignCfgFile a = new OblelorAlignCfgFile();
                // Read reports a bad value by returning false, not by throwing, and ErrMsg must
                // quote the offending text.
                Assert.False(a.Read(t.File("align.cfg", "AlignRingLight = 1, 400\n")));
                Assert.Contains("400", a.ErrMsg);
                Assert.False(a.Read(t.File("none.cfg")));
                // An unknown key is skipped and the keys after it are still read.
                Assert.True(a.Read(t.File("unknown.cfg", "NoSuchKey = 1\nPosLedPower = 25\n")));
                Assert.Equal(25, a.Mecha.PosLedPower);
                // A channel line with an index but no value still reads true.
                Assert.True(a.Read(t.File("short.cfg", "FlashTimeAlignMark = 1\n")));
            }
        }

        [Fact]
        public void TextHasEverySection()
        {
            using (TempFolder t = new TempFolder())
            {
                OblelorAlignCfgFile a = new OblelorAlignCfgFile();
                a.Read(t.File("align.cfg", Sample));
                OblelorAlignCfgToString s = new OblelorAlignCfgToString(a);
                string text = s.ParamToString();
                // The text labels channels from 1 while the indexes start at 0. AlignRingLight[1]
                // = 40 is the second of "CH1-4", and MarkScoreLimit index 2 prints as "CH-3".
                // AlignType shows its display name, "Rectangle", not the file token "rectcmm".
                Assert.Contains("AlignOffset : 0.1, 0.2", text);
                Assert.Contains("AlignType : Rectangle", text);
                Assert.Contains("AlignRingLight[CH1-4]:0, 40, 0, 0", text);
                Assert.Contains("MarkScoreLimit [CH-3] : 0.45", text);
                Assert.Contains("StaticOffset : 0.5, -0.25", text);
                Assert.Equal(text, s.ToStringWithUnit());
            }
        }

        [Fact]
        public void CorrectionsCombine()
        {
            // Offsets add (1+3, 2+4 = 4, 6) and scales multiply per axis (2*0.5, 3*2 = 1, 6).
            // Rotations are tangents combined by adding their angles: tan(atan 0.1 + atan 0.3) =
            // 0.4 / 0.97 ≈ 0.41237.
            OblelorXYD o = OblelorAlignCfgCorrect.AddOffset(new OblelorXYD(1, 2), new OblelorXYD(3, 4));
            OblelorXYD m = OblelorAlignCfgCorrect.MultiplyScale(new OblelorXYD(2, 3), new OblelorXYD(0.5, 2));
            OblelorXYD r = OblelorAlignCfgCorrect.AddRotate(new OblelorXYD(0.1, 0.2), new OblelorXYD(0.3, -0.1));
            Assert.Equal(new[] { 4.0, 6.0 }, new[] { o.X, o.Y });
            Assert.Equal(new[] { 1.0, 6.0 }, new[] { m.X, m.Y });
            Assert.Equal(Math.Tan(Math.Atan(0.1) + Math.Atan(0.3)), r.X, 12);
            Assert.Equal(Math.Tan(Math.Atan(0.2) + Math.Atan(-0.1)), r.Y, 12);
        }
    }

    public class UvMarkAlignTests
    {
        [Fact]
        public void SaveAddsTxtAndReadsBack()
        {
            using (TempFolder t = new TempFolder())
            {
                OblelorAlignCfgUVMark m = new OblelorAlignCfgUVMark();
                // Top fills index 0 and Bottom fills index 1. A BottomRotate line with one value
                // is expected to leave Rotate[1] at 0 rather than set X alone.
                m.Load(t.File("uv.txt", "TopScale = 1.001, 0.999\nBottomOffset = 0.5, -0.5\nBottomRotate = 0.1\n"));
                Assert.Equal(0.999, m.Scale[0].Y);
                Assert.Equal(-0.5, m.Offset[1].Y);
                Assert.Equal(0, m.Rotate[1].X);
                string f = t.File("uv2");
                // Save adds ".txt" to the name, so loading the bare name must throw the library's
                // FileNotFoundException.
                m.Save(f);
                OblelorAlignCfgUVMark back = new OblelorAlignCfgUVMark();
                back.Load(f + ".txt");
                Assert.Equal(m.ParamToString(), back.ParamToString());
                Assert.Throws<Oblelor.McLibs.FileNotFoundException>(() => back.Load(f));
            }
        }
    }

    public class ScaleMatrixTests
    {
        [Fact]
        public void SaveReadsBackTheCells()
        {
            using (TempFolder t = new TempFolder())
            {
                OblelorAlignScaleMatrix m = new OblelorAlignScaleMatrix();
                // Cell indexes up to 149 are accepted and 150 is rejected. Values are written with
                // eight decimals.
                m.Load(t.File("m.txt", "Scale = 3, 4, 1.01, 0.99\nOffset = 149, 0, 0.5, 0.25\nRotate = 0, 149, 0.1, 0.2\n"));
                string f = t.File("m2.txt");
                m.Save(f);
                OblelorAlignScaleMatrix back = new OblelorAlignScaleMatrix();
                back.Load(f);
                string text = back.ParamToString();
                Assert.Equal(m.ParamToString(), text);
                Assert.Contains("Scale = 3, 4, 1.01000000, 0.99000000", text);
                Assert.Contains("Offset = 149, 0, 0.50000000, 0.25000000", text);
                Assert.Contains("Rotate = 0, 149, 0.10000000, 0.20000000", text);
                Assert.ThrowsAny<Exception>(() => back.Load(t.File("bad.txt", "Scale = 150, 0, 2, 2\n")));
            }
        }
    }

    public class UvMarkTableTests
    {
        [Fact]
        public void GetPicksTheRowForTheBoardHeightOrTheDefault()
        {
            using (TempFolder t = new TempFolder())
            {
                string f = t.File("uv.xml",
                    "<UvMark>\n" +
                    " <BoardSize size=\"100 200\"><TopScale>1.001 0.999</TopScale><TopOffset>0.1 0.2</TopOffset><TopRotate>0 0</TopRotate>" +
                    "<BottomScale>1 1</BottomScale><BottomOffset>0.3 0.4</BottomOffset><BottomRotate>0 0</BottomRotate></BoardSize>\n" +
                    " <BoardSize size=\"200 300\"><TopScale>1.002 0.998</TopScale><TopOffset>0 0</TopOffset><TopRotate>0 0</TopRotate>" +
                    "<BottomScale>1 1</BottomScale><BottomOffset>0 0</BottomOffset><BottomRotate>0 0</BottomRotate></BoardSize>\n" +
                    "</UvMark>\n");
                UvMarkTable table = new UvMarkTable();
                // Get gives null until a table is loaded.
                Assert.Null(table.Get(new BoardSizeD(500, 150, 1)));
                table.Load(f);
                // Only the height varies here. 150 falls in "100 200", and 200 falls in "200 300",
                // so a row's lower bound counts and its upper bound does not. 300 matches no row.
                OblelorAlignCfgUVMark m = table.Get(new BoardSizeD(500, 150, 1));
                Assert.Equal(0.999, m.Scale[0].Y);
                Assert.Equal(0.4, m.Offset[1].Y);
                Assert.Equal(1.002, table.Get(new BoardSizeD(500, 200, 1)).Scale[0].X);
                Assert.Null(table.Get(new BoardSizeD(500, 300, 1)));

                table.Load(t.File("uv2.xml", "<UvMark>\n <BoardSize size=\"default\"><TopScale>1.003 1</TopScale></BoardSize>\n" +
                    " <BoardSize><TopScale>2 2</TopScale></BoardSize>\n</UvMark>\n"));
                // The "default" row answers a height that no sized row matches. The first file's
                // rows must be gone after the second Load.
                Assert.Equal(1.003, table.Get(new BoardSizeD(500, 150, 1)).Scale[0].X);
            }
        }
    }
}
