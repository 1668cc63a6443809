/*
 * Reads and writes one board face's plot configuration as keyword lines, keeping the values in
 * fields inherited from OblelorPlotCfgFile plus a few declared here. The constructor builds Ptbl,
 * the keyword-to-ID table, and then sets defaults. setParameter takes one tokenized line, looks up
 * its first token in Ptbl and stores the value; ToString and the helper writers look up the same
 * IDs again to print the keywords, so reading and writing share one spelling. numRows and numCols
 * grow as grid keywords are read, and they bound the grid loops in the writers and in CopyFrom. A
 * non-null PlotDataTable, created by face-keyed PlotData lines, switches the plot and file-name
 * sections to a per-area format, and ForCfgSave chooses between recalculated, jobs-relative output
 * and plain output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using Oblelor.ReVectors;

using Oblelor.McLibs;
using Oblelor.McLibs.Values;
using PARAM_ID = Oblelor.RecipeFile.OblelorPlotCfgFile.ID;


namespace Oblelor.RecipeFile
{
    /// <summary>
    /// PlotData, SequenceNoData, FileNamePath, HolePos, TransformRegion, LdPower, MaskScroll and
    /// most other parameter fields are not declared here, so they come from OblelorPlotCfgFile.
    /// This subclass adds the face-aware parsing in setParameter, the writers that put a face name
    /// ("top" or "bottom") into each line, and a field-by-field CopyFrom.
    /// </summary>
    public class OblelorPlotCfgFileFace : OblelorPlotCfgFile
    {
        // 定数
        private const double errMargin = 1.0E-6;

        // cfgWrite用
        public string[,] ReportNameFullPath;    // レポートファイル名（フルパス）
        // ファイル名定数
        private readonly string CFGTYPE_PLOT = "Plot"; // Plotコンフィグファイル

        // DataPitch
        public double DataPitch = 1.0 / 1000.0;          // [mm/dot] プロット解像度
        /// <summary>
        /// initialize resets OutputReverse to false, and CopyFrom copies it. A file line sets it
        /// through OblelorParameterParser.ParseValue from the second or third token.
        /// AreaMaskPattern has a Ptbl entry but no setParameter case, so a file line for it is
        /// matched and then ignored. It still reaches the output through ParamToStringBySFC and
        /// CopyFrom.
        /// </summary>
        public bool OutputReverse = false;
        // 露光マスク（Vog2Cfg登録時XMLファイルから値セットして保持）
        public int AreaMaskPattern = 1;

        // 長編プロットデータ格納用配列
        public string[] PlotDataTable = null;

        //----------------------------------------
        // クラス内で使用
        //----------------------------------------
        // このクラスの名前
        private string MyName = string.Empty;
        // 面名称
        private string[] faceName = {
                                        "top",
                                        "bottom"
                                    };

        // REV表ファイル情報
        private Rdl2File rdl2File = null;

        private string plcSpeedMsg = string.Empty;

        //====================================================================================================
        // コンストラクタ
        //====================================================================================================
        /// <summary>コンストラクタ</summary>
        public OblelorPlotCfgFileFace()
            : base()
        {
            // Ptbl must exist before any line is parsed, because setParameter resolves every
            // keyword through it. initialize then allocates the grids that setParameter writes
            // into and fills them with their starting values.
            this.InitParamTable();
            this.initialize();
        }

        /// <summary>渡す・受け取るパラメータリストを生成して登録する</summary>
        protected override void InitParamTable()
        {
            // A new table replaces any earlier one. The names added below must match the file's
            // keywords exactly. The writers print the same names back through GetID2Param, so a
            // change to a name here changes both the accepted input and the produced output.
            this.Ptbl = new OblelorParameters();
            // 渡す・受け取るパラメータを登録
            this.Ptbl.Add("CfgType", (int)PARAM_ID.CfgType);
            this.Ptbl.Add("ImageMode", (int)PARAM_ID.ImageMode);
            this.Ptbl.Add("PlotSpeed", (int)PARAM_ID.PlotSpeed);
            this.Ptbl.Add("PlotPitch", (int)PARAM_ID.PlotPitch);
            this.Ptbl.Add("OnLength", (int)PARAM_ID.OnLength);
            this.Ptbl.Add("PlotData", (int)PARAM_ID.PlotData);
            this.Ptbl.Add("SequenceNoData", (int)PARAM_ID.SequenceNoData);
            this.Ptbl.Add("DataTransform", (int)PARAM_ID.DataTransform);
            this.Ptbl.Add("PlotDirection", (int)PARAM_ID.PlotDirection);
            this.Ptbl.Add("BoardSize", (int)PARAM_ID.BoardSize);
            this.Ptbl.Add("FileNamePath", (int)PARAM_ID.FileNamePath);
            // HoleNum has no case in setParameter. It is used only as the keyword that
            // HolePosToString prints in front of each cell's hole count.
            this.Ptbl.Add("HoleNum", (int)PARAM_ID.HoleNum);
            this.Ptbl.Add("HolePos", (int)PARAM_ID.HolePos);
            this.Ptbl.Add("TransformMode", (int)PARAM_ID.TransformMode);
            this.Ptbl.Add("ThicknessMeasEnabled", (int)PARAM_ID.ThicknessMeasEnabled);
            this.Ptbl.Add("ThicknessTolerance", (int)PARAM_ID.ThicknessTolerance);
            this.Ptbl.Add("HighPlot", (int)PARAM_ID.HighPlot);
            this.Ptbl.Add("EdacBuffer", (int)PARAM_ID.EdacBuffer);
            this.Ptbl.Add("TargetPower", (int)PARAM_ID.TargetPower);
            this.Ptbl.Add("TransformRegion", (int)PARAM_ID.TransformRegion);
            this.Ptbl.Add("DataPitch", (int)PARAM_ID.DataPitch);           
            this.Ptbl.Add("OutputReverse", (int)PARAM_ID.OutputReverse);
            this.Ptbl.Add("StockEnable", (int)PARAM_ID.StockEnable);
            this.Ptbl.Add("StockDivision", (int)PARAM_ID.StockDivision);
            this.Ptbl.Add("StockRepeatCount", (int)PARAM_ID.StockRepeatCount);
            this.Ptbl.Add("StockBlockLength", (int)PARAM_ID.StockBlockLength);
            this.Ptbl.Add("VecPlotPitch", (int)PARAM_ID.VecPlotPitch);
            this.Ptbl.Add("AreaMaskPattern", (int)PARAM_ID.AreaMaskPattern);
            this.Ptbl.Add("LdPowerFileName", (int)PARAM_ID.LdPowerFileName);
            // LdPower has no case in setParameter either. Its values come from initialize or
            // CopyFrom, and ParamToStringBySFC writes them as one line per index.
            this.Ptbl.Add("LdPower", (int)PARAM_ID.LdPower);
            this.Ptbl.Add("LdPowerRange", (int)PARAM_ID.LdPowerRange);
            this.Ptbl.Add("NumberingEnable", (int)PARAM_ID.NumberingEnable);
            this.Ptbl.Add("BarcodeEnable", (int)PARAM_ID.BarcodeEnable);
            this.Ptbl.Add("ReportNamePath", (int)PARAM_ID.ReportNamePath);
            this.Ptbl.Add("ReportNameFullPath", (int)PARAM_ID.ReportNameFullPath);
            this.Ptbl.Add("FontName", (int)PARAM_ID.FontName);
            this.Ptbl.Add("ML4orML8", (int)PARAM_ID.ML4orML8);
            this.Ptbl.Add("ExposeCount", (int)PARAM_ID.ExposeCount);
            this.Ptbl.Add("MaskScroll", (int)PARAM_ID.MaskScroll);

        }

        //====================================================================================================
        // default値セット
        //====================================================================================================
        /// <summary>default値(パラメータの初期値)セット</summary>
        protected override void initialize()
        {
            // With both counts at zero, the grid writers and CopyFrom touch no cells. A PlotData,
            // FileNamePath, HolePos or report line then raises the counts.
            this.numCols = 0;
            this.numRows = 0;
            this.ImageMode = "normal";
            this.PlotSpeed = 0.0;
            this.PlotPitch = 0.0;
            this.OnLength = 0.0;
            // The direction object created here is kept for the object's lifetime. Parsed values
            // are copied into it by CopyFrom, not by assigning a new object.
            this.PlotDirection = new OblelorPlotDirection(Oblelor.McLibs.Values.PlotDirection.NormalXy);
            // Every grid holds MaxDataRow x MaxDataCol cells, which matches the range checks in
            // setParameter.
            this.PlotData = new string[MaxDataRow, MaxDataCol];
            this.SequenceNoData = new string[MaxDataRow, MaxDataCol];
            this.FileNamePath = new string[MaxDataRow, MaxDataCol];
            this.HolePos = new AlignHoleInfo[MaxDataRow, MaxDataCol];
            this.ReportNamePath = new string[MaxDataRow, MaxDataCol];
            this.ReportNameFullPath = new string[MaxDataRow, MaxDataCol];
            // Every cell of the six grids starts as the text "none" or an empty AlignHoleInfo. A
            // grid cell that no line names is therefore written back as "none".
            for (int r = 0; r < MaxDataRow; r++)
                for (int c = 0; c < MaxDataCol; c++)
                {
                    this.PlotData[r, c] = "none";
                    this.SequenceNoData[r, c] = "none";
                    this.FileNamePath[r, c] = "none";
                    // Each cell gets its own AlignHoleInfo. HolePos lines append points to a cell,
                    // so cells must not share one instance.
                    this.HolePos[r, c] = new AlignHoleInfo();
                    this.ReportNamePath[r, c] = "none";
                    this.ReportNameFullPath[r, c] = "none";
                }
            this.DataTransform = false;
            // The default board is 600 by 500 with 0.5 as the third value. BoardSize lines copy
            // into this instance rather than replacing it.
            this.BoardSize = new BoardSizeD(600.0, 500.0, 0.5);
            this.TransformMode = "normal";
            this.ThicknessMeasEnabled = false;
            this.ThicknessTolerance = new OblelorRangeD(0.5);
            this.HighPlot = 3100;
            this.EdacBuffer = 8192;
            this.TargetPower = 0.0;
            // The speed result stays null until ParamToStringBySFC runs GetPlotSpeedBySpeed. Code
            // reading it must allow for null, as ParamToStringBySFC does.
            this.PlotSpeedResult = null;
            // The loop takes its bounds from the TransformRegion array itself. Every cell is
            // replaced with a new OblelorRegionD, so no region from an earlier load survives a
            // reset.
            for (int r = 0; r < this.TransformRegion.GetLength(0); r++)
                for (int c = 0; c < this.TransformRegion.GetLength(1); c++)
                    this.TransformRegion[r, c] = new OblelorRegionD();
            this.DataPitch = 1.0 / 1000.0;
            this.OutputReverse = false;
            this.StockEnable = false;
            this.StockDivision = 0;
            this.StockRepeatCount = 0;
            this.StockBlockLength = 0;
            this.VecPlotPitch = 0.0;
            this.AreaMaskPattern = 1;

            this.LdPowerFileName = string.Empty;
            // Every LdPower slot starts at -1.0. The array length is inherited, and
            // ParamToStringBySFC prints the first HCnt entries.
            for (int i = 0; i < this.LdPower.Length; i++)
            {
                this.LdPower[i] = -1.0;
            }

            this.LdPowerRange = 5.0;

            this.NumberingEnable = false;
            this.BarcodeEnable = false;

            // extParam, OutsideTransformRegion and PlotDataTable are cleared here. After a reset
            // the writers choose the grid format again until a face-keyed PlotData line recreates
            // the table.
            this.extParam.Clear();
            this.OutsideTransformRegion = null;
            this.PlotDataTable = null;

            this.FontName = string.Empty;
        }

        //====================================================================================================
        // 引数の値をセット
        //====================================================================================================
        protected override void setParameter(List<string> token)
        {
            // Each call handles one line: token[0] is the keyword and the rest are values. Many
            // cases accept two or three tokens and pick the value index with "tkn_Max == 2 ? 1 :
            // 2". For example, a keyword, a face name and a value give three tokens, so the value
            // is read from index 2. Lines with too few tokens are skipped without an error.
            // Negative numbers raise an Exception whose message is "keyword = value text".
            int tkn_Max;
            int row, col, mx;
            double wk;
            int PointCount;
            bool logicalValue = false;

            OblelorPlotDirection plotDir = null;
            BoardSizeD bsd = null;
            List<int> x_AreaType;

            try
            {
                // The list holds the single value 0 and is passed with each point that the HolePos
                // cases add during this call.
                x_AreaType = new List<int>();
                x_AreaType.Add(0);

                // タグ以下のパラメータの数取得
                tkn_Max = token.Count;
                // An empty token list leaves every field unchanged.
                if (tkn_Max <= 0)
                    return;

                // The case -1 branch shows that the lookup yields -1 for an unregistered keyword.
                // Registered IDs that have no case here, such as HoleNum, LdPower and
                // AreaMaskPattern, fall through the switch and change nothing.
                switch (this.Ptbl.GetParam2ID(token[0]))
                {
                    case (int)PARAM_ID.CfgType: // コンフィグファイルタイプ
                        // In ForceReadMode the type check is skipped. It is also skipped when the
                        // line has no value token. Otherwise any value other than "Plot" stops the
                        // load with BadFileFormatException, with MyName appended to the message.
                        if (!this.ForceReadMode)
                        {
                            if (2 > tkn_Max)
                                break;
                            if (token[1] != CFGTYPE_PLOT)
                                throw new BadFileFormatException("Is not plot config file format." + this.MyName);
                        }
                        break;
                    case (int)PARAM_ID.ImageMode:
                        if (tkn_Max < 2)
                            break;
                        this.ImageMode = getString(token, 1);
                        break;
                    case (int)PARAM_ID.PlotSpeed:
                        // Zero is accepted and only negative speeds are rejected. PlotPitch and
                        // OnLength below follow the same two- or three-token rule and the same
                        // sign check.
                        if (2 > tkn_Max)
                            break;
                        mx = tkn_Max == 2 ? 1 : 2;
                        wk = getDouble(token, mx);
                        if (wk < 0.0)
                            throw new Exception(token[0] + " = " + token[mx]);
                        this.PlotSpeed = wk;
                        break;
                    case (int)PARAM_ID.PlotPitch:
                        if (2 > tkn_Max)
                            break;
                        mx = tkn_Max == 2 ? 1 : 2;
                        wk = getDouble(token, mx);
                        if (wk < 0.0)
                            throw new Exception(token[0] + " = " + token[mx]);
                        this.PlotPitch = wk;
                        break;
                    case (int)PARAM_ID.OnLength:
                        if (2 > tkn_Max)
                            break;
                        mx = tkn_Max == 2 ? 1 : 2;
                        wk = getDouble(token, mx);
                        if (wk < 0.0)
                            throw new Exception(token[0] + " = " + token[mx]);
                        this.OnLength = wk;
                        break;
                    case (int)PARAM_ID.PlotData:         // プロットデータ保存名
                        // PlotData has four forms. Two or three tokens write cell (0,0) and reset
                        // the grid to 1 by 1, even when larger counts were already set. Four
                        // tokens are either face, area and path, or row, column and path. Five
                        // tokens are face, row, column and path.
                        if (tkn_Max == 2)
                        {
                            this.PlotData[0, 0] = this.getPathName(token, 1);
                            this.numCols = 1;
                            this.numRows = 1;
                        }
                        else if (tkn_Max == 3)
                        {
                            this.PlotData[0, 0] = this.getPathName(token, 2);
                            this.numCols = 1;
                            this.numRows = 1;
                        }
                        else if (tkn_Max == 4)
                        {
                            // A face word in the second token selects the per-area table. The
                            // 30-slot array is created on the first such line, and the area number
                            // read next must lie between 0 and 29 to index it.
                            if (token[1] == "top" || token[1] == "bottom")
                            {
                                row = 1;    // 行数
                                col = 1;    // 列数

                                if (this.PlotDataTable == null)
                                {
                                    this.PlotDataTable = new string[30];
                                }
                                mx = this.getInteger(token, 2);  // (3)エリア
                                this.PlotDataTable[mx] = this.getPathName(token, 3);

                            }
                            else
                            {
                                // Both indices are checked against MaxDataRow and MaxDataCol
                                // before the store. An index outside the range stops the load with
                                // a message that names the axis and the value.
                                row = this.getInteger(token, 1);    // 行数
                                col = this.getInteger(token, 2);    // 列数
                                if (row < 0 || row >= MaxDataRow) throw new Exception("PlotData Row=" + row.ToString());
                                if (col < 0 || col >= MaxDataCol) throw new Exception("PlotData Column=" + col.ToString());
                                this.PlotData[row, col] = this.getPathName(token, 3);
                            }
                            // The counts only grow. For example, with numCols = 1, a line for
                            // column 3 gives numCols = 4, and a later line for column 0 leaves it
                            // at 4.
                            this.numCols = this.numCols <= col ? col + 1 : this.numCols;
                            this.numRows = this.numRows <= row ? row + 1 : this.numRows;


                        }
                        else if (tkn_Max == 5)
                        {
                            // The five-token form skips the face word at index 1 and takes row,
                            // column and path from indices 2 to 4.
                            row = this.getInteger(token, 2);    // 行数
                            col = this.getInteger(token, 3);    // 列数
                            if (row < 0 || row >= MaxDataRow) throw new Exception("PlotData Row=" + row.ToString());
                            if (col < 0 || col >= MaxDataCol) throw new Exception("PlotData Column=" + col.ToString());
                            this.PlotData[row, col] = this.getPathName(token, 4);
                            this.numCols = this.numCols <= col ? col + 1 : this.numCols;
                            this.numRows = this.numRows <= row ? row + 1 : this.numRows;
                        }
                        break;
                    case (int)PARAM_ID.SequenceNoData:    // シーケンス番号データ保存名
                        // Only the one-cell forms touch the counts here. A SequenceNoData cell
                        // named by a four- or five-token line therefore counts only if another
                        // keyword has already raised numRows and numCols far enough. Otherwise
                        // CopyFrom does not reach it.
                        if (tkn_Max == 2)
                        {
                            this.SequenceNoData[0, 0] = this.getPathName(token, 1);
                            this.numCols = 1;
                            this.numRows = 1;
                        }
                        else if (tkn_Max == 3)
                        {
                            this.SequenceNoData[0, 0] = this.getPathName(token, 2);
                            this.numCols = 1;
                            this.numRows = 1;
                        }
                        else if (tkn_Max == 4)
                        {
                            row = this.getInteger(token, 1);    // 行数
                            col = this.getInteger(token, 2);    // 列数
                            if (row < 0 || row >= MaxDataRow) throw new Exception("SequenceNoData Row=" + row.ToString());
                            if (col < 0 || col >= MaxDataCol) throw new Exception("SequenceNoData Column=" + col.ToString());
                            this.SequenceNoData[row, col] = this.getPathName(token, 3);
                        }
                        else if (tkn_Max == 5)
                        {
                            row = this.getInteger(token, 2);    // 行数
                            col = this.getInteger(token, 3);    // 列数
                            if (row < 0 || row >= MaxDataRow) throw new Exception("SequenceNoData Row=" + row.ToString());
                            if (col < 0 || col >= MaxDataCol) throw new Exception("SequenceNoData Column=" + col.ToString());
                            this.SequenceNoData[row, col] = this.getPathName(token, 4);
                        }
                        break;
                    case (int)PARAM_ID.FileNamePath:
                        // FileNamePath follows the same forms as SequenceNoData. Its row and
                        // column forms also leave numRows and numCols unchanged, so
                        // FileNamePathToString writes only the cells inside bounds that other
                        // keywords have set.
                        if (tkn_Max == 2)
                        {
                            this.FileNamePath[0, 0] = this.getPathName(token, 1);
                            this.numCols = 1;
                            this.numRows = 1;
                        }
                        else if (tkn_Max == 3)
                        {
                            this.FileNamePath[0, 0] = this.getPathName(token, 2);
                            this.numCols = 1;
                            this.numRows = 1;
                        }
                        else if (tkn_Max == 4)
                        {
                            if (this.PlotDataTable != null)
                            {
                            }
                            else
                            {
                                row = this.getInteger(token, 1);    // 行数
                                col = this.getInteger(token, 2);    // 列数
                                if (row < 0 || row >= MaxDataRow) throw new Exception("FileNamePath Row=" + row.ToString());
                                if (col < 0 || col >= MaxDataCol) throw new Exception("FileNamePath Column=" + col.ToString());
                                this.FileNamePath[row, col] = this.getPathName(token, 3);
                            }
                        }
                        else if (tkn_Max == 5)
                        {
                            //---------------------------------------
                            // [row][col]行列指定
                            //---------------------------------------
                            row = this.getInteger(token, 2);    // 行数
                            col = this.getInteger(token, 3);    // 列数
                            if (row < 0 || row >= MaxDataRow) throw new Exception("FileNamePath Row=" + row.ToString());
                            if (col < 0 || col >= MaxDataCol) throw new Exception("FileNamePath Column=" + col.ToString());
                            this.FileNamePath[row, col] = this.getPathName(token, 4);
                        }
                        break;
                    case (int)PARAM_ID.DataTransform:
                        // logicalValue is one local shared by every boolean case in this call.
                        // Each case reads it right after its own ParseValue call.
                        if (tkn_Max < 2)
                            break;
                        mx = tkn_Max == 2 ? 1 : 2;

                        OblelorParameterParser.ParseValue(token[0], token[mx], ref logicalValue);
                        this.DataTransform = logicalValue;
                        break;
                    case (int)PARAM_ID.PlotDirection:
                        // The direction is parsed into a new local object, and its value is then
                        // copied into the existing PlotDirection instance.
                        if (tkn_Max < 2)
                            break;
                        mx = tkn_Max == 2 ? 1 : 2;
                        OblelorParameterParser.ParseValue(token[mx], ref plotDir);
                        this.PlotDirection.CopyFrom(plotDir);
                        break;
                    case (int)PARAM_ID.BoardSize:
                        // Four tokens go to the parser as a whole list. Five or more tokens use
                        // the strings at indices 2 to 4, after the face word, and ignore the rest.
                        // Two or three tokens leave BoardSize unchanged.
                        if (tkn_Max == 4)
                        {
                            OblelorParameterParser.ParseValue(token, ref bsd);
                            this.BoardSize.CopyFrom(bsd);
                        }
                        else if(tkn_Max >= 5 )
                        {
                            bsd = new BoardSizeD(token[2], token[3], token[4]);
                            this.BoardSize.CopyFrom(bsd);
                         }
                        break;
                    case (int)PARAM_ID.HolePos:      // [row][col]行列指定 + global座標系
                        // Each HolePos line adds one point. Repeated lines for the same cell add
                        // up until initialize creates fresh AlignHoleInfo objects. Three tokens
                        // give x and y for cell (0,0) and reset the grid to 1 by 1. Five tokens
                        // give row, column, x and y. Four tokens change nothing.
                        if (tkn_Max == 3)
                        {
                            this.HolePos[0, 0].AddPosition(new OblelorPointD(this.getDouble(token, 1), this.getDouble(token, 2)), x_AreaType);
                            this.numCols = 1;
                            this.numRows = 1;
                        }
                        else if (tkn_Max == 5)
                        {
                            row = this.getInteger(token, 1);    // 行数
                            col = this.getInteger(token, 2);    // 列数
                            if (row < 0 || row >= MaxDataRow) throw new Exception("HolePos Row=" + row.ToString());
                            if (col < 0 || col >= MaxDataCol) throw new Exception("HolePos Column=" + col.ToString());
                            this.HolePos[row, col].AddPosition(new OblelorPointD(this.getDouble(token, 3), this.getDouble(token, 4)), x_AreaType);
                        }
                        break;

                    case (int)PARAM_ID.TransformMode:
                        // Any word other than the two matched ones, including an empty one,
                        // becomes "normal". The stored value is always one of the three literals,
                        // not the text from the file.
                        if (tkn_Max < 2)
                            break;
                        mx = tkn_Max == 2 ? 1 : 2;
                        string modeWord = getString(token, mx);
                        if (Oblelor.McLibs.CompareString.Lower(modeWord, "linear")) this.TransformMode = "linear";
                        else if (Oblelor.McLibs.CompareString.Lower(modeWord, "any")) this.TransformMode = "any";
                        else this.TransformMode = "normal";
                        break;
                    case (int)PARAM_ID.ThicknessMeasEnabled:
                        // Only an exact two-token line is read, which matches the faceless
                        // "keyword = value" line that ParamToStringBySFC writes.
                        if (tkn_Max == 2)
                        {
                            OblelorParameterParser.ParseValue(token[0], token[1], ref logicalValue);
                            this.ThicknessMeasEnabled = logicalValue;
                        }
                        break;
                    case (int)PARAM_ID.ThicknessTolerance:
                        if (2 > tkn_Max)
                            break;
                        // The tolerance always comes from index 1, whatever the token count. A new
                        // OblelorRangeD is built from that one number and replaces the old range.
                        wk = this.getDouble(token, 1);
                        if (wk < 0.0)
                            throw new Exception(token[0] + " = " + token[1]);
                        this.ThicknessTolerance = new OblelorRangeD(wk);
                        break;
                    case (int)PARAM_ID.HighPlot:
                        if (2 > tkn_Max)
                            break;
                        // HighPlot and EdacBuffer both read index 1 and accept any non-negative
                        // integer, zero included.
                        mx = this.getInteger(token, 1);
                        if (mx < 0)
                            throw new Exception(token[0] + " = " + token[1]);
                        this.HighPlot = mx;
                        break;
                    case (int)PARAM_ID.EdacBuffer:
                        if (2 > tkn_Max)
                            break;
                        mx = this.getInteger(token, 1);
                        if (mx < 0)
                            throw new Exception(token[0] + " = " + token[1]);
                        this.EdacBuffer = mx;
                        break;
                    case (int)PARAM_ID.TargetPower:
                        if (2 > tkn_Max)
                            break;
                        wk = this.getDouble(token, 1);
                        if (wk < 0.0)
                            throw new Exception(token[0] + " = " + token[1]);
                        this.TargetPower = wk;
                        break;
                    case (int)PARAM_ID.TransformRegion:
                        // The region needs seven tokens: name, row, col and four coordinates.
                        if (7 > tkn_Max)
                            break;
                        row = this.getInteger(token, 1);    // 行数
                        col = this.getInteger(token, 2);    // 列数
                        if (row < -1 || row >= MaxDataRow)
                        {
                            throw new Exception("TransformRegion Row=" + row.ToString());
                        }
                        if (col < -1 || col >= MaxDataCol)
                        {
                            throw new Exception("TransformRegion Column=" + col.ToString());
                        }
                        if (row == -1 && col == -1)
                        {
                            this.OutsideTransformRegion = new OblelorRegionD(token[3], token[4], token[5], token[6]);
                        }
                        else
                        {
                            this.TransformRegion[row, col] = new OblelorRegionD(token[3], token[4], token[5], token[6]);
                        }
                        break;

                    case (int)PARAM_ID.NumberingEnable:
                        if (2 > tkn_Max)
                        {
                            break;
                        }
                        // The flag is read from index 1, so a faceless line like the one
                        // ParamToStringBySFC writes gives a two-token list.
                        this.NumberingEnable = this.getBoolean(token, 1);
                        break;
                    case (int)PARAM_ID.BarcodeEnable:
                        if (2 > tkn_Max)
                        {
                            break;
                        }
                        this.BarcodeEnable = this.getBoolean(token, 1);
                        break;
                    case -1:    // ...といいたいところだが一応ほかの文字はすべて拡張文字として扱う
                        // A lone token that begins with '@' is kept without its first character in
                        // extParam. ExtParamToString writes these entries at the end of ToString's
                        // output. Other unrecognised lines are dropped.
                        if (tkn_Max == 1)
                        {
                            if (token[0][0] == '@')
                            {
                                this.extParam.Add(token[0].Substring(1)); // 薄め済み文字取得
                            }
                        }
                        break;
                    case (int)PARAM_ID.DataPitch:
                        if (2 > tkn_Max)
                            break;
                        mx = tkn_Max == 2 ? 1 : 2;
                        wk = this.getDouble(token, mx);
                        // Unlike the other numeric keys, DataPitch rejects zero as well as
                        // negative values. The default is 0.001 mm per dot.
                        if (wk <= 0.0)
                        {
                            throw new Exception(token[0] + " = " + token[mx]);
                        }
                        this.DataPitch = wk;
                        break;

                    case (int)PARAM_ID.OutputReverse:
                        if (2 > tkn_Max)
                            break;
                        mx = tkn_Max == 2 ? 1 : 2;

                        OblelorParameterParser.ParseValue(token[0], token[mx], ref logicalValue);
                        this.OutputReverse = logicalValue;
                        break;
                    case (int)PARAM_ID.StockEnable:
                        // StockEnable uses the same shared-boolean pattern as DataTransform. The
                        // stock count keys that follow accept non-negative integers from the
                        // second or third token.
                        if (2 > tkn_Max)
                            break;
                        mx = tkn_Max == 2 ? 1 : 2;

                        OblelorParameterParser.ParseValue(token[0], token[mx], ref logicalValue);
                        this.StockEnable = logicalValue;
                        break;

                    case (int)PARAM_ID.StockDivision:
                        if (2 > tkn_Max)
                            break;
                        mx = tkn_Max == 2 ? 1 : 2;
                        PointCount = this.getInteger(token, mx);
                        if (PointCount < 0)
                            throw new Exception(token[0] + " = " + token[mx]);
                        this.StockDivision = PointCount;
                        break;

                    case (int)PARAM_ID.StockRepeatCount:
                        if (2 > tkn_Max)
                            break;
                        mx = tkn_Max == 2 ? 1 : 2;
                        PointCount = this.getInteger(token, mx);
                        if (PointCount < 0)
                            throw new Exception(token[0] + " = " + token[mx]);
                        this.StockRepeatCount = PointCount;
                        break;

                    case (int)PARAM_ID.StockBlockLength:
                        if (2 > tkn_Max)
                            break;
                        mx = tkn_Max == 2 ? 1 : 2;
                        PointCount = this.getInteger(token, mx);
                        if (PointCount < 0)
                            throw new Exception(token[0] + " = " + token[mx]);
                        this.StockBlockLength = PointCount;
                        break;
                    case (int)PARAM_ID.VecPlotPitch:
                        if (2 > tkn_Max)
                            break;
                        mx = tkn_Max == 2 ? 1 : 2;
                        // VecPlotPitch accepts zero. ParamToStringBySFC writes it back with
                        // DoubleToString using 16 as the digit argument.
                        wk = this.getDouble(token, mx);
                        if (wk < 0.0)
                        {
                            throw new Exception(token[0] + " = " + token[mx]);
                        }
                        this.VecPlotPitch = wk;
                        break;

                    case (int)PARAM_ID.LdPowerFileName:
                        // The name is stored as the raw token text, without getPathName. Any count
                        // other than two or three tokens throws. The message repeats every token,
                        // each followed by a comma; for example, ["A","B","C","D"] gives
                        // "A=A,B,C,D,".
                        if (2 == tkn_Max)
                        {
                            this.LdPowerFileName = token[1];  // 薄め済み文字取得
                        }
                        else if (token.Count == 3)
                        {
                            this.LdPowerFileName = token[2];  // 薄め済み文字取得
                        }
                        else
                        {
                            string msg = string.Empty;

                            for (int i = 0; i < token.Count; i++)
                            {
                                msg += token[i];
                                msg += ",";
                            }
                            throw new Exception(token[0] + "=" + msg);
                        }
                        break;

                    case (int)PARAM_ID.LdPowerRange:
                        // The range is parsed with OblelorParameterParser.GetDouble and is not
                        // sign-checked. A wrong token count raises the same comma-joined message
                        // as LdPowerFileName.
                        if (token.Count == 2)
                        {
                            this.LdPowerRange = OblelorParameterParser.GetDouble(token, 1);
                        }
                        else if (token.Count == 3)
                        {
                            this.LdPowerRange = OblelorParameterParser.GetDouble(token, 2);
                        }
                        else
                        {
                            string msg = string.Empty;

                            for (int i = 0; i < token.Count; i++)
                            {
                                msg += token[i];
                                msg += ",";
                            }
                            throw new Exception(token[0] + "=" + msg);
                        }
                        break;

                    case (int)PARAM_ID.ReportNamePath: // レポート名
                        // The one-cell forms write (0,0) without touching the counts. The
                        // four-token row and column form grows numRows and numCols like PlotData.
                        // Five tokens change nothing here.
                        if (tkn_Max == 2)
                        {
                            this.ReportNamePath[0, 0] = this.getPathName(token, 1);
                        }
                        else if (tkn_Max == 3)
                        {
                            this.ReportNamePath[0, 0] = this.getPathName(token, 2);
                        }
                        else if (tkn_Max == 4)
                        {
                            row = this.getInteger(token, 1);    // 行数
                            col = this.getInteger(token, 2);    // 列数
                            if (row < 0 || row >= MaxDataRow) throw new Exception("ReportNamePath Row=" + row.ToString());
                            if (col < 0 || col >= MaxDataCol) throw new Exception("ReportNamePath Column=" + col.ToString());
                            this.ReportNamePath[row, col] = this.getPathName(token, 3);
                            this.numCols = this.numCols <= col ? col + 1 : this.numCols;
                            this.numRows = this.numRows <= row ? row + 1 : this.numRows;

                        }
                        break;
                    case (int)PARAM_ID.ReportNameFullPath: // レポートファイル名（フルパス）
                        // This case mirrors ReportNamePath for the full-path grid, including the
                        // count growth in its four-token form.
                        if (tkn_Max == 2)
                        {
                            this.ReportNameFullPath[0, 0] = this.getPathName(token, 1);
                        }
                        else if (tkn_Max == 3)
                        {
                            this.ReportNameFullPath[0, 0] = this.getPathName(token, 2);
                        }
                        else if (tkn_Max == 4)
                        {
                            row = this.getInteger(token, 1);    // 行数
                            col = this.getInteger(token, 2);    // 列数
                            if (row < 0 || row >= MaxDataRow) throw new Exception("ReportNameFullPath Row=" + row.ToString());
                            if (col < 0 || col >= MaxDataCol) throw new Exception("ReportNameFullPath Column=" + col.ToString());
                            this.ReportNameFullPath[row, col] = this.getPathName(token, 3);
                            this.numCols = this.numCols <= col ? col + 1 : this.numCols;
                            this.numRows = this.numRows <= row ? row + 1 : this.numRows;

                        }
                        break;

                    case (int)PARAM_ID.FontName:	// バーコードフォント名
                        // The font name is passed through getPathName. Two or three tokens are
                        // accepted, and other counts leave the name unchanged.
                        if (tkn_Max == 2)
                        {
                            this.FontName = this.getPathName(token, 1);
                        }
                        else if (tkn_Max == 3)
                        {
                            this.FontName = this.getPathName(token, 2);
                        }
                        break;

                    case (int)PARAM_ID.ML4orML8:
                        // Only a two-token line is read. A word that matches neither ML8 nor ML4
                        // leaves the current value unchanged.
                        if (tkn_Max == 2)
                        {
                            string wordW = this.getString(token, 1);
                            if (Oblelor.McLibs.CompareString.Lower(wordW, "ML8"))
                            {
                                this.ML4orML8 = McLibs.Values.ML4orML8.ML8;
                            }
                            else if (Oblelor.McLibs.CompareString.Lower(wordW, "ML4"))
                            {
                                this.ML4orML8 = McLibs.Values.ML4orML8.ML4;
                            }
                        }
                        break;

                    case (int)PARAM_ID.ExposeCount:
                        if (tkn_Max == 2)
                        {
                            // ExposeCount takes the integer at index 1 with no range check.
                            this.ExposeCount = this.getInteger(token, 1);
                        }
                        break;
                    case (int)PARAM_ID.MaskScroll:
                        if (tkn_Max == 3)
                        {
                            // The first value is an index into MaskScroll and must lie within that
                            // array's length. The second value is stored at that index.
                            int mask = this.getInteger(token, 1);
                            this.MaskScroll[mask] = this.getInteger(token, 2);
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        //====================================================================================================
        //----------------------------------------------------------------------------------------------------
        // 値の保存
        //----------------------------------------------------------------------------------------------------
        //====================================================================================================
        /// <summary>値の保存</summary>
        /// <param name="swriter">ファイル書き込みストリーム</param>
        protected override void storeParameters(StreamWriter swriter)
        {
            // A null writer writes nothing. The whole file body comes from ToString, so any format
            // change belongs in the writers it calls.
            if (swriter != null)
            {
                swriter.Write(this.ToString());
            }
        }

        //====================================================================================================
        //----------------------------------------------------------------------------------------------------
        // クラスをstringに変換
        //----------------------------------------------------------------------------------------------------
        //====================================================================================================
        public override string ToString()
        {
            // The builder starts at 2048 characters and grows as needed. FaceForCfgSave indexes
            // faceName, so it must be 0 or 1.
            StringBuilder strB = new StringBuilder(2048);
            // The save branch calls ParamToStringBySFC. That call sets SfcSpeed and recomputes
            // PlotSpeedResult, so ToString with ForCfgSave set changes object state.
            int faceInt = this.FaceForCfgSave;
            // 書き込み
            if (this.ForCfgSave)
            {
                // cfgを保存する際の項目の値
                strB.Append(this.ParamToStringBySFC(this.SfcSpeed, faceInt));
                // プロットデータ
                if (this.PlotDataTable != null)
                {
                    // 16kb対応
                    strB.Append(this.PlotDataTableToString4Config(faceInt));
                }
                else
                {
                    // 16kb非対応
                    strB.Append(this.PlotDataToString4Config(faceInt));
                }

                // The save format writes the recalculated parameters, plot paths cut down to their
                // jobs-relative part, and report names with the full path quoted.
                strB.Append(this.ReportNameToString4Config(faceInt));
            }
            else
            {
                // cfgファイルはここを退避ファイルとして利用
                strB.Append(this.ParamToString());

                // プロットデータ
                if (this.PlotDataTable != null)
                {
                    // 16kb対応
                    strB.Append(this.PlotDataTableToString(faceInt));
                }
                else
                {
                    // 16kb非対応
                    strB.Append(this.PlotDataToString(faceInt));
                }
                // The plain branch writes ParamToString's parameters and plot and report paths
                // exactly as stored.
                strB.Append(this.ReportNameToString(faceInt));
            }

            // Both branches end with the file-name section. With a PlotDataTable, that section
            // repeats the table's paths under the FileNamePath keyword and ignores the
            // FileNamePath grid.
            if (this.PlotDataTable != null)
            {
                // 16kb対応
                strB.Append(this.FileNamePathToStringLongData(faceInt));
            }
            else
            {
                // 従来どおり
                strB.Append(this.FileNamePathToString(faceInt));
            }
            // The extension lines come last, after every keyword line.
            strB.Append(this.ExtParamToString());
            return strB.ToString();
        }
        //====================================================================================================
        /// <summary>プロットデータをstringに変換</summary>
        /// <remarks></remarks>
        public string PlotDataToString(int face)
        {
            // Cells are written row by row, one line each, and only within numRows by numCols.
            // "{0, -16}" pads the keyword to 16 characters, so cell (0,1) of the top face gives
            // "PlotData         = top, 0, 1, a.dat".
            StringBuilder strB = new StringBuilder(512);

            for (int i = 0; i < this.numRows; i++)
                for (int j = 0; j < this.numCols; j++)
                {
                    strB.AppendFormat("{0, -16} = {1}, {2}, {3}, {4}",

                                            this.Ptbl.GetID2Param((int)PARAM_ID.PlotData),
                                            this.faceName[face], i, j,
                                            this.PlotData[i, j]);
                    strB.AppendLine();
                }
            return strB.ToString();
        }

        /// <summary>プロットデータをstringに変換(PlotDataTable有り)　16kb対応</summary>
        /// <remarks></remarks>
        public string PlotDataTableToString(int face)
        {
            // Empty or null slots are skipped. The slot index is written as the area number, which
            // produces the four-token face form that setParameter reads back into the table.
            StringBuilder strB = new StringBuilder(512);

            for (int i = 0; i < this.PlotDataTable.Length; i++)
            {
                if (string.IsNullOrEmpty(this.PlotDataTable[i]))
                {
                    continue;
                }
                strB.AppendFormat("{0, -16} = {1}, {2}, {3}", this.Ptbl.GetID2Param((int)PARAM_ID.PlotData), this.faceName[face],
                                                           i, this.PlotDataTable[i]);
                strB.AppendLine();
            }
            return strB.ToString();
        }


        /// <summary>レポートファイル名をstringに変換</summary>
        /// <remarks></remarks>
        public string ReportNameToString(int face)
        {
            // Only cell (0,0) of each report grid is written, whatever numRows and numCols are.
            StringBuilder strB = new StringBuilder(512);

            int r = 0;
            int c = 0;

            #region レポートファイル名(生ファイル名)
            strB.AppendFormat("{0, -16} = {1}, {2}", this.Ptbl.GetID2Param((int)PARAM_ID.ReportNamePath), this.faceName[face],
                                                   this.ReportNamePath[r, c]);
            strB.AppendLine();
            #endregion

            #region レポートファイル名（フルパス）
            strB.AppendFormat("{0, -16} = {1}, {2}", this.Ptbl.GetID2Param((int)PARAM_ID.ReportNameFullPath), this.faceName[face],
                                                   this.ReportNameFullPath[r, c]);
            strB.AppendLine();
            #endregion

            return strB.ToString();
        }

        private int indexOfJobs(string path)
        {
            // The match ignores case because the text is lowercased first. The result is a
            // position in the original path, or -1 when "jobs" does not appear.
            return path.ToLower().IndexOf("jobs");
        }
        /// <summary>プロットデータをstringに変換　cfg保存用</summary>
        /// <remarks></remarks>
        public string PlotDataToString4Config(int face)
        {
            StringBuilder strB = new StringBuilder(512);

            for (int i = 0; i < this.numRows; i++)
                for (int j = 0; j < this.numCols; j++)
                {
                    // Callers keep only positions greater than 0. A path that starts with "jobs"
                    // (position 0) takes the same branch as a path with no match.
                    int idx = this.indexOfJobs(this.PlotData[i, j]);
                    string jobsPath = string.Empty;
                    if (idx > 0)
                    {
                        // Substring works on the original text, so the case is kept. For example,
                        // "C:\Work\Jobs\J1\a.dat" has the match at position 8, gives
                        // "Jobs\J1\a.dat", and is written as "Jobs/J1/a.dat".
                        string wk = this.PlotData[i, j].Substring(idx);
                        jobsPath = wk.Replace("\\", "/");
                    }
                    else
                    {
                        // Without a usable match, a real name is reduced through FileUtil.Basename
                        // and prefixed with "Data/". A name that FileUtil.IsNameNone accepts is
                        // written as "none".
                        if (!FileUtil.IsNameNone(this.PlotData[i, j]))
                        {
                            jobsPath = "Data/" + FileUtil.Basename(this.PlotData[i, j]);
                        }
                        else
                        {
                            jobsPath = "none";
                        }
                    }
                    strB.AppendFormat("{0, -16} = {1}, {2}, {3}, {4}",
                                            this.Ptbl.GetID2Param((int)PARAM_ID.PlotData),
                                            this.faceName[face], i, j,
                                            jobsPath);
                    strB.AppendLine();
                }
            return strB.ToString();
        }
        /// <summary>レポートファイル名をstringに変換</summary>
        /// <remarks></remarks>
        public string ReportNameToString4Config(int face)
        {
            StringBuilder strB = new StringBuilder(512);

            int r = 0;
            int c = 0;

            #region レポートファイル名(生ファイル名)
            // The report name follows the same jobs-relative rule as the plot paths, but the
            // fallback prefix is "info/" instead of "Data/".
            int idx = this.indexOfJobs(this.ReportNamePath[r, c]);
            string jobsPath = string.Empty;
            if (idx > 0)
            {
                string wk = this.ReportNamePath[r, c].Substring(idx);
                jobsPath = wk.Replace("\\", "/");
            }
            else
            {
                if (!FileUtil.IsNameNone(this.ReportNamePath[r, c]))
                {
                    jobsPath = "info/" + FileUtil.Basename(this.ReportNamePath[r, c]);
                }
                else
                {
                    jobsPath = "none";
                }
            }
            strB.AppendFormat("{0, -16} = {1}, {2}", this.Ptbl.GetID2Param((int)PARAM_ID.ReportNamePath), this.faceName[face],
                                                   jobsPath);
            strB.AppendLine();
            #endregion

            #region レポートファイル名（フルパス）
            // In this save format the full path is wrapped in double quotes. ReportNameToString
            // writes it without quotes.
            strB.AppendFormat("{0, -16} = {1}, \"{2}\"", this.Ptbl.GetID2Param((int)PARAM_ID.ReportNameFullPath), this.faceName[face],
                                                   this.ReportNameFullPath[r, c]);
            strB.AppendLine();
            #endregion

            return strB.ToString();
        }

        /// <summary>プロットデータをstringに変換(PlotDataTable有り)　16kb対応</summary>
        /// <remarks></remarks>
        public string PlotDataTableToString4Config(int face)
        {
            // This is the per-area counterpart of PlotDataToString4Config. It skips empty slots,
            // applies the same jobs, "Data/" and "none" rules to each path, and writes the slot
            // index as the area number.
            StringBuilder strB = new StringBuilder(8192);

            for (int i = 0; i < this.PlotDataTable.Length; i++)
            {
                if (string.IsNullOrEmpty(this.PlotDataTable[i]))
                {
                    continue;
                }

                int idx = this.indexOfJobs(this.PlotDataTable[i]);
                string jobsPath = string.Empty;

                if (idx > 0)
                {
                    string wk = this.PlotDataTable[i].Substring(idx);
                    jobsPath = wk.Replace("\\", "/");
                }
                else
                {
                    if (!FileUtil.IsNameNone(this.PlotDataTable[i]))
                    {
                        jobsPath = "Data/" + FileUtil.Basename(this.PlotDataTable[i]);
                    }
                    else
                    {
                        jobsPath = "none";
                    }
                }

                strB.AppendFormat("{0, -16} = {1}, {2}, {3}", this.Ptbl.GetID2Param((int)PARAM_ID.PlotData),
                                                           this.faceName[face],
                                                           i, jobsPath);
                strB.AppendLine();
            }
            return strB.ToString();
        }

        /// <summary>プロットファイル名をstringに変換</summary>
        /// <remarks></remarks>
        public string FileNamePathToString(int face)
        {
            // Like PlotDataToString, this covers only numRows by numCols and prints each cell's
            // stored text unchanged.
            StringBuilder strB = new StringBuilder(512);

            for (int i = 0; i < this.numRows; i++)
                for (int j = 0; j < this.numCols; j++)
                {
                    strB.AppendFormat("{0, -16} = {1}, {2}, {3}, {4}",
                                            this.Ptbl.GetID2Param((int)PARAM_ID.FileNamePath),
                                            this.faceName[face], i, j,
                                            this.FileNamePath[i, j]);
                    strB.AppendLine();
                }
            return strB.ToString();
        }

        /// <summary>位置決め穴情報をstringに変換 cfg保存用</summary>
        /// <remarks></remarks>
        public string HolePosToString()
        {
            // Each cell produces two lines: the HoleNum keyword with the cell's point count, then
            // the HolePos keyword with the AlignHoleInfo text. Unlike the other writers, these
            // lines carry no face name, and ToString does not call this method.
            StringBuilder strB = new StringBuilder(512);

            for (int i = 0; i < this.numRows; i++)
                for (int j = 0; j < this.numCols; j++)
                {
                    strB.AppendFormat("{0, -16} = {1}, {2}, {3}",
                                            this.Ptbl.GetID2Param((int)PARAM_ID.HoleNum),
                                            i, j,
                                            this.HolePos[i, j].HolePos.Count);
                    strB.AppendLine();
                    strB.AppendFormat("{0, -16} = {1}, {2}, {3}",
                                            this.Ptbl.GetID2Param((int)PARAM_ID.HolePos),
                                            i, j,
                                            this.HolePos[i, j].ToString());
                    strB.AppendLine();
                }
            return strB.ToString();
        }


        /// <summary>コピーオペレータ</summary>
        public void CopyFrom(OblelorPlotCfgFileFace src)
        {
            // A null source throws the library's ArgumentNullException. Copying onto itself
            // returns at once; otherwise the extParam clearing below would empty the list it is
            // about to copy from.
            if (src == null)
                throw new Oblelor.McLibs.ArgumentNullException("コピー情報がありません。(CopyFrom@OblelorPlotCfgFile)");
            if (ReferenceEquals(this, src))
                return;
            // BoardSize is copied into the existing instance, so code holding a reference to this
            // BoardSize sees the new values.
            this.BoardSize.CopyFrom(src.BoardSize);
            this.DataTransform = src.DataTransform;
            this.MyName = (string)src.MyName.Clone();
            this.numCols = src.numCols;
            this.numRows = src.numRows;
            this.OnLength = src.OnLength;
            // Only the source's numRows by numCols cells are copied. Cells outside those bounds
            // keep whatever this object held before.
            for (int j = 0; j < src.numRows; j++)
                for (int i = 0; i < src.numCols; i++)
                {
                    this.PlotData[j, i] = (string)src.PlotData[j, i].Clone();   //サイズが分からない時(clone())
                    this.FileNamePath[j, i] = (string)src.FileNamePath[j, i].Clone();   //サイズが分からない時(clone())
                    this.SequenceNoData[j, i] = (string)src.SequenceNoData[j, i].Clone();   //サイズが分からない時(clone())
                    // Each hole cell gets a new AlignHoleInfo built from the source cell, so the
                    // two objects do not share the source's cell objects.
                    this.HolePos[j, i] = new AlignHoleInfo(src.HolePos[j, i]);  //サイズが分からない時(clone())
                    this.ReportNamePath[j, i] = (string)src.ReportNamePath[j, i].Clone();   //サイズが分からない時(clone())
                    this.ReportNameFullPath[j, i] = (string)src.ReportNameFullPath[j, i].Clone();   //サイズが分からない時(clone())

                }
            // extParam is emptied and refilled in source order rather than merged.
            this.extParam.Clear();
            for (int i = 0; i < src.extParam.Count; i++)
            {
                this.extParam.Add(src.extParam[i]);
            }
            this.ImageMode = (string)src.ImageMode.Clone();
            // Only the direction's Value is transferred. The PlotDirection instance stays the same
            // one created in initialize.
            this.PlotDirection.Value = src.PlotDirection.Value;
            this.PlotPitch = src.PlotPitch;
            this.PlotSpeed = src.PlotSpeed;
            this.TransformMode = src.TransformMode;
            this.ThicknessMeasEnabled = src.ThicknessMeasEnabled;
            this.ThicknessTolerance.CopyFrom(src.ThicknessTolerance);
            this.HighPlot = src.HighPlot;
            this.EdacBuffer = src.EdacBuffer;
            this.TargetPower = src.TargetPower;
            // A new conditions object is built when none exists yet; otherwise the existing one is
            // overwritten with CopyFrom.
            if (this.PlotSpeedResult == null)
            {
                // ポインタで明示的に初期化したメンバ変数でコピーをするとこのような処理が必要となっている。
                this.PlotSpeedResult = new PlotSpeedConditions(src.PlotSpeedResult);
            }
            else
            {
                this.PlotSpeedResult.CopyFrom(src.PlotSpeedResult);
            }
            this.DataPitch = src.DataPitch;
            this.OutputReverse = src.OutputReverse;
            this.StockEnable = src.StockEnable;
            this.StockDivision = src.StockDivision;
            this.StockRepeatCount = src.StockRepeatCount;
            this.StockBlockLength = src.StockBlockLength;
            this.VecPlotPitch = src.VecPlotPitch;
            this.AreaMaskPattern = src.AreaMaskPattern;

            this.LdPowerFileName = src.LdPowerFileName;
            // LdPower and MaskScroll are copied, so the two objects do not share the arrays.
            this.LdPower = (double[])src.LdPower.Clone();
            this.LdPowerRange = src.LdPowerRange;

            // 16kb対応でPlotDataTableが有る場合
            if (src.PlotDataTable != null)
            {
                // The table gets a new array of the same length with the same entries, so later
                // stores into one table do not show in the other.
                this.PlotDataTable = new string[src.PlotDataTable.Length];
                for (int i = 0; i < src.PlotDataTable.Length; i++)
                {
                    // ファイルパスだけ取得
                    this.PlotDataTable[i] = src.PlotDataTable[i];
                }
            }
            else
            {
                // なければPlotDataは使うので、nullにしない
                this.PlotDataTable = src.PlotDataTable;
            }

            this.NumberingEnable = src.NumberingEnable;
            this.BarcodeEnable = src.BarcodeEnable;

            this.FontName = src.FontName;
            this.ML4orML8 = src.ML4orML8;
            this.ExposeCount = src.ExposeCount;

            // The MaskScroll copy is the last step. Fields this method does not assign, such as
            // TransformRegion, OutsideTransformRegion and SfcSpeed, keep their current values.
            this.MaskScroll = (int[])src.MaskScroll.Clone();
        }
        //====================================================================================================
        /// <summary>cfg保存用のパラメータをstringに変換</summary>
        /// <remarks></remarks>
        public string ParamToStringBySFC(double sfcSpeed, int face)
        {
            // The header lines come first: CfgType with the fixed "Plot" text, which setParameter
            // checks on reading, then ImageMode without a face name.
            double ratio;
            StringBuilder strB = new StringBuilder(512);
            strB.AppendFormat("{0, -16} = {1}",
                                this.Ptbl.GetID2Param((int)PARAM_ID.CfgType),
                                this.CFGTYPE_PLOT);
            strB.AppendLine();
            strB.AppendFormat("{0, -16} = {1}",
                                this.Ptbl.GetID2Param((int)PARAM_ID.ImageMode),
                                this.ImageMode);
            strB.AppendLine();

            //プロット速度計算
            this.SfcSpeed = sfcSpeed;
            // The speed calculation runs with the SFC speed just stored. Its result is read from
            // PlotSpeedResult on the next line.
            this.GetPlotSpeedBySpeed();
            // A failed calculation leaves no result, and the values as read are written.
            PlotSpeedConditions ps = this.PlotSpeedResult;
            // Each written value is either the computed condition or the value as read. The three
            // values below choose together, because they all depend on the same null test.
            double PlcSpeed = (ps != null) ? ps.PlotSpeed : this.PlotSpeed;
            double PlcPitch = (ps != null) ? ps.PlotPitch : this.PlotPitch;
            double PlcLength = (ps != null) ? ps.OnLength : this.OnLength;
            if (ps == null) strB.AppendLine("# Error New PlotCalculation");

            // Speed, pitch and length are formatted by DataToString.DoubleToString with 8 as the
            // digit argument. Each line carries the face name, so setParameter reads the value
            // from index 2.
            strB.AppendFormat("{0, -16} = {1}, {2}",
                                this.Ptbl.GetID2Param((int)PARAM_ID.PlotSpeed),
                                this.faceName[face],
                                DataToString.DoubleToString(PlcSpeed,8));
            strB.AppendLine();
            strB.AppendFormat("{0, -16} = {1}, {2}",
                                this.Ptbl.GetID2Param((int)PARAM_ID.PlotPitch),
                                this.faceName[face],
                                DataToString.DoubleToString(PlcPitch,8));
            strB.AppendLine();
            strB.AppendFormat("{0, -16} = {1}, {2}",
                                this.Ptbl.GetID2Param((int)PARAM_ID.OnLength),
                                this.faceName[face],
                                DataToString.DoubleToString(PlcLength, 8));
            strB.AppendLine();
            // SFCRatio is asked for the ratio at the given SFC speed. With no computed conditions,
            // NaN is written and "{2:f8}" prints it as NaN.
            ratio = (ps != null) ? ps.SFCRatio(sfcSpeed) : double.NaN;
            // This is a comment line in the output. Without computed conditions the ratio is NaN. The middle value is speed divided by pitch in
            // micrometres; for example, 100 / (0.001 × 1000) = 100.
            strB.AppendFormat("#{0, -16} = {1}, {2:f8}, Sfc = {3:f8}/{4:f8}",
                                "SfcRatio",
                                this.faceName[face],
                                ratio, PlcSpeed / (PlcPitch * 1000.0), sfcSpeed);
            strB.AppendLine();
            // The recomputed speed over the speed that was read.
            ratio = PlcSpeed / this.PlotSpeed;
            strB.AppendFormat("#{0, -16} = {1}, {2:f8}",
                                "PlotSpeedRatio",
                                this.faceName[face],
                                ratio);
            strB.AppendLine();

            // PlotDirection and the lines that follow it use the "keyword = face, value" form.
            // DataTransform is written through OblelorBoolConversion.ToOnOff.
            strB.AppendFormat("{0, -16} = {1}, {2}",
                                this.Ptbl.GetID2Param((int)PARAM_ID.PlotDirection),
                                this.faceName[face],
                                this.PlotDirection.ToString());
            strB.AppendLine();
            strB.AppendFormat("{0, -16} = {1}, {2}",
                                this.Ptbl.GetID2Param((int)PARAM_ID.DataTransform),
                                this.faceName[face],
                                OblelorBoolConversion.ToOnOff(this.DataTransform));
            strB.AppendLine();
            strB.AppendFormat("{0, -16} = {1}, {2}",
                                            this.Ptbl.GetID2Param((int)PARAM_ID.BoardSize),
                                            this.faceName[face],
                                            this.BoardSize.ToString(4));
            strB.AppendLine();
            strB.AppendFormat("{0, -16} = {1}, {2}",
                                this.Ptbl.GetID2Param((int)PARAM_ID.TransformMode),
                                this.faceName[face],
                                this.TransformMode);
            strB.AppendLine();
            // This line has no face name and writes the bool with its default formatting. That
            // gives the two-token line that the ThicknessMeasEnabled case requires.
            strB.AppendFormat("{0, -16} = {1}",
                                this.Ptbl.GetID2Param((int)PARAM_ID.ThicknessMeasEnabled),
                                this.ThicknessMeasEnabled);
            strB.AppendLine();
            // Only the range's Min is written, with four decimals. Reading it back builds a new
            // range from that single number.
            strB.AppendFormat("{0, -16} = {1:f4}",
                                            this.Ptbl.GetID2Param((int)PARAM_ID.ThicknessTolerance),
                                            this.ThicknessTolerance.Min);
            strB.AppendLine();
            // HighPlot is written without a face name, matching the reader's fixed index 1.
            // EdacBuffer and TargetPower are not written by this method.
            strB.AppendFormat("{0, -16} = {1}",
                                this.Ptbl.GetID2Param((int)PARAM_ID.HighPlot),
                                this.HighPlot);
            strB.AppendLine();
            // StockEnable is written as the literal "on" or "off" through the face-tagged form.
            strB.AppendFormat("{0, -16} = {1}, {2}",
                                this.Ptbl.GetID2Param((int)PARAM_ID.StockEnable),
                                this.faceName[face],
                                this.StockEnable ? "on" : "off");
            strB.AppendLine();
            strB.AppendFormat("{0, -16} = {1}, {2}",
                                this.Ptbl.GetID2Param((int)PARAM_ID.StockDivision),
                                this.faceName[face],
                                this.StockDivision);
            strB.AppendLine();
            strB.AppendFormat("{0, -16} = {1}, {2}",
                                this.Ptbl.GetID2Param((int)PARAM_ID.StockRepeatCount),
                                this.faceName[face],
                                this.StockRepeatCount);
            strB.AppendLine();
            strB.AppendFormat("{0, -16} = {1}, {2}",
                                this.Ptbl.GetID2Param((int)PARAM_ID.StockBlockLength),
                                this.faceName[face],
                                this.StockBlockLength);
            strB.AppendLine();
            strB.AppendFormat("{0, -16} = {1}, {2}",
                                this.Ptbl.GetID2Param((int)PARAM_ID.VecPlotPitch),
                                this.faceName[face],
                                DataToString.DoubleToString(this.VecPlotPitch, 16));
            strB.AppendLine();
            strB.AppendFormat("{0, -16} = {1}, {2}",
                                this.Ptbl.GetID2Param((int)PARAM_ID.AreaMaskPattern),
                                this.faceName[face],
                                this.AreaMaskPattern);
            strB.AppendLine();

            // The LdPower file name and the per-index powers are written only when HCnt is not 12.
            if (12 != this.HCnt)
            {
                strB.AppendFormat("{0, -16} = {1}, {2}",
                                    this.Ptbl.GetID2Param((int)PARAM_ID.LdPowerFileName),
                                    this.faceName[face],
                                    this.LdPowerFileName);
                strB.AppendLine();

                for (int i = 0; i < this.HCnt; i++)
                {
                    // Each power line puts the index before the face name, for example "LdPower =
                    // 0, top, -1" for an unset slot.
                    strB.AppendFormat("{0, -16} = {1}, {2}, {3}",
                                        this.Ptbl.GetID2Param((int)PARAM_ID.LdPower),
                                        i,
                                        this.faceName[face],
                                        this.LdPower[i]);
                    strB.AppendLine();
                }
            }

            // LdPowerRange is written with the face name, which gives three tokens, so the reader
            // takes index 2.
            strB.AppendFormat("{0, -16} = {1}, {2}",
                                this.Ptbl.GetID2Param((int)PARAM_ID.LdPowerRange),
                                this.faceName[face],
                                this.LdPowerRange);
            strB.AppendLine();

            // NumberingEnable and BarcodeEnable are written without a face name, matching the
            // getBoolean index 1 in setParameter.
            strB.AppendFormat("{0, -16} = {1}", this.Ptbl.GetID2Param((int)PARAM_ID.NumberingEnable), this.NumberingEnable);
            strB.AppendLine();
            strB.AppendFormat("{0, -16} = {1}", this.Ptbl.GetID2Param((int)PARAM_ID.BarcodeEnable), this.BarcodeEnable);
            strB.AppendLine();

            // --- バーコードフォント名 ---
            strB.AppendFormat("{0, -16} = {1}, {2}", this.Ptbl.GetID2Param((int)PARAM_ID.FontName), this.faceName[face], this.FontName);
            // FontName carries the face name, so the reader's three-token branch takes index 2.
            strB.AppendLine();

            // --- switch ML4, ML8 ---
            strB.AppendFormat("{0, -16} = {1}, {2}", this.Ptbl.GetID2Param((int)PARAM_ID.ML4orML8), this.faceName[face], this.ML4orML8);
            strB.AppendLine();
            // --- ESAS制御用露光回数 ---
            strB.AppendFormat("{0, -16} = {1}, {2}", this.Ptbl.GetID2Param((int)PARAM_ID.ExposeCount), this.faceName[face], this.ExposeCount);
            strB.AppendLine();

            // --- 自動スクロール ---
            for (int i = 0; i < this.HCnt; i++)
            {
                // This line has no padding and no face name: "MaskScroll = index, value". That is
                // the three-token form setParameter stores. MaskScroll must hold at least HCnt
                // entries.
                strB.AppendFormat("{0} = {1}, {2}", this.Ptbl.GetID2Param((int)PARAM_ID.MaskScroll), i, this.MaskScroll[i]);
                strB.AppendLine();
            }


            return strB.ToString();
        }

        //====================================================================================================
        //----------------------------------------------------------------------------------------------------
        // プロット条件取得
        //----------------------------------------------------------------------------------------------------
        //====================================================================================================
        /// <summary>プロット条件取得</summary>
        public PlotSpeedConditions GetSpeedCondition()
        {
            // The caller gets a new PlotSpeedConditions built from the current result, not
            // PlotSpeedResult itself.
            return new PlotSpeedConditions(this.PlotSpeedResult);
        }

        /// <summary>TransformRegionがすべて0かどうかの判定</summary>
        /// <param name="row">行</param>
        /// <param name="col">列</param>
        public bool IsTransformRegionZero(int row, int col)
        {
            // A region counts as zero only when all four coordinates lie within errMargin (1e-6)
            // of 0. For example, Min.X = 5e-7 passes but 2e-6 does not. row and col must be valid
            // TransformRegion indices.
            if (Math.Abs(this.TransformRegion[row, col].Min.X) < errMargin && Math.Abs(this.TransformRegion[row, col].Max.X) < errMargin && Math.Abs(this.TransformRegion[row, col].Min.Y) < errMargin && Math.Abs(this.TransformRegion[row, col].Max.Y) < errMargin)
            {
                return true;
            }
            return false;
        }

        /// <summary>プロットファイル名を16kb対応版に変換</summary>
        /// <remarks></remarks>
        public string FileNamePathToStringLongData(int face)
        {
            // This writes the same slots as PlotDataTableToString, skipping empty ones, but under
            // the FileNamePath keyword. ToString uses it in place of the FileNamePath grid
            // whenever a table exists.
            StringBuilder strB = new StringBuilder(512);

            for (int i = 0; i < this.PlotDataTable.Length; i++)
            {
                if (string.IsNullOrEmpty(this.PlotDataTable[i]))
                {
                    continue;
                }
                strB.AppendFormat("{0, -16} = {1}, {2}, {3}",
                                        this.Ptbl.GetID2Param((int)PARAM_ID.FileNamePath),
                                        this.faceName[face],
                                        i,
                                        this.PlotDataTable[i]);
                strB.AppendLine();
            }
            return strB.ToString();
        }

    }
}
