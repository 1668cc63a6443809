/*
 * Holds one large set of machine settings as public fields and gives ways to fill, copy and print
 * them. Most per-side data sits in two-entry arrays, indexed 0 and 1. The parameterless
 * constructor builds every nested object and sets defaults in two passes, and the later pass
 * decides the final value wherever the two differ. Copying goes through CopyFrom for everything,
 * or through CopyCommonFrom and CopyEachFrom for shared fields and one index; some fields are
 * filled into this instance's own objects while other arrays are taken over by reference. ToString
 * writes the values as "Name = value" lines, and PeLimitEnabled reads PitchErrorLimit.
 */
namespace Oblelor.RecipeFile
{
    using Oblelor.McLibs;
    using Values = Oblelor.McLibs.Values;
    using Oblelor.ReVectors;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Derives from ConfigFile, but the three ConfigFile hooks overridden at the end have empty
    /// bodies, so all state lives in the public fields below and is moved around by the copy
    /// methods in this class.
    /// </summary>
    public class SettingChangeParameter : ConfigFile
    {
        /// <summary>
        /// Never assigned in either constructor pass, so a new instance starts with the enum's
        /// default value; it is the first line ToString writes and is copied by both CopyFrom and
        /// CopyCommonFrom.
        /// </summary>
        public Oblelor.McLibs.Values.PlotMode PlotMode;
        /// <summary>
        /// Two entries, one per index, each built as NoConfirm by the constructor loop; the copy
        /// methods take over the source's array itself rather than its entries.
        /// </summary>
        public OblelorScaleType[] ScaleType;
        /// <summary>
        /// Starts as "none" for both indexes; the copy methods call Clone on each source entry, so
        /// a null entry in the source throws there.
        /// </summary>
        public string[] FixScaleFile;
        public OblelorAlignType[] AlignType;
        public OblelorXYD[] AlignScale;
        /// <summary>
        /// Indexed [side, j, k] with 2 x 150 x 150 cells, each starting at (1.0, 1.0); the copy
        /// methods fill these existing cells one by one and never replace the array.
        /// </summary>
        public OblelorXYD[,,] AreaAlignScale;
        public OblelorXYD[] AlignOffset;
        public OblelorXYD[] AlignRotate;
        /// <summary>
        /// The nine LightInfo arrays from here on each hold two entries built by the constructor
        /// loop; the copy methods write into them entry by entry through the LightInfo indexer.
        /// </summary>
        public LightInfo[] CamVert;
        public LightInfo[] CamRing;
        public LightInfo[] CamRing2;
        public BoardSizeD BoardSize;
        /// <summary>
        /// The four number strings start as "0", except SeqNo, which starts as "1"; they are plain
        /// text and the code here never parses them.
        /// </summary>
        public string EmpNo;
        public string SeqNo;
        public string GroupNo;
        public string LotNo;
        public bool P3Align;

        /// <summary>
        /// Ends up true after construction: the first pass sets false and the second pass sets
        /// true. ToString shows it as "Count-Up" or "Ignore".
        /// </summary>
        public bool CountUpAtNG;

        public int PlotNum;
        public bool PlotNumEnable;

        public bool Numbering;


        public OblelorXYD[] DataShift;
        public UsrTextData UsrText;

        /// <summary>
        /// Both entries end up as "measure.ini"; ToString joins them with ", " on one line.
        /// </summary>
        public string[] MeasIniFile;
        public MeasConditionType MeasCondType;

        /// <summary>
        /// UV机能
        /// </summary>
        public bool UvMarkingActive;

        /// <summary>
        /// 两轴计量
        /// </summary>
        public OblelorXYD[] AlignShrink;
        public Oblelor.McLibs.Values.LightPosition[] LightPosition;
        public bool ThickMeasEnabled;
        /// <summary>
        /// The first constructor pass sets 50 and the second sets 10, so a new instance carries 10.
        /// </summary>
        public double ThickMeasLimit;
        public OblelorXYD[] BoardOffset;

      //fixscale
        public OblelorXYD[] FixScaleAverage;
        /// <summary>
        /// Indexed [side, 0 or 1]; every pair starts at (0.995, 1.005) and is copied with CopyFrom,
        /// keeping this instance's own range objects.
        /// </summary>
        public OblelorRangeD[,] FixScaleTolerance;
        public bool[] SpecifyFixScaleAverage;
        public bool[] SpecifyFixScaleTolerance;
        /// <summary>
        /// Two entries, both 0.0; ToString prints them with four decimals, so the default shows as
        /// "0.0000, 0.0000".
        /// </summary>
        public double[] BoardSizeMargin;
        /// <summary>
        /// One list per index, created in the constructor loop; the copy methods clear and refill
        /// these lists by content, so two instances never share a list.
        /// </summary>
        public List<string>[] FixScaleFileList;
        public List<string>[] FixScaleCenterList;

        public string[] RingDimmerFile;

        public double MarkScale;
        public bool ThroughMode;

        /// <summary>
        /// Built inside the constructor loop and given the value Forward after it; the copy methods
        /// move only its Value, so each instance keeps its own object.
        /// </summary>
        public OblelorPlotDirection PlotDirection;
        /// <summary>
        /// Both row and column counts start at 1 for each index and are copied entry by entry into
        /// the existing arrays.
        /// </summary>
        public int[] NumAreaRows;
        public int[] NumAreaCols;

        public string ZoffsName;

        public string LotNoType;

        public bool MarkAverageMode;

        /// <summary>
        /// Starts as DateTime.MinValue, set in the second constructor pass.
        /// </summary>
        public DateTime bcdDateTime;

        /// <summary>
        /// Ends as (0.1, 0.1) after construction; the copy methods assign the source's value
        /// directly, while ClampArea goes through CopyFrom.
        /// </summary>
        public OblelorXYD SameCapture;
        public bool SameCaptureMode;

        public bool AdjBoardSizeChange;

        /// <summary>
        /// These five ranges start at (0.03, 1.0), (0.90, 1.10), (-1.0, 1.0), (0.90, 1.10) and
        /// (0.90, 1.10), and the copy methods assign them directly from the source.
        /// </summary>
        public OblelorRangeD AdjMarkScoreLimit;
        public OblelorRangeD AdjMarkScaleLimit;
        public OblelorRangeD AdjPicthErrorLimit;
        public OblelorRangeD AdjScaleXLimit;
        public OblelorRangeD AdjScaleYLimit;
        public double AdjSameCaptuerLength;

        public bool ManualAlignMode;

        public double MarksRate;

        public Values.ClampOperationMode ClampOperation;
        public OblelorXYD ClampArea;

        public bool PeGroupScaleMode;

        public bool[] OnTheFlyMode;
        public double OnTheFlyTableSpeed;
        
        public bool OhTheFlyRetry;

        /// <summary>
        /// The first pass sets null and the second sets string.Empty, so a new instance holds an
        /// empty string.
        /// </summary>
        public string PlotBtnEnable;

        public int AutoScalePlotCnt;
        public bool AutoScalePlotEnable;

        public Values.PlotMode PlotMode4ShowBoth;

        public bool DataMatrixOutputEnabled;

        public bool NumberingButtonEnable;

        //厚さ制限機能
        public int ThicknessLimitRange;
        public double ThicknessLimitModeZpos;

        //裏面通番
        public string SeqNoBottom;

        public string DfrNameForMagazineChange;

        public bool MeasureListEnable;
        /// <summary>
        /// One list per index; the second constructor pass creates them, and the copy methods clear
        /// and refill them by content.
        /// </summary>
        public List<string>[] MeasureIniList;

        public int AlignmentMeasureMode;

        public bool BcdReading;
        public BarcodeTextInputInfo BcdTextInputInfo;

        public bool ScratchMarkingOutput;

        public double ThicknessOffset;

        /// <summary>
        /// Starts as (0.0, 0.0), which PeLimitEnabled reads as not enabled.
        /// </summary>
        public OblelorRangeD PitchErrorLimit;

        /// <summary>
        /// AlignAreaCount and AlignAreaSelect have two entries, AlignAreaName is [2, 8]; the second
        /// constructor pass replaces all three with fresh arrays, and ToString prints every one of
        /// the 16 names, null ones as empty.
        /// </summary>
        public int[] AlignAreaCount;
        public string[,] AlignAreaName;
        public int[] AlignAreaSelect;

        //ローカル演算
        public bool LocalTransformMode;

        //对準Mark読み取りスコア・倍率値指定
        public bool SetParamFromReport;

        public LightInfo[] ScaleCamRingYellow;
        public LightInfo[] ScaleCamRingIr;
        public LightInfo[] ScaleCamRingGreen;

        /// <summary>
        /// Indexed [side, 0..3]; score limits start at (0.03, 1.0) and scale limits at (0.900,
        /// 1.100), all filled in the second constructor pass.
        /// </summary>
        public OblelorRangeD[,] MarkScoreLimit;
        public OblelorRangeD[,] MarkScaleLimit;
        public OblelorRangeD[] ScaleXLimit;
        public OblelorRangeD[] ScaleYLimit;

        /// <summary>
        /// Starts at -1, and JeLimit starts at 0.
        /// </summary>
        public int PeJeMode;
        public double JeLimit;

        public bool saveParam;

        public string TwoDimCodeText;

        public bool MeasComboBoxEnable;

        public string BasketID;
        public Values.DataCodeOutputType DataCodeOutputMode;
        public string DataCodeText;

        //リトライモードを個別設定可能にする
        public bool AlignmentRetryModeEnable;

        /// <summary>
        /// Null by default; the copy methods build a new UserTextVariableList from the source's
        /// list, or set null when the source has none.
        /// </summary>
        public Oblelor.McLibs.UserTextVariableList UserTextList;

        /// <summary>
        /// Two entries, both 0; the copy methods write the two values into this instance's array
        /// instead of taking the source array.
        /// </summary>
        public short[] IOSignal4RearEquip;

        public bool ScaleLimitOnOffEnable;
        
        public double WarpageDetectionRange;
        public bool WarpageDetectionEnable;
        public bool FilterEnalbe;
        public double AutoFocusOffset;
        public int ScaleMeasMode;
        /// <summary>
        /// Never set by either constructor pass, so it stays null until copied; ToString then shows
        /// an empty value.
        /// </summary>
        public string NumberOfScaleMeasCount;
        public int StrobeMode;
        public int ScanMeasureMode;

        public LightInfo[] CamCoaxial;
        public LightInfo[] ScaleCamCoaxial;

        //飞拍厚度差手动输入功能
        public double ThicknessOffsetInput;

        /// <summary>
        /// Created in the second constructor pass with both entries at DateTime.MinValue; ToString
        /// formats each through StampTools.TimeStamp.
        /// </summary>
        public DateTime[] CreatedDateTime;

        public bool MultiPlotEnable;
		public int MultiPlotCount;

        public LightInfo[] TransmittedLight; //visionユニットマーク用透過光。

        public bool AlgLightTransEnableChecked;

        public bool[] DelayCheckEnable;
        public int DelayCheckCount;

        /// <summary>
        /// The first pass sets 0 and the second sets 1, so a new instance carries 1.
        /// </summary>
        public int AfMeasureCheckMode;

        public bool AlignErrCountCheckEnable;
        public int AlignErrCount;

