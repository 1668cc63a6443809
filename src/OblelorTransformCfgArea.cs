/*
 * Holds the per-area alignment and correction settings of a transform configuration, plus up to 48
 * extra outside entries, and turns them into the line-based text of a config file. The constructor
 * calls Init, which allocates every per-cell object and clears the outside slots to null, and then
 * fills Ptbl with the parameter names used as line labels. ParamToString builds the whole text
 * from three parts: a header, one of several bodies chosen by MultiAlignMode, LocalTansformMode
 * and AlignType, and a stamp footer. storeParameters and the two Save methods pass that text on to
 * a writer or a file. initialize resets the same objects in place, so it needs Init to have run
 * first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Oblelor.McLibs;
using Oblelor.McLibs.Values;
namespace Oblelor.RecipeFile
{
    public class OblelorTransformCfgArea : OblelorTransformCfg
    {
        /// <summary>
        /// Keys for the parameter labels; InitParamTable adds each name with its member's value in
        /// this same order, and ParamLabel looks entries up by the member's integer value.
        /// </summary>
        public enum ID
        {
            AlignDiv,
            AlignOffset,
            AlignScale,
            AlignRotate,
            RevsRegion,
            RevsOffset,
            RevsScale,
            RevsRotate,
            RevsCenter,
            AlignType,
            MarkData,
            MarkResult
        }

        /// <summary>
        /// Size of every inner mark grid, so NumMarkRow and NumMarkCol values above 7 would index
        /// past the arrays that Init allocates.
        /// </summary>
        private const int MaxMarkRow = 7;
        private const int MaxMarkCol = 7;
        /// <summary>
        /// Per-area count of mark rows and columns actually in use; the write loops in
        /// ParamToString run only up to these counts, not up to MaxMarkRow and MaxMarkCol.
        /// </summary>
        public int[,] NumMarkRow = new int[MaxAlignRow, MaxAlignCol];
        public int[,] NumMarkCol = new int[MaxAlignRow, MaxAlignCol];
        public OblelorXYD[,] RevsAlignOffset = new OblelorXYD[MaxAlignRow, MaxAlignCol];
        public OblelorXYD[,] RevsAlignScale = new OblelorXYD[MaxAlignRow, MaxAlignCol];
        public OblelorXYD[,] RevsAlignRotate = new OblelorXYD[MaxAlignRow, MaxAlignCol];
        public OblelorRegionD[,] RevsAlignRegion = new OblelorRegionD[MaxAlignRow, MaxAlignCol];
        public OblelorXYD[,] RevsAlignCenter = new OblelorXYD[MaxAlignRow, MaxAlignCol];
        /// <summary>
        /// Jagged array: each area cell owns its own 7 by 7 grid of mark points, which Init
        /// allocates.
        /// </summary>
        public OblelorXYD[,][,] RevsMarkData = new OblelorXYD[MaxAlignRow, MaxAlignCol][,];
        public OblelorXYD[,][,] RevsMarkResult = new OblelorXYD[MaxAlignRow, MaxAlignCol][,];
        /// <summary>
        /// The outside entries are 48 parallel slots; a null region marks an unused slot, and every
        /// write loop skips it by checking OutsideRevsAlignRegion alone.
        /// </summary>
        public OblelorRegionD[] OutsideRevsAlignRegion = new OblelorRegionD[48];
        /// <summary>
        /// For any slot whose region is set, the mark data and result arrays must also be set and
        /// be at least 2 by 2, because ParamToString reads [0,0] through [1,1] without further
        /// checks.
        /// </summary>
        public OblelorXYD[][,] OutsideRevsMarkData = new OblelorXYD[48][,];
        public OblelorXYD[][,] OutsideRevsMarkResult = new OblelorXYD[48][,];
        public OblelorXYD[] OutsideRevsAlignOffset = new OblelorXYD[48];
        public OblelorXYD[] OutsideRevsAlignScale = new OblelorXYD[48];
        public OblelorXYD[] OutsideRevsAlignRotate = new OblelorXYD[48];
        public OblelorXYD[] OutsideRevsAlignCenter = new OblelorXYD[48];
        /// <summary>
        /// Outside entries are written only when this is true, whatever the slots hold.
        /// </summary>
        public bool OutsideAlignmentEnabled = false;
        public AlignType AlignType;
        public bool LocalTansformMode = false;

        public int LocalTransformCnt = 0;
        /// <summary>
        /// When true, ParamToString writes MultiAlignResult line by line instead of any per-area
        /// data, and this takes precedence over LocalTansformMode.
        /// </summary>
        public bool MultiAlignMode = false;
        /// <summary>
        /// Never assigned in this class, so it must be set before ParamToString runs with
        /// MultiAlignMode on.
        /// </summary>
        public List<string> MultiAlignResult;
        /// <summary>
        /// Maps parameter names to ID values; ParamLabel reads the names back from it when it
        /// builds each line label.
        /// </summary>
        public OblelorParameters Ptbl = new OblelorParameters();

        /// <summary>
        /// Init has to run before any write, because it creates the objects that initialize and
        /// ParamToString then use.
        /// </summary>
        public OblelorTransformCfgArea()
        {
            Init();
            InitParamTable();
        }

        public override void InitParamTable()
        {
            // "Offset", "Scale" and "Rotate" label the single base alignment values written in the
            // header, while the "Revs" names label the per-area correction lines.
            Ptbl.Add("AreaDivision", (byte)ID.AlignDiv);
            Ptbl.Add("Offset", (byte)ID.AlignOffset);
            Ptbl.Add("Scale", (byte)ID.AlignScale);
            Ptbl.Add("Rotate", (byte)ID.AlignRotate);
            Ptbl.Add("TransformRegion", (byte)ID.RevsRegion);
            Ptbl.Add("RevsOffset", (byte)ID.RevsOffset);
            Ptbl.Add("RevsScale", (byte)ID.RevsScale);
            Ptbl.Add("RevsRotate", (byte)ID.RevsRotate);
            Ptbl.Add("RevsCenter", (byte)ID.RevsCenter);
            Ptbl.Add("TransformMode", (byte)ID.AlignType);
            Ptbl.Add("MarkData", (byte)ID.MarkData);
            Ptbl.Add("MarkResult", (byte)ID.MarkResult);
        }

        /// <summary>
        /// Builds a 1 by 1 grid with fresh objects for every one of the MaxAlignRow by MaxAlignCol
        /// cells, not only the used ones: offset and rotation at zero, scale at 1,1, region from
        /// 0,0 to 1000,1000 and all marks at zero.
        /// </summary>
        public void Init()
        {
            NumAlignRow = 1;
            NumAlignCol = 1;
            base.Init();
            // MultiOverlap is written as "normal" by AlighTypeToString.
            AlignType = AlignType.MultiOverlap;
            for (int iAreaRow = 0; iAreaRow < MaxAlignRow; iAreaRow++)
            {
                for (int iAreaCol = 0; iAreaCol < MaxAlignCol; iAreaCol++)
                {
                    NumMarkRow[iAreaRow, iAreaCol] = 0;
                    NumMarkCol[iAreaRow, iAreaCol] = 0;
                    RevsAlignOffset[iAreaRow, iAreaCol] = new OblelorXYD(0.0, 0.0);
                    RevsAlignScale[iAreaRow, iAreaCol] = new OblelorXYD(1.0, 1.0);
                    RevsAlignRotate[iAreaRow, iAreaCol] = new OblelorXYD(0.0, 0.0);
                    // A Max of exactly 1000,1000 is what ParamToString treats as an unset region
                    // in local transform mode.
                    RevsAlignRegion[iAreaRow, iAreaCol] = new OblelorRegionD(0.0, 0.0, 1000.0, 1000.0);
                    RevsAlignCenter[iAreaRow, iAreaCol] = new OblelorXYD(0.0, 0.0);
                    RevsMarkData[iAreaRow, iAreaCol] = new OblelorXYD[MaxMarkRow, MaxMarkCol];
                    RevsMarkResult[iAreaRow, iAreaCol] = new OblelorXYD[MaxMarkRow, MaxMarkCol];
                    for (int iMarkRow = 0; iMarkRow < MaxMarkRow; iMarkRow++)
                    {
                        for (int iMarkCol = 0; iMarkCol < MaxMarkCol; iMarkCol++)
                        {
                            RevsMarkData[iAreaRow, iAreaCol][iMarkRow, iMarkCol] = new OblelorXYD(0.0, 0.0);
                            RevsMarkResult[iAreaRow, iAreaCol][iMarkRow, iMarkCol] = new OblelorXYD(0.0, 0.0);
                        }
                    }
                }
            }
            // Every outside slot starts empty, so none are written until a caller fills the
            // region.
            for (int outsideCnt = 0; outsideCnt < OutsideRevsAlignRegion.Length; outsideCnt++)
            {
                OutsideRevsAlignRegion[outsideCnt] = null;
                OutsideRevsMarkData[outsideCnt] = null;
                OutsideRevsMarkResult[outsideCnt] = null;
                OutsideRevsAlignOffset[outsideCnt] = null;
                OutsideRevsAlignScale[outsideCnt] = null;
                OutsideRevsAlignRotate[outsideCnt] = null;
                OutsideRevsAlignCenter[outsideCnt] = null;
            }
        }

        /// <summary>
        /// Gives the same values as Init, but it mutates the existing objects through Zero and
        /// SetXY instead of allocating new ones, so any code holding references to them sees the
        /// reset. It also resets the base AlignOffset, AlignScale and AlignRotate cells.
        /// </summary>
        protected override void initialize()
        {
            NumAlignRow = 1;
            NumAlignCol = 1;
            AlignType = AlignType.MultiOverlap;
            for (int iAreaRow = 0; iAreaRow < MaxAlignRow; iAreaRow++)
            {
                for (int iAreaCol = 0; iAreaCol < MaxAlignCol; iAreaCol++)
                {
                    AlignOffset[iAreaRow, iAreaCol].Zero();
                    AlignScale[iAreaRow, iAreaCol].SetXY(1.0, 1.0);
                    AlignRotate[iAreaRow, iAreaCol].Zero();
                    RevsAlignOffset[iAreaRow, iAreaCol].Zero();
                    RevsAlignScale[iAreaRow, iAreaCol].SetXY(1.0, 1.0);
                    RevsAlignRotate[iAreaRow, iAreaCol].Zero();
                    RevsAlignRegion[iAreaRow, iAreaCol].Min.SetXY(0.0, 0.0);
                    RevsAlignRegion[iAreaRow, iAreaCol].Max.SetXY(1000.0, 1000.0);
                    RevsAlignCenter[iAreaRow, iAreaCol].Zero();
                    for (int iMarkRow = 0; iMarkRow < MaxMarkRow; iMarkRow++)
                    {
                        for (int iMarkCol = 0; iMarkCol < MaxMarkCol; iMarkCol++)
                        {
                            RevsMarkData[iAreaRow, iAreaCol][iMarkRow, iMarkCol].Zero();
                            RevsMarkResult[iAreaRow, iAreaCol][iMarkRow, iMarkCol].Zero();
                        }
                    }
                }
            }
            // Outside slots are dropped rather than zeroed, which makes them unused again.
            for (int outsideCnt = 0; outsideCnt < OutsideRevsAlignRegion.Length; outsideCnt++)
            {
                OutsideRevsAlignRegion[outsideCnt] = null;
                OutsideRevsMarkData[outsideCnt] = null;
                OutsideRevsMarkResult[outsideCnt] = null;
                OutsideRevsAlignOffset[outsideCnt] = null;
                OutsideRevsAlignScale[outsideCnt] = null;
                OutsideRevsAlignRotate[outsideCnt] = null;
                OutsideRevsAlignCenter[outsideCnt] = null;
            }
        }

        /// <summary>
        /// Delegates to the base class with the ".cfg" extension.
        /// </summary>
        public override void Save(string path)
        {
            base.Save(path, ".cfg");
        }

        /// <summary>
        /// Writes the already-built text as-is, and WriteLine adds a final newline. Any failure is
        /// rethrown as a plain Exception that carries the path and the first message, but not the
        /// original exception as inner.
        /// </summary>
        public void Save(string path, StringBuilder str)
        {
            try
            {
                using (StreamWriter writer = new StreamWriter(path))
                {
                    writer.WriteLine(str.ToString());
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Cannot Save " + path + "(" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Writes the full ParamToString text and does nothing for a null writer.
        /// </summary>
        protected override void storeParameters(StreamWriter writer)
        {
            if (writer != null)
            {
                writer.Write(ParamToString());
            }
        }

        protected override void setParameter(List<string> token)
        {
        }

        /// <summary>
        /// Pads the name to 16 characters, left-aligned, then appends " = ". For example, "Offset"
        /// becomes "Offset" plus ten spaces plus " = ". The callers' formats add one more space
        /// before the values.
        /// </summary>
        private string ParamLabel(ID id)
        {
            return string.Format("{0,-16} = ", Ptbl[(int)id].Param);
        }

        /// <summary>
        /// Builds the config text in three parts: the header; one body chosen by MultiAlignMode,
        /// then LocalTansformMode, then the default; and the DimStamp footer. Within each body,
        /// AlignType ParallelOverlap picks the mark-based layout, and any other type picks the
        /// offset, scale, rotate and center layout.
        /// </summary>
        public StringBuilder ParamToString()
        {
            StringBuilder str = new StringBuilder();
            int iAreaRow;
            int iAreaCol;
            int iCount;
            int iMarkRow;
            int iMarkCol;
            int revsAlignCnt;
            // The header writes only cell [0,0] of the base alignment values, always labeled with
            // the literal indices "0, 0", even when the grid has more cells.
            str.AppendFormat("{0} {1}, {2}", ParamLabel(ID.AlignDiv), NumAlignRow, NumAlignCol);
            str.AppendLine();
            str.AppendFormat("{0} 0, 0, {1}", ParamLabel(ID.AlignOffset), AlignOffset[0, 0].ToString(8));
            str.AppendLine();
            str.AppendFormat("{0} 0, 0, {1}", ParamLabel(ID.AlignScale), AlignScale[0, 0].ToString(8));
            str.AppendLine();
            str.AppendFormat("{0} 0, 0, {1}", ParamLabel(ID.AlignRotate), AlignRotate[0, 0].ToString(8));
            str.AppendLine();
            str.AppendLine("#");
            str.AppendFormat("{0} {1}", ParamLabel(ID.AlignType), AlighTypeToString(AlignType));
            str.AppendLine();
            // MultiAlignResult lines are copied verbatim and no area data follows; an empty list
            // gives an empty body.
            if (MultiAlignMode)
            {
                for (iAreaRow = 0; iAreaRow < MultiAlignResult.Count; iAreaRow++)
                {
                    str.AppendLine(MultiAlignResult[iAreaRow]);
                }
            }
            else if (LocalTansformMode)
            {
                // In local mode, entries are numbered with one running index instead of a row and
                // column pair.
                revsAlignCnt = 0;
                if (AlignType != AlignType.ParallelOverlap)
                {
                    for (iAreaRow = 0; iAreaRow < NumAlignRow; iAreaRow++)
                    {
                        for (iAreaCol = 0; iAreaCol < NumAlignCol; iAreaCol++)
                        {
                            // Any cell whose region Max is exactly 1000,1000, the value Init
                            // leaves, is left out and does not use an index. For example, with
                            // cell (0,0) at the default, cell (0,1) set and one outside slot
                            // filled, (0,1) is written as 0 and the outside entry as 1.
                            if (RevsAlignRegion[iAreaRow, iAreaCol].Max.X == 1000.0 &&
                                RevsAlignRegion[iAreaRow, iAreaCol].Max.Y == 1000.0)
                            {
                                continue;
                            }
                            str.AppendLine("#");
                            str.AppendFormat("{0} {1}, {2}", ParamLabel(ID.RevsRegion), revsAlignCnt, RevsAlignRegion[iAreaRow, iAreaCol].ToString(8));
                            str.AppendLine();
                            str.AppendFormat("{0} {1}, {2}", ParamLabel(ID.RevsOffset), revsAlignCnt, RevsAlignOffset[iAreaRow, iAreaCol].ToString(8));
                            str.AppendLine();
                            str.AppendFormat("{0} {1}, {2}", ParamLabel(ID.RevsScale), revsAlignCnt, RevsAlignScale[iAreaRow, iAreaCol].ToString(8));
                            str.AppendLine();
                            str.AppendFormat("{0} {1}, {2}", ParamLabel(ID.RevsRotate), revsAlignCnt, RevsAlignRotate[iAreaRow, iAreaCol].ToString(8));
                            str.AppendLine();
                            str.AppendFormat("{0} {1}, {2}", ParamLabel(ID.RevsCenter), revsAlignCnt, RevsAlignCenter[iAreaRow, iAreaCol].ToString(8));
                            str.AppendLine();
                            revsAlignCnt++;
                        }
                    }
                    // Outside entries continue the running index after the grid cells.
                    if (OutsideAlignmentEnabled)
                    {
                        for (iCount = 0; iCount < OutsideRevsAlignRegion.Length; iCount++)
                        {
                            if (OutsideRevsAlignRegion[iCount] == null)
                            {
                                continue;
                            }
                            str.AppendLine("#");
                            str.AppendFormat("{0} {1}, {2}", ParamLabel(ID.RevsRegion), revsAlignCnt, OutsideRevsAlignRegion[iCount].ToString(8));
                            str.AppendLine();
                            str.AppendFormat("{0} {1}, {2}", ParamLabel(ID.RevsOffset), revsAlignCnt, OutsideRevsAlignOffset[iCount].ToString(8));
                            str.AppendLine();
                            str.AppendFormat("{0} {1}, {2}", ParamLabel(ID.RevsScale), revsAlignCnt, OutsideRevsAlignScale[iCount].ToString(8));
                            str.AppendLine();
                            str.AppendFormat("{0} {1}, {2}", ParamLabel(ID.RevsRotate), revsAlignCnt, OutsideRevsAlignRotate[iCount].ToString(8));
                            str.AppendLine();
                            str.AppendFormat("{0} {1}, {2}", ParamLabel(ID.RevsCenter), revsAlignCnt, OutsideRevsAlignCenter[iCount].ToString(8));
                            str.AppendLine();
                            revsAlignCnt++;
                        }
                    }
                }
                else
                {
                    // Parallel local layout: first every region, with no skipping, then mark data
                    // and results under a second numbering that restarts at 0.
                    revsAlignCnt = 0;
                    str.AppendLine("#");
                    for (iAreaRow = 0; iAreaRow < NumAlignRow; iAreaRow++)
                    {
                        for (iAreaCol = 0; iAreaCol < NumAlignCol; iAreaCol++)
                        {
                            str.AppendFormat("{0} {1}, {2}", ParamLabel(ID.RevsRegion), revsAlignCnt, RevsAlignRegion[iAreaRow, iAreaCol].ToString(8));
                            str.AppendLine();
                            revsAlignCnt++;
                        }
                    }
                    // Outside regions continue the index after all NumAlignRow times NumAlignCol
                    // cells.
                    if (OutsideAlignmentEnabled)
                    {
                        for (iCount = 0; iCount < OutsideRevsAlignRegion.Length; iCount++)
                        {
                            if (OutsideRevsAlignRegion[iCount] == null)
                            {
                                continue;
                            }
                            str.AppendFormat("{0} {1}, {2}", ParamLabel(ID.RevsRegion), revsAlignCnt, OutsideRevsAlignRegion[iCount].ToString(8));
                            str.AppendLine();
                            revsAlignCnt++;
                        }
                    }
                    str.AppendLine("#");
                    // The index restarts at 0 and again counts every grid cell, then each filled
                    // outside slot, so the mark entries get the same numbers as the region lines
                    // above. For example, in a 2 by 2 grid, cells are 0 to 3 and the first outside
                    // slot is 4 in both blocks.
                    revsAlignCnt = 0;
                    for (iAreaRow = 0; iAreaRow < NumAlignRow; iAreaRow++)
                    {
                        for (iAreaCol = 0; iAreaCol < NumAlignCol; iAreaCol++)
                        {
                            for (iMarkRow = 0; iMarkRow < NumMarkRow[iAreaRow, iAreaCol]; iMarkRow++)
                            {
                                for (iMarkCol = 0; iMarkCol < NumMarkCol[iAreaRow, iAreaCol]; iMarkCol++)
                                {
                                    // Mark lines use a fixed "MarkData = " prefix instead of the
                                    // padded ParamLabel form. Each line carries the index, the
                                    // mark row, the mark column and the point.
                                    str.AppendLine("MarkData = " + revsAlignCnt + ", " + iMarkRow + ", " + iMarkCol + ", " + RevsMarkData[iAreaRow, iAreaCol][iMarkRow, iMarkCol].ToString(4));
                                }
                            }
                            for (iMarkRow = 0; iMarkRow < NumMarkRow[iAreaRow, iAreaCol]; iMarkRow++)
                            {
                                for (iMarkCol = 0; iMarkCol < NumMarkCol[iAreaRow, iAreaCol]; iMarkCol++)
                                {
                                    str.AppendLine("MarkResult = " + revsAlignCnt + ", " + iMarkRow + ", " + iMarkCol + ", " + RevsMarkResult[iAreaRow, iAreaCol][iMarkRow, iMarkCol].ToString(4));
                                }
                            }
                            revsAlignCnt++;
                        }
                    }
                    if (OutsideAlignmentEnabled)
                    {
                        for (iCount = 0; iCount < OutsideRevsAlignRegion.Length; iCount++)
                        {
                            if (OutsideRevsAlignRegion[iCount] == null)
                            {
                                continue;
                            }
                            str.AppendLine("#");
                            // Outside marks are always written as a 2 by 2 grid in row-major
                            // order, whatever the size of their arrays.
                            str.AppendFormat("MarkData = {0}, 0, 0, {1}" + Environment.NewLine, revsAlignCnt, OutsideRevsMarkData[iCount][0, 0].ToString(4));
                            str.AppendFormat("MarkData = {0}, 0, 1, {1}" + Environment.NewLine, revsAlignCnt, OutsideRevsMarkData[iCount][0, 1].ToString(4));
                            str.AppendFormat("MarkData = {0}, 1, 0, {1}" + Environment.NewLine, revsAlignCnt, OutsideRevsMarkData[iCount][1, 0].ToString(4));
                            str.AppendFormat("MarkData = {0}, 1, 1, {1}" + Environment.NewLine, revsAlignCnt, OutsideRevsMarkData[iCount][1, 1].ToString(4));
                            str.AppendFormat("MarkResult = {0}, 0, 0, {1}" + Environment.NewLine, revsAlignCnt, OutsideRevsMarkResult[iCount][0, 0].ToString(4));
                            str.AppendFormat("MarkResult = {0}, 0, 1, {1}" + Environment.NewLine, revsAlignCnt, OutsideRevsMarkResult[iCount][0, 1].ToString(4));
                            str.AppendFormat("MarkResult = {0}, 1, 0, {1}" + Environment.NewLine, revsAlignCnt, OutsideRevsMarkResult[iCount][1, 0].ToString(4));
                            str.AppendFormat("MarkResult = {0}, 1, 1, {1}" + Environment.NewLine, revsAlignCnt, OutsideRevsMarkResult[iCount][1, 1].ToString(4));
                            revsAlignCnt++;
                        }
                    }
                }
            }
            else
            {
                // These stay -1 throughout, so every outside entry in the default layout is
                // written with row and column -1, -1 instead of a unique index.
                int outsideAlignRow = -1;
                int outsideAlignCol = -1;
                // Default non-parallel layout writes every grid cell with its real row and column,
                // with no skipping of default regions.
                if (AlignType != AlignType.ParallelOverlap)
                {
                    for (iAreaRow = 0; iAreaRow < NumAlignRow; iAreaRow++)
                    {
                        for (iAreaCol = 0; iAreaCol < NumAlignCol; iAreaCol++)
                        {
	                        str.AppendLine("#");
	                        str.AppendFormat("{0} {1}, {2}, {3}", ParamLabel(ID.RevsRegion), iAreaRow, iAreaCol, RevsAlignRegion[iAreaRow, iAreaCol].ToString(8));
	                        str.AppendLine();
	                        str.AppendFormat("{0} {1}, {2}, {3}", ParamLabel(ID.RevsOffset), iAreaRow, iAreaCol, RevsAlignOffset[iAreaRow, iAreaCol].ToString(8));
	                        str.AppendLine();
	                        str.AppendFormat("{0} {1}, {2}, {3}", ParamLabel(ID.RevsScale), iAreaRow, iAreaCol, RevsAlignScale[iAreaRow, iAreaCol].ToString(8));
	                        str.AppendLine();
	                        str.AppendFormat("{0} {1}, {2}, {3}", ParamLabel(ID.RevsRotate), iAreaRow, iAreaCol, RevsAlignRotate[iAreaRow, iAreaCol].ToString(8));
	                        str.AppendLine();
	                        str.AppendFormat("{0} {1}, {2}, {3}", ParamLabel(ID.RevsCenter), iAreaRow, iAreaCol, RevsAlignCenter[iAreaRow, iAreaCol].ToString(8));
	                        str.AppendLine();
	                    }
                    }
                    if (OutsideAlignmentEnabled)
                    {
                        for (iCount = 0; iCount < OutsideRevsAlignRegion.Length; iCount++)
                        {
                            if (OutsideRevsAlignRegion[iCount] == null)
                            {
                                continue;
                            }
                            str.AppendLine("#");
                            str.AppendFormat("{0} {1}, {2}, {3}", ParamLabel(ID.RevsRegion), outsideAlignRow, outsideAlignCol, OutsideRevsAlignRegion[iCount].ToString(8));
                            str.AppendLine();
                            str.AppendFormat("{0} {1}, {2}, {3}", ParamLabel(ID.RevsOffset), outsideAlignRow, outsideAlignCol, OutsideRevsAlignOffset[iCount].ToString(8));
                            str.AppendLine();
                            str.AppendFormat("{0} {1}, {2}, {3}", ParamLabel(ID.RevsScale), outsideAlignRow, outsideAlignCol, OutsideRevsAlignScale[iCount].ToString(8));
                            str.AppendLine();
                            str.AppendFormat("{0} {1}, {2}, {3}", ParamLabel(ID.RevsRotate), outsideAlignRow, outsideAlignCol, OutsideRevsAlignRotate[iCount].ToString(8));
                            str.AppendLine();
                            str.AppendFormat("{0} {1}, {2}, {3}", ParamLabel(ID.RevsCenter), outsideAlignRow, outsideAlignCol, OutsideRevsAlignCenter[iCount].ToString(8));
                            str.AppendLine();
                        }
                    }
                }
                else
                {
                    // Default parallel layout writes no region, offset, scale, rotate or center
                    // lines, only marks.
                    for (iAreaRow = 0; iAreaRow < NumAlignRow; iAreaRow++)
                    {
                        for (iAreaCol = 0; iAreaCol < NumAlignCol; iAreaCol++)
                        {
                            str.AppendLine("#");
                            // A 2 by 2 mark grid is written as four numbered points in the order
                            // [0,1], [1,1], [1,0], [0,0], numbered 0 to 3. Each of these lines has
                            // four fields: row, column, point number and point.
                            if (NumMarkRow[iAreaRow, iAreaCol] == 2 && NumMarkCol[iAreaRow, iAreaCol] == 2)
                            {
                                str.AppendFormat("MarkData = {0}, {1}, 0, {2}" + Environment.NewLine, iAreaRow, iAreaCol, RevsMarkData[iAreaRow, iAreaCol][0, 1].ToString(4));
                                str.AppendFormat("MarkData = {0}, {1}, 1, {2}" + Environment.NewLine, iAreaRow, iAreaCol, RevsMarkData[iAreaRow, iAreaCol][1, 1].ToString(4));
                                str.AppendFormat("MarkData = {0}, {1}, 2, {2}" + Environment.NewLine, iAreaRow, iAreaCol, RevsMarkData[iAreaRow, iAreaCol][1, 0].ToString(4));
                                str.AppendFormat("MarkData = {0}, {1}, 3, {2}" + Environment.NewLine, iAreaRow, iAreaCol, RevsMarkData[iAreaRow, iAreaCol][0, 0].ToString(4));
                                str.AppendFormat("MarkResult = {0}, {1}, 0, {2}" + Environment.NewLine, iAreaRow, iAreaCol, RevsMarkResult[iAreaRow, iAreaCol][0, 1].ToString(4));
                                str.AppendFormat("MarkResult = {0}, {1}, 1, {2}" + Environment.NewLine, iAreaRow, iAreaCol, RevsMarkResult[iAreaRow, iAreaCol][1, 1].ToString(4));
                                str.AppendFormat("MarkResult = {0}, {1}, 2, {2}" + Environment.NewLine, iAreaRow, iAreaCol, RevsMarkResult[iAreaRow, iAreaCol][1, 0].ToString(4));
                                str.AppendFormat("MarkResult = {0}, {1}, 3, {2}" + Environment.NewLine, iAreaRow, iAreaCol, RevsMarkResult[iAreaRow, iAreaCol][0, 0].ToString(4));
                            }
                            else
                            {
                                // Any other mark grid size is written in row-major order with five
                                // fields per line: area row, area column, mark row, mark column
                                // and point. Counts of zero write no mark lines for that cell,
                                // only its "#" separator.
                                for (iMarkRow = 0; iMarkRow < NumMarkRow[iAreaRow, iAreaCol]; iMarkRow++)
                                {
                                    for (iMarkCol = 0; iMarkCol < NumMarkCol[iAreaRow, iAreaCol]; iMarkCol++)
                                    {
                                        str.AppendFormat("MarkData = {0}, {1}, {2}, {3}, {4}" + Environment.NewLine, iAreaRow, iAreaCol, iMarkRow, iMarkCol, RevsMarkData[iAreaRow, iAreaCol][iMarkRow, iMarkCol].ToString(4));
                                    }
                                }
                                for (iMarkRow = 0; iMarkRow < NumMarkRow[iAreaRow, iAreaCol]; iMarkRow++)
                                {
                                    for (iMarkCol = 0; iMarkCol < NumMarkCol[iAreaRow, iAreaCol]; iMarkCol++)
                                    {
                                        str.AppendFormat("MarkResult = {0}, {1}, {2}, {3}, {4}" + Environment.NewLine, iAreaRow, iAreaCol, iMarkRow, iMarkCol, RevsMarkResult[iAreaRow, iAreaCol][iMarkRow, iMarkCol].ToString(4));
                                    }
                                }
                            }
                        }
                    }
                    if (OutsideAlignmentEnabled)
                    {
                        for (iCount = 0; iCount < OutsideRevsAlignRegion.Length; iCount++)
                        {
                            if (OutsideRevsAlignRegion[iCount] == null)
                            {
                                continue;
                            }
                            str.AppendLine("#");
                            // Outside marks use the same four-point corner order as a 2 by 2 cell,
                            // under row and column -1, -1.
                            str.AppendFormat("MarkData = {0}, {1}, 0, {2}" + Environment.NewLine, outsideAlignRow, outsideAlignCol, OutsideRevsMarkData[iCount][0, 1].ToString(4));
                            str.AppendFormat("MarkData = {0}, {1}, 1, {2}" + Environment.NewLine, outsideAlignRow, outsideAlignCol, OutsideRevsMarkData[iCount][1, 1].ToString(4));
                            str.AppendFormat("MarkData = {0}, {1}, 2, {2}" + Environment.NewLine, outsideAlignRow, outsideAlignCol, OutsideRevsMarkData[iCount][1, 0].ToString(4));
                            str.AppendFormat("MarkData = {0}, {1}, 3, {2}" + Environment.NewLine, outsideAlignRow, outsideAlignCol, OutsideRevsMarkData[iCount][0, 0].ToString(4));
                            str.AppendFormat("MarkResult = {0}, {1}, 0, {2}" + Environment.NewLine, outsideAlignRow, outsideAlignCol, OutsideRevsMarkResult[iCount][0, 1].ToString(4));
                            str.AppendFormat("MarkResult = {0}, {1}, 1, {2}" + Environment.NewLine, outsideAlignRow, outsideAlignCol, OutsideRevsMarkResult[iCount][1, 1].ToString(4));
                            str.AppendFormat("MarkResult = {0}, {1}, 2, {2}" + Environment.NewLine, outsideAlignRow, outsideAlignCol, OutsideRevsMarkResult[iCount][1, 0].ToString(4));
                            str.AppendFormat("MarkResult = {0}, {1}, 3, {2}" + Environment.NewLine, outsideAlignRow, outsideAlignCol, OutsideRevsMarkResult[iCount][0, 0].ToString(4));
                        }
                    }
                }
            }
            // The footer is written in every mode.
            str.AppendLine("#");
            // DateTime.MinValue is treated as "no stamp" and is written through
            // StampTools.MinTimeToString instead of TimeStamp.
            if (Stamp != DateTime.MinValue)
            {
                str.AppendLine("DimStamp = " + StampTools.TimeStamp(Stamp));
            }
            else
            {
                str.AppendLine("DimStamp = " + StampTools.MinTimeToString());
            }
            if (PutStamp)
            {
                // DateTime.ToBinary packs the ticks and the Kind into one long that
                // DateTime.FromBinary can turn back into the same value.
                str.AppendLine("DimBinaryStamp = " + Stamp.ToBinary());
            }
            return str;
        }

        /// <summary>
        /// Only ParallelOverlap maps to "linear"; every other AlignType, including the MultiOverlap
        /// default, is written as "normal".
        /// </summary>
        private string AlighTypeToString(AlignType type)
        {
            return (type == AlignType.ParallelOverlap) ? "linear" : "normal";
        }

        /// <summary>
        /// Opens the file in append mode, which creates it if it is missing, and adds a "#"
        /// separator line before the message. Unlike Save(path, str), any IO exception passes
        /// through unwrapped.
        /// </summary>
        public override void Append(string path, string msg)
        {
            using (StreamWriter writerFile = new StreamWriter(path, true))
            {
                writerFile.WriteLine("#");
                writerFile.WriteLine(msg);
            }
        }
    }
}
