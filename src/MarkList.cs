/*
 * Keeps an ordered list of mark shapes and copies another list's shapes into it by branching on
 * each shape's type code. Init empties the list, so Init followed by CopyFrom replaces the
 * contents, while CopyFrom alone adds to them.
 */
using System.Collections.Generic;

using Oblelor.McLibs;

namespace Oblelor.RecipeFile
{
    /// <summary>
    /// Holds the mark shapes of a recipe; CopyFrom appends copies of the shapes rather than
    /// replacing the list.
    /// </summary>
    public class MarkList
    {
        //////////////////////////////////////////////////
        // class members
        protected List<MarkShape> shapes = new List<MarkShape>();

        //////////////////////////////////////////////////
        // constructors and destructor

        public MarkList()
        { }

        //////////////////////////////////////////////////
        // properties

        public List<MarkShape> Shapes
        {
            set
            {
                // Stores the caller's list object itself, so later Init or CopyFrom calls change
                // that same list; a null value makes both of them throw.
                this.shapes = value;
            }
            get
            {
                return shapes;
            }
        }

        //////////////////////////////////////////////////
        // operations

        public void Init()
        {
            // Example: with two shapes held, CopyFrom of a three-shape source yields five; calling
            // Init first yields three.
            shapes.Clear();
        }

        public void CopyFrom(MarkList src)
        {
            // A null source leaves the list as it was.
            if (src == null) return;

            // Copies are added in source order after any shapes already held.
            for (int i = 0; i < src.shapes.Count; i++)
            {
                MarkShape item = src.shapes[i];

                // Each known type is copied through its copy constructor, the arc through
                // CopyFrom; only a shape of unknown type is dropped.
                switch (item.getShapeType())
                {
                    // Each cast assumes the type code matches the shape's runtime class; a
                    // mismatch throws InvalidCastException and ends the copy, and the shapes added
                    // before it stay in the list.
                    case MarkShapeConstant.FreeMark:
                        CircleMarkShape cs = new CircleMarkShape((CircleMarkShape)item);
                        shapes.Add(cs);
                        break;
                    case MarkShapeConstant.RingMark:
                        RingMarkShape rs = new RingMarkShape((RingMarkShape)item);
                        shapes.Add(rs);
                        break;
                    case MarkShapeConstant.BoxMark:
                        shapes.Add(new BoxMarkShape((BoxMarkShape)item));
                        break;
                    case MarkShapeConstant.LineMark:
                        shapes.Add(new LineMarkShape((LineMarkShape)item));
                        break;
                    case MarkShapeConstant.ArcMark:
                        ArcMarkShape arc = new ArcMarkShape();
                        arc.CopyFrom(item);
                        shapes.Add(arc);
                        break;
                    case MarkShapeConstant.CrossMark:
                        shapes.Add(new CrossMarkShape((CrossMarkShape)item));
                        break;
                    case MarkShapeConstant.Corner:
                        shapes.Add(new CornerShape((CornerShape)item));
                        break;
                    case MarkShapeConstant.Edge:
                        shapes.Add(new EdgeShape((EdgeShape)item));
                        break;
                    case MarkShapeConstant.MultiShapes:
                        shapes.Add(new MultiShapes((MultiShapes)item));
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
