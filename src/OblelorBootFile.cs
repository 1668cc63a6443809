/*
 * Holds a boot configuration in public fields and turns it into a text file of key = value lines,
 * and back again. The constructor fills Ptbl, which pairs each key name with an ID value, and then
 * resets the fields to their defaults through initialize. Save and Save4Cfg call base.Save with a
 * ".cfg" extension, and the storeParameters override writes ToString() to the StreamWriter it is
 * given. ToString walks Ptbl in table order and writes one or more lines per key, followed by any
 * kept custom lines. Read sets forceReadMode and calls base.Load with a delimiter set.
 * setParameter looks up the key in each line's token 0 through Ptbl and fills the matching field,
 * throwing on bad values unless forceReadMode is set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using Oblelor.McLibs;
using Values = Oblelor.McLibs.Values;

namespace Oblelor.RecipeFile{
  /// <summary>
  /// Boot.cfgファイルの読み込み、書き込みクラス
  /// </summary>
  public class OblelorBootFile : ConfigFile{
    #region constant parameters
    /// <summary>
    /// initialize copies these defaults into the matching fields. BandCount's initializer
    /// multiplies two of them: 8 heads × pitch 3 = 24, the same value as DEFAULT_NUM_BAND.
    /// </summary>
    public static readonly int DEFAULT_NUM_HEAD     = 8;
    public static readonly int DEFAULT_HEAD_PITCH   = 3;
    public static readonly double DEFAULT_BAND_PITCH= 21.5;
	public static readonly int DEFAULT_LOG_BACKUP_DAY	= 10; //初期値10日（AD-IN.cfgがない場合に適応）
    public static readonly int DEFAULT_NUM_BAND     = 24;
    public static readonly int DEFAULT_PLOT_COUNT   = 32;
    public static readonly double DEFAULT_EDAC_BAND_WIDTH = 0.0; // Edac機器使用する際のデフォルト値は0としておく
    /// <summary>
    /// Sizes the per-head arrays VbCount, HpCount, HeadInstration and HeadGap, and is the upper
    /// bound setParameter gives for HeadCount. The VbCount, HpCount and HeadGap read cases accept
    /// at most MAX_NUM_HEAD + 1 = 17 tokens to match: one key plus 16 values.
    /// </summary>
    public const int MAX_NUM_HEAD   = 16;
    /// <summary>
    /// Upper bound given for HeadPitch on reading. If both maximums are accepted, BandCount = 16 ×
    /// 32 = 512, the value of MAX_NUM_BAND.
    /// </summary>
    public const int MAX_NUM_HEAD_PITCH = 32;
    public const int MAX_NUM_BAND   = 512;
    /// <summary>
    /// Upper bound given for PlotCount on reading.
    /// </summary>
    public const int MAX_PLOT_COUNT = 32;
    /// <summary>
    /// Both spellings turn TextStampExtensionMode on when read, but ToString writes back only
    /// TextStampExtension.
    /// </summary>
    public const string TextStampExtention = "extention";
    public const string TextStampExtension = "extension";
    /// <summary>
    /// Written as the value of the CfgType key. Unless forceReadMode is set, reading a CfgType line
    /// with any other value throws BadFileFormatException.
    /// </summary>
    private readonly string CFGTYPE_BOOT = "Boot";
    #endregion

    #region Parameters

    public int  HeadCount = DEFAULT_NUM_HEAD;
    public int  HeadPitch = DEFAULT_HEAD_PITCH;
    public double BandPitch = DEFAULT_BAND_PITCH;
    public int  PlotCount = DEFAULT_PLOT_COUNT;
    /// <summary>
    /// Derived rather than read: Ptbl has no key for it, so ToString never writes it. Read(string,
    /// bool) recomputes it from HeadCount × HeadPitch once Load returns.
    /// </summary>
    public int  BandCount = DEFAULT_NUM_HEAD * DEFAULT_HEAD_PITCH;
    public int  LogBackupDay = DEFAULT_LOG_BACKUP_DAY;
    /// <summary>
    /// Reading copies only the parsed Info into these existing objects and never replaces them, so
    /// an object a caller already holds sees the new values.
    /// </summary>
    public OblelorDevicePort VecControl = new OblelorDevicePort();
    public OblelorDevicePort OutControl = new OblelorDevicePort();
    public OblelorDevicePort Imager = new OblelorDevicePort();
    public OblelorDevicePort Edac   = new OblelorDevicePort();
    public OblelorDevicePort PlcUnit = new OblelorDevicePort();
    public bool     VsCount = true;
    public bool     DmCount = true;
    /// <summary>
    /// One flag per head slot. They are written as comma-joined shorts through
    /// OblelorBoolConversion.ToShortString and read back by position, starting at token 1.
    /// </summary>
    public bool[]   VbCount = new bool[MAX_NUM_HEAD];
    public bool[]   HpCount = new bool[MAX_NUM_HEAD];
    public bool     VeCount = true;
    /// <summary>
    /// The point read cases copy parsed values into these instances with CopyFrom, and initialize
    /// clears them with Zero, so the object references stay the same for the life of the instance.
    /// </summary>
    public OblelorPointD  CsOrigin = new OblelorPointD( 0, 0 );
    public double   CsMarkSize = 1.0;
    public OblelorPointD  A1Origin = new OblelorPointD( 0, 0 );
    public OblelorPointD  A2Origin = new OblelorPointD( 0, 0 );
    public OblelorPointD  A3Origin = new OblelorPointD( 0, 0 );
    public OblelorPointD  A4Origin = new OblelorPointD( 0, 0 );
    public OblelorPointD  HeadOrigin = new OblelorPointD( 0, 0 );
    /// <summary>
    /// initialize sets the same coordinates again through SetXY, so a reset gives the same value as
    /// construction.
    /// </summary>
    public OblelorPointD  TableCenter = new OblelorPointD( 365, 330 );
    public double   CellSize = 0;
    /// <summary>
    /// initialize fills every slot. Reading HeadInstruction only assigns Direction on the entries
    /// already there, so it relies on initialize having run first, which the constructor ensures.
    /// </summary>
    public OblelorHeadInstration[] HeadInstration = new OblelorHeadInstration[MAX_NUM_HEAD];
    public double[] HeadGap = new double[MAX_NUM_HEAD];
    /// <summary>
    /// Starts with MAX_NUM_HEAD entries, but initialize replaces it with a 180-entry array.
    /// ToString writes one indexed line per entry, and each read line sets one entry by its index.
    /// </summary>
    public double[] BandInfo = new double[MAX_NUM_HEAD];
    public double   OnLength = 0;
    public double   BandSpace = 50.0;
    public OblelorPointD  WorkOrigin = new OblelorPointD( 0, 0 );
    /// <summary>
    /// Reading sets X and Y in place from tokens 1 and 2. ToString writes it through ToString(4).
    /// </summary>
    public OblelorRectD  MaxPlotSize = new OblelorRectD();
    /// <summary>
    /// Reading can store only the four names setParameter normalizes. A file value of RightCenter
    /// is stored as RightMiddle.
    /// </summary>
    public string   WorkPosition = "CenterMiddle";
    public double   CsPitch = 2.5;
    public bool     UpStreamMachine = false;  // 2次元の場合：定位位置がUpStream側
    public double   PlotRunup = 5;
    public int      BuffSize = 256;
    public int      SignalPort = 8999;
    public double   PartitionSize = 1.15;
    public double   Resolution = 0.001;
    public int      NumCam = 3;
    public int      NumLight = 3;
    public OblelorXYD   PlotPosOffset = new OblelorXYD( 0, 0 );
    public bool     OppositeStartX = false;
    /// <summary>
    /// Reading takes one number d and sets the symmetric range from -d to d. For example, 3.0 gives
    /// -3.0 to 3.0, which matches this initializer.
    /// </summary>
    public OblelorRangeD   CsMarkPosLimit = new OblelorRangeD( -3.0, 3.0 );
    /// <summary>
    /// Five slots. Reading fills the leading slots from the values given, and ToString writes all
    /// five joined with ",".
    /// </summary>
    public string[] CamLightColor = new string[5];

    // 03.03.xx Add for 4Plot A1A3機構
    public double   A1Stroke = 0;
    public double   A3Stroke = 0;
    /// <summary>
    /// initialize sets it through SetXY, and ToString formats it with the object's own ToString().
    /// </summary>
    public OblelorPointD  AdjustOrigin = new OblelorPointD();

    /// <summary>
    /// initialize leaves this untouched, so it keeps 0 from its initializer or the last value read
    /// into it.
    /// </summary>
    public int      MeasureTimeOut = 0;

    // 05.03.02 Add for 5Plotl
    public string MasterGlassOffsetFile = null;   // マスターガラスの原点情報（4ポイントの原点座標）をファイルに保存する
    public double CameraScaleMesurePitch = 1.0;   // カメラのスケール測定パタンのピッチ

    /// <summary>
    /// Custom lines kept from reading, stored without their leading '@'. ToString writes them after
    /// the table keys, with '@' put back for Save and without any prefix for Save4Cfg.
    /// </summary>
    public List<string> extParam = new List<string>();
    /// <summary>
    /// When true, setParameter skips the CfgType check and drops any exception raised while
    /// handling a line. Each Read call sets it, and initialize clears it.
    /// </summary>
    private bool forceReadMode = false;
    /// <summary>
    /// Chooses whether ToString puts '@' before custom lines. Save and Save4Cfg set it just before
    /// base.Save so that the write sees the right mode.
    /// </summary>
    private bool forCfgSave = false;
    /// <summary>
    /// Appended to the BadFileFormatException message when a CfgType value does not match.
    /// initialize empties it.
    /// </summary>
    public string MyName = string.Empty;
    public double EdacBandWidth = DEFAULT_EDAC_BAND_WIDTH;
    public Values.EdacType EdacType = Values.EdacType.Unknown;
    public Values.DmdType DmdType = Values.DmdType.Unknown;
    public Values.MidLineMode MidLineMode = Values.MidLineMode.Unknown;
    /// <summary>
    /// These -1 values are kept until a line with exactly one value is read for the key.
    /// </summary>
    public int      BandNumOfScan = -1;
    public int      DivOffset = -1;
    /// <summary>
    /// Three entries. initialize sets all three to -1, and reading replaces them only when a line
    /// carries exactly three values.
    /// </summary>
    public int[]    DivPitch = new int[3];
    /// <summary>
    /// The initializer and initialize use lowercase "off", while reading stores "ON" or "OFF".
    /// </summary>
    public string   PrismlessMode = "off";
    public Values.MachineType MachineType = Values.MachineType.FDi1;
    public bool     TextStampExtensionMode = false;
    /// <summary>
    /// Slot 0 is written with the selector none, and slots 1 to 3 with x, y and xy. Read(string)
    /// copies slot 0 into any variant slot still null or empty after loading.
    /// </summary>
    public string[] FontName = new string[] { "gothic2000.fno", string.Empty, string.Empty, string.Empty };
    public double   CameraPitch = 125.0;
    public bool     TimeStampEnable = false;
    #endregion

    #region constructor

    /// <summary>
	/// OblelorBootFileクラスの新しいインスタンスを初期化する。
	/// </summary>
    public OblelorBootFile(){
      // InitParamTable is virtual, so an override in a derived class runs here, before that
      // class's own constructor body.
      InitParamTable();
      initialize();
    }
    #endregion

    #region param descriptor

    /// <summary>
    /// UNKNOWN is -1 and is handled by setParameter's custom-line branch. The remaining members
    /// count up from 0 in declaration order, but the output order comes from Ptbl, not from this
    /// enum.
    /// </summary>
    public enum ID {
      UNKNOWN = -1,
      CFGTYPE,
      HEADCOUNT,
      HEADPITCH,
      BANDPITCH,
      PLOTCOUNT,
      EDACBANDWIDTH,
      LOGBACKUPDAY,
      OUTCONTROL,
      VECCONTROL,
      IMAGER,
      EDAC,
      PLCUNIT,
      VSCOUNT,
      DMCOUNT,
      VBCOUNT,
      HPCOUNT,
      VECOUNT,
      CSORIGIN,
      CSMARKSIZE,
      A1ORIGIN,
      A2ORIGIN,
      A3ORIGIN,
      A4ORIGIN,
      HEADORIGIN,
      CELLSIZE,
      HEADINSTRUCTION,
      HEADGAP,
      BANDINFO,
      TABLE_CENTER,
      ON_LENGTH,
      BAND_SPACE,
      WORK_ORIGIN,
      MAX_PLOT_SIZE,
      WORK_POSITION,
      CS_PITCH,
      UP_STREAM,
      PLOT_RUNUP,
      BUFF_SIZE,
      SIGNAL_PORT,
      PARTITION_SIZE,
      RESOLUTION,
      NUM_CAM,
      NUM_LIGHT,
      PLOT_POS_OFFSET,
			OPPOSITE_START_X,
      CS_MARK_POS_LIMIT,
      CAMLIGHTCOLOR,
      // From 2003.03.xx for 4Plot
      A1STROKE, 
      ADJUSTORIGIN, 
      A3STROKE,
      // From 2005.10.20
      MEASURETIMEOUT,
      // From 2005.03.02
      MasterGlassOffsetFile,
      CAMERASCALEMEASUREPITCH,
      EDACTYPE,
      DMDTYPE,
      MIDLINEMODE,
      BANDNUMOFSCAN,
      DIVOFFSET,
      DIVPITCH,
      PRISMLESSMODE,
      MACHINETYPE,
      TEXT_STAMP,
      FontName,
      CAMERAPITCH,
      TIMESTAMPENABLE,
    }
    /// <summary>
    /// Built by InitParamTable. Its entry order is the order ToString writes lines in, and its
    /// GetParam2ID turns a read key into an ID.
    /// </summary>
    public OblelorParameters Ptbl = null;
    #endregion

    // パラメータ識別子テーブル
    protected virtual void InitParamTable() {
      // Each Add pairs a file key with its ID. This sequence, not the enum order, sets the output
      // order. An ID added here without a case in ToString's switch produces no output line,
      // because that switch has no default.
      Ptbl = new OblelorParameters();
      Ptbl.Add( "CfgType", (int)ID.CFGTYPE );
      Ptbl.Add( "HeadCount", (int)ID.HEADCOUNT );
      Ptbl.Add( "HeadPitch", (int)ID.HEADPITCH );
      Ptbl.Add( "BandPitch", (int)ID.BANDPITCH );
      Ptbl.Add( "PlotCount", (int)ID.PLOTCOUNT );
      Ptbl.Add("EdacBandWidth", (int)ID.EDACBANDWIDTH);
      Ptbl.Add( "LogBackupDay", (int)ID.LOGBACKUPDAY );
      Ptbl.Add( "OutControl", (int)ID.OUTCONTROL );
      Ptbl.Add( "VecControl", (int)ID.VECCONTROL );
      Ptbl.Add( "Imager", (int)ID.IMAGER );
      Ptbl.Add( "Edac", (int)ID.EDAC );
      Ptbl.Add( "PlcUnit", (int)ID.PLCUNIT );
      Ptbl.Add( "VsCount", (int)ID.VSCOUNT );
      Ptbl.Add( "DmCount", (int)ID.DMCOUNT );
      Ptbl.Add( "VbCount", (int)ID.VBCOUNT );
      Ptbl.Add( "HpCount", (int)ID.HPCOUNT );
      Ptbl.Add( "VeCount", (int)ID.VECOUNT );
      Ptbl.Add( "CsOrigin", (int)ID.CSORIGIN );
      Ptbl.Add( "CsMarkSize", (int)ID.CSMARKSIZE );
      Ptbl.Add( "A1Origin", (int)ID.A1ORIGIN );
      Ptbl.Add( "A2Origin", (int)ID.A2ORIGIN );
      Ptbl.Add( "A3Origin", (int)ID.A3ORIGIN );
      Ptbl.Add( "A4Origin", (int)ID.A4ORIGIN );
      Ptbl.Add( "HeadOrigin", (int)ID.HEADORIGIN );
      Ptbl.Add( "CellSize", (int)ID.CELLSIZE );
      Ptbl.Add( "HeadInstruction", (int)ID.HEADINSTRUCTION );
      Ptbl.Add( "HeadGap", (int)ID.HEADGAP );
      Ptbl.Add( "BandInfo", (int)ID.BANDINFO );
      Ptbl.Add( "TableCenter", (int)ID.TABLE_CENTER );
      Ptbl.Add( "OnLength", (int)ID.ON_LENGTH );
      Ptbl.Add( "BandSpace", (int)ID.BAND_SPACE );
      Ptbl.Add( "WorkOrigin", (int)ID.WORK_ORIGIN );
      Ptbl.Add( "MaxPlotSize", (int)ID.MAX_PLOT_SIZE );
      Ptbl.Add( "WorkPosition", (int)ID.WORK_POSITION );
      Ptbl.Add( "CsPitch", (int)ID.CS_PITCH );
      Ptbl.Add( "UpStreamMachine", (int)ID.UP_STREAM );
      Ptbl.Add( "PlotRunup", (int)ID.PLOT_RUNUP );
      Ptbl.Add( "BuffSize", (int)ID.BUFF_SIZE );
      Ptbl.Add( "SignalPort", (int)ID.SIGNAL_PORT );
      Ptbl.Add( "PartitionSize", (int)ID.PARTITION_SIZE );
      Ptbl.Add( "Resolution", (int)ID.RESOLUTION );
      Ptbl.Add( "NumCam", (int)ID.NUM_CAM );
      Ptbl.Add( "NumLight", (int)ID.NUM_LIGHT );
      Ptbl.Add("PlotPosOffset", (int) ID.PLOT_POS_OFFSET);
      Ptbl.Add("OppositeStartX", (int) ID.OPPOSITE_START_X);
      // The file key is CsMarkPositionLimit, while the field is CsMarkPosLimit.
      Ptbl.Add("CsMarkPositionLimit", (int) ID.CS_MARK_POS_LIMIT);
      Ptbl.Add("CamLightColor", (int)ID.CAMLIGHTCOLOR);
      Ptbl.Add( "A1Stroke", (int)ID.A1STROKE );
      Ptbl.Add( "AdjustOrigin", (int)ID.ADJUSTORIGIN );
      Ptbl.Add( "A3Stroke", (int)ID.A3STROKE );
      Ptbl.Add( "MeasureTimeOut", (int)ID.MEASURETIMEOUT );
      // From 2005.03.02
      Ptbl.Add( "MasterGlassOffsetFile", (int)ID.MasterGlassOffsetFile );
      Ptbl.Add( "CameraScaleMeasurePitch", (int)ID.CAMERASCALEMEASUREPITCH );
      Ptbl.Add( "EdacType", (int)ID.EDACTYPE );
      Ptbl.Add( "DmdType", (int)ID.DMDTYPE );
      Ptbl.Add( "MidLineMode", (int)ID.MIDLINEMODE );
      Ptbl.Add( "BandNumOfScan", (int)ID.BANDNUMOFSCAN );
      Ptbl.Add( "DivOffset", (int)ID.DIVOFFSET );
      Ptbl.Add( "DivPitch", (int)ID.DIVPITCH );
      Ptbl.Add( "PrismlessMode", (int)ID.PRISMLESSMODE );
      Ptbl.Add( "MachineType", (int)ID.MACHINETYPE );
      Ptbl.Add( "TextStamp", (int)ID.TEXT_STAMP );
      Ptbl.Add( "FontName", (int)ID.FontName );
      Ptbl.Add( "CameraPitch", (int)ID.CAMERAPITCH );
      Ptbl.Add( "TimeStampEnable", (int)ID.TIMESTAMPENABLE );
    }
    #region initialize

    /// <summary>
    /// Puts fields back to their defaults, and the constructor calls it after InitParamTable. Port
    /// and point objects are reset in place with Init, Zero and SetXY, while BandInfo, DivPitch and
    /// CsMarkPosLimit get new instances. It does not touch MeasureTimeOut or forCfgSave.
    /// </summary>
    protected override void initialize() {
      int ib;
      short wdirection;

      HeadCount = DEFAULT_NUM_HEAD;
      HeadPitch = DEFAULT_HEAD_PITCH;
      BandPitch = DEFAULT_BAND_PITCH;
      PlotCount = DEFAULT_PLOT_COUNT;
      EdacBandWidth = DEFAULT_EDAC_BAND_WIDTH;
      LogBackupDay = DEFAULT_LOG_BACKUP_DAY; //初期値10日（AD-IN.cfgがない場合に適応）

      VecControl.Init();
      OutControl.Init();
      Imager.Init();
      Edac.Init();
      PlcUnit.Init();
      VsCount = true;
      DmCount = true;
      VeCount = true;

      CsOrigin.Zero();
      A1Origin.Zero();
      A2Origin.Zero();
      A3Origin.Zero();
      A4Origin.Zero();
      HeadOrigin.Zero();
      TableCenter.SetXY( 365, 330 );
      CellSize = 0;
      WorkPosition = "CenterMiddle";
      CsPitch = 2.5;
      CsMarkSize = 1;
      // Covers all MAX_NUM_HEAD slots, not just HeadCount: both flags on, gap 0, and a new
      // OblelorHeadInstration whose direction alternates. Even indexes 0, 2, 4 get 0 and odd ones
      // get 1.
      for (ib = 0; ib < MAX_NUM_HEAD; ib++) {
        VbCount[ib] = true;
        HpCount[ib] = true;
        wdirection = ( ib % 2 == 0 ) ? (short)0 : (short)1;
        HeadInstration[ib] = new OblelorHeadInstration(wdirection);
        HeadGap[ib] = 0;
      }
      forceReadMode = false;
      MyName = string.Empty;
      OnLength = 0;
      BandSpace = 50;
      WorkOrigin.Zero();
      MaxPlotSize.SetXY( 630, 540 );
      PlotRunup = 5;
      BuffSize = 256;
      UpStreamMachine = true;
      SignalPort = 8999;
      PartitionSize = 1.05;
      Resolution = 0.001;
      NumCam = 3;
      NumLight = 3;
      PlotPosOffset.Zero();
      OppositeStartX = false;
      CsMarkPosLimit = new OblelorRangeD( -3.0, 3.0 );
      CamLightColor[0] = "Yellow";
      CamLightColor[1] = "none";
      CamLightColor[2] = "none";
      CamLightColor[3] = "none";
      CamLightColor[4] = "none";
      A1Stroke = 180;
      A3Stroke = 180;
      AdjustOrigin.SetXY( 45.0, 53.25 );

      // Keeps the derived value consistent with the defaults just set: 8 × 3 = 24.
      BandCount = HeadCount * HeadPitch;
      BandInfo = new double[180];

      MasterGlassOffsetFile = null;
      CameraScaleMesurePitch = 1.0;
      
      EdacType = Values.EdacType.Unknown;
      DmdType = Values.DmdType.Unknown;
      MidLineMode = Values.MidLineMode.Unknown;
      BandNumOfScan = -1;
      DivOffset      = -1;
      DivPitch       = new int[] { -1, -1, -1 };
      PrismlessMode  = "off";
      MachineType    = Values.MachineType.FDi1; // default mc.seについては1Dで下位互換性が取れないと起動しないため
      
      TextStampExtensionMode = false;
      FontName[0] = "gothic2000.fno";
      FontName[1] = string.Empty;
      FontName[2] = string.Empty;
      FontName[3] = string.Empty;
      // カメラ撮像間隔
      CameraPitch = 125.0;
      TimeStampEnable = false;
      // Drops kept custom lines, so a reset instance writes no custom block.
      extParam.Clear();
    }
    #endregion

    #region caard config save/read
    /// <summary>
    /// カードコンフィグ情報を格納しているファイル(boot.cfg)情報を保存する。
    /// </summary>
    /// <param name="path">保存する情報のファイル名</param>
    public override void Save( string path ) {
      // forCfgSave has to be set before base.Save because ToString reads it during the write.
      // False makes custom lines go out with their '@' prefix.
      forCfgSave = false;
      base.Save( path, ".cfg" );
    }
    /// <summary>
    /// Writes the same content as Save, except custom lines have no '@' prefix. setParameter stores
    /// in extParam only single-token lines that start with '@', so reading this output back does
    /// not refill extParam from them.
    /// </summary>
    public void Save4Cfg( string path ) {
      forCfgSave = true;
      base.Save( path, ".cfg" );
    }
    /// <summary>
    /// パラメータデータをファイルに格納する。
    /// </summary>
    /// <param name="swriter">StreamWriterオブジェクト</param>
    protected override void storeParameters( StreamWriter swriter) {
      // A null writer writes nothing and raises no error.
      if (swriter != null) {
        swriter.Write( ToString() );
      }
    }
    /// <summary>
    /// パラメータを文字列に変換する
    /// </summary>
    /// <returns></returns>
    public override string ToString() {
      // Walks Ptbl in order and appends each key's line or lines through the switch. Each line
      // starts with head, the key left-aligned and padded to 16 characters, then " ="; for
      // example, HeadCount at its default gives the padded key followed by " = 8".
      StringBuilder sb = new StringBuilder(256);
      string del = ",";
      string head;
      StringBuilder parambuf;
      int ib;

      for (int itbl = 0; itbl < Ptbl.Count; itbl++) {
        head = string.Format("{0,-16} =", Ptbl[itbl].Param);
        // An ID with no case here writes nothing, so adding a key takes both a Ptbl entry and a
        // case.
        switch ((ID)(Ptbl[itbl].ID)) {
          case ID.CFGTYPE:
            sb.AppendFormat("{0} {1}", head, CFGTYPE_BOOT);
            sb.AppendLine();
            break;
          case ID.HEADCOUNT:
            sb.AppendFormat( "{0} {1}", head, HeadCount );
            sb.AppendLine();
            break;
          case ID.HEADPITCH:
            sb.AppendFormat( "{0} {1}", head, HeadPitch );
            sb.AppendLine();
            break;
          case ID.PLOTCOUNT:
            sb.AppendFormat( "{0} {1}", head, PlotCount );
            sb.AppendLine();
            break;
          case ID.EDACBANDWIDTH:
            sb.AppendFormat("{0} {1}", head, DataToString.DoubleToString(EdacBandWidth, 6));
            sb.AppendLine();
            break;
          case ID.BANDPITCH:
            // 文字列で渡さないと、数値が正としか見なされない
            sb.AppendFormat("{0} {1}", head, DataToString.DoubleToString(BandPitch, 6) );
            sb.AppendLine();
            break;
          case ID.LOGBACKUPDAY:
            sb.AppendFormat( "{0} {1}", head, LogBackupDay );
            sb.AppendLine();
            break;
          case ID.OUTCONTROL:
            sb.AppendFormat( "{0} {1}", head, OutControl.Info2String() );
            sb.AppendLine();
            break;
          case ID.VECCONTROL:
            sb.AppendFormat( "{0} {1}", head, VecControl.Info2String() );
            sb.AppendLine();
            break;
          case ID.IMAGER:
            sb.AppendFormat( "{0} {1}", head, Imager.Info2String() );
            sb.AppendLine();
            break;
          case ID.EDAC:
            sb.AppendFormat( "{0} {1}", head, Edac.Info2String() );
            sb.AppendLine();
            break;
          case ID.PLCUNIT:
            sb.AppendFormat( "{0} {1}", head, PlcUnit.Info2String() );
            sb.AppendLine();
            break;
          case ID.VSCOUNT:
            // Booleans are written in three forms: as shorts through
            // OblelorBoolConversion.ToShort, as on/off for UpStreamMachine, and as .NET's
            // True/False text for OppositeStartX and TimeStampEnable.
            sb.AppendFormat( "{0} {1}", head, OblelorBoolConversion.ToShort( VsCount ) );
            sb.AppendLine();
            break;
          case ID.DMCOUNT:
            sb.AppendFormat( "{0} {1}", head, OblelorBoolConversion.ToShort( DmCount ) );
            sb.AppendLine();
            break;
          case ID.VBCOUNT:
            sb.AppendFormat( "{0} {1}", head, OblelorBoolConversion.ToShortString( VbCount, del ) );
            sb.AppendLine();
            break;
          case ID.HPCOUNT:
            sb.AppendFormat( "{0} {1}", head, OblelorBoolConversion.ToShortString( HpCount, del ) );
            sb.AppendLine();
            break;
          case ID.VECOUNT:
            sb.AppendFormat( "{0} {1}", head, OblelorBoolConversion.ToShort( VeCount ) );
            sb.AppendLine();
            break;
          case ID.CSORIGIN:
            sb.AppendFormat( "{0} {1}", head, CsOrigin.ToString(6) );
            sb.AppendLine();
            break;
          case ID.CSMARKSIZE:
            sb.AppendFormat( "{0} {1}", head, DataToString.DoubleToString( CsMarkSize, 4 ) );
            sb.AppendLine();
            break;
          case ID.A1ORIGIN:
            sb.AppendFormat( "{0} {1}", head, A1Origin.ToString(6) );
            sb.AppendLine();
            break;
          case ID.A2ORIGIN:
            sb.AppendFormat( "{0} {1}", head, A2Origin.ToString(6) );
            sb.AppendLine();
            break;
          case ID.A3ORIGIN:
            sb.AppendFormat( "{0} {1}", head, A3Origin.ToString(6) );
            sb.AppendLine();
            break;
          case ID.A4ORIGIN:
            sb.AppendFormat( "{0} = {1}", head, A4Origin.ToString(6) );
            sb.AppendLine();
            break;
          case ID.HEADORIGIN:
            sb.AppendFormat( "{0} {1}", head, HeadOrigin.ToString(6) );
            sb.AppendLine();
            break;
          case ID.CELLSIZE:
            sb.AppendFormat( "{0} {1}", head, DataToString.DoubleToString(CellSize,6) );
            sb.AppendLine();
            break;
          case ID.HEADINSTRUCTION:
            // All MAX_NUM_HEAD entries go on one line separated by ", ", whatever HeadCount is.
            // The read case then fills the entries back from slot 0 in the same order.
            parambuf = new StringBuilder(64);
            parambuf.AppendFormat("{0} ", head);
            for (ib = 0; ib < HeadInstration.Length; ib++ ) {
              if (ib > 0) parambuf.AppendFormat("{0} ", del);
              parambuf.AppendFormat("{0}", HeadInstration[ib].ToString());
            }
            sb.AppendFormat(parambuf.ToString());
            sb.AppendLine();
            break;
          case ID.HEADGAP:
            // Writes one line per slot in the form key, index, value, for 16 lines. The read case
            // parses each line back with ParseValueWithIndex into the slot named by the index.
            for (ib = 0; ib < HeadGap.Length; ib++) {
              sb.AppendFormat("{0} {1}, {2}", head, ib, DataToString.DoubleToString(HeadGap[ib], 8));
              sb.AppendLine();
            }
            break;
          case ID.BANDINFO:
            // Writes one line per entry, 180 after initialize, in the same index-then-value form
            // the BandInfo read case expects in tokens 1 and 2.
            for (ib = 0; ib < BandInfo.Length; ib++) {
              sb.AppendFormat("{0} {1}, {2}", head, ib, DataToString.DoubleToString(BandInfo[ib], 8));
              sb.AppendLine();
            }
            break;
          case ID.TABLE_CENTER:
            sb.AppendFormat("{0} {1}", head, TableCenter.ToString(6));
            sb.AppendLine();
            break;
          case ID.ON_LENGTH:
            sb.AppendFormat("{0} {1}", head, DataToString.DoubleToString(OnLength, 6));
            sb.AppendLine();
            break;
          case ID.BAND_SPACE:
            sb.AppendFormat("{0} {1}", head, DataToString.DoubleToString(BandSpace, 6));
            sb.AppendLine();
            break;
          case ID.WORK_ORIGIN:
            sb.AppendFormat("{0} {1}", head, WorkOrigin.ToString(6));
            sb.AppendLine();
            break;
          case ID.MAX_PLOT_SIZE:
            sb.AppendFormat("{0} {1}", head, MaxPlotSize.ToString(4));
            sb.AppendLine();
            break;
          case ID.WORK_POSITION:
            sb.AppendFormat("{0} {1}", head, WorkPosition);
            sb.AppendLine();
            break;
          case ID.CS_PITCH:
            sb.AppendFormat("{0} {1}", head, DataToString.DoubleToString(CsPitch, 6));
            sb.AppendLine();
            break;
          case ID.UP_STREAM:
            // UpStreamMachine is written through OblelorBoolConversion.ToOnOff.
            sb.AppendFormat("{0} {1}", head, OblelorBoolConversion.ToOnOff(UpStreamMachine));
            sb.AppendLine();
            break;
          case ID.PLOT_RUNUP:
            sb.AppendFormat("{0} {1}", head, DataToString.DoubleToString(PlotRunup, 4));
            sb.AppendLine();
            break;
          case ID.SIGNAL_PORT:
            sb.AppendFormat("{0} {1}", head, SignalPort);
            sb.AppendLine();
            break;
          case ID.BUFF_SIZE:
            sb.AppendFormat("{0} {1}", head, BuffSize);
            sb.AppendLine();
            break;
          case ID.PARTITION_SIZE:
            // PartitionSize and Resolution use AppendFormat's default double formatting, not
            // DataToString.DoubleToString like the other doubles.
            sb.AppendFormat("{0} {1}", head, PartitionSize);
            sb.AppendLine();
            break;
          case ID.RESOLUTION:
            sb.AppendFormat("{0} {1}", head, Resolution);
            sb.AppendLine();
            break;
          case ID.NUM_CAM:
            sb.AppendFormat("{0} {1}", head, NumCam);
            sb.AppendLine();
            break;
          case ID.NUM_LIGHT:
            sb.AppendFormat("{0} {1}", head, NumLight);
            sb.AppendLine();
            break;
          case ID.PLOT_POS_OFFSET:
            sb.AppendFormat("{0} {1}", head, PlotPosOffset);
            sb.AppendLine();
            break;
					case ID.OPPOSITE_START_X:
						sb.AppendFormat("{0} {1}", head, OppositeStartX);
						sb.AppendLine();
						break;
          case ID.CS_MARK_POS_LIMIT:
            sb.AppendFormat("{0} {1}", head, CsMarkPosLimit.ToString());
            sb.AppendLine();
            break;
          case ID.CAMLIGHTCOLOR:
            // Writes all five slots, including those still "none", joined with ",".
            sb.AppendFormat("{0} {1}", head, string.Join(del, CamLightColor));
            sb.AppendLine();
            break;
          case ID.A1STROKE:
            // 03.03.xx Add for 4plot
            sb.AppendFormat("{0} {1}", head, A1Stroke );
            sb.AppendLine();
            break;
          case ID.ADJUSTORIGIN:
            // 位置調整を実施する時の基準位置
            sb.AppendFormat("{0} {1}", head, AdjustOrigin );
            sb.AppendLine();
            break;
          case ID.A3STROKE:
            // 03.03.xx Add for 4plot
            sb.AppendFormat("{0} {1}", head, A3Stroke );
            sb.AppendLine();
            break;
          case ID.MEASURETIMEOUT:
            // From 2005.10.26
            sb.AppendFormat("{0} {1}", head, MeasureTimeOut );
            sb.AppendLine();
            break;
          case ID.MasterGlassOffsetFile:
            // From 2005.03.02
            sb.AppendFormat("{0} {1}", head, MasterGlassOffsetFile );
            sb.AppendLine();
            break;
          case ID.CAMERASCALEMEASUREPITCH:
            // From 2005.03.02
            sb.AppendFormat("{0} {1}", head, CameraScaleMesurePitch );
            sb.AppendLine();
            break;
            case ID.EDACTYPE:
            // From 2012.04.05
            sb.AppendFormat("{0} {1}", head, EdacType);
            sb.AppendLine();
            break;
          case ID.DMDTYPE:
            // From 2012.04.05
            sb.AppendFormat("{0} {1}", head, DmdType);
            sb.AppendLine();
            break;
          case ID.MIDLINEMODE:
            // From 2012.04.05
            sb.AppendFormat("{0} {1}", head, MidLineMode);
            sb.AppendLine();
            break;
          case ID.BANDNUMOFSCAN:
            sb.AppendFormat("{0} ={1}", head, BandNumOfScan);
            sb.AppendLine();
            break;
          case ID.DIVOFFSET:
            sb.AppendFormat("{0} = {1}", head, DivOffset);
            sb.AppendLine();
            break;
          case ID.DIVPITCH:
            // Writes the three entries joined with ",", which is the three-value form the DivPitch
            // read case accepts.
            sb.AppendFormat("{0} = {1}", head, string.Join(del, DivPitch));
            sb.AppendLine();
            break;
          case ID.PRISMLESSMODE:
            sb.AppendFormat("{0} = {1}", head, PrismlessMode);
            sb.AppendLine();
            break;
          case ID.MACHINETYPE:  
            sb.AppendFormat("{0} = {1}", head, MachineType);
            sb.AppendLine();
            break;
          case ID.TEXT_STAMP:
            // When on, the value is the TextStampExtension spelling. When off, the line is written
            // with a leading '#' and no value.
            if (TextStampExtensionMode) {
              sb.AppendFormat("{0} {1}", head, TextStampExtension);
            }
            else {
              sb.AppendFormat("#{0} ", head);
            }
            sb.AppendLine();
            break;
          case ID.FontName:
            // One line a part; an empty part is left out, since its line would read back as slot 0.
            sb.AppendFormat("{0} none, {1}", head, FontName[0]);
            sb.AppendLine();
            if (FontName[1].Length > 0) sb.AppendFormat("{0} x, {1}", head, FontName[1]).AppendLine();
            if (FontName[2].Length > 0) sb.AppendFormat("{0} y, {1}", head, FontName[2]).AppendLine();
            if (FontName[3].Length > 0) sb.AppendFormat("{0} xy,{1}", head, FontName[3]).AppendLine();
            break;
          case ID.CAMERAPITCH:
            sb.AppendFormat("{0} = {1}", head, CameraPitch);
            sb.AppendLine();
            break;
          case ID.TIMESTAMPENABLE:
            sb.AppendFormat("{0} = {1}", head, TimeStampEnable);
            sb.AppendLine();
            break;
        }
      }
      // Custom lines come after all table keys, with a blank line first and between two '#' marker
      // lines.
      if (extParam.Count > 0) {
        sb.AppendLine();
        sb.AppendLine("# For Custom parameter  ->");
        string prefix = string.Empty;
        // Save leaves forCfgSave false, so each custom line gets '@' back. This is the form
        // setParameter recognizes as custom on the next read.
        if (!forCfgSave) prefix = new string( '@', 1 );
        for (int ix = 0; ix < extParam.Count; ix++) sb.AppendLine( prefix+extParam[ix] );
        sb.AppendLine("# For Custom parameter  <-");
      }
      return sb.ToString();
    }
    #endregion

    #region Read from Boot.cfg
    
    /// <summary>
    /// カードコンフィグ情報を格納しているブートファイル(boot.cfg)情報を読み込む。
    /// </summary>
    /// <param name="fname">読み込むファイル名</param>
    public void Read( string fname ) {
      // Always reads with forceReadMode on, so the CfgType check is skipped and an exception while
      // handling a single line is dropped. Exceptions from Load itself still reach the caller, and
      // then the font fill below is skipped.
      try {
        Read( fname, true );
      } catch( Exception ex ) {
        throw ex;
      }

      // Fills variant slots 1 to 3 that are null or empty from slot 0. For example, on a fresh
      // instance a file whose only FontName line sets slot 0 to a.fno leaves all four slots
      // holding a.fno. Read(string, bool) called directly does not do this.
      for( int i = 1; i < FontName.Length; i++ ) {
        if( string.IsNullOrEmpty( FontName[i] ) ) {
          FontName[i] = FontName[0];
        }
      }
    }

    /// <summary>
    /// Does not reset fields first, so keys missing from the file keep their current values, which
    /// are the defaults on a fresh instance. extParam is not cleared either, so reading twice into
    /// one instance adds the second file's custom lines after the first's.
    /// </summary>
    public void Read( string fname, bool force_read ) {
      forceReadMode = force_read;
      try {
        // The array lists the separator characters passed to Load. setParameter takes the key from
        // token 0 and the values from token 1 on.
        base.Load( fname, new char[] { '=', '\n', '\t', ',', ' ', ':' } );
      } catch ( Exception ex ) {
        throw ex;
      }
      // Recomputed only when Load returns without throwing. For example, HeadCount 16 and
      // HeadPitch 32 give 512.
      BandCount = HeadCount * HeadPitch;

    }

    //パラメータ設定
    protected override void setParameter( List<string> token) {
      // Handles one line's tokens. Token 0 is looked up through Ptbl, and the matching case checks
      // the token count before parsing, so a line with too few values, or for some keys too many,
      // leaves the field unchanged.
      int count, i, j, k;
      bool bwork = false;
      double dwork;
      OblelorDevicePort olwork;
      OblelorPointD pwork;
      OblelorHeadInstration headInstration;
      Exception ex;

      try {
        count = token.Count;
        // An empty token list changes nothing.
        if( count <= 0 ) return;
        switch ( (ID)Ptbl.GetParam2ID( token[0] ) ) {
          case ID.CFGTYPE:
            // Skipped under forceReadMode. A CfgType line with no value passes without a check
            // either way.
            if (!forceReadMode) {
              if (count >= 2) {
                if (token[1] != CFGTYPE_BOOT) 
                  throw new BadFileFormatException("Is not boot file format."+MyName);
              }
            }
            break;
          case ID.HEADCOUNT:
            if( count >= 2 ) {
              // The head count is limited by the range 1 to MAX_NUM_HEAD (16). Head pitch, band
              // pitch, plot count, EdacBandWidth and LogBackupDay below are each limited by their
              // own OblelorRange in the same way.
              OblelorParameterParser.ParseValue( token[0], token[1], new OblelorRange(1, MAX_NUM_HEAD), out i );
              HeadCount = i;
            }
            break;
          case ID.HEADPITCH:
            if( count >= 2 ) {
              OblelorParameterParser.ParseValue( token[0], token[1], new OblelorRange(1, MAX_NUM_HEAD_PITCH), out i );
              HeadPitch = i;
            }
            break;
          case ID.BANDPITCH:
            if( count >= 2 ) {
              OblelorParameterParser.ParseValue( token[0], token[1], new OblelorRangeD(0, 100), out dwork );
              BandPitch = dwork;
            }
            break;
          case ID.PLOTCOUNT:
            if( count >= 2 ) {
              OblelorParameterParser.ParseValue( token[0], token[1], new OblelorRange( 1, MAX_PLOT_COUNT ), out i );
              PlotCount = i;
            }
            break;
          case ID.EDACBANDWIDTH:
            if (count >= 2) {
              OblelorParameterParser.ParseValue(token[0], token[1], new OblelorRangeD(0, 30), out dwork);
              EdacBandWidth = dwork;
            }
            break;
          case ID.LOGBACKUPDAY:
            if( count >= 2 ) {
              OblelorParameterParser.ParseValue( token[0], token[1], new OblelorRange( 0, 365 ), out i );
              LogBackupDay = i;
            }
            break;
          case ID.OUTCONTROL:
            // Needs the key plus at least two values. Only Info is copied from the temporary port
            // into the existing object.
            if( count >= 3 ) {
              olwork = new OblelorDevicePort();
              OblelorParameterParser.ParseValue( token, out olwork );
              OutControl.Info = olwork.Info;
            }
            break;
          case ID.VECCONTROL:
            if( count >= 3 ) {
              olwork = new OblelorDevicePort();
              OblelorParameterParser.ParseValue( token, out olwork );
              VecControl.Info = olwork.Info;
            }
            break;
          case ID.IMAGER:
            if( count >= 3 ) {
              olwork = new OblelorDevicePort();
              OblelorParameterParser.ParseValue( token, out olwork );
              Imager.Info = olwork.Info;
            }
            break;
          case ID.EDAC:
            if( count >= 3 ) {
              olwork = new OblelorDevicePort();
              OblelorParameterParser.ParseValue( token, out olwork );
              Edac.Info = olwork.Info;
            }
            break;
          case ID.PLCUNIT:
            if( count >= 3 ) {
              olwork = new OblelorDevicePort();
              OblelorParameterParser.ParseValue( token, out olwork );
              PlcUnit.Info = olwork.Info;
            }
            break;
          case ID.VSCOUNT:
            if( count >= 2 ) {
              OblelorParameterParser.ParseValue( token[0], token[1], ref bwork );
              VsCount = bwork;
            }
            break;
          case ID.DMCOUNT:
            if( count >= 2 ) {
              OblelorParameterParser.ParseValue( token[0], token[1], ref bwork );
              DmCount = bwork;
            }
            break;
          case ID.VBCOUNT:
            // Accepts 1 to 16 values and sets that many leading flags in order. For example, three
            // values set slots 0 to 2 and leave slots 3 to 15 as they were; 17 or more values
            // change nothing.
            if( (count >= 2 && count <=17)) {
              for( j = 0; j < (count - 1); j++ ) {
                OblelorParameterParser.ParseValue( token[0], token[j + 1], ref bwork );
                VbCount[j] = bwork;
              }
            }
            break;
          case ID.HPCOUNT:
            // Same positional rule as VbCount, applied to HpCount.
            if( (count >= 2 && count <=17) ) {
              for( j = 0; j < (count - 1); j++ ) {
                OblelorParameterParser.ParseValue( token[0], token[j + 1], ref bwork );
                HpCount[j] = bwork;
              }
            }
            break;
          case ID.VECOUNT:
            if( count >= 2 ) {
              OblelorParameterParser.ParseValue( token[0], token[1], ref bwork );
              VeCount = bwork;
            }
            break;
          case ID.CSORIGIN:
            if( count >= 3 ) {
              OblelorParameterParser.ParseValue( token, out pwork );
              CsOrigin.CopyFrom( pwork );
            }
            break;
          case ID.CSMARKSIZE:
            if( count >= 2 ) {
              OblelorParameterParser.ParseValue( token[0], token[1], out dwork );
              CsMarkSize = dwork;
            }
            break;
          case ID.A1ORIGIN:
            if( count >= 3 ) {
              OblelorParameterParser.ParseValue( token, out pwork );
              A1Origin.CopyFrom( pwork );
            }
            break;
          case ID.A2ORIGIN:
            if( count >= 3 ) {
              OblelorParameterParser.ParseValue( token, out pwork );
              A2Origin.CopyFrom( pwork );
            }
            break;
          case ID.A3ORIGIN:
            if( count >= 3 ) {
              OblelorParameterParser.ParseValue( token, out pwork );
              A3Origin.CopyFrom( pwork );
            }
            break;
          case ID.A4ORIGIN:
            if( count >= 3 ) {
              OblelorParameterParser.ParseValue( token, out pwork );
              A4Origin.CopyFrom( pwork );
            }
            break;
          case ID.HEADORIGIN:
            if( count >= 3 ) {
              OblelorParameterParser.ParseValue( token, out pwork );
              HeadOrigin.CopyFrom( pwork );
            }
            break;
          case ID.CELLSIZE:
            if( count >= 2 ) {
              OblelorParameterParser.ParseValue( token[0], token[1], new OblelorRangeD( 0 ), out dwork );
              CellSize = dwork;
            }
            break;
          case ID.HEADINSTRUCTION:
            // Values fill the HeadInstration slots from 0 in order, and only Direction is copied
            // into the objects initialize created. More than 16 values make the indexing throw,
            // and any failure is rethrown as InvalidValueException with the same message, which
            // the outer catch still drops under forceReadMode.
            if( count >= 2 ) {
              try {
                headInstration = new OblelorHeadInstration();
                for( j = 0; j < (count - 1); j++ ) {
                  OblelorParameterParser.ParseValue( token[0], token[j + 1], out headInstration );
                  HeadInstration[j].Direction= headInstration.Direction;
                }
              } catch( Exception e) {
                throw new InvalidValueException( e.Message );
              }
            }
            break;
          case ID.HEADGAP:
            // Reads one line such as "HeadGap = 3, 0.5" into HeadGap[3] = 0.5. ParseValueWithIndex
            // is given HeadGap.Length - 1 = 15 as the highest index and returns the index and
            // value through k and dwork.
            if( (count >= 2 && count <=17 ) ) {
              OblelorParameterParser.ParseValueWithIndex( token, HeadGap.Length - 1, new OblelorRangeD( 0 ), out k, out dwork );
              HeadGap[k] = dwork;
            }
            break;
          case ID.BANDINFO:
            // Token 1 is the index and token 2 the value, matching the lines ToString writes. For
            // example, "BandInfo = 7, 1.5" sets BandInfo[7]. An index outside the array throws,
            // and the outer catch drops that under forceReadMode.
            if( count >= 3 ) {
              i = getInteger( token, 1 );
              BandInfo[i] = getDouble( token, 2 );
            }
            break;
          case ID.TABLE_CENTER:
            if( count >= 3 ) {
              OblelorParameterParser.ParseValue( token, out pwork );
              TableCenter.CopyFrom( pwork );
            }
            break;
          case ID.ON_LENGTH:
            if( count >= 2 ) {
              OnLength = getDouble( token, 1 );
            }
            break;
          case ID.BAND_SPACE:
            if( count >= 2 ) {
              BandSpace = getDouble( token, 1 );
            }
            break;
          case ID.WORK_ORIGIN:
            if( count >= 3 ) {
              OblelorParameterParser.ParseValue( token, out pwork );
              WorkOrigin.CopyFrom( pwork );
            }
            break;
          case ID.MAX_PLOT_SIZE:
            if( count >= 3 ) {
              // X and Y are set in place on the existing rectangle, so any reference to
              // MaxPlotSize held elsewhere sees them.
              MaxPlotSize.X = getDouble( token, 1 );
              MaxPlotSize.Y = getDouble( token, 2 );
            }
            break;
          case ID.WORK_POSITION:
            if( count >= 2 ) {
              // Maps each recognized name to the spelling it is stored under. Any other value
              // throws before the assignment, so WorkPosition keeps its previous value.
              string temp = getString( token, 1 );
              if( CompareString.Lower( temp, "CenterMiddle" ) )
                WorkPosition = "CenterMiddle";
              else if( CompareString.Lower( temp, "RightMiddle" ) || CompareString.Lower( temp, "RightCenter" ) )
                WorkPosition = "RightMiddle";
              else if( CompareString.Lower( temp, "LeftDown" ) )
                WorkPosition = "LeftDown";
              else if( CompareString.Lower( temp, "LeftMiddle" ) )
                WorkPosition = "LeftMiddle";
              else
                throw new Exception( "Invalid parameter (" + token[0] + " = " + token[1] + ")" );
            }
            break;
          case ID.CS_PITCH:
            if( count >= 2 ) {
              CsPitch = getDouble( token, 1 );
            }
            break;
          case ID.UP_STREAM:
            if( count >= 2 ) {
              OblelorParameterParser.ParseValue( token[0], token[1], ref bwork );
              UpStreamMachine = bwork;
            }
            break;
          case ID.PLOT_RUNUP:
            if( count >= 2 ) {
              OblelorParameterParser.ParseValue( token[0], token[1], out dwork );
              PlotRunup = dwork;
            }
            break;
          case ID.SIGNAL_PORT:
            if( count >= 2 ) {
              OblelorParameterParser.ParseValue( token[0], token[1], out i );
              SignalPort = i;
            }
            break;
          case ID.BUFF_SIZE:
            if( count >= 2 ) {
              OblelorParameterParser.ParseValue( token[0], token[1], out i );
              BuffSize = i;
            }
            break;
          case ID.PARTITION_SIZE:
            if( count >= 2 ) {
              OblelorParameterParser.ParseValue( token[0], token[1], out dwork );
              PartitionSize = dwork;
            }
            break;
          case ID.RESOLUTION:
            if( count >= 2 ) {
              OblelorParameterParser.ParseValue( token[0], token[1], out dwork );
              Resolution = dwork;
            }
            break;
          case ID.NUM_CAM:
            if( count >= 2 ) {
              OblelorParameterParser.ParseValue( token[0], token[1], out i );
              NumCam = i;
            }
            break;
          case ID.NUM_LIGHT:
            if( count >= 2 ) {
              OblelorParameterParser.ParseValue( token[0], token[1], out i );
              NumLight = i;
            }
            break;
          case ID.PLOT_POS_OFFSET:
            if( count >= 2 ) {
              // Both coordinates are needed. A line with only one value passes the outer test but
              // changes nothing.
              if( count >= 3 ) {
                PlotPosOffset.X = getDouble( token, 1 );
                PlotPosOffset.Y = getDouble( token, 2 );
              }
            }
            break;
          case ID.OPPOSITE_START_X:
			      	if (count >= 2) {
              OblelorParameterParser.ParseValue(token[0], token[1], ref bwork);
              OppositeStartX = bwork;
            }
			        break;
          case ID.CS_MARK_POS_LIMIT:
            if( count >= 2 ) {
              // Set updates the existing range object rather than replacing it. For example, 2.5
              // gives -2.5 to 2.5.
              dwork = getDouble( token, 1 );
              CsMarkPosLimit.Set( -dwork, dwork );
            }
            break;
          case ID.CAMLIGHTCOLOR:
            // One to five values fill slots 0 onward, and the slots after the last value keep what
            // they held. A line with six or more values changes nothing.
            if( count == 2 ) {
              CamLightColor[0] = getString( token, 1 );
            } else if( count == 3 ) {
              CamLightColor[0] = getString( token, 1 );
              CamLightColor[1] = getString( token, 2 );
            } else if( count == 4 ) {
              CamLightColor[0] = getString( token, 1 );
              CamLightColor[1] = getString( token, 2 );
              CamLightColor[2] = getString( token, 3 );
            } else if( count == 5 ) {
              CamLightColor[0] = getString( token, 1 );
              CamLightColor[1] = getString( token, 2 );
              CamLightColor[2] = getString( token, 3 );
              CamLightColor[3] = getString( token, 4 );
            } else if( count == 6 ) {
              CamLightColor[0] = getString( token, 1 );
              CamLightColor[1] = getString( token, 2 );
              CamLightColor[2] = getString( token, 3 );
              CamLightColor[3] = getString( token, 4 );
              CamLightColor[4] = getString( token, 5 );
            }
            break;
          case ID.A1STROKE:
            if( count >= 2 ) {
              A1Stroke = getDouble( token, 1 );
            }
            break;
          case ID.ADJUSTORIGIN:
            if( count >= 2 ) {
            }
            break;
          case ID.A3STROKE:
            if( count >= 2 ) {
              A3Stroke = getDouble( token, 1 );
            }
            break;
          case ID.MEASURETIMEOUT:
            if( count >= 2 ) {
              MeasureTimeOut = getInteger( token, 1 );
            }
            break;
          case ID.MasterGlassOffsetFile:
            if( count >= 2 ) {
              MasterGlassOffsetFile = getString( token, 1 );
            }
            break;
          case ID.CAMERASCALEMEASUREPITCH:
            if( count >= 2 ) {
              CameraScaleMesurePitch = getDouble( token, 1 );
            }
            break;
          case ID.EDACTYPE:
            if (count >= 2) {
              string wstrw = getString(token, 1);
              // A name that matches none of these leaves EdacType as it was. Both Livera and Laiza
              // are stored as Livera.
              if (CompareString.Lower(wstrw, "Light"))
                EdacType = Values.EdacType.Light;
              else if (CompareString.Lower(wstrw, "Lacs"))
                EdacType = Values.EdacType.Lacs;
              else if ((CompareString.Lower(wstrw, "Livera")) || (CompareString.Lower(wstrw, "Laiza")))
                EdacType = Values.EdacType.Livera;
            }
            break;
          case ID.DMDTYPE:
            if (count >= 2) {
              string wstrw = getString(token, 1);
              // XGA is the only name that changes DmdType. Anything else leaves it as it was.
              if (CompareString.Lower(wstrw, "XGA"))
                DmdType = Values.DmdType.XGA;
            }
            break;
          case ID.MIDLINEMODE:
            if (count >= 2) {
              string wstrw = getString(token, 1);
              // Either spelling gives MLM192x4. Other values leave MidLineMode as it was.
              if (CompareString.Lower(wstrw,"192x4") || CompareString.Lower(wstrw, "MLM192x4"))
                MidLineMode = Values.MidLineMode.MLM192x4;
            }
            break;
          case ID.BANDNUMOFSCAN:
            // Needs exactly one value, and a line with extra values leaves the field at its
            // current value, -1 by default. DivOffset below follows the same rule.
            if (count == 2) {
              BandNumOfScan = getInteger(token, 1);             
            }
            break;
          case ID.DIVOFFSET:
            if (count == 2) {
              DivOffset = getInteger(token, 1);
            }
            break;
          case ID.DIVPITCH:
            // Needs exactly three values, which is the form ToString writes. Any other count keeps
            // the current entries.
            if (count == 4) {
              DivPitch[0] = getInteger(token, 1);
              DivPitch[1] = getInteger(token, 2);
              DivPitch[2] = getInteger(token, 3);
            }
            break;
          case ID.PRISMLESSMODE:
            if (count == 2) {
              string wstrw = getString(token, 1);
              // Normalizes to uppercase "ON" or "OFF". Any other word, or a count other than one
              // value, leaves PrismlessMode as it was.
              if (CompareString.Lower(wstrw, "on")) {
                PrismlessMode = "ON";
              }
              else if (CompareString.Lower(wstrw, "off")) {
                PrismlessMode = "OFF";
              }
            }
            break;
          case ID.MACHINETYPE:
            if (count == 2) {
              string wstrw = getString(token, 1);
              // Each machine type has one or two accepted names. A name with no match, such as
              // fdi1, keeps the current type, which is FDi1 by default.
              if (CompareString.Lower(wstrw, "extra5") || CompareString.Lower(wstrw, "fdi5")) {
                MachineType = Values.MachineType.FDi5;
              }
              else if (CompareString.Lower(wstrw, "extra10") || CompareString.Lower(wstrw, "fdi10")) {               
                MachineType = Values.MachineType.FDi10;
              }
              else if (CompareString.Lower(wstrw, "fdi5gm")) {
                MachineType = Values.MachineType.FDi5GM;
              }
              else if (CompareString.Lower(wstrw, "fdi3")) {
                MachineType = Values.MachineType.FDi3;
              }
            }
            break;
          case ID.TEXT_STAMP:
            if (count >= 2) {
              string wstrw = getString(token, 1);
              // Either spelling turns the mode on, and any other value turns it off. A line with
              // the key alone leaves it unchanged.
              if ( CompareString.Lower( wstrw, TextStampExtention ) || CompareString.Lower( wstrw, TextStampExtension ) ) {
                TextStampExtensionMode = true;
              }
              else {
                TextStampExtensionMode = false;
              }
            }
            break;
          case ID.FontName:
            // Two tokens set slot 0 directly. Three tokens choose the slot by the selector
            // ToString writes (none, x, y, xy), compared after ToLower; for example, "FontName =
            // x, a.fno" sets FontName[1]. An unknown selector changes nothing.
            if (count == 2) {
              FontName[0] = getString(token, 1);
            }
            else if (count == 3) {
              if (token[1].ToLower() == "none") {
                FontName[0] = getString(token, 2);
              }
              else if (token[1].ToLower() == "x") {
                FontName[1] = getString(token, 2);
              }
              else if (token[1].ToLower() == "y") {
                FontName[2] = getString(token, 2);
              }
              else if (token[1].ToLower() == "xy") {
                FontName[3] = getString(token, 2);
              }
            }
            break;
          case ID.CAMERAPITCH:
            // Needs exactly one value, parsed with OblelorParameterParser.GetDouble.
            // TimeStampEnable below uses the same count rule with GetBoolean.
            if (token.Count == 2) {
              CameraPitch = OblelorParameterParser.GetDouble(token, 1);
            }
            break;
          case ID.TIMESTAMPENABLE:
            if (token.Count == 2)
            {
              TimeStampEnable = OblelorParameterParser.GetBoolean(token, 1);
            }
            break;
          case ID.UNKNOWN:
            if (count == 1) {
              // Only single-token lines whose key starts with '@' are kept as custom lines, stored
              // without the '@'. Load hands a line starting with '@' over whole, as one token.
              if (token[0][0] == '@') {
                extParam.Add( token[0].Substring(1) );
              }
            }
            break;
        }
      } catch( Exception ee ) {
        // Under forceReadMode the exception is dropped, and any fields this line already changed
        // keep their new values, for example the leading VbCount flags. Otherwise the exception is
        // rethrown out of setParameter.
        ex = ee;
        if( !forceReadMode ) throw ex;
      }
    }
    #endregion
  }
}
