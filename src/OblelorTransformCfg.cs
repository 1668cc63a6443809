using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using Oblelor.McLibs;
using Oblelor.McLibs.Values;

namespace Oblelor.RecipeFile
{
    /// <summary>
    /// OblelorTrasnformConfFile
    /// </summary>
    public class OblelorTransformCfg : ConfigFile
    {
        /// <summary>
        /// size
        /// </summary>
        protected const int MaxAlignRow = 150;
        /// <summary>
        /// size
        /// </summary>
        protected const int MaxAlignCol = 150;
        /// <summary>
        /// [row]
        /// </summary>
        public int NumAlignRow = 1;
        /// <summary>
        /// [col]
        /// </summary>
        public int NumAlignCol = 1;
        /// <summary>
        /// [NumAlignRow,NumAlignCol]
        /// </summary>
        public OblelorXYD[,] AlignOffset = new OblelorXYD[MaxAlignRow,MaxAlignCol];
        /// <summary>
        /// [NumAlignRow,NumAlignCol]
        /// </summary>
        public OblelorXYD[,] AlignScale = new OblelorXYD[MaxAlignRow,MaxAlignCol];
        /// <summary>
        /// [NumAlignRow,NumAlignCol]
        /// </summary>
        public OblelorXYD[,] AlignRotate = new OblelorXYD[MaxAlignRow,MaxAlignCol];
        /// <summary>
        /// DateTime for this setting
        /// </summary>
        public DateTime Stamp = DateTime.MinValue;
		/// <summary>
		/// When true, ParamToString also writes DimBinaryStamp as Stamp.ToBinary(), which keeps the
		/// DateTime Kind and full tick precision that the text stamp may not.
		/// </summary>
		public bool PutStamp = true;
        public enum ID { AlignDiv, AlignOffset, AlignScale, AlignRotate };
        public OblelorParameters Ptbl = new OblelorParameters();
        /// <summary>
        /// constructor
        /// </summary>
        public OblelorTransformCfg()
            : base()
        {
            // Init allocates every grid cell before the parameter table is filled. initialize()
            // later resets these same objects in place, so it depends on Init having run first.
            Init();
            InitParamTable();
        }
        /// <summary>
        /// Entry order must follow the ID enum. ParamToString switches on each entry's ID and
        /// writes the sections in table order.
        /// </summary>
        public virtual void InitParamTable()
        {
            Ptbl.Add("AreaDivision", (int)ID.AlignDiv);
            Ptbl.Add("Offset",(int)ID.AlignOffset);
            Ptbl.Add("Scale", (int)ID.AlignScale);
            Ptbl.Add("Rotate",(int)ID.AlignRotate);
        }
        public virtual void Init()
        {
            NumAlignRow = 1;
            NumAlignCol = 1;
            // All 150 x 150 cells are created, not only the NumAlignRow x NumAlignCol in use, so
            // the grid size can be raised later without reallocating.
            for (int row = 0; row < MaxAlignRow; row++)
            {
                for (int col = 0; col < MaxAlignCol; col++)
                {
                    AlignOffset[row, col] = new OblelorXYD(0.0, 0.0);
                    // Scale defaults to 1.0, the neutral factor, while offset and rotation default
                    // to 0.0.
                    AlignScale[row, col] = new OblelorXYD(1.0, 1.0);
                    AlignRotate[row, col] = new OblelorXYD(0.0, 0.0);
                }
            }
        }
        /// <summary>
        /// initialize for this setting
        /// parameters are assigned with default values
        /// </summary>
        protected override void initialize()
        {
            // Unlike Init, this resets the existing objects through Zero and SetXY and creates no
            // new ones.
            NumAlignRow = 1;
            NumAlignCol = 1;
            for (int row = 0; row < MaxAlignRow; row++)
            {
                for (int col = 0; col < MaxAlignCol; col++)
                {
                    AlignOffset[row, col].Zero();
                    AlignScale[row, col].SetXY(1.0, 1.0);
                    AlignRotate[row, col].Zero();
                }
            }
        }
        /// <summary>
        /// Data store to config file.
        /// </summary>
        /// <param name="path">data file path to store</param>
        /// <exception cref="System.IO.IOException"></exception>
        /// <exception cref="System.UnauthorizedAccessException"></exception>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="System.ArgumentNullException"></exception>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        /// <exception cref="System.IO.PathTooLongException"></exception>
        /// <exception cref="System.Security.SecurityException"></exception>
        /// <exception cref="System.IO.DirectoryNotFoundException"></exception>
        /// <exception cref="System.Text.EncoderFallbackException"></exception>
        /// <exception cref="System.ObjectDisposedException"></exception>
        public override void Save(string path)
        {
            base.Save(path, ".cfg");
        }
        /// <summary>
        /// store parameters into config file's writer
        /// </summary>
        /// <param name="writer">StreamWriter object for config file</param>
        /// <exception cref="System.IO.IOException"></exception>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        /// <exception cref="System.ObjectDisposedException"></exception>
        /// <exception cref="System.InvalidOperationException"></exception>
        /// <exception cref="System.Text.EncoderFallbackException"></exception>
        protected override void storeParameters(StreamWriter writer)
        {
            if (writer != null)
            {
                writer.Write(ParamToString());
            }
        }
        /// <summary>
        /// set parameter and value by the config file's line
        /// parameters are assigned with default values
        /// </summary>
        /// <param name="token">line of config file</param>
        protected override void setParameter(List<string> token)
        {
            /* not used */
        }
        /// <summary>
        /// make message of parameters for setting
        /// </summary>
        /// <returns>message string</returns>
        public virtual string ParamToString()
        {
            StringBuilder data = new StringBuilder(128);
            for (int i = 0; i < Ptbl.Count; i++)
            {
                // The name is left-aligned in 16 characters, so "Offset" becomes "Offset" followed
                // by 10 spaces, then " = ".
                String param = String.Format("{0,-16} = ", Ptbl[i].Param);
                switch ((ID)Ptbl[i].ID)
                {
                    case ID.AlignDiv:
                        // Written as "AreaDivision = R, C", for example "AreaDivision     =  2,
                        // 3".
                        data.AppendFormat("{0} {1}, {2}", param, NumAlignRow, NumAlignCol);
                        data.AppendLine();
                        break;
                    case ID.AlignOffset:
                        // Only the used NumAlignRow x NumAlignCol cells are written, one line per
                        // cell, as "name = row, col, value". Both counts must stay within 150 or
                        // the array index throws.
                        for (int row = 0; row < NumAlignRow; row++)
                        {
                            for (int col = 0; col < NumAlignCol; col++)
                            {
                                data.AppendFormat("{0} {1}, {2}, {3}", param, row, col, AlignOffset[row, col].ToString(8));
                                data.AppendLine();
                            }
                        }
                        break;
                    case ID.AlignScale:
                        for (int row = 0; row < NumAlignRow; row++)
                        {
                            for (int col = 0; col < NumAlignCol; col++)
                            {
                                data.AppendFormat("{0} {1}, {2}, {3}", param, row, col, AlignScale[row, col].ToString(8));
                                data.AppendLine();
                            }
                        }
                        break;
                    case ID.AlignRotate:
                        for (int row = 0; row < NumAlignRow; row++)
                        {
                            for (int col = 0; col < NumAlignCol; col++)
                            {
                                data.AppendFormat("{0} {1}, {2}, {3}", param, row, col, AlignRotate[row, col].ToString(8));
                                data.AppendLine();
                            }
                        }
                        break;
                }
            }
            // An unset Stamp (DateTime.MinValue) is written as StampTools.MinTimeToString() rather
            // than being formatted as a date.
            if (Stamp != DateTime.MinValue)
            {
                data.AppendLine("DimStamp = " + StampTools.TimeStamp(Stamp));
            }
            else
            {
                data.AppendLine("DimStamp = " + StampTools.MinTimeToString());
            }
			if (PutStamp)
			{
				data.AppendLine("DimBinaryStamp = " + Stamp.ToBinary());
			}
            return data.ToString();
        }
        /// <summary>
        /// An utility method for trial inspection.
        /// </summary>
        /// <param name="path">file path for input</param>
        /// <param name="msg">message to store</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="System.Security.SecurityException"></exception>
        /// <exception cref="System.IO.DirectoryNotFoundException"></exception>
        /// <exception cref="System.IO.PathTooLongException"></exception>
        /// <exception cref="System.NotSupportedException"></exception>
        /// <exception cref="System.UnauthorizedAccessException"></exception>
        /// <exception cref="System.IO.FileNotFoundException"></exception>
        /// <exception cref="System.IO.IOException"></exception>
        /// <exception cref="System.ObjectDisposedException"></exception>
        /// <exception cref="System.Text.EncoderFallbackException"></exception>
        public virtual void Append(string path, string msg)
        {
            // Opens in append mode (true), so the file is created if missing and existing content
            // is kept. Each message is preceded by a "#" line.
            using (StreamWriter writer = new StreamWriter(path, true))
            {
                writer.WriteLine("#");
                writer.WriteLine(msg);
            }
        }
    }
    /// <summary>
    /// OblelorTrasnfromConfFile
    /// </summary>
    public class OblelorTransformCfgLocal : OblelorTransformCfg
    {
        /// <summary>
        /// [NumAlignRow,NumAlignCol]
        /// </summary>
        public OblelorRegionD[] LocalAlignRegion = new OblelorRegionD[1];
        /// <summary>
        /// [NumAlignRow,NumAlignCol]
        /// </summary>
        public OblelorXYD[] LocalAlignOffset = new OblelorXYD[1];
        /// <summary>
        /// [NumAlignRow,NumAlignCol]
        /// </summary>
        public OblelorXYD[] LocalAlignScale = new OblelorXYD[1];
        /// <summary>
        /// [NumAlignRow,NumAlignCol]
        /// </summary>
        public OblelorXYD[] LocalAlignRotate = new OblelorXYD[1];
        /// <summary>
        /// [NumAlignRow,NumAlignCol]
        /// </summary>
		public OblelorXYD[] LocalAlignCenter = new OblelorXYD[1];
        /// <summary>
        /// first time only
        /// </summary>
        public int TotalZoneCount = 1;
        /// <summary>
        /// ParamLabel indexes Ptbl by these values, so the first five table entries must be added
        /// in this same enum order.
        /// </summary>
        public enum ID { LocalAlignRegion, LocalAlignOffset, LocalAlignScale, LocalAlignRotate, LocalAlignCenter};
        /// <summary>
        /// This field hides the base Ptbl. The base class's ParamToString and this class's
        /// ParamToString each read their own table.
        /// </summary>
        public OblelorParameters Ptbl = new OblelorParameters();
        /// <summary>
        /// constructor
        /// </summary>
        public OblelorTransformCfgLocal()
            : base()
        {
            // Init(int) resets the base grid and fills the one default zone, so initialize() and
            // ParamToString find no null element.
            Init(TotalZoneCount);
            InitParamTable();
        }
        public override void InitParamTable()
        {
            Ptbl.Add("TransformRegion", (int)ID.LocalAlignRegion);
            Ptbl.Add("RevsOffset",(int)ID.LocalAlignOffset);
            Ptbl.Add("RevsScale", (int)ID.LocalAlignScale);
            Ptbl.Add("RevsRotate",(int)ID.LocalAlignRotate);
            Ptbl.Add("RevsCenter",(int)ID.LocalAlignCenter);
        }
        /// <param name="totalZoneCount"></param>
        public void Init(int totalZoneCount)
        {
            // The grid is forced to 1 x 1 because zones replace the area grid in this class.
            // base.Init still resets all 150 x 150 cells.
            NumAlignRow = 1;
            NumAlignCol = 1;
            base.Init();        //clear AlignOffset etc.
            TotalZoneCount = totalZoneCount;
            // Every zone array is reallocated to totalZoneCount elements, so earlier zone values
            // are lost. A count of 0 gives empty arrays, and ParamToString then writes only the
            // stamp lines.
            LocalAlignRegion = new OblelorRegionD[TotalZoneCount];
            LocalAlignOffset = new OblelorXYD[TotalZoneCount];
            LocalAlignScale = new OblelorXYD[TotalZoneCount];
            LocalAlignRotate = new OblelorXYD[TotalZoneCount];
            LocalAlignCenter = new OblelorXYD[TotalZoneCount];
            for (int i = 0; i < TotalZoneCount; i++)
            {
                LocalAlignOffset[i] = new OblelorXYD(0.0, 0.0);
                LocalAlignScale[i] = new OblelorXYD(1.0, 1.0);
                LocalAlignRotate[i] = new OblelorXYD(0.0, 0.0);
                // Each zone defaults to the region (0,0)-(1000,1000) with neutral scale 1.0.
                LocalAlignRegion[i] = new OblelorRegionD(0, 0, 1000, 1000);
                LocalAlignCenter[i] = new OblelorXYD(0.0, 0.0);
            }
        }
        protected override void initialize()
        {
            NumAlignRow = 1;
            NumAlignCol = 1;
            // Only cell [0,0] is reset, because NumAlignRow and NumAlignCol were just set to 1.
            for (int row = 0; row < NumAlignRow; row++)
            {
                for (int col = 0; col < NumAlignCol; col++)
                {
                    AlignOffset[row, col].Zero();
                    AlignScale[row, col].SetXY(1.0, 1.0);
                    AlignRotate[row, col].Zero();
                }
            }
            // Requires Init(int) to have filled every zone, since each element is reset in place.
            for (int i = 0; i < TotalZoneCount; i++)
            {
                LocalAlignOffset[i].Zero();
                LocalAlignScale[i].SetXY(1.0, 1.0);
                LocalAlignRotate[i].Zero();
                LocalAlignRegion[i].Min.SetXY(0, 0);
                LocalAlignRegion[i].Max.SetXY(1000, 1000);
                LocalAlignCenter[i].Zero();
            }
        }
        /// <summary>
        /// Data store to config file.
        /// </summary>
        /// <param name="path">data file path to store</param>
        /// <exception cref="System.IO.IOException"></exception>
        /// <exception cref="System.UnauthorizedAccessException"></exception>
        /// <exception cref="System.ArgumentException"></exception>
        /// <exception cref="System.ArgumentNullException"></exception>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        /// <exception cref="System.IO.PathTooLongException"></exception>
        /// <exception cref="System.Security.SecurityException"></exception>
        /// <exception cref="System.IO.DirectoryNotFoundException"></exception>
        /// <exception cref="System.Text.EncoderFallbackException"></exception>
        /// <exception cref="System.ObjectDisposedException"></exception>
        public override void Save(string path)
        {
            base.Save(path, ".cfg");
        }
        /// <summary>
        /// store parameters into config file's writer
        /// </summary>
        /// <param name="writer">StreamWriter object for config file</param>
        /// <exception cref="System.IO.IOException"></exception>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        /// <exception cref="System.ObjectDisposedException"></exception>
        /// <exception cref="System.InvalidOperationException"></exception>
        /// <exception cref="System.Text.EncoderFallbackException"></exception>
        protected override void storeParameters(StreamWriter writer)
        {
            if (writer != null)
            {
                writer.Write(ParamToString());
            }
        }
        /// <summary>
        /// set parameter and value by the config file's line
        /// parameters are assigned with default values
        /// </summary>
        /// <param name="token">line of config file</param>
        protected override void setParameter(List<string> token)
        {
            /* not used */
        }
		private string ParamLabel(ID id)
		{
			return String.Format("{0,-16} = ", Ptbl[(int)id].Param);
		}
        /// <summary>
        /// make message of parameters for setting
        /// </summary>
        /// <returns>message string</returns>
        public override string ParamToString()
        {
            StringBuilder data = new StringBuilder();
            int i;
            int n = 0;
            // Each zone produces a "#" line followed by five lines in a fixed order: region,
            // offset, scale, rotate and center. The zone index n always equals i.
            for (i = 0; i < TotalZoneCount; i++)
            {
                data.AppendLine("#");
				data.AppendFormat("{0} {1}, {2}", ParamLabel(ID.LocalAlignRegion), n, LocalAlignRegion[i].ToString(8));
                data.AppendLine();
                data.AppendFormat("{0} {1}, {2}", ParamLabel(ID.LocalAlignOffset), n, LocalAlignOffset[i].ToString(8) );
                data.AppendLine();
                data.AppendFormat("{0} {1}, {2}", ParamLabel(ID.LocalAlignScale), n, LocalAlignScale[i].ToString(8));
                data.AppendLine();
                data.AppendFormat("{0} {1}, {2}", ParamLabel(ID.LocalAlignRotate), n, LocalAlignRotate[i].ToString(8));
                data.AppendLine();
                data.AppendFormat("{0} {1}, {2}", ParamLabel(ID.LocalAlignCenter), n, LocalAlignCenter[i].ToString(8));
                data.AppendLine();
				n++;
            }
            if (Stamp != DateTime.MinValue)
            {
                data.AppendLine("DimStamp = " + StampTools.TimeStamp(Stamp));
            }
            else
            {
                data.AppendLine("DimStamp = " + StampTools.MinTimeToString());
            }
			if (PutStamp)
			{
				data.AppendLine("DimBinaryStamp = " + Stamp.ToBinary());
			}
            return data.ToString();
        }
        /// <param name="path"></param>
        /// <param name="msg"></param>
        public override void Append( string path, string msg )
        {
            using( StreamWriter writer = new StreamWriter( path, true ) ) {
                writer.WriteLine("#");
                writer.WriteLine(msg);
            }
        }
    }
	/// <summary>
	/// 露光速度条件計算
	/// 
	/// SFC[mm/mJ]		:=	V[mm/S] / P[um]   / 1000
	/// </summary>
	public class PlotSpeedConditions
	{
		/// <summary>
		/// Tolerance used to treat a pitch or on-length as zero.
		/// </summary>
		private const double eqMargin = 0.000000001;
		/// <summary>
		/// 露光速度	mm/s
		/// </summary>
		public double PlotSpeed = 0.0;
		/// <summary>
		///		[um]
		/// </summary>
		public double OnLength = 0.0;
		/// <summary>
		///		[um]
		/// </summary>
		public double PlotPitch= 0.0;
  		/// <summary>
		/// mm/mJ
		/// </summary>
		public double SFC = 0.0;
		/// <summary>
		/// Binning:VEC True/ToothEnable
		/// </summary>
		public bool StockEnable = false;