        public string PPID;

        public LightInfo[] PreCamLightPower;

		//強制EDGE補正オフセット
        public bool EdgeAlignClampOffsetEnable;
        public int EdgeAlignClampOffsetMode;

        public string[] PreAlignSettingName;
        /// <summary>
        /// Indexed [side, 0..11] and starting all zero; the copy methods take over the source's
        /// array by reference.
        /// </summary>
        public double[,] PreAlignMarkOffset;
        public double[] PreAlignMarkSize;
        public int[] PreAlignSettingIndex;

        public float StageAbsorptionFreq;

        public string UniqueText;
        public bool SeqNoContinuationMode;

        public bool AreaScaleMode;
        public string[] AreaScaleFileName;
        /// <summary>
        /// Both entries start at -1 and are printed one per line under the label
        /// "LocalTransformSelectNo".
        /// </summary>
        public int[] LocalTranformSelectNo;
        public bool LocalScaleLinkingMode;
        public bool LocalScaleReadingMode;

        public bool AlignMarkSearchOffsetEnable;
        public int AlignMarkSearchOffsetMode;

        public bool ConvLowSpeedMode;
        public int AlignResViewRetryCount;
        public double AreaJeLimit;

        public bool OutPutAlignRegion;

        public OblelorXYD[] TowDBOffset;    //固定倍率（二次元）用オフセットパラメータ

        public int ThicknessMeasType;

        public bool SeqNoDoubleCountUpMode;

        public double MarkAveLimit;

        public int checkPlotNum;
        public bool CheckCountEnable;
        public bool SensorAlignmentEnable;
        public int EdgeAlignCount;
        public int EdgeAlignMarkCount;
        /// <summary>
        /// Starts at (-1, -1) and is assigned directly from the source by the copy methods.
        /// </summary>
        public OblelorXYD AppointedBoardSize;
        public string JobName;
        public double RollXPitch;
        public string PlotRecipe;
        public int ManualAlignAllMarkCount;
        public int ManualAlignSetCount;

        public bool MultiAlignFunctionEnable;

        public string[] PreDimmerFile;

        public Values.PlotOperation PlotOperation;
        /// <summary>
        /// Two entries, both 0 after construction; both CopyCommonFrom and CopyEachFrom take over
        /// the source array.
        /// </summary>
        public double[] FixScaleLimitRange;

        public string[] PreAlignIniFile;

