/*
 * Represents a polygon mark as an ordered vertex list plus a polarity value, and trims it to an
 * axis-aligned region. Clip runs one clipping pass over X and then another over Y, each building a
 * new point list from the previous one, and empties Vertices if a pass yields nothing. Equals
 * builds on the base shape comparison, then matches polarity and the vertices position by
 * position.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Oblelor.McLibs;

namespace Oblelor.RecipeFile {
    /// <summary>
    /// Polygon class.
    /// </summary>
    public class PolygonShape : MarkShape {
        #region fields
        /// <summary>
        /// Order matters: each vertex joins the next, and the last joins the first, to form the
        /// edges Clip walks.
        /// </summary>
        public List<OblelorPointD> Vertices = new List<OblelorPointD>();
        public int Polarity = 0;
        #endregion

        /// <summary>
        /// constructer
        /// </summary>
        public PolygonShape()
            : base() {
        }
        /// <summary>
        /// copy constructer
        /// </summary>
        /// <param name="polygon">PolygonShape object to copy.</param>
        public PolygonShape(PolygonShape polygon)
            : base() {
            // Each point is copied into a new OblelorPointD, so clipping the copy leaves the
            // source vertices unchanged.
            for (int i = 0; i < polygon.Vertices.Count; i++) {
                Vertices.Add(new OblelorPointD(polygon.Vertices[i]));
            }
            Polarity = polygon.Polarity;
        }
        /// <param name="rect"></param>
        public void Clip(OblelorRegionD rect) {
            // Clipping is done in two passes: first X against Min.X and Max.X, then Y against
            // Min.Y and Max.Y. Edges from each vertex to the next are tested, and the closing
            // edge from the last vertex back to the first.
            if (Vertices.Count == 0) {
                return;
            }
            List<OblelorPointD> plst = new List<OblelorPointD>();
            int i = 0;
            Double x1, x2, y1, y2, coef;
            while (true) {
                x1 = Vertices[i].X;
                y1 = Vertices[i].Y;
                if (rect.Min.X <= x1 && x1 <= rect.Max.X) {
                    plst.Add(new OblelorPointD(x1, y1));
                }
                // The modulo makes the last step use the closing edge back to vertex 0.
                x2 = Vertices[(i + 1) % Vertices.Count].X;
                y2 = Vertices[(i + 1) % Vertices.Count].Y;
                // An edge with x1 == x2 can never strictly straddle a vertical boundary, so this
                // zero slope is never used to interpolate.
                if (x1 == x2) {
                    coef = 0; //avoid dividing by zero
                } else {
                    coef = (y2 - y1) / (x2 - x1);
                }
                // Example: the edge (0,0) to (10,10) with Min.X = 5 gives coef 1 and adds (5, 5).
                // The comparisons are strict, so a vertex lying exactly on a boundary is kept by
                // the check above and adds no extra crossing point.
                if (x1 < rect.Min.X && rect.Min.X < x2) {
                    plst.Add(new OblelorPointD(rect.Min.X, y1 + coef * (rect.Min.X - x1)));
                } else if (x2 < rect.Max.X && rect.Max.X < x1) {
                    plst.Add(new OblelorPointD(rect.Max.X, y1 + coef * (rect.Max.X - x1)));
                }
                // An edge may cross both boundaries. Left-to-right edges add the Min.X point
                // before the Max.X one, and right-to-left edges do the reverse, so the points stay
                // in travel order.
                if (x1 < rect.Max.X && rect.Max.X < x2) {
                    plst.Add(new OblelorPointD(rect.Max.X, y1 + coef * (rect.Max.X - x1)));
                } else if (x2 < rect.Min.X && rect.Min.X < x1) {
                    plst.Add(new OblelorPointD(rect.Min.X, y1 + coef * (rect.Min.X - x1)));
                }
                if (++i == Vertices.Count) {
                    break;
                }
            }
            if (plst.Count == 0) {
                Vertices.Clear();
                return;
            }
            // The Y pass reads the X-clipped points, not Vertices, and uses the inverse slope
            // dx/dy to place crossings on Min.Y and Max.Y.
            List<OblelorPointD> plst2 = new List<OblelorPointD>();
            i = 0;
            while (true) {
                x1 = plst[i].X;
                y1 = plst[i].Y;
                if (rect.Min.Y <= y1 && y1 <= rect.Max.Y) {
                    plst2.Add(new OblelorPointD(x1, y1));
                }
                x2 = plst[(i + 1) % plst.Count].X;
                y2 = plst[(i + 1) % plst.Count].Y;
                if (y1 == y2) {
                    coef = 0;
                } else {
                    coef = (x2 - x1) / (y2 - y1);
                }
                if (y1 < rect.Min.Y && rect.Min.Y < y2) {
                    plst2.Add(new OblelorPointD(x1 + coef * (rect.Min.Y - y1), rect.Min.Y));
                } else if (y2 < rect.Max.Y && rect.Max.Y < y1) {
                    plst2.Add(new OblelorPointD(x1 + coef * (rect.Max.Y - y1), rect.Max.Y));
                }
                if (y1 < rect.Max.Y && rect.Max.Y < y2) {
                    plst2.Add(new OblelorPointD(x1 + coef * (rect.Max.Y - y1), rect.Max.Y));
                } else if (y2 < rect.Min.Y && rect.Min.Y < y1) {
                    plst2.Add(new OblelorPointD(x1 + coef * (rect.Min.Y - y1), rect.Min.Y));
                }
                if (++i == plst.Count) {
                    break;
                }
            }
            // Vertices is replaced by the new list only here, so it keeps its old contents until
            // both passes finish.
            if (plst2.Count == 0) {
                Vertices.Clear();
            } else Vertices = plst2;
        }
        /// <returns></returns>
        public override string ToString() {
            return "Polygon";
        }
        /// <summary>
        /// compare whether it is same as shape object.
        /// </summary>
        /// <param name="sh">object to compare.</param>
        /// <returns>true: same instance.</returns>
        public override bool Equals(MarkShape sh) {
            if (!base.Equals(sh)) {
                return false;
            }
            PolygonShape p = (PolygonShape)sh;
            if (Vertices.Count != p.Vertices.Count) {
                return false;
            }
            if (Polarity != p.Polarity) {
                return false;
            }
            // Vertices are compared at the same index, so the same outline starting from a
            // different vertex compares unequal.
            for (int i = 0; i < p.Vertices.Count; i++) {
                if (!Vertices[i].Equals(p.Vertices[i])) {
                    return false;
                }
            }
            return true;
        }
    }
}