		/// <summary>
		/// Binning:VEC 
		/// </summary>
		public int StockDivision = 0;
		/// <summary>
		/// Binning:VEC
		/// </summary>
		public int StockRepeatCount = 0;
		/// <summary>
		/// Binning:VEC
		/// </summary>
		public int StockBlockLength = 0;
		/// <summary>
		/// Binning:VEC
		/// </summary>
		public double VecPlotPitch = 0;
		/// <summary>
		/// Binning:VEC
		/// </summary>
		public double StockEff = 0;
		/// <summary>
		/// Binning:VEC
		/// </summary>
		public double ExpIllum = 0.0;
		/// <summary>
		/// Binning:VEC
		/// </summary>
		public double CellSize = 0;
		/// <summary>
		///			P/V比
		/// </summary>
		public double SpeedRatio = 1.0;
		/// <summary>
		/// Binning:VEC
		/// </summary>
		public int StockBufferSize = 128;
		/// <summary>
		/// Binning:VEC
		/// </summary>
		public double StockGP = 0;
		/// <summary>
		/// Binning:VEC
		/// </summary>
		public double StockGG = 0;
		/// <summary>
		/// Binning:VEC
		/// </summary>
		public int StockGM = 0;
		/// <summary>
		/// Binning:VEC
		/// </summary>
		public double Energy = 0;
		/// <summary>
		/// HSEngineering makes CalcSFC return the stored SFC instead of computing it. The
		/// constructors then set SFC to its current value, which is 0.0 at that point.
		/// </summary>
		public EdacType EdacType = EdacType.NotDefine;
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public PlotSpeedConditions()
		{
		}
		/// <summary>
		/// コンストラクタ（コピーコンストラクタ）
		/// </summary>
		/// <param name="src"></param>
		public PlotSpeedConditions(PlotSpeedConditions src)
			: this()
		{
			CopyFrom(src);
		}
		/// <summary>
		/// コンストラクタ（引数付き）
		/// </summary>
		/// <param name="ps">露光速度</param>
		/// <param name="pp">露光ピッチ</param>
		/// <param name="onl">露光長</param>
		public PlotSpeedConditions(double ps, double pp, double onl )
			: this()
		{
			PlotPitch = pp;
			PlotSpeed = ps;
			OnLength = onl;
			// SFC is derived from the values just set. For example, 100 mm/s at a 10 um pitch
			// gives 100 / (10 * 1000) = 0.01 mm/mJ.
			SFC = CalcSFC();
		}
		/// <summary>
		/// コンストラクタ（引数付き）
		/// </summary>
		/// <param name="ps">露光速度</param>
		/// <param name="pp">露光ピッチ</param>
		/// <param name="onl">露光長</param>
		/// <param name="edacType">充電定数設定：</param>
		public PlotSpeedConditions(double ps, double pp, double onl, EdacType edacType )
			: this()
		{
			PlotPitch = pp;
			PlotSpeed = ps;
			OnLength = onl;
			EdacType = edacType;
			SFC = CalcSFC();
		}
		/// <summary>
		///		パラメータリセット
		/// </summary>
		public void Init()
		{
			PlotSpeed			=	0.0;
			OnLength			=	0.0;
			PlotPitch			=	0.0;
			SFC					=	0.0;
			StockEnable			=	false;
			StockDivision		=	0;
			StockRepeatCount	=	0;
			StockBlockLength	=	0;
			VecPlotPitch		=	0.0;
			SpeedRatio			=	1.0;
			StockBufferSize		=	128;
			StockGP				=	0.0;
			StockGG				=	0.0;
			StockGM				=	0;
			Energy				=	0;
			EdacType = EdacType.NotDefine;
		}
		/// <summary>
		///		パメラメータコピー（データコピー）
		/// </summary>
		/// <param name="src"></param>
		public void CopyFrom( PlotSpeedConditions src )
		{
			// A null source or copying from itself leaves the object unchanged.
			if( ( src == null ) || ( Object.ReferenceEquals( this, src ) ) ) {
				return;
			}
			PlotPitch			=	src.PlotPitch;
			PlotSpeed			=	src.PlotSpeed;
			OnLength			=	src.OnLength;
			SFC					=	src.SFC;
			StockEnable			=	src.StockEnable;
			StockDivision		=	src.StockDivision;
			StockRepeatCount	=	src.StockRepeatCount;
			StockBlockLength	=	src.StockBlockLength;
			VecPlotPitch		=	src.VecPlotPitch;
			SpeedRatio			=	src.SpeedRatio;
			StockBufferSize		=	src.StockBufferSize;
			StockGP				=	src.StockGP;
			StockGG				=	src.StockGG;
			StockGM				=	src.StockGM;
			Energy				=	src.Energy;
			StockEff			=	src.StockEff;
			ExpIllum			=	src.ExpIllum;
			CellSize = src.CellSize;
			EdacType = src.EdacType;
		}
		/// <summary>
		///		SFCの計算
		///		SFC := V / P
		/// </summary>
		/// <returns></returns>
		public double CalcSFC()
		{
			if ( EdacType == EdacType.HSEngineering ) {
				return SFC;
			} else {
				//
				// SFC := V / P
				//		SFCの単位は [mm / mJ]
				//		PlotSpeed	は mm/sec
				//		PlotPitch	は um
				//
                if (StockEnable) {
                    return CalcSFC(PlotSpeed, VecPlotPitch);
                }
                return CalcSFC(PlotSpeed, PlotPitch);
			}
		}
		/// <summary>
		///		比の計算
		/// </summary>
		/// <param name="sfc"></param>
		/// <returns></returns>
		/// <exception cref="System.DivideByZeroException"></exception>
		public double SFCRatio( double sfc )
		{
			// Division of doubles does not throw. When sfc is near zero, the result is 1.0 if this
			// object's SFC is nonzero and NaN if it is zero.
			try {
				//---sfc == 0
				if ( Math.Abs (sfc) < 0.00000001 ) {
					return	(this.CalcSFC() / this.CalcSFC());
				}
				return	this.CalcSFC() / sfc;
			}
			catch ( Exception ex ) {
				throw new DivideByZeroException( "SFCRatio->CalcSFC()." + ex.Message + ex.StackTrace );
			}
		}
		/// <param name="ps"></param>
		/// <param name="pp"></param>
		/// <returns></returns>
		public double CalcSFC( double ps, double pp )
		{
			// A pitch of zero, or below eqMargin, returns 0.0 rather than infinity.
			if ( pp == 0.0 || Math.Abs (pp) < eqMargin ) {
				return 0.0;
			}
			// The pitch is converted from um to mm. For example, 200 mm/s at 20 um gives 200 /
			// 20000 = 0.01.
			return ps / (pp * 1000);
		}
		/// <summary>
		///		OnLength == 0 
		/// </summary>
		public bool IsOnLengthZero
		{
			get {
				if ( Math.Abs(OnLength) < eqMargin ) {
					return true;
				}
				return false;
			}
		}
		/// <summary>
		///		setter
		/// </summary>
		public	void CalcMySFC()
		{
			SFC	=	CalcSFC();
		}

