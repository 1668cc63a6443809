/*
 * Keeps the alignment settings of a recipe in two parameter sets, mode switches and correction
 * values, each read and written as text lines of name and value. In both classes InitParamTable
 * fills Ptbl with name and id pairs. Ptbl starts empty, so ParamToString prints nothing until
 * InitParamTable has run, and SetParameter needs it to map names to ids. SetParameter takes one
 * tokenized line whose first token is the name and parses the tokens after it into the matching
 * field. ParamToString writes one line per Ptbl entry, and CopyFrom copies the values and rebuilds
 * Ptbl from the source.
 */
using System ;
using System.Collections.Generic;
using System.Text ;
using System.IO;

using Oblelor.McLibs ;
using Oblelor.McLibs.Values ;

namespace Oblelor.RecipeFile
{
	/// <summary>
	/// Field initializers leave ReverseCheck, AlignEnable and AutoScale false until Initialize sets
	/// all three true. ScanMeasureMode and AfMeasureCheckMode have no Ptbl entry, so the text
	/// format neither reads nor writes them, and Initialize and CopyFrom leave them unchanged.
	/// </summary>
	public class OblelorAlignCfgMode : OblelorAlignCfgBase
	{
		public bool      ManualAlign  = false ;
		public bool      ReverseCheck = false ;
		public bool      AlignEnable ;
		public OblelorAlignType AlignType   = new OblelorAlignType();
		public bool      AutoScale ;
		public OblelorScaleType ScaleType  = new OblelorScaleType();
		public bool      SaveHoleImage = true ;
		public bool      P3AlignEnable = false ;
		public bool      UvMarkingActive = false ;
		public int       AlignMeasureMode = 0;
		public int       StrobeMode = 1;
		public int       PeJeMode = 0;
		public int       ScanMeasureMode = 0 ;
		public int       AfMeasureCheckMode = 0 ;

		public OblelorParameters Ptbl = new OblelorParameters() ;

		public OblelorAlignCfgMode() : base() {}

		/// <summary>
		/// Registration order is the line order of ParamToString. KeepRectAlign and LinearAlign
		/// have ids here but no field, so SetParameter accepts them and returns false, and
		/// ParamToString prints nothing for them.
		/// </summary>
		public override void InitParamTable()
		{
			Ptbl.Add( "ManualAlign",  (int)AlignCfgParamID.ManualAlign ) ;
			Ptbl.Add( "ReverseCheck", (int)AlignCfgParamID.ReverseCheck ) ;
			Ptbl.Add( "AlignEnable",  (int)AlignCfgParamID.AlignEnable ) ;
			Ptbl.Add( "AlignType",    (int)AlignCfgParamID.AlignType ) ;
			Ptbl.Add( "AutoScale",    (int)AlignCfgParamID.AutoScale ) ;
			Ptbl.Add( "ScaleType",    (int)AlignCfgParamID.ScaleType ) ;
			Ptbl.Add( "KeepRectAlign",(int)AlignCfgParamID.KeepRectAlign ) ;
			Ptbl.Add( "SaveHoleImage",(int)AlignCfgParamID.SaveHoleImage ) ;
			Ptbl.Add( "P3AlignEnable",(int)AlignCfgParamID.P3AlignEnable ) ;
			Ptbl.Add( "LinearAlign",  (int)AlignCfgParamID.LinearAlign ) ;
			Ptbl.Add( "UvMarkingActive",(int)AlignCfgParamID.UvMarkingActive ) ;
			Ptbl.Add( "AlignMeasureMode",(int)AlignCfgParamID.AlignMeasureMode ) ;
			Ptbl.Add( "StrobeMode",(int)AlignCfgParamID.StrobeMode ) ;
			Ptbl.Add( "PeJeMode",(int)AlignCfgParamID.PeJeMode ) ;
		}

		public override void Initialize()
		{
			ManualAlign  = false;
			ReverseCheck = true ;
			AlignEnable  = true ;
			SaveHoleImage= true ;
			AlignType.Value   = Oblelor.McLibs.Values.AlignType.GLOBAL ;
			AutoScale    = true;
			ScaleType.Value    = Oblelor.McLibs.Values.ScaleType.AUTO ;
			P3AlignEnable= false ;
			UvMarkingActive = false ;
			AlignMeasureMode = 0;
			StrobeMode = 1;
			PeJeMode = 0;
		}

