/*
 * Holds the mechanical alignment settings of a recipe and converts them to and from text.
 * InitParamTable fills Ptbl with name-to-ID pairs. SetParameter looks up the first word of a
 * tokenized line in that table and stores the parsed value in the matching field. ParamToString
 * walks the same table in insertion order and prints one line per entry. Initialize restores the
 * field defaults, and CopyFrom duplicates another instance together with its table, while
 * AlignAdjParams is a separate holder of scale, offset and rotation values with setters and
 * per-field text output.
 */
namespace Oblelor.RecipeFile
{
    using System.Text;
    using System.Collections.Generic;
    using Oblelor.McLibs;

    /// <summary>
    /// Oblelor.Align.Cfg.
    /// </summary>
    public class OblelorAlignCfgMecha : OblelorAlignCfgBase
    {
        /// <summary>
        /// Offset, scale and rotation are kept as XY pairs; scale starts at 1,1 while offset and
        /// rotation start at 0, and Initialize sets the same values back in place.
        /// </summary>
        public OblelorXYD StaticOffset = new OblelorXYD();   // メカ合わせ オフセット
        public OblelorXYD StaticScale = new OblelorXYD(1, 1); // メカ合わせ スケール
        public OblelorXYD StaticRotate = new OblelorXYD();    // メカ合わせ 回転

        /// <summary>
        /// These defaults are repeated in Initialize, so a change to one has to be made in both
        /// places to keep a reset instance equal to a new one.
        /// </summary>
        public double AlignSleepTime = 0;             // 合わせ処理のスリープ タイム        
        public string CamScaleFile = "none";         // 合わせ用カメラスケールファイル
        public string LedMarkFile = "none";          // LED合わせ用アラインメントマークパターンファイル
        public int PosLedOnTime = 5;                   // 位置合わせLED ON TIME
        public int PosLedPower = 20;                 // 位置合わせLED POWER
        public int AlignRetryCount = 0;              // 合わせ リトライ回数
        public int AlignResViewRetryCount = 1;          // アライン結果観察 リトライ回数

        /// <summary>
        /// Starts empty because the constructor adds nothing; until InitParamTable runs,
        /// ParamToString returns an empty string.
        /// </summary>
        public OblelorParameters Ptbl = new OblelorParameters();   // パラメータテーブル。

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OblelorAlignCfgMecha()
        {
            
        }

        /// <summary>
        /// パラメータ テーブルを作る。
        /// </summary>
        public override void InitParamTable()
        {
            // The order of entries here is the order ParamToString prints in, and these names are
            // the first tokens SetParameter accepts through GetParam2ID.
            Ptbl.Add("StaticOffset", (int)OblelorRecipeParam.OblelorAlign_mStaticOffsetID);
            Ptbl.Add("StaticScale", (int)OblelorRecipeParam.OblelorAlign_mStaticScaleID);
            Ptbl.Add("StaticRotate", (int)OblelorRecipeParam.OblelorAlign_mStaticRotateID);
            Ptbl.Add("AlignSleepTime", (int)OblelorRecipeParam.OblelorAlign_mAlignSleepTimeID);
            Ptbl.Add("CamScaleFile", (int)OblelorRecipeParam.OblelorAlign_mCamScaleFileID);
            Ptbl.Add("LedMarkFile", (int)OblelorRecipeParam.OblelorAlign_mLedMarkFileID);
            Ptbl.Add("PosLedOnTime", (int)OblelorRecipeParam.OblelorAlign_mPosLedOnTimeID);
            Ptbl.Add("PosLedPower", (int)OblelorRecipeParam.OblelorAlign_mPosLedPowerID);
            Ptbl.Add("AlignRetryCount", (int)OblelorRecipeParam.OblelorAlign_mAlignRetryCountID);
            Ptbl.Add("AlignResViewRetryCount", (int)OblelorRecipeParam.OblelorAlign_mAlignResViewRetryCountID);
        }

