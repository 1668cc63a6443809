/*
 * Holds the parameters of a ring-type mark: ring radius, start angle, count, mark radius and
 * polarity. It derives a square bounding region from the ring and mark radii, and adds copying, a
 * text form and field-wise equality on top of MarkShape.
 */
using System;

namespace Oblelor.RecipeFile
{
	public class RingMarkShape :MarkShape
	{

		public double MarkRadius;
		public double RingRadius = 0;
		public double AngleStart = 0;
		public int Count = 0;
		public int Polarity = 0;

		public RingMarkShape()
		{
			MarkRadius = 0.5;
			RingRadius = 0;
			AngleStart = 0;
			Count = 0;
			Polarity = 0;
		}
		public RingMarkShape(double mr, double rr, double angle, int cnt, int p)
		{
			MarkRadius = mr;
			RingRadius = rr;
			AngleStart = angle;
			Count = cnt;
			Polarity = p;
			// The region is a square centred on the origin that reaches RingRadius + MarkRadius
			// each way; e.g. rr 2 and mr 0.5 give -2.5 to 2.5. The default constructor does not
			// set it.
			OutsideRegion.Min.SetXY(-(RingRadius + MarkRadius), -(RingRadius + MarkRadius));
			OutsideRegion.Max.SetXY((RingRadius + MarkRadius), (RingRadius + MarkRadius));
		}
		public RingMarkShape(RingMarkShape ring)
		{
			MarkRadius = ring.MarkRadius;
			RingRadius = ring.RingRadius;
			AngleStart = ring.AngleStart;
			Count = ring.Count;
			Polarity = ring.Polarity;
			OutsideRegion = new Oblelor.McLibs.OblelorRegionD(ring.OutsideRegion);
		}
		public override string ToString()
		{
			// The text form writes the diameter, not the radius, in the order ring radius, angle,
			// count, size, polarity; a MarkRadius of 0.5 is written as 1.
			double MarkSize = MarkRadius * 2;
			return ("RingMark = " +
					RingRadius.ToString() + ", " +
					AngleStart.ToString() + ", " +
					Count.ToString() + ", " +
					MarkSize.ToString() + ", " +
					Polarity.ToString());
		}
		public override bool Equals(MarkShape shape)
		{
			// After the base comparison passes, all five fields must match exactly.
			if (!base.Equals(shape)) return false;
			RingMarkShape ring = (RingMarkShape)shape;
			if (RingRadius != ring.RingRadius ||
				AngleStart != ring.AngleStart ||
				Count != ring.Count ||
				MarkRadius != ring.MarkRadius ||
				Polarity != ring.Polarity)
				return false;
			return true;
		}
	}
}
