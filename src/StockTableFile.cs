/*
 * Holds stock table rows and the pitch values derived from them. StockTableFile reads rows through
 * its ConfigFile base: setParameter turns each "StockTable" line of four integers into a
 * StockTableItem, and storeParameters writes them back. A cursor (InitIndex, CurrentStockTable,
 * NextIndex) lets a caller walk the rows. A caller fills Def1 to Def3 on an item and then calls
 * Calculate to derive PP, GP, GG, VP and EF.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Oblelor.McLibs;
using Oblelor.McLibs.Functions;

namespace Oblelor.RecipeFile
{
    public class StockTableItem
    {
        public int DV = 0;
        public int RP = 0;
        public int BL = 0;
        public int GM = 0;
        public double Def1 = 0.0;
        public double Def2 = 0.0;
        public double Def3 = 0.0;

        public double PP = 0.0;
        public double GP = 0.0;
        public double GG = 0.0;
        public double VP = 0.0;
        public double EF = 0.0;

        public StockTableItem()
        {
        }

        /// <summary>
        /// DV, RP and BL must be nonzero, and Def3 is truncated to an integer. Example: Def3 1000,
        /// RP 2, BL 5 and GM 4 give GP 100, id4 96 and GG ≈ 0.4167. EF reduces to RP·BL / (RP·BL +
        /// GG), so here 10 / 10.4167 ≈ 0.96.
        /// </summary>
        public void Calculate()
        {
            double def1 = Def1 / 1000.0;
            PP = def1 * this.Def2 * this.BL / this.DV;
            int id3 = (int)(Def3);
            this.GP = (double)id3 / (double)(this.RP * this.BL);

            int id4 = (int)(this.GP - this.GM);
            this.GG = (double)id3 / (double)id4 - (double)(this.RP * this.BL);

            // VP equals PP × (RP·BL + GG) / BL.
            this.VP = ((double)RP * (double)BL + GG) * def1 * Def2 / DV;
            this.EF = def1 * Def2 * RP * BL / (VP * DV);
        }
    }

    public class StockTableFile : ConfigFile
    {
        private string fname = string.Empty;
        public bool IsEDiSeries = false;
        private int _currentIdx = 0;
        private List<StockTableItem> _stock2List;

        public StockTableFile()
        {
            _stock2List = new List<StockTableItem>();
            initialize();
        }

        public StockTableFile(StockTableFile src)
            : this()
        {
            CopyFrom(src);
        }

        public StockTableFile(string fname)
            : this()
        {
            try
            {
                this.Load(fname);
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        protected override void initialize()
        {
            this.Clear();
        }

        public void Clear()
        {
            _stock2List.Clear();
        }

        #region IDataAccess
        public override void Load(string path)
        {
            try
            {
                fname = string.Empty;
                base.Load(path);
                // fname is set only after a successful load, so after a failed load it stays
                // empty.
                fname = path;
            }
            catch (Exception err)
            {
                throw err;
            }
        }


        public override void Save(string path)
        {
            try
            {
                base.Save(path);
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        #endregion


        #region ConfigFile
        protected override void setParameter(List<string> args)
        {
            if (args == null)
            {
                return;
            }
            int count = args.Count;
            // A line must have exactly five tokens, the key and four integers; any other count is
            // ignored.
            if (count != 5)
            {
                return;
            }

            if ((CompareString.Lower(args[0], "StockTable")))
            {
                StockTableItem value = new StockTableItem();
                value.DV = base.getInteger(args, 1);
                value.RP = base.getInteger(args, 2);
                value.BL = base.getInteger(args, 3);
                value.GM = base.getInteger(args, 4);
                this.Add(value);
            }
        }

        protected override void storeParameters(StreamWriter writer)
        {
            if (writer == null)
            {
                throw new NullReferenceException("StockTableFile.storeParameters() writer is null");
            }
            writer.WriteLine("# " + StampTools.TimeNowStamp());
            writer.WriteLine("#");
            for (int i = 0; i < _stock2List.Count; i++)
            {
                // Only the four integers are saved; the derived values are recomputed by
                // Calculate.
                string line = "StockTable = " + _stock2List[i].DV + "," + _stock2List[i].RP + "," + _stock2List[i].BL + "," + _stock2List[i].GM;
                writer.WriteLine(line);
            }
        }
        #endregion

        public void InitIndex()
        {
            _currentIdx = 0;
        }

        /// <summary>
        /// The cursor can reach Count, one past the last row. CurrentStockTable then indexes past
        /// the end of the list, and a further NextIndex throws.
        /// </summary>
        public int NextIndex()
        {
            int orgIdx = _currentIdx;
            try
            {
                _currentIdx = NextIndex(orgIdx);
                return _currentIdx;
            }
            catch (Exception err)
            {
                throw err;
            }
        }

        public int NextIndex(int idx)
        {
            if (idx < 0 || idx >= _stock2List.Count)
                throw new IndexOutOfRangeException("StockTableFile.NextIndex idx=" + idx);
            idx++;
            return idx;
        }

        public int Count
        {
            get { return _stock2List.Count; }
        }

        public StockTableItem CurrentStockTable()
        {
            return _stock2List[_currentIdx];
        }

        public bool ValueExists(StockTableItem v)
        {
            // StockTableItem declares no Equals override, so this compares references, and two
            // rows with equal values are both kept.
            return _stock2List.Contains(v);
        }

        public void Add(StockTableItem value)
        {
            if (value == null)
            {
                return;
            }
            try
            {
                if (ValueExists(value))
                {
                    return;
                }

                _stock2List.Add(value);
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        public void CopyFrom(StockTableFile src)
        {
            if (src == null || object.ReferenceEquals(src, this))
            {
                return;
            }

            _currentIdx = src._currentIdx;
            _stock2List.Clear();
            if (src._stock2List.Count > 0)
            {
                // Copies item references, so both files share the same StockTableItem objects;
                // Calculate on one row shows in both.
                _stock2List.AddRange(src._stock2List);
            }
        }
    }
}
