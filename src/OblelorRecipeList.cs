/*
 * Lists recipe files: the base list gathers *.xcf matches, entries failing the .xcf extension
 * check are removed, and the count is returned, 0 if none, -1 on any exception.
 */
using System ;

using Oblelor.McLibs;
using Oblelor.McLibs.Values ;

namespace Oblelor.RecipeFile
{
	public class OblelorRecipeList : OblelorConfigList
	{
		public OblelorRecipeList( ) : base()
		{
		}
		public override int GetList( string path )
		{
			try
			{
				string mask = "*.xcf" ;
				base.GetList( path, mask ) ;

				if( files == null || files.Count <= 0 ) return 0 ;
				// Walking backwards means RemoveAt never skips an entry.
				for( int i = files.Count-1 ; i >= 0 ; i-- ){
					if( !FileUtil.CheckFileExtension((string)files[i], ".xcf")) files.RemoveAt(i) ;
				}
				return files.Count ;
			}
			catch
			{
				return -1 ;
			}
		}
	}
}
