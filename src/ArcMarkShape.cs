/*
 * Describes an arc-shaped mark by center, radius, start angle and span, with read-only properties,
 * a line-format ToString, field-by-field equality and in-place copying. None of the constructors
 * sets OutsideRegion, so it keeps the base default.
 */
using System;
using Oblelor.McLibs;

namespace Oblelor.RecipeFile
{
    public class ArcMarkShape : MarkShape
    {
        #region member variable
        private OblelorPointD center;
        private double radius;
        private double angleStart;
        private double angleSpan;
        #endregion

        public ArcMarkShape()
        {
            center = new OblelorPointD(0, 0);
            radius = 0;
            angleStart = 0;
            angleSpan = 0;
        }

        public ArcMarkShape(double cx, double cy, double r, double ast, double asp)
        {
            center = new OblelorPointD(cx, cy);
            radius = r;
            angleStart = ast;
            angleSpan = asp;
        }

        /// <summary>
        /// Parses each number with double.Parse, so malformed text throws FormatException and the
        /// current culture decides the decimal separator. The two center strings are handed to the
        /// point constructor.
        /// </summary>
        public ArcMarkShape(string cx, string cy, string r, string ast, string asp)
        {
            center = new OblelorPointD(cx, cy);
            radius = double.Parse(r);
            angleStart = double.Parse(ast);
            angleSpan = double.Parse(asp);
        }

        #region property
        public double CenterX
        {
            get { return center.X; }
        }
        public double CenterY
        {
            get { return center.Y; }
        }
        public double Radius
        {
            get { return radius; }
        }
        public double AngleStart
        {
            get { return angleStart; }
        }
        public double AngleSpan
        {
            get { return angleSpan; }
        }
        #endregion

        #region override methods
        public override string ToString()
        {
            // Fields appear in the order center X, center Y, radius, start angle and span, each in
            // default double formatting.
            return "ArcMark = " + center.X.ToString() + ", " + center.Y.ToString() + ", " +radius.ToString() + ", " +angleStart.ToString() + ", " + angleSpan.ToString();
        }
        /// <summary>
        /// base.Equals first requires both shapes to report the same shape type, so the cast below
        /// only runs after that check. Doubles are compared exactly, and a null argument throws
        /// from the base call.
        /// </summary>
        public override bool Equals(MarkShape shape)
        {
            if (!base.Equals(shape))
                return false;

            ArcMarkShape arc = (ArcMarkShape)shape;

            if (center.X != arc.center.X || center.Y != arc.center.Y || radius != arc.radius || angleStart != arc.angleStart || angleSpan != arc.angleSpan)
                return false;

            return true;
        }
        #endregion

        /// <summary>
        /// Copies values into the existing center object instead of replacing it. Null or self
        /// input leaves this instance unchanged. Base members such as OutsideRegion and ModelName
        /// are not copied.
        /// </summary>
        public void CopyFrom(ArcMarkShape src)
        {
            if (src == null)
                return;
            if (object.ReferenceEquals(this, src))
                return;

            center.CopyFrom(src.center);
            radius = src.radius;
            angleStart = src.angleStart;
            angleSpan = src.angleSpan;
        }

        /// <summary>
        /// Anything that is not an ArcMarkShape, including null, is ignored without error.
        /// </summary>
        public void CopyFrom(MarkShape shape)
        {
            if (shape == null)
                return;
            if (!(shape is ArcMarkShape))
                return;
            this.CopyFrom((ArcMarkShape)shape);
        }
    }
}
