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
            shapes.Clear();
        }

        public void CopyFrom(MarkList src)
        {
            // A null source leaves the list untouched.
            if (src == null) return;

            for (int i = 0; i < src.shapes.Count; i++)
            {
                MarkShape item = src.shapes[i];

                // Only the free and ring types are copied, each through its copy constructor;
                // every other type is dropped, so the copy can hold fewer shapes than the source.
                switch (item.getShapeType())
                {
                    case MarkShapeConstant.FreeMark:
                        CircleMarkShape cs = new CircleMarkShape((CircleMarkShape)item);
                        shapes.Add(cs);
                        break;
                    case MarkShapeConstant.RingMark:
                        RingMarkShape rs = new RingMarkShape((RingMarkShape)item);
                        shapes.Add(rs);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
