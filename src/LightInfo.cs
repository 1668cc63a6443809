/*
 * Holds a fixed set of integer light levels, one per channel, together with the range that each
 * level must lie in. The constructors set the range and zero every level, and the indexer checks
 * both channel and value on each write. CopyFrom takes the levels and the range from another
 * instance without those checks, and the ToString variants lay out the levels in several text
 * forms.
 */
using System;
using System.Text;

using Oblelor.McLibs;

namespace Oblelor.RecipeFile
{
    public class LightInfo
    {
        //////////////////////////////////////////////////
        // class constants

        public const int MaxLightValue = 100;

        //////////////////////////////////////////////////
        // class members
        OblelorRange range = new OblelorRange(0, MaxLightValue);
        /// <summary>
        /// MaxNumLight is a constant, so its later declaration still works here; the array, and so
        /// Length, stays at 4 channels.
        /// </summary>
        int[] light = new int[MaxNumLight];

        //////////////////////////////////////////////////
        // class constants
        public const int MaxNumLight = 4;

        //////////////////////////////////////////////////
        // constructors and destructor

        public LightInfo() : this(0, MaxLightValue)
        { }

        /// <summary>
        /// The given bounds replace the default of 0 to MaxLightValue; they are not checked against
        /// each other or against MaxLightValue.
        /// </summary>
        public LightInfo(int min, int max)
        {
            range.Min = min;
            range.Max = max;

            Initialize();
        }

        //////////////////////////////////////////////////
        // operations

        public void Initialize()
        {
            for (int i = 0; i < light.Length; i++)
                light[i] = 0;
        }

        //--------------------------------------------------

        private bool CheckIndex(int idx)
        {
            if (idx < 0 || idx >= MaxNumLight)
                return false;

            return true;
        }

        private bool CheckValue(int v)
        {
            if (range.InRange(v) == false)
                return false;

            return true;
        }

        public int this[int idx]
        {
            get
            {
                if (CheckIndex(idx) == false)
                    throw new IndexOutOfRangeException("LightInfo idx=" + idx);

                return light[idx];
            }

            // The index is checked before the value, and a rejected value leaves the stored level
            // unchanged.
            set
            {
                if (CheckIndex(idx) == false)
                    throw new IndexOutOfRangeException("LightInfo idx=" + idx);

                if (CheckValue(value) == false)
                    throw new InvalidValueException("LightInfo light=" + value);

                light[idx] = value;
            }
        }

        //

        public override string ToString()
        {
            return ToString("LightInfo");
        }

        /// <summary>
        /// A null or empty label gives only the levels, such as "0, 50, 0, 0"; any other label
        /// gives "Label = 0, 50, 0, 0".
        /// </summary>
        public string ToString(string label)
        {
            string str = string.Empty;

            if (label != null && label.Length > 0)
                str = label + " = ";

            for (int i = 0; i < light.Length; i++)
            {
                if (i > 0)
                    str += ", ";

                str += light[i];
            }

            return str;
        }

        /// <summary>
        /// A non-empty caret replaces " = " as the separator: label "L" with caret ":" gives "L:0,
        /// 50, 0, 0". Without a caret, " = " is added only after a non-empty label.
        /// </summary>
        public string ToString(string label, string caret)
        {
            string str = string.Empty;

            if (!string.IsNullOrEmpty(label))
            {
                str = label;
            }

            if (!string.IsNullOrEmpty(caret))
            {
                str += caret;
            }
            else
            {
                if (!string.IsNullOrEmpty(str))
                {
                    str += " = ";
                }
            }

            for (int i = 0; i < light.Length; i++)
            {
                if (i > 0)
                    str += ", ";

                str += light[i];
            }

            return str;
        }

        public string ToStringWithChannel(string label)
        {
            StringBuilder sb = new StringBuilder(64);

            for (int i = 0; i < light.Length; i++)
            {
                // Each channel gets its own line, for example "Ch= 0, 25" for label "Ch", with no
                // space before the equals sign.
                sb.AppendLine(label + "= " + i + ", " + light[i]);
            }

            string s = sb.ToString();
            sb = null;

            return s;
        }

        //--------------------------------------------------

        public int Length
        {
            get { return light.Length; }
        }

        public void CopyFrom(LightInfo src)
        {
            if (src == null)
                return;

            if (Object.ReferenceEquals(this, src))
                return;

            for (int i = 0; i < light.Length; i++)
            {
                light[i] = src.light[i];
            }

            // The range is copied after the levels; the loop relies on both arrays having
            // MaxNumLight entries.
            range.CopyFrom(src.range);
        }
    }
}
