// Stand-in for the geometry library (DSCGEOMCOMLib): the point array class.
using System.Collections;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace DSCGEOMCOMLib
{
    /// <summary>
    /// An ordered list of points. It keeps copies of the points it is given and hands out the
    /// points it keeps, so a call on an item changes the array's point.
    /// </summary>
    public partial class Point3dArrayClass : Point3dArray
    {
        private readonly List<IPoint3d> items = new List<IPoint3d>();

        public Point3dArrayClass()
        {
        }

        public int Count
        {
            get { return items.Count; }
        }

        public IPoint3d this[int index]
        {
            get { return items[index]; }
            set { items[index] = Point3dClass.CopyOf(value); }
        }

        public void Add(IPoint3d point)
        {
            items.Add(Point3dClass.CopyOf(point));
        }

        public void Clear()
        {
            items.Clear();
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
