// Stand-in for the CAD host's plate object (AstSTEELAUTOMATIONLib.IPlate) and for the modeler that
// intersects a body with lines and planes (IAstModeler). A plate is a rectangle Lx x Ly centred on
// its Origin, in the plane through Origin normal to Normal, with its X side along XDirection; that
// plane is the plate's lower face and the body reaches Thickness along Normal.
using System;
using System.Collections.Generic;

namespace AstSTEELAUTOMATIONLib
{
    /// <summary>The body of an object, to intersect with lines and planes.</summary>
    public partial interface IAstModeler
    {
        /// <summary>The points where a line enters and leaves the body, in order along the line.</summary>
        IPoint3dArray intersectWithLine(ILine3d line);
        /// <summary>The segments where a plane cuts the body's faces.</summary>
        ILineSeg3dArray intersectWithPlane(IPlane plane);
    }

    public partial interface IPlate : IEqualPartObject
    {
        IRole RoleObject { get; }
        bool IsKindOf(eClassType classType);
        double Thickness { get; }
        /// <summary>The centre of the plate's contour on its lower face.</summary>
        IPoint3d CenterPoint { get; }
        /// <summary>The plane of the lower face and of the upper face (Thickness along the normal).</summary>
        void getUpperAndLowerPlane(out IPlane upper, out IPlane lower);
        /// <summary>The contour of the plate on its lower face.</summary>
        IAugPolygon3d getBaseContour();
        /// <summary>The outer contour of the plate.</summary>
        IAugPolygon3d getOuterAugPolygon();
        IAstModeler AstModeler { get; }
        IAstModeler getAstModeler(eBodyContext context);
    }

    public partial interface Plate : IPlate
    {
    }

    /// <summary>A plate the host example builds.</summary>
    public partial class PlateClass : AstObjectClass, Plate
    {
        /// <summary>The host's class number of a plate.</summary>
        public const int PlateClassType = 300;

        public PlateClass() : base(PlateClassType)
        {
        }

        public double Thickness { get; set; }

        /// <summary>Centre of the contour on the lower face.</summary>
        public IPoint3d Origin { get; set; }

        /// <summary>Normal of the plate, from the lower face to the upper one.</summary>
        public IVector3d Normal { get; set; }

        /// <summary>Direction of the plate's X side.</summary>
        public IVector3d XDirection { get; set; }

        /// <summary>Size of the contour along XDirection.</summary>
        public double Lx { get; set; }

        /// <summary>Size of the contour across XDirection.</summary>
        public double Ly { get; set; }

        public IPoint3d CenterPoint => Origin;

        public IAstModeler AstModeler => getAstModeler(default(eBodyContext));

        /// <summary>The plate's in-plane axes: u along XDirection (made normal to Normal), v = Normal x u, and the unit normal.</summary>
        void Axes(out IVector3d u, out IVector3d v, out IVector3d n)
        {
            n = new DSCGEOMCOMLib.Vector3dClass();
            n.setFrom(Normal);
            n.Normalize();
            u = new DSCGEOMCOMLib.Vector3dClass();
            u.setFrom(XDirection);
            IVector3d along = new DSCGEOMCOMLib.Vector3dClass();
            along.setFrom(n);
            along.Multiply(-u.DotProduct(n));
            u.Add(along);
            u.Normalize();
            v = n.CrossProduct(u);
            v.Normalize();
        }

        List<double[]> Contour()
        {
            return new List<double[]> {
                new[] { -Lx / 2, -Ly / 2 }, new[] { Lx / 2, -Ly / 2 }, new[] { Lx / 2, Ly / 2 }, new[] { -Lx / 2, Ly / 2 } };
        }

        public void getUpperAndLowerPlane(out IPlane upper, out IPlane lower)
        {
            Axes(out IVector3d u, out IVector3d v, out IVector3d n);
            lower = new DSCGEOMCOMLib.planeClass();
            lower.CreateFromPointAndNormal(Origin, n);
            IPoint3d top = new DSCGEOMCOMLib.Point3dClass();
            top.setFrom(Origin);
            IVector3d offset = new DSCGEOMCOMLib.Vector3dClass();
            offset.setFrom(n);
            offset.Multiply(Thickness);
            top.Add(offset);
            upper = new DSCGEOMCOMLib.planeClass();
            upper.CreateFromPointAndNormal(top, n);
        }

        public IAugPolygon3d getBaseContour()
        {
            Axes(out IVector3d u, out IVector3d v, out IVector3d n);
            var polygon = new DSCGEOMCOMLib.AugPolygon3dClass();
            foreach (double[] corner in Contour()) {
                IPoint3d vertex = new DSCGEOMCOMLib.Point3dClass();
                vertex.Create(Origin.x + corner[0] * u.x + corner[1] * v.x,
                    Origin.y + corner[0] * u.y + corner[1] * v.y,
                    Origin.z + corner[0] * u.z + corner[1] * v.z);
                polygon.AppendVertex(vertex);
            }
            return polygon;
        }

        /// <summary>The stand-in's plates are plain rectangles: the outer contour is the base contour.</summary>
        public IAugPolygon3d getOuterAugPolygon()
        {
            return getBaseContour();
        }

        public IAstModeler getAstModeler(eBodyContext context)
        {
            Axes(out IVector3d u, out IVector3d v, out IVector3d n);
            return new PrismBody(Origin, u, v, n, Contour(), 0.0, Thickness);
        }
    }
}