        /// <summary>
        /// Resets values only: the XY objects are reset in place rather than replaced, and Ptbl is
        /// left as it is.
        /// </summary>
        public override void Initialize()
        {
            StaticOffset.Zero();
            StaticScale.SetXY(1, 1);
            StaticRotate.Zero();
            AlignSleepTime = 0;
            PosLedOnTime = 5;
            PosLedPower = 20;
            CamScaleFile = "none";
            LedMarkFile = "none";
            AlignRetryCount = 0;
            AlignResViewRetryCount = 1;
        }

        /// <summary>
        /// パラメータを文字列化する。
        /// </summary>
        /// <returns>パラメータ文字列。</returns>
        public virtual string ParamToString()
        {
            string s;
            StringBuilder b = new StringBuilder(128);
            for (int i = 0; i < Ptbl.Count; i++)
            {
                // The name is left-aligned in a 16-character field, so PosLedPower (11 letters)
                // gets five padding spaces, then " = ", and the AppendFormat below adds one more
                // space, giving "PosLedPower", six spaces, "=", two spaces and "20".
                s = string.Format("{0,-16} = ", Ptbl[i].Param);
                // Table entries whose ID has no case here add nothing to the output.
                switch (Ptbl[i].ID)
                {
                    case (int)OblelorRecipeParam.OblelorAlign_mStaticOffsetID:
                        b.AppendFormat("{0} {1}", s, StaticOffset.ToString());
                        b.AppendLine();
                        break;
                    case (int)OblelorRecipeParam.OblelorAlign_mStaticScaleID:
                        b.AppendFormat("{0} {1}", s, StaticScale.ToString());
                        b.AppendLine();
                        break;
                    case (int)OblelorRecipeParam.OblelorAlign_mStaticRotateID:
                        b.AppendFormat("{0} {1}", s, StaticRotate.ToString());
                        b.AppendLine();
                        break;
                    case (int)OblelorRecipeParam.OblelorAlign_mAlignSleepTimeID:
                        // The sleep time is printed with 2 as the digit argument, while the
                        // integer fields below use the default formatting of AppendFormat.
                        b.AppendFormat("{0} {1}", s, DataToString.DoubleToString(AlignSleepTime, 2));
                        b.AppendLine();
                        break;
                    case (int)OblelorRecipeParam.OblelorAlign_mCamScaleFileID:
                        b.AppendFormat("{0} {1}", s, CamScaleFile);
                        b.AppendLine();
                        break;
                    case (int)OblelorRecipeParam.OblelorAlign_mLedMarkFileID:
                        b.AppendFormat("{0} {1}", s, LedMarkFile);
                        b.AppendLine();
                        break;
                    case (int)OblelorRecipeParam.OblelorAlign_mPosLedOnTimeID:
                        b.AppendFormat("{0} {1}", s, PosLedOnTime);
                        b.AppendLine();
                        break;
                    case (int)OblelorRecipeParam.OblelorAlign_mPosLedPowerID:
                        b.AppendFormat("{0} {1}", s, PosLedPower);
                        b.AppendLine();
                        break;
                    case (int)OblelorRecipeParam.OblelorAlign_mAlignRetryCountID:
                        b.AppendFormat("{0} {1}", s, AlignRetryCount);
                        b.AppendLine();
                        break;
                    case (int)OblelorRecipeParam.OblelorAlign_mAlignResViewRetryCountID:
                        b.AppendFormat("{0} {1}", s, AlignResViewRetryCount);
                        b.AppendLine();
                        break;
                }
            }
            // An empty table gives an empty string; otherwise every line, the last included, ends
            // with a line break.
            return (b.ToString());
        }