        /// <summary>
        /// Fills every field in two passes. The first sets scalars and sizes the arrays, and the
        /// loop at the end of that pass builds the per-index objects. The second pass then sets
        /// many fields again, and its values win. Several nested objects, such as BcdTextInputInfo
        /// and the MeasureIniList lists, are created only in the second pass, and the copy methods
        /// rely on all of them existing.
        /// </summary>
        public SettingChangeParameter()
        {
            this.ScaleType = new OblelorScaleType[2];
            this.FixScaleFile = new string[2] { "none", "none" };
            this.AlignType = new OblelorAlignType[2];
            this.AlignScale = new OblelorXYD[2];
            // 2 x 150 x 150 is 45,000 cells. The nested loop below fills each one with its own
            // OblelorXYD, so every new instance allocates 45,000 objects.
            this.AreaAlignScale = new OblelorXYD[2, 150,150];
            this.AlignOffset = new OblelorXYD[2];
            this.AlignRotate = new OblelorXYD[2];
            this.CamVert = new LightInfo[2];
            this.CamRing = new LightInfo[2];
            this.CamRing2 = new LightInfo[2];
            this.BoardSize = new BoardSizeD();

            this.EmpNo = "0";
            this.SeqNo = "1";
            this.GroupNo = "0";
            this.LotNo = "0";
            this.CountUpAtNG = false;
            this.PlotNum = 0;
            this.PlotNumEnable = false;
            this.Numbering = false;
            this.P3Align = false;

            this.DataShift = new OblelorXYD[2];
            this.UsrText = new UsrTextData();

            this.MeasIniFile = new string[2];
            this.MeasCondType = MeasConditionType.Std;
            this.UvMarkingActive = true;

            this.AlignShrink = new OblelorXYD[2];
            this.LightPosition = new Oblelor.McLibs.Values.LightPosition[2];

            this.ThickMeasEnabled = false;
            this.ThickMeasLimit = 50;

            this.BoardOffset = new OblelorXYD[2];

            //fixscale
            this.FixScaleAverage = new OblelorXYD[2];
            this.FixScaleTolerance = new OblelorRangeD[2, 2];

            this.SpecifyFixScaleAverage = new bool[2];
            this.SpecifyFixScaleTolerance = new bool[2];

            this.BoardSizeMargin = new double[2] { 0.0, 0.0 };
            this.FixScaleFileList = new List<string>[2];
            this.FixScaleCenterList = new List<string>[2];
            this.RingDimmerFile = new string[2];

            this.MarkScale = 0;
            this.ThroughMode = false;

            // Two one-by-one area grids, one per index; the second pass sets the same values
            // again.
            this.NumAreaRows = new int[2] { 1, 1 };
            this.NumAreaCols = new int[2] { 1, 1 };

            this.ZoffsName = string.Empty;

            this.LotNoType = string.Empty;

            this.MarkAverageMode = false;

            this.SameCapture = new OblelorXYD();
            this.SameCaptureMode = false;

            this.AdjBoardSizeChange = false;

            // These ranges keep the values set here, because the second pass does not assign them
            // again.
            this.AdjMarkScoreLimit = new OblelorRangeD(0.03, 1.0);
            this.AdjMarkScaleLimit = new OblelorRangeD(0.90, 1.10);
            this.AdjPicthErrorLimit = new OblelorRangeD(-1.0, 1.0);
            this.AdjScaleXLimit = new OblelorRangeD(0.90, 1.10);
            this.AdjScaleYLimit = new OblelorRangeD(0.90, 1.10);
            this.AdjSameCaptuerLength = 0.1;

            this.ManualAlignMode = false;

            this.MarksRate = 50.0;

            this.ClampOperation = Values.ClampOperationMode.Recipe;
            this.ClampArea = new OblelorXYD(5.0, 5.0);

            this.PeGroupScaleMode = false;

            this.OnTheFlyMode = new bool[2];
            this.OnTheFlyTableSpeed = 500.0;
            this.OhTheFlyRetry = false;

            // Overwritten with string.Empty in the second pass.
            this.PlotBtnEnable = null;

            this.AutoScalePlotCnt = 0;
            this.AutoScalePlotEnable = false;

            this.DataMatrixOutputEnabled = false;

            this.NumberingButtonEnable = false;

            this.ThicknessLimitRange = -1;
            this.ThicknessLimitModeZpos = -1.0;
            this.SeqNoBottom = "1";

            this.DfrNameForMagazineChange = string.Empty;

            this.MeasureListEnable = false;
            // Sizes the array only; its two entries stay null until the second pass creates the
            // lists.
            this.MeasureIniList = new List<string>[2];

            this.AlignmentMeasureMode = 0;

            this.BcdReading = false;

            this.ScratchMarkingOutput = false;

            this.ThicknessOffset = 0.0;

            this.PitchErrorLimit = new OblelorRangeD(0.0, 0.0);

            this.AlignAreaCount = new int[2];
            this.AlignAreaName = new string[2, 8];
            this.AlignAreaSelect = new int[2];

            this.LocalTransformMode = false;

            this.SetParamFromReport = false;

            this.ScaleCamRingYellow = new LightInfo[2];
            this.ScaleCamRingIr = new LightInfo[2];
            this.ScaleCamRingGreen = new LightInfo[2];

            this.MarkScoreLimit = new OblelorRangeD[2, 4];
            this.MarkScaleLimit = new OblelorRangeD[2, 4];
            this.ScaleXLimit = new OblelorRangeD[2];
            this.ScaleYLimit = new OblelorRangeD[2];

            this.PeJeMode = -1;
            this.JeLimit = 0;

            this.saveParam = false;

            this.TwoDimCodeText = "";

            this.MeasComboBoxEnable = false;

            this.BasketID = string.Empty;
            this.DataCodeOutputMode = Values.DataCodeOutputType.PlotCount;
            this.DataCodeText = string.Empty;

            this.AlignmentRetryModeEnable = false;

            this.IOSignal4RearEquip = new short[2];

            this.ScaleLimitOnOffEnable = false;

            this.WarpageDetectionRange = 0.0;
            this.WarpageDetectionEnable = false;
            this.FilterEnalbe = false;
            this.AutoFocusOffset = -1.0;
            this.ScaleMeasMode = -1;
            this.StrobeMode = 0;
            this.ScanMeasureMode = 0;

            this.CamCoaxial = new LightInfo[2];
            this.ScaleCamCoaxial = new LightInfo[2];

            this.ThicknessOffsetInput = 0.0;

            this.MultiPlotEnable = false;
            this.MultiPlotCount = 0;

            this.TransmittedLight = new LightInfo[2];

            this.AlgLightTransEnableChecked = false;

            this.DelayCheckEnable = new bool[2];
            this.DelayCheckCount = 0;

            this.AfMeasureCheckMode = 0;

            this.AlignErrCountCheckEnable = false;
            this.AlignErrCount = 0;

            this.PPID = string.Empty;

            this.PreCamLightPower = new LightInfo[2];

            this.EdgeAlignClampOffsetEnable = false;
            this.EdgeAlignClampOffsetMode = -1;

            this.PreAlignSettingName = new string[2] { string.Empty, string.Empty };
            this.PreAlignMarkOffset = new double[2, 12];
            this.PreAlignMarkSize = new double[2];
            this.PreAlignSettingIndex = new int[2];

            this.StageAbsorptionFreq = 0;

            this.UniqueText = string.Empty;
            this.SeqNoContinuationMode = false;

            this.AreaScaleMode = false;
            this.AreaScaleFileName = new string[2];
            this.LocalTranformSelectNo = new int[2] { -1, -1 };
            this.LocalScaleLinkingMode = false;
            this.LocalScaleReadingMode = true;

            this.AlignMarkSearchOffsetEnable = false;
            this.AlignMarkSearchOffsetMode = -1;

            this.ConvLowSpeedMode = false;
            this.AlignResViewRetryCount = 1;
            this.AreaJeLimit = 0.1;

            this.OutPutAlignRegion = true;

            this.TowDBOffset = new OblelorXYD[2];

            this.ThicknessMeasType = 0;

            this.SeqNoDoubleCountUpMode = false;

            this.MarkAveLimit = 0.5;

            this.checkPlotNum = 0;
            this.CheckCountEnable = false;
            this.SensorAlignmentEnable = false;
            this.EdgeAlignCount = 1;
            this.EdgeAlignMarkCount = 2;
            this.AppointedBoardSize = new OblelorXYD(-1, -1);
            this.JobName = null;
            this.RollXPitch = 0.0;
            this.PlotRecipe = null;
            this.ManualAlignAllMarkCount = 0;
            this.ManualAlignSetCount = 0;

            this.MultiAlignFunctionEnable = false;

            this.PreDimmerFile = new string[2];

            this.PlotOperation = Values.PlotOperation.Normal;
            this.FixScaleLimitRange = new double[2];

            this.PreAlignIniFile = new string[2];

            // Builds the per-index objects that the later code and the copy methods reach into
            // with CopyFrom or indexers; without this loop those calls would meet null entries.
            for (int i = 0; i < 2; ++i)
            {
                this.AlignOffset[i] = new OblelorXYD();
                this.AlignScale[i] = new OblelorXYD(1.0, 1.0);
                // Runs 150 x 150 = 22,500 times per index, so the whole loop creates 45,000 scale
                // cells, each set to (1.0, 1.0).
                for (int j = 0; j < 150; j++)
                {
                    for (int k = 0; k < 150; k++)
                    {
                        AreaAlignScale[i, j, k] = new OblelorXYD(1.0, 1.0);
                    }
                }
                this.AlignRotate[i] = new OblelorXYD();
                CamVert[i] = new LightInfo();
                CamRing[i] = new LightInfo();
                CamRing2[i] = new LightInfo();
                TransmittedLight[i] = new LightInfo();

                this.DataShift[i] = new OblelorXYD();
                this.AlignShrink[i] = new OblelorXYD();
                this.LightPosition[i] = Values.LightPosition.High;

                this.BoardOffset[i] = new OblelorXYD();

                //fixscale
                this.FixScaleAverage[i] = new OblelorXYD(1.0, 1.0);
                this.FixScaleTolerance[i, 0] = new OblelorRangeD(0.995, 1.005);
                this.FixScaleTolerance[i, 1] = new OblelorRangeD(0.995, 1.005);

                this.SpecifyFixScaleAverage[i] = false;
                this.SpecifyFixScaleTolerance[i] = false;

                this.FixScaleFileList[i] = new List<string>();
                this.FixScaleCenterList[i] = new List<string>();

                // Runs on both passes of the loop, so the object kept is the one made when i is 1;
                // its Value is set after the loop.
                this.PlotDirection = new OblelorPlotDirection();

                ScaleCamRingYellow[i] = new LightInfo();
                ScaleCamRingIr[i] = new LightInfo();
                ScaleCamRingGreen[i] = new LightInfo();
                CamCoaxial[i] = new LightInfo();
                ScaleCamCoaxial[i] = new LightInfo();
                PreCamLightPower[i] = new LightInfo();

                TowDBOffset[i] = new OblelorXYD();

                //align
                this.AlignType[i] = new OblelorAlignType(Values.AlignType.MarkAlign);

                //scale
                this.ScaleType[i] = new OblelorScaleType(Values.ScaleType.NoConfirm);
            }

            // Second pass: from here on, fields get their final defaults, and where a value
            // differs from the first pass, such as CountUpAtNG, ThickMeasLimit, PlotBtnEnable or
            // AfMeasureCheckMode, this one stands.
            this.EmpNo = "0";
            this.SeqNo = "1";
            PlotNum = 0;
            this.GroupNo = "0";
            this.CountUpAtNG = true;
            this.Numbering = false;
            P3Align = false;
            this.LotNo = "0";
            this.PlotNumEnable = false;
            // The user text object made in the first pass is emptied here, so a new instance
            // starts with no user text and ToString skips that block.
            this.UsrText.Clear();

            this.MeasIniFile[0] = "measure.ini";
            this.MeasIniFile[1] = "measure.ini";

            this.MeasCondType = MeasConditionType.Std;
            this.UvMarkingActive = true;

            this.ThickMeasEnabled = false;
            this.ThickMeasLimit = 10;

            for (int i = 0; i < 2; i++)
            {
                this.BoardSizeMargin[i] = 0.0;
            }

            // Clears the lists just created in the loop, so they start empty either way.
            for (int i = 0; i < 2; i++)
            {
                this.FixScaleFileList[i].Clear();
                this.FixScaleCenterList[i].Clear();
            }

            // RingDimmerFile was sized to two null entries, and this loop turns both into empty
            // strings.
            for(int i = 0; i < this.RingDimmerFile.Length; i++)
            {
                this.RingDimmerFile[i] = string.Empty;
            }

            this.MarkScale = 0;
            this.ThroughMode = false;

            this.PlotDirection.Value = Values.PlotDirection.Forward;

            for(int i = 0; i < 2; ++i)
            {
                this.NumAreaRows[i] = 1;
                this.NumAreaCols[i] = 1;
            }

            this.ZoffsName = string.Empty;

            this.bcdDateTime = DateTime.MinValue;

            // Changes the object built in the first pass, so SameCapture ends as (0.1, 0.1), and
            // SameCaptureMode is turned on.
            this.SameCapture.X = 0.1;
            this.SameCapture.Y = 0.1;
            this.SameCaptureMode = true;

            this.MarksRate = 50.0;

            this.ManualAlignMode = false;

            this.ClampOperation = Values.ClampOperationMode.Recipe;
            this.ClampArea = new OblelorXYD(5.0, 5.0);

            this.OnTheFlyMode[0] = false;
            this.OnTheFlyMode[1] = false;
            this.OnTheFlyTableSpeed = 500.0;
            this.OhTheFlyRetry = false;

            this.PeGroupScaleMode = false;

            this.PlotBtnEnable = string.Empty;

            this.DataMatrixOutputEnabled = false;

            this.NumberingButtonEnable = false;

            this.DfrNameForMagazineChange = string.Empty;

            this.MeasureListEnable = false;

            this.AlignmentMeasureMode = 0;

            this.BcdReading = false;
            // Created only here; CopyFrom and CopyCommonFrom call CopyFrom on this object, so it
            // must exist before any copy.
            this.BcdTextInputInfo = new BarcodeTextInputInfo();

            this.ScratchMarkingOutput = false;

            for(int i = 0; i < 2; ++i)
            {
                // On a fresh instance both entries are still null from the first pass, so the else
                // branch creates the two lists; the Clear branch covers entries that already
                // exist.
                if(this.MeasureIniList[i] != null) // あるかもしれない
                {
                    this.MeasureIniList[i].Clear();
                }
                else
                {
                    this.MeasureIniList[i] = new List<string>();
                }
            }

            this.PitchErrorLimit = new OblelorRangeD(0.0, 0.0);

            this.ThicknessOffset = 0.0;

            // Fresh arrays replace the ones from the first pass, so every count, select and name
            // starts at 0 or null.
            this.AlignAreaCount = new int[2];
            this.AlignAreaName = new string[2, 8];
            this.AlignAreaSelect = new int[2];

            this.LocalTransformMode = false;

            this.SetParamFromReport = false;

            // For each index, fills the four score and four scale limits and the X and Y scale
            // limits; later copies write into these objects with CopyFrom.
            for(int i = 0; i < 2; i++)
            {
                for(int j = 0; j < 4; j++)
                {
                    this.MarkScoreLimit[i, j] = new OblelorRangeD(0.03, 1.0);
                    this.MarkScaleLimit[i, j] = new OblelorRangeD(0.900, 1.100);
                }

                this.ScaleXLimit[i] = new OblelorRangeD(0.900, 1.100);
                this.ScaleYLimit[i] = new OblelorRangeD(0.900, 1.100);
            }
            this.TwoDimCodeText = "";

            this.BasketID = string.Empty;
            this.DataCodeOutputMode = Values.DataCodeOutputType.PlotCount;
            this.DataCodeText = string.Empty;

            this.AlignmentRetryModeEnable = false;

            // A new two-entry array replaces the first one, both entries 0.
            this.IOSignal4RearEquip = new short[2];

            this.UserTextList = null;

            this.ScaleLimitOnOffEnable = false;

            this.AutoFocusOffset = -1.0;
            this.StrobeMode = 0;

            this.ScaleMeasMode = -1;

            this.ScanMeasureMode = 0;

            this.ThicknessOffsetInput = 0.0;

            // Created only here, so the copy methods, which write its entries, depend on this
            // line.
            this.CreatedDateTime = new DateTime[2] {DateTime.MinValue, DateTime.MinValue} ;

            this.MultiPlotEnable = false;
            this.MultiPlotCount = 0;

            this.DelayCheckEnable[0] = false;
            this.DelayCheckEnable[1] = false;
            this.DelayCheckCount = 0;

            this.AfMeasureCheckMode = 1;

            this.AlignErrCountCheckEnable = false;
            this.AlignErrCount = 0;

            this.PPID = string.Empty;

			this.EdgeAlignClampOffsetEnable = false;
			this.EdgeAlignClampOffsetMode = -1;

            this.PreAlignSettingName = new string[2] { string.Empty, string.Empty };
            this.PreAlignMarkOffset = new double[2, 12];
            this.PreAlignMarkSize = new double[2];
            this.PreAlignSettingIndex = new int[2];

            this.StageAbsorptionFreq = 0;

            this.UniqueText = string.Empty;
            this.SeqNoContinuationMode = false;

            this.AreaScaleMode = false;
            this.AreaScaleFileName = new string[2];
            this.LocalTranformSelectNo = new int[2] { -1, -1 };
            this.LocalScaleLinkingMode = false;
            this.LocalScaleReadingMode = true;

            this.AlignMarkSearchOffsetEnable = false;
            this.AlignMarkSearchOffsetMode = -1;

            this.ConvLowSpeedMode = false;
            this.AlignResViewRetryCount = 1;
            this.AreaJeLimit = 0.1;

            this.OutPutAlignRegion = true;

            this.ThicknessMeasType = 0;

            this.SeqNoDoubleCountUpMode = false;

            this.MarkAveLimit = 0.5;

            this.checkPlotNum = 0;
            this.CheckCountEnable = false;
            this.SensorAlignmentEnable = false;
            this.EdgeAlignCount = 1;
            this.EdgeAlignMarkCount = 2;
            this.AppointedBoardSize = new OblelorXYD(-1, -1);
            this.JobName = null;
            this.RollXPitch = 0.0;
            this.PlotRecipe = null;
            this.ManualAlignAllMarkCount = 0;
            this.ManualAlignSetCount = 0;

            this.MultiAlignFunctionEnable = false;

            // Turns the two null entries into empty strings, so ToString prints empty names rather
            // than null.
            for (int i = 0; i < this.PreDimmerFile.Length; i++)
            {
                this.PreDimmerFile[i] = string.Empty;
            }

            this.PlotOperation = Values.PlotOperation.Normal;
            // Both entries end at 0.
            this.FixScaleLimitRange[0] = 0;
            this.FixScaleLimitRange[1] = 0;
        }

        /// <summary>
        /// Runs the parameterless constructor first so every array, list and nested object exists,
        /// and then fills them from src; with a null src, CopyFrom returns at once and the result
        /// holds only the defaults.
        /// </summary>
        public SettingChangeParameter(SettingChangeParameter src)
            : this()
        {
            CopyFrom(src);
        }

