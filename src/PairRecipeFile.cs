/*
 * Holds a Top and a Bottom recipe name that are read from and written to an .xcf text file of
 * Name=value lines. Read parses the file into recipeName and then lets the environment settings
 * copy one side over the other. Save writes both names back, and ToRmsListString turns them into
 * prefixed strings without the .xcf extension. Unset names are held as "none".
 */
using System ;
using System.Text ;
using System.IO;
using System.Collections.Generic;

using Oblelor.McLibs ;

namespace Oblelor.RecipeFile
{
	public class PairRecipeFile
	{
		public const int MaxNameTbl = 2 ;
		string myName ;
		string errMsg ;

		string[] recipeName = null ;
		string[] paramItem = {"Top", "Bottom"} ;

		public PairRecipeFile()
		{
			// The array must exist before Initialize, which writes "none" into each slot.
			recipeName = new string[MaxNameTbl] ;
			Initialize() ;
			myName = string.Empty ;
			errMsg = string.Empty ;
		}

		public void Initialize()
		{
			for( int i = 0 ; i < MaxNameTbl ; i ++ ) recipeName[i] = "none" ;
		}

		/// <summary>
		/// Returns false with ErrMsg set when the file cannot be read or a line has an unknown key.
		/// In that case names set by earlier lines stay changed and myName stays empty. Lines with
		/// fewer than two tokens are skipped, so a bare "Top" changes nothing.
		/// </summary>
		public bool Read( string fname )
		{
			myName = string.Empty ;
			errMsg = string.Empty ;

			char[] delimiter = { '=', ',', '\n', '\t', '\r' } ;
			string inLine;
			int count ;
			List<string> token = null ;
			string retStr = null ;
			try
			{
				using ( StreamReader sr = new StreamReader( fname ))
				{
					while( (inLine = sr.ReadLine()) != null )
					{
						// コメント、空白を取り除く
						token = OblelorStringToken.StrToken( inLine, delimiter ) ;
						if( token == null ) { continue ; }
						if(( count = token.Count ) <= 1 ){ token = null ; continue ; }

						// パラメータを処理する
						if( CompareString.Lower(token[0],paramItem[0])){
							OblelorParameterParser.ParseValue( token[0], token[1], out retStr ) ;
							recipeName[0] = retStr ;
						}
						else if( CompareString.Lower(token[0],paramItem[1])){
							OblelorParameterParser.ParseValue( token[0], token[1], out retStr ) ;
							recipeName[1] = retStr ;
						}
						else{
							throw new InvalidValueException("パラメータに誤りがあります。("+ inLine + ")" ) ;
						}
						token = null ;
					}
					sr.Close() ;
				}
				myName = (string)fname.Clone() ;
			}
			catch( Exception excp )
			{
				errMsg = excp.Message ;
				return false ;
			}

			OblelorEnvParamEDi param = new OblelorEnvParamEDi();
			// When both only-top and only-bottom are set, Bottom first takes Top and then Top
			// takes that same value, so both end as the Top name. A failure here keeps the names
			// from the file, stores the message and still returns true.
			try
			{
				param.Read() ;
				if(param.IsActiveOnlyTop)
				{
					recipeName[1] = recipeName[0];
				}
				if(param.IsActiveOnlyBot)
				{
					recipeName[0] = recipeName[1];
				}
			}
			catch( Exception excp )
			{
				errMsg = excp.Message ;
				return true;
			}
			finally
			{
				param = null;
			}

			return true;
		}
		/// <summary>
		/// True only for the two slots of recipeName.
		/// </summary>
		bool CheckIndex( int idx )
		{
			if( idx == 0 || idx == 1 ) return true ;
			else                       return false ;
		}
		/// <summary>
		/// Null or empty values become "none", so the getters never return an empty name.
		/// </summary>
		void SetName( ref string refname, string value )
		{
			if( value == null || value.Length <= 0 ) refname = "none" ;
			else                                     refname = value ;
		}

		public string TopName
		{
			get { return recipeName[0] ; }
			set { SetName( ref recipeName[0], value ) ; }
		}
		public string BottomName
		{
			get { return recipeName[1] ; }
			set { SetName( ref recipeName[1], value ) ; }
		}

		public override string ToString()
		{
			StringBuilder st = new StringBuilder(1024) ;
			st.AppendLine("My Name="+ myName ) ;
			st.AppendLine("  Top name=" + recipeName[0] ) ;
			st.AppendLine("  Bot name=" + recipeName[1] ) ;
			return st.ToString();
		}
		public string ErrMsg { get { return errMsg ; }}

		/// <summary>
		/// Adds .xcf to the file name and to each written name when it is missing, so a TopName of
		/// "none" is written as "Top=none.xcf".
		/// </summary>
		public void Save( string fname )
		{
			if( string.IsNullOrEmpty(fname) ) throw new BadFileNameException( "File name is null" ) ;

			if( !FileUtil.CheckFileExtension(fname, ".xcf")) fname += ".xcf" ;

			try
			{
				using ( StreamWriter sw = new StreamWriter( fname ))
				{
					sw.Write( paramItem[0] + "=" + recipeName[0] ) ;
					if( !FileUtil.CheckFileExtension(recipeName[0], ".xcf")) sw.Write( ".xcf" ) ;
					sw.WriteLine() ;
					sw.Write( paramItem[1] + "=" + recipeName[1] ) ;
					if( !FileUtil.CheckFileExtension(recipeName[1], ".xcf")) sw.Write( ".xcf" ) ;
					sw.WriteLine() ;
				}
			}
			catch( Exception excp )
			{
				throw excp ;
			}
		}

		/// <summary>
		/// suff must hold at least two entries, which become the Top and Bottom prefixes. A name
		/// that passes the .xcf check loses its folder and extension, so "rec/a.xcf" with prefix
		/// "T" gives "T=a". Other names are written unchanged.
		/// </summary>
		public  List<string> ToRmsListString( string[] suff )
		{
			List<string> list = new List<string>() ;
			string tmpS = string.Empty ;
			string[] prefix = new string[2] ;

			for( int i = 0 ; i < 2 ; i++ )
			{
				prefix[i] = suff[i] ;
			}

			if( FileUtil.CheckFileExtension(recipeName[0], ".xcf"))
			{
				tmpS = prefix[0] + "=" + Path.GetFileNameWithoutExtension(recipeName[0]) ;
			}
			else
			{
				tmpS = prefix[0] + "=" + recipeName[0] ;
			}
			list.Add( tmpS );
			if( FileUtil.CheckFileExtension(recipeName[1], ".xcf"))
			{
				tmpS = prefix[1] + "=" + Path.GetFileNameWithoutExtension(recipeName[1]) ;
			}
			else
			{
				tmpS = prefix[1] + "=" + recipeName[1] ;
			}
			list.Add( tmpS );

			return list ;
		}
	}
}