		public override string ToString()
		{
			string rtn = string.Empty;
				// The SFC shown here always uses PlotPitch, even when stock is enabled.
				rtn	=	rtn + "PS=" + PlotSpeed + ",PP=" + PlotPitch + ",OnL=" + OnLength + ",SFC=" + CalcSFC( PlotSpeed, PlotPitch ).ToString( "0.00000000" ) + ",SpeedRatio=" + SpeedRatio.ToString();

			return rtn;
		}
		/// <summary>
		///		-----------------------------------
		///		ストック効率計算
		///		-----------------------------------
		///		(2)GP := VEC_Buffer / (Block * Repeat)
		///		(3)GG := VEC_Buffer / int(GP - GM) - Repeat * Block
		///		(4)Eff := Block*Repeat/(Block*Repeat+BufferGap)
		///		-----------------------------------
		/// </summary>
		public void CalcStockEfficiency()
		{
			// (2)
			CalcGroup();
			// The order matters. GM needs GP, and GG needs both GP and GM. These run even when
			// stock is disabled.
			CalcGroupMinus ();
			// (3)
			CalcGroupGap ();
			// (4)
			if ( !StockEnable ) {
				// Without stock, the VEC pitch equals the plot pitch and efficiency is 1.0.
				VecPlotPitch		=	PlotPitch;
				StockEff			=	1.0;
				if ( ! IsOnLengthZero ) {
					// Energy is proportional to the on fraction divided by speed. For example,
					// OnLength 5 and PlotPitch 10 at 100 mm/s gives 0.5 / 100 = 0.005.
					Energy = OnLength / PlotPitch / PlotSpeed;
				}
				else {
					// A zero on-length is treated as fully on (OnLength = PlotPitch), giving 1 /
					// PlotSpeed. PlotSpeed must be nonzero in both branches.
					Energy = 1.0 / PlotSpeed;
				} 
				return;
			}
			else {
				// For example, Block 4 and Repeat 8 give 32 used units; with GG = 8, the
				// efficiency is 32 / 40 = 0.8.
				StockEff = ((double)StockBlockLength * StockRepeatCount) / ((double)StockBlockLength * StockRepeatCount + StockGG);
				if ( ! IsOnLengthZero ) {
					Energy = StockEff * OnLength / PlotPitch / PlotSpeed;
				}
				else {
					Energy = StockEff / PlotSpeed;
				} 
			}
		}
		/// <summary>
		///		(2)
		///		============================================
		///		Gp	:= VEC_Buffer / (Bl * Ru)
		///		============================================
		/// </summary>
		public void CalcGroup()
		{
			// If either value is not positive, StockGP keeps its previous value. For example,
			// buffer 128 with Block 4 and Repeat 8 gives GP = 128 / 32 = 4.
			if ( StockBlockLength > 0 && StockRepeatCount > 0 ) {
				StockGP = (double)StockBufferSize / ((double)StockBlockLength * (double)StockRepeatCount);
			}
		}
		/// <summary>
		///		(3)
		///		============================================
		///		Gg	:= Reg::VEC_Buffer / int(Gp-Gm) - Ru * Bl
		///		============================================
		/// </summary>
		public void CalcGroupGap()
		{
			// Truncated to int. If GP - GM is below 1, the denominator is 0 and StockGG keeps its
			// previous value.
			int iDenominator = (int)(StockGP - StockGM);
			if ( iDenominator != 0 ) {
				StockGG = (double)StockBufferSize / (double)iDenominator - StockRepeatCount * StockBlockLength;
			}
		}
		/// <summary>
		///		====================================
		///		GM	:= int(GP) - VEC_Buffer / (VecPlotPitch / CellSize * Division)
		///		GM	:= GP	(VecPlotPitch == 0 or Division == 0)
		///		====================================
		/// </summary>
		public void CalcGroupMinus()
		{
			// With no VEC pitch or no division, GM = int(GP). In that case GP - GM is below 1, so
			// CalcGroupGap leaves GG unchanged.
			if ( Math.Abs( VecPlotPitch ) < 0.000001 || StockDivision == 0 ) {
				StockGM = (int)StockGP;
			}
			else {
				// For example, buffer 128, VecPlotPitch 4, CellSize 1 and Division 2 give 128 / 8
				// = 16. With GP 20, GM = 20 - 16 = 4.
				double dV = StockBufferSize / (VecPlotPitch / CellSize * StockDivision);
				dV		= (int)StockGP - dV;
				StockGM = (int)dV;
			}
		}
	}