        /// <summary>
        /// Builds a multi-line dump of the settings, one "Name = value" line for most fields,
        /// grouped by field and by index. The output is very long: the area scale cells alone give
        /// 45,000 lines.
        /// </summary>
        public override string ToString()
        {
            var szString = new System.Text.StringBuilder(256);

            szString.AppendFormat("PlotMode = {0}", PlotMode.ToString());
            szString.AppendLine();

            szString.AppendFormat("PlotMode4ShowBoth = {0}", PlotMode4ShowBoth.ToString());
            szString.AppendLine();

            szString.AppendFormat("PlotDirection = {0}", this.PlotDirection.Value.ToString());
            szString.AppendLine();

            // AlignType and ScaleType are arrays, so the per-side values are joined.
            szString.AppendFormat("AlignType = {0}", string.Join(", ", AlignType));
            szString.AppendLine();

            for (int i = 0; i < 2; i++)
            {
                // The side's AlignScale is followed by its AreaAlignScale entries, one a line.
                szString.AppendFormat("AlignScale[{0}] = {1}", i, this.AlignScale[i].ToString(8));
                szString.AppendLine();
                // Writes one line per cell, 22,500 per index; the label reuses the name
                // "AlignScale" with three indexes, so "AlignScale[0,0,0]" is the first area cell,
                // not an AlignScale entry.
                for (int j = 0; j < 150; j++)
                {
                    for (int k = 0; k < 150; k++)
                    {
                        szString.AppendFormat("AlignScale[{0},{1},{2}] = {3}", i, j, k, this.AreaAlignScale[i, j, k].ToString(8));
                        szString.AppendLine();
                    }
                }
            }
            for (int i = 0; i < 2; i++)
            {
                szString.AppendFormat("AlignOffset[{0}] = {1}", i, this.AlignOffset[i].ToString(8));
                szString.AppendLine();
                
            }
            for (int i = 0; i < 2; i++)
            {
                szString.AppendFormat("AlignRotate[{0}] = {1}", i, this.AlignRotate[i].ToString(8));
                szString.AppendLine();
            }
            for (int i = 0; i < 2; i++)
            {
                szString.AppendFormat("AlignShrink[{0}] = {1}", i, this.AlignShrink[i].ToString(8));
                szString.AppendLine();
            }
            for (int i = 0; i < 2; i++)
            {
                szString.AppendFormat("DataShift[{0}] = {1}", i, this.DataShift[i].ToString(8));
                szString.AppendLine();
            }
            for (int i = 0; i < 2; i++)
            {
                // The format starts with placeholder {5}, so the flag comes first. With defaults
                // the line reads as index, then False, then the X value with its percent text in
                // brackets, then the Y value the same way.
                szString.AppendFormat(
                    "FixScaleAverage[{0}] = {5}, {1}({2} %), {3}({4} %)",
                    i,
                    FixScaleAverage[i].XToString(8),
                    FixScaleAverage[i].XToPercentString(6),
                    FixScaleAverage[i].YToString(8),
                    FixScaleAverage[i].YToPercentString(6),
                    SpecifyFixScaleAverage[i]);
                szString.AppendLine();
            }
            for (int i = 0; i < 2; i++)
            {
                szString.AppendFormat("BoardOffset[{0}] = {1}", i, this.BoardOffset[i].ToString(6));
                szString.AppendLine();
            }
            szString.AppendFormat("ScaleType = {0}", string.Join(", ", ScaleType));
            szString.AppendLine();

            szString.AppendFormat("BoardSize = {0}", this.BoardSize.ToString(4));
            szString.AppendLine();

            // Each margin is printed with four decimals, so a margin of 1.5 appears as "1.5000".
            szString.AppendFormat("BoardSizeMargin = {0:f4}, {1:f4}", this.BoardSizeMargin[0], this.BoardSizeMargin[1]);
            szString.AppendLine();

            for (int i = 0; i < 2; i++)
            {
                szString.AppendFormat("FixScale[{0}] = {1}", i, this.FixScaleFile[i]);
                szString.AppendLine();
            }
            // Writes one line per list entry, labelled "FixScale[i,j]", so an empty list adds
            // nothing.
            for(int i = 0; i < 2; i++)
            {
                for(int j = 0; j < this.FixScaleFileList[i].Count; j++)
                {
                    szString.AppendFormat("FixScale[{0},{1}] = {2}", i, j, this.FixScaleFileList[i][j]);
                    szString.AppendLine();
                }
            }
            for(int i = 0; i < 2; i++)
            {
                for(int j = 0; j < this.FixScaleCenterList[i].Count; j++)
                {
                    szString.AppendFormat("FixScaleCenter[{0},{1}] = {2}", i, j, this.FixScaleCenterList[i][j]);
                    szString.AppendLine();
                }
            }

            var name = string.Empty;

            // The printed labels differ from some field names: ScaleCamRingYellow is written as
            // "ScaleRing1" and ScaleCamCoaxial as "ScaleCoaxial1", which matters when searching
            // the output.
            for (int i = 0; i < 2; i++)
            {
                name = string.Format("CamRing[{0}]", i);
                szString.AppendLine(this.CamRing[i].ToString(name));

                name = string.Format("CamRing2[{0}]", i);
                szString.AppendLine(this.CamRing2[i].ToString(name));

                name = string.Format("CamVert[{0}]", i);
                szString.AppendLine(this.CamVert[i].ToString(name));

                name = string.Format("ScaleRing1[{0}]", i);
                szString.AppendLine(this.ScaleCamRingYellow[i].ToString(name));

                name = string.Format("ScaleRingIr[{0}]", i);
                szString.AppendLine(this.ScaleCamRingIr[i].ToString(name));

                name = string.Format("ScaleRingGreen[{0}]", i);
                szString.AppendLine(this.ScaleCamRingGreen[i].ToString(name));

                name = string.Format("CamCoaxial[{0}]", i);
                szString.AppendLine(this.CamCoaxial[i].ToString(name));

                name = string.Format("ScaleCoaxial1[{0}]", i);
                szString.AppendLine(this.ScaleCamCoaxial[i].ToString(name));

                name = string.Format("PreCamLightPower[{0}]", i);
                szString.AppendLine(this.PreCamLightPower[i].ToString(name));

                name = string.Format("TransmittedLight[{0}]", i);
                szString.AppendLine(this.TransmittedLight[i].ToString(name));
            }
            szString.AppendFormat("Employee No = {0}", this.EmpNo);
            szString.AppendLine();
            szString.AppendFormat("Group No    = {0}", this.GroupNo);
            szString.AppendLine();
            szString.AppendFormat("Lot No      = {0}", this.LotNo);
            szString.AppendLine();
            szString.AppendFormat("2DcodeText  = {0}", this.TwoDimCodeText);
            szString.AppendLine();
            szString.AppendFormat("Sequence No = {0}", this.SeqNo);
            szString.AppendLine();
            // With defaults this gives "# of panels = 0(False) (At the NG :Count-Up)": the plot
            // count, the enable flag, and CountUpAtNG as text.
            szString.AppendFormat("# of panels = {0}({1}) (At the NG :{2})", 
                this.PlotNum, 
                this.PlotNumEnable.ToString(),
                CountUpAtNG == true ? "Count-Up": "Ignore");
            szString.AppendLine();
            szString.AppendFormat("Numbering   = {0}", Numbering == true? "On": "Off");
            szString.AppendLine();
            szString.AppendFormat("P3Alignment = {0}", P3Align == true ? "On":"Off");
            szString.AppendLine();
            szString.AppendLine("MeasureFile = " + string.Join(", ", this.MeasIniFile));
            szString.AppendLine("MeasureCondition = " + MeasConditionTypeToString(this.MeasCondType));
            szString.AppendFormat("UvMarkingActive = {0}", this.UvMarkingActive == true? "On" : "Off");
            szString.AppendLine();
            for (int i = 0; i < 2; i++)
            {
                // Any value other than High is printed as "low".
                szString.AppendFormat("LightPosition[{0}] = {1}", i, this.LightPosition[i] == Values.LightPosition.High ? "high" : "low");
                szString.AppendLine();
            }
            szString.AppendFormat("ThickMeasEnabled = {0}", this.ThickMeasEnabled ? "On" : "Off");
            szString.AppendLine();
            szString.AppendFormat("ThickMeasLimit = {0}", this.ThickMeasLimit.ToString());
            szString.AppendLine();
            for (int i = 0; i < 2; i++)
            {
                szString.AppendFormat("RingDimmerFile[{0}] = {1}", i, this.RingDimmerFile[i]);
                szString.AppendLine();
            }
            szString.AppendFormat("MarkScale = {0}", this.MarkScale.ToString());
            szString.AppendLine();
            szString.AppendFormat("ThroughMode = {0}", this.ThroughMode.ToString());
            szString.AppendLine();
            szString.AppendFormat("NumAreaRows[0] = {0}, NumAreaCols[0] = {1}", this.NumAreaRows[0], this.NumAreaCols[0]);
            szString.AppendLine();
            szString.AppendFormat("NumAreaRows[1] = {0}, NumAreaCols[1] = {1}", this.NumAreaRows[1], this.NumAreaCols[1]);
            szString.AppendLine();
            
            szString.AppendFormat("ZoffsName = {0}", this.ZoffsName);
            szString.AppendLine();

            // The user text block is written only when it holds at least one entry.
            if (UsrText.Count > 0)
            {
                // The user text object writes its own text, so its line breaks come from that
                // object.
                szString.Append(this.UsrText.ToString());
            }

            szString.AppendFormat("Lot No Type = {0}", this.LotNoType);
            szString.AppendLine();
            szString.AppendFormat("Mark Average = {0}", MarkAverageMode ? "ON" : "OFF");
            szString.AppendLine();

            szString.AppendFormat("2D BCD Date = {0}", this.bcdDateTime.ToString());
            szString.AppendLine();

            // The whole SameCapture value is formatted inside the brackets, using that type's own
            // ToString.
            szString.AppendFormat("SameCaptureLength[{0}]", this.SameCapture);
            szString.AppendLine();

            szString.AppendFormat("SameCaptureMode = {0}", SameCaptureMode ? "On" : "Off");
            szString.AppendLine();

            szString.AppendFormat("AdjBoardSizeChange = {0}", AdjBoardSizeChange ? "ON" : "OFF");
            szString.AppendLine();

            szString.AppendFormat("AdjMarkScoreLimit = {0}", AdjMarkScoreLimit);
            szString.AppendLine();
            szString.AppendFormat("AdjMarkScaleLimit ={0}", AdjMarkScaleLimit);
            szString.AppendLine();
            szString.AppendFormat("AdjPicthErrorLimit = {0}", AdjPicthErrorLimit);
            szString.AppendLine();
            szString.AppendFormat("AdjScaleXLimit = {0}", AdjScaleXLimit);
            szString.AppendLine();
            szString.AppendFormat("AdjScaleYLimit = {0}", AdjScaleYLimit);
            szString.AppendLine();
            szString.AppendFormat("AdjSameCaptuerLimit = {0}", AdjSameCaptuerLength);
            szString.AppendLine();
            szString.AppendFormat("MarksRate = {0}", MarksRate);
            szString.AppendLine();
            szString.AppendFormat("ManualAlignMode = {0}", ManualAlignMode ? "ON" : "OFF");
            szString.AppendLine();
            szString.AppendFormat("ClampOperationMode = {0}", ClampOperation.ToString());
            szString.AppendLine();
            szString.AppendFormat("ClampArea = {0},{1}", ClampArea.X.ToString("f2"), ClampArea.Y.ToString("f2"));
            szString.AppendLine();
            szString.AppendFormat("PeGroupScaleMode = {0}", PeGroupScaleMode.ToString());
            szString.AppendLine();
            szString.AppendFormat("OnTheFlyMode[0] = {0}", OnTheFlyMode[0] ? "ON" : "OFF");
            szString.AppendLine();
            szString.AppendFormat("OnTheFlyMode[1] = {0}", OnTheFlyMode[1] ? "ON" : "OFF");
            szString.AppendLine();
            szString.AppendFormat("OnTheFlyTableSpeed = {0}", OnTheFlyTableSpeed.ToString());
            szString.AppendLine();
            szString.AppendFormat("OnTheFlyRetry = {0}", OhTheFlyRetry);
            szString.AppendLine();
            szString.AppendFormat("PlotBtnEnable = {0}", PlotBtnEnable);
            szString.AppendLine();
            szString.AppendFormat("AutoScalePlotCnt = {0}", AutoScalePlotCnt.ToString());
            szString.AppendLine();
            szString.AppendFormat("AutoScalePlotEnable = {0}", AutoScalePlotEnable);
            szString.AppendLine();
            szString.AppendFormat("DataMatrixOutputEnabled = {0}", DataMatrixOutputEnabled);
            szString.AppendLine();
            szString.AppendFormat("NumberingButtonEnable = {0}", NumberingButtonEnable);
            szString.AppendLine();
            szString.AppendFormat("ThicknessLimitRange ={0}", ThicknessLimitRange);
            szString.AppendLine();
            szString.AppendFormat("ThicknessLimitModeZpos = {0}", ThicknessLimitModeZpos);
            szString.AppendLine();
            szString.AppendFormat("Bottom Sequence No = {0}", SeqNoBottom);
            szString.AppendLine();
            szString.AppendFormat("DfrNameForMagazineChange = {0}", DfrNameForMagazineChange);
            szString.AppendLine();
            szString.AppendFormat("EdgeAlignCount = {0}", EdgeAlignCount);
            szString.AppendLine();
            szString.AppendFormat("EdgeAlignMarkCount = {0}", EdgeAlignMarkCount);
            szString.AppendLine();
            szString.AppendFormat("MeasureListEnable = {0}", MeasureListEnable);
            szString.AppendLine();
            szString.AppendFormat("AlignmentMeasureMode = {0}", AlignmentMeasureMode);
            szString.AppendLine();
            szString.AppendLine("BcdReading = " + this.BcdReading.ToString());
            szString.AppendLine("ScratchMarkingOutput = " + this.ScratchMarkingOutput.ToString());
            // No line break is added after this block, so the next line starts right after
            // whatever the barcode info writes.
            szString.Append(this.BcdTextInputInfo.ToString());

            // Reads Count on each list, so both MeasureIniList entries must be non-null; both
            // constructor and copies keep them so.
            for (int i = 0; i < 2; i++)
            {
                for(int j = 0; j < MeasureIniList[i].Count; j++)
                {
                    szString.AppendFormat("MeasureIniList[{0},{1}] = {2}", i, j, MeasureIniList[i][j]);
                    szString.AppendLine();
                }
            }
            szString.AppendFormat("ThicknessOffset = {0}", this.ThicknessOffset);
            szString.AppendLine();
            szString.AppendFormat("PitchErrorLimit = {0}, {1}", this.PitchErrorLimit.Min, this.PitchErrorLimit.Max);
            szString.AppendLine();

            for(int i = 0; i < 2; ++i)
            {
                szString.AppendFormat("AlignAreaCount[{0}] = {1}", i, this.AlignAreaCount[i]);
                szString.AppendLine();
            }
            for(int i = 0; i < 2; ++i)
            {
                for(int j = 0; j < 8; j++)
                {
                    szString.AppendFormat("AlignAreaName[{0},{1}] = {2}", i, j, this.AlignAreaName[i, j]);
                    szString.AppendLine();
                }
            }
            for(int i = 0; i < 2;++i)
            {
                szString.AppendFormat("AlignAreaSelect[{0}] = {1}", i, this.AlignAreaSelect[i]);
                szString.AppendLine();
            }

            szString.AppendFormat("LocalTransformMode = {0}", this.LocalTransformMode);
            szString.AppendLine();

            szString.AppendFormat("SetParamFromReport = {0}", this.SetParamFromReport);
            szString.AppendLine();

            // For each index, prints the four score limits and four scale limits in alternating
            // lines without index labels, only the score Min and the scale Min and Max; the order,
            // index by index and limit by limit, is the only way to tell them apart.
            for(int i = 0; i < 2; i++)
            {
                for(int j = 0; j < 4; j++)
                {
                    szString.AppendFormat("MarkScoreLimit = {0}", this.MarkScoreLimit[i, j].Min);
                    szString.AppendLine();
                    szString.AppendFormat("MarkScaleLimit = {0}, {1}", this.MarkScaleLimit[i, j].Min, this.MarkScaleLimit[i, j].Max);
                    szString.AppendLine();
                }
                szString.AppendFormat("ScaleXLimit = {0}, {1}", this.ScaleXLimit[i].Min, this.ScaleXLimit[i].Max);
                szString.AppendLine();
                szString.AppendFormat("ScaleYLimit = {0}, {1}", this.ScaleYLimit[i].Min, this.ScaleYLimit[i].Max);
                szString.AppendLine();
            }

            szString.AppendFormat("PeJeMode = {0}", this.PeJeMode);
            szString.AppendLine();
            szString.AppendFormat("JeLimit = {0}", this.JeLimit);
            szString.AppendLine();

            szString.AppendFormat("MeasComboBoxEnable = {0}", MeasComboBoxEnable);
            szString.AppendLine();

            szString.AppendFormat("SaveParam = {0}", saveParam);
            szString.AppendLine();

            szString.AppendFormat("BasketID = {0}", BasketID);
            szString.AppendLine();
            szString.AppendFormat("DataCodeOutputMode = {0}", this.DataCodeOutputMode.ToString());
            szString.AppendLine();
            szString.AppendFormat("DataCodeText = \"{0}\"", this.DataCodeText);
            szString.AppendLine();

            szString.AppendFormat("AlignmentRetryModeEnable = {0}", this.AlignmentRetryModeEnable);
            szString.AppendLine();

            // A null list is skipped; otherwise each entry gets its own quoted line.
            if(this.UserTextList != null)
            {
                for (int i = 0; i < this.UserTextList.Count; i++)
                {
                    szString.AppendFormat("UserTextVariableList[{0}] = \"{1}\"", i, this.UserTextList[i].ToString());
                    szString.AppendLine();
                }
            }

            szString.AppendFormat("IOSignal4RearEquip = {0}, {1}", IOSignal4RearEquip[0], IOSignal4RearEquip[1]);
            szString.AppendLine();
            szString.AppendFormat("ScaleLimitOnOffEnable = {0}", ScaleLimitOnOffEnable);
            szString.AppendLine();

            szString.AppendFormat("WarpageDetectionRange = {0}", WarpageDetectionRange);
            szString.AppendLine();
            szString.AppendFormat("WarpageDetectionEnable = {0}", WarpageDetectionEnable);
            szString.AppendLine();
            szString.AppendFormat("FilterEnable = {0}", FilterEnalbe);
            szString.AppendLine();
            szString.AppendFormat("AutoFocusOffset = {0}", AutoFocusOffset);
            szString.AppendLine();
            szString.AppendFormat("ScaleMeasMode = {0}", ScaleMeasMode);
            szString.AppendLine();
            szString.AppendFormat("NumberOfScaleMeasCount = {0}", NumberOfScaleMeasCount);
            szString.AppendLine();

            szString.AppendFormat("StrobeMode = {0}", StrobeMode);
            szString.AppendLine();

            szString.AppendFormat("ScanMeasureMode = {0}", ScanMeasureMode);
            szString.AppendLine();

            szString.AppendFormat("ThicknessOffsetInput = {0}", this.ThicknessOffsetInput);
            szString.AppendLine();

            szString.AppendFormat("AfMeasureCheckMode = {0}", this.AfMeasureCheckMode);
            szString.AppendLine();

            // These two lines use the labels "OnTheFlyErrCount..." although the fields are
            // AlignErrCountCheckEnable and AlignErrCount.
            szString.AppendFormat("OnTheFlyErrCountEnable = {0}", AlignErrCountCheckEnable);
            szString.AppendLine();
            szString.AppendFormat("OnTheFlyErrCount = {0}", AlignErrCount);
            szString.AppendLine();

            for (int i = 0; i < 2; i++)
            {
                // The first placeholder is the index, so the lines read "CreatedDateTime = 0, ..."
                // and "CreatedDateTime = 1, ...".
                szString.AppendFormat("CreatedDateTime = {0}, \"{1}\"", i, StampTools.TimeStamp(this.CreatedDateTime[i]));
                szString.AppendLine();
            }

            szString.AppendFormat("PPID = {0}", this.PPID);
            szString.AppendLine();

            szString.AppendFormat("EdgeAlignClampOffsetEnable = {0}", this.EdgeAlignClampOffsetEnable);
            szString.AppendLine();
            szString.AppendFormat("EdgeAlignClampOffsetMode = {0}", this.EdgeAlignClampOffsetMode);
            szString.AppendLine();

            szString.AppendFormat("StageAbsorptionFreq = {0}", this.StageAbsorptionFreq.ToString());
            szString.AppendLine();

            szString.AppendFormat("SeqNoContinuationMode = {0}", this.SeqNoContinuationMode);
            szString.AppendLine();
            szString.AppendFormat("AreaScaleMode = {0}", this.AreaScaleMode);
            szString.AppendLine();
            szString.AppendFormat("LocalScaleLinkingMode = {0}", this.LocalScaleLinkingMode);
            szString.AppendLine();
            szString.AppendFormat("LocalScaleReadingMode = {0}", this.LocalScaleReadingMode);
            szString.AppendLine();
            // The file names and select numbers are printed without their index, one line per
            // entry in index order.
            for (int i = 0; i < 2; i++)
            {
                szString.AppendFormat("AreaScaleFileName = {0}", this.AreaScaleFileName[i]);
                szString.AppendLine();
            }
            for (int i = 0; i < 2; i++)
            {
                szString.AppendFormat("LocalTransformSelectNo = {0}", this.LocalTranformSelectNo[i]);
                szString.AppendLine();
            }
            szString.AppendFormat("AlignMarkSearchOffsetEnable = {0}", AlignMarkSearchOffsetEnable);
            szString.AppendLine();
            szString.AppendFormat("AlignMarkSearchOffsetMode = {0}", AlignMarkSearchOffsetMode);
            szString.AppendLine();
            szString.AppendFormat("ConvLowSpeedMode = {0}", this.ConvLowSpeedMode);
            szString.AppendLine();
            szString.AppendFormat("AlignResViewRetryCount = {0}", this.AlignResViewRetryCount);
            szString.AppendLine();
            szString.AppendFormat("AreaJeLimit = {0}", this.AreaJeLimit);
            szString.AppendLine();
            szString.AppendFormat("OutPutAlignRegion = {0}", OutPutAlignRegion);
            szString.AppendLine();

            for (int i = 0; i < 2; i++)
            {
                szString.AppendFormat("TowDBOffset[{0}] = {1}", i, this.TowDBOffset[i].ToString(6));
                szString.AppendLine();
            }
            szString.AppendFormat("ThicknessMeasType = {0}", ThicknessMeasType);
            szString.AppendLine();

            szString.AppendFormat("SeqNoDoubleCountUpMode = {0}", this.SeqNoDoubleCountUpMode);
            szString.AppendLine();

            szString.AppendFormat("MarkAveLimit = {0}", this.MarkAveLimit);
            szString.AppendLine();

            szString.AppendFormat("CheckPlotNum = {0}", this.checkPlotNum);
            szString.AppendLine();
            szString.AppendFormat("CheckCountEnable = {0}", this.CheckCountEnable);
            szString.AppendLine();
            szString.AppendFormat("SensorAlignmentEnable = {0}", this.SensorAlignmentEnable);
            szString.AppendLine();
            szString.AppendFormat("EdgeAlignCount = {0}", this.EdgeAlignCount);
            szString.AppendLine();
            szString.AppendFormat("EdgeAlignMarkCount = {0}", this.EdgeAlignMarkCount);
            szString.AppendLine();
            szString.AppendFormat("JobName = {0}", this.JobName);
            szString.AppendLine();
            szString.AppendFormat("RollXPitch = {0}", this.RollXPitch);
            szString.AppendLine();
            szString.AppendFormat("PlotRecipe = {0}", this.PlotRecipe);
            szString.AppendLine();
            szString.AppendFormat("ManualAlignAllMarkCount = {0}", this.ManualAlignAllMarkCount.ToString());
            szString.AppendLine();
            szString.AppendFormat("ManualAlignSetCount = {0}", this.ManualAlignSetCount.ToString());
            szString.AppendLine();
            szString.AppendFormat("MultiAlignFunctionEnable = {0}", this.MultiAlignFunctionEnable);
            szString.AppendLine();
            for (int i = 0; i < 2; i++)
            {
                szString.AppendFormat("PreDimmerFile[{0}] = {1}", i, this.PreDimmerFile[i]);
                szString.AppendLine();
            }
            szString.AppendFormat("PlotOperation = {0}", this.PlotOperation);
            szString.AppendLine();
            szString.AppendFormat("FixScaleLimitRange[0] = {0}", this.FixScaleLimitRange[0]);
            szString.AppendLine();
            szString.AppendFormat("FixScaleLimitRange[1] = {0}", this.FixScaleLimitRange[1]);
            szString.AppendLine();

            return szString.ToString();
        }

