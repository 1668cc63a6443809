/*
 * Groups the settings of five lights (Ring1, Ring2, Ring3, CoaxialLight and TransLight) with a
 * LightPosition choice that starts at Coaxial. The constructor initializes every LightInfo. The
 * copy constructor runs it before CopyFrom, so each light is copied into this instance's own
 * objects.
 */
using Oblelor.McLibs;
using Oblelor.McLibs.Values;

namespace Oblelor.RecipeFile
{
    public class RingDimmer
    {
        public const int MaxChannel = 4;        // 今の所必要無いが、将来のトラブル回避の為にチャンネルをテーブル化するならばに備ETDに合わせておく。
        /// <summary>
        /// Bright照明のポジション
        /// </summary>
        public LightPosition LightPosition = LightPosition.Coaxial;
        /// <summary>
        /// Ring1 <see cref="LightInfo"/>
        /// </summary>
        public LightInfo Ring1 = new LightInfo();
       /// <summary>
        /// Ring2 <see cref="LightInfo"/>
        /// </summary>
        public LightInfo Ring2 = new LightInfo();
       /// <summary>
        /// Ring3 <see cref="LightInfo"/>
        /// </summary>
        public LightInfo Ring3 = new LightInfo();
       /// <summary>
        /// 同軸落射照明 <see cref="LightInfo"/>
        /// </summary>
        public LightInfo CoaxialLight = new LightInfo();
       /// <summary>
        /// 透過照明 <see cref="LightInfo"/>
        /// </summary>
        public LightInfo TransLight = new LightInfo();

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public RingDimmer()
        {
            LightPosition = LightPosition.Coaxial;
            Ring1.Initialize();
            Ring2.Initialize();
            Ring3.Initialize();
            CoaxialLight.Initialize();
            TransLight.Initialize();
        }

        public RingDimmer(RingDimmer src)
            : this()
        {
            CopyFrom(src);
        }

        public void CopyFrom(RingDimmer src)
        {
            if (src == null) return;
            if (object.ReferenceEquals(this, src)) return;
            // The position is an enum value and is assigned directly. The lights are copied in
            // place, so the field references never change, and null or self sources change
            // nothing.
            LightPosition = src.LightPosition;
            Ring1.CopyFrom(src.Ring1);
            Ring2.CopyFrom(src.Ring2);
            Ring3.CopyFrom(src.Ring3);
            CoaxialLight.CopyFrom(src.CoaxialLight);
            TransLight.CopyFrom(src.TransLight);
        }
    }
}
