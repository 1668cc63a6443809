/*
 * Holds one pre-alignment setting: twelve offset values guarded by index and range checks, light
 * levels, a mark size, a name and a dimmer file name. PreAlignCamSettingInfo rejects writes
 * outside its offset range, which defaults to -30..30. It can format its values as one comma list
 * or as one line per index. PreAlignSettings builds fresh sub-objects in its constructor and
 * copies field by field in CopyFrom, so a copy does not share the offset array with its source.
 */
using System;
using System.Text;
using Oblelor.McLibs;
using Oblelor.McLibs.Values;

namespace Oblelor.RecipeFile
{
    // アライメントOCDパラメータ
    public class PreAlignCamSettingInfo
    {
        public const int MaxParamNum = 12;
        public const int MaxLightValue = 100;

        public PreAlignCamSettingInfo()
            : this(-30, 30)
        {
        }

        /// <summary>
        /// Checked by the indexer setter; the constructor body overwrites these defaults with its
        /// bounds, and CopyFrom takes the source's bounds.
        /// </summary>
        private OblelorRangeD offsetRange = new OblelorRangeD(-30, 30);
        private double[] preParam = new double[MaxParamNum];                             // 1 - 12
        /// <summary>
        /// Sets the allowed bounds, then zeros all twelve values directly, without going through
        /// the range check.
        /// </summary>
        public PreAlignCamSettingInfo(double minOffset,double maxOffset)
        {
            offsetRange.Min = minOffset;
            offsetRange.Max = maxOffset;

            Initialize();
        }


        public void Initialize()
        {
            for (int i = 0; i < preParam.Length; i++) preParam[i] = 0;
        }

        private bool CheckIndex(int idx)
        {
            if ((idx < 0) || (idx >= MaxParamNum)) return false;
            return true;
        }

        private bool CheckValue(double v)
        {
            if (offsetRange.InRange(v) == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Get and set both throw IndexOutOfRangeException outside 0..11. Set also throws
        /// InvalidValueException when the value fails the range check, leaving the old value in
        /// place.
        /// </summary>
        public double this[int idx]
        {
            get
            {
                if (CheckIndex(idx) == false)
                {
                    throw new IndexOutOfRangeException("PriAlignSettingInfo idx=" + idx.ToString());
                }
                return preParam[idx];
            }
            set
            {
                if (CheckIndex(idx) == false)
                {
                    throw new IndexOutOfRangeException("PriAlignSettingInfo idx=" + idx.ToString());
                }
                if (CheckValue(value) == false)
                {
                    throw new InvalidValueException("PriAlignSettingInfo value=" + value.ToString());
                }
                preParam[idx] = value;
            }
        }

        public override string ToString()
        {
            return ToString("PriAlignSettingInfo");
        }
        /// <summary>
        /// Produces label = v0, v1, ..., v11; a null or empty label drops both the label and the
        /// equals sign.
        /// </summary>
        public string ToString(string label)
        {
            string str = string.Empty;

            if ((label != null) && (label.Length > 0))
            {
                str = label + " = ";
            }
            for (int k = 0; k < preParam.Length; k++)
            {
                if (k > 0) str += ", ";
                str += preParam[k].ToString();
            }
            return str;
        }

        /// <summary>
        /// Works like ToString(label), but a non-empty caret replaces the equals sign after the
        /// label. For example, label A with caret : gives A:0, 0, and so on. A caret without a
        /// label starts the text with the caret.
        /// </summary>
        public string ToString(string label, string caret)
        {
            string str=string.Empty;
            if(!String.IsNullOrEmpty(label))
            {
                str=label;
            }

            if(!String.IsNullOrEmpty(caret))
            {
                str+=caret;
            }
            else
            {
                if(!String.IsNullOrEmpty(str))
                {
                    str += " = ";
                }
            }
            for (int k = 0; k < preParam.Length; k++)
            {
                if (k > 0) str += ", ";
                str += preParam[k].ToString();
            }
            return str;
        }
        /// <summary>
        /// Writes one line per index as label= index, value, using the label exactly as given.
        /// </summary>
        public string ToStringWithChannel(string label)
        {
            StringBuilder sb = new StringBuilder(64);
            for (int i = 0; i < preParam.Length; i++)
            {
                sb.AppendLine(label + "= " + i + ", " + preParam[i]);
            }
            string str = sb.ToString();
            sb = null;
            return str;
        }
        public string ToStringWithChannel()
        {
            StringBuilder sb = new StringBuilder(64);
            for (int i = 0; i < preParam.Length; i++)
            {
                sb.AppendLine("["+i+"] = " + preParam[i]);
            }
            string str = sb.ToString();
            sb = null;
            return str;
        }
        public int Length
        {
            get
            {
                return preParam.Length;
            }
        }

        /// <summary>
        /// Copies the values first and the bounds second; null and self sources are ignored. The
        /// copied values are not rechecked against either range.
        /// </summary>
        public void CopyFrom(PreAlignCamSettingInfo src)
        {
            if (src == null) return;
            if (object.ReferenceEquals(this,src)) return;
            for (int i = 0; i < preParam.Length; i++)
            {
                preParam[i] = src.preParam[i];
            }
            offsetRange.CopyFrom(src.offsetRange);
        }
    }
    public class PreAlignSettings
    {
        public PreAlignCamSettingInfo PreAlignSetting = new PreAlignCamSettingInfo();
        public LightInfo PreLight = new LightInfo();
        public double PreMarkSize = 0;
        public string PreSetName = String.Empty;
        public string PreDimmFileName = String.Empty;

        /// <summary>
        /// The field initializers already created both sub-objects; Initialize zeros them.
        /// </summary>
        public PreAlignSettings()
        {
            PreAlignSetting.Initialize();
            PreLight.Initialize();
        }

        /// <summary>
        /// Runs the default constructor first so CopyFrom has fresh sub-objects to fill; a null src
        /// leaves the defaults.
        /// </summary>
        public PreAlignSettings(PreAlignSettings src)
            : this()
        {
            CopyFrom(src);
        }

        /// <summary>
        /// Values are copied into the existing sub-objects rather than replacing their references.
        /// Strings are assigned by reference, which acts as a copy because .NET strings are
        /// immutable.
        /// </summary>
        public void CopyFrom(PreAlignSettings src)
        {
            if (src == null) return;
            if (object.ReferenceEquals(this,src)) return;
            PreAlignSetting.CopyFrom(src.PreAlignSetting);
            PreLight.CopyFrom(src.PreLight);
            PreMarkSize = src.PreMarkSize;
            PreSetName = src.PreSetName;
            PreDimmFileName = src.PreDimmFileName;
        }
    }
}