		/// <summary>
		/// Returns true only when the id matches a handled case, enough tokens follow and parsing
		/// throws nothing. Any exception, such as int.Parse on "abc", returns false. Each value is
		/// parsed before it is assigned, so a throwing parse leaves the field as it was.
		/// </summary>
		public override bool SetParameter( List<string> token )
		{
			bool ret = false ;
			if( token == null ) return ret;
			int tCount = token.Count ;
			if( tCount <= 0 ) { return ret;}

			int id = Ptbl.GetParam2ID( token[0] );
			try
			{
				switch( id ){
				case (int)AlignCfgParamID.ManualAlign :
					if( tCount >= 2 ){
						bool booleanTmp = false ;
						OblelorParameterParser.ParseValue( token[0], token[1], ref booleanTmp ) ;
						ManualAlign = booleanTmp;
						ret = true ;
					}
					break ;
				case (int)AlignCfgParamID.ReverseCheck :
					if( tCount >= 2 ){
						bool booleanTmp = false ;
						OblelorParameterParser.ParseValue( token[0], token[1], ref booleanTmp ) ;
						ReverseCheck = booleanTmp;
						ret = true ;
					}
					break ;
				case (int)AlignCfgParamID.AlignType :
					if( tCount >= 2 ){
						OblelorAlignType enumTmp = default(OblelorAlignType) ;
						// The whole token list goes to the parser, and the parsed object replaces
						// AlignType instead of being copied into it, so any holder of the old
						// object stops seeing changes.
						OblelorParameterParser.ParseValue( token, ref enumTmp ) ;
						AlignType = enumTmp;
						// AlignEnable is derived here and becomes false only when the parsed type
						// equals NONE.
						if( AlignType == Oblelor.McLibs.Values.AlignType.NONE ) AlignEnable = false ;
						else                              AlignEnable = true ;
						ret = true ;
					}
					break ;
				case (int)AlignCfgParamID.ScaleType :
					if( tCount >= 2 ){
						OblelorScaleType enumTmp = default(OblelorScaleType) ;
						OblelorParameterParser.ParseValue( token, ref enumTmp ) ;
						ScaleType = enumTmp;
						// AutoScale is true only for AUTO, so a ScaleType line overrides any
						// earlier AutoScale value.
						if( ScaleType == Oblelor.McLibs.Values.ScaleType.AUTO ) AutoScale = true ;
						else                                AutoScale = false ;
						ret = true ;
					}
					break ;
				case (int)AlignCfgParamID.SaveHoleImage :
					if( tCount >= 2 ){
						bool booleanTmp = false ;
						OblelorParameterParser.ParseValue( token[0], token[1], ref booleanTmp ) ;
						SaveHoleImage = booleanTmp;
						ret = true ;
					}
					break ;
				case (int)AlignCfgParamID.P3AlignEnable :
					if( tCount >= 2 ){
						bool booleanTmp = false ;
						OblelorParameterParser.ParseValue( token[0], token[1], ref booleanTmp ) ;
						P3AlignEnable = booleanTmp;
						ret = true ;
					}
					break ;
				case (int)AlignCfgParamID.UvMarkingActive :
					if( tCount >= 2 ){
						bool booleanTmp = false ;
						OblelorParameterParser.ParseValue( token[0], token[1], ref booleanTmp ) ;
						UvMarkingActive = booleanTmp;
						ret = true ;
					}
					break ;
				case (int)AlignCfgParamID.AlignMeasureMode :
					if( tCount >= 2 ){
						AlignMeasureMode = int.Parse(token[1]) ;
						ret = true ;
					}
					break ;
				case (int)AlignCfgParamID.StrobeMode :
					if( tCount >= 2 ){
						StrobeMode = int.Parse(token[1]) ;
						ret = true ;
					}
					break ;
				case (int)AlignCfgParamID.PeJeMode :
					if( tCount >= 2 ){
						// "PE" maps to 0 and "JE" to 1, and any other text must parse as an
						// integer. A value of "2" gives 2, which ParamToString writes as JE, so a
						// later read turns it into 1.
						PeJeMode = CompareString.Lower(token[1], "PE") ? 0 : CompareString.Lower(token[1], "JE") ? 1 : int.Parse(token[1]) ;
						ret = true ;
					}
					break ;

				// These names are accepted without effect and return false. AlignEnable and
				// AutoScale follow the AlignType and ScaleType lines instead.
				case (int)AlignCfgParamID.AlignEnable :    // depend on AlignType.
				case (int)AlignCfgParamID.AutoScale :
				case (int)AlignCfgParamID.KeepRectAlign :
				case (int)AlignCfgParamID.LinearAlign :
					break;
				}
			}
			catch { return ret; }

			return ret ;
		}

