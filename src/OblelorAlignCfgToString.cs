/*
 * Turns an OblelorAlignCfgFile into a text summary. ParamToString returns an empty string when
 * cfgInfo is null; otherwise it joins five section strings in a fixed order: correction, mode,
 * light, limit and mechanical settings. Each section casts cfgInfo to OblelorAlignCfgFile and
 * walks that section's Ptbl in table order. It writes one line per selected ID, combining the
 * name, the caret value and the formatted setting. IDs with no case, or with an empty case, add
 * nothing. A cfgInfo of any other type makes the cast throw InvalidCastException.
 */
using System;
using System.Text;
using System.IO;

using Oblelor.McLibs;
using Values = Oblelor.McLibs.Values;

namespace Oblelor.RecipeFile
{
    public class OblelorAlignCfgToString : OblelorRecipeCfgToString
    {
        public OblelorAlignCfgToString(OblelorAlignCfgFile cfg)
            : base(cfg)
        {
        }

        /// <summary>
        /// The section methods read cfgInfo without checking it, so they are called only after this
        /// null check.
        /// </summary>
        public override string ParamToString()
        {
            string strResult = string.Empty;
            if (cfgInfo == null) return string.Empty;

            strResult += CorrectToString();
            strResult += ModeToString();
            strResult += LightToString();
            strResult += LimitToString();
            strResult += MechaToString();

            return strResult;
        }
        public virtual string CorrectToString()
        {
            StringBuilder szFile = new StringBuilder(256);
            OblelorAlignCfgCorrect correct = ((OblelorAlignCfgFile)cfgInfo).Correct;
            OblelorParameters t = correct.Ptbl;

            for (int i = 0; i < t.Count; i++)
            {
                // strParam already holds the name followed by the caret, so each case only appends
                // the value and any unit.
                string strParam = string.Format("{0} {1}", t[i].Param, caret);
                switch (t[i].ID)
                {
                    case (int)OblelorAlignParamDef.FixScaleMatric:
                        // The format string has two placeholders, so the trailing caret argument
                        // is not written.
                        szFile.AppendFormat("{0} {1}", strParam, correct.FixScaleFile, caret);
                        szFile.AppendLine();
                        break;
                    case (int)OblelorAlignParamDef.AlignCorrectOffset:
                        // Offset and shrink get a "mm" suffix; scale and angle are written without
                        // units.
                        szFile.AppendFormat("{0} {1} mm", strParam, correct.AlignOffset.ToString());
                        szFile.AppendLine();
                        break;
                    case (int)OblelorAlignParamDef.AlignCorrectScale:
                        szFile.AppendFormat("{0} {1}", strParam, correct.AlignScale.ToString());
                        szFile.AppendLine();
                        break;
                    case (int)OblelorAlignParamDef.AlignCorrectAngle:
                        szFile.AppendFormat("{0} {1}", strParam, correct.AlignRotate.ToString());
                        szFile.AppendLine();
                        break;
                    case (int)OblelorAlignParamDef.AlignCorrectShrink:
                        szFile.AppendFormat("{0} {1} mm", strParam, correct.AlignShrink.ToString());
                        szFile.AppendLine();
                        break;
                    case (int)OblelorAlignParamDef.AlignMeasIniFile:
                        // Only the file name is printed, without its folder: a MeasIniFile of
                        // C:\Recipes\meas.ini shows as meas.ini.
                        szFile.AppendFormat("{0} {1}", strParam, Path.GetFileName(correct.MeasIniFile));
                        szFile.AppendLine();
                        break;
                    default:
                        break;
                }
            }

            string strResult = szFile.ToString();
            szFile = null;
            return strResult;

        }
        /// <summary>
        /// Some IDs are matched only to be skipped, so these never appear in the summary:
        /// AlignStandbyFirst, AlignStandAutoFirst, AlignBCR2, ModeDcs, ModeAlignClass,
        /// AlignStageCheckOffset and AlignPatternAlgorithm.
        /// </summary>
        public virtual string ModeToString()
        {
            StringBuilder szFile = new StringBuilder(256);

            OblelorAlignCfgMode m = ((OblelorAlignCfgFile)cfgInfo).Mode;
            OblelorParameters t = m.Ptbl;

            for (int i = 0; i < t.Count; i++)
            {
                string strParam = string.Format("{0} {1}", t[i].Param, caret);
                switch (t[i].ID)
                {
                    case (int)OblelorAlignParamDef.AlignStandbyFirst:
                    case (int)OblelorAlignParamDef.AlignStandAutoFirst:
                    case (int)OblelorAlignParamDef.AlignBCR2:
                        break;
                    case (int)OblelorAlignParamDef.AlignModeMethod:
                        // The alignment method is set off by an empty line before it and ends with
                        // its own line break. An AlignType with no branch below writes only the
                        // two line breaks and no name at all.
                        szFile.AppendLine();
                        if (m.AlignType == Values.AlignType.RectCMM)
                        {
                            // RectCMM is shown as Rectangle and LaminateCMM as Parallelogram; the
                            // other listed types print fixed labels, except Advanced, which prints
                            // its own enum name.
                            szFile.AppendFormat("{0} Rectangle", strParam);
                        }
                        else if (m.AlignType == Values.AlignType.LaminateCMM)
                        {
                            szFile.AppendFormat("{0} Parallelogram", strParam);
                        }
                        else if (m.AlignType == Values.AlignType.Advanced)
                        {
                            // The enum name is lowercased, so Advanced appears as advanced.
                            szFile.AppendFormat("{0} {1}", strParam, m.AlignType.ToString().ToLower());
                        }
                        else if (m.AlignType == Values.AlignType.UV_Marking)
                        {
                            szFile.AppendFormat("{0} UV marking (Two point alignment)", strParam);
                        }
                        else if (m.AlignType == Values.AlignType.Trapezoid)
                        {
                            szFile.AppendFormat("{0} Trapezoid", strParam);
                        }
                        else if (m.AlignType == Values.AlignType.DieByDie)
                        {
                            szFile.AppendFormat("{0} DieByDie", strParam);
                        }
                        else if (m.AlignType == Values.AlignType.Edge)
                        {
                            szFile.AppendFormat("{0} Edge", strParam);
                        }
                        szFile.AppendLine();
                        break;
                    case (int)OblelorAlignParamDef.ModeAutoMagScale:
                        // ToString().ToLower() prints the value's text in lower case, so a boolean
                        // prints as true or false rather than True or False.
                        szFile.AppendFormat("{0} {1}", strParam, m.AutoScale.ToString().ToLower());
                        szFile.AppendLine();
                        break;
                    case (int)OblelorAlignParamDef.AlignModeScaleType:
                        szFile.AppendFormat("{0} {1}", strParam, m.ScaleType.ToString().ToLower());
                        szFile.AppendLine();
                        break;
                    case (int)OblelorAlignParamDef.ModeDcs:
                        break;
                    case (int)OblelorAlignParamDef.ModeAlignClass:
                    case (int)OblelorAlignParamDef.AlignStageCheckOffset:
                        break;
                    case (int)OblelorAlignParamDef.ModeP3AlignEnable:
                        szFile.AppendFormat("{0} {1}", strParam, m.P3AlignEnable.ToString().ToLower());
                        szFile.AppendLine();
                        break;
                    case (int)OblelorAlignParamDef.AlignPatternAlgorithm:
                        break;
                    default:
                        break;
                }
            }

            string strResult = szFile.ToString();
            szFile = null;
            return strResult;
        }
        /// <summary>
        /// Only the six ring and vertical lights are written, each under its table name with
        /// [CH1-4] appended. The coaxial, transmitted and pre-align lights, the position, flash
        /// times, camera scale values and dimmer files fall to the default case and are left out.
        /// </summary>
        public virtual string LightToString()
        {
            StringBuilder szFile = new StringBuilder(256);
            OblelorAlignCfgLight light = ((OblelorAlignCfgFile)cfgInfo).Light;
            OblelorParameters t = light.Ptbl;

            for (int i = 0; i < t.Count; i++)
            {
                string strParam = string.Format("{0}", t[i].Param);
                strParam += "[CH1-4]";
                switch (t[i].ID)
                {
                    case (int)OblelorAlignParamDef.AlignRingLight:
                        // The name and the caret are handed to LightInfo.ToString, which produces
                        // the whole line for that light.
                        szFile.AppendFormat("{0}", light.AlignRingLight.ToString(strParam, caret));
                        szFile.AppendLine();
                        break;
                    case (int)OblelorAlignParamDef.AlignVertLight:
                        szFile.AppendFormat("{0}", light.AlignVertLight.ToString(strParam, caret));
                        szFile.AppendLine();
                        break;
                    case (int)OblelorAlignParamDef.ScaleRingLight:
                        szFile.AppendFormat("{0}", light.ScaleRingLight.ToString(strParam, caret));
                        szFile.AppendLine();
                        break;
                    case (int)OblelorAlignParamDef.ScaleVertLight:
                        szFile.AppendFormat("{0}", light.ScaleVertLight.ToString(strParam, caret));
                        szFile.AppendLine();
                        break;
                    case (int)OblelorAlignParamDef.AlignRingLight2:
                        szFile.AppendFormat("{0}", light.AlignRingLight2.ToString(strParam, caret));
                        szFile.AppendLine();
                        break;
                    case (int)OblelorAlignParamDef.ScaleRingLight2:
                        szFile.AppendFormat("{0}", light.ScaleRingLight2.ToString(strParam, caret));
                        szFile.AppendLine();
                        break;
                    default:
                        break;
                }
            }

            string strResult = szFile.ToString();
            szFile = null;
            return strResult;
        }
        /// <summary>
        /// Each format builds the name and caret itself, as there is no shared strParam here.
        /// Per-channel limits write one line per array element, numbered from 1. Scale X and Y
        /// limits write a single Min, Max pair.
        /// </summary>
        public virtual string LimitToString()
        {
            StringBuilder szFile = new StringBuilder(256);
            OblelorAlignCfgLimit limit = ((OblelorAlignCfgFile)cfgInfo).Limit;
            OblelorParameters t = limit.Ptbl;

            for (int i = 0; i < t.Count; i++)
            {
                switch (t[i].ID)
                {
                    case (int)OblelorAlignParamDef.MarkScoreLimit:
                        // The number of lines follows MarkScoreLimit.Length rather than a fixed
                        // count, and the first line is labelled [CH-1]. Only Min is shown,
                        // formatted by DataToString.DoubleToString with 2 as its second argument.
                        for (int c = 0; c < limit.MarkScoreLimit.Length; c++)
                        {
                            szFile.AppendFormat("{0} [CH-{1}] {2} {3}", t[i].Param, c + 1, caret, DataToString.DoubleToString(limit.MarkScoreLimit[c].Min, 2));
                            szFile.AppendLine();
                        }
                        break;
                    case (int)OblelorAlignParamDef.MarkScaleLimit:
                        for (int c = 0; c < limit.MarkScaleLimit.Length; c++)
                        {
                            // Scale limits show Min then Max, separated by a comma.
                            szFile.AppendFormat("{0} [CH-{1}] {2} {3}, {4}", t[i].Param, c + 1, caret, limit.MarkScaleLimit[c].Min.ToString(), limit.MarkScaleLimit[c].Max.ToString());
                            szFile.AppendLine();
                        }
                        break;
                    case (int)OblelorAlignParamDef.MarkPositionLimit:
                        for (int c = 0; c < limit.MarkPositionLimit.Length; c++)
                        {
                            // Position limits show only Max, followed by mm.
                            szFile.AppendFormat("{0} [CH-{1}] {2} {3} mm", t[i].Param, c + 1, caret, limit.MarkPositionLimit[c].Max.ToString());
                            szFile.AppendLine();
                        }
                        break;
                    case (int)OblelorAlignParamDef.MarkRotateLimit:
                        // MarkRotateLimit is matched but writes nothing.
                        break;
                    case (int)OblelorAlignParamDef.ScaleXLimit:
                        szFile.AppendFormat("{0} {1} {2}, {3}", t[i].Param, caret, limit.ScaleXLimit.Min.ToString(), limit.ScaleXLimit.Max.ToString());
                        szFile.AppendLine();
                        break;
                    case (int)OblelorAlignParamDef.ScaleYLimit:
                        szFile.AppendFormat("{0} {1} {2}, {3}", t[i].Param, caret, limit.ScaleYLimit.Min.ToString(), limit.ScaleYLimit.Max.ToString());
                        szFile.AppendLine();
                        break;
                    default:
                        break;
                }
            }

            string strResult = szFile.ToString();
            szFile = null;
            return strResult;
        }
        /// <summary>
        /// Offset values get an mm suffix, LED on time gets sec and LED power gets mA; scale and
        /// rotation are written without units, and MechaMarkLocation and MechaMarkLocation2 write
        /// nothing.
        /// </summary>
        public virtual string MechaToString()
        {
            StringBuilder szFile = new StringBuilder(256);
            OblelorAlignCfgMecha mecha = ((OblelorAlignCfgFile)cfgInfo).Mecha;
            OblelorParameters t = mecha.Ptbl;

            for (int i = 0; i < t.Count; i++)
            {
                string strParam = string.Format("{0} {1}", t[i].Param, caret);
                switch (t[i].ID)
                {
                    case (int)OblelorAlignParamDef.MechaMarkOffset:
                        szFile.AppendFormat("{0} {1} mm", strParam, mecha.StaticOffset.ToString());
                        szFile.AppendLine();
                        break;
                    case (int)OblelorAlignParamDef.MechaMarkScale:
                        szFile.AppendFormat("{0} {1}", strParam, mecha.StaticScale.ToString());
                        szFile.AppendLine();
                        break;
                    case (int)OblelorAlignParamDef.MechaMarkRotate:
                        szFile.AppendFormat("{0} {1}", strParam, mecha.StaticRotate.ToString());
                        szFile.AppendLine();
                        break;
                    case (int)OblelorAlignParamDef.MechaMarkLocation:
                    case (int)OblelorAlignParamDef.MechaMarkLocation2:
                        break;
                    case (int)OblelorAlignParamDef.MechaSystemScaleXSetup:
                        szFile.AppendFormat("{0} {1}", strParam, mecha.CamScaleFile);
                        szFile.AppendLine();
                        break;
                    case (int)OblelorAlignParamDef.MechaLedMarkFile:
                        // This line does not use the table name; it always starts with the label
                        // MarkingFile, followed by the caret and the file.
                        szFile.AppendFormat("MarkingFile {0} {1}", caret, mecha.LedMarkFile);
                        szFile.AppendLine();
                        break;
                    case (int)OblelorAlignParamDef.MechaLedPosTime:
                        szFile.AppendFormat("{0} {1} sec", strParam, mecha.PosLedOnTime);
                        szFile.AppendLine();
                        break;
                    case (int)OblelorAlignParamDef.MechaLedPosPower:
                        szFile.AppendFormat("{0} {1} mA", strParam, mecha.PosLedPower);
                        szFile.AppendLine();
                        break;
                    default:
                        break;
                }
            }

            string strResult = szFile.ToString();
            szFile = null;
            return strResult;
        }
    }
}