        /// <summary>
        /// パラメータをコピーする
        /// </summary>
        /// <param name="src"></param>
        public void CopyFrom(SettingChangeParameter src)
        {
            // The self check matters for the list fields: each is cleared and then refilled from
            // src, so copying onto itself would clear the list and then find nothing left to add.
            // A null src leaves this instance unchanged.
            if (src == null) return;
            if (ReferenceEquals(this, src)) return;

            this.PlotMode = src.PlotMode;
            this.PlotMode4ShowBoth = src.PlotMode4ShowBoth;

            // From this line on, some arrays are assigned by reference. Afterwards both instances
            // use the same array object, so a change to an element through one shows through the
            // other. This applies to ScaleType, AlignType, MeasIniFile, OnTheFlyMode, AlignArea*,
            // DelayCheckEnable, PreAlign*, AreaScaleFileName, LocalTranformSelectNo,
            // FixScaleLimitRange and PreAlignIniFile.
            this.ScaleType = src.ScaleType;

            this.AlignType = src.AlignType;

            this.MeasIniFile = src.MeasIniFile;

            this.MeasCondType = src.MeasCondType;
            this.UvMarkingActive = src.UvMarkingActive;

            for (int i = 0; i < 2; i++)
            {
                // Calls Clone on each source entry, so both entries of src.FixScaleFile must be
                // non-null or this throws.
                this.FixScaleFile[i] = (string)src.FixScaleFile[i].Clone();

                // From here, the XY values are copied into the objects this instance already owns,
                // so both instances keep their own objects; this differs from the array
                // assignments above.
                this.AlignScale[i].CopyFrom(src.AlignScale[i]);
                for (int j = 0; j < 150; j++)
                {
                    for (int k = 0; k < 150; k++)
                    {
                        this.AreaAlignScale[i, j,k].CopyFrom(src.AreaAlignScale[i, j,k]);
                    }
                }

                this.AlignOffset[i].CopyFrom(src.AlignOffset[i]);
                this.AlignRotate[i].CopyFrom(src.AlignRotate[i]);

                this.DataShift[i].CopyFrom(src.DataShift[i]);
                this.AlignShrink[i].CopyFrom(src.AlignShrink[i]);
                this.LightPosition[i] = src.LightPosition[i];

                this.BoardOffset[i].CopyFrom(src.BoardOffset[i]);

                //fixscale
                this.FixScaleAverage[i].CopyFrom(src.FixScaleAverage[i]);
                this.FixScaleTolerance[i, 0].CopyFrom(src.FixScaleTolerance[i, 0]);
                this.FixScaleTolerance[i, 1].CopyFrom(src.FixScaleTolerance[i, 1]);

                this.SpecifyFixScaleAverage[i] = src.SpecifyFixScaleAverage[i];
                this.SpecifyFixScaleTolerance[i] = src.SpecifyFixScaleTolerance[i];

                this.NumAreaRows[i] = src.NumAreaRows[i];
                this.NumAreaCols[i] = src.NumAreaCols[i];
            }
            // The inner count comes from this instance's CamVert entry and is used for eight other
            // lights as well, so each of those LightInfo objects on both sides needs at least that
            // many entries; PreCamLightPower uses its own count.
            for (int i = 0; i < CamVert.Length; i++)
            {
                for (int j = 0; j < CamVert[i].Length; j++)
                {
                    this.CamVert[i][j] = src.CamVert[i][j];
                    this.CamRing[i][j] = src.CamRing[i][j];
                    this.CamRing2[i][j] = src.CamRing2[i][j];
                    this.ScaleCamRingYellow[i][j] = src.ScaleCamRingYellow[i][j];
                    this.ScaleCamRingIr[i][j] = src.ScaleCamRingIr[i][j];
                    this.ScaleCamRingGreen[i][j] = src.ScaleCamRingGreen[i][j];
                    this.CamCoaxial[i][j] = src.CamCoaxial[i][j];
                    this.ScaleCamCoaxial[i][j] = src.ScaleCamCoaxial[i][j];
                    this.TransmittedLight[i][j] = src.TransmittedLight[i][j];
                }
                for (int j = 0; j < PreCamLightPower[i].Length; j++)
                {
                    this.PreCamLightPower[i][j] = src.PreCamLightPower[i][j];
                }
            }

            this.BoardSize.CopyFrom(src.BoardSize);
            this.EmpNo = src.EmpNo;
            this.GroupNo = src.GroupNo;
            this.SeqNo = src.SeqNo;
            this.PlotNum = src.PlotNum;
            this.CountUpAtNG = src.CountUpAtNG;
            this.Numbering = src.Numbering;
            this.P3Align = src.P3Align;
            this.LotNo = src.LotNo;
            this.TwoDimCodeText = src.TwoDimCodeText;
            this.UsrText.CopyFrom(src.UsrText);
            this.PlotNumEnable = src.PlotNumEnable;

            this.ThickMeasEnabled = src.ThickMeasEnabled;
            this.ThickMeasLimit = src.ThickMeasLimit;

            for (int i =0; i < 2; i++)
            {
                this.BoardSizeMargin[i] = src.BoardSizeMargin[i];
            }

            // The lists are rebuilt by content: cleared first, then given every source entry in
            // order, so this instance ends up with the same strings in its own lists.
            for(int i = 0; i < 2; i++)
            {
                this.FixScaleFileList[i].Clear();
                for(int j = 0; j < src.FixScaleFileList[i].Count; j++)
                {
                    this.FixScaleFileList[i].Add(src.FixScaleFileList[i][j]);
                }

                this.FixScaleCenterList[i].Clear();
                for(int j = 0; j < src.FixScaleCenterList[i].Count; j++)
                {
                    this.FixScaleCenterList[i].Add(src.FixScaleCenterList[i][j]);
                }
            }

            for(int i = 0; i < this.RingDimmerFile.Length; i++)
            {
                this.RingDimmerFile[i] = src.RingDimmerFile[i];
            }

            this.MarkScale = src.MarkScale;
            this.ThroughMode = src.ThroughMode;

            // Only the Value moves across; this instance keeps its own PlotDirection object.
            this.PlotDirection.Value = src.PlotDirection.Value;

            this.ZoffsName = src.ZoffsName;

            this.LotNoType = src.LotNoType;

            this.MarkAverageMode = src.MarkAverageMode;

            this.bcdDateTime = src.bcdDateTime;

            // Assigned directly, while ClampArea a few lines below is filled with CopyFrom into
            // the existing object.
            this.SameCapture = src.SameCapture;
            this.SameCaptureMode = src.SameCaptureMode;

            this.AdjBoardSizeChange = src.AdjBoardSizeChange;

            this.AdjMarkScoreLimit = src.AdjMarkScoreLimit;
            this.AdjMarkScaleLimit = src.AdjMarkScaleLimit;
            this.AdjPicthErrorLimit = src.AdjPicthErrorLimit;
            this.AdjScaleXLimit = src.AdjScaleXLimit;
            this.AdjScaleYLimit = src.AdjScaleYLimit;
            this.AdjSameCaptuerLength = src.AdjSameCaptuerLength;

            this.MarksRate = src.MarksRate;

            this.ManualAlignMode = src.ManualAlignMode;

            this.ClampOperation = src.ClampOperation;
            this.ClampArea.CopyFrom(src.ClampArea);

            this.PeGroupScaleMode = src.PeGroupScaleMode;

            // Takes over the source array itself, so writing OnTheFlyMode[0] on one instance
            // changes it on the other too.
            this.OnTheFlyMode = src.OnTheFlyMode;
            this.OnTheFlyTableSpeed = src.OnTheFlyTableSpeed;
            this.OhTheFlyRetry = src.OhTheFlyRetry;

            this.PlotBtnEnable = src.PlotBtnEnable;

            this.AutoScalePlotCnt = src.AutoScalePlotCnt;
            this.AutoScalePlotEnable = src.AutoScalePlotEnable;

            this.DataMatrixOutputEnabled = src.DataMatrixOutputEnabled;

            this.NumberingButtonEnable = src.NumberingButtonEnable;

            this.ThicknessLimitRange = src.ThicknessLimitRange;
            this.ThicknessLimitModeZpos = src.ThicknessLimitModeZpos;
            this.SeqNoBottom = src.SeqNoBottom;

            this.DfrNameForMagazineChange = src.DfrNameForMagazineChange;

            this.MeasureListEnable = src.MeasureListEnable;
            // Both lists of this instance must exist for Clear; the constructor creates them.
            for(int i = 0; i < 2; i++)
            {
                this.MeasureIniList[i].Clear();
                for(int j = 0; j < src.MeasureIniList[i].Count; j++)
                {
                    this.MeasureIniList[i].Add(src.MeasureIniList[i][j]);
                }
            }

            this.AlignmentMeasureMode = src.AlignmentMeasureMode;

            this.BcdReading = src.BcdReading;
            this.BcdTextInputInfo.CopyFrom(src.BcdTextInputInfo);

            this.ScratchMarkingOutput = src.ScratchMarkingOutput;

            this.ThicknessOffset = src.ThicknessOffset;

            // Copies the range values into this instance's own range object, which PeLimitEnabled
            // then reads.
            this.PitchErrorLimit.CopyFrom(src.PitchErrorLimit);

            this.AlignAreaCount = src.AlignAreaCount;
            this.AlignAreaName = src.AlignAreaName;
            this.AlignAreaSelect = src.AlignAreaSelect;

            this.LocalTransformMode = src.LocalTransformMode;

            this.SetParamFromReport = src.SetParamFromReport;

            // The limits are copied value by value, so the two instances share no range.
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    this.MarkScoreLimit[i, j].CopyFrom(src.MarkScoreLimit[i, j]);
                    this.MarkScaleLimit[i, j].CopyFrom(src.MarkScaleLimit[i, j]);
                }
                this.ScaleXLimit[i].CopyFrom(src.ScaleXLimit[i]);
                this.ScaleYLimit[i].CopyFrom(src.ScaleYLimit[i]);
            }

