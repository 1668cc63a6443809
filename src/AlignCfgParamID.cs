/*
 * Numbers the alignment configuration parameters. UNKNOWN is -1, CFGTYPE is 0, and every later
 * member takes the next integer in declaration order, so a member's value depends on its position
 * in the list.
 */
using Oblelor.McLibs;

namespace Oblelor.RecipeFile
{
    /// <summary>
    /// The members run without gaps from CFGTYPE at 0 to JeLimit at 63. Inserting or removing a
    /// member before JeLimit renumbers every member after it.
    /// </summary>
    public enum AlignCfgParamID
    {
        UNKNOWN                 = -1,
        CFGTYPE                 = 0,
        StaticOffset               ,
        StaticScale                ,
        StaticRotate               ,
        AlignSleepTime,
        SaveHoleImage,              
        CamScaleFile,
        CamScalePitch,
        LedMarkFile,
        PosLedOnTime,               
        PosLedPower,                
        AlignRetryCount,            
        AlignResViewRetryCount,     
        AlignVertLight,             
        AlignRingLight,             
        AlignRingLight2,            
        ScaleVertLight,             
        ScaleRingLight,             
        ScaleRingLight2,            
        AlignRingLight3,            
        LightPosition,              
        RingDimmerFile,             
        FlashTimeCameraScale,       
        FlashTimeAlignMark,         
        AlignCoaxialLight,
        ScaleCoaxialLight,

        AlignTransmittedLight,
        CameraScaleExposure,
        CameraScaleBrightness,
        CameraScaleContrast,
        PreAlignLight,
        PreDimmerFile,
        ManualAlign,
        ReverseCheck,

        AlignEnable,
        AlignType,
        AutoScale,
        ScaleType,
        KeepRectAlign,
        P3AlignEnable,
        LinearAlign,
        UvMarkingActive,
        AlignMeasureMode,
        StrobeMode,
        PeJeMode,
        FixScaleFile,
        AlignOffset,
        AlignScale,
        AlignRotate,
        PosAlignOffset,
        AlignShrink,
        MeasIniFile,
        ScaleLimit,
        MarkScoreLimit,
        MarkScaleLimit,
        MarkPositionLimit,
        PitchErrorLimit,
        NumChannel,
        ScaleXLimit,
        ScaleYLimit,
        ThickMeasLimit,
        SameCaptureWidthLength,
        SameCaptureHeightLength,
        JeLimit,
        /// <summary>
        /// The explicit 64 matches the next value in the sequence. If a member is added above this
        /// one, JeLimit also becomes 64 and the two names share one value.
        /// </summary>
        AreaJeLimit             = 64
    }
}