	/// <summary>
	/// OnLengthまでつけるものは他に影響を及ぼすので・・・
	/// </summary>
	public class PlotSpeedFromSfc
	{
		/// <summary>
		/// editor panel では、普通にeditor.band.conditionとなる
		/// </summary>
		public	PlotSpeedConditions		RcpCondition;
		/// <summary>
		/// Holds the result of Calculate. SetCondition starts it as a copy of RcpCondition.
		/// </summary>
		public	PlotSpeedConditions		NewCondition;
		/// <summary>
		/// RDL(int),MINOFFTIME(double),MAXONTIME(double)
		/// </summary>
		public	Rdl2File				Rdl2List = null;
		/// <summary>
		///		[mm^2/mJ]
		/// </summary>
		public	double	SfcSpeed = 0.0;

		private	string	msg = string.Empty;

		private double rdl0	=	0.0;
		private double rdl1	=	0.0;
		private double rdl2	=	0.0;
		private double sfcRatio = 1.0;
		private double newPP = 0.0;
		private double newOnL = 0.0;
		private double newPS = 0.0;

		/// <summary>
		/// default constructor
		/// </summary>
		public PlotSpeedFromSfc()
		{
			// The default list is replaced when the Rdl2File constructor receives a non-null
			// argument.
			Rdl2List = new Rdl2File();
			RcpCondition = new PlotSpeedConditions();
			NewCondition = new PlotSpeedConditions();
			Init();
		}