            this.PeJeMode = src.PeJeMode;
            this.JeLimit = src.JeLimit;

            this.MeasComboBoxEnable = src.MeasComboBoxEnable;

            this.saveParam = src.saveParam;

            this.BasketID = src.BasketID;
            this.DataCodeOutputMode = src.DataCodeOutputMode;
            this.DataCodeText = src.DataCodeText;

            this.AlignmentRetryModeEnable = src.AlignmentRetryModeEnable;

            // A new list is built from the source list, so later changes to one list do not appear
            // in the other; a null source list gives null here.
            if(src.UserTextList != null)
            {
                this.UserTextList = new UserTextVariableList(src.UserTextList);
            }
            else
            {
                this.UserTextList = null;
            }

            // Only the two values are copied, so this instance keeps its own array, unlike
            // OnTheFlyMode and the AlignArea arrays.
            this.IOSignal4RearEquip[0] = src.IOSignal4RearEquip[0];
            this.IOSignal4RearEquip[1] = src.IOSignal4RearEquip[1];

            this.ScaleLimitOnOffEnable = src.ScaleLimitOnOffEnable;

            this.WarpageDetectionRange = src.WarpageDetectionRange;
            this.WarpageDetectionEnable = src.WarpageDetectionEnable;
            this.FilterEnalbe = src.FilterEnalbe;
            this.AutoFocusOffset = src.AutoFocusOffset;
            this.ScaleMeasMode = src.ScaleMeasMode;
            this.NumberOfScaleMeasCount = src.NumberOfScaleMeasCount;

