/*
 * Base type for mark shapes. It holds the inner and outer bounding regions and a model name, maps
 * the runtime subclass to a shape-type constant, and bases equality on that constant.
 */
using Oblelor.McLibs;
using System;

namespace Oblelor.RecipeFile
{
    public class MarkShape
    {
        #region member value
        //Inside region which is according to the set mark size.
        public OblelorRegionD InsideRegion = new OblelorRegionD(0, 0, 0, 0);

        //Outside region which is counted by the datas of each inherited class.
        public OblelorRegionD OutsideRegion = new OblelorRegionD(-1, -1, 1, 1);
        public string ModelName = "none";
        #endregion

        #region method
        /// <summary>
        /// The tests run in the listed order and the first match wins, so a class derived from one
        /// of these reports its base's constant. A plain MarkShape gives Unknown.
        /// </summary>
        public MarkShapeConstant getShapeType()
        {
            if (this is CircleMarkShape)
                return MarkShapeConstant.FreeMark;
            else if (this is RingMarkShape)
                return MarkShapeConstant.RingMark;
            else if (this is BoxMarkShape)
                return MarkShapeConstant.BoxMark;
            else if (this is ArcMarkShape)
                return MarkShapeConstant.ArcMark;
            else if (this is CrossMarkShape)
                return MarkShapeConstant.CrossMark;
            else if (this is CornerShape)
                return MarkShapeConstant.Corner;
            else if (this is EdgeShape)
                return MarkShapeConstant.Edge;
            else if (this is MultiShapes)
                return MarkShapeConstant.MultiShapes;
            else if (this is LineMarkShape)
                return MarkShapeConstant.LineMark;
            else
                return MarkShapeConstant.Unknown;
        }
        #endregion

        #region virtual method
        /// <summary>
        /// Compares only shape types, not regions or ModelName. This overloads rather than
        /// overrides object.Equals(object), so code using the object version does not reach it.
        /// Subclasses call it before casting.
        /// </summary>
        public virtual bool Equals(MarkShape shape)
        {
            if (getShapeType() != shape.getShapeType())
                return false;
            return true;
        }
        #endregion
    }
}
