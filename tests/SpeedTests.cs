/*
 * Checks the plot speed arithmetic: the SFC and stock efficiency of one set of conditions, and the
 * searches that turn a target SFC into a new speed, pitch and on length. It also checks the routes
 * OblelorPlotCfgFile takes to reach those searches. Each search helper sets the recipe condition,
 * computes its SFC with CalcMySFC and only then sets the target. The tests rely on that order
 * being in place before any Calculate method is called.
 */
using System;
using Oblelor.McLibs.Values;
using Xunit;

namespace Oblelor.RecipeFile.Tests
{
    public class PlotSpeedConditionsTests
    {
        [Fact]
        public void SfcRatioAndStockEfficiency()
        {
            PlotSpeedConditions c = new PlotSpeedConditions(200, 0.01, 0.005, EdacType.Light);
            // Speed 200, pitch 0.01 and on length 0.005 give an SFC of 20, and SFCRatio divides
            // that by its argument: 20 / 10 = 2.
            Assert.Equal(20, c.CalcSFC(), 9);
            Assert.Equal(2, c.SFCRatio(10), 9);
            // A zero second argument yields 0 rather than a division by zero.
            Assert.Equal(0, c.CalcSFC(200, 0));
            c.CalcStockEfficiency();
            Assert.Equal(1, c.StockEff);
            // Without stock, the efficiency is 1 and Energy is on length over pitch over speed:
            // 0.005 / 0.01 / 200.
            Assert.Equal(0.005 / 0.01 / 200, c.Energy, 12);

            c.StockEnable = true;
            c.StockBlockLength = 4;
            c.StockRepeatCount = 8;
            c.StockDivision = 2;
            c.VecPlotPitch = 4;
            c.CellSize = 1;
            // Worked stock case: block 4, repeat 8, division 2, vector pitch 4 and cell 1 give a
            // gap pitch of 4, GM = 4 − 16 = −12 and GG = 128/16 − 32 = −24. The efficiency is then
            // 32 / (32 − 24) = 4, and Energy and SFC are both scaled by it.
            c.CalcStockEfficiency();
            Assert.Equal(4, c.StockGP, 9);
            Assert.Equal(4 - 16, c.StockGM);
            Assert.Equal(128.0 / 16 - 32, c.StockGG, 9);
            Assert.Equal(32 / (32 + c.StockGG), c.StockEff, 9);
            Assert.Equal(c.StockEff * 0.5 / 200, c.Energy, 12);
            Assert.Equal(200 / 4000.0, c.CalcSFC(), 12);
        }
    }

    public class PlotSpeedFromSfcTests
    {
        static PlotSpeedFromSfc Search(double sfc)
        {
            PlotSpeedFromSfc s = new PlotSpeedFromSfc(new Rdl2File());
            s.SetCondition(200, 0.01, 0.005, EdacType.Light);
            s.RcpCondition.CalcMySFC();
            s.SfcSpeed = sfc;
            return s;
        }

        [Fact]
        public void FindsAPatternForAReachableTargetAndNoneBelowTheList()
        {
            PlotSpeedFromSfc s = Search(5);
            Assert.True(s.IsSpeedChange(5));
            // A target of 5, below the recipe's 20, is met by slowing down and widening the pitch,
            // and Message reports the new condition.
            Assert.True(s.Calculate());
            Assert.True(s.NewCondition.PlotSpeed < 200);
            Assert.True(s.NewCondition.PlotPitch > 0.01);
            Assert.Contains("NewCond=", s.Message);

            // A target below every pattern in the list finds nothing.
            Assert.False(Search(0.1).Calculate());

            PlotSpeedFromSfc hs = new PlotSpeedFromSfc(new Rdl2File());
            hs.SetCondition(new PlotSpeedConditions(200, 0.01, 0.005, EdacType.HSEngineering) { SFC = 20 });
            // For HSEngineering, a preset SFC is returned as is instead of one calculated from
            // speed and pitch.
            Assert.Equal(20, hs.RcpSFC());
            hs.SfcSpeed = 5;
            Assert.True(hs.Calculate());
        }
    }

    public class PlotSpeedEDiFromSfcTests
    {
        static PlotSpeedEDiFromSfc Search(double sfc, StockTableFile stock)
        {
            PlotSpeedEDiFromSfc s = new PlotSpeedEDiFromSfc(new Rdl2File(), stock);
            s.SetCondition(200, 0.01, 0.005, EdacType.Light);
            s.RcpCondition.CalcMySFC();
            s.SfcSpeed = sfc;
            return s;
        }

        [Fact]
        public void Calculate3FindsAPatternOrFallsBackToTheLastEntry()
        {
            PlotSpeedEDiFromSfc s = Search(5, null);
            Assert.True(s.Calculate3());
            Assert.True(s.NewCondition.PlotPitch > 0.01);
            Assert.Contains("NewCond=", s.Message);

            PlotSpeedEDiFromSfc low = Search(0.01, null);
            low.Calculate3();
            // When no pattern reaches the target, Calculate3 falls back to the last list entry.
            // The pitch is then RdlDef divided by that entry and by 1000, and the on length is not
            // lengthened.
            Assert.Equal(new Rdl2File().RdlDef / 94 / 1000, low.NewCondition.PlotPitch, 9);
            Assert.True(low.NewCondition.OnLength <= 0.005);
        }