            this.StrobeMode = src.StrobeMode;

            this.ScanMeasureMode = src.ScanMeasureMode;

            this.ThicknessOffsetInput = src.ThicknessOffsetInput;

            this.MultiPlotEnable = src.MultiPlotEnable;
            this.MultiPlotCount = src.MultiPlotCount;

            this.DelayCheckEnable = src.DelayCheckEnable;
            this.DelayCheckCount = src.DelayCheckCount;

            this.AfMeasureCheckMode = src.AfMeasureCheckMode; 

            this.AlignErrCountCheckEnable = src.AlignErrCountCheckEnable;
            this.AlignErrCount = src.AlignErrCount;

            // Copies both time stamps into the existing array, which the constructor created with
            // two entries.
            for (int i = 0; i < 2; i++)
            {
                this.CreatedDateTime[i] = src.CreatedDateTime[i];
            }

            this.PPID = src.PPID;

			this.EdgeAlignClampOffsetEnable = src.EdgeAlignClampOffsetEnable;
			this.EdgeAlignClampOffsetMode = src.EdgeAlignClampOffsetMode;

            this.PreAlignSettingName = src.PreAlignSettingName;
            this.PreAlignMarkOffset = src.PreAlignMarkOffset;
            this.PreAlignMarkSize = src.PreAlignMarkSize;
            this.PreAlignSettingIndex = src.PreAlignSettingIndex;

            this.StageAbsorptionFreq = src.StageAbsorptionFreq;

            this.UniqueText = src.UniqueText;
            this.SeqNoContinuationMode = src.SeqNoContinuationMode;

            this.AreaScaleMode = src.AreaScaleMode;
            this.AreaScaleFileName = src.AreaScaleFileName;

            this.LocalTranformSelectNo = src.LocalTranformSelectNo;
            this.LocalScaleLinkingMode = src.LocalScaleLinkingMode;
            this.LocalScaleReadingMode = src.LocalScaleReadingMode;

            this.AlignMarkSearchOffsetEnable = src.AlignMarkSearchOffsetEnable;
            this.AlignMarkSearchOffsetMode = src.AlignMarkSearchOffsetMode;

            this.ConvLowSpeedMode = src.ConvLowSpeedMode;
            this.AlignResViewRetryCount = src.AlignResViewRetryCount;
            this.AreaJeLimit = src.AreaJeLimit;

            this.OutPutAlignRegion = src.OutPutAlignRegion;
            
            // Copies each offset into the objects built in the constructor loop.
            for (int i = 0; i < 2; i++)
            {
                this.TowDBOffset[i].CopyFrom(src.TowDBOffset[i]);
            }

            this.ThicknessMeasType = src.ThicknessMeasType;

            this.SeqNoDoubleCountUpMode = src.SeqNoDoubleCountUpMode;

            this.MarkAveLimit = src.MarkAveLimit;

            this.checkPlotNum = src.checkPlotNum;
            this.CheckCountEnable = src.CheckCountEnable;
            this.SensorAlignmentEnable = src.SensorAlignmentEnable;
            this.EdgeAlignCount = src.EdgeAlignCount;
            this.EdgeAlignMarkCount = src.EdgeAlignMarkCount;
            this.AppointedBoardSize = src.AppointedBoardSize;
            this.JobName = src.JobName;
            this.RollXPitch = src.RollXPitch;
            this.PlotRecipe = src.PlotRecipe;
            this.ManualAlignAllMarkCount = src.ManualAlignAllMarkCount;
            this.ManualAlignSetCount = src.ManualAlignSetCount;

            this.MultiAlignFunctionEnable = src.MultiAlignFunctionEnable;

            // Copies each file name into this instance's own array.
            for (int i = 0; i < this.PreDimmerFile.Length; i++)
            {
                this.PreDimmerFile[i] = src.PreDimmerFile[i];
            }

            this.PlotOperation = src.PlotOperation;
            this.FixScaleLimitRange = src.FixScaleLimitRange;

