/*
 * Bundles a list of mark shapes with a count, a position, a list of ids, a row and column, and an
 * averaging flag, each exposed through a read/write property. The list setters store the caller's
 * own list, so both sides share it from then on. Init empties the lists and the count but keeps
 * the position, row, column and flag.
 */
using System.Collections.Generic;

namespace Oblelor.RecipeFile
{
    public class MultiMarkList
    {
        //////////////////////////////////////////////////
        // class members
        protected List<MarkShape> shapes = new List<MarkShape>();
        /// <summary>
        /// Cnt is stored apart from shapes.Count, and only Init resets both together.
        /// </summary>
        protected int cnt = 0;
        protected double xPos = 0;
        protected double yPos = 0;
        /// <summary>
        /// Nothing here ties the ids to the shapes by index.
        /// </summary>
        protected List<int> id = new List<int>();

        protected bool markAvemode = false;
        protected int row = 0;
        protected int col = 0;

        //////////////////////////////////////////////////
        // constructors and destructor

        public MultiMarkList()
        { }

        //////////////////////////////////////////////////
        // properties

        public List<MarkShape> Shapes
        {
            // A null assigned here is accepted, and a later Init would then throw
            // NullReferenceException.
            set
            {
                this.shapes = value;
            }
            get
            {
                return shapes;
            }
        }

        public int Cnt
        {
            set
            {
                this.cnt = value;
            }
            get
            {
                return cnt;
            }
        }

        public double XPos
        {
            set
            {
                this.xPos = value;
            }
            get
            {
                return xPos;
            }
        }

        public double YPos
        {
            set
            {
                this.yPos = value;
            }
            get
            {
                return yPos;
            }
        }

        public List<int> Id
        {
            set
            {
                this.id = value;
            }
            get
            {
                return id;
            }
        }

        public int Row
        {
            get
            {
                return this.row;
            }

            set
            {
                this.row = value;
            }
        }

        public int Col
        {
            get
            {
                return this.col;
            }

            set
            {
                this.col = value;
            }
        }

        public bool MarkAveMode
        {
            get
            {
                return markAvemode;
            }

            set
            {
                markAvemode = value;
            }
        }

        //////////////////////////////////////////////////
        // operations

        public void Init()
        {
            // The lists are cleared in place, so any list handed out earlier through Shapes or Id
            // is emptied too.
            shapes.Clear();
            cnt = 0;
            id.Clear();
        }
    }
}
