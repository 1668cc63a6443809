/*
 * These tests cover the position and beam configuration files. They check round trips and the
 * backup that Save4Cfg leaves, and the band offsets and band corrections, which are keyed by band
 * number. They also check strict reads, where a bad CfgType or an index out of range throws,
 * against forced reads, which skip such a line and keep the rest. Each file is sized before it
 * reads: SetNumHead and SetHeadPitch for position, and SetCount with a boot file for beam.
 */
using System;
using System.IO;
using Oblelor.McLibs;
using Xunit;

namespace Oblelor.RecipeFile.Tests
{
    public class PositionCfgTests
    {
        [Fact]
        public void SaveReadsBackAndSave4CfgBacksUp()
        {
            using (TempFolder t = new TempFolder())
            {
                OblelorPositionCfgFile p = new OblelorPositionCfgFile();
                // The reader is given the same head count and pitch as the writer, so both objects
                // hold arrays of the same size.
                p.SetNumHead(4);
                p.SetHeadPitch(3);
                p.BwOffs[1] = 0.25;
                p.HeadOffs[2].SetXY(1.5, -0.5);
                p.AddBandOffs(7, new OblelorPointD(0.1, 0.2));
                p.PlotOffsY[2] = 3.5;
                string f = t.File("pos.cfg");
                p.Save(f);

                OblelorPositionCfgFile back = new OblelorPositionCfgFile();
                back.SetNumHead(4);
                back.SetHeadPitch(3);
                // The point taken before Read still shows the value that was read (-0.5), so Read
                // updates the existing HeadOffs points in place and does not replace them.
                OblelorPointD held = back.HeadOffs[2];
                back.Read(f, false);
                Assert.Equal(p.ToString(), back.ToString());
                Assert.Equal(-0.5, held.Y);
                // BandOffs is indexed by band number and returns objects that need a cast.
                Assert.Equal(0.2, ((OblelorPointD)back.BandOffs[7]).Y);

                // Saving with true over the existing pos.cfg leaves exactly one pos.cfg*.bak
                // backup next to it.
                p.Save4Cfg(f, true);
                Assert.Single(Directory.GetFiles(t.Path, "pos.cfg*.bak"));

                string text = new OblelorPositionCfgToString(back).ParamToString();
                // In the text form a band offset is written as "[B<band>] : x, y" with six
                // decimals.
                Assert.Contains("[B7] : 0.100000, 0.200000", text);
            }
        }

        [Fact]
        public void OffsetEditingKeepsHeldObjects()
        {
            OblelorPositionCfgFile p = new OblelorPositionCfgFile();
            p.AddBandOffs(3, new OblelorPointD(1, 1));
            OblelorPointD held = (OblelorPointD)p.BandOffs[3];
            // Adding to a band that already exists updates the point already held there.
            // RemoveBandOffs returns true only when the band was present.
            p.AddBandOffs(3, new OblelorPointD(2, 2));
            Assert.Equal(2, held.X);
            Assert.True(p.RemoveBandOffs(3));
            Assert.False(p.RemoveBandOffs(3));

            OblelorPositionCfgFile q = new OblelorPositionCfgFile();
            q.CopyHeadOffset(new[] { new OblelorPointD(4, 5) });
            // CopyBandOffset skips null entries, so band 0 stays absent and band 1 is added.
            // CopyFrom then brings both head and band offsets into p.
            q.CopyBandOffset(new OblelorPointD[] { null, new OblelorPointD(6, 7) });
            p.CopyFrom(q);
            Assert.Equal(5, p.HeadOffs[0].Y);
            Assert.True(p.BandOffsExists(1));
            Assert.False(p.BandOffsExists(0));
        }

        [Fact]
        public void StrictReadStopsAtABadIndexAndForcedReadSkipsIt()
        {
            using (TempFolder t = new TempFolder())
            {
                // Index 16 makes the strict read throw. The forced read skips that line but still
                // applies BackwardOffset 2.
                string f = t.File("pos.cfg", "CfgType = Position\nBackwardOffset = 16, 1.0\nBackwardOffset = 2, 0.5\n");
                Assert.Throws<InvalidValueException>(() => new OblelorPositionCfgFile().Read(f, false));
                OblelorPositionCfgFile p = new OblelorPositionCfgFile();
                p.Read(f);
                Assert.Equal(0.5, p.BwOffs[2]);
                Assert.Throws<BadFileNameException>(() => p.Read(""));
                File.WriteAllText(f, "CfgType = Beam\n");
                Assert.Throws<BadFileFormatException>(() => new OblelorPositionCfgFile().Read(f, false));
            }
        }
    }