        /// <summary>
        /// パラメータを設定する。
        /// </summary>
        /// <param name="token">パラメータ。</param>
        /// <returns>処理結果。</returns>
        public override bool SetParameter(List<string> token)
        {
            // ret becomes true only after a value has been stored, so a null or empty token list,
            // an unknown name, too few tokens or an exception all return false.
            bool ret = false;
            int count, id;
            double d;
            int i;
            OblelorXYD v = null;

            if (token == null) return (ret);

            count = token.Count;
            if (count <= 0) return (ret);

            // パラメータ テーブルからパラメータに応じたIDを検索する。
            id = Ptbl.GetParam2ID(token[0]);

            // If parsing throws, the catch returns false and the field for this name keeps its
            // previous value, since the assignment comes after the parse.
            try
            {
                // パラメータごとに値に変換し、保存する。
                switch (id)
                {
                    case (int)OblelorRecipeParam.OblelorAlign_mStaticOffsetID:
                        // Vector values need the name plus two tokens, e.g. "StaticOffset 1.5
                        // -2.0" gives count 3; the parser reads from index 1 and returns the
                        // result through v, whose values are then copied into the existing
                        // StaticOffset object.
                        if (count >= 3)
                        {
                            OblelorParameterParser.ParseValue(token, 1, ref v);
                            StaticOffset.CopyFrom(v);
                            ret = true;
                        }
                        break;
                    case (int)OblelorRecipeParam.OblelorAlign_mStaticScaleID:
                        if (count >= 3)
                        {
                            OblelorParameterParser.ParseValue(token, 1, ref v);
                            StaticScale.CopyFrom(v);
                            ret = true;
                        }
                        break;
                    case (int)OblelorRecipeParam.OblelorAlign_mStaticRotateID:
                        if (count >= 3)
                        {
                            OblelorParameterParser.ParseValue(token, 1, ref v);
                            StaticRotate.CopyFrom(v);
                            ret = true;
                        }
                        break;
                    case (int)OblelorRecipeParam.OblelorAlign_mAlignSleepTimeID:
                        // Scalar values need the name and one value token, and the name is passed
                        // to the parser as well.
                        if (count >= 2)
                        {
                            OblelorParameterParser.ParseValue(token[0], token[1], out d);
                            AlignSleepTime = d;
                            ret = true;
                        }
                        break;
                    case (int)OblelorRecipeParam.OblelorAlign_mCamScaleFileID:
                        if (count >= 2)
                        {
                            // String.Clone returns the same instance, so the token text is stored
                            // as given; with no value token the field keeps its old name.
                            CamScaleFile = (string)token[1].Clone();
                            ret = true;
                        }
                        break;
                    case (int)OblelorRecipeParam.OblelorAlign_mLedMarkFileID:
                        if (count >= 2)
                        {
                            LedMarkFile = (string)token[1].Clone();
                            ret = true;
                        }
                        break;
                    case (int)OblelorRecipeParam.OblelorAlign_mPosLedOnTimeID:
                        if (count >= 2)
                        {
                            // The range 0 to 100 is handed to the parser together with the name
                            // and value text; the retry counts below pass 0 to 99.
                            OblelorParameterParser.ParseValue(token[0], token[1], new OblelorRange(0, 100), out i);
                            PosLedOnTime = i;
                            ret = true;
                        }
                        break;
                    case (int)OblelorRecipeParam.OblelorAlign_mPosLedPowerID:
                        if (count >= 2)
                        {
                            OblelorParameterParser.ParseValue(token[0], token[1], new OblelorRange(0, 100), out i);
                            PosLedPower = i;
                            ret = true;
                        }
                        break;
                    case (int)OblelorRecipeParam.OblelorAlign_mAlignRetryCountID:
                        if (count >= 2)
                        {
                            OblelorParameterParser.ParseValue(token[0], token[1], new OblelorRange(0, 99), out i);
                            AlignRetryCount = i;
                            ret = true;
                        }
                        break;
                    case (int)OblelorRecipeParam.OblelorAlign_mAlignResViewRetryCountID:
                        if (count >= 2)
                        {
                            OblelorParameterParser.ParseValue(token[0], token[1], new OblelorRange(0, 99), out i);
                            AlignResViewRetryCount = i;
                            ret = true;
                        }
                        break;
                }
            }
            catch
            {
                return (ret);
            }
            return (ret);
        }

