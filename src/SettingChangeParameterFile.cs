/*
 * Flattens SettingChangeParameter values into rows of an in-memory DataTable and writes that table
 * to an XML file or reads one back through XmlFileUtil. The constructor calls Initial, which
 * builds the column schema once. Most columns hold strings, some hold Booleans, and each per-side
 * setting gets two columns suffixed "Top" and "Bot". SetTable then appends one row per call, keyed
 * by the caller's id, so repeated calls add more rows. LoadXml swaps in the table read from the
 * file, and Table exposes whichever table the instance currently holds.
 */
using System;
using System.Data;
using Oblelor.McLibs;

namespace Oblelor.RecipeFile
{
    /// <summary>
    /// SetTable copies every value from its param argument and does not read the members this class
    /// inherits, so an instance works as a table builder for any number of parameter objects.
    /// </summary>
    public class SettingChangeParameterFile : SettingChangeParameter
    {
        public Int64 ID;

        /// <summary>
        /// Holds every row added by SetTable. LoadXml replaces the whole reference, so a DataTable
        /// obtained from Table before a load still points at the old rows.
        /// </summary>
        DataTable tbl;

        /// <summary>
        /// Used as the name of the table built in Initial and as the table name LoadXml asks
        /// XmlFileUtil to read.
        /// </summary>
        string tableName = "SettingParam";

        /// <summary>
        /// Each name below is both a column name in Initial and the key SetTable uses to fill that
        /// column, so a value and its column stay matched only while both places use the same
        /// field.
        /// </summary>
        string _id = "ID";
        string _plotMode = "PlotMode";
        string _alignType = "AlignType";
        string _alignOffset = "AlignOffset";
        string _alignScale = "AlignScale";
        string _alignRotate = "AlignRotate";
        string _dataShift = "DataShift";
        string _alignShrink = "AlignShrink";
        string _scaleType = "ScaleType";
        string _fixScaleFile = "FixScaleFile";
        string _camVert = "CamVert";
        string _camRing = "CamRing";
        string _p3Align = "P3Align";
        string _empNo = "EmpNo";
        string _groupNo = "GroupNo";
        string _lotNo = "LotNo";
        string _seqNo = "SeqNo";
        string _plotNum = "PlotNum";
        string _countUpAtNG = "CountUpAtNG";
        string _numbering = "Numbering";
        string _plotNumEnable = "PlotNumEnable";
        string _usrText = "UsrText";
        string _camRing2 = "CamRing2";
        string _boardSize = "BoardSize";
        string _measIniFile = "MeasIniFile";
        string _uvMarkingActive = "UvMarkingActive";
        string _keepRectAlign = "KeepRectAlign";
        string _lightPosition = "LightPosition";
        string _thickMeasEnabled = "ThickMeasEnabled";
        string _thickMeasLimit = "ThickMeasLimit";
        string _boardOffset = "BoardOffset";
        string _fixScaleAverage = "FixScaleAverage";
        string _fixScaleTolerance = "FixScaleTolerance";
        string _specifyFixScaleAverage = "SpecifyFixScaleAverage";
        string _specifyFixScaleTolerance = "SpecifyFixScaleTolerance";
        string _boardSizeMargin = "BoardSizeMargin";
        string _fixScaleCenterFile = "FixScaleCenterFile";
        string _ringDimmerFile = "RingDimmerFile";
        string _markScale = "MarkScale";
        string _throghMode = "ThroughMode";
        string _plotDirection = "PlotDirection";
        string _numAreaRows = "NumAreaRows";
        string _numAreaCols = "NumAreaCols";
        string _zoffsName = "ZoffsName";
        string _lotNoType = "LotNoType";
        /// <summary>
        /// Column suffixes indexed by the coax loop variable: index 0 gives "Top" and 1 gives
        /// "Bot", so AlignOffset with coax 1 becomes column "AlignOffsetBot".
        /// </summary>
        string[] side = { "Top", "Bot" };

        public SettingChangeParameterFile()
            : base()
        {
            // The table must exist before SetTable runs, because SetTable calls tbl.NewRow without
            // a null check.
            Initial();
        }

