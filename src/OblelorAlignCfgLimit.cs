/*
 * Holds a set of limit values (single ranges, per-mark ranges, a per-cell pitch grid and plain
 * numbers) and moves them to and from recipe text. InitParamTable must run first. It fills Ptbl
 * with the name-to-ID pairs that SetParameter uses to choose a case, and that ParamToString walks
 * to decide which lines it writes and in what order. SetParameter applies one tokenized line whose
 * first token is the setting name, and ParamToString writes lines in the shapes SetParameter
 * accepts. Initialize puts the defaults back, and CopyFrom takes every value and the name table
 * from another instance.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Oblelor.McLibs;

namespace Oblelor.RecipeFile
{
    public class OblelorAlignCfgLimit : OblelorAlignCfgBase
    {
        /// <summary>
        /// Only Max is read by SetParameter and written by ParamToString, so Min stays 0 unless
        /// CopyFrom brings in another value.
        /// </summary>
        public OblelorRangeD ScaleLimit = new OblelorRangeD(0, 0.5);
        /// <summary>
        /// Each of the three mark arrays has four entries, and the constructor fills them. The
        /// constructor, Initialize and CopyFrom all loop to a fixed 4, so a longer array would keep
        /// null slots past index 3.
        /// </summary>
        public OblelorRangeD[] MarkScoreLimit = new OblelorRangeD[4];
        public OblelorRangeD[] MarkScaleLimit = new OblelorRangeD[4];
        /// <summary>
        /// Kept symmetric around zero: SetParameter sets Min to -v and Max to v, and ParamToString
        /// writes only Max.
        /// </summary>
        public OblelorRangeD[] MarkPositionLimit = new OblelorRangeD[4];
        /// <summary>
        /// A grid with one pitch-error range per row and column cell, the size of the
        /// OblelorAlignScaleMatrix grid.
        /// </summary>
        public OblelorRangeD[,] PitchErrorLimit = new OblelorRangeD[OblelorAlignScaleMatrix.MaxRow, OblelorAlignScaleMatrix.MaxCol];
        public OblelorRangeD ScaleXLimit = new OblelorRangeD(0.995, 1.005);
        public OblelorRangeD ScaleYLimit = new OblelorRangeD(0.995, 1.005);
        /// <summary>
        /// ParamToString writes this value with three decimals, so the default 50 appears as
        /// 50.000.
        /// </summary>
        public double ThickMeasLimit = 50;
        /// <summary>
        /// X is read and written under the SameCaptureHeightLength name and Y under
        /// SameCaptureWidthLength, in both SetParameter and ParamToString.
        /// </summary>
        public OblelorXYD SameCaptureLength = new OblelorXYD();
        public double JeLimit = 0.5;
        public double AreaJeLimit = 0.1;
        /// <summary>
        /// Ptbl stays empty until InitParamTable or CopyFrom fills it. While it is empty,
        /// ParamToString has no names to walk and returns an empty string.
        /// </summary>
        public OblelorParameters Ptbl = new OblelorParameters();

        /// <summary>
        /// Every array slot gets its own range object, so in-place edits of Min and Max, or
        /// CopyFrom, touch only one slot. Unlike Initialize, the constructor starts
        /// SameCaptureLength at 0.001 on each axis.
        /// </summary>
        public OblelorAlignCfgLimit()
        {
            for (int i = 0; i < 4; i++)
            {
                MarkScoreLimit[i] = new OblelorRangeD(0.3, 1);
                MarkScaleLimit[i] = new OblelorRangeD(0.9, 1.1);
                MarkPositionLimit[i] = new OblelorRangeD(-2.5, 2.5);
            }
            for (int r = 0; r < OblelorAlignScaleMatrix.MaxRow; r++)
            {
                for (int c = 0; c < OblelorAlignScaleMatrix.MaxCol; c++)
                {
                    PitchErrorLimit[r, c] = new OblelorRangeD(-0.1, 0.1);
                }
            }
            SameCaptureLength.X = 0.001;
            SameCaptureLength.Y = 0.001;
            JeLimit = 0.5;
            AreaJeLimit = 0.1;
        }

        /// <summary>
        /// Registers the twelve names. The order of these calls is the order in which ParamToString
        /// writes its lines.
        /// </summary>
        public override void InitParamTable()
        {
            Ptbl.Add("ScaleLimit", (int)AlignCfgParamID.ScaleLimit);
            Ptbl.Add("MarkScoreLimit", (int)AlignCfgParamID.MarkScoreLimit);
            Ptbl.Add("MarkScaleLimit", (int)AlignCfgParamID.MarkScaleLimit);
            Ptbl.Add("MarkPositionLimit", (int)AlignCfgParamID.MarkPositionLimit);
            Ptbl.Add("PitchErrorLimit", (int)AlignCfgParamID.PitchErrorLimit);
            Ptbl.Add("ScaleXLimit", (int)AlignCfgParamID.ScaleXLimit);
            Ptbl.Add("ScaleYLimit", (int)AlignCfgParamID.ScaleYLimit);
            Ptbl.Add("ThickMeasLimit", (int)AlignCfgParamID.ThickMeasLimit);
            Ptbl.Add("SameCaptureWidthLength", (int)AlignCfgParamID.SameCaptureWidthLength);
            Ptbl.Add("SameCaptureHeightLength", (int)AlignCfgParamID.SameCaptureHeightLength);
            Ptbl.Add("JeLimit", (int)AlignCfgParamID.JeLimit);
            Ptbl.Add("AreaJeLimit", (int)AlignCfgParamID.AreaJeLimit);
        }

        /// <summary>
        /// Restores the constructor's defaults, except that SameCaptureLength goes to 0 here.
        /// ScaleLimit and SameCaptureLength are changed in place, while the mark ranges, pitch
        /// cells and X/Y scale ranges get new objects, so a reference kept to an old range no
        /// longer follows this instance.
        /// </summary>
        public override void Initialize()
        {
            ScaleLimit.Set(0, 0.5);
            for (int i = 0; i < 4; i++)
            {
                MarkScoreLimit[i] = new OblelorRangeD(0.3, 1);
                MarkScaleLimit[i] = new OblelorRangeD(0.9, 1.1);
                MarkPositionLimit[i] = new OblelorRangeD(-2.5, 2.5);
            }
            for (int r = 0; r < OblelorAlignScaleMatrix.MaxRow; r++)
            {
                for (int c = 0; c < OblelorAlignScaleMatrix.MaxCol; c++)
                {
                    PitchErrorLimit[r, c] = new OblelorRangeD(-0.1, 0.1);
                }
            }
            ScaleXLimit = new OblelorRangeD(0.995, 1.005);
            ScaleYLimit = new OblelorRangeD(0.995, 1.005);
            ThickMeasLimit = 50;
            SameCaptureLength.X = 0;
            SameCaptureLength.Y = 0;
            JeLimit = 0.5;
            AreaJeLimit = 0.1;
        }

        /// <summary>
        /// The token count picks the form: a value alone applies to every entry, and leading index
        /// tokens aim at one entry. Returns true only when a value was stored. A null or empty
        /// list, an ID that matches no case, too few tokens, or an exception from parsing or
        /// indexing all return false.
        /// </summary>
        public override bool SetParameter(List<string> token)
        {
            bool bSet = false;
            int count, paramID;
            if (token == null) return bSet;
            count = token.Count;
            if (count <= 0) return bSet;
            paramID = Ptbl.GetParam2ID(token[0]);
            try
            {
                int i, r, c;
                double v, minV, maxV;
                switch (paramID)
                {
                    case (int)AlignCfgParamID.ScaleLimit:
                        if (count >= 2)
                        {
                            // ParseValue is given the setting name along with the value text, and
                            // only the upper bound is stored.
                            OblelorParameterParser.ParseValue(token[0], token[1], out v);
                            ScaleLimit.Max = v;
                            bSet = true;
                        }
                        break;
                    case (int)AlignCfgParamID.MarkScoreLimit:
                        if (count >= 3)
                        {
                            // ParseValueWithIndex gets the whole token list and the last valid
                            // index, 3, and hands back the mark index and the value. Only Min is
                            // set, and Max keeps its value.
                            OblelorParameterParser.ParseValueWithIndex(token, MarkScoreLimit.Length - 1, out i, out v);
                            MarkScoreLimit[i].Min = v;
                            bSet = true;
                        }
                        else if (count == 2)
                        {
                            // With just a value, such as 0.5, every mark's minimum becomes 0.5 and
                            // each maximum stays as it was.
                            v = OblelorParameterParser.GetDouble(token, 1);
                            for (i = 0; i < MarkScoreLimit.Length; i++)
                            {
                                MarkScoreLimit[i].Min = v;
                            }
                            bSet = true;
                        }
                        break;
                    case (int)AlignCfgParamID.MarkScaleLimit:
                        if (count >= 4)
                        {
                            // Four tokens give index, min and max. The index is not range-checked
                            // here, so a value outside 0 to 3 throws at the array access and the
                            // method returns false.
                            i = OblelorParameterParser.GetInteger(token, 1);
                            MarkScaleLimit[i].Min = OblelorParameterParser.GetDouble(token, 2);
                            MarkScaleLimit[i].Max = OblelorParameterParser.GetDouble(token, 3);
                            bSet = true;
                        }
                        else if (count == 3)
                        {
                            // Three tokens apply one min and one max to all four marks.
                            minV = OblelorParameterParser.GetDouble(token, 1);
                            maxV = OblelorParameterParser.GetDouble(token, 2);
                            for (i = 0; i < MarkScaleLimit.Length; i++)
                            {
                                MarkScaleLimit[i].Min = minV;
                                MarkScaleLimit[i].Max = maxV;
                            }
                            bSet = true;
                        }
                        break;
                    case (int)AlignCfgParamID.MarkPositionLimit:
                        if (count >= 3)
                        {
                            // A value of 2.5 gives the indexed mark a window from -2.5 to 2.5.
                            OblelorParameterParser.ParseValueWithIndex(token, MarkPositionLimit.Length - 1, out i, out v);
                            MarkPositionLimit[i].Min = -v;
                            MarkPositionLimit[i].Max = v;
                            bSet = true;
                        }
                        else if (count == 2)
                        {
                            v = OblelorParameterParser.GetDouble(token, 1);
                            for (i = 0; i < MarkPositionLimit.Length; i++)
                            {
                                MarkPositionLimit[i].Min = -v;
                                MarkPositionLimit[i].Max = v;
                            }
                            bSet = true;
                        }
                        break;
                    case (int)AlignCfgParamID.PitchErrorLimit:
                        if (count >= 4)
                        {
                            // Four tokens give a row, a column and a half-width. Five or more give
                            // a row, a column, a min and a max.
                            r = OblelorParameterParser.GetInteger(token, 1);
                            c = OblelorParameterParser.GetInteger(token, 2);
                            // Row MaxRow or column MaxCol passes this check but lies outside the
                            // array. The array access then throws and the catch swallows it.
                            if (r < 0 || r > OblelorAlignScaleMatrix.MaxRow) throw new InvalidValueException("row=" + r);
                            if (c < 0 || c > OblelorAlignScaleMatrix.MaxCol) throw new InvalidValueException("col=" + c);
                            if (count == 4)
                            {
                                // Taking the absolute value keeps the range symmetric: both -0.2
                                // and 0.2 give -0.2 to 0.2 for the cell.
                                v = System.Math.Abs(OblelorParameterParser.GetDouble(token, 3));
                                PitchErrorLimit[r, c].Min = -v;
                                PitchErrorLimit[r, c].Max = v;
                            }
                            else
                            {
                                // This form replaces the cell's range object instead of editing
                                // the existing one.
                                PitchErrorLimit[r, c] = new OblelorRangeD(OblelorParameterParser.GetDouble(token, 3), OblelorParameterParser.GetDouble(token, 4));
                            }
                            bSet = true;
                        }
                        else if (count == 3)
                        {
                            // Three tokens give one min and max for all 22,500 cells (150 by 150).
                            // This is the min, max shape that ParamToString writes for the [0, 0]
                            // line.
                            minV = OblelorParameterParser.GetDouble(token, 1);
                            maxV = OblelorParameterParser.GetDouble(token, 2);
                            for (r = 0; r < OblelorAlignScaleMatrix.MaxRow; r++)
                            {
                                for (c = 0; c < OblelorAlignScaleMatrix.MaxCol; c++)
                                {
                                    PitchErrorLimit[r, c] = new OblelorRangeD(minV, maxV);
                                }
                            }
                            bSet = true;
                        }
                        break;
                    case (int)AlignCfgParamID.ScaleXLimit:
                        if (count >= 3)
                        {
                            ScaleXLimit.Min = OblelorParameterParser.GetDouble(token, 1);
                            ScaleXLimit.Max = OblelorParameterParser.GetDouble(token, 2);
                            bSet = true;
                        }
                        break;
                    case (int)AlignCfgParamID.ScaleYLimit:
                        if (count >= 3)
                        {
                            ScaleYLimit.Min = OblelorParameterParser.GetDouble(token, 1);
                            ScaleYLimit.Max = OblelorParameterParser.GetDouble(token, 2);
                            bSet = true;
                        }
                        break;
                    // A negative value falls back to 50.
                    case (int)AlignCfgParamID.ThickMeasLimit:
                        if (count >= 2)
                        {
                            ThickMeasLimit = OblelorParameterParser.GetDouble(token, 1);
                            if (ThickMeasLimit < 0)
                            {
                                ThickMeasLimit = 50;   // default
                            }
                            bSet = true;
                        }
                        break;
                    case (int)AlignCfgParamID.SameCaptureWidthLength:
                        if (count >= 2)
                        {
                            SameCaptureLength.Y = OblelorParameterParser.GetDouble(token, 1);
                            bSet = true;
                        }
                        break;
                    case (int)AlignCfgParamID.SameCaptureHeightLength:
                        if (count >= 2)
                        {
                            SameCaptureLength.X = OblelorParameterParser.GetDouble(token, 1);
                            bSet = true;
                        }
                        break;
                    case (int)AlignCfgParamID.JeLimit:
                        if (count >= 2)
                        {
                            JeLimit = OblelorParameterParser.GetDouble(token, 1);
                            bSet = true;
                        }
                        break;
                    case (int)AlignCfgParamID.AreaJeLimit:
                        if (count >= 2)
                        {
                            AreaJeLimit = OblelorParameterParser.GetDouble(token, 1);
                            bSet = true;
                        }
                        break;
                }
            }
            catch
            {
                // Each case sets bSet only after its assignments, so any parse or index exception
                // arrives here with bSet still false.
                return bSet;
            }
            return bSet;
        }

        /// <summary>
        /// Writes the settings in Ptbl order, one line each, with the name left-aligned in 16
        /// characters. The pitch grid is written as its [0,0] cell, then each cell that differs
        /// from it, so per-cell values survive a save and reload. The mark score is written with
        /// 2 decimals.
        /// </summary>
        public virtual string ParamToString()
        {
            StringBuilder sb = new StringBuilder(128);
            int i;
            int j;
            string bufProject;

            for (i = 0; i < Ptbl.Count; i++)
            {
                // The name is padded on the right to 16 characters, so JeLimit is followed by nine
                // spaces and then " = ". Each format below adds one more space before the value.
                bufProject = string.Format("{0,-16} = ", Ptbl[i].Param);
                switch (Ptbl[i].ID)
                {
                    case (int)AlignCfgParamID.ScaleLimit:
                        sb.AppendFormat("{0} {1}", bufProject, ScaleLimit.Max.ToString());
                        sb.AppendLine();
                        break;
                    case (int)AlignCfgParamID.MarkScoreLimit:
                        for (j = 0; j < MarkScoreLimit.Length; j++)
                        {
                            sb.AppendFormat("{0} {1}, {2}", bufProject, j, DataToString.DoubleToString(MarkScoreLimit[j].Min, 2));
                            sb.AppendLine();
                        }
                        break;
                    case (int)AlignCfgParamID.MarkScaleLimit:
                        for (j = 0; j < MarkScaleLimit.Length; j++)
                        {
                            sb.AppendFormat("{0} {1}, {2}, {3}", bufProject, j, MarkScaleLimit[j].Min.ToString(), MarkScaleLimit[j].Max.ToString());
                            sb.AppendLine();
                        }
                        break;
                    case (int)AlignCfgParamID.MarkPositionLimit:
                        for (j = 0; j < MarkPositionLimit.Length; j++)
                        {
                            // Only Max is written, because the reader rebuilds Min as its
                            // negative.
                            sb.AppendFormat("{0} {1}, {2}", bufProject, j, MarkPositionLimit[j].Max.ToString());
                            sb.AppendLine();
                        }
                        break;
                    case (int)AlignCfgParamID.PitchErrorLimit:
                        // This base line is the range that every other cell is compared against
                        // below.
                        sb.AppendFormat("{0} {1}, {2}", bufProject, PitchErrorLimit[0, 0].Min.ToString(), PitchErrorLimit[0, 0].Max.ToString());
                        sb.AppendLine();
                        // Cells that differ from [0, 0] follow, one a line, so they survive a reload.
                        for (j = 0; j < PitchErrorLimit.Length; j++)
                        {
                            // The flat index j walks the grid row by row. With MaxCol at 150, j =
                            // 151 gives row 1, column 1. Cell [0, 0] always equals itself and is
                            // never written twice.
                            OblelorRangeD cell = PitchErrorLimit[j / OblelorAlignScaleMatrix.MaxCol, j % OblelorAlignScaleMatrix.MaxCol];
                            if (cell.Min == PitchErrorLimit[0, 0].Min && cell.Max == PitchErrorLimit[0, 0].Max) continue;
                            sb.AppendFormat("{0} {1}, {2}, {3}, {4}", bufProject, j / OblelorAlignScaleMatrix.MaxCol, j % OblelorAlignScaleMatrix.MaxCol, cell.Min.ToString(), cell.Max.ToString());
                            sb.AppendLine();
                        }
                        break;
                    case (int)AlignCfgParamID.ScaleXLimit:
                        sb.AppendFormat("{0} {1}, {2}", bufProject, ScaleXLimit.Min.ToString(), ScaleXLimit.Max.ToString());
                        sb.AppendLine();
                        break;
                    case (int)AlignCfgParamID.ScaleYLimit:
                        sb.AppendFormat("{0} {1}, {2}", bufProject, ScaleYLimit.Min.ToString(), ScaleYLimit.Max.ToString());
                        sb.AppendLine();
                        break;
                    case (int)AlignCfgParamID.ThickMeasLimit:
                        // The "0.000" format writes, for example, 50 as 50.000.
                        sb.AppendFormat("{0} {1}", bufProject, ThickMeasLimit.ToString("0.000"));
                        sb.AppendLine();
                        break;
                    case (int)AlignCfgParamID.SameCaptureWidthLength:
                        sb.AppendFormat("{0} {1}", bufProject, SameCaptureLength.Y.ToString());
                        sb.AppendLine();
                        break;
                    case (int)AlignCfgParamID.SameCaptureHeightLength:
                        sb.AppendFormat("{0} {1}", bufProject, SameCaptureLength.X.ToString());
                        sb.AppendLine();
                        break;
                    case (int)AlignCfgParamID.JeLimit:
                        sb.AppendFormat("{0} {1}", bufProject, JeLimit.ToString());
                        sb.AppendLine();
                        break;
                    case (int)AlignCfgParamID.AreaJeLimit:
                        sb.AppendFormat("{0} {1}", bufProject, AreaJeLimit.ToString());
                        sb.AppendLine();
                        break;
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// The ranges and SameCaptureLength are copied value by value into existing objects.
        /// </summary>
        public virtual void CopyFrom(OblelorAlignCfgLimit src)
        {
            int i, j;
            // Both instances are expected to hold four mark entries. A null src throws at the
            // first access.
            for (i = 0; i < 4; i++)
            {
                MarkScoreLimit[i].CopyFrom(src.MarkScoreLimit[i]);
                MarkScaleLimit[i].CopyFrom(src.MarkScaleLimit[i]);
                MarkPositionLimit[i].CopyFrom(src.MarkPositionLimit[i]);
            }
            // The bounds come from this instance's grid, which has the same fixed 150 by 150 size
            // as src's.
            for (i = 0; i < PitchErrorLimit.GetLength(0); i++)
            {
                for (j = 0; j < PitchErrorLimit.GetLength(1); j++)
                {
                    PitchErrorLimit[i, j].CopyFrom(src.PitchErrorLimit[i, j]);
                }
            }
            ScaleLimit.CopyFrom(src.ScaleLimit);
            ScaleXLimit.CopyFrom(src.ScaleXLimit);
            ScaleYLimit.CopyFrom(src.ScaleYLimit);
            ThickMeasLimit = src.ThickMeasLimit;
            SameCaptureLength.CopyFrom(src.SameCaptureLength);
            JeLimit = src.JeLimit;
            AreaJeLimit = src.AreaJeLimit;
            // Ptbl is rebuilt from src's entries, so the line order ParamToString follows becomes
            // src's. The earlier Ptbl object is dropped, not edited.
            Ptbl = new OblelorParameters();
            for (i = 0; i < src.Ptbl.Count; i++)
            {
                Ptbl.Add(src.Ptbl[i].Param, src.Ptbl[i].ID);
            }
        }
    }
}
