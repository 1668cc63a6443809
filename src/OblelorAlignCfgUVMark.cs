/*
 * Stores a UV marking correction for two sides, index 0 for top and index 1 for bottom, each with
 * a scale, an offset and a rotation held as OblelorXYD values. setParameter reads a line by its
 * name, and ParamToString writes all six back as name = value lines. storeParameters uses
 * ParamToString, and Save makes sure the file ends in .txt.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;

using Oblelor.McLibs;

namespace Oblelor.RecipeFile
{
	/// <summary>
	/// This class implements Recipe Align UVMark info
	/// </summary>
	public class OblelorAlignCfgUVMark : ConfigFile
	{
		/// <summary>
		/// These six names are both the keys setParameter matches and the labels ParamToString
		/// writes, so reading and writing use the same text.
		/// </summary>
		const string ParamTopScale = "TopScale";
		const string ParamTopOffset = "TopOffset";
		const string ParamTopRotate = "TopRotate";
		const string ParamBotScale = "BottomScale";
		const string ParamBotOffset = "BottomOffset";
		const string ParamBotRotate = "BottomRotate";

		public OblelorXYD[] Scale = new OblelorXYD[2];
		public OblelorXYD[] Offset = new OblelorXYD[2];
		public OblelorXYD[] Rotate = new OblelorXYD[2];

		public OblelorAlignCfgUVMark() : base()
		{
			initialize();
		}

        /// <summary>
        /// Defaults are a scale of 1, 1 and zero offset and rotation for both sides; new objects
        /// replace whatever the arrays held.
        /// </summary>
        protected override void initialize()
        {
			for (int i = 0; i < 2; i++)
			{
				Scale[i] = new OblelorXYD(1, 1);
				Offset[i] = new OblelorXYD(0, 0);
				Rotate[i] = new OblelorXYD(0, 0);
			}
		}

		protected override void setParameter(List<string> args)
		{
			if (args == null) return;
			int count = args.Count;
			// A line needs the name plus at least two more tokens; shorter lines return without
			// change, as do names matching none of the six.
			if (count <= 2) return;

			try
			{
				OblelorXYD data = new OblelorXYD();
				OblelorXYD opv = default(OblelorXYD);

				// Each branch first parses from token 1 into data and then picks the stored entry,
				// so a parse error throws before CopyFrom is reached.
				if(CompareString.Lower(ParamTopScale, args[0]))
				{
					OblelorParameterParser.ParseValue(args, 1, ref data);
					opv = Scale[0];
				}
				else if(CompareString.Lower(ParamTopOffset, args[0]))
				{
					OblelorParameterParser.ParseValue(args, 1, ref data);
					opv = Offset[0];
				}
				else if(CompareString.Lower(ParamTopRotate, args[0]))
				{
					OblelorParameterParser.ParseValue(args, 1, ref data);
					opv = Rotate[0];
				}
				else if (CompareString.Lower(ParamBotScale, args[0]))
				{
					OblelorParameterParser.ParseValue(args, 1, ref data);
					opv = Scale[1];
				}
				else if (CompareString.Lower(ParamBotOffset, args[0]))
				{
					OblelorParameterParser.ParseValue(args, 1, ref data);
					opv = Offset[1];
				}
				else if (CompareString.Lower(ParamBotRotate, args[0]))
				{
					OblelorParameterParser.ParseValue(args, 1, ref data);
					opv = Rotate[1];
				}
				else
				{
					return;
				}
				opv.CopyFrom(data);
			}
			catch (Exception e)
			{
				throw e;
			}
		}

		protected override void storeParameters(StreamWriter writer)
		{
			if (writer != null)
			{
				writer.Write(ParamToString());
			}
		}

		/// <summary>
		/// If FileUtil.CheckFileExtension does not accept the path as .txt, the extension is
		/// appended, so out/uv becomes out/uv.txt.
		/// </summary>
		public override void Save(string path)
		{
			string szPath = path;
			string szExt = ".txt";
			if (!FileUtil.CheckFileExtension(path, szExt))
				szPath = szPath + szExt;
			base.Save(szPath);
		}

		public string ParamToString()
		{
			StringBuilder strText = new StringBuilder(64);

			// Values are formatted with ToString(8), and a # line separates the top block from the
			// bottom block.
			strText.AppendFormat("{0} = {1}", ParamTopScale, Scale[0].ToString(8));
			strText.AppendLine();
			strText.AppendFormat("{0} = {1}", ParamTopOffset, Offset[0].ToString(8));
			strText.AppendLine();
			strText.AppendFormat("{0} = {1}", ParamTopRotate, Rotate[0].ToString(8));
			strText.AppendLine();

			strText.AppendLine("#");

			strText.AppendFormat("{0} = {1}", ParamBotScale, Scale[1].ToString(8));
			strText.AppendLine();
			strText.AppendFormat("{0} = {1}", ParamBotOffset, Offset[1].ToString(8));
			strText.AppendLine();
			strText.AppendFormat("{0} = {1}", ParamBotRotate, Rotate[1].ToString(8));
			strText.AppendLine();

			return strText.ToString();
		}
	}
}