        private void Initial()
        {
            tbl = new DataTable();
            tbl.TableName = this.tableName;

            // Columns typed String receive text produced with ToString or string joins in
            // SetTable, while the Boolean columns receive the parameter's flags directly.
            tbl.Columns.Add(new DataColumn(_id, System.Type.GetType("System.String")));
            tbl.Columns.Add(new DataColumn(_plotMode, System.Type.GetType("System.String")));
            tbl.Columns.Add(new DataColumn(_alignType, System.Type.GetType("System.String")));
            // Per-side columns are added for index 0 and then index 1. This gives pairs such as
            // AlignScaleTop and AlignScaleBot, which SetTable fills with the same loop.
            for (int coax = 0; coax < 2; coax++)
            {
                tbl.Columns.Add(new DataColumn(_alignOffset + side[coax], System.Type.GetType("System.String")));
                tbl.Columns.Add(new DataColumn(_alignScale + side[coax], System.Type.GetType("System.String")));
                tbl.Columns.Add(new DataColumn(_alignRotate + side[coax], System.Type.GetType("System.String")));
                tbl.Columns.Add(new DataColumn(_dataShift + side[coax], System.Type.GetType("System.String")));
                tbl.Columns.Add(new DataColumn(_alignShrink + side[coax], System.Type.GetType("System.String")));
            }            
            tbl.Columns.Add(new DataColumn(_scaleType, System.Type.GetType("System.String")));
            for (int coax = 0; coax < 2; coax++)
            {
                tbl.Columns.Add(new DataColumn(_fixScaleFile + side[coax], System.Type.GetType("System.String")));
            }
            // P3Align is a single Boolean column, not a per-side pair, so only one value is stored
            // for both sides.
            tbl.Columns.Add(new DataColumn(_p3Align, System.Type.GetType("System.Boolean")));
            for (int coax = 0; coax < 2; coax++)
            {
                tbl.Columns.Add(new DataColumn(_camVert + side[coax], System.Type.GetType("System.String")));
                tbl.Columns.Add(new DataColumn(_camRing + side[coax], System.Type.GetType("System.String")));
                tbl.Columns.Add(new DataColumn(_camRing2 + side[coax], System.Type.GetType("System.String")));
            }
            tbl.Columns.Add(new DataColumn(_empNo, System.Type.GetType("System.String")));
            tbl.Columns.Add(new DataColumn(_groupNo, System.Type.GetType("System.String")));
            tbl.Columns.Add(new DataColumn(_lotNo, System.Type.GetType("System.String")));
            tbl.Columns.Add(new DataColumn(_seqNo, System.Type.GetType("System.String")));
            tbl.Columns.Add(new DataColumn(_plotNum, System.Type.GetType("System.String")));
            tbl.Columns.Add(new DataColumn(_countUpAtNG, System.Type.GetType("System.Boolean")));
            tbl.Columns.Add(new DataColumn(_plotNumEnable, System.Type.GetType("System.Boolean")));
            tbl.Columns.Add(new DataColumn(_numbering, System.Type.GetType("System.Boolean")));
            tbl.Columns.Add(new DataColumn(_usrText, System.Type.GetType("System.String")));
            tbl.Columns.Add(new DataColumn(_boardSize, System.Type.GetType("System.String")));
            tbl.Columns.Add(new DataColumn(_measIniFile, System.Type.GetType("System.String")));
            tbl.Columns.Add(new DataColumn(_uvMarkingActive, System.Type.GetType("System.Boolean")));
            tbl.Columns.Add(new DataColumn(_keepRectAlign, System.Type.GetType("System.Boolean")));
            for (int coax = 0; coax < 2; coax++)
            {
                tbl.Columns.Add(new DataColumn(_lightPosition + side[coax], System.Type.GetType("System.String")));
                tbl.Columns.Add(new DataColumn(_boardOffset + side[coax], System.Type.GetType("System.String")));
                tbl.Columns.Add(new DataColumn(_fixScaleAverage + side[coax], System.Type.GetType("System.String")));
                tbl.Columns.Add(new DataColumn(_fixScaleTolerance + side[coax], System.Type.GetType("System.String")));
                tbl.Columns.Add(new DataColumn(_specifyFixScaleAverage + side[coax], System.Type.GetType("System.Boolean")));
                tbl.Columns.Add(new DataColumn(_specifyFixScaleTolerance + side[coax], System.Type.GetType("System.Boolean")));
                tbl.Columns.Add(new DataColumn(_numAreaRows + side[coax], System.Type.GetType("System.String")));
                tbl.Columns.Add(new DataColumn(_numAreaCols + side[coax], System.Type.GetType("System.String")));
            }
            tbl.Columns.Add(new DataColumn(_thickMeasEnabled, System.Type.GetType("System.Boolean")));
            tbl.Columns.Add(new DataColumn(_thickMeasLimit, System.Type.GetType("System.String")));
            tbl.Columns.Add(new DataColumn(_boardSizeMargin, System.Type.GetType("System.String")));
            for (int coax = 0; coax < 2; coax++)
            {
                tbl.Columns.Add(new DataColumn(_fixScaleCenterFile + side[coax], System.Type.GetType("System.String")));
            }
            for (int coax = 0; coax < 2; coax++)
            {
                tbl.Columns.Add(new DataColumn(_ringDimmerFile + side[coax], System.Type.GetType("System.String")));
            }
            tbl.Columns.Add(new DataColumn(_markScale, System.Type.GetType("System.String")));
            tbl.Columns.Add(new DataColumn(_throghMode, System.Type.GetType("System.String")));
            tbl.Columns.Add(new DataColumn(_plotDirection, System.Type.GetType("System.String")));
            tbl.Columns.Add(new DataColumn(_zoffsName, System.Type.GetType("System.String")));
            tbl.Columns.Add(new DataColumn(_lotNoType, System.Type.GetType("System.String")));
        }

