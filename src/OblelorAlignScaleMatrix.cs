/*
 * Keeps a fixed 150 by 150 grid of adjustment entries, each with a scale, an offset and a
 * rotation, and stores the grid as text through the ConfigFile base. setParameter takes one
 * tokenized line naming the quantity, row and column and writes the parsed XY value into that
 * cell. ParamToString writes every cell back as three lines, and storeParameters hands that text
 * to the writer during Save.
 */
using Oblelor.McLibs;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Oblelor.RecipeFile
{
    public class OblelorAlignScaleMatrix : ConfigFile
    {
        private const string ParamScale = "Scale";
        private const string ParamOffset = "Offset";
        private const string ParamRotate = "Rotate";

        /// <summary>
        /// These bounds also size PitchErrorLimit in OblelorAlignCfgLimit, so changing them changes
        /// that grid too.
        /// </summary>
        public const int MaxRow = 150;
        public const int MaxCol = 150;

        public AlignAdjParams[,] AdjParams = new AlignAdjParams[MaxRow, MaxCol];

        public OblelorAlignScaleMatrix()
        {
            // Every cell must hold an object before setParameter or ParamToString touches it,
            // since both read cells without a null check.
            initialize();
        }

        protected override void initialize()
        {
            int r, c;

            for (r = 0; r < MaxRow; r++)
            {
                for (c = 0; c < MaxCol; c++)
                {
                    // Each cell gets its own AlignAdjParams, reset to its defaults.
                    AdjParams[r, c] = new AlignAdjParams();
                    AdjParams[r, c].Initialize();
                }
            }
        }

        protected override void setParameter(List<string> args)
        {
            if (args == null) return;

            int count = args.Count;
            // Lines of four tokens or fewer are dropped without error. A usable line has the name,
            // the row, the column, and value tokens from index 3 on.
            if (count <= 4) return;

            OblelorXYD v = new OblelorXYD();
            int row = 0;
            int col = 0;
            try
            {
                row = OblelorParameterParser.GetInteger(args, 1);
                col = OblelorParameterParser.GetInteger(args, 2);
                // Only the row is range-checked here. A column outside 0 to 149 fails at the array
                // access instead, and either exception reaches the caller.
                if (row < 0 || row >= MaxRow) throw new Exception("Illegal row or col row=" + args[1] + ", col=" + args[2]);
                // A name that matches none of the three constants leaves the grid unchanged.
                if (CompareString.Lower(ParamScale, args[0]))
                {
                    OblelorParameterParser.ParseValue(args, 3, ref v);
                    AdjParams[row, col].SetScale(v);
                }
                else if (CompareString.Lower(ParamOffset, args[0]))
                {
                    OblelorParameterParser.ParseValue(args, 3, ref v);
                    AdjParams[row, col].SetOffset(v);
                }
                else if (CompareString.Lower(ParamRotate, args[0]))
                {
                    OblelorParameterParser.ParseValue(args, 3, ref v);
                    AdjParams[row, col].SetRotate(v);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        protected override void storeParameters(StreamWriter writer)
        {
            if (writer != null)
            {
                writer.Write(ParamToString());
            }
        }

        public override void Save(string path)
        {
            string buf = path;
            string ext = ".txt";
            // A path such as recipe becomes recipe.txt when CheckFileExtension reports that the
            // extension is missing.
            if (!FileUtil.CheckFileExtension(path, ext)) buf += ext;
            base.Save(buf);
        }

        public string ParamToString()
        {
            StringBuilder sb = new StringBuilder(64);
            // Rows are the outer loop and columns the inner. 22,500 cells times three lines gives
            // 67,500 lines, and each line carries its row and column so that setParameter can
            // place it.
            for (int i = 0; i < MaxRow; i++)
            {
                for (int j = 0; j < MaxCol; j++)
                {
                    sb.AppendFormat("{0} = {1}, {2}, {3}", ParamScale, i, j, AdjParams[i,j].ScaleToString(8));
                    sb.AppendLine();
                    sb.AppendFormat("{0} = {1}, {2}, {3}", ParamOffset, i, j, AdjParams[i,j].OffsetToString(8));
                    sb.AppendLine();
                    sb.AppendFormat("{0} = {1}, {2}, {3}", ParamRotate, i, j, AdjParams[i,j].RotateToString(8));
                    sb.AppendLine();
                }
            }
            return sb.ToString();
        }
    }
}