        /// <summary>
        /// constracter
        /// </summary>
        /// <param name="rdl2"></param>
        public PlotSpeedFromSfc(Rdl2File rdl2)
            : this()
        {
            if ((rdl2 != null))
            {
                Rdl2List.Clear();
                Rdl2List = rdl2;
            }
        }

		public void Init()
		{
			Rdl2List.SetDefaultRdl2List();

			RcpCondition.Init();
			msg = string.Empty;
		}

		/// <param name="ps"></param>
		/// <param name="pp"></param>
		/// <param name="ol"></param>
		/// <param name="edacType"></param>
		public void SetCondition(double ps, double pp, double ol, EdacType edacType)
		{
			// Only speed, pitch, on-length and the EDAC type are carried over. Stock settings on a
			// source condition are not copied.
			RcpCondition	= new PlotSpeedConditions( ps, pp, ol, edacType );				//原条件
			NewCondition	= new PlotSpeedConditions( RcpCondition );
		}

		/// <param name="cond"></param>
		public void SetCondition(PlotSpeedConditions cond)
		{
			SetCondition(cond.PlotSpeed, cond.PlotPitch, cond.OnLength, cond.EdacType);			
			// CalcSFC cannot derive an HSEngineering SFC, so the stored one is carried over.
			if (cond.EdacType == EdacType.HSEngineering) RcpCondition.SFC = NewCondition.SFC = cond.SFC;
		}

