/*
 * Holds the alignment lighting settings of a recipe: per-light channel values kept in LightInfo
 * objects, a high or low light position, six flash times, per-index camera scale exposure,
 * brightness and contrast, and two dimmer file names. InitParamTable fills Ptbl with parameter
 * names and their OblelorAlignParamDef IDs. SetParameter resolves a line's first token through
 * Ptbl and writes the value into the matching field. ParamToString walks the same table to print
 * each value back. Initialize resets the values but not Ptbl, so InitParamTable has to run before
 * names can be resolved or printed. CopyFrom copies another instance, including its table.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Oblelor.McLibs;
using Oblelor.McLibs.Values;

namespace Oblelor.RecipeFile
{
	/// <summary>
	/// This class implements Recipe Align Light Information 
	/// </summary>
	public class OblelorAlignCfgLight : OblelorAlignCfgBase
	{
        // Normal Condition
        public LightInfo AlignVertLight = new LightInfo();
        public LightInfo AlignRingLight = new LightInfo();
        public LightInfo AlignRingLight2 = new LightInfo();
        public LightInfo ScaleVertLight = new LightInfo();
        public LightInfo ScaleRingLight = new LightInfo();
        public LightInfo ScaleRingLight2 = new LightInfo();
        /// <summary>
        /// Set from the second token of a RingDimmerFile line through
        /// OblelorParameterParser.GetString and printed unchanged; Initialize sets it to empty.
        /// </summary>
        public string RingDimmerFile;

        public LightPosition LightPosition = LightPosition.High;
        /// <summary>
        /// Six slots: indexes 0 to 2 hold the FlashTimeAlignMark entries 0 to 2, and indexes 3 to 5
        /// hold the FlashTimeCameraScale entries 0 to 2, as SetParameter and ParamToString map
        /// them.
        /// </summary>
        public int[] FlashTime = new int[6] {0, 0, 0, 0, 0, 0};
        /// <summary>
        /// Maps each parameter name to its OblelorAlignParamDef ID. The order of entries is the
        /// order ParamToString prints in, and CopyFrom replaces the whole table with one rebuilt
        /// from the source.
        /// </summary>
        public OblelorParameters Ptbl = new OblelorParameters();

        public LightInfo AlignCoaxialLight = new LightInfo();
        public LightInfo ScaleCoaxialLight = new LightInfo();
        public LightInfo AlignTransmittedLight = new LightInfo();

        /// <summary>
        /// Four entries each, addressed 0 to 3 by the second token of their SetParameter line;
        /// Initialize sets every entry to -1 and ParamToString prints all four.
        /// </summary>
        public double[] CameraScaleExposure = new double[4];
        public double[] CameraScaleBrightness = new double[4];
        public double[] CameraScaleContrast = new double[4];

		public LightInfo PreAlignLight = new LightInfo();
		public string PreDimmerFile;

		#region Initialize
		/// <summary>
		/// Only the field initializers run here; neither InitParamTable nor Initialize is called,
		/// so the table has no entries until a caller fills it.
		/// </summary>
		public OblelorAlignCfgLight()
        {
        }

        /// <summary>
        /// The text name AlignRingLight3 is registered under the AlignRingLightAdv ID, so lookups
        /// by that name return that ID. The order of these Add calls sets the order of lines in
        /// ParamToString.
        /// </summary>
        public override void InitParamTable()
        {
            // Normal
            Ptbl.Add("AlignRingLight", (int)OblelorAlignParamDef.AlignRingLight);
            Ptbl.Add("AlignVertLight", (int)OblelorAlignParamDef.AlignVertLight);
            Ptbl.Add("ScaleRingLight", (int)OblelorAlignParamDef.ScaleRingLight);
            Ptbl.Add("ScaleVertLight", (int)OblelorAlignParamDef.ScaleVertLight);
            Ptbl.Add("AlignRingLight2", (int)OblelorAlignParamDef.AlignRingLight2);
            Ptbl.Add("ScaleRingLight2", (int)OblelorAlignParamDef.ScaleRingLight2);
            Ptbl.Add("AlignRingLight3", (int)OblelorAlignParamDef.AlignRingLightAdv);
            Ptbl.Add("LightPosition", (int)OblelorAlignParamDef.LightPosition);
            Ptbl.Add("RingDimmerFile", (int)OblelorAlignParamDef.RingDimmerFile);
            Ptbl.Add("FlashTimeCameraScale", (int)OblelorAlignParamDef.FlashTimeCameraScale);
            Ptbl.Add("FlashTimeAlignMark", (int)OblelorAlignParamDef.FlashTimeAlignMark);
            Ptbl.Add("AlignCoaxialLight", (int)OblelorAlignParamDef.AlignCoaxLight);
            Ptbl.Add("ScaleCoaxialLight", (int)OblelorAlignParamDef.ScaleCoaxLight);
            Ptbl.Add("AlignTransmittedLight", (int)OblelorAlignParamDef.AlignTransmLight);
            Ptbl.Add("CameraScaleExposure", (int)OblelorAlignParamDef.CameraScaleExposure);
            Ptbl.Add("CameraScaleBrightness", (int)OblelorAlignParamDef.CameraScaleBrightness);
            Ptbl.Add("CameraScaleContrast", (int)OblelorAlignParamDef.CameraScaleContrast);

			Ptbl.Add("PreAlignLight", (int)OblelorAlignParamDef.PreAlignLight);
			Ptbl.Add("PreDimmerFile", (int)OblelorAlignParamDef.PreDimmerFile);
        }

        /// <summary>
        /// Resets all ten LightInfo fields through their own Initialize, clears all six flash
        /// times, puts the light position back to High and sets the camera scale entries to -1;
        /// Ptbl is left as it is.
        /// </summary>
        public override void Initialize()
        {
            AlignRingLight.Initialize();
            AlignVertLight.Initialize();
            ScaleRingLight.Initialize();
            ScaleVertLight.Initialize();
            AlignRingLight2.Initialize();
            ScaleRingLight2.Initialize();

            // Spx
            AlignCoaxialLight.Initialize();
            ScaleCoaxialLight.Initialize();
            AlignTransmittedLight.Initialize();

            RingDimmerFile = string.Empty;
            LightPosition = LightPosition.High;
            Array.Clear(FlashTime, 0, FlashTime.Length);
            // The bound 4 matches the length of the three camera scale arrays, which are refilled
            // in place rather than reallocated.
            for (int i = 0; i < 4; i++)
            {
                CameraScaleExposure[i] = -1d;
                CameraScaleBrightness[i] = -1d;
                CameraScaleContrast[i] = -1d;
            }

			PreAlignLight.Initialize();
			PreDimmerFile = string.Empty;
        }
        #endregion
		#region SetParameter
		/// <summary>
		/// Applies one tokenized recipe line, with token[0] as the parameter name. Light parameters
		/// only pick a LightInfo in the switch and then go to the count-based setters below; every
		/// other parameter is handled inside its case and returns there. Returns false for a null
		/// or empty list, an ID that matches no case, or too few tokens; parse errors are thrown to
		/// the caller.
		/// </summary>
		public override bool SetParameter(List<string> token)
        {
            bool bResult = false;
            if (token == null) return bResult;

            int param_count = token.Count;
            if (param_count <= 0) return bResult;   // nothing setup!! (default)
            // Names are resolved only through Ptbl, and the ID it returns alone decides the branch
            // below.
            int id = Ptbl.GetParam2ID(token[0]);

            try
            {
                LightInfo pli;
                switch (id)
                {
                    // AlignVertLightAdv shares this target, so either ID writes into
                    // AlignVertLight.
                    case (int)OblelorAlignParamDef.AlignVertLight:
                    case (int)OblelorAlignParamDef.AlignVertLightAdv:
                        pli = AlignVertLight;
                        break;
                    case (int)OblelorAlignParamDef.AlignRingLight:
                        pli = AlignRingLight;
                        break;
                    case (int)OblelorAlignParamDef.AlignRingLight2:
                        pli = AlignRingLight2;
                        break;
                    case (int)OblelorAlignParamDef.ScaleVertLight:
                        pli = ScaleVertLight;
                        break;
                    case (int)OblelorAlignParamDef.ScaleRingLight:
                        pli = ScaleRingLight;
                        break;
                    case (int)OblelorAlignParamDef.ScaleRingLight2:
                        pli = ScaleRingLight2;
                        break;
                    case (int)OblelorAlignParamDef.AlignCoaxLight:
                        pli = AlignCoaxialLight;
                        break;
                    case (int)OblelorAlignParamDef.ScaleCoaxLight:
                        pli = ScaleCoaxialLight;
                        break;
                    case (int)OblelorAlignParamDef.AlignTransmLight:
                        pli = AlignTransmittedLight;
                        break;

					case (int)OblelorAlignParamDef.PreAlignLight:
						pli = PreAlignLight;
						break;

					case (int)OblelorAlignParamDef.LightPosition:
                        // A missing value, or one that is neither high nor low, leaves
                        // LightPosition unchanged and returns false. Enum.Parse is called with
                        // ignoreCase set to true.
                        if (token.Count >= 2 && (CompareString.Lower(token[1], "high") || CompareString.Lower(token[1], "low")))
                        {
                            LightPosition = (LightPosition)Enum.Parse(typeof(LightPosition), token[1], true);
                            bResult = true;
                        }
                        return bResult;

                    case (int)OblelorAlignParamDef.RingDimmerFile:
                        if (token.Count >= 2)
                        {
                            RingDimmerFile = OblelorParameterParser.GetString(token, 1);
                            bResult = true;
                        }
                        return bResult;

                    case (int)OblelorAlignParamDef.FlashTimeCameraScale:
                        if (token.Count >= 3)
                        {
                            // The second token picks the camera scale slot: "0", "1" and "2" go to
                            // FlashTime[3], [4] and [5], so name, "1", "250" stores 250 in
                            // FlashTime[4]. Any other index text stores nothing, yet the case
                            // still returns true. A non-numeric third token makes int.Parse throw
                            // FormatException.
                            if (token[1] == "0")
                                FlashTime[3] = int.Parse(token[2]);
                            else if (token[1] == "1")
                                FlashTime[4] = int.Parse(token[2]);
                            else if (token[1] == "2")
                                FlashTime[5] = int.Parse(token[2]);
                            bResult = true;
                        }
                        return bResult;

                    case (int)OblelorAlignParamDef.FlashTimeAlignMark:
                        if (token.Count >= 3)
                        {
                            // Same scheme as the camera scale case but for slots 0 to 2, so name,
                            // "2", "40" stores 40 in FlashTime[2].
                            if (token[1] == "0")
                                FlashTime[0] = int.Parse(token[2]);
                            else if (token[1] == "1")
                                FlashTime[1] = int.Parse(token[2]);
                            else if (token[1] == "2")
                                FlashTime[2] = int.Parse(token[2]);
                            bResult = true;
                        }
                        return bResult;
                    case (int)OblelorAlignParamDef.CameraScaleExposure:
                        // Needs exactly three tokens: name, index and value. For example,
                        // CameraScaleExposure, "2", "1.5" stores 1.5 in CameraScaleExposure[2]. A
                        // parsed index outside 0 to 3 makes the array write throw
                        // IndexOutOfRangeException.
                        if (token.Count == 3)
                        {
                            int index = OblelorParameterParser.GetInteger(token, 1);
                            CameraScaleExposure[index] = OblelorParameterParser.GetDouble(token, 2);
                            bResult = true;
                        }
                        return bResult;

                    case (int)OblelorAlignParamDef.CameraScaleBrightness:
                        // Same index and value layout as CameraScaleExposure, writing into
                        // CameraScaleBrightness.
                        if (token.Count == 3)
                        {
                            int index = OblelorParameterParser.GetInteger(token, 1);
                            CameraScaleBrightness[index] = OblelorParameterParser.GetDouble(token, 2);
                            bResult = true;
                        }
                        return bResult;

                    case (int)OblelorAlignParamDef.CameraScaleContrast:
                        // Same layout again, writing into CameraScaleContrast.
                        if (token.Count == 3)
                        {
                            int index = OblelorParameterParser.GetInteger(token, 1);
                            CameraScaleContrast[index] = OblelorParameterParser.GetDouble(token, 2);
                            bResult = true;
                        }
                        return bResult;

					case (int)OblelorAlignParamDef.PreDimmerFile:
						if (token.Count >= 2)
						{
							PreDimmerFile = OblelorParameterParser.GetString(token, 1);
							bResult = true;
						}
						return bResult;

					default:
                        return bResult;
                }

                // The token count picks how the chosen light is set: three tokens set one channel
                // by index, two set every channel to one value, and five or more set channels in
                // order. A count of four matches no branch, so nothing is written, yet the result
                // is still true.
                if (param_count == 3)
                {   // index
                    SetLightWithIndex(token, ref pli);
                }
                else if (param_count >= 5)
                {   // 4CH
                    SetLightLine(token, ref pli);
                }
                else if (param_count == 2)
                {   // all channel
                    SetLightAll(token, ref pli);
                }

				bResult = true;
            }
            catch (Exception err)
            {
                throw err;
            }
            return bResult;
        }

		/// <summary>
		/// Parses a channel index and a value from the tokens, passing light.Length - 1 as the
		/// highest channel index, then writes the value to that single channel.
		/// </summary>
		private void SetLightWithIndex(List<string> token, ref LightInfo light)
        {
            int ch = 0;
            int data = 0;
            try
            {
                OblelorParameterParser.ParseValueWithIndex(token, light.Length - 1, ref ch, ref data);
                light[ch] = data;
            }
            catch (Exception err)
            {
                throw err;
            }
        }
        /// <summary>
        /// Writes the value parsed from token[c + 1] to channel c for every channel, so it reads
        /// light.Length values after the name. With four channels, a line of name, 10, 20, 30, 40
        /// fills channels 0 to 3 in that order. Extra tokens are ignored. Too few tokens throw
        /// ArgumentOutOfRangeException from the list indexer, after the earlier channels have
        /// already been written.
        /// </summary>
        private void SetLightLine(List<string> token, ref LightInfo light)
        {
            int iValue = 0;
            try
            {
                for (int c = 0; c < light.Length; c++)
                {
                    OblelorParameterParser.ParseValue(token[0], token[c + 1], out iValue);
                    light[c] = iValue;
                }
            }
            catch (Exception err)
            {
                throw err;
            }
        }
		#endregion
		#region ToString
		#region ParamToString
		/// <summary>
		/// Builds a readable listing, one line per value, in Ptbl order. The {0,-16} format pads
		/// each name to at least 16 characters and then adds a space, so LightPosition, at 13
		/// characters, is followed by four spaces and then = high. Table entries with no case here,
		/// such as the AlignRingLightAdv entry, write nothing.
		/// </summary>
		public virtual string ParamToString()
        {   //For String Info
            StringBuilder szCfg = new StringBuilder(128);
            for (int i = 0; i < Ptbl.Count; i++)
            {
                string pm = string.Format("{0,-16} ", Ptbl[i].Param);
                switch (Ptbl[i].ID)
                {   // Normal
                    case (int)OblelorAlignParamDef.AlignRingLight:
                        szCfg.AppendLine(AlignRingLight.ToStringWithChannel(pm));
                        break;
                    case (int)OblelorAlignParamDef.AlignVertLight:
                        szCfg.AppendLine(AlignVertLight.ToStringWithChannel(pm));
                        break;
                    case (int)OblelorAlignParamDef.ScaleRingLight:
                        szCfg.AppendLine(ScaleRingLight.ToStringWithChannel(pm));
                        break;
                    case (int)OblelorAlignParamDef.ScaleVertLight:
                        szCfg.AppendLine(ScaleVertLight.ToStringWithChannel(pm));
                        break;
                    case (int)OblelorAlignParamDef.AlignRingLight2:
                        szCfg.AppendLine(AlignRingLight2.ToStringWithChannel(pm));
                        break;
                    case (int)OblelorAlignParamDef.ScaleRingLight2:
                        szCfg.AppendLine(ScaleRingLight2.ToStringWithChannel(pm));
                        break;
                    case (int)OblelorAlignParamDef.AlignCoaxLight:
                        szCfg.AppendLine(AlignCoaxialLight.ToStringWithChannel(pm));
                        break;
                    case (int)OblelorAlignParamDef.ScaleCoaxLight:
                        szCfg.AppendLine(ScaleCoaxialLight.ToStringWithChannel(pm));
                        break;
                    case (int)OblelorAlignParamDef.AlignTransmLight:
                        szCfg.AppendLine(AlignTransmittedLight.ToStringWithChannel(pm));
                        break;

					case (int)OblelorAlignParamDef.PreAlignLight:
						szCfg.AppendLine(PreAlignLight.ToStringWithChannel(pm));
						break;

					case (int)OblelorAlignParamDef.LightPosition:
                        // Only High prints as high; every other LightPosition value prints as low.
                        szCfg.AppendLine(pm + "= " + (LightPosition == LightPosition.High ? "high" : "low"));
                        break;

                    case (int)OblelorAlignParamDef.RingDimmerFile:
                        szCfg.AppendLine(pm + "= " + RingDimmerFile);
                        break;
                    case (int)OblelorAlignParamDef.FlashTimeCameraScale:
                        // Printed as slot and value pairs in the same mapping SetParameter uses,
                        // so camera scale slots 0 to 2 come from FlashTime[3] to FlashTime[5].
                        szCfg.AppendLine(pm + "= 0, " + FlashTime[3].ToString());
                        szCfg.AppendLine(pm + "= 1, " + FlashTime[4].ToString());
                        szCfg.AppendLine(pm + "= 2, " + FlashTime[5].ToString());
                        break;
                    case (int)OblelorAlignParamDef.FlashTimeAlignMark:
                        szCfg.AppendLine(pm + "= 0, " + FlashTime[0].ToString());
                        szCfg.AppendLine(pm + "= 1, " + FlashTime[1].ToString());
                        szCfg.AppendLine(pm + "= 2, " + FlashTime[2].ToString());
                        break;
                    case (int)OblelorAlignParamDef.CameraScaleExposure:
                        // double.ToString() uses the current culture, so the decimal separator
                        // printed here follows the machine's settings.
                        szCfg.AppendLine(pm + "= 0, " + CameraScaleExposure[0].ToString());
                        szCfg.AppendLine(pm + "= 1, " + CameraScaleExposure[1].ToString());
                        szCfg.AppendLine(pm + "= 2, " + CameraScaleExposure[2].ToString());
                        szCfg.AppendLine(pm + "= 3, " + CameraScaleExposure[3].ToString());
                        break;
                    case (int)OblelorAlignParamDef.CameraScaleBrightness:
                        szCfg.AppendLine(pm + "= 0, " + CameraScaleBrightness[0].ToString());
                        szCfg.AppendLine(pm + "= 1, " + CameraScaleBrightness[1].ToString());
                        szCfg.AppendLine(pm + "= 2, " + CameraScaleBrightness[2].ToString());
                        szCfg.AppendLine(pm + "= 3, " + CameraScaleBrightness[3].ToString());
                        break;
                    case (int)OblelorAlignParamDef.CameraScaleContrast:
                        szCfg.AppendLine(pm + "= 0, " + CameraScaleContrast[0].ToString());
                        szCfg.AppendLine(pm + "= 1, " + CameraScaleContrast[1].ToString());
                        szCfg.AppendLine(pm + "= 2, " + CameraScaleContrast[2].ToString());
                        szCfg.AppendLine(pm + "= 3, " + CameraScaleContrast[3].ToString());
                        break;

					case (int)OblelorAlignParamDef.PreDimmerFile:
						szCfg.AppendLine(pm + "= " + PreDimmerFile);
						break;
				}
			}
			return szCfg.ToString();
		}
		#endregion
		#region CopyFrom
		/// <summary>
		/// Copies every setting from src into this instance; a null src or the same instance
		/// returns with no change. Light values are copied into the existing LightInfo objects, so
		/// references to them held elsewhere see the new values. The arrays and Ptbl, by contrast,
		/// are replaced with new objects.
		/// </summary>
		public virtual void CopyFrom(OblelorAlignCfgLight src)
        {
            if (src == null) return;
            if (ReferenceEquals(this, src)) return;

            // Normal
            AlignRingLight.CopyFrom(src.AlignRingLight);
            AlignRingLight2.CopyFrom(src.AlignRingLight2);
            AlignVertLight.CopyFrom(src.AlignVertLight);
            ScaleRingLight.CopyFrom(src.ScaleRingLight);
            ScaleRingLight2.CopyFrom(src.ScaleRingLight2);
            ScaleVertLight.CopyFrom(src.ScaleVertLight);

            // Spx
            AlignCoaxialLight.CopyFrom(src.AlignCoaxialLight);
            ScaleCoaxialLight.CopyFrom(src.ScaleCoaxialLight);
            AlignTransmittedLight.CopyFrom(src.AlignTransmittedLight);

            LightPosition = src.LightPosition;

            RingDimmerFile = src.RingDimmerFile;
            // The arrays are copied, so the two objects do not share them.
            FlashTime = (int[])src.FlashTime.Clone();

            CameraScaleExposure = (double[])src.CameraScaleExposure.Clone();
            CameraScaleBrightness = (double[])src.CameraScaleBrightness.Clone();
            CameraScaleContrast = (double[])src.CameraScaleContrast.Clone();

            // PTBL
            Ptbl = new OblelorParameters();
            for (int i = 0; i < src.Ptbl.Count; i++)
            {
                Ptbl.Add(src.Ptbl[i].Param, src.Ptbl[i].ID);
            }

			PreAlignLight.CopyFrom(src.PreAlignLight);
			PreDimmerFile = src.PreDimmerFile;
		}
		#endregion
		#region Utility
		/// <summary>
		/// Parses token[1] once and writes that value to every channel; a line of name and 100 sets
		/// all channels of the light to the parsed 100.
		/// </summary>
		private void SetLightAll(List<string> token, ref LightInfo light)
        {
            int iValue = 0;
            try
            {
                OblelorParameterParser.ParseValue(token[0], token[1], out iValue);
                for (int c = 0; c < light.Length; c++)
                {
                    light[c] = iValue;
                }
            }
            catch (Exception err)
            {
                throw err;
            }
        }
		#endregion
		#endregion
	}
}