        /// <summary>
        /// 設定値をコピーする。
        /// </summary>
        /// <param name="src">設定値。</param>
        public virtual void CopyFrom(OblelorAlignCfgMecha src)
        {
            // A null source, or copying onto itself, leaves the instance unchanged.
            if ((src == null) || (ReferenceEquals(this, src))) return;
            this.PosLedOnTime = src.PosLedOnTime;
            this.AlignSleepTime = src.AlignSleepTime;
            this.CamScaleFile = src.CamScaleFile;
            this.LedMarkFile = src.LedMarkFile;
            this.PosLedPower = src.PosLedPower;
            // The XY fields are updated through CopyFrom rather than reassigned, so references to
            // this instance's XY objects held elsewhere stay the same.
            this.StaticOffset.CopyFrom(src.StaticOffset);
            this.StaticRotate.CopyFrom(src.StaticRotate);
            this.StaticScale.CopyFrom(src.StaticScale);
            this.AlignRetryCount = src.AlignRetryCount;
            this.AlignResViewRetryCount = src.AlignResViewRetryCount;
         
            // The table is rebuilt as a new object from the name and ID pairs of src, in the same
            // order, so adding to either table afterwards does not change the other.
            this.Ptbl = new OblelorParameters();
            for (int i = 0; i < src.Ptbl.Count; i++)
            {
                this.Ptbl.Add(src.Ptbl[i].Param, src.Ptbl[i].ID); 
            }
            return;
        }
    }

    /// <summary>
    /// Holds scale, offset and rotation adjustments as XY pairs, starting from scale 1,1 and zero
    /// offset and rotation.
    /// </summary>
    public class AlignAdjParams
    {
        public OblelorXYD Scale;
        public OblelorXYD Offset;
        public OblelorXYD Rotate;

        public AlignAdjParams()
        {
            // Initialize is virtual, so an override in a derived class runs here before that
            // class's own constructor body.
            Initialize();
        }

        /// <summary>
        /// 調整値を初期化する。
        /// </summary>
        public virtual void Initialize() 
        {
            // Unlike the setters, which work in place, this creates new objects, so an XY object
            // read from a field before the call no longer reflects later changes to this instance.
            this.Scale = new OblelorXYD(1, 1);
            this.Offset = new OblelorXYD(0, 0);
            this.Rotate = new OblelorXYD(0,0);
        }

        /// <summary>
        /// スケールをセットする。
        /// </summary>
        /// <param name="xy">スケール値。</param>
        public void SetScale(OblelorXYD xy)
        {
            // The values go into the current Scale object, which keeps the same reference;
            // SetOffset and SetRotate work the same way.
            this.Scale.CopyFrom(xy);
            return;
        }

        /// <summary>
        /// スケールをセットする。
        /// </summary>
        /// <param name="x">スケールX値。</param>
        /// <param name="y">スケールY値。</param>
        public void SetScale(double x, double y)
        {
            this.Scale.SetXY(x, y);
            return;
        }

        /// <summary>
        /// オフセットをセットする。
        /// </summary>
        /// <param name="xy">オフセット値。</param>
        public void SetOffset(OblelorXYD xy)
        {
            this.Offset.CopyFrom(xy);
            return;
        }

        /// <summary>
        /// 回転をセットする。
        /// </summary>
        /// <param name="xy">回転値。</param>
        public void SetRotate(OblelorXYD xy)
        {
            this.Rotate.CopyFrom(xy);
        }

        /// <summary>
        /// スケール値を文字列化する。
        /// </summary>
        /// <param name="digit">小数点以下の桁数</param>
        /// <returns>文字列。</returns>
        public string ScaleToString(int digit)
        {
            // digit is passed to OblelorXYD.ToString as the number of decimal places, and
            // OffsetToString and RotateToString do the same for their fields.
            return (Scale.ToString(digit));
        }

        /// <summary>
        /// オフセットを文字列化する。
        /// </summary>
        /// <param name="digit">小数点以下の桁数</param>
        /// <returns>文字列。</returns>
        public string OffsetToString(int digit)
        {
            return (Offset.ToString(digit));
        }

        /// <summary>
        /// 回転を文字列化する。
        /// </summary>
        /// <param name="digit">小数点以下の桁数</param>
        /// <returns>文字列。</returns>
        public string RotateToString(int digit)
        {
            return (Rotate.ToString(digit));
        }
    }
}