		/// <summary>
		///		SFC
		/// </summary>
		public double RcpSFC()
		{
			return (RcpCondition.SFC);
		}
		/// <summary>
		///		SFCに対して、SpeedUpするか否かを先に判定しておく
		///		for ( dSfc := ConditionMin; dSfc < ConditionMax; dSfc = dSfc + ConditionStep ) {
		///		がFalseになったら、計算せずに現状条件を記録して次へ
		/// </summary>
		/// <returns></returns>
		public bool IsSpeedChange( double sfc )
		{
			// A target SFC near zero never counts as a speed change. Otherwise a change happens
			// only when the target is below the recipe SFC.
			if ( Math.Abs (sfc) < 0.00000001 ) {
				return false;
			}
			return (sfc < RcpCondition.SFC );
		}
		/// <returns></returns>
		public bool Calculate()
		{
			// Search loop. Start from the RDL that matches the target SFC, take a table entry at
			// or near it, and accept it if the off-time check passes. If the check fails, retry
			// from one below that entry. The loop stops with false once SearchRDL2 returns 0 or
			// less.
			msg	=	String.Empty;
			msg	=	msg + "RcpCond="	+ RcpCondition.ToString()		+ Environment.NewLine;
			calcRDL0();
			while ( selectRDL2() ) {
				calcCondition();
				if ( checkOffTime( NewCondition ) ) {
					msg	=	msg + "NewCond="	+ NewCondition.ToString()		+ Environment.NewLine;
					return true;
				}
				else {
					// Stepping below the rejected rdl2 moves the next search to a different entry.
					rdl1 = (int)(rdl2 - 1);
				}
			}
			return false;
		}

