/*
 * Holds one plot configuration as public fields, fills them from a key = value text file and
 * writes them back in one of several text forms. Read resets most fields through initialize and
 * hands the file to the base class Load with '=', newline, tab and comma as separators.
 * setParameter turns each token list into field values by looking its first token up in the
 * two-way Ptbl key table. ToString, which storeParameters writes out on a save, picks a form from
 * ForCfgSave, SpeedSelection and whether PlotDataTable exists: the plain dump, or a config form
 * whose plot speed, pitch and on-length come from GetPlotConditions. Those calculations read the
 * Rdl2File, StockTableFile and OblelorBootFile given through SetRdl2File, SetStockTableFile and
 * SetBootcfg, so these should be set before a config save. Several writers overwrite fields as
 * they run, so the order of calls changes what a later write sees.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Oblelor.McLibs;
using Oblelor.McLibs.Values;

namespace Oblelor.RecipeFile
{
    /// <summary>
    /// OblelorPlot configuration file read class.
    /// </summary>
    public class OblelorPlotCfgFile : ConfigFile
    {
        /// <summary>
        /// Bounds for the row and column grids: a row or column index read from the file or passed
        /// to SetName, SetTextStampName or SetReportName must lie in 0..149, or an exception is
        /// thrown (TransformRegion also takes -1). Example: "PlotData = 150, 0, p" throws "PlotData
        /// Row=150".
        /// </summary>
        public const int MaxDataCol = 150;
        public const int MaxDataRow = 150;
        /// <summary>
        /// Tolerance for treating a double as zero: Read uses it for OrgPlotPitch and OrgPlotSpeed,
        /// GetPlotConditions for OnLength, and IsTransformRegionZero for the four region
        /// coordinates.
        /// </summary>
        const double errMargin = 0.000001;

        /// <summary>
        /// Insted of RunPUI g_imagemode.
        /// </summary>
        public string ImageMode = "normal";
        /// <summary>
        /// numCols and numRows are one past the largest column and row index seen. Example: in a
        /// freshly reset object an entry at row 2, column 4 gives numRows 3 and numCols 5.
        /// PlotDataToString, FileNamePathToString and SeqNoDataToString write exactly that many
        /// cells, and CopyFrom copies only that range.
        /// </summary>
        public int numCols = 0;
        public int numRows = 0;
        /// <summary>
        /// These grids are indexed [row, col], reallocated by initialize with every cell set to
        /// "none", and filled either by row/column entries in the file or by SetName,
        /// SetTextStampName and SetReportName.
        /// </summary>
        public string[,] PlotData;
        public string[,] SequenceNoData;
        public string[,] FileNamePath;
        /// <summary>
        /// Assigned in place with CopyFrom or Value rather than replaced, except by initialize, so
        /// a reference taken after a Read keeps seeing the current direction until the next Read.
        /// </summary>
        public McLibs.OblelorPlotDirection PlotDirection;
        public double PlotSpeed;
        public double PlotPitch;
        public double OnLength = 0.0;
        public bool DataTransform;
        public BoardSizeD BoardSize;
        public string TransformMode = "normal";
        public bool ThicknessMeasEnabled = false;
        /// <summary>
        /// Built from a single value, 0.5 by default or the ThicknessTolerance entry; the writers
        /// emit only its Min, with four decimals.
        /// </summary>
        public OblelorRangeD ThicknessTolerance = new OblelorRangeD(0.5);
        public int HighPlot = 0;
        public int EdacBuffer = 0;
        /// <summary>
        /// Speed magnification; ParamToStringBySpeed stores its argument here before
        /// GetPlotSpeedBySpeed reads it, and only values whose hundredfold truncates below 100
        /// change the speed.
        /// </summary>
        public double SpeedMag = 1.0;
        public double TargetPower = 0.0;
        /// <summary>
        /// Replaced by SfcSpeed4EDi in initialize, so the 7.49 given here is only seen before the
        /// constructor runs; Read swaps a file value of 7.49 for SfcSpeed4EDi when IsEDiSeries is
        /// set.
        /// </summary>
        public double SfcSpeed = 7.49;
        public double SfcSpeed4EDi = 11.0;
        /// <summary>
        /// Single-token lines that begin with '@' and are not one of the five stock keys are kept
        /// here without the '@'; ExtParamToString writes them back, cleared by initialize and
        /// copied by CopyFrom.
        /// </summary>
        public List<string> extParam = new List<string>();
        public AlignHoleInfo[,] HolePos;
        /// <summary>
        /// Allocated once with the field; initialize replaces each cell rather than the array, so
        /// the array reference stays the same across Read calls.
        /// </summary>
        public OblelorRegionD[,] TransformRegion = new OblelorRegionD[MaxDataRow, MaxDataCol];
        /// <summary>
        /// Empty after initialize, "none" when the file says none, otherwise the path from
        /// getPathName; the config writers write it through ToJobsRelativePathName or as none when
        /// empty.
        /// </summary>
        public string IncludeUnitAreaFile = string.Empty;

        //  CALCULATION4
        public bool StockEnable = false;
        /// <summary>
        /// These stock values are copied into every PlotSpeedConditions this class builds;
        /// ParamToStringBySFC and ParamToStringMultiPlot overwrite the three integers with the
        /// computed result when one exists.
        /// </summary>
        public int StockDivision = 0;
        public int StockRepeatCount = 0;
        public int StockBlockLength = 0;
        public double VecPlotPitch = 0.0;
        public double ExpPower = 0.0;
        /// <summary>
        /// Chooses PlotSpeedEDiFromSfc over PlotSpeedFromSfc in GetPlotConditions and enables the
        /// SfcSpeed substitution in Read; no shown method changes it.
        /// </summary>
        public bool IsEDiSeries = true;

        /// <summary>
        /// CellSize and SpeedRatio go to the EDi calculator; SpeedRatio also decides the
        /// SpeedRatioEnabled line written by the SFC writers, true when it differs from 1 by 1e-5
        /// or more.
        /// </summary>
        public double CellSize = 0.0;
        public double SpeedRatio = 1.0;
        /// <summary>
        /// OrgPlotSpeed and OrgPlotPitch use 0 as "not given" and Read fills them from PlotSpeed
        /// and PlotPitch; OrgOnLength uses -1 instead, so Read tests it for a negative value rather
        /// than closeness to zero.
        /// </summary>
        public double OrgPlotSpeed = 0.0;
        public double OrgPlotPitch = 0.0;
        public double OrgOnLength = -1;
        public bool SpeedRatioEnabled = false;
        public bool SpeedDownMode = false;

        /// <summary>
        /// initialize does not reset EdacType, ML4orML8, ExposeCount or Filter, so their values
        /// carry over from an earlier Read unless the new file has the matching entry.
        /// </summary>
        public EdacType EdacType = EdacType.UNKNOWN;
        public ML4orML8 ML4orML8 = ML4orML8.ML8;
        public int ExposeCount = 0;

        /// <summary>
        /// Only cell [0, 0] is written back, by ReportNameToString and ReportNameToString4Config.
        /// </summary>
        public string[,] ReportNamePath;

        public string FontName = string.Empty;
        public string Filter = "OFF";

        /// <summary>
        /// Per-head arrays sized MAX_NUM_HEAD at construction and resized to Bcfg.HeadCount by
        /// SetBootcfg, which discards their contents; the writers loop over Bcfg.HeadCount, so that
        /// count must not exceed the array length.
        /// </summary>
        public int[] ChangePlaneSizeHeadCount = new int[OblelorBootFile.MAX_NUM_HEAD];
        public int[] MaskScroll = new int[OblelorBootFile.MAX_NUM_HEAD];
        public string[] PlotMask = new string[OblelorBootFile.MAX_NUM_HEAD];
        public bool NumberingEnable = false;
        public bool BarcodeEnable = false;
        public string LdPowerFileName = string.Empty;
        /// <summary>
        /// One laser power per head, 96 slots until SetHeadCount replaces the array; initialize
        /// sets every slot to -1 and SetLdFilePath fills slots from the power file.
        /// </summary>
        public double[] LdPower = new double[96];
        public double LdPowerRange = 5.0;
        /// <summary>
        /// Head count copy, set by SetBootcfg and SetHeadCount.
        /// </summary>
        public int HCnt = 7;

        //  MultiPlot
        public int MultiPlotCount = 1;
        public bool MultiPlotEnable = false;
        /// <summary>
        /// Per-plot arrays with ten slots indexed by the plot number that indexed entries carry as
        /// their second token; a number outside 0..9 throws IndexOutOfRangeException from the array
        /// access, which setParameter rethrows. initialize does not clear them.
        /// </summary>
        public string[] MultiPlotFilter = new string[10];
        public double[] MultiPlotSpeed = new double[10];
        public double[] MultiPlotOnLength = new double[10];
        public int[,] MultiPlotChangePlaneSizeHeadCount = new int[10, OblelorBootFile.MAX_NUM_HEAD];
        public int[] MultiPlotExposeCount = new int[10];
        public ML4orML8[] MultiPlotML4orML8 = new ML4orML8[10];
        public int[,] MultiPlotMaskScroll = new int[10, OblelorBootFile.MAX_NUM_HEAD];
        public string[,] MultiPlotMask = new string[10, OblelorBootFile.MAX_NUM_HEAD];
        /// <summary>
        /// A slot stays null until a PlotDirection entry with that plot number is read;
        /// ParamToStringMultiPlot checks for null before using it.
        /// </summary>
        public OblelorPlotDirection[] MultiPlotDirection = new OblelorPlotDirection[10];

        /// <summary>
        /// Face index that Save4Cfg(path, no) stores and ToString passes to the table writers.
        /// </summary>
        public int FaceForCfgSave = 0;

        /// <summary>
        /// Two-way key table: GetParam2ID maps a read key to an ID, GetID2Param maps an ID to the
        /// key the writers print, so the written spelling is the one registered in InitParamTable.
        /// </summary>
        public OblelorParameters Ptbl = null;

        /// <summary>
        /// When true, Read does not check that the CfgType value is "Plot"; Read(string) always
        /// sets it to true.
        /// </summary>
        public bool ForceReadMode = false;

        /// <summary>
        /// Key identifiers; values after CFGTYPE = 0 follow in declaration order, and UNKNOWN = -1
        /// is the case setParameter uses for single-token '@' lines.
        /// </summary>
        public enum ID
        {
            UNKNOWN = -1,
            CFGTYPE = 0,
            ImageMode,
            PlotSpeed,
            PlotPitch,
            PlotData,
            SeqNoData,
            DataTransform,
            PlotDirection,
            BoardSize,
            FileNamePath,
            HoleNum,
            HolePos,
            OnLength,
            TransformMode,
            ThicknessMeasEnabled,
            ThicknessTolerance,
            HighPlot,
            EdacBuffer,
            TargetPower,
            TransformRegion,
            IncludeUnitAreaFile,

            //  CALCULATION4
            StockEnable,
            StockDivision,
            StockRepeatCount,
            StockBlockLength,
            VecPlotPitch,
            /// <summary>
            /// IDs for the '@'-prefixed stock keys registered in InitParamTable; setParameter has
            /// no case for them, so a token list starting with such a key reaches the default
            /// branch and changes nothing.
            /// </summary>
            StockEnable2,
            StockDivision2,
            StockRepeatCount2,
            StockBlockLength2,
            VecPlotPitch2,
            ExpPower,

            OrgPlotSpeed,
            OrgPlotPitch,
            OrgOnLength,
            SpeedRatioEnabled,
            SpeedDownMode,
            SfcSpeed,
            EdacType,
            ML4orML8,
            ExposeCount,
            ReportNamePath,
            Filter,

            //  ML V1.46  Head Selection Plane Size Change
            ChangePlaneSizeHeadCount,
            MaskScroll,
            PlotMask,
            NumberingEnable,
            BarcodeEnable,

            //  ML V5.0  Template Mask
            LdPowerFileName,
            LdPower,
            LdPowerRange,

            //  Multi Plot data
            MultiPlotEnable,

            FontName,
            /// <summary>
            /// DataPitch, OutputReverse, AreaMaskPattern and ReportNameFullPath are not registered
            /// in InitParamTable and have no case in setParameter.
            /// </summary>
            DataPitch,
            OutputReverse,
            AreaMaskPattern,
            ReportNameFullPath,

            // The names the top/bottom class uses for two of these keys
            CfgType = CFGTYPE,
            SequenceNoData = SeqNoData,
        }

        /// <summary>
        /// Written as the CfgType value by every writer, and required as the CfgType value on read
        /// unless ForceReadMode is set.
        /// </summary>
        private readonly string CFGTYPE_PLOT = "Plot";
        
        /// <summary>
        /// Set to the file name only after Load returns, and not reset by initialize, so the
        /// CfgType error raised during Load carries the name from any earlier Read; CopyFrom copies
        /// it.
        /// </summary>
        private string MyName = string.Empty;

        /// <summary>
        /// Save clears it and both Save4Cfg overloads set it; it then stays set, so ToString keeps
        /// producing the config form until Save runs again. It also decides whether
        /// ExtParamToString prefixes '@'.
        /// </summary>
        public bool ForCfgSave = false;
        /// <summary>
        /// SFC routes config saves through ParamToStringBySFC and GetPlotSpeedBySpeed through
        /// GetPlotSpeedBySfc; any other mode uses the speed magnification instead.
        /// </summary>
        public SpeedChangeMode SpeedSelection = SpeedChangeMode.SFC;
        /// <summary>
        /// Null after initialize, built by Read from the recipe values, then updated in place or
        /// replaced by GetPlotSpeedBySpeed and GetPlotSpeedBySfc; a failed SFC calculation leaves
        /// it null.
        /// </summary>
        public PlotSpeedConditions PlotSpeedResult = null;
        
        /// <summary>
        /// Filled by a TransformRegion entry whose row and column are both -1; null after
        /// initialize.
        /// </summary>
        public OblelorRegionD OutsideTransformRegion = null;

        private string[] faceName = new string[] { "top", "bottom" };

        /// <summary>
        /// Created with 30 slots by the face form of PlotData and set back to null at the end of
        /// Read; when CopyFrom or a caller leaves it non-null, ToString uses the table writers
        /// instead of the grid writers.
        /// </summary>
        public string[] PlotDataTable = null;
        public BoardSizeD[] BoardSizeTable = null;

        /// <summary>
        /// Null until SetRdl2File and SetStockTableFile are called; GetPlotConditions hands both to
        /// the calculators as they are.
        /// </summary>
        private Rdl2File rdl2File = null;
        /// <summary>
        /// Message from the last GetPlotConditions call that ran a calculation, returned by
        /// ToCalcString.
        /// </summary>
        private string plcSpeedMsg = string.Empty;

        private int multiPlotNo = 0;

        private StockTableFile stockTable = null;

        /// <summary>
        /// Supplies HeadCount, which bounds every per-head loop, and MachineType, which decides
        /// whether the SFC writers emit LdPower lines; SetBootcfg replaces it with the caller's
        /// object.
        /// </summary>
        public OblelorBootFile Bcfg = new OblelorBootFile();

        public OblelorPlotCfgFile()
            : base()
        {
            // InitParamTable must run before initialize and any Read, since parsing and writing
            // both go through Ptbl; it is virtual, so a derived override runs here before the
            // derived constructor body.
            InitParamTable();
            initialize();
        }

        /// <summary>
        /// Object initialize.
        /// </summary>
        protected virtual void InitParamTable()
        {
            // A new table on each call, so calling InitParamTable again drops any keys added
            // since.
            Ptbl = new OblelorParameters();

            // Each ID is registered once; the key "SequenceNoData" maps to ID.SeqNoData, and
            // HoleNum, LdPower and MultiPlotEnable are registered but have no case in
            // setParameter.
            Ptbl.Add("CfgType", (int)ID.CFGTYPE);
            Ptbl.Add("ImageMode", (int)ID.ImageMode);
            Ptbl.Add("PlotSpeed", (int)ID.PlotSpeed);
            Ptbl.Add("PlotPitch", (int)ID.PlotPitch);
            Ptbl.Add("OnLength", (int)ID.OnLength);
            Ptbl.Add("PlotData", (int)ID.PlotData);
            Ptbl.Add("SequenceNoData", (int)ID.SeqNoData);
            Ptbl.Add("DataTransform", (int)ID.DataTransform);
            Ptbl.Add("PlotDirection", (int)ID.PlotDirection);
            Ptbl.Add("BoardSize", (int)ID.BoardSize);
            Ptbl.Add("FileNamePath", (int)ID.FileNamePath);
            Ptbl.Add("HoleNum", (int)ID.HoleNum);
            Ptbl.Add("HolePos", (int)ID.HolePos);

            Ptbl.Add("TransformMode", (int)ID.TransformMode);

            Ptbl.Add("ThicknessMeasEnabled", (int)ID.ThicknessMeasEnabled);
            Ptbl.Add("ThicknessTolerance", (int)ID.ThicknessTolerance);

            Ptbl.Add("HighPlot", (int)ID.HighPlot);
            Ptbl.Add("EdacBuffer", (int)ID.EdacBuffer);

            Ptbl.Add("TargetPower", (int)ID.TargetPower);

            Ptbl.Add("TransformRegion", (int)ID.TransformRegion);
            Ptbl.Add("IncludeUnitAreaFile", (int)ID.IncludeUnitAreaFile);

            Ptbl.Add("StockEnable", (int)ID.StockEnable);
            Ptbl.Add("StockDivision", (int)ID.StockDivision);
            Ptbl.Add("StockRepeatCount", (int)ID.StockRepeatCount);
            Ptbl.Add("StockBlockLength", (int)ID.StockBlockLength);
            Ptbl.Add("VecPlotPitch", (int)ID.VecPlotPitch);
            // The '@' spellings map to the separate *2 IDs, not to the plain stock IDs.
            Ptbl.Add("@StockEnable", (int)ID.StockEnable2);
            Ptbl.Add("@StockDivision", (int)ID.StockDivision2);
            Ptbl.Add("@StockRepeatCount", (int)ID.StockRepeatCount2);
            Ptbl.Add("@StockBlockLength", (int)ID.StockBlockLength2);
            Ptbl.Add("@VecPlotPitch", (int)ID.VecPlotPitch2);
            Ptbl.Add("ExpPower", (int)ID.ExpPower);

            Ptbl.Add("OrgPlotSpeed", (int)ID.OrgPlotSpeed);
            Ptbl.Add("OrgPlotPitch", (int)ID.OrgPlotPitch);
            Ptbl.Add("OrgOnLength", (int)ID.OrgOnLength);
            Ptbl.Add("SpeedRatioEnabled", (int)ID.SpeedRatioEnabled);
            Ptbl.Add("SpeedDownMode", (int)ID.SpeedDownMode);
            Ptbl.Add("SfcSpeed", (int)ID.SfcSpeed);
            Ptbl.Add("EdacType", (int)ID.EdacType);
            Ptbl.Add("ML4orML8", (int)ID.ML4orML8);
            Ptbl.Add("ExposeCount", (int)ID.ExposeCount);
            Ptbl.Add("ReportNamePath", (int)ID.ReportNamePath);
            Ptbl.Add("FontName", (int)ID.FontName);
            Ptbl.Add("Filter", (int)ID.Filter);
            Ptbl.Add("ChangePlaneSizeHeadCount", (int)ID.ChangePlaneSizeHeadCount);
            Ptbl.Add("MaskScroll", (int)ID.MaskScroll);
            Ptbl.Add("PlotMask", (int)ID.PlotMask);
            Ptbl.Add("NumberingEnable", (int)ID.NumberingEnable);
            Ptbl.Add("BarcodeEnable", (int)ID.BarcodeEnable);
            Ptbl.Add("LdPowerFileName", (int)ID.LdPowerFileName);
            Ptbl.Add("LdPower", (int)ID.LdPower);
            Ptbl.Add("LdPowerRange", (int)ID.LdPowerRange);

            // MultiPlotEnable has no case of its own; the flag is set only as a side effect of
            // indexed entries.
            Ptbl.Add("MultiPlotEnable", (int)ID.MultiPlotEnable);
        }

        /// <summary>
        /// Configuration File Read.
        /// </summary>
        /// <param name="fname">Configuration file.</param>
        public virtual void Read(string fname)
        {
            // Reads with force_read true, so the CfgType value is not checked.
            Read(fname, true);
        }

        /// <summary>
        /// Configuration File Read.
        /// </summary>
        /// <param name="fname">Configuration file.</param>
        /// <param name="force_read">Force read.</param>
        public virtual void Read(string fname, bool force_read)
        {
            // Runs before the name check, so a null or empty name still leaves the object reset
            // before BadFileNameException is thrown.
            initialize();

            if (string.IsNullOrEmpty(fname))
            {
                throw new BadFileNameException();
            }

            ForceReadMode = force_read;
            // The separators are '=', newline, tab and comma, which is what gives setParameter
            // counts such as four tokens for "PlotData = 1, 2, path".
            Load(fname, new char[] { '=', '\n', '\t', ',' });
            MyName = fname;
            // Built from the values just read, before the Org defaults below are filled in.
            PlotSpeedResult = new PlotSpeedConditions(PlotSpeed, PlotPitch, OnLength, EdacType);
            PlotSpeedResult.StockEnable = StockEnable;
            PlotSpeedResult.StockDivision = StockDivision;
            PlotSpeedResult.StockRepeatCount = StockRepeatCount;
            PlotSpeedResult.StockBlockLength = StockBlockLength;
            PlotSpeedResult.VecPlotPitch = VecPlotPitch;

            // A file without OrgPlotPitch leaves 0 here; with PlotPitch 5 it becomes 5.
            // OrgPlotSpeed follows the same rule.
            if (Math.Abs(OrgPlotPitch) < errMargin)
            {
                OrgPlotPitch = PlotPitch;
            }

            if (Math.Abs(OrgPlotSpeed) < errMargin)
            {
                OrgPlotSpeed = PlotSpeed;
            }

            // OrgOnLength is -1 after initialize, so a file without it copies OnLength; an entry
            // of 0 is kept as 0.
            if (OrgOnLength < 0.0)
            {
                OrgOnLength = OnLength;
            }

            if (IsEDiSeries)
            {
                // Only a value within 1e-5 of 7.49 is replaced; with no SfcSpeed entry the value
                // is already SfcSpeed4EDi from initialize.
                if (Math.Abs(SfcSpeed - 7.49) < 0.00001)
                {
                    SfcSpeed = SfcSpeed4EDi;
                }
            }

            // Any table filled by face-form PlotData entries during the load is dropped here, so
            // after Read ToString takes the grid branches.
            PlotDataTable = null;
            BoardSizeTable = null;
        }

        protected override void initialize()
        {
            numCols = 0;
            numRows = 0;
            ImageMode = "normal";
            PlotSpeed = 0.0;
            PlotPitch = 0.0;
            OnLength = 0.0;
            PlotDirection = new OblelorPlotDirection();
            // New arrays rather than cleared ones, so arrays obtained before a Read keep their old
            // contents.
            PlotData = new string[MaxDataRow, MaxDataCol];
            SequenceNoData = new string[MaxDataRow, MaxDataCol];
            FileNamePath = new string[MaxDataRow, MaxDataCol];
            HolePos = new AlignHoleInfo[MaxDataRow, MaxDataCol];
            ReportNamePath = new string[MaxDataRow, MaxDataCol];
            for (int row = 0; row < MaxDataRow; row++)
            {
                for (int col = 0; col < MaxDataCol; col++)
                {
                    PlotData[row, col] = "none";
                    SequenceNoData[row, col] = "none";
                    FileNamePath[row, col] = "none";
                    HolePos[row, col] = new AlignHoleInfo();
                    ReportNamePath[row, col] = "none";
                }
            }
            DataTransform = false;
            // Defaults: 600 by 500 with 0.5, as passed to BoardSizeD.
            BoardSize = new BoardSizeD(600.0, 500.0, 0.5);
            TransformMode = "normal";
            ThicknessMeasEnabled = false;
            ThicknessTolerance = new OblelorRangeD(0.5);
            // Defaults written back unless the file gives HighPlot or EdacBuffer.
            HighPlot = 3100;
            EdacBuffer = 8192;
            TargetPower = 0.0;
            PlotSpeedResult = null;
            for (int row = 0; row < TransformRegion.GetLength(0); row++)
            {
                for (int col = 0; col < TransformRegion.GetLength(1); col++)
                {
                    TransformRegion[row, col] = new OblelorRegionD();
                }
            }
            IncludeUnitAreaFile = string.Empty;
            NumberingEnable = false;
            BarcodeEnable = false;
            extParam.Clear();
            OutsideTransformRegion = null;

            StockEnable = false;
            StockDivision = 0;
            StockRepeatCount = 0;
            StockBlockLength = 0;
            VecPlotPitch = 0.0;
            ExpPower = 0.0;

            OrgPlotPitch = 0.0;
            OrgPlotSpeed = 0.0;
            OrgOnLength = -1.0;
            SpeedRatioEnabled = false;
            SpeedDownMode = false;
            // The EDi value is the default, so a non-EDi file without an SfcSpeed entry also
            // starts from it.
            SfcSpeed = SfcSpeed4EDi;

            LdPowerFileName = string.Empty;
            // Loops over the current LdPower array, whose length SetHeadCount may have changed; -1
            // marks a head with no power loaded.
            for (int cnt = 0; cnt < LdPower.Length; cnt++)
            {
                LdPower[cnt] = -1.0;
            }
            LdPowerRange = 5.0;

            // The multi-plot flag and count are reset, but the per-plot arrays themselves keep
            // their contents.
            MultiPlotCount = 1;
            MultiPlotEnable = false;

            FontName = string.Empty;
        }

        /// <summary>
        /// Parameter analysis.
        /// </summary>
        /// <param name="token">Token.</param>
        protected override void setParameter(List<string> token)
        {
            // Handles one token list: token[0] is the key, the rest are values, and the token
            // count n picks the form of an entry, such as plain, per-plot indexed, or row/column.
            int n = 0;
            int nrow;
            int ncol;
            double val;
            bool bVal = false;
            OblelorPlotDirection dirVal = default(OblelorPlotDirection);
            BoardSizeD board = default(BoardSizeD);
            int cnt, len;
            int lCnt;

            try
            {
                n = token.Count;
                // An empty list is skipped.
                if (n <= 0)
                {
                    return;
                }

                // The key is looked up in Ptbl and the number is cast to ID.
                ID id = (ID)(Ptbl.GetParam2ID(token[0]));
                switch (id)
                {
                    case ID.CFGTYPE:
                        // With ForceReadMode off, a CfgType entry whose value is not "Plot" aborts
                        // the load; a CfgType line with no value passes.
                        if (!ForceReadMode)
                        {
                            if (n >= 2)
                            {
                                if (token[1] != CFGTYPE_PLOT)
                                {
                                    throw new BadFileFormatException("Is not plot config file format." + MyName);
                                }
                            }
                        }
                        break;

                    case ID.ImageMode:
                        if (n >= 2)
                        {
                            ImageMode = getString(token, 1);
                        }
                        break;

                    case ID.PlotSpeed:
                        // Two tokens set PlotSpeed; more tokens are the per-plot form "PlotSpeed =
                        // plot, speed". Example: "PlotSpeed = 2, 80" stores 80 in
                        // MultiPlotSpeed[2], sets MultiPlotEnable and raises MultiPlotCount from 1
                        // to 2. A negative speed throws with the key and value.
                        if (n == 2)
                        {
                            val = getDouble(token, 1);
                            if (val < 0.0)
                            {
                                throw new Exception(token[0] + " = " + token[1]);
                            }
                            PlotSpeed = val;
                        }
                        else if (n > 2)
                        {
                            lCnt = getInteger(token, 1);
                            val = getDouble(token, 2);
                            if (val < 0.0)
                            {
                                throw new Exception(token[0] + " = " + token[2]);
                            }
                            MultiPlotSpeed[lCnt] = val;
                            MultiPlotEnable = true;
                            if (MultiPlotCount < lCnt)
                            {
                                MultiPlotCount = lCnt;
                            }
                        }

                        break;

                    case ID.PlotPitch:
                        // There is no per-plot pitch; any extra tokens are left unread, and
                        // ParamToStringMultiPlot uses this single PlotPitch for every plot.
                        if (n >= 2)
                        {
                            val = getDouble(token, 1);
                            if (val < 0.0)
                            {
                                throw new Exception(token[0] + " = " + token[1]);
                            }
                            PlotPitch = val;
                        }

                        break;

                    case ID.OnLength:
                        // Same two forms as PlotSpeed, filling OnLength or MultiPlotOnLength.
                        if (n == 2)
                        {
                            val = getDouble(token, 1);
                            if (val < 0.0)
                            {
                                throw new Exception(token[0] + " = " + token[1]);
                            }
                            OnLength = val;
                        }
                        else if (n > 2)
                        {
                            lCnt = getInteger(token, 1);
                            val = getDouble(token, 2);
                            if (val < 0.0)
                            {
                                throw new Exception(token[0] + " = " + token[2]);
                            }
                            MultiPlotOnLength[lCnt] = val;
                            MultiPlotEnable = true;
                            if (MultiPlotCount < lCnt)
                            {
                                MultiPlotCount = lCnt;
                            }
                        }
                        break;

                    case ID.PlotData:
                        // Two tokens: the path goes to [0, 0] and the extent becomes 1 by 1,
                        // replacing any larger extent read before.
                        if (n == 2)
                        {
                            PlotData[0, 0] = getPathName(token, 1);
                            numCols = 1;
                            numRows = 1;
                        }
                        else if (n == 3)
                        {
                            PlotData[0, 0] = getPathName(token, 2);
                            numCols = 1;
                            numRows = 1;
                        }
                        else if (n == 4)
                        {
                            // Four tokens with "top" or "bottom" as the second: the third is a
                            // slot number in PlotDataTable and the fourth the path; the face word
                            // itself is not stored.
                            if (token[1] == "top" || token[1] == "bottom")
                            {
                                // nrow and ncol are set to 1 here so the extent update below
                                // raises numRows and numCols to at least 2.
                                nrow = 1;
                                ncol = 1;

                                if (PlotDataTable == null)
                                {
                                    PlotDataTable = new string[30];
                                }

                                lCnt = getInteger(token, 2);
                                // The slot number must lie in 0..29, the size of the table created
                                // on first use.
                                PlotDataTable[lCnt] = getPathName(token, 3);
                            }
                            else
                            {
                                // Four tokens otherwise: row, column, path, both bounds-checked
                                // before the grid is written.
                                nrow = getInteger(token, 1);
                                ncol = getInteger(token, 2);
                                if (nrow < 0 || nrow >= MaxDataRow)
                                {
                                    throw new Exception("PlotData Row=" + nrow.ToString());
                                }
                                if (ncol < 0 || ncol >= MaxDataCol)
                                {
                                    throw new Exception("PlotData Column=" + ncol.ToString());
                                }
                                PlotData[nrow, ncol] = getPathName(token, 3);
                            }
                            // Grows the extent only. Example: numCols 2 and an entry at column 4
                            // gives 5; an entry at column 0 leaves 2.
                            numCols = (numCols <= ncol) ? ncol + 1 : numCols;
                            numRows = (numRows <= nrow) ? nrow + 1 : numRows;
                        }
                        else if (n == 5)
                        {
                            // Five tokens: the second token is not examined, then row, column and
                            // path as in the four-token form.
                            nrow = getInteger(token, 2);
                            ncol = getInteger(token, 3);
                            if (nrow < 0 || nrow >= MaxDataRow)
                            {
                                throw new Exception("PlotData Row=" + nrow.ToString());
                            }
                            if (ncol < 0 || ncol >= MaxDataCol)
                            {
                                throw new Exception("PlotData Column=" + ncol.ToString());
                            }
                            PlotData[nrow, ncol] = getPathName(token, 4);

                            numCols = (numCols <= ncol) ? ncol + 1 : numCols;
                            numRows = (numRows <= nrow) ? nrow + 1 : numRows;
                        }
                        break;

                    case ID.SeqNoData:
                        // The two-token form resets the extent to 1 by 1; the row/column form does
                        // not change the extent.
                        if (n == 2)
                        {
                            SequenceNoData[0, 0] = getPathName(token, 1);
                            numCols = 1;
                            numRows = 1;
                        }
                        else if (n == 4)
                        {
                            nrow = getInteger(token, 1);
                            ncol = getInteger(token, 2);
                            if (nrow < 0 || nrow >= MaxDataRow)
                            {
                                throw new Exception("SequenceNoData Row=" + nrow.ToString());
                            }
                            if (ncol < 0 || ncol >= MaxDataCol)
                            {
                                throw new Exception("SequenceNoData Column=" + ncol.ToString());
                            }
                            SequenceNoData[nrow, ncol] = getPathName(token, 3);
                        }
                        break;

                    case ID.FileNamePath:
                        // Same forms as SequenceNoData, filling FileNamePath.
                        if (n == 2)
                        {
                            FileNamePath[0, 0] = getPathName(token, 1);
                            numCols = 1;
                            numRows = 1;
                        }
                        else if (n == 4)
                        {
                            nrow = getInteger(token, 1);
                            ncol = getInteger(token, 2);
                            if (nrow < 0 || nrow >= MaxDataRow)
                            {
                                throw new Exception("FileNamePath Row=" + nrow.ToString());
                            }
                            if (ncol < 0 || ncol >= MaxDataCol)
                            {
                                throw new Exception("FileNamePath Column=" + ncol.ToString());
                            }
                            FileNamePath[nrow, ncol] = getPathName(token, 3);
                        }
                        break;

                    case ID.DataTransform:
                        // Only the two-token form is taken; bVal is shared with
                        // ThicknessMeasEnabled, which is why the parser's result is copied
                        // straight out.
                        if (n == 2)
                        {
                            OblelorParameterParser.ParseValue(token[0], token[1], ref bVal);
                            DataTransform = bVal;
                        }
                        break;

                    case ID.PlotDirection:
                        if (n == 2)
                        {
                            // The single form copies into the existing PlotDirection; the indexed
                            // form "PlotDirection = plot, direction" gives that plot's slot its
                            // own new object.
                            OblelorParameterParser.ParseValue(token[1], ref dirVal);
                            PlotDirection.CopyFrom(dirVal);
                        }
                        else if (n > 2)
                        {
                            lCnt = getInteger(token, 1);

                            OblelorParameterParser.ParseValue(token[2], ref dirVal);

                            MultiPlotDirection[lCnt] = new OblelorPlotDirection();
                            MultiPlotDirection[lCnt].CopyFrom(dirVal);

                            MultiPlotEnable = true;
                            if (MultiPlotCount < lCnt)
                            {
                                MultiPlotCount = lCnt;
                            }

                        }

                        break;

                    case ID.BoardSize:
                        // Exactly four tokens, the key and three numbers, and the whole list goes
                        // to the parser; the result is copied into the existing BoardSize.
                        if (n == 4)
                        {
                            OblelorParameterParser.ParseValue(token, ref board);
                            BoardSize.CopyFrom(board);
                        }
                        break;

                    case ID.HolePos:
                        // Each point is passed with a camera list holding only 0.
                        List<int> camList = new List<int>();
                        camList.Add(0);
                        // Three tokens are X and Y for cell [0, 0] and set the extent to 1 by 1;
                        // five tokens are row, column, X, Y and leave the extent unchanged.
                        if (n == 3)
                        {
                            HolePos[0, 0].AddPosition(new OblelorPointD(getDouble(token, 1), getDouble(token, 2)), camList);
                            numCols = 1;
                            numRows = 1;
                        }
                        else if (n == 5)
                        {
                            nrow = getInteger(token, 1);
                            ncol = getInteger(token, 2);
                            if (nrow < 0 || nrow >= MaxDataRow)
                            {
                                throw new Exception("HolePos Row=" + nrow.ToString());
                            }
                            if (ncol < 0 || ncol >= MaxDataCol)
                            {
                                throw new Exception("HolePos Column=" + ncol.ToString());
                            }

                            HolePos[nrow, ncol].AddPosition(new OblelorPointD(getDouble(token, 3), getDouble(token, 4)), camList);
                        }
                        break;

                    case ID.TransformMode:
                        // "linear" and "any" are matched through CompareString.Lower; every other
                        // value, including a misspelling, becomes "normal".
                        if (n == 2)
                        {
                            string smode = getString(token, 1);
                            if (McLibs.CompareString.Lower(smode, "linear"))
                                TransformMode = "linear";
                            else if (McLibs.CompareString.Lower(smode, "any"))
                                TransformMode = "any";
                            else
                                TransformMode = "normal";
                        }
                        break;

                    case ID.ThicknessMeasEnabled:
                        if (n == 2)
                        {
                            OblelorParameterParser.ParseValue(token[0], token[1], ref bVal);
                            ThicknessMeasEnabled = bVal;
                        }
                        break;

                    case ID.ThicknessTolerance:
                        // Negative values throw; the tolerance is rebuilt from the single value.
                        if (n >= 2)
                        {
                            val = getDouble(token, 1);
                            if (val < 0.0)
                            {
                                throw new Exception(token[0] + " = " + token[1]);
                            }
                            ThicknessTolerance = new OblelorRangeD(val);
                        }
                        break;

                    case ID.HighPlot:
                        // Negative counts throw; zero is accepted. EdacBuffer below follows the
                        // same rule.
                        if (n >= 2)
                        {
                            cnt = getInteger(token, 1);
                            if (cnt < 0)
                            {
                                throw new Exception(token[0] + " = " + token[1]);
                            }
                            HighPlot = cnt;
                        }

                        break;

                    case ID.EdacBuffer:
                        if (n >= 2)
                        {
                            cnt = getInteger(token, 1);
                            if (cnt < 0)
                            {
                                throw new Exception(token[0] + " = " + token[1]);
                            }
                            EdacBuffer = cnt;
                        }
                        break;

                    case ID.TargetPower:
                        // Negative power throws; zero is accepted and is the default.
                        if (n >= 2)
                        {
                            val = getDouble(token, 1);
                            if (val < 0.0)
                            {
                                throw new Exception(token[0] + " = " + token[1]);
                            }
                            TargetPower = val;
                        }
                        break;

                    case ID.TransformRegion:
                        // Needs the key, row, column and four region tokens, seven in all, and the
                        // four tokens go to OblelorRegionD as raw strings. Row and column -1
                        // together fill OutsideTransformRegion instead of a grid cell.
                        if (n >= 3 + 4)
                        {
                            nrow = getInteger(token, 1);
                            ncol = getInteger(token, 2);
                            if (nrow < -1 || nrow >= MaxDataRow)
                            {
                                throw new Exception("TransformRegion Row=" + nrow.ToString());
                            }
                            if (ncol < -1 || ncol >= MaxDataCol)
                            {
                                throw new Exception("TransformRegion Column=" + ncol.ToString());
                            }
                            if (nrow == -1 && ncol == -1)
                            {
                                OutsideTransformRegion = new OblelorRegionD(token[3], token[4], token[5], token[6]);
                            }
                            else
                            {
                                TransformRegion[nrow, ncol] = new OblelorRegionD(token[3], token[4], token[5], token[6]);
                            }
                        }
                        break;

                    case ID.IncludeUnitAreaFile:
                        // "none", as matched by CompareString.Lower, is stored as the literal
                        // "none"; anything else goes through getPathName.
                        if (n >= 2)
                        {
                            if (McLibs.CompareString.Lower(token[1], "none"))
                            {
                                IncludeUnitAreaFile = "none";
                            }
                            else
                            {
                                IncludeUnitAreaFile = getPathName(token, 1);
                            }
                        }
                        break;

                    case ID.StockEnable:
                        // The stock keys take their value with no range check, unlike the speed
                        // and pitch keys.
                        if (n >= 2)
                        {
                            StockEnable = getBoolean(token, 1);
                        }
                        break;
                    case ID.StockDivision:
                        if (n >= 2)
                        {
                            StockDivision = getInteger(token, 1);
                        }
                        break;

                    case ID.StockRepeatCount:
                        if (n >= 2)
                        {
                            StockRepeatCount = getInteger(token, 1);
                        }
                        break;

                    case ID.StockBlockLength:
                        if (n >= 2)
                        {
                            StockBlockLength = getInteger(token, 1);
                        }
                        break;
                    case ID.VecPlotPitch:
                        if (n >= 2)
                        {
                            VecPlotPitch = getDouble(token, 1);
                        }
                        break;

                    case ID.ExpPower:
                        if (n >= 2)
                        {
                            ExpPower = getDouble(token, 1);
                        }
                        break;

                    case ID.OrgPlotSpeed:
                        // OrgPlotSpeed and OrgPlotPitch reject negatives like their plain
                        // counterparts.
                        if (n >= 2)
                        {
                            val = getDouble(token, 1);
                            if (val < 0.0)
                            {
                                throw new Exception(token[0] + " = " + token[1]);
                            }
                            OrgPlotSpeed = val;
                        }
                        break;
                    case ID.OrgPlotPitch:
                        if (n >= 2)
                        {
                            val = getDouble(token, 1);
                            if (val < 0.0)
                            {
                                throw new Exception(token[0] + " = " + token[1]);
                            }
                            OrgPlotPitch = val;
                        }
                        break;
                    case ID.OrgOnLength:
                        // The lower bound is -1 rather than 0, so the unset mark -1 can be read
                        // back.
                        if (n >= 2)
                        {
                            val = getDouble(token, 1);
                            if (val < -1.0)
                            {
                                throw new Exception(token[0] + " = " + token[1]);
                            }
                            OrgOnLength = val;
                        }
                        break;

                    case ID.SpeedRatioEnabled:
                        if (n >= 2)
                        {
                            SpeedRatioEnabled = getBoolean(token, 1);
                        }
                        break;

                    case ID.SpeedDownMode:
                        if (n >= 2)
                        {
                            SpeedDownMode = getBoolean(token, 1);
                        }
                        break;

                    case ID.SfcSpeed:
                        // Negative values throw; Read may still replace a value of 7.49
                        // afterwards.
                        if (n >= 2)
                        {
                            val = getDouble(token, 1);
                            if (val < 0.0)
                            {
                                throw new Exception(token[0] + " = " + token[1]);
                            }
                            SfcSpeed = val;
                        }
                        break;

                    case ID.EdacType:
                        // Light, Lacs and Livera are matched through CompareString.Lower; any
                        // other name leaves EdacType as it was.
                        if (n >= 2)
                        {
                            string edacTypeName = getString(token, 1);
                            if (McLibs.CompareString.Lower(edacTypeName, "Light"))
                                EdacType = EdacType.Light;
                            else if (McLibs.CompareString.Lower(edacTypeName, "Lacs"))
                                EdacType = EdacType.Lacs;
                            else if (McLibs.CompareString.Lower(edacTypeName, "Livera"))
                                EdacType = EdacType.Livera;
                        }
                        break;

                    case ID.ML4orML8:
                        // Two tokens set the single value; more tokens are "ML4orML8 = plot, type"
                        // for the per-plot array. An unmatched type name leaves the target
                        // unchanged, but the indexed form still marks multi-plot as enabled.
                        if (n == 2)
                        {
                            string mlType = getString(token, 1);
                            if (McLibs.CompareString.Lower(mlType, "ML8"))
                                ML4orML8 = ML4orML8.ML8;
                            else if (McLibs.CompareString.Lower(mlType, "ML4"))
                                ML4orML8 = ML4orML8.ML4;
                        }
                        if (n > 2)
                        {
                            lCnt = getInteger(token, 1);

                            string mlType = getString(token, 2);
                            if (McLibs.CompareString.Lower(mlType, "ML8"))
                                MultiPlotML4orML8[lCnt] = ML4orML8.ML8;
                            else if (McLibs.CompareString.Lower(mlType, "ML4"))
                                MultiPlotML4orML8[lCnt] = ML4orML8.ML4;

                            MultiPlotEnable = true;
                            if (MultiPlotCount < lCnt)
                            {
                                MultiPlotCount = lCnt;
                            }
                        }

                        break;

                    case ID.ExposeCount:
                        // Two tokens set ExposeCount; more set MultiPlotExposeCount for the plot
                        // number in the second token.
                        if (n == 2)
                        {
                            ExposeCount = getInteger(token, 1);
                        }
                        else if (n > 2)
                        {
                            lCnt = getInteger(token, 1);
                            MultiPlotExposeCount[lCnt] = getInteger(token, 2);

                            MultiPlotEnable = true;
                            if (MultiPlotCount < lCnt)
                            {
                                MultiPlotCount = lCnt;
                            }
                        }

                        break;

                    case ID.ReportNamePath:
                        // The two-token form sets [0, 0] without changing the extent; the
                        // row/column form grows the extent like PlotData.
                        if (n == 2)
                        {
                            ReportNamePath[0, 0] = getPathName(token, 1);
                        }
                        else if (n == 4)
                        {
                            nrow = getInteger(token, 1);
                            ncol = getInteger(token, 2);
                            if (nrow < 0 || nrow >= MaxDataRow)
                            {
                                throw new Exception("ReportNamePath Row=" + nrow.ToString());
                            }
                            if (ncol < 0 || ncol >= MaxDataCol)
                            {
                                throw new Exception("ReportNamePath Column=" + ncol.ToString());
                            }
                            ReportNamePath[nrow, ncol] = getPathName(token, 3);
                            numCols = (numCols <= ncol) ? ncol + 1 : numCols;
                            numRows = (numRows <= nrow) ? nrow + 1 : numRows;
                        }
                        break;

                    case ID.FontName:
                        // Two tokens take the second as the name, three take the third; longer
                        // lists leave FontName unchanged.
                        if (n == 2)
                        {
                            FontName = getPathName(token, 1);
                        }
                        else if (n == 3)
                        {
                            FontName = getPathName(token, 2);
                        }
                        break;

                    case ID.Filter:
                        // Two tokens set Filter; exactly three set the per-plot filter; longer
                        // lists leave both unchanged.
                        if (n == 2)
                        {
                            Filter = getString(token, 1);
                        }
                        else if (n == 3)
                        {
                            lCnt = getInteger(token, 1);
                            MultiPlotFilter[lCnt] = getString(token, 2);

                            MultiPlotEnable = true;
                            if (MultiPlotCount < lCnt)
                            {
                                MultiPlotCount = lCnt;
                            }
                        }
                        break;

                    case ID.ChangePlaneSizeHeadCount:
                        // The single form needs exactly HeadCount values, and the multi-plot form
                        // needs at least HeadCount + 2 tokens: the key, the index and a value per
                        // head.
                        if (n == Bcfg.HeadCount + 1)
                        {
                            for (len = 0; len < Bcfg.HeadCount; len++)
                            {
                                ChangePlaneSizeHeadCount[len] = getInteger(token, len + 1);
                            }
                        }
                        if (n >= Bcfg.HeadCount + 2)
                        {
                            lCnt = getInteger(token, 1);
                            for (len = 0; len < Bcfg.HeadCount; len++)
                            {
                                MultiPlotChangePlaneSizeHeadCount[lCnt, len] = getInteger(token, len + 2);
                            }

                            MultiPlotEnable = true;
                            if (MultiPlotCount < lCnt)
                            {
                                MultiPlotCount = lCnt;
                            }
                        }
                        break;

                    case ID.MaskScroll:
                        // Three tokens are head and value; a head number at or above
                        // Bcfg.HeadCount is dropped. Four or more are plot, head and value for the
                        // per-plot array, whose head dimension is MAX_NUM_HEAD.
                        if (n == 3)
                        {
                            lCnt = getInteger(token, 1);
                            if (lCnt < Bcfg.HeadCount)
                            {
                                MaskScroll[lCnt] = getInteger(token, 2);
                            }
                        }
                        else if (n > 3)
                        {
                            lCnt = getInteger(token, 1);
                            int hc = getInteger(token, 2);
                            MultiPlotMaskScroll[lCnt, hc] = getInteger(token, 3);

                            MultiPlotEnable = true;
                            if (MultiPlotCount < lCnt)
                            {
                                MultiPlotCount = lCnt;
                            }
                        }
                        break;

                    case ID.PlotMask:
                        // Same forms as MaskScroll, but the single form has no head-count check,
                        // so the head number is bounded only by the PlotMask array length.
                        if (n == 3)
                        {
                            lCnt = getInteger(token, 1);
                            PlotMask[lCnt] = getString(token, 2);
                        }
                        else if (n > 3)
                        {
                            lCnt = getInteger(token, 1);
                            int hc = getInteger(token, 2);
                            MultiPlotMask[lCnt, hc] = getString(token, 3);

                            MultiPlotEnable = true;
                            if (MultiPlotCount < lCnt)
                            {
                                MultiPlotCount = lCnt;
                            }
                        }
                        break;

                    case ID.NumberingEnable:
                        // NumberingEnable and BarcodeEnable take their value through getBoolean.
                        if (n >= 2)
                        {
                            NumberingEnable = getBoolean(token, 1);
                        }
                        break;

                    case ID.BarcodeEnable:
                        if (n >= 2)
                        {
                            BarcodeEnable = getBoolean(token, 1);
                        }
                        break;

                    case ID.LdPowerFileName:
                        // Two tokens take the second, three the third. Any other count throws with
                        // every token joined; example: key, a, b, c gives
                        // "LdPowerFileName=LdPowerFileName,a,b,c,".
                        if (n == 2)
                        {
                            LdPowerFileName = token[1];
                        }
                        else if (token.Count == 3)
                        {
                            LdPowerFileName = token[2];
                        }
                        else
                        {
                            string lstr = string.Empty;
                            for (cnt = 0; cnt < token.Count; cnt++)
                            {
                                lstr += token[cnt];
                                lstr += ",";
                            }
                            throw new Exception(token[0] + "=" + lstr);
                        }
                        break;

                    case ID.LdPowerRange:
                        // Same token-count rule and error text as LdPowerFileName, parsed through
                        // OblelorParameterParser.GetDouble.
                        if (token.Count == 2)
                        {
                            LdPowerRange = OblelorParameterParser.GetDouble(token, 1);
                        }
                        else if (token.Count == 3)
                        {
                            LdPowerRange = OblelorParameterParser.GetDouble(token, 2);
                        }
                        else
                        {
                            string lstr = string.Empty;
                            for (cnt = 0; cnt < token.Count; cnt++)
                            {
                                lstr += token[cnt];
                                lstr += ",";
                            }
                            throw new Exception(token[0] + "=" + lstr);
                        }
                        break;

                    //  *** Custom parameter ***
                    //
                    //  @StockEnable = ON          ... Blockステージを使用する
                    //  @StockDivision = 2         ... ステージ分割数
                    //  @StockRepeatCount = 40     ... ステージ送り回数
                    //  @StockBlockLength = 130000 ... ステージプレート長[um]
                    //  @VecPlotPitch = 7.28     ... ベクトル方向プロットピッチ[um]

                    case ID.UNKNOWN:
                        // Handles a whole line that arrived as one token and begins with '@'. Its
                        // remainder is split again with StrToken; when that yields at least two
                        // parts and the first is one of the five stock keys, the matching field is
                        // set from the second part.
                        if (n == 1)
                        {
                            if (token[0][0] == '@')
                            {
                                string lToken = token[0].Substring(1);
                                List<string> childToken = OblelorStringToken.StrToken(lToken);

                                int childCnt = childToken.Count;
                                if (childCnt >= 2)
                                {
                                    int childId = Ptbl.GetParam2ID(childToken[0]);
                                    switch ((ID)childId)
                                    {
                                        case ID.StockEnable:
                                            if (childCnt >= 2)
                                            {
                                                StockEnable = getBoolean(childToken, 1);
                                            }
                                            break;
                                        case ID.StockDivision:
                                            if (childCnt >= 2)
                                            {
                                                StockDivision = getInteger(childToken, 1);
                                            }
                                            break;

                                        case ID.StockRepeatCount:
                                            if (childCnt >= 2)
                                            {
                                                StockRepeatCount = getInteger(childToken, 1);
                                            }
                                            break;

                                        case ID.StockBlockLength:
                                            if (childCnt >= 2)
                                            {
                                                StockBlockLength = getInteger(childToken, 1);
                                            }
                                            break;
                                        case ID.VecPlotPitch:
                                            if (childCnt >= 2)
                                            {
                                                VecPlotPitch = getDouble(childToken, 1);
                                            }
                                            break;
                                        // Any other key, or a remainder with fewer than two parts,
                                        // is kept verbatim without the '@' for ExtParamToString.
                                        default:
                                            extParam.Add(token[0].Substring(1));
                                            break;
                                    }
                                }
                                else
                                {
                                    extParam.Add(token[0].Substring(1));
                                }
                            }
                        }
                        break;

                    // Registered IDs with no case here, such as HoleNum, LdPower and the *2 stock
                    // IDs, end up here and change nothing.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Configuration File Write.
        /// </summary>
        /// <param name="path">PATH for save file.</param>
        public override void Save(string path)
        {
            // The plain form: ToString writes ParamToString and the raw grids.
            ForCfgSave = false;
            base.Save(path, ".cfg");
        }

        /// <summary>
        /// Configuration File Write.
        /// </summary>
        /// <param name="path">PATH for save file.</param>
        public void Save4Cfg(string path)
        {
            // The config form: ToString writes the recalculated plot conditions and jobs-relative
            // paths.
            ForCfgSave = true;
            base.Save(path, ".cfg");
        }

        /// <summary>
        /// Parameter Save.
        /// </summary>
        protected override void storeParameters(StreamWriter swriter)
        {
            // The whole text comes from ToString, so the saved file matches what ToString returns
            // at that moment.
            if (swriter != null)
            {
                swriter.Write(ToString());
            }
        }

        /// <summary>
        /// Get Parameters.
        /// </summary>
        /// <returns>Parameters.</returns>
        public override string ToString()
        {
            // Builds the text in a fixed order: parameters, plot data, file names, sequence
            // numbers, then custom parameters.
            StringBuilder sb = new StringBuilder(2048);
            int lFace = FaceForCfgSave;

            if (ForCfgSave)
            {
                // Under SFC the conditions come from GetPlotConditions at SfcSpeed; otherwise from
                // the speed magnification in SpeedMag.
                if (SpeedSelection == SpeedChangeMode.SFC)
                {
                    sb.Append(ParamToStringBySFC(SfcSpeed));
                }
                else
                {
                    sb.Append(ParamToStringBySpeed(SpeedMag));
                }
                if (PlotDataTable != null)
                {
                    sb.Append(PlotDataTableToString4Config(lFace));
                }
                else
                {
                    sb.Append(PlotDataToString4Config());
                }
                // Both ReportNamePath lines are written: the first jobs-relative, the second the
                // stored path. Since the two-token form assigns cell [0, 0], the later line is the
                // one left after a read.
                sb.Append(ReportNameToString4Config());
                sb.Append(ReportNameToString());
            }
            else
            {
                sb.Append(ParamToString());
                if (PlotDataTable != null)
                {
                    sb.Append(PlotDataTableToString(lFace));
                }
                else
                {
                    sb.Append(PlotDataToString());
                }
            }
            // With a table, FileNamePath lines are written per table slot using the plot data
            // paths; without one, the FileNamePath grid is written.
            if (PlotDataTable != null)
            {
                sb.Append(FileNamePathToStringLongData(lFace));
            }
            else
            {
                sb.Append(FileNamePathToString());
            }
            sb.Append(SeqNoDataToString());

            //  Add Custom Parameter for Save
            sb.Append(ExtParamToString());

            return sb.ToString();
        }

        /// <summary>
        /// Get All Parameters.
        /// </summary>
        /// <returns>Parameters.</returns>
        public string ParamToString()
        {
            StringBuilder s = new StringBuilder(512);
            // The key is left-aligned in 16 columns: "CfgType" is followed by nine spaces, then "
            // = Plot".
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.CFGTYPE), CFGTYPE_PLOT);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.ImageMode), ImageMode);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.PlotSpeed), DataToString.DoubleToString(PlotSpeed, 8));
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.PlotPitch), DataToString.DoubleToString(PlotPitch, 8));
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.OnLength), DataToString.DoubleToString(OnLength, 8));
            s.AppendLine();

            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.PlotDirection), PlotDirection.ToString());
            s.AppendLine();
            // DataTransform is written through ToOnOff, while ThicknessMeasEnabled below is
            // written as .NET bool text, True or False.
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.DataTransform), OblelorBoolConversion.ToOnOff(DataTransform));
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.BoardSize), BoardSize.ToString(4));
            s.AppendLine();

            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.TransformMode), TransformMode);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.ThicknessMeasEnabled), ThicknessMeasEnabled);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1:f4}", Ptbl.GetID2Param((int)ID.ThicknessTolerance), ThicknessTolerance.Min);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.HighPlot), HighPlot);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.EdacBuffer), EdacBuffer);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1:f4}", Ptbl.GetID2Param((int)ID.TargetPower), TargetPower);
            s.AppendLine();
            // StockEnable is written as on or off, which the StockEnable key reads back through
            // getBoolean.
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.StockEnable), StockEnable ? "on" : "off");
            s.AppendLine();

            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.StockDivision), StockDivision);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.StockRepeatCount), StockRepeatCount);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.StockBlockLength), StockBlockLength);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.VecPlotPitch), DataToString.DoubleToString(VecPlotPitch, 8));
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.ExpPower), ExpPower);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.EdacType), EdacType);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.ML4orML8), ML4orML8);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.ExposeCount), ExposeCount);
            s.AppendLine();
            // Filter and the head keys are written without the 16-column padding.
            s.AppendFormat("{0} = {1}", Ptbl.GetID2Param((int)ID.Filter), Filter);
            s.AppendLine();

            //  ML V1.46
            s.AppendFormat("{0} = ", Ptbl.GetID2Param((int)ID.ChangePlaneSizeHeadCount));
            // One comma-separated line. Example: HeadCount 3 with values 1, 0, 2 gives
            // "ChangePlaneSizeHeadCount = 1,0,2", which is HeadCount + 1 tokens and so reads back
            // into the single array.
            for (int cnt = 0; cnt < Bcfg.HeadCount; cnt++)
            {
                if(cnt > 0)
                {
                    s.AppendFormat(",");
                }
                s.AppendFormat("{0}", ChangePlaneSizeHeadCount[cnt]);
            }
            s.AppendLine();

            // One MaskScroll and one PlotMask line per head, in head order; each is the
            // three-token single form on reading.
            for (int cnt = 0; cnt < Bcfg.HeadCount; cnt++)
            {
                s.AppendFormat("{0} = {1}, {2}", Ptbl.GetID2Param((int)ID.MaskScroll), cnt, MaskScroll[cnt]);
                s.AppendLine();
                s.AppendFormat("{0} = {1}, {2}", Ptbl.GetID2Param((int)ID.PlotMask), cnt, PlotMask[cnt]);
                s.AppendLine();
            }
            // An empty name (the default) is left out: a key with no value does not read back.
            if (LdPowerFileName.Length > 0)
            {
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.LdPowerFileName), LdPowerFileName);
                s.AppendLine();
            }
            // The LdPowerRange line is written even when no power file is named.
            s.AppendFormat("{0,-16} = {1}", Ptbl.GetID2Param((int)ID.LdPowerRange), LdPowerRange);
            s.AppendLine();
            return s.ToString();
        }

        public string PlotDataToString()
        {
            // Writes every cell within the extent, "none" cells included, as "PlotData = row, col,
            // path".
            StringBuilder s = new StringBuilder(512);
            for (int row = 0; row < numRows; row++)
            {
                for (int col = 0; col < numCols; col++)
                {
                    s.AppendFormat("{0, -16} = {1}, {2}, {3}",
                        Ptbl.GetID2Param((int)ID.PlotData), row, col, PlotData[row, col]);
                    s.AppendLine();
                }
            }
            return s.ToString();
        }

        public string ReportNameToString()
        {
            StringBuilder s = new StringBuilder(512);

            // Only cell [0, 0] is written, whatever the extent.
            int row = 0;
            int col = 0;
            s.AppendFormat("{0, -16} = {1}",
                Ptbl.GetID2Param((int)ID.ReportNamePath), ReportNamePath[row, col]);
            s.AppendLine();

            return s.ToString();
        }

        private int indexOfJobs(string path)
        {
            // Case-insensitive position of "jobs", or -1 when absent. Example:
            // "D:\Work\Jobs\A\p.dat" gives 8.
            string lpath = path.ToLower();
            return lpath.IndexOf("jobs");
        }

        public string PlotDataToString4Config()
        {
            StringBuilder s = new StringBuilder(512);
            for (int row = 0; row < numRows; row++)
            {
                for (int col = 0; col < numCols; col++)
                {
                    // With "D:\Work\Jobs\A\p.dat" the written value is "Jobs/A/p.dat". The test is
                    // > 0, so a path that starts with "jobs" takes the else branch too.
                    int jobsIndex = indexOfJobs(PlotData[row, col]);
                    string lPlotData = string.Empty;
                    if (jobsIndex > 0)
                    {
                        string pDataToken = PlotData[row, col].Substring(jobsIndex);
                        lPlotData = pDataToken.Replace("\\", "/");
                    }
                    else
                    {
                        // A path without "jobs" becomes "Data/" plus FileUtil.Basename of it; a
                        // name FileUtil.IsNameNone accepts is written as none.
                        if (!FileUtil.IsNameNone(PlotData[row, col]))
                        {
                            lPlotData = "Data/" + FileUtil.Basename(PlotData[row, col]);
                        }
                        else
                        {
                            lPlotData = "none";
                        }
                    }
                    s.AppendFormat("{0, -16} = {1}, {2}, {3}",
                        Ptbl.GetID2Param((int)ID.PlotData), row, col, lPlotData);
                    s.AppendLine();
                }
            }
            return s.ToString();
        }

        public string ReportNameToString4Config()
        {
            StringBuilder s = new StringBuilder(512);

            //  1行分だけあれば十分
            int row = 0;
            int col = 0;
            // Same rule as PlotDataToString4Config, but the prefix for paths outside a jobs folder
            // is "info/".
            int jobsIndex = indexOfJobs(ReportNamePath[row, col]);
            string lReportName = string.Empty;
            if (jobsIndex > 0)
            {
                string rDataToken = ReportNamePath[row, col].Substring(jobsIndex);
                lReportName = rDataToken.Replace("\\", "/");
            }
            else
            {
                if (!FileUtil.IsNameNone(ReportNamePath[row, col]))
                {
                    lReportName = "info/" + FileUtil.Basename(ReportNamePath[row, col]);
                }
                else
                {
                    lReportName = "none";
                }
            }
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.ReportNamePath), lReportName);
            s.AppendLine();
            return s.ToString();
        }

        public string FileNamePathToString()
        {
            StringBuilder s = new StringBuilder(512);
            // Writes every cell within the extent as "FileNamePath = row, col, path".
            for (int row = 0; row < numRows; row++)
            {
                for (int col = 0; col < numCols; col++)
                {
                    s.AppendFormat("{0, -16} = {1}, {2}, {3}",
                        Ptbl.GetID2Param((int)ID.FileNamePath), row, col, FileNamePath[row, col]);
                    s.AppendLine();
                }
            }
            return s.ToString();
        }

        public string SeqNoDataToString()
        {
            StringBuilder s = new StringBuilder(512);
            // Every cell within the extent is written as none, whatever SequenceNoData holds.
            for (int row = 0; row < numRows; row++)
            {
                for (int col = 0; col < numCols; col++)
                {
                    s.AppendFormat("{0, -16} = {1}, {2}, {3}",
                        Ptbl.GetID2Param((int)ID.SeqNoData), row, col, "none");
                    s.AppendLine();
                }
            }
            return s.ToString();
        }

        /// <summary>
        /// Custom Parameter Save.
        /// </summary>
        public string ExtParamToString()
        {
            StringBuilder s = new StringBuilder(256);
            // Nothing is written when there are no custom parameters; otherwise they sit between
            // two '#' marker lines.
            if (extParam.Count > 0)
            {
                s.AppendLine();
                s.AppendLine("# For Custom parameter  ->");
                string head = string.Empty;
                // The plain save puts back the '@' that setParameter removed; the config save
                // writes the lines without it.
                if (!ForCfgSave) head = new string('@', 1);
                for (int cnt = 0; cnt < extParam.Count; cnt++)
                    s.AppendLine(head + extParam[cnt]);
                s.AppendLine("# For Custom parameter  <-");
            }
            return s.ToString();
        }

        public void SetName(int row, int col, string fullname)
        {
            // Bounds are checked first, so an out-of-range call changes nothing.
            if (row < 0 || row >= MaxDataRow)
                throw new IndexOutOfRangeException("row=" + row.ToString());

            if (col < 0 || col >= MaxDataCol)
                throw new IndexOutOfRangeException("col=" + col.ToString());

            // Sets FileNamePath and PlotData to the same value; a null or empty name marks both as
            // "none".
            if (string.IsNullOrEmpty(fullname))
            {
                FileNamePath[row, col] = "none";
                PlotData[row, col] = "none";
            }
            else
            {
                FileNamePath[row, col] = (string)fullname.Clone();
                PlotData[row, col] = (string)fullname.Clone();
            }

            // Grows the extent to cover the cell, as reading a row/column entry does.
            this.numCols = (numCols <= col) ? col + 1 : numCols;
            this.numRows = (numRows <= row) ? row + 1 : numRows;
        }

        public void SetTextStampName(int row, int col, string name)
        {
            if (row < 0 || row >= MaxDataRow)
                throw new IndexOutOfRangeException("row=" + row.ToString());

            if (col < 0 || col >= MaxDataCol)
                throw new IndexOutOfRangeException("col=" + col.ToString());

            // Names FileUtil.IsNameNone accepts become "none"; others get the "Config/" prefix.
            // The extent is not changed.
            if (FileUtil.IsNameNone(name))
            {
                SequenceNoData[row, col] = "none";
            }
            else
            {
                SequenceNoData[row, col] = "Config/" + (string)name.Clone();
            }
        }

        public void SetReportName(int row, int col, string fullname)
        {
            if (row < 0 || row >= MaxDataRow)
                throw new IndexOutOfRangeException("row=" + row.ToString());

            if (col < 0 || col >= MaxDataCol)
                throw new IndexOutOfRangeException("col=" + col.ToString());

            // A null or empty name becomes "none"; the extent grows as in SetName.
            if (string.IsNullOrEmpty(fullname))
            {
                ReportNamePath[row, col] = "none";
            }
            else
            {
                ReportNamePath[row, col] = (string)fullname.Clone();
            }

            this.numCols = (numCols <= col) ? col + 1 : numCols;
            this.numRows = (numRows <= row) ? row + 1 : numRows;
        }

        public void CopyFrom(OblelorPlotCfgFile src)
        {
            // A null source throws, and copying an object onto itself returns at once.
            if (src == null)
                throw new McLibs.ArgumentNullException("コピー情報がありません。(CopyFrom@OblelorPlotCfgFile)");

            if (object.ReferenceEquals(this, src))
                return;

            BoardSize.CopyFrom(src.BoardSize);
            DataTransform = src.DataTransform;
            MyName = (string)src.MyName.Clone();
            numCols = src.numCols;
            numRows = src.numRows;
            OnLength = src.OnLength;
            
            //  使用する行列のみクリアすればいい
            for (int row = 0; row < src.numRows; row++)
            {
                for (int col = 0; col < src.numCols; col++)
                {
                    PlotData[row, col] = (string)src.PlotData[row, col].Clone();
                    FileNamePath[row, col] = (string)src.FileNamePath[row, col].Clone();
                    SequenceNoData[row, col] = (string)src.SequenceNoData[row, col].Clone();
                    // Each cell gets its own AlignHoleInfo built from the source cell rather than
                    // the source's reference.
                    HolePos[row, col] = new AlignHoleInfo(src.HolePos[row, col]);
                    ReportNamePath[row, col] = (string)src.ReportNamePath[row, col].Clone();
                }
            }

            // Cleared first, so custom parameters of this object do not survive the copy.
            extParam.Clear();
            for (int cnt = 0; cnt < src.extParam.Count; cnt++)
            {
                extParam.Add(src.extParam[cnt]);
            }

            ImageMode = (string)src.ImageMode.Clone();
            // Only the direction value is copied into the existing object.
            PlotDirection.Value = src.PlotDirection.Value;
            PlotPitch = src.PlotPitch;
            PlotSpeed = src.PlotSpeed;
            TransformMode = src.TransformMode;
            ThicknessMeasEnabled = src.ThicknessMeasEnabled;
            // Copied into the existing tolerance object rather than replacing it.
            ThicknessTolerance.CopyFrom(src.ThicknessTolerance);
            HighPlot = src.HighPlot;
            EdacBuffer = src.EdacBuffer;
            TargetPower = src.TargetPower;

            if (PlotSpeedResult == null)
            {
                // A source without a PlotSpeedResult gives default conditions.
                PlotSpeedResult = new PlotSpeedConditions(src.PlotSpeedResult);
            }
            else
            {
                PlotSpeedResult.CopyFrom(src.PlotSpeedResult);
            }

            IncludeUnitAreaFile = src.IncludeUnitAreaFile;
            StockEnable = src.StockEnable;
            StockDivision = src.StockDivision;
            StockRepeatCount = src.StockRepeatCount;
            StockBlockLength = src.StockBlockLength;
            VecPlotPitch = src.VecPlotPitch;
            ExpPower = src.ExpPower;

            OrgPlotPitch = src.OrgPlotPitch;
            OrgPlotSpeed = src.OrgPlotSpeed;
            OrgOnLength = src.OrgOnLength;
            SpeedRatioEnabled = src.SpeedRatioEnabled;
            SpeedDownMode = src.SpeedDownMode;
            EdacType = src.EdacType;
            ML4orML8 = src.ML4orML8;
            ExposeCount = src.ExposeCount;

            Filter = src.Filter;
            // These arrays are copied, so later edits through either instance stay in it. The
            // MultiPlot arrays apart from direction are not copied at all.
            ChangePlaneSizeHeadCount = (int[])src.ChangePlaneSizeHeadCount.Clone();
            MaskScroll = (int[])src.MaskScroll.Clone();
            PlotMask = (string[])src.PlotMask.Clone();
            NumberingEnable = src.NumberingEnable;
            BarcodeEnable = src.BarcodeEnable;

            FontName = src.FontName;
            LdPowerFileName = src.LdPowerFileName;
            LdPower = (double[])src.LdPower.Clone();
            LdPowerRange = src.LdPowerRange;

            MultiPlotDirection = (OblelorPlotDirection[])src.MultiPlotDirection.Clone();

            // Element-wise copy into a new array of the same length; a null source table makes
            // this one null.
            if (src.PlotDataTable != null)
            {
                PlotDataTable = new string[src.PlotDataTable.Length];
                for (int cnt = 0; cnt < src.PlotDataTable.Length; cnt++)
                {
                    PlotDataTable[cnt] = src.PlotDataTable[cnt];
                }
            }
            else
                PlotDataTable = src.PlotDataTable;

            // A null source table leaves this object's BoardSizeTable as it was, unlike
            // PlotDataTable.
            if (src.BoardSizeTable != null)
            {
                BoardSizeTable = new BoardSizeD[src.BoardSizeTable.Length];
                for (int cnt = 0; cnt < src.BoardSizeTable.Length; cnt++)
                {
                    BoardSizeTable[cnt] = src.BoardSizeTable[cnt];
                }
            }
        }

        /// <summary>
        /// Parameters for config with the plot conditions changed by the speed magnification.
        /// </summary>
        /// <returns>Parameters.</returns>
        public string ParamToStringBySpeed(double speedMag)
        {
            StringBuilder s = new StringBuilder(512);
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.CFGTYPE), CFGTYPE_PLOT);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.ImageMode), ImageMode);
            s.AppendLine();
            double lPlotSpeed = PlotSpeed;
            double lPlotPitch = PlotPitch;
            double lOnLength = OnLength;

            // SpeedMag keeps the argument after the call, and GetPlotSpeedBySpeed reads it from
            // there.
            double mag = speedMag;
            SpeedMag = speedMag;
            GetPlotSpeedBySpeed();

            // Under SFC selection a failed calculation leaves no result, and the values as read
            // are written.
            if (PlotSpeedResult != null)
            {
                lPlotSpeed = PlotSpeedResult.PlotSpeed;
                lPlotPitch = PlotSpeedResult.PlotPitch;
                lOnLength = PlotSpeedResult.OnLength;
            }

            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.PlotSpeed), DataToString.DoubleToString(lPlotSpeed, 8));
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.PlotPitch), DataToString.DoubleToString(lPlotPitch, 8));
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.OnLength), DataToString.DoubleToString(lOnLength, 8));
            s.AppendLine();

            // Informational line starting with '#', holding the magnification to six decimals.
            s.AppendFormat("#{0, -16} = {1}", "SpeegMag", DataToString.DoubleToString(mag, 6));
            s.AppendLine();

            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.PlotDirection), PlotDirection.ToString());
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.DataTransform), OblelorBoolConversion.ToOnOff(DataTransform));
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.BoardSize), BoardSize.ToString(4));
            s.AppendLine();

            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.TransformMode), TransformMode);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.ThicknessMeasEnabled), ThicknessMeasEnabled);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1:f4}", Ptbl.GetID2Param((int)ID.ThicknessTolerance), ThicknessTolerance.Min);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.HighPlot), HighPlot);
            s.AppendLine();

            // A non-empty name, "none" included, goes through ToJobsRelativePathName; an empty one
            // is written as none.
            if (!string.IsNullOrEmpty(IncludeUnitAreaFile))
            {
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.IncludeUnitAreaFile), ToJobsRelativePathName(IncludeUnitAreaFile));
            }
            else
            {
                s.AppendFormat("{0, -16} = none", Ptbl.GetID2Param((int)ID.IncludeUnitAreaFile));
            }
            s.AppendLine();

            // StockEnable is written as on or false here, unlike the on or off of the other
            // writers.
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.StockEnable), StockEnable ? "on" : "false");
            s.AppendLine();

            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.StockDivision), StockDivision);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.StockRepeatCount), StockRepeatCount);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.StockBlockLength), StockBlockLength);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.VecPlotPitch), DataToString.DoubleToString(VecPlotPitch, 8));
            s.AppendLine();

            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.ExpPower), ExpPower);
            s.AppendLine();

            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.EdacType), EdacType);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.ML4orML8), ML4orML8);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.ExposeCount), ExposeCount);
            s.AppendLine();
            s.AppendFormat("{0} = {1}", Ptbl.GetID2Param((int)ID.Filter), Filter);
            s.AppendLine();

            //  ML V1.46
            s.AppendFormat("{0} = ", Ptbl.GetID2Param((int)ID.ChangePlaneSizeHeadCount));
            for (int cnt = 0; cnt < Bcfg.HeadCount; cnt++)
            {
                if (cnt > 0)
                {
                    s.AppendFormat(",");
                }
                s.AppendFormat("{0}", ChangePlaneSizeHeadCount[cnt]);
            }
            s.AppendLine();

            // MaskScroll lines for all heads come first, then PlotMask lines for all heads.
            for (int cnt = 0; cnt < Bcfg.HeadCount; cnt++)
            {
                s.AppendFormat("{0} = {1}, {2}", Ptbl.GetID2Param((int)ID.MaskScroll), cnt, MaskScroll[cnt]);
                s.AppendLine();
            }

            for (int cnt = 0; cnt < Bcfg.HeadCount; cnt++)
            {
                s.AppendFormat("{0} = {1}, {2}", Ptbl.GetID2Param((int)ID.PlotMask), cnt, PlotMask[cnt]);
                s.AppendLine();
            }
            // No LdPower lines are written in this form.
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.NumberingEnable), NumberingEnable);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.BarcodeEnable), BarcodeEnable);
            s.AppendLine();

            return s.ToString();
        }

        /// <summary>
        /// Plot speed calculation by the speed magnification (by SFC when SFC is selected).
        /// </summary>
        /// <returns>Plot speed.</returns>
        public double GetPlotSpeedBySpeed()
        {
            // In SFC mode the result comes from GetPlotConditions at SfcSpeed; otherwise from the
            // magnification.
            if (SpeedSelection == SpeedChangeMode.SFC)
            {
                return GetPlotSpeedBySfc();
            }
            else
            {
                double lPlotSpeed = PlotSpeed;
                double mag = SpeedMag;
                double lPlotPitch = PlotPitch;
                double lOnLength = OnLength;

                // Only a magnification whose hundredfold truncates below 100 changes the values.
                // Example: PlotSpeed 100, PlotPitch 5, SpeedMag 0.5 give speed 50 and pitch 10;
                // SpeedMag 0.999 gives 99 and is applied; 1.0 and 1.5 give 100 and 150 and leave
                // the recipe values.
                int mag100 = (int)(SpeedMag * 100.0);
                if (mag100 < 100)
                {
                    lPlotSpeed *= mag;
                    lPlotPitch /= mag;
                    // A zero on-length becomes PlotPitch / mag * mag; with pitch 5 and mag 0.5
                    // that is 5 / 0.5 * 0.5 = 5, the recipe pitch.
                    if (Math.Abs(lOnLength) < 0.00000001)
                    {
                        lOnLength = PlotPitch / mag * mag;
                    }
                }

                // An object that was never read, or whose SFC calculation failed, has no result;
                // one is made from the recipe, as Read makes it.
                if (PlotSpeedResult == null)
                {
                    PlotSpeedResult = new PlotSpeedConditions(lPlotSpeed, lPlotPitch, lOnLength, EdacType);
                    PlotSpeedResult.StockEnable = StockEnable;
                    PlotSpeedResult.StockDivision = StockDivision;
                    PlotSpeedResult.StockRepeatCount = StockRepeatCount;
                    PlotSpeedResult.StockBlockLength = StockBlockLength;
                    PlotSpeedResult.VecPlotPitch = VecPlotPitch;
                }
                // The result is overwritten even when no scaling applied, so it then holds the
                // plain recipe values.
                PlotSpeedResult.PlotSpeed = lPlotSpeed;
                PlotSpeedResult.PlotPitch = lPlotPitch;
                PlotSpeedResult.OnLength = lOnLength;

                // The result's SFC figure is recalculated from the new values before returning the
                // speed.
                PlotSpeedResult.CalcMySFC();
                return lPlotSpeed;
            }
        }

        public void SetRdl2File(Rdl2File rdl2)
        {
            // Stores a new Rdl2File built from the argument; GetPlotConditions passes it to both
            // calculators.
            rdl2File = new Rdl2File(rdl2);
        }

        /// <summary>
        /// Plot conditions for the given SFC speed.
        /// </summary>
        /// <param name="sfcSpeed">Scan stage speed.</param>
        public PlotSpeedConditions GetPlotConditions(double sfcSpeed)
        {
            // Cleared first, so a call that returns without a calculation leaves ToCalcString
            // empty.
            plcSpeedMsg = string.Empty;
            PlotSpeedFromSfc plc6SSpeed = new PlotSpeedFromSfc(rdl2File);
            PlotSpeedEDiFromSfc pleSpeed = new PlotSpeedEDiFromSfc(rdl2File, stockTable);

            // Recipe conditions as read; every early return hands back a new copy of these.
            PlotSpeedConditions stringCondition = new PlotSpeedConditions(PlotSpeed, PlotPitch, OnLength, EdacType);
            // Livera returns the recipe speed, pitch and on-length without the stock values or any
            // calculation.
            if (EdacType == EdacType.Livera)
            {
                return new PlotSpeedConditions(stringCondition);
            }

            stringCondition.StockEnable = StockEnable;
            stringCondition.StockBlockLength = StockBlockLength;
            stringCondition.StockDivision = StockDivision;
            stringCondition.StockRepeatCount = StockRepeatCount;
            stringCondition.VecPlotPitch = VecPlotPitch;
            stringCondition.CalcMySFC();
            // The EDi calculator gets the speed ratio, cell size, exposure power and recipe
            // conditions, and the stock values are set on both its recipe and new conditions.
            if (IsEDiSeries)
            {
                pleSpeed.SpeedRatio = SpeedRatio;
                pleSpeed.CellSize = CellSize;
                pleSpeed.SetExposurePower(ExpPower);
                pleSpeed.SetCondition(stringCondition);
                pleSpeed.RcpCondition.StockEnable = StockEnable;
                pleSpeed.RcpCondition.StockBlockLength = StockBlockLength;
                pleSpeed.RcpCondition.StockDivision = StockDivision;
                pleSpeed.RcpCondition.StockRepeatCount = StockRepeatCount;
                pleSpeed.RcpCondition.VecPlotPitch = VecPlotPitch;
                pleSpeed.NewCondition.StockEnable = StockEnable;
                pleSpeed.NewCondition.StockBlockLength = StockBlockLength;
                pleSpeed.NewCondition.StockDivision = StockDivision;
                pleSpeed.NewCondition.StockRepeatCount = StockRepeatCount;
                pleSpeed.NewCondition.VecPlotPitch = VecPlotPitch;
                // When the calculator reports no speed change at this SFC speed, the recipe
                // conditions are returned.
                if (!pleSpeed.IsSpeedChange(sfcSpeed))
                {
                    return new PlotSpeedConditions(stringCondition);
                }
                pleSpeed.SfcSpeed = sfcSpeed;

                bool stockResult = false;

                // Calculate3 is tried only with stock disabled; a false result, or stock enabled,
                // goes on to the stock path below.
                if (!StockEnable)
                {
                    stockResult = pleSpeed.Calculate3();
                }
                // The conditions are set again from the recipe before the stock path, and the
                // stock table is attached.
                if (!stockResult)
                {
                    pleSpeed.SetCondition(stringCondition);
                    pleSpeed.RcpCondition.StockEnable = StockEnable;
                    pleSpeed.RcpCondition.StockBlockLength = StockBlockLength;
                    pleSpeed.RcpCondition.StockDivision = StockDivision;
                    pleSpeed.RcpCondition.StockRepeatCount = StockRepeatCount;
                    pleSpeed.RcpCondition.VecPlotPitch = VecPlotPitch;

                    pleSpeed.StockTable = stockTable;

                    pleSpeed.NewCondition.StockEnable = StockEnable;
                    pleSpeed.NewCondition.StockBlockLength = StockBlockLength;
                    pleSpeed.NewCondition.StockDivision = StockDivision;
                    pleSpeed.NewCondition.StockRepeatCount = StockRepeatCount;
                    pleSpeed.NewCondition.VecPlotPitch = VecPlotPitch;

                    pleSpeed.StockTable = stockTable;

                    // A zero on-length in either set of conditions is replaced by that set's pitch
                    // before the stock calculation.
                    if (Math.Abs(pleSpeed.RcpCondition.OnLength) < errMargin)
                    {
                        pleSpeed.RcpCondition.OnLength = pleSpeed.RcpCondition.PlotPitch;
                    }
                    if (Math.Abs(pleSpeed.NewCondition.OnLength) < errMargin)
                    {
                        pleSpeed.NewCondition.OnLength = pleSpeed.NewCondition.PlotPitch;
                    }

                    // Calculate5 is told whether Calculate4Stock succeeded.
                    if (!pleSpeed.Calculate4Stock())
                    {
                        //  存在しない場合は計算で出す
                        pleSpeed.Calculate5(false);
                    }
                    else
                    {
                        pleSpeed.Calculate5(true);
                    }
                }
                // The calculator's message is kept for ToCalcString, and a copy of its new
                // conditions is returned.
                plcSpeedMsg = pleSpeed.Message;
                return new PlotSpeedConditions(pleSpeed.NewCondition);
            }
            else
            {
                // The non-EDi calculator takes the recipe conditions, stock values included,
                // through SetCondition and returns them unchanged when the speed does not change.
                plc6SSpeed.SetCondition(stringCondition);
                if (!plc6SSpeed.IsSpeedChange(sfcSpeed))
                {
                    return new PlotSpeedConditions(stringCondition);
                }
                plc6SSpeed.SfcSpeed = sfcSpeed;
                if (!plc6SSpeed.Calculate())
                {
                    // For the non-EDi path a failed Calculate returns null. GetPlotSpeedBySfc then
                    // clears PlotSpeedResult.
                    return null;
                }
                // Only a successful calculation stores a message here.
                plcSpeedMsg = plc6SSpeed.Message;
                return new PlotSpeedConditions(plc6SSpeed.NewCondition);
            }
        }

        public string ToCalcString()
        {
            // Message from the last GetPlotConditions call that reached a calculation.
            return plcSpeedMsg;
        }

        /// <summary>
        /// 指定したSFC周波数でプロットする場合の周波数と露光時間が関連した（Stage移動も含む）プロット条件ファイルを作成するための関数
        /// </summary>
        /// <param name="sfcSpeed">スキャンステージ移動速度</param>
        /// <returns>Parameters.</returns>
        public string ParamToStringBySFC(double sfcSpeed)
        {
            // With multi-plot enabled, only plot 0 is written, through ParamToStringMultiPlot.
            if (MultiPlotEnable)
            {
                return ParamToStringMultiPlot(0, sfcSpeed);
            }
            else
            {
                StringBuilder s = new StringBuilder(512);
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.CFGTYPE), CFGTYPE_PLOT);
                s.AppendLine();
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.ImageMode), ImageMode);
                s.AppendLine();

                // SfcSpeed keeps the argument after the call, and it is what the SfcSpeed line
                // below writes.
                SfcSpeed = sfcSpeed;
                GetPlotSpeedBySpeed();
                PlotSpeedConditions lPlot = PlotSpeedResult;

                double lPlotSpeed = PlotSpeed;
                double lPlotPitch = PlotPitch;
                double lOnLength = OnLength;
                if (lPlot != null)
                {
                    s.AppendLine("# Changed Plot conditions");
                    lPlotSpeed = lPlot.PlotSpeed;
                    lPlotPitch = lPlot.PlotPitch;
                    lOnLength = lPlot.OnLength;
                    // The stock counts and length from the result replace the fields, so they stay
                    // changed after the save.
                    StockDivision = lPlot.StockDivision;
                    StockRepeatCount = lPlot.StockRepeatCount;
                    StockBlockLength = lPlot.StockBlockLength;
                }
                else
                {
                    s.AppendLine("# Error New PlotCalculation");
                }

                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.PlotSpeed), DataToString.DoubleToString(lPlotSpeed, 8));
                s.AppendLine();
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.PlotPitch), DataToString.DoubleToString(lPlotPitch, 8));
                s.AppendLine();
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.OnLength), DataToString.DoubleToString(lOnLength, 8));
                s.AppendLine();

                // Without computed conditions the ratio is NaN in this comment line.
                double ratio = (lPlot != null) ? lPlot.SFCRatio(sfcSpeed) : double.NaN;
                // The second figure is speed over pitch times 1000. Example: speed 100 and pitch 5
                // give 100 / 5000 = 0.02.
                s.AppendFormat("#{0, -16} = {1:f8}, Sfc = {2:f8}/{3:f8}", "SfcRatio", ratio, lPlotSpeed / (lPlotPitch * 1000.0), sfcSpeed);
                s.AppendLine();
                // Ratio of written speed to recipe speed; with a recipe speed of 0 the division
                // gives infinity or NaN.
                ratio = lPlotSpeed / PlotSpeed;
                s.AppendFormat("#{0, -16} = {1:f8}", "PlotSpeedRatio", ratio);
                s.AppendLine();
                s.AppendFormat("{0, -16} = {1:f8}", "SpeedRatioEnabled", (Math.Abs(1.0 - SpeedRatio) < 0.00001) ? "false" : "true");
                s.AppendLine();
                // SpeedDownMode is written as true when the written speed differs from the recipe
                // speed by 1e-5 or more.
                s.AppendFormat("{0, -16} = {1:f8}", "SpeedDownMode", (Math.Abs(PlotSpeed - lPlotSpeed) < 0.00001) ? "false" : "true");
                s.AppendLine();
                // The Org lines hold the recipe values, which setParameter reads back into
                // OrgPlotSpeed, OrgPlotPitch and OrgOnLength.
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.OrgPlotSpeed), DataToString.DoubleToString(PlotSpeed, 8));
                s.AppendLine();
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.OrgPlotPitch), DataToString.DoubleToString(PlotPitch, 8));
                s.AppendLine();
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.OrgOnLength), DataToString.DoubleToString(OnLength, 8));
                s.AppendLine();
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.SfcSpeed), DataToString.DoubleToString(SfcSpeed, 8));
                s.AppendLine();
                s.AppendLine("##########");
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.PlotDirection), PlotDirection.ToString());
                s.AppendLine();
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.DataTransform), OblelorBoolConversion.ToOnOff(DataTransform));
                s.AppendLine();
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.BoardSize), BoardSize.ToString(4));
                s.AppendLine();

                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.TransformMode), TransformMode);
                s.AppendLine();
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.ThicknessMeasEnabled), ThicknessMeasEnabled);
                s.AppendLine();
                s.AppendFormat("{0, -16} = {1:f4}", Ptbl.GetID2Param((int)ID.ThicknessTolerance), ThicknessTolerance.Min);
                s.AppendLine();
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.HighPlot), HighPlot);
                s.AppendLine();

                if (!string.IsNullOrEmpty(IncludeUnitAreaFile))
                {
                    s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.IncludeUnitAreaFile), ToJobsRelativePathName(IncludeUnitAreaFile));
                }
                else
                {
                    s.AppendFormat("{0, -16} = none", Ptbl.GetID2Param((int)ID.IncludeUnitAreaFile));
                }
                s.AppendLine();

                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.StockEnable), StockEnable ? "on" : "off");
                s.AppendLine();

                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.StockDivision), StockDivision);
                s.AppendLine();
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.StockRepeatCount), StockRepeatCount);
                s.AppendLine();
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.StockBlockLength), StockBlockLength);
                s.AppendLine();
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.VecPlotPitch), DataToString.DoubleToString(VecPlotPitch, 8));
                s.AppendLine();

                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.ExpPower), ExpPower);
                s.AppendLine();

                // A second VecPlotPitch line, taken from the result when there is one; reading
                // assigns each line in turn, so this later value is the one kept.
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.VecPlotPitch), DataToString.DoubleToString((lPlot != null) ? lPlot.VecPlotPitch : VecPlotPitch, 8));
                s.AppendLine();

                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.EdacType), EdacType.ToString());
                s.AppendLine();
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.ML4orML8), ML4orML8.ToString());
                s.AppendLine();
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.ExposeCount), ExposeCount.ToString());
                s.AppendLine();
                s.AppendFormat("{0} = {1}", Ptbl.GetID2Param((int)ID.Filter), Filter);
                s.AppendLine();

                //  ML V1.46
                if (Bcfg.HeadCount == 7)
                {
                    s.AppendFormat("{0} = {1}, {2}, {3}, {4}, {5}, {6}, {7}", Ptbl.GetID2Param((int)ID.ChangePlaneSizeHeadCount),
                        ChangePlaneSizeHeadCount[0], ChangePlaneSizeHeadCount[1], ChangePlaneSizeHeadCount[2],
                        ChangePlaneSizeHeadCount[3], ChangePlaneSizeHeadCount[4], ChangePlaneSizeHeadCount[5],
                        ChangePlaneSizeHeadCount[6]);
                }
                else
                {
                    s.AppendFormat("{0} = ", Ptbl.GetID2Param((int)ID.ChangePlaneSizeHeadCount));
                    for (int cnt = 0; cnt < Bcfg.HeadCount; cnt++)
                    {
                        if (cnt > 0)
                        {
                            s.AppendFormat(",");
                        }
                        s.AppendFormat("{0}", ChangePlaneSizeHeadCount[cnt]);
                    }
                }
                s.AppendLine();

                for (int cnt = 0; cnt < Bcfg.HeadCount; cnt++)
                {
                    s.AppendFormat("{0} = {1}, {2}", Ptbl.GetID2Param((int)ID.MaskScroll), cnt, MaskScroll[cnt]);
                    s.AppendLine();
                }

                for (int cnt = 0; cnt < Bcfg.HeadCount; cnt++)
                {
                    s.AppendFormat("{0} = {1}, {2}", Ptbl.GetID2Param((int)ID.PlotMask), cnt, PlotMask[cnt]);
                    s.AppendLine();
                }
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.NumberingEnable), NumberingEnable);
                s.AppendLine();
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.BarcodeEnable), BarcodeEnable);
                s.AppendLine();

                // The LD power lines are written only for these machine types: the file name and
                // one LdPower line per head unless HeadCount is 12, and LdPowerRange for all four.
                if (Bcfg.MachineType == MachineType.PCBDI || Bcfg.MachineType == MachineType.FPDDI ||
                    Bcfg.MachineType == MachineType.EDDI || Bcfg.MachineType == MachineType.MLa)
                {
                    if (!(Bcfg.HeadCount == 12))
                    {
                        s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.LdPowerFileName), LdPowerFileName);
                        s.AppendLine();
                        for (int cnt = 0; cnt < Bcfg.HeadCount; cnt++)
                        {
                            s.AppendFormat("{0, -16} = {1}, {2}", Ptbl.GetID2Param((int)ID.LdPower), cnt, LdPower[cnt]);
                            s.AppendLine();
                        }
                    }
                    s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.LdPowerRange), LdPowerRange);
                    s.AppendLine();
                }
                return s.ToString();
            }
        }

        /// <summary>
        /// SFC使用時の一意なプレートに対してのプロット速度を取得する
        /// </summary>
        /// <returns>Plot速度[mm/sec]</returns>
        public double GetPlotSpeedBySfc()
        {
            // GetPlotConditions runs at the stored SfcSpeed, so callers set SfcSpeed first, as the
            // SFC writers do.
            PlotSpeedConditions plot = GetPlotConditions(SfcSpeed);
            // A failed calculation gives null, which clears PlotSpeedResult, so a save writes its
            // error line with the recipe's values; the recipe speed is returned.
            if (plot == null || PlotSpeedResult == null) PlotSpeedResult = plot;
            else PlotSpeedResult.CopyFrom(plot);
            // When both exist, the result is updated in place, so references to PlotSpeedResult
            // held elsewhere see the new values.
            return (plot != null) ? plot.PlotSpeed : PlotSpeed;
        }

        #region パブリック

        /// <summary>
        /// Parameter analysis.
        /// </summary>
        /// <param name="args">Token.</param>
        public void SetParameter(List<string> args)
        {
            try
            {
                // Public entry to the same parsing Read uses, for a token list built by the
                // caller.
                setParameter(args);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public bool IsTransformRegionZero(int row, int col)
        {
            // A region counts as unset when all four coordinates are within 1e-6 of zero, which is
            // the state a new OblelorRegionD starts in.
            if (Math.Abs(TransformRegion[row, col].Min.X) < errMargin &&
                Math.Abs(TransformRegion[row, col].Max.X) < errMargin &&
                Math.Abs(TransformRegion[row, col].Min.Y) < errMargin &&
                Math.Abs(TransformRegion[row, col].Max.Y) < errMargin)
            {
                // The row and column are not range-checked, so indexes outside the grid throw
                // IndexOutOfRangeException.
                return true;
            }
            else
            {
                return false;
            }
        }

        public string ToJobsRelativePathName(string fname)
        {
            int jobsIndex = indexOfJobs(fname);
            string lName = string.Empty;
            if (jobsIndex > 0)
            {
                string nameToken = fname.Substring(jobsIndex);
                lName = nameToken.Replace("\\", "/");
            }
            else
            {
                lName = fname.Replace("\\", "/");
            }
            return lName;
        }

        public void SetStockTableFile(StockTableFile stock)
        {
            // Stores a new StockTableFile built from the argument for the EDi stock calculation.
            stockTable = new StockTableFile(stock);
        }

        public void SetBootcfg(OblelorBootFile bootcfg)
        {
            // The caller's object is kept as it is, so later changes to it are seen here. The
            // per-head arrays are reallocated to HeadCount and their values lost, so this must run
            // before a Read whose head values should be kept.
            Bcfg = bootcfg;
            HCnt = Bcfg.HeadCount;
            ChangePlaneSizeHeadCount = new int[Bcfg.HeadCount];
            MaskScroll = new int[Bcfg.HeadCount];
            PlotMask = new string[Bcfg.HeadCount];
            for (int cnt = 0; cnt < Bcfg.HeadCount; cnt++)
            {
                // PlotMask starts as "none" for each head; ChangePlaneSizeHeadCount and MaskScroll
                // start at 0.
                PlotMask[cnt] = "none";
            }
        }

        public void SetLdFilePath(string path)
        {
            // An empty name is replaced by the default file name, and that name stays in
            // LdPowerFileName afterwards.
            if (LdPowerFileName == "")
            {
                LdPowerFileName = "DefLdPower.cfg";
            }
            // The file is looked for directly inside path; a missing file throws
            // McLibs.FileNotFoundException with the calculation alarm text.
            string filePath = path + Path.DirectorySeparatorChar + LdPowerFileName;
            if (!File.Exists(filePath))
            {
                throw new McLibs.FileNotFoundException(filePath + Alarm.DIM.CalcLdConstError);
            }

            using (StreamReader swriter = new StreamReader(filePath))
            {
                string read;
                // Lines with fewer than two tokens are skipped. Keys are matched case-sensitively,
                // and slots without a line in the file keep their earlier values.
                while ((read = swriter.ReadLine()) != null)
                {
                    try
                    {
                        List<string> token = OblelorStringToken.StrToken(read);
                        if (token == null || token.Count <= 1)
                        {
                            continue;
                        }
                        int tokenNum = token.Count;

                        if (token[0] == "LdPower")
                        {
                            // "LdPower" lines carry head number and power; a head number at or
                            // past the array length is dropped.
                            int headNo = OblelorParameterParser.GetInteger(token, 1);
                            double power = OblelorParameterParser.GetDouble(token, 2);
                            if (LdPower.Length > headNo)
                            {
                                LdPower[headNo] = power;
                            }
                        }
                        else if (token[0] == "Range")
                        {
                            // A "Range" line sets LdPowerRange; a later line overrides an earlier
                            // one.
                            LdPowerRange = OblelorParameterParser.GetDouble(token, 1);
                        }
                    }
                    catch
                    {
                        // Any failure while parsing a line surfaces as
                        // McLibs.FileNotFoundException with the parameter alarm text, naming the
                        // file.
                        throw new McLibs.FileNotFoundException(filePath + Alarm.DIM.CalcLdConstParamError);
                    }
                }
            }
        }

        public void SetHeadCount(int headCount)
        {
            // The new array holds 0.0 in every slot, not the -1 initialize uses. The SFC writers
            // index it up to Bcfg.HeadCount, so headCount must be at least that.
            HCnt = headCount;
            LdPower = new double[headCount];
        }

        /// <summary>
        /// Config Save.
        /// </summary>
        /// <param name="path">PATH for save file.</param>
        /// <param name="no">Multi plot number.</param>
        /// <param name="save">Save flag.</param>
        public void Save4Cfg(string path, int no, bool save)
        {
            // Like Save4Cfg(path) but records the plot number first.
            multiPlotNo = no;
            ForCfgSave = true;
            base.Save(path, ".cfg");
        }

        /// <summary>
        /// Config Save.
        /// </summary>
        /// <param name="path">PATH for save file.</param>
        /// <param name="no">Multi plot number and face.</param>
        public void Save4Cfg(string path, int no)
        {
            // The same number is used as plot number and as face, and ToString passes the face to
            // the table writers.
            multiPlotNo = no;
            ForCfgSave = true;
            FaceForCfgSave = no;
            base.Save(path, ".cfg");
        }

        /// <summary>
        /// Parameters for config of the given multi plot number with the plot conditions for the SFC speed.
        /// </summary>
        /// <returns>Parameters.</returns>
        private string ParamToStringMultiPlot(int no, double sfcSpeed)
        {
            StringBuilder s = new StringBuilder(512);
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.CFGTYPE), CFGTYPE_PLOT);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.ImageMode), ImageMode);
            s.AppendLine();

            // The chosen plot's filter, speed, on-length, head values, expose count, line type and
            // direction overwrite the single-plot fields and stay after the call. A plot with no
            // indexed PlotSpeed entry has 0 in its slot, so PlotSpeed becomes 0.
            Filter = MultiPlotFilter[no];
            PlotSpeed = MultiPlotSpeed[no];
            OnLength = MultiPlotOnLength[no];
            // Bounded by the PlotMask length, which is HeadCount after SetBootcfg and MAX_NUM_HEAD
            // before it. Per-plot mask slots never read hold null, which AppendFormat writes as
            // empty.
            for (int cnt = 0; cnt < PlotMask.Length; cnt++)
            {
                ChangePlaneSizeHeadCount[cnt] = MultiPlotChangePlaneSizeHeadCount[no, cnt];
                PlotMask[cnt] = MultiPlotMask[no, cnt];
                MaskScroll[cnt] = MultiPlotMaskScroll[no, cnt];
            }
            ExposeCount = MultiPlotExposeCount[no];
            ML4orML8 = MultiPlotML4orML8[no];
            // The slot is null unless a PlotDirection entry with that index was read; then the
            // single-plot direction stays. The value is copied, so the slot is not shared.
            if (MultiPlotDirection[no] != null) PlotDirection.CopyFrom(MultiPlotDirection[no]);

            // From here on the method follows ParamToStringBySFC, with the plot's values as the
            // recipe.
            SfcSpeed = sfcSpeed;
            GetPlotSpeedBySpeed();
            PlotSpeedConditions lPlot = PlotSpeedResult;

            // Fallback values when no result exists; the pitch is the shared PlotPitch because
            // there is no per-plot pitch.
            double lPlotSpeed = MultiPlotSpeed[no];
            double lPlotPitch = PlotPitch;
            double lOnLength = MultiPlotOnLength[no];
            if (lPlot != null)
            {
                s.AppendLine("# Changed Plot conditions");
                lPlotSpeed = lPlot.PlotSpeed;
                lPlotPitch = lPlot.PlotPitch;
                lOnLength = lPlot.OnLength;
                StockDivision = lPlot.StockDivision;
                StockRepeatCount = lPlot.StockRepeatCount;
                StockBlockLength = lPlot.StockBlockLength;
            }
            else
            {
                s.AppendLine("# Error New PlotCalculation");
            }

            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.PlotSpeed), DataToString.DoubleToString(lPlotSpeed, 8));
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.PlotPitch), DataToString.DoubleToString(lPlotPitch, 8));
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.OnLength), DataToString.DoubleToString(lOnLength, 8));
            s.AppendLine();

            // Without computed conditions the ratio is NaN in this comment line.
            double ratio = (lPlot != null) ? lPlot.SFCRatio(sfcSpeed) : double.NaN;
            s.AppendFormat("#{0, -16} = {1:f8}, Sfc = {2:f8}/{3:f8}", "SfcRatio", ratio, lPlotSpeed / (lPlotPitch * 1000.0), sfcSpeed);
            s.AppendLine();
            ratio = lPlotSpeed / PlotSpeed;
            s.AppendFormat("#{0, -16} = {1:f8}", "PlotSpeedRatio", ratio);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1:f8}", "SpeedRatioEnabled", (Math.Abs(1.0 - SpeedRatio) < 0.00001) ? "false" : "true");
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1:f8}", "SpeedDownMode", (Math.Abs(PlotSpeed - lPlotSpeed) < 0.00001) ? "false" : "true");
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.OrgPlotSpeed), DataToString.DoubleToString(PlotSpeed, 8));
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.OrgPlotPitch), DataToString.DoubleToString(PlotPitch, 8));
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.OrgOnLength), DataToString.DoubleToString(OnLength, 8));
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.SfcSpeed), DataToString.DoubleToString(SfcSpeed, 8));
            s.AppendLine();
            s.AppendLine("##########");
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.PlotDirection), PlotDirection.ToString());
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.DataTransform), OblelorBoolConversion.ToOnOff(DataTransform));
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.BoardSize), BoardSize.ToString(4));
            s.AppendLine();

            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.TransformMode), TransformMode);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.ThicknessMeasEnabled), ThicknessMeasEnabled);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1:f4}", Ptbl.GetID2Param((int)ID.ThicknessTolerance), ThicknessTolerance.Min);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.HighPlot), HighPlot);
            s.AppendLine();

            if (!string.IsNullOrEmpty(IncludeUnitAreaFile))
            {
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.IncludeUnitAreaFile), ToJobsRelativePathName(IncludeUnitAreaFile));
            }
            else
            {
                s.AppendFormat("{0, -16} = none", Ptbl.GetID2Param((int)ID.IncludeUnitAreaFile));
            }
            s.AppendLine();

            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.StockEnable), StockEnable ? "on" : "off");
            s.AppendLine();

            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.StockDivision), StockDivision);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.StockRepeatCount), StockRepeatCount);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.StockBlockLength), StockBlockLength);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.VecPlotPitch), DataToString.DoubleToString(VecPlotPitch, 8));
            s.AppendLine();

            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.ExpPower), ExpPower);
            s.AppendLine();

            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.VecPlotPitch), DataToString.DoubleToString((lPlot != null) ? lPlot.VecPlotPitch : VecPlotPitch, 8));
            s.AppendLine();

            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.EdacType), EdacType.ToString());
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.ML4orML8), ML4orML8.ToString());
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.ExposeCount), ExposeCount.ToString());
            s.AppendLine();
            s.AppendFormat("{0} = {1}", Ptbl.GetID2Param((int)ID.Filter), Filter);
            s.AppendLine();

            //  ML V1.46
            if (Bcfg.HeadCount == 7)
            {
                s.AppendFormat("{0} = {1}, {2}, {3}, {4}, {5}, {6}, {7}", Ptbl.GetID2Param((int)ID.ChangePlaneSizeHeadCount),
                    ChangePlaneSizeHeadCount[0], ChangePlaneSizeHeadCount[1], ChangePlaneSizeHeadCount[2],
                    ChangePlaneSizeHeadCount[3], ChangePlaneSizeHeadCount[4], ChangePlaneSizeHeadCount[5],
                    ChangePlaneSizeHeadCount[6]);
            }
            else
            {
                s.AppendFormat("{0} = ", Ptbl.GetID2Param((int)ID.ChangePlaneSizeHeadCount));
                for (int cnt = 0; cnt < Bcfg.HeadCount; cnt++)
                {
                    if (cnt > 0)
                    {
                        s.AppendFormat(",");
                    }
                    s.AppendFormat("{0}", ChangePlaneSizeHeadCount[cnt]);
                }
            }
            s.AppendLine();
            for (int cnt = 0; cnt < Bcfg.HeadCount; cnt++)
            {
                s.AppendFormat("{0} = {1}, {2}", Ptbl.GetID2Param((int)ID.MaskScroll), cnt, MaskScroll[cnt]);
                s.AppendLine();
            }

            for (int cnt = 0; cnt < Bcfg.HeadCount; cnt++)
            {
                s.AppendFormat("{0} = {1}, {2}", Ptbl.GetID2Param((int)ID.PlotMask), cnt, PlotMask[cnt]);
                s.AppendLine();
            }
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.NumberingEnable), NumberingEnable);
            s.AppendLine();
            s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.BarcodeEnable), BarcodeEnable);
            s.AppendLine();
            if (Bcfg.MachineType == MachineType.PCBDI || Bcfg.MachineType == MachineType.FPDDI ||
                Bcfg.MachineType == MachineType.EDDI || Bcfg.MachineType == MachineType.MLa)
            {
                if (!(Bcfg.HeadCount == 12))
                {
                    s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.LdPowerFileName), LdPowerFileName);
                    s.AppendLine();
                    for (int cnt = 0; cnt < Bcfg.HeadCount; cnt++)
                    {
                        s.AppendFormat("{0, -16} = {1}, {2}", Ptbl.GetID2Param((int)ID.LdPower), cnt, LdPower[cnt]);
                        s.AppendLine();
                    }
                }
                s.AppendFormat("{0, -16} = {1}", Ptbl.GetID2Param((int)ID.LdPowerRange), LdPowerRange);
                s.AppendLine();
            }

            return s.ToString();
        }


        public string PlotDataTableToString(int face)
        {
            StringBuilder s = new StringBuilder(512);
            // Empty slots are skipped; each filled slot is written as "PlotData = slot, path".
            for (int cnt = 0; cnt < PlotDataTable.Length; cnt++)
            {
                if (string.IsNullOrEmpty(PlotDataTable[cnt]))
                {
                    continue;
                }
                s.AppendFormat("{0, -16} = {1}, {2}",
                    Ptbl.GetID2Param((int)ID.PlotData), cnt, PlotDataTable[cnt]);
                s.AppendLine();
            }
            return s.ToString();
        }


        public string PlotDataTableToString4Config(int face)
        {
            // Each filled slot gets a PlotData line, mapped to a jobs-relative or "Data/" path as
            // in PlotDataToString4Config, and a BoardSize line.
            StringBuilder s = new StringBuilder(8192);
            for (int cnt = 0; cnt < PlotDataTable.Length; cnt++)
            {
                if (string.IsNullOrEmpty(PlotDataTable[cnt]))
                {
                    continue;
                }
                int jobsIndex = indexOfJobs(PlotDataTable[cnt]);
                string lPlotData = string.Empty;
                if (jobsIndex > 0)
                {
                    string pDataToken = PlotDataTable[cnt].Substring(jobsIndex);
                    lPlotData = pDataToken.Replace("\\", "/");
                }
                else
                {
                    if (!FileUtil.IsNameNone(PlotDataTable[cnt]))
                    {
                        lPlotData = "Data/" + FileUtil.Basename(PlotDataTable[cnt]);
                    }
                    else
                    {
                        lPlotData = "none";
                    }
                }
                s.AppendFormat("{0, -16} = {1}, {2}",
                    Ptbl.GetID2Param((int)ID.PlotData), cnt, lPlotData);
                s.AppendLine();

                // BoardSizeTable must be non-null and hold an entry for every filled PlotDataTable
                // slot, or this line throws.
                s.AppendFormat("{0, -16} = {1}, {2}, {3}, {4}",
                    Ptbl.GetID2Param((int)ID.BoardSize), cnt,
                    BoardSizeTable[cnt].Width, BoardSizeTable[cnt].Height, BoardSizeTable[cnt].Thick);
                s.AppendLine();
            }
            return s.ToString();
        }

        public string FileNamePathToStringLongData(int face)
        {
            StringBuilder s = new StringBuilder(512);
            // Writes "FileNamePath = slot, path" for each filled slot, using the plot data path
            // itself.
            for (int cnt = 0; cnt < PlotDataTable.Length; cnt++)
            {
                if (string.IsNullOrEmpty(PlotDataTable[cnt]))
                {
                    continue;
                }
                s.AppendFormat("{0, -16} = {1}, {2}",
                        Ptbl.GetID2Param((int)ID.FileNamePath), cnt, PlotDataTable[cnt]);
                s.AppendLine();
            }
            return s.ToString();
        }
        #endregion
    }

}
