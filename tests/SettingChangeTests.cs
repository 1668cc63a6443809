/*
 * These tests cover SettingChangeParameter, which keeps settings for two sides (index 0 for top
 * and 1 for bottom, as the column names CamVertTop and AlignScaleBot show) alongside common
 * values. They check its copy modes and its one-entry-per-line text. They also check
 * SettingChangeParameterFile, which turns each parameter set into a DataTable row and saves the
 * table to XML and loads it back.
 */
using System;
using System.Data;
using Oblelor.McLibs;
using Xunit;

namespace Oblelor.RecipeFile.Tests
{
    public class SettingChangeParameterTests
    {
        /// <summary>
        /// The source fills both sides and the common values, so each copy mode can be seen by what
        /// it leaves at the defaults.
        /// </summary>
        static SettingChangeParameter Source()
        {
            SettingChangeParameter s = new SettingChangeParameter();
            s.FixScaleFile[0] = "top.fix";
            s.FixScaleFile[1] = "bot.fix";
            s.AlignScale[0].SetXY(1.001, 0.999);
            s.AlignScale[1].SetXY(1.002, 0.998);
            s.MarkScale = 1.5;
            s.EmpNo = "E7";
            s.MeasIniFile = new[] { "a.ini", "b.ini" };
            s.CamVert[0][1] = 30;
            s.CamRing[0][1] = 60;
            s.RingDimmerFile = new[] { "top.rdm", "bot.rdm" };
            s.PreDimmerFile = new[] { "top.pdm", "bot.pdm" };
            return s;
        }

        [Fact]
        public void CopiesAllCommonOrOneSide()
        {
            SettingChangeParameter src = Source();
            SettingChangeParameter all = new SettingChangeParameter();
            all.CopyFrom(src);
            Assert.Equal("bot.fix", all.FixScaleFile[1]);
            Assert.Equal(1.5, all.MarkScale);
            // CopyFrom gives the copy its own limit objects, so the source keeps its default Max
            // of 1.1.
            all.ScaleXLimit[0].Max = 2;
            Assert.Equal(1.1, src.ScaleXLimit[0].Max);

            SettingChangeParameter one = new SettingChangeParameter();
            // CopyEachFrom(1) takes side 1 only. Side 0 keeps its defaults ("none" and scale 1),
            // and the common MarkScale stays 0.
            one.CopyEachFrom(1, src);
            Assert.Equal("bot.fix", one.FixScaleFile[1]);
            Assert.Equal("none", one.FixScaleFile[0]);
            Assert.Equal(1, one.AlignScale[0].X);
            Assert.Equal(0, one.MarkScale);

            SettingChangeParameter common = new SettingChangeParameter();
            // CopyCommonFrom takes only the common values, so the side values stay "none".
            common.CopyCommonFrom(src);
            Assert.Equal(1.5, common.MarkScale);
            Assert.Equal("E7", common.EmpNo);
            Assert.Equal("none", common.FixScaleFile[1]);

            SettingChangeParameter side = new SettingChangeParameter();
            side.RingDimmerFile[0] = "keep.rdm";
            side.PreDimmerFile[0] = "keep.pdm";
            // CopyFrom(1, src) takes side 1 and the common values. In the dimmer arrays only
            // element 1 is replaced, and element 0 keeps "keep".
            side.CopyFrom(1, src);
            Assert.Equal("bot.fix", side.FixScaleFile[1]);
            Assert.Equal("none", side.FixScaleFile[0]);
            Assert.Equal(1.5, side.MarkScale);
            Assert.Equal(new[] { "keep.rdm", "bot.rdm" }, side.RingDimmerFile);
            Assert.Equal(new[] { "keep.pdm", "bot.pdm" }, side.PreDimmerFile);
        }

