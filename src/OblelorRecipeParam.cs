/*
 * Gives the recipe text code its own names for config key ids through two enums whose members take
 * their numbers from OblelorBeamCfgFile.ID and AlignCfgParamID. A member is only an alias for that
 * number, so renaming a member changes nothing stored, while changing the id it is set from
 * changes what it refers to. A member of one enum and a member of the other share a number when
 * both are set from the same align id.
 */
namespace Oblelor.RecipeFile
{
    /// <summary>
    /// The config keys' ids under the names the text classes use: each member is the id that the
    /// config class registers for that key.
    /// </summary>
    public enum OblelorRecipeParam
    {
        /// <summary>
        /// Member names can differ from the key names (OblelorBeam_mMidDistOffsetID is
        /// MID_DIST_NAME), so go by the id, not the name.
        /// </summary>
        OblelorBeam_mMaskFileID = OblelorBeamCfgFile.ID.MASK_NAME,
        OblelorBeam_mHeadCorrectParamID = OblelorBeamCfgFile.ID.MASK_CORRECT,
        OblelorBeam_mBandCorrectParamID = OblelorBeamCfgFile.ID.BAND_CORRECT,
        OblelorBeam_mAreaMaskFileID = OblelorBeamCfgFile.ID.AREA_MASK,
        OblelorBeam_mMidSlopeID = OblelorBeamCfgFile.ID.MID_SLOPE,
        OblelorBeam_mMidScaleID = OblelorBeamCfgFile.ID.MID_SCALE,
        OblelorBeam_mMidDistOffsetID = OblelorBeamCfgFile.ID.MID_DIST_NAME,
        OblelorBeam_mVbStoreRatioID = OblelorBeamCfgFile.ID.VB_STR_RATIO,
        OblelorBeam_mAreaMaskPatternID = OblelorBeamCfgFile.ID.AreaMaskPattern,

        /// <summary>
        /// These carry the same numbers as the matching OblelorAlignParamDef members:
        /// OblelorAlign_mStaticOffsetID and MechaMarkOffset both equal
        /// AlignCfgParamID.StaticOffset.
        /// </summary>
        OblelorAlign_mStaticOffsetID = AlignCfgParamID.StaticOffset,
        OblelorAlign_mStaticScaleID = AlignCfgParamID.StaticScale,
        OblelorAlign_mStaticRotateID = AlignCfgParamID.StaticRotate,
        /// <summary>
        /// AlignSleepTime, AlignRetryCount and AlignResViewRetryCount have no member in
        /// OblelorAlignParamDef.
        /// </summary>
        OblelorAlign_mAlignSleepTimeID = AlignCfgParamID.AlignSleepTime,
        OblelorAlign_mCamScaleFileID = AlignCfgParamID.CamScaleFile,
        OblelorAlign_mLedMarkFileID = AlignCfgParamID.LedMarkFile,
        OblelorAlign_mPosLedOnTimeID = AlignCfgParamID.PosLedOnTime,
        OblelorAlign_mPosLedPowerID = AlignCfgParamID.PosLedPower,
        OblelorAlign_mAlignRetryCountID = AlignCfgParamID.AlignRetryCount,
        OblelorAlign_mAlignResViewRetryCountID = AlignCfgParamID.AlignResViewRetryCount,
    }

    /// <summary>
    /// The align keys' ids under the names the align sections and the align text use: each member
    /// that names a key is that key's AlignCfgParamID; members with no key of their own lie
    /// outside 0 to 64.
    /// </summary>
    public enum OblelorAlignParamDef
    {
        MechaMarkOffset = AlignCfgParamID.StaticOffset,
        MechaMarkScale = AlignCfgParamID.StaticScale,
        MechaMarkRotate = AlignCfgParamID.StaticRotate,
        /// <summary>
        /// Names here need not match the key: MechaSystemScaleXSetup is CamScaleFile,
        /// AlignModeMethod is AlignType and FixScaleMatric is FixScaleFile.
        /// </summary>
        MechaSystemScaleXSetup = AlignCfgParamID.CamScaleFile,
        MechaLedMarkFile = AlignCfgParamID.LedMarkFile,
        MechaLedPosTime = AlignCfgParamID.PosLedOnTime,
        MechaLedPosPower = AlignCfgParamID.PosLedPower,

        AlignVertLight = AlignCfgParamID.AlignVertLight,
        AlignRingLight = AlignCfgParamID.AlignRingLight,
        AlignRingLight2 = AlignCfgParamID.AlignRingLight2,
        ScaleVertLight = AlignCfgParamID.ScaleVertLight,
        ScaleRingLight = AlignCfgParamID.ScaleRingLight,
        ScaleRingLight2 = AlignCfgParamID.ScaleRingLight2,
        /// <summary>
        /// AlignRingLightAdv is set from AlignRingLight3, while AlignVertLightAdv further down has
        /// no key id of its own.
        /// </summary>
        AlignRingLightAdv = AlignCfgParamID.AlignRingLight3,
        LightPosition = AlignCfgParamID.LightPosition,
        RingDimmerFile = AlignCfgParamID.RingDimmerFile,
        FlashTimeCameraScale = AlignCfgParamID.FlashTimeCameraScale,
        FlashTimeAlignMark = AlignCfgParamID.FlashTimeAlignMark,
        AlignCoaxLight = AlignCfgParamID.AlignCoaxialLight,
        ScaleCoaxLight = AlignCfgParamID.ScaleCoaxialLight,
        AlignTransmLight = AlignCfgParamID.AlignTransmittedLight,
        CameraScaleExposure = AlignCfgParamID.CameraScaleExposure,
        CameraScaleBrightness = AlignCfgParamID.CameraScaleBrightness,
        CameraScaleContrast = AlignCfgParamID.CameraScaleContrast,
        PreAlignLight = AlignCfgParamID.PreAlignLight,
        PreDimmerFile = AlignCfgParamID.PreDimmerFile,

        AlignModeMethod = AlignCfgParamID.AlignType,
        ModeAutoMagScale = AlignCfgParamID.AutoScale,
        AlignModeScaleType = AlignCfgParamID.ScaleType,
        ModeP3AlignEnable = AlignCfgParamID.P3AlignEnable,

        FixScaleMatric = AlignCfgParamID.FixScaleFile,
        AlignCorrectOffset = AlignCfgParamID.AlignOffset,
        AlignCorrectScale = AlignCfgParamID.AlignScale,
        AlignCorrectAngle = AlignCfgParamID.AlignRotate,
        AlignCorrectShrink = AlignCfgParamID.AlignShrink,
        AlignMeasIniFile = AlignCfgParamID.MeasIniFile,

        MarkScoreLimit = AlignCfgParamID.MarkScoreLimit,
        MarkScaleLimit = AlignCfgParamID.MarkScaleLimit,
        MarkPositionLimit = AlignCfgParamID.MarkPositionLimit,
        ScaleXLimit = AlignCfgParamID.ScaleXLimit,
        ScaleYLimit = AlignCfgParamID.ScaleYLimit,

        /// <summary>
        /// From here on members have no key id. Numbering starts at 100 and each following member
        /// adds one, so AlignStandAutoFirst is 101 and AlignVertLightAdv is 110; a member appended
        /// at the end would be 111.
        /// </summary>
        AlignStandbyFirst = 100,
        AlignStandAutoFirst,
        AlignBCR2,
        ModeDcs,
        ModeAlignClass,
        AlignStageCheckOffset,
        AlignPatternAlgorithm,
        MarkRotateLimit,
        MechaMarkLocation,
        MechaMarkLocation2,
        AlignVertLightAdv,
    }
}