		private void calcRDL0()
		{
			RcpSFC();
			// SfcSpeed must be set before Calculate, and the recipe SFC must be nonzero. The
			// square root is used because scaling RDL by k multiplies speed by k and divides pitch
			// by k, so SFC changes by k squared. For example, an SFC ratio of 4 gives k = 2.
			double	ratio = SfcSpeed / RcpCondition.SFC;
			sfcRatio = Math.Sqrt( ratio );
			// The pitch is in um and is multiplied by 1000, so rdl0 = RdlDef / (PP * 1000).
			// calcCondition inverts this with newPP = RdlDef / rdl2 / 1000.
			rdl0	 = calcRDL(RcpCondition.PlotPitch * 1000);
			rdl1	= rdl0 * sfcRatio;
			msg = msg + "SfcSpeed = " + SfcSpeed + ",RcpCondition.SFC=" + RcpCondition.SFC + ",sfcRatio=" + sfcRatio + System.Environment.NewLine;
			msg = msg + "rdl0=" + rdl0 + ",rdl1=" + rdl1 + System.Environment.NewLine;
		}

		private bool selectRDL2()
		{
			// RDL values are truncated to int before the table lookup.
			int irdl1	= (int)(rdl1);
			int irdl2	= Rdl2List.SearchRDL2(irdl1);
			rdl2		= irdl2;
			msg	=	msg + "irdl1=" + irdl1 + ",irdl2=" + irdl2 + Environment.NewLine;
			return ((int)(rdl2) > 0 );
		}

