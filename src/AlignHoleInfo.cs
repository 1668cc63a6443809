/*
 * Holds the alignment-hole data for one region: hole positions, a list of integers for each hole,
 * the region rectangle and an optional correction center. HolePos and HoleNo are parallel lists.
 * AddPosition appends to both together, and the report methods read HoleNo[i] for each HolePos[i],
 * so the two lists must stay the same length. The copy constructor and the array exports build new
 * point objects and lists instead of sharing the stored ones. The remaining methods render the
 * same data as text, in several labelled line formats for logs and reports.
 */
using Oblelor.McLibs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Oblelor.RecipeFile
{
    public class AlignHoleInfo
    {
        #region member value
        /// <summary>
        /// Entry i pairs with HoleNo[i]; keep both lists in step when editing either one directly.
        /// </summary>
        public List<OblelorPointD> HolePos = new List<OblelorPointD>(); //align hole position(XYZ)
        public List<List<int>> HoleNo = new List<List<int>>(); //align hole num
        public OblelorRegionD Region = new OblelorRegionD(0, 0, 1000, 1000); //align region
        /// <summary>
        /// Null means there is no correction center; the copy constructor and every text method
        /// test for null before using it.
        /// </summary>
        public OblelorPointD CorrectionCenter = null;
        #endregion

        public AlignHoleInfo() { }
        /// <summary>
        /// Deep copy: each point is rebuilt and each inner number list is copied element by
        /// element, so later edits to info do not reach this instance. A null CorrectionCenter
        /// stays null.
        /// </summary>
        public AlignHoleInfo(AlignHoleInfo info)
        {
            for (int i = 0; i < info.HolePos.Count; i++)
                HolePos.Add(new OblelorPointD(info.HolePos[i]));

            for (int i = 0; i < info.HoleNo.Count; i++)
            {
                HoleNo.Add(new List<int>());
                for (int j = 0; j < info.HoleNo[i].Count; j++)
                    HoleNo[i].Add(info.HoleNo[i][j]);
            }

            Region = new OblelorRegionD(info.Region);
            if (info.CorrectionCenter != null)
                CorrectionCenter = new OblelorPointD(info.CorrectionCenter);
        }

        // add align mark position
        public void AddPosition(OblelorPointD xy, List<int> mnos)
        {
            // Copies both the point and the numbers, so the caller can reuse xy and mnos
            // afterwards. The new HoleNo entry is the last one, which matches the index of the new
            // HolePos entry.
            HolePos.Add(new OblelorPointD(xy));
            HoleNo.Add(new List<int>());
            for (int i = 0; i < mnos.Count; i++)
                HoleNo[HoleNo.Count - 1].Add(mnos[i]);
        }

        #region string for witting log file

        // for logging
        public override string ToString()
        {
            // Passed as the digit argument to the point's ToString(int) for every hole position
            // below.
            int digit = 4;
            StringBuilder str = new StringBuilder(8192);
            str.AppendLine("Region=" + Region.ToString());
            if (CorrectionCenter != null)
                str.AppendLine("CorrectionCener=" + CorrectionCenter.ToString());

            str.AppendLine("Num holes = " + HolePos.Count.ToString());
            for (int i = 0; i < HolePos.Count; i++)
                str.AppendLine("Hole pos[" + i.ToString() + "] = " + HolePos[i].ToString(digit));

            str.AppendLine("#");
            // With no holes, the builder is discarded and only the single zero-count line is
            // returned, so Region and CorrectionCenter do not appear in that case.
            if (HolePos.Count > 0)
            {
                str.AppendLine("Num of meas. points = " + HolePos.Count);
                for (int i = 0; i < HolePos.Count; i++)
                    str.AppendLine("Meas pos[" + i.ToString() + "] = " + HolePos[i].ToString(digit));

                return str.ToString();
            }
            return "Num of meas. points = 0" + Environment.NewLine;
        }

        /// <summary>
        /// Every line carries the row, col prefix. For example, row 2, col 3 and a hole whose
        /// number list is 5, 7 give the line AlignMark = 2, 3, &lt;position text&gt;, 5, 7.
        /// </summary>
        public string ToStringForReport(int row, int col)
        {
            int digit = 4;
            StringBuilder str = new StringBuilder(256);
            string strPrefix = row.ToString() + ", " + col.ToString()+", ";  // prefix
            str.AppendLine("AlignRegion = " + strPrefix + Region.ToString());

            if (CorrectionCenter != null)
                str.AppendLine("CorrectionCener=" + strPrefix + CorrectionCenter.ToString());

            for (int i = 0; i < HolePos.Count; i++)
            {
                str.Append("AlignMark = " + strPrefix + HolePos[i].ToString(digit));
                for (int j = 0; j < HoleNo[i].Count; j++)
                    str.Append(", " + HoleNo[i][j]);
                str.AppendLine();
            }
            return str.ToString();
        }

        /// <summary>
        /// Same layout as ToStringForReport, but under the labels AlignArea and MarkPosition, and
        /// with spaces around the equals sign of the correction-center line.
        /// </summary>
        public string ToStringForReport2(int row, int col)
        {
            StringBuilder str = new StringBuilder(256);
            string alignArea = $"AlignArea = {row}, {col}, " + Region.ToString();
            str.AppendLine(alignArea);

            if (CorrectionCenter != null)
            {
                string strPrefix = $"CorrectionCener = {row}, {col}, " + CorrectionCenter.ToString();
                str.AppendLine(strPrefix);
            }

            for (int i = 0; i < HolePos.Count; i++)
            {
                str.Append("MarkPosition = " + row + ", " + col + ", " + HolePos[i].ToString(4));
                for (int j = 0; j < HoleNo[i].Count; j++)
                    str.Append(", " + HoleNo[i][j]);
                str.AppendLine();
            }
            return str.ToString();
        }

        /// <summary>
        /// Writes only the correction center and the holes, with a fixed 0, 0 prefix; Region is not
        /// included.
        /// </summary>
        public string MeasPointToStringForReport()
        {
            int digit = 4;
            StringBuilder str = new StringBuilder(256);
            if (CorrectionCenter != null)
                str.AppendLine("CorrectionCener = 0, 0, " + CorrectionCenter.ToString());
            for (int i = 0; i < HolePos.Count; i++)
            {
                str.Append("MeasMark = 0, 0, " + HolePos[i].ToString(digit));
                for (int j = 0; j < HoleNo[i].Count; j++)
                    str.Append(", " + HoleNo[i][j]);
                str.AppendLine();
            }
            return str.ToString();
        }

        public OblelorPointD[] HolePosToArray()
        {
            // Returns null, not an empty array, when there are no holes, so callers must test for
            // null.
            if (HolePos.Count <= 0)
                return null;
            OblelorPointD[] array = new OblelorPointD[HolePos.Count];
            for (int i = 0; i < HolePos.Count; i++)
                array[i] = new OblelorPointD(HolePos[i]);
            return array;
        }

        public int[][] HoleNoToArray()
        {
            // Same null-on-empty rule as HolePosToArray.
            if (HoleNo.Count <= 0)
                return null;
            // Jagged result: each row is a new array sized to that hole's own number count, so the
            // rows can differ in length.
            int[][] array = new int[HoleNo.Count][];
            for (int i = 0; i < HoleNo.Count; i++)
            {
                array[i] = new int[HoleNo[i].Count];
                for (int j = 0; j < HoleNo[i].Count; j++)
                    array[i][j] = HoleNo[i][j];
            }
            return array;
        }

        public string DataMatrixMarkToString()
        {
            // Lists positions only; the numbers for each hole are not written.
            if (HolePos.Count == 0)
                return "Num of DataMatrixMark = 0" + Environment.NewLine;

            int digit = 4;
            StringBuilder str = new StringBuilder(4096);
            str.AppendLine("Num of DataMatrixMark = " + HolePos.Count);
            for (int i = 0; i < HolePos.Count; i++)
                str.AppendLine("DataMatrixMark[" + i.ToString() + "] = " + HolePos[i].ToString(digit));

            return str.ToString();
        }

        public string DataMatrixMarkToStringForReport(int row, int col)
        {
            int digit = 4;
            StringBuilder str = new StringBuilder(4096);
            string strPrefix = row.ToString() + ", " + col.ToString()+ ", ";  // prefix
            // The count line is written even when there are no holes, giving a count of 0 and no
            // mark lines.
            str.AppendLine("#Num DataMatrixMark = " + strPrefix + HolePos.Count);

            for (int i = 0; i < HolePos.Count; i++)
            {
                str.Append("DataMatrixMark = " + strPrefix + HolePos[i].ToString(digit));
                for (int j = 0; j < HoleNo[i].Count; j++)
                    str.Append(", " + HoleNo[i][j]);
                str.AppendLine();
            }
            return str.ToString();
        }

        #endregion
    }
}