    public class BeamCfgTests
    {
        [Fact]
        public void SaveReadsBackAndTextHasALineForEachKey()
        {
            using (TempFolder t = new TempFolder())
            {
                OblelorBootFile boot = new OblelorBootFile();
                OblelorBeamCfgFile b = new OblelorBeamCfgFile();
                b.SetCount(4, 3, boot);
                // The index comes first on each line: MaskCorrection is followed by three values,
                // and MidScale by two.
                string f = t.File("beam.cfg", "CfgType = Beam\nMask = 1, m1.dmm\nMaskCorrection = 2, 0.5, 1.5, -2\n" +
                    "MidSlope = 3, 0.25\nMidScale = 0, 1.1, 0.9\nVbStoreRatio = 40\n");
                b.Read(f, false);
                Assert.Equal("m1.dmm", b.MaskName[1]);
                Assert.Equal(0.25, b.MidSlope[3]);
                b.AddBandCorrect(2, new OblelorMaskCorrect(1, 2, 3));
                // Band 17 is accepted, so band numbers are not held to the head count that
                // SetCount gives.
                b.AddBandCorrect(17, new OblelorMaskCorrect(4, 5, 6));
                string f2 = t.File("beam2.cfg");
                b.Save(f2);

                OblelorBeamCfgFile back = new OblelorBeamCfgFile();
                back.SetCount(4, 3, boot);
                back.Read(f2, false);
                Assert.Equal(b.ToString(), back.ToString());
                Assert.Equal("1, 2, 3", back.BandCorrect[2].ToString());
                Assert.Equal("4, 5, 6", back.BandCorrect[17].ToString());

                string text = new OblelorBeamCfgToString(back).ParamToString();
                foreach (string key in new[] { "Mask", "MaskCorrection", "BandMaskCorrection", "AreaMask", "MidSlope", "MidScale", "Distortion", "VbStoreRatio", "AreaMaskPattern" })
                    Assert.Contains(key, text);
            }
        }

        [Fact]
        public void SaveWithoutAReadRepeatsItsTextAndKeepsNoneMasks()
        {
            using (TempFolder t = new TempFolder())
            {
                OblelorBootFile boot = new OblelorBootFile();
                OblelorBeamCfgFile b = new OblelorBeamCfgFile();
                b.SetCount(4, 3, boot);
                string f = t.File("beam.cfg");
                // Save4Cfg on a beam file that was never read writes its defaults, with masks and
                // area masks as "none". The LdPower line added afterwards is read into LdPower[5].
                b.Save4Cfg(f);
                File.AppendAllText(f, "LdPower = 5, 0.7\n");
                OblelorBeamCfgFile back = new OblelorBeamCfgFile();
                back.SetCount(4, 3, boot);
                back.Read(f, false);
                Assert.Equal("none", back.MaskName[0]);
                Assert.Equal("none", back.AreaMask[0]);
                Assert.Equal(0.7, back.LdPower[5]);

                // With the DL750 machine type, setting MidSlopeLivera[1] gives a "BandSlope = 2,
                // ..." line. Calling ToString twice checks that the text is the same each time.
                boot.MachineType = Oblelor.McLibs.Values.MachineType.DL750;
                OblelorBeamCfgFile dl = new OblelorBeamCfgFile();
                dl.SetCount(2, 2, boot);
                dl.MidSlopeLivera[1].SetXY(0.5, 0);
                Assert.Equal(dl.ToString(), dl.ToString());
                Assert.Contains("BandSlope        = 2, 0.50000000", dl.ToString());
            }
        }

        [Fact]
        public void AddBandCorrectReplacesAnExistingBand()
        {
            OblelorBeamCfgFile b = new OblelorBeamCfgFile();
            b.AddBandCorrect(2, new OblelorMaskCorrect(1, 1, 1));
            // A second add for the same band replaces the first correction. Removing it succeeds
            // once and then returns false.
            b.AddBandCorrect(2, new OblelorMaskCorrect(4, 5, 6));
            Assert.Equal("4, 5, 6", b.BandCorrect[2].ToString());
            Assert.True(b.RemoveBandCorrect(2));
            Assert.False(b.RemoveBandCorrect(2));
        }

        [Fact]
        public void StrictReadRejectsAnotherCfgTypeAndAHeadPastTheCount()
        {
            using (TempFolder t = new TempFolder())
            {
                OblelorBeamCfgFile b = new OblelorBeamCfgFile();
                b.SetCount(4, 3, new OblelorBootFile());
                string f = t.File("beam.cfg", "CfgType = Boot\n");
                Assert.Throws<BadFileFormatException>(() => b.Read(f, false));
                // A file with no CfgType line at all passes the type check. Mask index 4 lies past
                // SetCount(4, ...), so the strict read throws, and the forced read skips the line
                // and leaves MaskName[3] at "none".
                File.WriteAllText(f, "Mask = 4, m.dmm\n");
                Assert.Throws<InvalidValueException>(() => b.Read(f, false));
                b.Read(f);
                Assert.Equal("none", b.MaskName[3]);
            }
        }
    }
}