        /// <summary>
        /// Builds a full row from param and appends it. A null param adds nothing. The id is stored
        /// as text, for example 42 becomes "42", and ids are not checked for duplicates, so two
        /// calls with the same id leave two rows.
        /// </summary>
        public void SetTable(Int64 id, SettingChangeParameter param)
        {
            if (null == param) return;

            DataRow dr = tbl.NewRow();

            dr[this._id] = id.ToString();
            dr[this._plotMode] = param.PlotMode.ToString();
            // Only the first element of AlignType, and of ScaleType on the next line, is stored.
            // The table has no per-side column for either.
            dr[this._alignType] = param.AlignType[0].Value.ToString();
            dr[this._scaleType] = param.ScaleType[0].Value.ToString();
            dr[this._p3Align] = param.P3Align;
            dr[this._empNo] = param.EmpNo.ToString();
            dr[this._groupNo] = param.GroupNo.ToString();
            dr[this._lotNo] = param.LotNo.ToString();
            dr[this._seqNo] = param.SeqNo.ToString();
            dr[this._plotNum] = param.PlotNum.ToString();
            dr[this._countUpAtNG] = param.CountUpAtNG;
            dr[this._plotNumEnable] = param.PlotNumEnable;
            dr[this._numbering] = param.Numbering;
            dr[this._boardSize] = param.BoardSize.ToString();
            // Elements are joined with a bare comma, unlike the comma-plus-space separator used
            // for FixScaleTolerance below, so readers of this column must split on "," alone.
            dr[this._measIniFile] = string.Join(",", param.MeasIniFile);
            dr[this._uvMarkingActive] = param.UvMarkingActive;
            dr[this._boardSizeMargin] = string.Join(",", param.BoardSizeMargin);
            dr[this._markScale] = param.MarkScale;
            dr[this._throghMode] = param.ThroughMode;
            dr[this._plotDirection] = param.PlotDirection;
            dr[this._zoffsName] = param.ZoffsName;
            dr[this._lotNoType] = param.LotNoType;
            dr[this._usrText] = param.UsrText.ToString();
            dr[this._thickMeasEnabled] = param.ThickMeasEnabled;
            dr[this._thickMeasLimit] = param.ThickMeasLimit.ToString();

            for (int coax = 0; coax < 2; coax++)
            {
                // The coax index selects both the array element and the column suffix, so element
                // 0 always lands in a Top column and element 1 in a Bot column.
                dr[this._alignOffset + side[coax]] = param.AlignOffset[coax].ToString(8);
                dr[this._alignScale + side[coax]] = param.AlignScale[coax].ToString(8);
                dr[this._boardOffset + side[coax]] = param.BoardOffset[coax].ToString(8);
                dr[this._alignRotate + side[coax]] = param.AlignRotate[coax].ToString(8);
                dr[this._dataShift + side[coax]] = param.DataShift[coax].ToString(8);
                dr[this._alignShrink + side[coax]] = param.AlignShrink[coax].ToString(8);
                dr[this._camVert + side[coax]] = param.CamVert[coax].ToString("");
                dr[this._camRing + side[coax]] = param.CamRing[coax].ToString("");
                dr[this._camRing2 + side[coax]] = param.CamRing2[coax].ToString("");
                // High is stored as "High" and any other light position as "Low".
                dr[this._lightPosition + side[coax]] = (param.LightPosition[coax] == Oblelor.McLibs.Values.LightPosition.High) ? "High" : "Low";
                dr[this._fixScaleAverage + side[coax]] = param.FixScaleAverage[coax].ToString(8);
                // Both entries of the two-dimensional tolerance for this side go into one column,
                // with ", " between them, giving text of the form "first, second".
                dr[this._fixScaleTolerance + side[coax]] = param.FixScaleTolerance[coax, 0].MaxToString(8) + ", "
                                                         + param.FixScaleTolerance[coax, 1].MaxToString(8);
                dr[this._specifyFixScaleAverage + side[coax]] = param.SpecifyFixScaleAverage[coax];
                dr[this._specifyFixScaleTolerance + side[coax]] = param.SpecifyFixScaleTolerance[coax];
                dr[this._numAreaRows + side[coax]] = param.NumAreaRows[coax];
                dr[this._numAreaCols + side[coax]] = param.NumAreaCols[coax];
            }
            // Builds each side's file list by hand. A comma is added only when value already has
            // text, so ["A","B"] gives "A,B", an empty list gives "", and ["","B"] gives "B" with
            // no leading comma.
            string value = string.Empty;
            for (int coax = 0; coax < 2; coax++)
            {
                // Reset for each side so the Bot list does not inherit the Top entries.
                value = "";
                for (int i = 0; i < param.FixScaleFileList[coax].Count; i++)
                {
                    if (value.Length > 0)
                        value += ",";
                    value += param.FixScaleFileList[coax][i];
                }
                dr[this._fixScaleFile + side[coax]] = value;
            }
            // Uses the same joining rule as the FixScaleFile lists above, writing each side's
            // center list into its own column.
            for (int coax = 0; coax < 2; coax++)
            {
                value = "";
                for (int i = 0; i < param.FixScaleCenterList[coax].Count; i++)
                {
                    if (value.Length > 0)
                        value += ",";
                    value += param.FixScaleCenterList[coax][i];
                }
                dr[this._fixScaleCenterFile + side[coax]] = value;
            }
            for (int coax = 0; coax < 2; coax++)
            {
                // Each side's ring dimmer value is written as a single entry, with no joining.
                dr[this._ringDimmerFile + side[coax]] = param.RingDimmerFile[coax];
            }

            // The row joins the table only after every column is set, so an exception above leaves
            // the table without a partial row.
            tbl.Rows.Add(dr);
        }

        /// <summary>
        /// Writes the rows currently held in tbl. Any exception from XmlFileUtil propagates to the
        /// caller.
        /// </summary>
        public void SaveXml(string fname)
        {
            try
            {
                XmlFileUtil save = new XmlFileUtil();
                save.Save(fname, "Dxpcon.SettingChangeParameter", tbl);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void LoadXml(string fname)
        {
            try
            {
                XmlFileUtil save = new XmlFileUtil();
                // tbl is cleared before loading and filled through the ref argument. If Load
                // throws without assigning it, the earlier rows are gone and Table returns null.
                this.tbl = null;
                save.Load(fname, this.tableName, ref this.tbl);
            }
            catch (Exception e)
            {
                throw e;
            }

        }

        /// <summary>
        /// Returns the live table rather than a copy, so changes made through it are what SaveXml
        /// writes.
        /// </summary>
        public DataTable Table
        {
            get
            {
                return tbl;
            }
        }
    }
}
