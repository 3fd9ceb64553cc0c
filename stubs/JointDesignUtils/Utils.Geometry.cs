// Stand-in for the support library JointDesignUtils: the Utils helpers on the geometry of the joint's
// members: faces and coordinate systems at the connection, projections of the members' end forces on the
// connection, offsets between members, copes.
using System;
using AstSTEELAUTOMATIONLib;

namespace JointDesignUtils
{
    public partial class Utils
    {
        static IVector3d Copy(IVector3d v)
        {
            return NewVector(v.x, v.y, v.z);
        }

        static IVector3d Scaled(IVector3d v, double factor)
        {
            return NewVector(v.x * factor, v.y * factor, v.z * factor);
        }

        static IVector3d Minus(IVector3d a, IVector3d b)
        {
            return NewVector(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        static IVector3d AxisOf(IBeam beam)
        {
            return Unit(beam.EndPoint.Subtract(beam.StartPoint));
        }

        static double Along(IPoint3d p, IVector3d direction)
        {
            return p.x * direction.x + p.y * direction.y + p.z * direction.z;
        }

        /// <summary>
        /// The points of the two members' system lines nearest each other; true when the lines are parallel
        /// (then the projection of the second one's start on the first, and that start).
        /// </summary>
        static bool NearestPoints(IBeam first, IBeam second, out IPoint3d onFirst, out IPoint3d onSecond)
        {
            IPoint3d p1 = first.StartPoint, q1 = second.StartPoint;
            IVector3d d1 = first.EndPoint.Subtract(p1), d2 = second.EndPoint.Subtract(q1), r = p1.Subtract(q1);
            double a = Dot(d1, d1), e = Dot(d2, d2), f = Dot(d2, r), c = Dot(d1, r), b = Dot(d1, d2);
            double denom = a * e - b * b;
            double s, t;
            bool parallel = Math.Abs(denom) < 1e-12 * Math.Max(a * e, 1.0);
            if (parallel) {
                s = a > 0 ? -c / a : 0.0;
                t = 0.0;
            } else {
                s = (b * f - c * e) / denom;
                t = (a * f - b * c) / denom;
            }
            onFirst = NewPoint(p1.x + s * d1.x, p1.y + s * d1.y, p1.z + s * d1.z);
            onSecond = NewPoint(q1.x + t * d2.x, q1.y + t * d2.y, q1.z + t * d2.z);
            return parallel;
        }

        /// <summary>
        /// Normal of the face of the main member the secondary one frames into, pointing from the main member
        /// towards the secondary one: the secondary's direction away from the node, without its component along
        /// the main member's axis (the main axis itself when the members are collinear).
        /// </summary>
        static IVector3d ConnectionNormal(IBeam main, IBeam secondary)
        {
            NearestPoints(main, secondary, out IPoint3d onMain, out IPoint3d onSecondary);
            IVector3d away = AxisOf(secondary);
            IPoint3d middle = NewPoint((secondary.StartPoint.x + secondary.EndPoint.x) / 2.0, (secondary.StartPoint.y + secondary.EndPoint.y) / 2.0, (secondary.StartPoint.z + secondary.EndPoint.z) / 2.0);
            if (Dot(away, middle.Subtract(onMain)) < 0) {
                away = Scaled(away, -1.0);
            }
            if (main == secondary) {
                return away;
            }
            IVector3d mainAxis = AxisOf(main);
            IVector3d normal = Minus(away, Scaled(mainAxis, Dot(away, mainAxis)));
            if (normal.Length < 1e-9) {
                return Dot(away, mainAxis) >= 0 ? mainAxis : Scaled(mainAxis, -1.0);
            }
            return Unit(normal);
        }

        /// <summary>
        /// A member's end forces (P along its axis, V along its section height) as the axial and in-plane
        /// components on a face of normal n: P keeps its sign as seen along the member, V the sign it had.
        /// </summary>
        static void ProjectOnFace(IBeam member, IVector3d normal, double P, double V, out double Pproj, out double Vproj)
        {
            IVector3d axis = AxisOf(member);
            IVector3d height = Unit(member.PhysicalCSMid.ZAxis);
            IVector3d n = Dot(axis, normal) < 0 ? Scaled(normal, -1.0) : normal;
            IVector3d force = NewVector(P * axis.x + V * height.x, P * axis.y + V * height.y, P * axis.z + V * height.z);
            Pproj = Dot(force, n);
            IVector3d inPlane = Minus(force, Scaled(n, Pproj));
            Vproj = (V < 0 ? -1.0 : 1.0) * inPlane.Length;
        }

        /// <summary>
        /// The secondary members' end forces projected on the main member's face (axial P normal to it, shear V
        /// in it), and for two secondary members the forces their common bolts carry: the larger axial force
        /// and the sum of the shears. Without a second member its outputs are zero.
        /// </summary>
        public static void getCombinedForcesDataAtMain(IBeam main, IBeam sec1, IBeam sec2, double P1, double V1, double P2, double V2,
            out double P1proj, out double V1proj, out double P2proj, out double V2proj, out double Pcombined, out double Vcombined)
        {
            ProjectOnFace(sec1, ConnectionNormal(main, sec1), P1, V1, out P1proj, out V1proj);
            if (sec2 == null) {
                P2proj = V2proj = 0.0;
                Pcombined = P1proj;
                Vcombined = V1proj;
                return;
            }
            ProjectOnFace(sec2, ConnectionNormal(main, sec2), P2, V2, out P2proj, out V2proj);
            Pcombined = Math.Max(P1proj, P2proj);
            Vcombined = V1proj + V2proj;
        }

        /// <summary>The rafter's end forces projected on the column face its end plate bears on.</summary>
        public static void getCombinedForcesForGableWallEP(IBeam rafter, IBeam column, double V, double P, out double Vproj, out double Pproj)
        {
            ProjectOnFace(rafter, ConnectionNormal(column, rafter), P, V, out Pproj, out Vproj);
        }

        /// <summary>
        /// The member's end forces (V along its section height, P along its axis) projected on a plate whose
        /// coordinate system is given: P normal to the plate, V in its plane. With flag false (the base plates,
        /// which pass their column twice) the plate is under the column's foot, its Z pointing into the column:
        /// a compression P (positive, as their bearing check takes it) presses against Z, so the anchors get -P.
        /// </summary>
        public static void getCombinedForcesDataForFrontPlSplice(IBeam member, IBeam other, ICS3d plateCS, bool flag, double V, double P, out double Vproj, out double Pproj)
        {
            ProjectOnFace(member, Unit(plateCS.ZAxis), P, V, out Pproj, out Vproj);
            Pproj = flag ? Pproj : -Pproj;
        }

        /// <summary>The point moved along the member's axis onto the plane (through pointOnPlane).</summary>
        public static void projectAlongBeam(IBeam beam, IPlane plane, IPoint3d pointOnPlane, ref IPoint3d point)
        {
            IVector3d axis = AxisOf(beam);
            IVector3d normal = Unit(plane.Normal);
            double denom = Dot(axis, normal);
            if (Math.Abs(denom) < 1e-12) {
                return;
            }
            double t = Dot(pointOnPlane.Subtract(point), normal) / denom;
            point = NewPoint(point.x + t * axis.x, point.y + t * axis.y, point.z + t * axis.z);
        }

        /// <summary>The member's coordinate system moved to where its axis meets the plane.</summary>
        public static void getBeamCSAtPlane(IBeam beam, IPlane plane, out ICS3d cs)
        {
            DSCGEOMCOMLib.CS3dClass result = new DSCGEOMCOMLib.CS3dClass();
            result.setFrom(beam.PhysicalCSMid);
            IPoint3d origin = NewPoint(beam.StartPoint.x, beam.StartPoint.y, beam.StartPoint.z);
            projectAlongBeam(beam, plane, plane.PointOnPlane, ref origin);
            result.Origin = origin;
            cs = result;
        }

        /// <summary>
        /// The coordinate system on top of the second member where it meets the first: its own axes, the origin
        /// on its system line nearest the first member's, moved half its depth along its section height.
        /// </summary>
        public static void getCoordSystemForTopOfSecondary(IBeam first, IBeam second, out DSCGEOMCOMLib.CS3d cs)
        {
            NearestPoints(first, second, out IPoint3d _, out IPoint3d onSecond);
            DSCGEOMCOMLib.CS3dClass result = new DSCGEOMCOMLib.CS3dClass();
            result.setFrom(second.PhysicalCSMid);
            IVector3d height = Unit(second.PhysicalCSMid.ZAxis);
            double half = second.getProfType().getGeometricalData(eProfCommonData.kProfHeight) / 2.0;
            result.Origin = NewPoint(onSecond.x + half * height.x, onSecond.y + half * height.y, onSecond.z + half * height.z);
            cs = result;
        }

        /// <summary>The plane of the main member's face the secondary member frames into, its normal towards the secondary.</summary>
        public static void getBeamFacePlane(IBeam main, IBeam secondary, out IPlane plane)
        {
            IVector3d normal = ConnectionNormal(main, secondary);
            NearestPoints(main, secondary, out IPoint3d onMain, out IPoint3d _);
            IProfType profile = main.getProfType();
            double depth = profile.getGeometricalData(eProfCommonData.kProfHeight);
            double width = profile.getGeometricalData(eProfCommonData.kWidth);
            ICS3d cs = main.PhysicalCSMid;
            double distance = Math.Abs(Dot(normal, Unit(cs.YAxis))) * width / 2.0 + Math.Abs(Dot(normal, Unit(cs.ZAxis))) * depth / 2.0;
            plane = new DSCGEOMCOMLib.planeClass();
            plane.CreateFromPointAndNormal(NewPoint(onMain.x + distance * normal.x, onMain.y + distance * normal.y, onMain.z + distance * normal.z), normal);
        }

        /// <summary>The member's axis direction pointing away from the reference point (from its nearer end into the member).</summary>
        public static void getAxisDirWithRefPoint(IPoint3d reference, IBeam beam, out IVector3d direction)
        {
            direction = AxisOf(beam);
            if (reference.DistanceTo(beam.EndPoint) < reference.DistanceTo(beam.StartPoint)) {
                direction = Scaled(direction, -1.0);
            }
        }

        /// <summary>
        /// The directions of a connection angle: ZS the secondary member's section height, X the normal of the
        /// main member's face towards the secondary member, Y = ZS × X.
        /// </summary>
        public static void getAngleDirections(IBeam main, IBeam secondary, out IVector3d ZS, out IVector3d X, out IVector3d Y)
        {
            ZS = Unit(secondary.PhysicalCSMid.ZAxis);
            X = ConnectionNormal(main, secondary);
            Y = Unit(ZS.CrossProduct(X));
        }

        /// <summary>
        /// How far the main member's section middle lies from the secondary member's along the direction
        /// (positive when the main one is higher): the callers take a top cope's depth below the main top as
        /// depth − (Hmain − Hsec) / 2 − offset (ShearPlateNewDesign.cs:2330, ClipAngleDesign.cs:1598).
        /// </summary>
        public static double getVerticalMiddleOffset(IBeam main, IBeam secondary, IVector3d direction)
        {
            NearestPoints(main, secondary, out IPoint3d onMain, out IPoint3d onSecondary);
            return Dot(onMain.Subtract(onSecondary), Unit(direction));
        }

        /// <summary>
        /// How far the secondary member's top lies below the main member's top (global Z), at the node; the
        /// cut-back does not change it for prismatic members. A column's top is its upper end.
        /// </summary>
        public static double getOffsetDistBtwSecBeamTopAndMainBeamTop(IBeam main, IBeam secondary, double cutBack)
        {
            IVector3d up = NewVector(0, 0, 1);
            NearestPoints(main, secondary, out IPoint3d onMain, out IPoint3d onSecondary);
            double mainTop = Math.Abs(Dot(AxisOf(main), up)) > 0.99 ? Math.Max(Along(main.EndPoint, up), Along(main.StartPoint, up))
                : Along(onMain, up) + Extent(main, up);
            double secondaryTop = Along(onSecondary, up) + Extent(secondary, up);
            return mainTop - secondaryTop;
        }

        /// <summary>Half the extent of a member's section along a direction (rectangular envelope).</summary>
        static double Extent(IBeam beam, IVector3d direction)
        {
            IProfType profile = beam.getProfType();
            ICS3d cs = beam.PhysicalCSMid;
            IVector3d d = Unit(direction);
            return Math.Abs(Dot(d, Unit(cs.YAxis))) * profile.getGeometricalData(eProfCommonData.kWidth) / 2.0
                 + Math.Abs(Dot(d, Unit(cs.ZAxis))) * profile.getGeometricalData(eProfCommonData.kProfHeight) / 2.0;
        }

        /// <summary>
        /// Whether the secondary member's flange on the side of the direction runs into the main member's flange
        /// there: it reaches past the inner face of the main member's flange.
        /// </summary>
        static bool FlangesClash(IBeam main, IBeam secondary, IVector3d direction)
        {
            IVector3d d = Unit(direction);
            NearestPoints(main, secondary, out IPoint3d onMain, out IPoint3d onSecondary);
            double mainInner = Along(onMain, d) + Extent(main, d) - main.getProfType().getGeometricalData(eProfCommonData.kFlange);
            double secondaryOuter = Along(onSecondary, d) + Extent(secondary, d);
            return secondaryOuter > mainInner + Epsilon;
        }

        /// <summary>
        /// Whether a cope of the secondary member on the side of the direction is made: never for setting 0,
        /// always for 1, otherwise (automatic) when its flange would run into the main member's flange.
        /// </summary>
        public static bool autoCopeDoSomething(IBeam main, IBeam secondary, IVector3d direction, int copeSetting, int depthSetting, double depth)
        {
            if (copeSetting == 0) {
                return false;
            }
            if (copeSetting == 1) {
                return true;
            }
            return FlangesClash(main, secondary, direction);
        }

        /// <summary>
        /// Clears the automatic cope when the secondary member's flanges run into neither flange of the main
        /// member (its section height up and down); the forbid flag is left as it is.
        /// </summary>
        public static void checkIfAutocopeIsEnabled(ref int autocope, ref int forbidAutocope, int side, IBeam main, IBeam secondary)
        {
            IVector3d up = Unit(secondary.PhysicalCSMid.ZAxis);
            if (!FlangesClash(main, secondary, up) && !FlangesClash(main, secondary, Scaled(up, -1.0))) {
                autocope = 0;
            }
        }

        /// <summary>
        /// Distance from the top of the secondary member's upper flange down to the top of its end plate (the
        /// first plate the connection created), along the member's section height; left as it is when the joint
        /// holds no plate yet.
        /// </summary>
        public static void getDistPlFromUpperFl_SSEndPLate(IStressModuleJoint joint, IBeam main, IBeam secondary, ref double distance)
        {
            IPlate plate = null;
            for (int i = 0; i < joint.CreatedObjects.Count && plate == null; i++) {
                plate = joint.CreatedObjects[i] as IPlate;
            }
            if (plate == null) {
                return;
            }
            IVector3d up = Unit(secondary.PhysicalCSMid.ZAxis);
            IPoint3dArray vertices = plate.getBaseContour().Vertices;
            double plateTop = double.MinValue;
            for (int i = 0; i < vertices.Count; i++) {
                plateTop = Math.Max(plateTop, Along(vertices[i], up));
            }
            NearestPoints(main, secondary, out IPoint3d _, out IPoint3d onSecondary);
            double secondaryTop = Along(onSecondary, up) + secondary.getProfType().getGeometricalData(eProfCommonData.kProfHeight) / 2.0;
            distance = secondaryTop - plateTop;
        }
    }
}
