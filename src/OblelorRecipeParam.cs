namespace Oblelor.RecipeFile
{
    /// <summary>
    /// The config keys' ids under the names the text classes use: each member is the id that the
    /// config class registers for that key.
    /// </summary>
    public enum OblelorRecipeParam
    {
        OblelorBeam_mMaskFileID = OblelorBeamCfgFile.ID.MASK_NAME,
        OblelorBeam_mHeadCorrectParamID = OblelorBeamCfgFile.ID.MASK_CORRECT,
        OblelorBeam_mBandCorrectParamID = OblelorBeamCfgFile.ID.BAND_CORRECT,
        OblelorBeam_mAreaMaskFileID = OblelorBeamCfgFile.ID.AREA_MASK,
        OblelorBeam_mMidSlopeID = OblelorBeamCfgFile.ID.MID_SLOPE,
        OblelorBeam_mMidScaleID = OblelorBeamCfgFile.ID.MID_SCALE,
        OblelorBeam_mMidDistOffsetID = OblelorBeamCfgFile.ID.MID_DIST_NAME,
        OblelorBeam_mVbStoreRatioID = OblelorBeamCfgFile.ID.VB_STR_RATIO,
        OblelorBeam_mAreaMaskPatternID = OblelorBeamCfgFile.ID.AreaMaskPattern,
    }
}