            this.PreAlignIniFile = src.PreAlignIniFile;
        }

        /// <summary>
        /// 共通部分と個別部分をコピーする
        /// </summary>
        /// <param name="di_no">DI番号</param>
        /// <param name="src">source</param>
        public void CopyFrom(int di_no, SettingChangeParameter src)
        {
            // Copies the fields both indexes share, then the fields of index di_no alone; the
            // entries of the other index keep their current values. Both calls return early on a
            // null or identical src.
            CopyCommonFrom(src);
            CopyEachFrom(di_no, src);
        }

        /// <summary>
        /// 共通部分をコピーする
        /// </summary>
        /// <param name="src"></param>
        public void CopyCommonFrom(SettingChangeParameter src)
        {
            // Same guards as CopyFrom. This copies the fields shared by both indexes, and the
            // arrays it assigns by reference are shared with src afterwards, just as in CopyFrom;
            // the per-index XY values, lights, lists and limits are left to CopyEachFrom.
            if(src == null) return;
            if(ReferenceEquals(this, src)) return;

                this.PlotMode = src.PlotMode;
                this.PlotMode4ShowBoth = src.PlotMode4ShowBoth;

                this.ScaleType = src.ScaleType;

                this.AlignType = src.AlignType;

                this.MeasIniFile = src.MeasIniFile;

                this.MeasCondType = src.MeasCondType;
                this.UvMarkingActive = src.UvMarkingActive;

                this.BoardSize.CopyFrom(src.BoardSize);
                this.EmpNo = src.EmpNo;
                this.GroupNo = src.GroupNo;
                this.SeqNo = src.SeqNo;
                this.PlotNum = src.PlotNum;
                this.CountUpAtNG = src.CountUpAtNG;
                this.Numbering = src.Numbering;
                this.P3Align = src.P3Align;
                this.LotNo = src.LotNo;
                this.TwoDimCodeText = src.TwoDimCodeText;
                this.UsrText.CopyFrom(src.UsrText);
                this.PlotNumEnable = src.PlotNumEnable;

                this.ThickMeasEnabled = src.ThickMeasEnabled;
                this.ThickMeasLimit = src.ThickMeasLimit;

                // BoardSizeMargin has two entries but is copied in full here, so it counts as a
                // shared field.
                for (int i = 0; i <2; i++)
                {
                    this.BoardSizeMargin[i] = src.BoardSizeMargin[i];
                }

                this.MarkScale = src.MarkScale;
                this.ThroughMode = src.ThroughMode;

                this.PlotDirection.Value = src.PlotDirection.Value;

                this.ZoffsName = src.ZoffsName;

                this.LotNoType = src.LotNoType;

                this.MarkAverageMode = src.MarkAverageMode;

                this.bcdDateTime = src.bcdDateTime;

                this.SameCapture = src.SameCapture;
                this.SameCaptureMode = src.SameCaptureMode;

                this.AdjBoardSizeChange = src.AdjBoardSizeChange;

                this.AdjMarkScoreLimit = src.AdjMarkScoreLimit;
                this.AdjMarkScaleLimit = src.AdjMarkScaleLimit;
                this.AdjPicthErrorLimit = src.AdjPicthErrorLimit;
                this.AdjScaleXLimit = src.AdjScaleXLimit;
                this.AdjScaleYLimit = src.AdjScaleYLimit;
                this.AdjSameCaptuerLength = src.AdjSameCaptuerLength;

                this.MarksRate = src.MarksRate;

                this.ManualAlignMode = src.ManualAlignMode;

                this.ClampOperation = src.ClampOperation;
                this.ClampArea.CopyFrom(src.ClampArea);

                this.PeGroupScaleMode = src.PeGroupScaleMode;

                this.OnTheFlyMode = src.OnTheFlyMode;
                this.OnTheFlyTableSpeed = src.OnTheFlyTableSpeed;
                this.OhTheFlyRetry = src.OhTheFlyRetry;

                this.PlotBtnEnable = src.PlotBtnEnable;

                this.AutoScalePlotCnt = src.AutoScalePlotCnt;
                this.AutoScalePlotEnable = src.AutoScalePlotEnable;

                this.DataMatrixOutputEnabled = src.DataMatrixOutputEnabled;

                this.NumberingButtonEnable = src.NumberingButtonEnable;

                this.ThicknessLimitRange = src.ThicknessLimitRange;
                this.ThicknessLimitModeZpos = src.ThicknessLimitModeZpos;
                this.SeqNoBottom = src.SeqNoBottom;

                this.DfrNameForMagazineChange = src.DfrNameForMagazineChange;

                this.MeasureListEnable = src.MeasureListEnable;

                this.AlignmentMeasureMode = src.AlignmentMeasureMode;

                this.BcdReading = src.BcdReading;
                this.BcdTextInputInfo.CopyFrom(src.BcdTextInputInfo);

                this.ScratchMarkingOutput = src.ScratchMarkingOutput;

                this.ThicknessOffset = src.ThicknessOffset;

                this.PitchErrorLimit.CopyFrom(src.PitchErrorLimit);

                this.AlignAreaCount = src.AlignAreaCount;
                this.AlignAreaName = src.AlignAreaName;
                this.AlignAreaSelect = src.AlignAreaSelect;

                this.LocalTransformMode = src.LocalTransformMode;

                this.SetParamFromReport = src.SetParamFromReport;

                this.PeJeMode = src.PeJeMode;
                this.JeLimit = src.JeLimit;

                this.MeasComboBoxEnable = src.MeasComboBoxEnable;

                this.saveParam = src.saveParam;

                this.BasketID = src.BasketID;
                this.DataCodeOutputMode = src.DataCodeOutputMode;
                this.DataCodeText = src.DataCodeText;

                // Builds a new list from the source list, or sets null when the source has none.
                if (src.UserTextList != null)
                {
                    this.UserTextList = new UserTextVariableList(src.UserTextList);
                }
                else
                {
                    this.UserTextList = null;
                }

                this.IOSignal4RearEquip[0] = src.IOSignal4RearEquip[0];
                this.IOSignal4RearEquip[1] = src.IOSignal4RearEquip[1];

                this.WarpageDetectionRange = src.WarpageDetectionRange;
                this.WarpageDetectionEnable = src.WarpageDetectionEnable;
                this.FilterEnalbe = src.FilterEnalbe;

                this.StrobeMode = src.StrobeMode;

                this.ScanMeasureMode = src.ScanMeasureMode;

                this.AfMeasureCheckMode = src.AfMeasureCheckMode; 

                this.AlignErrCountCheckEnable = src.AlignErrCountCheckEnable;
                this.AlignErrCount = src.AlignErrCount;

                this.PPID = src.PPID;

		    this.EdgeAlignClampOffsetEnable = src.EdgeAlignClampOffsetEnable;
			this.EdgeAlignClampOffsetMode = src.EdgeAlignClampOffsetMode;

                this.PreAlignSettingName = src.PreAlignSettingName;
                this.PreAlignMarkOffset = src.PreAlignMarkOffset;
                this.PreAlignMarkSize = src.PreAlignMarkSize;
                this.PreAlignSettingIndex = src.PreAlignSettingIndex;

                this.StageAbsorptionFreq = src.StageAbsorptionFreq;

                this.UniqueText = src.UniqueText;
                this.SeqNoContinuationMode = src.SeqNoContinuationMode;

                this.AreaScaleMode = src.AreaScaleMode;
                this.AreaScaleFileName = src.AreaScaleFileName;
                this.LocalTranformSelectNo = src.LocalTranformSelectNo;
                this.LocalScaleLinkingMode = src.LocalScaleLinkingMode;
                this.LocalScaleReadingMode = src.LocalScaleReadingMode;

                this.AlignMarkSearchOffsetEnable = src.AlignMarkSearchOffsetEnable;
                this.AlignMarkSearchOffsetMode = src.AlignMarkSearchOffsetMode;

                this.ConvLowSpeedMode = src.ConvLowSpeedMode;
                this.AlignResViewRetryCount = src.AlignResViewRetryCount;
                this.AreaJeLimit = src.AreaJeLimit;

                this.OutPutAlignRegion = src.OutPutAlignRegion;

                this.ThicknessMeasType = src.ThicknessMeasType;

                this.SeqNoDoubleCountUpMode = src.SeqNoDoubleCountUpMode;

                this.MarkAveLimit = src.MarkAveLimit;

		        this.checkPlotNum = src.checkPlotNum;
                this.CheckCountEnable = src.CheckCountEnable;
                this.SensorAlignmentEnable = src.SensorAlignmentEnable;
                this.EdgeAlignCount = src.EdgeAlignCount;
                this.EdgeAlignMarkCount = src.EdgeAlignMarkCount;
                this.AppointedBoardSize = src.AppointedBoardSize;
                this.JobName = src.JobName;
                this.RollXPitch = src.RollXPitch;
                this.PlotRecipe = src.PlotRecipe;
                this.ManualAlignAllMarkCount = src.ManualAlignAllMarkCount;
                this.ManualAlignSetCount = src.ManualAlignSetCount;

                this.MultiAlignFunctionEnable = src.MultiAlignFunctionEnable;

                this.PlotOperation = src.PlotOperation;
                this.FixScaleLimitRange = src.FixScaleLimitRange;

                this.PreAlignIniFile = src.PreAlignIniFile;
        }

        /// <summary>
        /// 個別部分をコピーする
        /// </summary>
        /// <param name="di_no"></param>
        /// <param name="src"></param>
        public void CopyEachFrom(int di_no, SettingChangeParameter src)
        {
            // di_no must be 0 or 1, because every array it indexes has two entries; any other
            // value throws IndexOutOfRangeException. For di_no = 1, the 22,500 area scale cells of
            // index 1 are copied and index 0 is left as it was.
            if(src == null) return;
            if(ReferenceEquals(this, src)) return;
                 
                this.FixScaleFile[di_no] = (string)src.FixScaleFile[di_no].Clone();

                this.AlignScale[di_no].CopyFrom(src.AlignScale[di_no]);

                for (int i = 0; i < 150; i++)
                {
                    for (int j = 0; j < 150; j++)
                    {
                        this.AreaAlignScale[di_no, i,j].CopyFrom(src.AreaAlignScale[di_no, i,j]);
                    }
                }

                this.AlignOffset[di_no].CopyFrom(src.AlignOffset[di_no]);
                this.AlignRotate[di_no].CopyFrom(src.AlignRotate[di_no]);
                    
                this.DataShift[di_no].CopyFrom(src.DataShift[di_no]);
                this.LightPosition[di_no] = src.LightPosition[di_no];

                this.BoardOffset[di_no].CopyFrom(src.BoardOffset[di_no]);
                this.AlignShrink[di_no].CopyFrom(src.AlignShrink[di_no]);
                //fixscale
                this.FixScaleAverage[di_no].CopyFrom(src.FixScaleAverage[di_no]);
                this.FixScaleTolerance[di_no, 0].CopyFrom(src.FixScaleTolerance[di_no, 0]);
                this.FixScaleTolerance[di_no, 1].CopyFrom(src.FixScaleTolerance[di_no, 1]);

                this.SpecifyFixScaleAverage[di_no] = src.SpecifyFixScaleAverage[di_no];
                this.SpecifyFixScaleTolerance[di_no] = src.SpecifyFixScaleTolerance[di_no];
                    
                this.NumAreaRows[di_no] = src.NumAreaRows[di_no];
                this.NumAreaCols[di_no] = src.NumAreaCols[di_no];

                // The inner count comes from this instance's CamVert entry for this index and is
                // used for the other eight lights of that index as well.
                for (int i = 0; i < CamVert[di_no].Length; i++)
                {
                    this.CamVert[di_no][i] = src.CamVert[di_no][i];
                    this.CamRing[di_no][i] = src.CamRing[di_no][i];
                    this.CamRing2[di_no][i] = src.CamRing2[di_no][i];
                    this.ScaleCamRingYellow[di_no][i] = src.ScaleCamRingYellow[di_no][i];
                    this.ScaleCamRingIr[di_no][i] = src.ScaleCamRingIr[di_no][i];
                    this.ScaleCamRingGreen[di_no][i] = src.ScaleCamRingGreen[di_no][i];
                    this.CamCoaxial[di_no][i] = src.CamCoaxial[di_no][i];
                    this.ScaleCamCoaxial[di_no][i] = src.ScaleCamCoaxial[di_no][i];
                    this.TransmittedLight[di_no][i] = src.TransmittedLight[di_no][i];
                }
                for (int i = 0; i < PreCamLightPower[di_no].Length; i++)
                {
                    this.PreCamLightPower[di_no][i] = src.PreCamLightPower[di_no][i];
                }
                    
                // The two lists and the measure list below are cleared and refilled by content, so
                // each instance keeps its own lists.
                this.FixScaleFileList[di_no].Clear();
                for(int i = 0; i < src.FixScaleFileList[di_no].Count; i++)
                {
                    this.FixScaleFileList[di_no].Add(src.FixScaleFileList[di_no][i]);
                }

                this.FixScaleCenterList[di_no].Clear();
                for(int i = 0; i < src.FixScaleCenterList[di_no].Count; i++)
                {
                    this.FixScaleCenterList[di_no].Add(src.FixScaleCenterList[di_no][i]);
                }

                this.RingDimmerFile[di_no] = src.RingDimmerFile[di_no];

                this.MeasureIniList[di_no].Clear();
                for(int i = 0; i < src.MeasureIniList[di_no].Count; i++)
                {
                    this.MeasureIniList[di_no].Add(src.MeasureIniList[di_no][i]);
                }

                // Copies the four score limits and four scale limits of this index into the
                // existing range objects.
                for(int i =0; i < 4; i++)
                {
                    this.MarkScoreLimit[di_no, i].CopyFrom(src.MarkScoreLimit[di_no, i]);
                    this.MarkScaleLimit[di_no, i].CopyFrom(src.MarkScaleLimit[di_no, i]);
                }

                for(int i = 0; i < 2; i++)
                {
                    this.ScaleXLimit[di_no].CopyFrom(src.ScaleXLimit[di_no]);
                    this.ScaleYLimit[di_no].CopyFrom(src.ScaleYLimit[di_no]);
                }

                // Copies only this index's time stamp; the other entry keeps its value.
                this.CreatedDateTime[di_no] = src.CreatedDateTime[di_no];

                    this.TowDBOffset[di_no].CopyFrom(src.TowDBOffset[di_no]);

                this.PreDimmerFile[di_no] = src.PreDimmerFile[di_no];

                // These two are also copied by CopyCommonFrom, so a call through CopyFrom(di_no,
                // src) sets them twice from the same source, and afterwards FixScaleLimitRange is
                // the source's array.
                this.PlotOperation = src.PlotOperation;
                this.FixScaleLimitRange = src.FixScaleLimitRange;
        }

        /// <summary>
        /// Override with an empty body: a call to this hook on this class has no effect, and the
        /// same holds for the two hooks below.
        /// </summary>
        protected override void initialize()
        {
        }

        protected override void setParameter(List<string> args)
        {
        }

        protected override void storeParameters(StreamWriter writer)
        {
        }

        /// <summary>
        /// Std is 0 and Special, taking the next number, is 1.
        /// </summary>
        public enum MeasConditionType
        {
            Std = 0,
            Special,
        }

        /// <summary>
        /// Only Special gives "Special"; every other value, including an undefined number cast to
        /// this type, gives "Std".
        /// </summary>
        public static String MeasConditionTypeToString(MeasConditionType type)
        {
            return type == MeasConditionType.Special ? "Special" : "Std";
        }
        /// <summary>
        /// True when either end of PitchErrorLimit is far enough from zero. For example, (0.0, 0.0)
        /// gives false, while (-0.5, 0.0) gives true. Min must be more than 0.000001 from zero, but
        /// Max counts when it is 0.000001 or more away, so Max = 0.000001 already gives true.
        /// </summary>
        public bool PeLimitEnabled
        {
            get
            {
                return (Math.Abs(PitchErrorLimit.Min) > 0.000001) || (Math.Abs(PitchErrorLimit.Max) >= 0.000001);
            }
        }
    }
}
