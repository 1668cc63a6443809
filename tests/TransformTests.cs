/*
 * Saves the three transform config types to a TempFolder and checks the text they write. Each key
 * is padded to a fixed width, each cell or zone gets its own line with its indices, and values
 * have eight decimals. The checks also cover the time stamp lines and the "#" separator that
 * Append writes before its note.
 */
using System;
using System.IO;
using Oblelor.McLibs;
using Xunit;

namespace Oblelor.RecipeFile.Tests
{
    public class TransformCfgTests
    {
        [Fact]
        public void GridConfigSavesItsCellsAndAppends()
        {
            using (TempFolder t = new TempFolder())
            {
                OblelorTransformCfg c = new OblelorTransformCfg();
                c.NumAlignRow = 2;
                c.AlignOffset[1, 0].SetXY(0.5, -0.25);
                string f = t.File("tr.cfg");
                c.Save(f);
                c.Append(f, "note");
                string text = File.ReadAllText(f);
                // Two rows and the default single column are written as "2, 1", and the offset
                // line lists row and column before the values.
                Assert.Contains("AreaDivision     =  2, 1", text);
                Assert.Contains("Offset           =  1, 0, 0.50000000, -0.25000000", text);
                // With no stamp set, the minimum time text from StampTools is written.
                Assert.Contains("DimStamp = " + StampTools.MinTimeToString(), text);
                Assert.EndsWith("#" + Environment.NewLine + "note" + Environment.NewLine, text);
            }
        }

        [Fact]
        public void LocalConfigWritesEachZone()
        {
            using (TempFolder t = new TempFolder())
            {
                OblelorTransformCfgLocal c = new OblelorTransformCfgLocal();
                c.Init(2);
                c.LocalAlignScale[1].SetXY(1.001, 0.999);
                c.Stamp = new DateTime(2026, 1, 2, 3, 4, 5);
                string f = t.File("local.cfg");
                c.Save(f);
                string text = File.ReadAllText(f);
                // Each zone defaults to a region from 0 to 1000 and a scale of 1, 1.
                Assert.Contains("TransformRegion  =  0, 0.00000000, 0.00000000, 1000.00000000, 1000.00000000", text);
                Assert.Contains("RevsScale        =  1, 1.00100000, 0.99900000", text);
                Assert.Contains("DimStamp = 2026/01/02 03:04:05", text);
                // The stamp is written twice, once as readable text and once as its ToBinary
                // value.
                Assert.Contains("DimBinaryStamp = " + c.Stamp.ToBinary(), text);
                // Saving a fresh object over the same path rewrites the file with that object's
                // default zone 0 scale.
                new OblelorTransformCfgLocal().Save(f);
                Assert.Contains("RevsScale        =  0, 1.00000000, 1.00000000", File.ReadAllText(f));
            }
        }

        [Fact]
        public void AreaConfigWritesItsAreas()
        {
            using (TempFolder t = new TempFolder())
            {
                OblelorTransformCfgArea c = new OblelorTransformCfgArea();
                c.LocalTansformMode = true;
                // Setting cell [0, 0] shows up on the zone 0 region and offset lines.
                c.RevsAlignRegion[0, 0].Max.SetXY(500, 500);
                c.RevsAlignOffset[0, 0].SetXY(0.1, 0.2);
                string f = t.File("area.cfg");
                c.Save(f);
                c.Append(f, "done");
                string text = File.ReadAllText(f);
                Assert.Contains("TransformRegion  =  0, 0.00000000, 0.00000000, 500.00000000, 500.00000000", text);
                Assert.Contains("RevsOffset       =  0, 0.10000000, 0.20000000", text);
                Assert.Contains("TransformMode    =  normal", text);
                Assert.Contains("#" + Environment.NewLine + "done", text);
            }
        }
    }
}