		public virtual string ParamToString()
		{
			StringBuilder st = new StringBuilder(128);
			for( int i = 0 ; i < Ptbl.Count ; i ++ )
			{
				// The name is left-aligned in 16 characters and "{0} {1}" adds one more space, so
				// ManualAlign false gives "ManualAlign      =  false", with two spaces after the
				// equals sign.
				string tmp = string.Format("{0,-16} = ", Ptbl[i].Param) ;
				switch( Ptbl[i].ID ) {
				case (int)AlignCfgParamID.ManualAlign :
					st.AppendFormat( "{0} {1}", tmp, ManualAlign.ToString().ToLower());
					st.AppendLine();
					break ;
				case (int)AlignCfgParamID.ReverseCheck :
					st.AppendFormat( "{0} {1}", tmp, ReverseCheck.ToString().ToLower() );
					st.AppendLine();
					break ;
				case (int)AlignCfgParamID.AlignEnable :
					st.AppendFormat( "{0} ", tmp ) ;
					// Printed from AlignType rather than the AlignEnable field, so the line
					// matches what SetParameter would derive.
					if( AlignType == Oblelor.McLibs.Values.AlignType.NONE ) st.AppendFormat("False".ToLower());
					else                                 st.AppendFormat("True".ToLower());
					st.AppendLine();
					break ;
				case (int)AlignCfgParamID.AlignType :
					st.AppendFormat( "{0} {1}", tmp, AlignType.ToString().ToLower());
					st.AppendLine();
					break ;
				case (int)AlignCfgParamID.AutoScale :
					st.AppendFormat( "{0} {1}", tmp, AutoScale.ToString().ToLower() );
					st.AppendLine();
					break ;
				case (int)AlignCfgParamID.ScaleType :
					st.AppendFormat( "{0} {1}", tmp, ScaleType.ToString().ToLower());
					st.AppendLine();
					break ;
				case (int)AlignCfgParamID.SaveHoleImage :
					st.AppendFormat( "{0} {1}", tmp, SaveHoleImage.ToString().ToLower());
					st.AppendLine();
					break ;
				case (int)AlignCfgParamID.P3AlignEnable :
					st.AppendFormat( "{0} {1}", tmp, P3AlignEnable.ToString().ToLower());
					st.AppendLine();
					break ;
				case (int)AlignCfgParamID.UvMarkingActive :
					st.AppendFormat( "{0} {1}", tmp, UvMarkingActive.ToString().ToLower());
					st.AppendLine();
					break ;
				case (int)AlignCfgParamID.AlignMeasureMode :
					st.AppendFormat( "{0} {1}", tmp, AlignMeasureMode.ToString());
					st.AppendLine();
					break ;
				case (int)AlignCfgParamID.StrobeMode :
					st.AppendFormat( "{0} {1}", tmp, StrobeMode.ToString());
					st.AppendLine();
					break ;
				case (int)AlignCfgParamID.PeJeMode :
					// Printed as PE for 0 and JE for anything else.
					string pestr = string.Empty;
					if( PeJeMode == 0 )
						pestr = "PE";
					else
						pestr = "JE";
					st.AppendFormat( "{0} {1}", tmp, pestr);
					st.AppendLine();
					break ;
			
				case (int)AlignCfgParamID.KeepRectAlign :
				case (int)AlignCfgParamID.LinearAlign :
					break ;
				}
			}
			return st.ToString();
		}

		/// <summary>
		/// Does nothing for null or for itself. AlignType and ScaleType are copied into the
		/// existing objects. Ptbl is rebuilt as a new table with the same name and id pairs, so the
		/// two instances never share one.
		/// </summary>
		public virtual void CopyFrom( OblelorAlignCfgMode src )
		{
			if( src == null || Object.ReferenceEquals(this, src) ) return ;
			AlignEnable  = src.AlignEnable ;
			AlignType.CopyFrom(src.AlignType);
			AutoScale    = src.AutoScale ;
			ManualAlign  = src.ManualAlign ;
			P3AlignEnable= src.P3AlignEnable;
			ReverseCheck = src.ReverseCheck ;
			SaveHoleImage= src.SaveHoleImage ;
			ScaleType.CopyFrom(src.ScaleType);
			UvMarkingActive = src.UvMarkingActive ;
			AlignMeasureMode = src.AlignMeasureMode ;
			StrobeMode = src.StrobeMode;
			PeJeMode = src.PeJeMode;
			Ptbl = new OblelorParameters() ;
			for( int i = 0 ; i < src.Ptbl.Count ; i ++ )
			{
				Ptbl.Add( src.Ptbl[i].Param, src.Ptbl[i].ID ) ;
			}
		}
	}

