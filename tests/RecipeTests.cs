/*
 * These tests cover RecipeFile. It reads an .xcf recipe that names position, beam, alignment and
 * plot files, and loads each one from a folder that sits beside the Recipe folder. MakeRecipe
 * builds that layout inside a temporary folder.
 */
using System;
using System.IO;
using Oblelor.McLibs;
using Xunit;

namespace Oblelor.RecipeFile.Tests
{
    public class RecipeFileTests
    {
        internal static string MakeRecipe(TempFolder t, string name, string align)
        {
            t.File("Position/pos.cfg", "CfgType = Position\nBackwardOffset = 1, 0.5\n");
            t.File("Beam/beam.cfg", "CfgType = Beam\nMask = 1, m1.dmm\n");
            t.File("Alignment/" + name + "-align.cfg", align);
            t.File("Plot/plot.cfg", "CfgType = Plot\nPlotSpeed = 150\n");
            // Some names come with ".cfg" and some without ("pos" and "beam.cfg"); both are found,
            // and PosName is reported as "pos.cfg".
            return t.File("Recipe/" + name + ".xcf",
                "PositionConfig = pos\nBeamConfig = beam.cfg\nAlignConfig = " + name + "-align\nPlotConfig = plot\n");
        }

        [Fact]
        public void ReadsEverySubFileFromTheSiblingFolders()
        {
            using (TempFolder t = new TempFolder())
            {
                string xcf = MakeRecipe(t, "r1", "PosLedPower = 30\n");
                RecipeFile r = new RecipeFile();
                OblelorBootFile boot = new OblelorBootFile { HeadCount = 4, HeadPitch = 2 };
                r.SetBootCfg(boot);
                Assert.True(r.ReadRecipe(xcf), r.errMsg);
                Assert.Equal("pos.cfg", r.PosName);
                Assert.Equal(0.5, r.PosConfig.BwOffs[1]);
                Assert.Equal("m1.dmm", r.BeamConfig.MaskName[1]);
                Assert.Equal(30, r.AlignConfig.Mecha.PosLedPower);
                Assert.Equal(150, r.PlotConfig.PlotSpeed);
                Assert.IsNotType<OblelorPlotCfgFileFace>(r.PlotConfig);

                // A recipe with no boot file set still reads every sub-file.
                RecipeFile noBoot = new RecipeFile();
                Assert.True(noBoot.ReadRecipe(xcf), noBoot.errMsg);
                Assert.Equal("m1.dmm", noBoot.BeamConfig.MaskName[1]);

                string saved = t.File("Recipe/copy");
                r.Save(saved);
                RecipeFile back = new RecipeFile();
                back.Read(saved + ".xcf");
                Assert.Equal(r.ToString(), back.ToString());

                // The same boot object is changed to ORPHIS_PP, and reading the plot by ID then
                // gives the face form. The machine type is therefore taken at the time of loading.
                boot.MachineType = Oblelor.McLibs.Values.MachineType.ORPHIS_PP;
                r.ReadRecipeByID(RecipeFile.ID.PlotCfg, t.File("Plot/plot.cfg"));
                Assert.IsType<OblelorPlotCfgFileFace>(r.PlotConfig);
            }
        }

        [Fact]
        public void AMissingSubFileOrABadAlignConfigFailsWithTheReasonAndKeepsTheRest()
        {
            using (TempFolder t = new TempFolder())
            {
                string xcf = MakeRecipe(t, "r2", "AlignRingLight = 1, 400\n");
                // With the beam file deleted and an alignment line carrying 400, ReadRecipe
                // returns false. errMsg names both files and the value 400, while position and
                // plot still load.
                File.Delete(t.File("Beam/beam.cfg"));
                RecipeFile r = new RecipeFile();
                Assert.False(r.ReadRecipe(xcf));
                Assert.Contains("beam.cfg", r.errMsg);
                Assert.Contains("r2-align.cfg", r.errMsg);
                Assert.Contains("400", r.errMsg);
                Assert.Equal(0.5, r.PosConfig.BwOffs[1]);
                Assert.Equal(150, r.PlotConfig.PlotSpeed);

                Assert.False(new RecipeFile().ReadRecipe(t.File("Recipe/none.xcf")));
            }
        }
    }
}
