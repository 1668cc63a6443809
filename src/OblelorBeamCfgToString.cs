/*
 * Turns a beam configuration into readable text, one line per value. The constructor reads the
 * head start number from the environment settings and falls back to 0 if reading fails.
 * ParamToString then walks the parameter table of the configuration in order. For each known ID it
 * writes one line per head, one line per band present, or a single line, each made of the name, an
 * index label, the caret and the value.
 */
namespace Oblelor.RecipeFile
{
    using McLibs;
    using System.Text;

    /// <summary>
    /// OblelorBeamCfgの情報を文字列化するためのクラス。
    /// </summary>
    public class OblelorBeamCfgToString: OblelorRecipeCfgToString
    {
        /// <summary>
        /// Added to each zero-based head index when printing, so with a start number of 1 the first
        /// element appears as [H1] instead of [H0]; band labels do not use it.
        /// </summary>
        int headStartNo = 0;
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="cfg">情報オブジェクト。</param>
        public OblelorBeamCfgToString(OblelorBeamCfgFile cfg) : base(cfg)
        {
            // Any exception while creating or reading the settings is caught and leaves the labels
            // zero-based.
            try
            {
                OblelorEnvParamEDi ediInfo = new OblelorEnvParamEDi();
                ediInfo.Read();
                headStartNo = ediInfo.HeadStartNo;
            }
            catch
            {
                headStartNo = 0;
            }
        }

        /// <summary>
        /// パラメータを文字列化する。
        /// </summary>
        /// <returns>パラメータの文字列表現。</returns>
        public override string ParamToString()
        {
            StringBuilder sBuf = new StringBuilder(256);

            // The cast assumes cfgInfo is the OblelorBeamCfgFile given to the constructor.
            OblelorBeamCfgFile bc = (OblelorBeamCfgFile)cfgInfo;

            OblelorParameters t = bc.Ptbl;
            int p;
            string param;

            // IDs without a case below produce no output, and the order of the table decides the
            // order of the sections.
            for (p = 0; p < t.Count; p++)
            {
                param = string.Empty;

                switch (t[p].ID)
                {
                    case (int)OblelorRecipeParam.OblelorBeam_mMaskFileID:
                        // マスクファイル
                        for (int i = 0; i < bc.MaskName.Length; i++)
                        {
                            // An empty mask name is written as none, so every head gets a line
                            // even without a file; the area mask and rectangle layout sections
                            // follow the same rule.
                            param = string.Format("{0} [H{1}] {2}", t[p].Param, i+headStartNo, caret);
                            if (bc.MaskName[i].Length > 0)
                            {
                                sBuf.AppendFormat("{0} {1}", param, bc.MaskName[i]);
                            }
                            else
                            {
                                sBuf.AppendFormat("{0} {1}", param, "none");
                            }
                            sBuf.AppendLine();
                        }
                        break;
                    case (int)OblelorRecipeParam.OblelorBeam_mHeadCorrectParamID:
                        // ヘッド補正値
                        for (int i = 0; i < bc.HeadCorrect.Length; i++)
                        {
                            // Each head's correction is written on one line using its own
                            // ToString.
                            sBuf.AppendFormat("{0} [H{1}] {2} {3}", t[p].Param, i+headStartNo, caret, bc.HeadCorrect[i].ToString());
                            sBuf.AppendLine();
                        }
                        break;
                    case (int)OblelorRecipeParam.OblelorBeam_mBandCorrectParamID:
                        // バンド補正値。
                        OblelorMaskCorrect o;
                        // Only band numbers from 0 up to MAX_NUM_BAND minus one that exist as keys
                        // are printed, in ascending order; keys outside that range are never
                        // shown.
                        for (int i = 0; i < OblelorBootFile.MAX_NUM_BAND; i++)
                        {
                            if (bc.BandCorrect.ContainsKey(i) == true)
                            {
                                o = (OblelorMaskCorrect)(bc.BandCorrect[i]);
                                sBuf.AppendFormat("{0} [B{1}] {2} {3}", t[p].Param, i, caret, o.ToString());
                                sBuf.AppendLine();
                            }
                        }
                        break;
                    case (int)OblelorRecipeParam.OblelorBeam_mAreaMaskFileID:
                        // 露光エリアマスクファイル
                        for (int i = 0; i < bc.AreaMask.Length; i++)
                        {
                            param = string.Format("{0} [H{1}] {2}", t[p].Param, i+headStartNo, caret);
                            if (bc.AreaMask[i].Length > 0)
                                sBuf.AppendFormat("{0} {1}", param, bc.AreaMask[i]);
                            else
                                sBuf.AppendFormat("{0} {1}", param, "none");
                            sBuf.AppendLine();
                        }
                        break;
                    case (int)OblelorRecipeParam.OblelorBeam_mMidSlopeID:
                        // 斜め補正値
                        for (int i = 0; i < bc.MidSlope.Length; i++)
                        {
                            // The f8 format gives eight decimal places, so a slope of 0.5 prints
                            // as 0.50000000.
                            sBuf.AppendFormat("{0} [H{1}] {2} {3:f8}", t[p].Param, i+headStartNo, caret, bc.MidSlope[i]);
                            sBuf.AppendLine();
                        }
                        break;
                    case (int)OblelorRecipeParam.OblelorBeam_mMidScaleID:
                        // スケール補正
                        for (int i = 0; i < bc.MidScale.Length; i++)
                        {
                            // X and Y are written with eight decimals each, separated by a comma
                            // and a space.
                            sBuf.AppendFormat("{0} [H{1}] {2} {3:f8}, {4:f8}", t[p].Param, i+headStartNo, caret, bc.MidScale[i].X, bc.MidScale[i].Y);
                            sBuf.AppendLine();
                        }
                        break;
                    case (int)OblelorRecipeParam.OblelorBeam_mMidDistOffsetID:
                        // 矩形配置補正値
                        for (int i = 0; i < bc.MidDist.Length; i++)
                        {
                            param = string.Format("{0} [H{1}] {2}", t[p].Param, i+headStartNo, caret);
                            if (bc.MidDist[i].Length > 0)
                            {
                                sBuf.AppendFormat("{0} {1}", param, bc.MidDist[i]);
                            }
                            else
                            {
                                sBuf.AppendFormat("{0} {1}", param, "none");
                            }
                            sBuf.AppendLine();
                        }
                        break;
                    case (int)OblelorRecipeParam.OblelorBeam_mVbStoreRatioID:
                        // VB保存辞書の保存割合
                        sBuf.AppendFormat("{0} {1} {2} %", t[p].Param, caret, bc.VbStoreRatio);
                        sBuf.AppendLine();
                        break;

                    case (int)OblelorRecipeParam.OblelorBeam_mAreaMaskPatternID:
                        // 露光エリアマスクパターンファイル
                        sBuf.AppendFormat("{0} {1} {2}", t[p].Param, caret, bc.AreaMaskPattern);
                        sBuf.AppendLine();
                        break;
                }
            }

            // Every line ends with a line break, and if no ID matches the result is an empty
            // string.
            string s = sBuf.ToString();
            sBuf = null;
            return (s);
        }
    }
}