	/// <summary>
	/// Holds alignment corrections as X/Y pairs (offset, scale, rotation, shrink) plus a
	/// fixed-scale file name and a measurement ini name. AlignScale starts at (1.0, 1.0), the
	/// neutral value for MultiplyScale, and Initialize zeroes the other pairs.
	/// </summary>
	public class OblelorAlignCfgCorrect : OblelorAlignCfgBase
	{
		public const string MeasIniDefName = "measure.ini";
		public const string FixScaleDefName = "DefFixScale.fsc";

		public string FixScaleFile = "none";
		public OblelorXYD AlignOffset = new OblelorXYD() ;
		public OblelorXYD AlignScale  = new OblelorXYD(1.0, 1.0) ;
		public OblelorXYD AlignRotate = new OblelorXYD() ;
		public OblelorXYD PosAlignOffset = new OblelorXYD() ;
		public OblelorXYD AlignShrink = new OblelorXYD() ;
		public OblelorParameters Ptbl = new OblelorParameters() ;
		public string MeasIniFile = MeasIniDefName;

		public OblelorAlignCfgCorrect() : base() {}

		/// <summary>
		/// PosAlignOffset is registered, but SetParameter has no case for it, so its line returns
		/// false and ParamToString writes no line for it.
		/// </summary>
		public override void InitParamTable()
		{
			Ptbl.Add( "FixScaleFile", (int)AlignCfgParamID.FixScaleFile ) ;
			Ptbl.Add( "AlignOffset",  (int)AlignCfgParamID.AlignOffset ) ;
			Ptbl.Add( "AlignScale",   (int)AlignCfgParamID.AlignScale ) ;
			Ptbl.Add( "AlignRotate",  (int)AlignCfgParamID.AlignRotate ) ;
			Ptbl.Add( "PosAlignOffset",(int)AlignCfgParamID.PosAlignOffset ) ;
			Ptbl.Add( "AlignShrink",  (int)AlignCfgParamID.AlignShrink ) ;
			Ptbl.Add( "MeasIniFile",  (int)AlignCfgParamID.MeasIniFile ) ;
		}
		public override void Initialize()
		{
			FixScaleFile = "none" ;
			AlignOffset.Zero();
			AlignScale.SetXY(1,1);
			AlignRotate.Zero();
			PosAlignOffset.Zero();
			AlignShrink.Zero();
			MeasIniFile = MeasIniDefName ;
		}

		/// <summary>
		/// X/Y values need three tokens, the name, X and Y; fewer leave the field unchanged and
		/// return false. Parsed values go into a fresh object that is then copied into the existing
		/// one, so references to AlignOffset and the other pairs stay valid.
		/// </summary>
		public override bool SetParameter( List<string> token )
		{
			bool ret = false ;
			if( token == null ) return ret;
			int tCount = token.Count ;
			if( tCount <= 0 ) { return ret;}

			int id = Ptbl.GetParam2ID( token[0] );
			try
			{
				switch( id ){
				case (int)AlignCfgParamID.FixScaleFile :
					if( tCount >= 2 ){
						FixScaleFile = OblelorParameterParser.GetString( token, 1 );
						ret = true ;
					}
					break ;
				case (int)AlignCfgParamID.AlignOffset :
					if( tCount >= 3 ){
						OblelorXYD offset = new OblelorXYD() ;
						OblelorParameterParser.ParseValue( token, 1, ref offset ) ;
						AlignOffset.CopyFrom(offset);
						ret = true ;
					}
					break ;
				case (int)AlignCfgParamID.AlignScale :
					if( tCount >= 3 ){
						OblelorXYD scale = new OblelorXYD() ;
						OblelorParameterParser.ParseValue( token, 1, ref scale ) ;
						AlignScale.CopyFrom(scale);
						ret = true ;
					}
					break ;
				case (int)AlignCfgParamID.AlignRotate :
					if( tCount >= 3 ){
						OblelorXYD rotate = new OblelorXYD() ;
						OblelorParameterParser.ParseValue( token, 1, ref rotate ) ;
						AlignRotate.CopyFrom(rotate);
						ret = true ;
					}
					break ;
				case (int)AlignCfgParamID.AlignShrink :
					if( tCount >= 3 ){
						OblelorXYD shrink = new OblelorXYD() ;
						OblelorParameterParser.ParseValue( token, 1, ref shrink ) ;
						AlignShrink.CopyFrom(shrink);
						ret = true ;
					}
					break ;
				case (int)AlignCfgParamID.MeasIniFile :
					if( tCount >= 2 ){
						string tmpstr = OblelorParameterParser.GetString( token, 1 ) ;
						// A value accepted by FileUtil.IsNameNone restores measure.ini. Any other
						// value keeps only its file name, so "cfg/m.ini" is stored as "m.ini".
						if( FileUtil.IsNameNone(tmpstr)){
							MeasIniFile = MeasIniDefName;
						}
						else{
							MeasIniFile = Path.GetFileName( tmpstr ) ;
						}
						ret = true ;
					}
					break ;
				}
			}
			catch { return ret; }

			return ret ;
		}