        [Fact]
        public void TextHasOneEntryALine()
        {
            SettingChangeParameter s = Source();
            // The cell [1,149,149] of AreaAlignScale is written as its own line with its indices.
            // The check that every line is under 200 characters keeps large arrays from landing on
            // one line.
            s.AreaAlignScale[1, 149, 149].SetXY(1.5, 0.5);
            s.UsrText.Add("lot", "{A}");
            string text = s.ToString();
            string nl = Environment.NewLine;
            Assert.Contains(nl + "AlignScale[1,149,149] = 1.50000000, 0.50000000" + nl, text);
            Assert.Contains(nl + "lot = {A}" + nl, text);
            Assert.All(text.Split(nl), line => Assert.True(line.Length < 200, line.Substring(0, Math.Min(80, line.Length))));
            Assert.Contains("AlignType = MarkAlign, MarkAlign" + nl, text);
            Assert.Contains("ScaleType = NoConfirm, NoConfirm" + nl, text);
            Assert.Contains("MeasureFile = a.ini, b.ini" + nl, text);
            // For each key, the text after "key = " up to the end of its line must hold no further
            // " = ", so no other entry has merged into that line. The key "2D BCD Date" contains
            // spaces.
            foreach (string key in new[] { "ThroughMode", "2D BCD Date", "NumberingButtonEnable", "IOSignal4RearEquip", "ScaleLimitOnOffEnable", "ConvLowSpeedMode" })
            {
                int at = text.IndexOf(key + " = ", StringComparison.Ordinal);
                Assert.True(at >= 0, key);
                int end = text.IndexOf(nl, at, StringComparison.Ordinal);
                Assert.DoesNotContain(" = ", text.Substring(at + key.Length + 3, end - at - key.Length - 3));
            }
        }
    }

    public class SettingChangeParameterFileTests
    {
        [Fact]
        public void TableSavesAsXmlAndLoadsBackTheSameCells()
        {
            using (TempFolder t = new TempFolder())
            {
                SettingChangeParameterFile f = new SettingChangeParameterFile();
                SettingChangeParameter p = new SettingChangeParameter();
                p.CamVert[0][1] = 30;
                p.CamRing[0][1] = 60;
                p.MeasIniFile = new[] { "a.ini", "b.ini" };
                p.BoardSizeMargin = new[] { 1.5, 2.5 };
                p.AlignScale[1].SetXY(1.002, 0.998);
                p.AreaAlignScale[1, 149, 149].SetXY(1.5, 0.5);
                p.BoardOffset[1].SetXY(0.25, -0.5);
                p.UsrText.Add("lot", "A1");
                p.ThickMeasEnabled = true;
                p.ThickMeasLimit = 12.5;
                // Each SetTable call fills one row, and row 0 holds p. Camera values are joined
                // with ", ", while string and double arrays are joined with bare commas. Points
                // get eight decimals, UsrText is written as "key = value" lines, the flag stays a
                // bool, and ThickMeasLimit becomes the string "12.5".
                f.SetTable(1, p);
                f.SetTable(2, new SettingChangeParameter());
                DataRow row = f.Table.Rows[0];
                Assert.Equal("0, 30, 0, 0", row["CamVertTop"]);
                Assert.Equal("0, 60, 0, 0", row["CamRingTop"]);
                Assert.Equal("a.ini,b.ini", row["MeasIniFile"]);
                Assert.Equal("1.5,2.5", row["BoardSizeMargin"]);
                Assert.Equal("1.00200000, 0.99800000", row["AlignScaleBot"]);
                Assert.Equal("0.25000000, -0.50000000", row["BoardOffsetBot"]);
                Assert.Equal("lot = A1" + Environment.NewLine, row["UsrText"]);
                Assert.Equal(true, row["ThickMeasEnabled"]);
                Assert.Equal("12.5", row["ThickMeasLimit"]);

                string path = t.File("setting.xml");
                f.SaveXml(path);
                SettingChangeParameterFile back = new SettingChangeParameterFile();
                back.LoadXml(path);
                Assert.Equal(2, back.Table.Rows.Count);
                // Cells are matched by column name, so the order of columns after loading does not
                // matter.
                for (int r = 0; r < 2; r++)
                    for (int c = 0; c < f.Table.Columns.Count; c++)
                        Assert.Equal(f.Table.Rows[r][c], back.Table.Rows[r][f.Table.Columns[c].ColumnName]);
            }
        }
    }
}
