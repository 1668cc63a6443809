/*
 * Derives a new plot condition (pitch, speed and on-length) from a recipe condition so that
 * exposure stays within an SFC speed cap and the off-time check passes. Set CellSize and
 * SpeedRatio, then call SetCondition; Calculate3 or Calculate4Stock fills NewCondition and returns
 * whether a result was accepted. Calculate3 runs calcRDL1, then loops selectRDL2, calcCondition3
 * and checkOffTime, sharing rdl0, rdl1, rdl2 and the newPP, newOnL and newPS fields between these
 * steps. If no pattern passes, it falls back to CalculateFromMinRDL. Calculate4Stock instead tries
 * each stock table row and keeps the fastest condition. Each step appends a trace to msg, which
 * Message returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Oblelor.McLibs.Values;
using Oblelor.McLibs.Functions;
using Oblelor.ReVectors.VelComp;
using Oblelor.ReVectors.Domain;

namespace Oblelor.RecipeFile
{
    public class PlotSpeedEDiFromSfc
    {
        /// <summary>
        /// Trace text. Calculate3 resets it; other steps only append to it.
        /// </summary>
        private string msg = string.Empty;

        /// <summary>
        /// RcpCondition is the recipe input; NewCondition receives the derived result and starts
        /// each calculation as a copy of the recipe.
        /// </summary>
        public PlotSpeedConditions RcpCondition = null;
        public PlotSpeedConditions NewCondition = null;

        public Rdl2File Rdl2List = null;

        /// <summary>
        /// SfcSpeed caps the SFC in calcRDL1 and caps the speed in calcNewCondition. CellSize and
        /// SpeedRatio reach the conditions only through SetCondition, so assign them before calling
        /// it.
        /// </summary>
        public double SfcSpeed = 0.0;
        public double CellSize = 0.0;
        public double ExpPower = 0.0;
        public double SpeedRatio = 1.0;

        /// <summary>
        /// rdl0 is the sync value from the recipe pitch, rdl1 the target from the exposure rule,
        /// and rdl2 the pattern chosen from Rdl2List.
        /// </summary>
        private double rdl0 = 0.0;
        private double rdl1 = 0.0;
        private double rdl2 = 0.0;

        /// <summary>
        /// Working values that are copied into NewCondition once they are computed.
        /// </summary>
        private double newPP = 0.0;
        private double newOnL = 0.0;
        private double newPS = 0.0;

        public StockTableFile StockTable = null;

        public PlotSpeedEDiFromSfc()
        {
            this.Rdl2List = new Rdl2File();
            this.RcpCondition = new PlotSpeedConditions();
            this.NewCondition = new PlotSpeedConditions();
            this.Init();
        }

        public PlotSpeedEDiFromSfc(Rdl2File rdl2, StockTableFile stock)
            : this()
        {
            // With a null rdl2, the default list built by this() is kept. Otherwise that default
            // list is cleared and replaced by the caller's list.
            if (rdl2 != null)
            {
                Rdl2List.Clear();
                Rdl2List = rdl2;
            }
            // Assigned after this() because Init clears StockTable.
            StockTable = stock;
        }

        /// <summary>
        /// NewCondition is not reset here, and StockTable is dropped, so the stock table must be
        /// supplied again after calling Init.
        /// </summary>
        public void Init()
        {
            Rdl2List.SetDefaultRdl2List();
            RcpCondition.Init();
            msg = string.Empty;
            StockTable = null;
        }

        public void SetCondition(double ps, double pp, double ol, EdacType edacType)
        {
            // NewCondition begins as a copy, so any field that a calculation does not recompute
            // keeps the recipe value.
            RcpCondition = new PlotSpeedConditions(ps, pp, ol, edacType);
            NewCondition = new PlotSpeedConditions(RcpCondition);
            RcpCondition.CellSize = CellSize;
            RcpCondition.SpeedRatio = SpeedRatio;
            NewCondition.CellSize = CellSize;
            NewCondition.SpeedRatio = SpeedRatio;
        }

        public void SetExposurePower(double power)
        {
            ExpPower = power;
        }

        public void SetCondition(PlotSpeedConditions cond)
        {
            this.SetCondition(cond.PlotSpeed, cond.PlotPitch, cond.OnLength, cond.EdacType);
            // CalcSFC cannot derive an HSEngineering SFC, so the stored one is carried over.
            if (cond.EdacType == EdacType.HSEngineering) RcpCondition.SFC = NewCondition.SFC = cond.SFC;
        }

        public double RcpSFC()
        {
            return RcpCondition.SFC;
        }

        /// <summary>
        /// EDi用のばすデータ生成ルール適用時にレシピ設定SFChzになるかどうかを判定する
        /// </summary>
        /// <param name="sfc">判定するSFChz</param>
        /// <returns>true=変化（レシピ設定SFChzにならず異なる）</returns>
        public bool IsSpeedChange(double sfc)
        {
            // A near-zero SFC counts as no change. Otherwise the recipe SFC is recomputed from
            // speed and pitch (VecPlotPitch when stock is enabled). A lower SFC, or any SpeedRatio
            // other than 1.0, reports a change.
            if (Math.Abs(sfc) < 1e-08) return false;

            double sfc2 = 0.0;
            if (RcpCondition.StockEnable)
            {
                sfc2 = RcpCondition.CalcSFC(RcpCondition.PlotSpeed, RcpCondition.VecPlotPitch);
            }
            else
            {
                sfc2 = RcpCondition.CalcSFC(RcpCondition.PlotSpeed, RcpCondition.PlotPitch);
            }
            if (sfc < sfc2) return true; // SFCが低下するため、かすれのリスクあり

            if (Math.Abs(SpeedRatio - 1.0) > 1e-08)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each failed off-time check restarts the search just below the rejected pattern. For
        /// example, rdl2 = 12 sets rdl1 to 11. The loop ends when selectRDL2 finds nothing, and the
        /// last Rdl2List entry is then tried.
        /// </summary>
        public bool Calculate3()
        {
            msg = string.Empty;
            msg += "RcpCond=" + RcpCondition.ToString() + Environment.NewLine;
            calcRDL1();
            while (true)
            {
                if (!selectRDL2()) break;
                calcCondition3();

                // OffTimeの確認
                if (checkOffTime(NewCondition))
                {
                    msg += "NewCond=" + NewCondition.ToString() + Environment.NewLine;
                    return true;
                }
                int irdl = (int)rdl2;
                rdl1 = (--irdl);
            }
            return CalculateFromMinRDL();
        }

        public bool CalculateFromMinRDL()
        {
            // Uses the last RDL2 entry in place of a searched one.
            rdl2 = Rdl2List.GetLastRDL2();

            // As in calcCondition3, the pitch is scaled by 1/1000.
            newPP = Rdl2List.RdlDef / rdl2;
            newPP /= 1000.0;

            // On-length (mm) = energy / ratio x pitch (mm)² x SFC speed x 1000; scaling by
            // 10000 and truncating floors it to four decimals, e.g. 0.123456 becomes 0.1234.
            double val = RcpCondition.OnLength / RcpCondition.PlotPitch / RcpCondition.PlotSpeed
                / SpeedRatio * newPP * newPP * SfcSpeed * 1000.0 * 10000.0;
            int trunc = (int)val;
            newOnL = (double)trunc / 10000.0;

            // Speed scales with the on-length ratio and the inverse pitch ratio: SpeedRatio ×
            // (newOnL / OnLength) × (PlotPitch / newPP) × PlotSpeed.
            newPS = SpeedRatio * newOnL / RcpCondition.OnLength
                * RcpCondition.PlotPitch / newPP * RcpCondition.PlotSpeed;

            NewCondition.PlotPitch = newPP;
            NewCondition.PlotSpeed = newPS;
            NewCondition.OnLength = newOnL;
            NewCondition.CalcMySFC();
            if (!checkOffTime(NewCondition))
            {
                // Shrinks on-length by pitch / (20e-6 * speed + on-length) and derives speed in
                // proportion, so that some off-time remains.
                double rate0 = newPP / (0.00002 * newPS + newOnL);

                // Example: newPP 0.01, newPS 100, newOnL 0.01 gives rate0 = 0.01 / (0.002 + 0.01)
                // ≈ 0.8333, so newOnL becomes 0.0083.
                val = newOnL * 10000.0 * rate0;
                trunc = (int)val;
                newOnL = (double)trunc / 10000.0;
                newPS = SpeedRatio * newOnL / RcpCondition.OnLength
                    * RcpCondition.PlotPitch / newPP * RcpCondition.PlotSpeed;
                NewCondition.PlotPitch = newPP;
                NewCondition.PlotSpeed = newPS;
                NewCondition.OnLength = newOnL;
                NewCondition.CalcMySFC();
            }
            // Succeeds only if the on-length shrank by less than 0.002 from the recipe value.
            if (newOnL + 0.002 >= RcpCondition.OnLength)
            {
                msg += "NewCond=" + NewCondition.ToString() + Environment.NewLine;
                return true;
            }
            return false;
        }

        // SDACスタイル 描画速度を変更なしで、オンディレイ、オフディレイを調節し、
        // SFCspeedにチューニングを行う。
        private bool calcRDL1()
        {
            double sfcrcp = RcpSFC();
            RcpCondition.CalcStockEfficiency();
            // A zero on-length is treated as the full pitch. This writes into RcpCondition itself.
            if (RcpCondition.IsOnLengthZero)
            {
                RcpCondition.OnLength = RcpCondition.PlotPitch;
            }

            // 表示同期データ　＝　1 / 描画ピッチ
            rdl0 = calcRDL(RcpCondition.PlotPitch * 1000.0);

            // 露光量ルールから、同期データを計算
            double sfcSpd = Math.Min(SfcSpeed, RcpCondition.SFC);
            // The square root of this value acts as a speed, and dividing it by sfcSpd gives a
            // pitch. Example: SpeedRatio 1, OnLength 0.01, sfcSpd 100 and Energy 1 give val 1000,
            // sqrt ≈ 31.62, pp ≈ 0.0003162, so rdl1 = RdlDef / 0.3162.
            double val = SpeedRatio * RcpCondition.OnLength * sfcSpd * 1000.0 / RcpCondition.Energy;

            double sfcsqrt = Math.Sqrt(val);
            double pp = sfcsqrt / sfcSpd / 1000.0;
            rdl1 = calcRDL(pp * 1000.0);

            msg += "SfcSpeed=" + SfcSpeed + ",RcpCondition.SFC=" + RcpCondition.SFC + ",calcRDL1()=OK" + Environment.NewLine;
            msg += "ps=" + sfcsqrt + ",pp=" + pp + ",rdl0=" + rdl0 + ",rdl1=" + rdl1 + Environment.NewLine;
            return true;
        }

        // 同期データに適合したリスターリングパターンを検索
        private bool selectRDL2()
        {
            // rdl1 is truncated to an integer before the search. Only a positive result counts as
            // a found pattern.
            int dtmp = (int)rdl1;
            int ctmp = Rdl2List.SearchRDL2ForEDi(dtmp);
            rdl2 = (double)ctmp;
            msg += "irdl1=" + dtmp + ",irdl2=" + ctmp + Environment.NewLine;
            if (ctmp > 0)
            {
                return true;
            }
            return false;
        }

        // リスターリングパターンを決定
        private void calcCondition3()
        {
            // The inverse of calcRDL. If rdl2 equals rdl0 computed from pitch 0.01, newPP comes
            // back as 0.01.
            newPP = Rdl2List.RdlDef / rdl2;
            newPP /= 1000.0;
            msg += "newPP=" + newPP + ",rdl2=" + rdl2 + Environment.NewLine;

            // ONDISCを変更
            newOnL = RcpCondition.OnLength;
            msg += "newOnL=" + newOnL + Environment.NewLine;
            // 描画スピード変更
            newPS = SpeedRatio * rdl2 / rdl0 * RcpCondition.PlotSpeed;
            msg += "newPS=" + newPS + Environment.NewLine;
            NewCondition.PlotPitch = newPP;
            NewCondition.PlotSpeed = newPS;
            NewCondition.OnLength = newOnL;
            NewCondition.CalcMySFC();
        }

        /// <summary>
        /// 速度から同期データを計算する
        /// </summary>
        /// <param name="value">描画速度setup</param>
        /// <returns>描画速度から算出した同期データ</returns>
        private double calcRDL(double value)
        {
            // Callers pass a pitch multiplied by 1000.
            return Rdl2List.RdlDef / value;
        }

        /// <summary>
        ///　オフデイレイがゼロになるかを計算して判定する
        /// </summary>
        /// <returns>オフデレイがゼロならFalse</returns>
        private bool checkOffTime(PlotSpeedConditions cond)
        {
            // Off-time is (pitch − on-length) / speed, scaled by 10^6. Callers treat a true result
            // from Rdl2List as accepted.
            double val = (cond.PlotPitch - cond.OnLength) * 1000.0 / cond.PlotSpeed;
            val *= 1000.0;
            return Rdl2List.CheckOffTimeForEDi(val);
        }

        public string Message
        {
            get { return msg; }
        }
        #region For Stock

        public bool Calculate4Stock()
        {
            // This local msg hides the field, so the stock path adds nothing to Message.
            string msg = string.Empty;
            if (StockTable == null) return false;

            StockTable.InitIndex();
            RcpCondition.CalcStockEfficiency();

            List<PlotSpeedConditions> newCondList = new List<PlotSpeedConditions>();
            for (int i = 0; i < StockTable.Count; i++)
            {
                var stock = StockTable.CurrentStockTable();
                // Each row starts from a fresh copy of NewCondition, so rows do not affect one
                // another.
                var newCond = new PlotSpeedConditions(NewCondition);
                if (calcNewCondition(stock, ref newCond, RcpCondition) == true)
                {
                    newCondList.Add(newCond);
                }
                try
                {
                    StockTable.NextIndex();
                }
                catch
                {
                    break;
                }
            }

            // Calclate max speed by using OnLength and Energy
            double maxSpeed = 0.0;
            int maxIdx = -1;
            if (newCondList.Count > 0)
            {
                // A row is chosen only if its speed is above zero. The strict comparison keeps the
                // first of equal speeds.
                for (int i = 0; i < newCondList.Count; i++)
                {
                    if (newCondList[i].PlotSpeed > maxSpeed)
                    {
                        maxSpeed = newCondList[i].PlotSpeed;
                        maxIdx = i;
                    }
                }
                if (maxIdx > -1)
                {
                    NewCondition.PlotPitch = newCondList[maxIdx].PlotPitch;
                    NewCondition.PlotSpeed = newCondList[maxIdx].PlotSpeed;
                    NewCondition.OnLength = newCondList[maxIdx].OnLength;
                    NewCondition.StockBlockLength = newCondList[maxIdx].StockBlockLength;
                    NewCondition.StockDivision = newCondList[maxIdx].StockDivision;
                    NewCondition.StockRepeatCount = newCondList[maxIdx].StockRepeatCount;
                    NewCondition.VecPlotPitch = newCondList[maxIdx].VecPlotPitch;
                    NewCondition.CalcMySFC();
                    return true;
                }
            }
            return false;
        }

        private bool calcNewCondition(StockTableItem stock, ref PlotSpeedConditions newCond, PlotSpeedConditions oldCond)
        {
            oldCond.CalcStockEfficiency();
            stock.Def1 = Rdl2List.Def1;
            stock.Def2 = Rdl2List.Def2;
            stock.Def3 = Rdl2List.Def3;
            // Def1 to Def3 come from Rdl2List and must be set before Calculate.
            stock.Calculate();

            // Rejects a row whose pitch is at least 0.002 below the recipe on-length.
            if (stock.PP <= oldCond.OnLength - 0.002)
            {
                newCond.PlotSpeed = 0.0;
                return false;
            }

            // Set STOCK Tables
            newCond.StockDivision = stock.DV;
            newCond.StockRepeatCount = stock.RP;
            newCond.StockBlockLength = stock.BL;
            newCond.VecPlotPitch = stock.VP;
            newCond.PlotPitch = stock.PP;
            // On-length is clipped to the pitch when the pitch is shorter; the earlier check keeps
            // that cut under 0.002.
            if (stock.PP > oldCond.OnLength || Math.Abs(stock.PP - oldCond.OnLength) < 1e-06)
            {
                newCond.OnLength = oldCond.OnLength;
            }
            else
            {
                newCond.OnLength = stock.PP;
            }

            // Calc new Speed
            double spd1 = stock.VP * this.SfcSpeed * 1000.0;
            double spd2 = this.SpeedRatio * stock.EF * newCond.OnLength / stock.PP / oldCond.Energy;
            if (spd1 >= spd2)
            {
                newCond.PlotSpeed = spd2;
            }
            else
            {
                newCond.OnLength = newCond.OnLength * spd1 / spd2;
                newCond.PlotSpeed = spd1;
            }

            double offtime = (newCond.PlotPitch - newCond.OnLength) / newCond.PlotSpeed;
            // An on-length equal to the pitch is exempt, because such a plot has no off-time to
            // keep.
            if (Math.Abs(newCond.OnLength - newCond.PlotPitch) >= 1e-06 && offtime < 0.00002)
            {
                double rate0 = newCond.PlotPitch / (0.00002 * newCond.PlotSpeed + newCond.OnLength);

                double val = newCond.OnLength * 10000.0 * rate0;
                val = (int)val / 10000.0;
                newCond.PlotSpeed = val / newCond.OnLength * newCond.PlotSpeed;
                newCond.OnLength = val;

            }

            // Rejects the row if the adjustments cut the on-length by 0.002 or more.
            if (newCond.OnLength + 0.002 < oldCond.OnLength)
            {
                newCond.PlotSpeed = 0.0;
                return false;
            }

            // An on-length equal to the pitch is stored as 0, the same zero that calcRDL1 reads as
            // the full pitch.
            if (Math.Abs(newCond.OnLength - newCond.PlotPitch) < 1e-06)
            {
                newCond.OnLength = 0.0;
            }

            newCond.CalcSFC();
            newCond.CalcStockEfficiency();
            return true;
        }


        public bool Calculate5(bool ok)
        {
            PlotSpeedConditions maxCond = new PlotSpeedConditions(RcpCondition);
            calcRDL1();
            while (true)
            {
                if (!selectRDL2()) break;
                calcCondition4();
                // OffTimeの確認
                if (checkOffTime(NewCondition))
                {
                    msg += "NewCond=" + NewCondition.ToString() + Environment.NewLine;
                }
                int irdl = (int)rdl2;
                rdl1 = (--irdl);
            }
            if (NewCondition.PlotSpeed < maxCond.PlotSpeed)
            {
            }
            return true;
        }

        private void calcCondition4()
        {
        }
        #endregion
    }

}