		public virtual string ParamToString()
		{
			StringBuilder st = new StringBuilder(128);
			for( int i = 0 ; i < Ptbl.Count ; i ++ )
			{
				string tmp = string.Format("{0,-16} = ", Ptbl[i].Param) ;
				switch( Ptbl[i].ID ) {
				case (int)AlignCfgParamID.FixScaleFile :
					st.AppendFormat( "{0} {1}", tmp, FixScaleFile );
					st.AppendLine();
					break ;
				case (int)AlignCfgParamID.AlignOffset :
					st.AppendFormat( "{0} {1}", tmp, AlignOffset.ToString());
					st.AppendLine();
					break ;
				case (int)AlignCfgParamID.AlignScale :
					st.AppendFormat( "{0} {1}", tmp, AlignScale.ToString() );
					st.AppendLine();
					break ;
				case (int)AlignCfgParamID.AlignRotate :
					st.AppendFormat( "{0} {1}", tmp, AlignRotate.ToString() );
					st.AppendLine();
					break ;
				case (int)AlignCfgParamID.AlignShrink :
					st.AppendFormat( "{0} {1}", tmp, AlignShrink.ToString() );
					st.AppendLine();
					break ;
				case (int)AlignCfgParamID.MeasIniFile :
					st.AppendFormat( "{0} {1}", tmp, Path.GetFileName(MeasIniFile) );
					st.AppendLine();
					break ;
				}
			}
			return st.ToString();
		}

		/// <summary>
		/// Adds per axis, so (1.0, 2.0) and (0.5, -1.0) give (1.5, 1.0). A null argument throws.
		/// </summary>
		static public OblelorXYD AddOffset( OblelorXYD left, OblelorXYD right )
		{
			OblelorXYD ret = new OblelorXYD();
			ret.X = left.X + right.X ;
			ret.Y = left.Y + right.Y ;
			return ret ;
		}
		/// <summary>
		/// Multiplies per axis, so (1.0, 1.0) times (1.02, 0.98) gives (1.02, 0.98).
		/// </summary>
		static public OblelorXYD MultiplyScale( OblelorXYD left, OblelorXYD right )
		{
			OblelorXYD ret = new OblelorXYD();
			ret.X = left.X * right.X ;
			ret.Y = left.Y * right.Y ;
			return ret ;
		}

		/// <summary>
		/// Each component is treated as the tangent of an angle: the two angles are added and the
		/// tangent of the sum is returned, so 0.1 and 0.2 give 0.3 / 0.98 ≈ 0.306. For Y, both
		/// inputs and the result are negated; atan and tan are odd functions, so this yields the
		/// same value as the X formula.
		/// </summary>
		static public OblelorXYD AddRotate( OblelorXYD left, OblelorXYD right )
		{
			OblelorXYD ret = new OblelorXYD();
			ret.X = Math.Tan( Math.Atan(left.X) + Math.Atan(right.X) ) ;
			ret.Y = -Math.Tan( Math.Atan(-left.Y) + Math.Atan(-right.Y) );
			return ret ;
		}


		/// <summary>
		/// Follows the same rules as the mode CopyFrom: null and itself are ignored, pairs are
		/// copied into existing objects, and Ptbl is rebuilt as a new table.
		/// </summary>
		public void CopyFrom( OblelorAlignCfgCorrect src )
		{
			if( src == null || Object.ReferenceEquals(this, src) ) return ;
			FixScaleFile = src.FixScaleFile ;
			AlignOffset.CopyFrom(src.AlignOffset) ;
			AlignScale.CopyFrom(src.AlignScale) ;
			AlignRotate.CopyFrom(src.AlignRotate) ;
			AlignShrink.CopyFrom(src.AlignShrink) ;
			PosAlignOffset.CopyFrom(src.PosAlignOffset) ;
			MeasIniFile = src.MeasIniFile ;
			Ptbl = new OblelorParameters() ;
			for( int i = 0 ; i < src.Ptbl.Count ; i ++ )
			{
				Ptbl.Add( src.Ptbl[i].Param, src.Ptbl[i].ID ) ;
			}
		}
	}
}