		private void calcCondition()
		{
			newPP	= 	Rdl2List.RdlDef / rdl2;
			newPP = newPP / 1000.0;
			msg		=	msg + "newPP=" + newPP + ",rdl2=" + rdl2 + Environment.NewLine;
			if ( ! RcpCondition.IsOnLengthZero ) {
				newOnL = RcpCondition.OnLength;
			}
			else {
				// When the recipe on-length is zero, the recipe pitch is used as the on-length,
				// which stays as a nonzero on-length does above; the off time is then the growth
				// of the pitch.
				newOnL =	RcpCondition.PlotPitch;
			}
			msg	=	msg + "newOnL=" + newOnL + Environment.NewLine;
			// Speed scales by rdl2 / rdl0 while pitch scales by rdl0 / rdl2. For example, a ratio
			// of 2 gives double the speed and half the pitch.
			newPS = RcpCondition.PlotSpeed	*	rdl2	/	rdl0;
			msg	=	msg + "newPS=" + newPS + Environment.NewLine;
			NewCondition.PlotPitch	=	newPP;
			NewCondition.PlotSpeed	=	newPS;
			NewCondition.OnLength	=	newOnL;
			NewCondition.CalcMySFC();		// = SFC();
		}

		/// <param name="value"></param>
		/// <returns></returns>
		private double calcRDL( double value )
		{
			return Rdl2List.RdlDef / value;
		}

		/// <param name="cond"></param>
		/// <returns></returns>
		private bool checkOffTime(PlotSpeedConditions cond)
		{
			// (um * 1000 / (mm/s)) * 1000 gives nanoseconds. For example, pitch 10, on-length 5
			// and 100 mm/s give 5 * 1000 / 100 * 1000 = 50000, which is 50 us.
			double	Toff	=	(cond.PlotPitch - cond.OnLength) * 1000 / cond.PlotSpeed;
					Toff	=	Toff * 1000;
			return	Rdl2List.CheckOffTime( Toff );
		}

		public string Message
		{
			get {
				return msg;
			}
		}
	}
}//namespace::Oblelor.RecipeFile