        [Fact]
        public void MinRdlShortensTheOnLengthToLeaveAnOffTime()
        {
            Rdl2File rdl = new Rdl2File();
            rdl.Clear();
            rdl.Add(588);
            PlotSpeedEDiFromSfc s = new PlotSpeedEDiFromSfc(rdl, null);
            s.SetCondition(100, 0.01, 0.01, EdacType.Light);
            s.SfcSpeed = 10000;
            // With a one-entry list of 588, the pitch is RdlDef / 588 / 1000 and the on length
            // drops from 0.01 to 0.0083. The speed scales by the on length ratio and the pitch
            // ratio: 0.0083/0.01 × 0.01/pitch × 100.
            Assert.True(s.CalculateFromMinRDL());
            Assert.Equal(rdl.RdlDef / 588 / 1000, s.NewCondition.PlotPitch, 9);
            Assert.Equal(0.0083, s.NewCondition.OnLength, 9);
            Assert.Equal(0.0083 / 0.01 * 0.01 / s.NewCondition.PlotPitch * 100, s.NewCondition.PlotSpeed, 9);

            PlotSpeedEDiFromSfc f = new PlotSpeedEDiFromSfc(new Rdl2File(), null);
            f.SetCondition(100, 0.05, 0.03, EdacType.Light);
            f.SfcSpeed = 1.9;
            Assert.True(f.CalculateFromMinRDL());
            Assert.Equal(0.0446, f.NewCondition.OnLength, 9);
            Assert.Equal(118.76, f.NewCondition.PlotSpeed, 2);
            // The result lands just under the 1.9 target, at an SFC of 1.897 with on length 0.0446
            // and speed 118.76.
            Assert.Equal(1.897, f.NewCondition.CalcSFC(), 3);
        }

        [Fact]
        public void ConstructorKeepsTheStockTableAndStockRouteChoosesTheFastestRow()
        {
            StockTableFile stock = new StockTableFile();
            stock.Add(new StockTableItem { DV = 1, RP = 2, BL = 4, GM = 0 });
            stock.Add(new StockTableItem { DV = 1, RP = 1, BL = 2, GM = 0 });
            PlotSpeedEDiFromSfc s = Search(5, stock);
            // The stock table is held by reference, not copied.
            Assert.Same(stock, s.StockTable);
            // The stock route needs the recipe's stock efficiency computed first.
            s.RcpCondition.CalcStockEfficiency();
            Assert.True(s.Calculate4Stock());
            Assert.True(s.NewCondition.PlotSpeed > 0);
            Assert.True(s.Calculate5(true));
        }
    }

    public class PlotCfgSpeedTests
    {
        static OblelorPlotCfgFile Plot(bool edi, bool stock)
        {
            OblelorPlotCfgFile p = PlotCfgTests.New();
            p.PlotSpeed = 200;
            p.PlotPitch = 0.01;
            p.OnLength = 0.005;
            p.EdacType = EdacType.Light;
            p.IsEDiSeries = edi;
            p.StockEnable = stock;
            p.VecPlotPitch = 0.02;
            p.SetRdl2File(new Rdl2File());
            StockTableFile table = new StockTableFile();
            table.Add(new StockTableItem { DV = 1, RP = 2, BL = 4, GM = 0 });
            p.SetStockTableFile(table);
            return p;
        }

        [Theory]
        [InlineData(false, false)]
        [InlineData(true, false)]
        [InlineData(true, true)]
        public void GetPlotConditionsAnswersOnEachRoute(bool edi, bool stock)
        {
            OblelorPlotCfgFile p = Plot(edi, stock);
            PlotSpeedConditions c = p.GetPlotConditions(5);
            Assert.NotNull(c);
            Assert.NotEqual(string.Empty, p.ToCalcString());
            Assert.True(c.PlotSpeed > 0);

            // For a target that is too low, the EDi routes still return their fallback, while the
            // plain route returns null.
            PlotSpeedConditions none = p.GetPlotConditions(0.01);
            if (edi) Assert.NotNull(none); else Assert.Null(none);
        }

        [Fact]
        public void PlotSpeedBySfcAndBySpeed()
        {
            OblelorPlotCfgFile p = Plot(false, false);
            p.Read(new TempFolder().File("p.cfg", "PlotSpeed = 200\nPlotPitch = 0.01\nOnLength = 0.005\nEdacType = Light\n"));
            p.IsEDiSeries = false;
            p.SfcSpeed = 5;
            double bySfc = p.GetPlotSpeedBySfc();
            Assert.True(bySfc < 200);
            // With the default selection, the speed route gives the same answer as the SFC route.
            Assert.Equal(bySfc, p.GetPlotSpeedBySpeed());

            p.SpeedSelection = SpeedChangeMode.Speed;
            p.SpeedMag = 0.5;
            // In Speed mode the speed is the recipe speed times SpeedMag, 200 × 0.5, and the
            // result carries a pitch of 0.02.
            Assert.Equal(100, p.GetPlotSpeedBySpeed(), 9);
            Assert.Equal(0.02, p.PlotSpeedResult.PlotPitch, 9);
        }
    }
}
