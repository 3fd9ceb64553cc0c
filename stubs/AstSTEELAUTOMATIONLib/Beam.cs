// Stand-in for the CAD host's beam object (AstSTEELAUTOMATIONLib.IBeam / Beam): a profile of the
// catalogue in stubs/data/profiles.tsv, a material, a system line from StartPoint to EndPoint, a
// rotation about that line and its features (shortenings at the ends). The beam's coordinate systems
// follow the host's convention as the modules read it: X along the system line from start to end,
// Z the height (web) direction of the section, Y = Z x X the normal of the web. With rotation 0 the
// height direction of a beam that is not vertical points up (global +Z, made normal to X); a vertical
// beam (a column) has its web normal along global +Y. The rotation turns Y and Z about X.
// The body is the profile's section extruded along the system line; the physical coordinate
// systems lie on the system line at the physical ends (after shortenings) and in the middle.
using System;
using System.Collections.Generic;

namespace AstSTEELAUTOMATIONLib
{
    public partial interface IBeam : IEqualPartObject
    {
        IPoint3d StartPoint { get; }
        IPoint3d EndPoint { get; }
        IRole RoleObject { get; }
        bool IsKindOf(eClassType classType);

        ICS3d PhysicalCSStart { get; }
        ICS3d PhysicalCSEnd { get; }
        ICS3d PhysicalCSMid { get; }
        ICS3d get_PhysicalCSAt(eBeamEnd end);
        ICS3d getSysCSAt(eBeamEnd end);
        ICS3d getSysCSStart();
        ICS3d getSysCSEnd();
        ICS3d getSysCSMid();
        /// <summary>The system CS moved to the projection of a point on the system line.</summary>
        ICS3d getCSAtPoint(IPoint3d point);
        /// <summary>The end of the beam nearer to a point.</summary>
        eBeamEnd get_EndAt(IPoint3d point);
        /// <summary>Offset from the system line to the physical (body) axis.</summary>
        IVector3d GetCurrentSys2Phys3dOffset();
        /// <summary>Matrix taking the section's XY plane (as the profile gives its outline) to the beam's system CS.</summary>
        IMatrix3d getMatSysAsXY2Sys();

        IProfType getProfType();
        IAstObjectsArr getFeatures();
        void getRefAxisWCS(eProfRefAxis axis, out IPoint3d point, out IVector3d direction);

        /// <summary>The body of the beam in a context, to intersect with lines and planes.</summary>
        IAstModeler getAstModeler(eBodyContext context);
        IAugPolygonsArray getOuterAugPolygonsAtPlane(eBodyContext context, IPlane plane, object pointOnPlane, double tolerance);
        /// <summary>The CS of this beam's end face cut against another beam, and which end it is.</summary>
        bool getCutOuterCS(bool outer, IBeam other, int index, out ICS3d cs, out eBeamEnd end, bool throwExceptionOnFailure = false);
        /// <summary>The CSs of a miter cut of this beam's end against another beam.</summary>
        void getCutMiterCS(int end, IBeam other, out ICS3d csProfile, out ICS3d csIntersection, out eBeamEnd endThis, out eBeamEnd endOther);
    }

    public partial interface Beam : IBeam
    {
    }

    /// <summary>A beam the host example builds.</summary>
    public partial class BeamClass : AstObjectClass, Beam
    {
        /// <summary>The host's class number of a beam.</summary>
        public const int BeamClassType = 200;

        public BeamClass() : base(BeamClassType)
        {
        }

        /// <summary>The profile of the beam.</summary>
        public ProfTypeData Profile { get; set; }

        public IPoint3d StartPoint { get; set; }

        public IPoint3d EndPoint { get; set; }

        /// <summary>Rotation of the section about the system line, in degrees.</summary>
        public double Rotation { get; set; }

        /// <summary>The beam's features; shortenings are added by AddShortening.</summary>
        public readonly AstObjectsArrClass Features = new AstObjectsArrClass();

        public IProfType getProfType()
        {
            return Profile;
        }

        public IAstObjectsArr getFeatures()
        {
            return Features;
        }

        /// <summary>Adds a shortening: the beam's body ends Length before the system line's end.</summary>
        public void AddShortening(eBeamEnd end, double length)
        {
            var shortening = new BeamShorteningClass { BeamEnd = end, Length = length };
            Features.Add(shortening);
            shortening.cs = get_PhysicalCSAt(end);
            shortening.Normal = OutwardAxis(end);
        }

        /// <summary>Length the shortenings take off the system line at an end.</summary>
        double Shortening(eBeamEnd end)
        {
            double length = 0.0;
            foreach (object feature in Features) {
                if (feature is BeamShorteningClass shortening && shortening.BeamEnd == end) {
                    length += shortening.Length;
                }
            }
            return length;
        }

        static bool IsStart(eBeamEnd end)
        {
            return end == eBeamEnd.eEndStart;
        }

        static eBeamEnd StartEnd => eBeamEnd.eEndStart;

        static eBeamEnd EndEnd => eBeamEnd.eBeamEndEnd;

        static DSCGEOMCOMLib.Vector3dClass Vector(double x, double y, double z)
        {
            var vector = new DSCGEOMCOMLib.Vector3dClass();
            vector.Create(x, y, z);
            return vector;
        }

        static DSCGEOMCOMLib.Point3dClass Point(double x, double y, double z)
        {
            var point = new DSCGEOMCOMLib.Point3dClass();
            point.Create(x, y, z);
            return point;
        }

        double SystemLength => StartPoint.DistanceTo(EndPoint);

        /// <summary>The beam's axes (X along the system line, Y the web normal, Z the height direction), as new vectors.</summary>
        void Axes(out IVector3d xAxis, out IVector3d yAxis, out IVector3d zAxis)
        {
            xAxis = EndPoint.Subtract(StartPoint);
            xAxis.Normalize();
            IVector3d up = Vector(0, 0, 1);
            if (Math.Abs(xAxis.DotProduct(up)) > 1.0 - 1e-9) {
                // A vertical member: the web normal along global Y.
                yAxis = Vector(0, 1, 0);
                zAxis = xAxis.CrossProduct(yAxis);
            }
            else {
                // The height direction is global Z made normal to the axis.
                zAxis = Vector(up.x, up.y, up.z);
                IVector3d along = Vector(xAxis.x, xAxis.y, xAxis.z);
                along.Multiply(xAxis.DotProduct(up));
                along.Multiply(-1.0);
                zAxis.Add(along);
                zAxis.Normalize();
                yAxis = zAxis.CrossProduct(xAxis);
            }
            yAxis.Normalize();
            zAxis.Normalize();
            if (Rotation != 0.0) {
                double angle = Rotation * Math.PI / 180.0;
                yAxis.RotateBy(xAxis, angle);
                zAxis.RotateBy(xAxis, angle);
            }
        }

        /// <summary>A new CS with the beam's axes at a distance along the system line from the start point.</summary>
        ICS3d CSAt(double distance)
        {
            Axes(out IVector3d xAxis, out IVector3d yAxis, out IVector3d zAxis);
            IPoint3d origin = Point(StartPoint.x, StartPoint.y, StartPoint.z);
            IVector3d offset = Vector(xAxis.x, xAxis.y, xAxis.z);
            offset.Multiply(distance);
            origin.Add(offset);
            var cs = new DSCGEOMCOMLib.CS3dClass();
            cs.Origin = origin;
            cs.XAxis = xAxis;
            cs.YAxis = yAxis;
            cs.ZAxis = zAxis;
            return cs;
        }

        /// <summary>The axis direction pointing out of the beam at an end.</summary>
        IVector3d OutwardAxis(eBeamEnd end)
        {
            IVector3d direction = EndPoint.Subtract(StartPoint);
            direction.Normalize();
            if (IsStart(end)) {
                direction.Multiply(-1.0);
            }
            return direction;
        }

        public ICS3d PhysicalCSStart => CSAt(Shortening(StartEnd));

        public ICS3d PhysicalCSEnd => CSAt(SystemLength - Shortening(EndEnd));

        public ICS3d PhysicalCSMid => CSAt((Shortening(StartEnd) + SystemLength - Shortening(EndEnd)) / 2);

        public ICS3d get_PhysicalCSAt(eBeamEnd end)
        {
            return IsStart(end) ? PhysicalCSStart : PhysicalCSEnd;
        }

        public ICS3d getSysCSAt(eBeamEnd end)
        {
            return IsStart(end) ? getSysCSStart() : getSysCSEnd();
        }

        public ICS3d getSysCSStart()
        {
            return CSAt(0.0);
        }

        public ICS3d getSysCSEnd()
        {
            return CSAt(SystemLength);
        }

        public ICS3d getSysCSMid()
        {
            return CSAt(SystemLength / 2);
        }

        public ICS3d getCSAtPoint(IPoint3d point)
        {
            IVector3d xAxis = EndPoint.Subtract(StartPoint);
            xAxis.Normalize();
            return CSAt(point.Subtract(StartPoint).DotProduct(xAxis));
        }

        public eBeamEnd get_EndAt(IPoint3d point)
        {
            return point.DistanceTo(StartPoint) <= point.DistanceTo(EndPoint) ? StartEnd : EndEnd;
        }

        /// <summary>The stand-in's body axis is the system line.</summary>
        public IVector3d GetCurrentSys2Phys3dOffset()
        {
            return Vector(0, 0, 0);
        }

        /// <summary>Section X to the beam's Y, section Y to the beam's Z, section Z to the beam's X.</summary>
        public IMatrix3d getMatSysAsXY2Sys()
        {
            var cs = new DSCGEOMCOMLib.CS3dClass();
            cs.XAxis = Vector(0, 1, 0);
            cs.YAxis = Vector(0, 0, 1);
            cs.ZAxis = Vector(1, 0, 0);
            return cs.Matrix3d;
        }

        /// <summary>
        /// The body: the section along the system line. Contexts that name the plain body (without
        /// cuts) span the whole system line; every other context ends at the shortenings and has the
        /// copes (BeamCope.cs) taken off.
        /// </summary>
        IOutlinedBody Body(eBodyContext context)
        {
            Axes(out IVector3d xAxis, out IVector3d yAxis, out IVector3d zAxis);
            if ((int)context == (int)eBodyContext.eUnNotched) {
                return new PrismBody(StartPoint, yAxis, zAxis, xAxis, Profile.Outline(), 0.0, SystemLength);
            }
            return CopedBody(Shortening(StartEnd), SystemLength - Shortening(EndEnd));
        }

        public IAstModeler getAstModeler(eBodyContext context)
        {
            return Body(context);
        }

        public IAugPolygonsArray getOuterAugPolygonsAtPlane(eBodyContext context, IPlane plane, object pointOnPlane, double tolerance)
        {
            return Body(context).OutlinesAtPlane(plane);
        }

        /// <summary>
        /// The CS of the cut of this beam's end nearer to the other beam's system line against the other
        /// beam's outer face: the face that this beam's system line, run out of that end, meets first.
        /// Origin where the line meets that face, Z the face's normal into the other beam, X this beam's
        /// height direction made normal to Z, Y = Z x X. Where the line misses the other beam, the
        /// beam's square physical end stands in (Z along the axis out of the beam). The outer flag and
        /// the index do not change it in the stand-in, which never fails.
        /// Why, from the callers: TripleGussetDesign.DiagonalParametersAndDefaultValues names the plane through the origin normal to Z the column
        /// face plane, and the double and triple gussets measure their edge on the member there; the end
        /// plate and clip angle modules lay the plate or leg normal to -Z through the origin;
        /// BracingToPlateDesign.GussetEdgeForces takes half the column body's span along Z as ec (half the depth only for a
        /// face normal); SingleGusset and BracingToPlateDesign.GussetBucklingLengths guard against Z parallel to the brace, so it
        /// is not in general along it; the gable wall cuts the column top on the rafter's sloped underside.
        /// </summary>
        public bool getCutOuterCS(bool outer, IBeam other, int index, out ICS3d cs, out eBeamEnd end, bool throwExceptionOnFailure = false)
        {
            end = DistanceToLine(PhysicalCSStart.Origin, other) <= DistanceToLine(PhysicalCSEnd.Origin, other) ? StartEnd : EndEnd;
            ICS3d endCS = get_PhysicalCSAt(end);
            var result = new DSCGEOMCOMLib.CS3dClass();
            IPoint3d origin = endCS.Origin;
            IVector3d zAxis = OutwardAxis(end);
            var line = new DSCGEOMCOMLib.Line3dClass();
            line.CreateFromVectorAndPoint(endCS.Origin, zAxis);
            if (other.getAstModeler(eBodyContext.eUnNotched) is PrismBody body && body.Entry(line, out IPoint3d hit, out IVector3d normal)) {
                origin = hit;
                zAxis = normal;
            }
            IVector3d xAxis = Vector(endCS.ZAxis.x, endCS.ZAxis.y, endCS.ZAxis.z);
            IVector3d along = Vector(zAxis.x, zAxis.y, zAxis.z);
            along.Multiply(-zAxis.DotProduct(xAxis));
            xAxis.Add(along);
            if (xAxis.Length < 1e-9) {
                xAxis = Vector(endCS.YAxis.x, endCS.YAxis.y, endCS.YAxis.z);
            }
            xAxis.Normalize();
            result.Origin = origin;
            result.XAxis = xAxis;
            result.ZAxis = zAxis;
            result.YAxis = zAxis.CrossProduct(xAxis);
            cs = result;
            return true;
        }

        /// <summary>Distance of a point to the (endless) system line of a beam.</summary>
        static double DistanceToLine(IPoint3d point, IBeam beam)
        {
            IVector3d axis = beam.EndPoint.Subtract(beam.StartPoint);
            axis.Normalize();
            IVector3d w = point.Subtract(beam.StartPoint);
            double along = w.DotProduct(axis);
            return Math.Sqrt(Math.Max(0.0, w.DotProduct(w) - along * along));
        }

        /// <summary>
        /// The CSs of this beam's end cut against another beam's end (a splice or miter): the ends of
        /// the two beams that are nearest each other (the end asked for does not change which is
        /// found), the CS of this beam's cut face (origin at its physical end, Z the cut's outward
        /// normal, X the height direction in the cut, Y = Z x X), and the CS of the miter plane
        /// between the two ends: origin halfway between them, X normal to the miter plane (bisecting
        /// this beam's outward axis and the other's inward one), Z this beam's height direction made
        /// normal to X, Y = Z x X.
        /// </summary>
        public void getCutMiterCS(int end, IBeam other, out ICS3d csProfile, out ICS3d csIntersection, out eBeamEnd endThis, out eBeamEnd endOther)
        {
            IPoint3d[] mine = { PhysicalCSStart.Origin, PhysicalCSEnd.Origin };
            IPoint3d[] theirs = { other.PhysicalCSStart.Origin, other.PhysicalCSEnd.Origin };
            int bestMine = 0, bestTheirs = 0;
            double best = double.MaxValue;
            for (int i = 0; i < 2; i++) {
                for (int k = 0; k < 2; k++) {
                    double distance = mine[i].DistanceTo(theirs[k]);
                    if (distance < best) {
                        best = distance;
                        bestMine = i;
                        bestTheirs = k;
                    }
                }
            }
            endThis = bestMine == 0 ? StartEnd : EndEnd;
            endOther = bestTheirs == 0 ? StartEnd : EndEnd;
            csProfile = get_PhysicalCSAt(endThis);

            IVector3d outward = OutwardAxis(endThis);
            IVector3d otherInward = other.EndPoint.Subtract(other.StartPoint);
            otherInward.Normalize();
            if (endOther == StartEnd) {
                otherInward.Multiply(-1.0);
            }
            otherInward.Multiply(-1.0);
            IVector3d xAxis = Vector(outward.x + otherInward.x, outward.y + otherInward.y, outward.z + otherInward.z);
            if (xAxis.Length < 1e-9) {
                xAxis = outward;
            }
            xAxis.Normalize();
            IVector3d zAxis = Vector(csProfile.ZAxis.x, csProfile.ZAxis.y, csProfile.ZAxis.z);
            IVector3d along = Vector(xAxis.x, xAxis.y, xAxis.z);
            along.Multiply(-zAxis.DotProduct(xAxis));
            zAxis.Add(along);
            zAxis.Normalize();
            var miter = new DSCGEOMCOMLib.CS3dClass();
            miter.Origin = Point((mine[bestMine].x + theirs[bestTheirs].x) / 2, (mine[bestMine].y + theirs[bestTheirs].y) / 2,
                (mine[bestMine].z + theirs[bestTheirs].z) / 2);
            miter.XAxis = xAxis;
            miter.ZAxis = zAxis;
            miter.YAxis = zAxis.CrossProduct(xAxis);
            csIntersection = miter;
            var cut = new DSCGEOMCOMLib.CS3dClass();
            cut.Origin = csProfile.Origin;
            cut.XAxis = Vector(zAxis.x, zAxis.y, zAxis.z);
            cut.ZAxis = Vector(xAxis.x, xAxis.y, xAxis.z);
            cut.YAxis = xAxis.CrossProduct(zAxis);
            csProfile = cut;
        }

        /// <summary>
        /// A reference axis of the profile: a point of the section (in the section's XY plane, see
        /// ProfTypeData.Outline) at the physical start, and the beam's X axis. Back and left are the
        /// section's -x side, front and right its +x side, top and bottom its +y and -y sides (the
        /// corners of the section's bounding box). The outline's web-end, start and end points are
        /// taken as an angle's (ProfTypeData.Outline): the tip of the vertical leg (web) at the back
        /// top, the heel at the back bottom where the outline starts, and the tip of the horizontal
        /// leg at the front bottom, so web end and start span the depth, web end and end the width
        /// (BracingToPlateDesign.GussetEdgeForces.cs measures the brace across with these pairs).
        /// </summary>
        public void getRefAxisWCS(eProfRefAxis axis, out IPoint3d point, out IVector3d direction)
        {
            double b = Profile.Width / 2, d = Profile.Height / 2;
            double x, y;
            switch ((int)axis) {
            case (int)eProfRefAxis.eProfRefAxis_BackTop:
                x = -b; y = d;
                break;
            case (int)eProfRefAxis.eProfRefAxis_BackBottom:
                x = -b; y = -d;
                break;
            case (int)eProfRefAxis.eProfRefAxis_FrontTop:
                x = b; y = d;
                break;
            case (int)eProfRefAxis.eProfRefAxis_FrontBottom:
                x = b; y = -d;
                break;
            case (int)eProfRefAxis.eWeb:
                // The middle of the web at mid height (a channel's web lies on the -x side).
                x = Profile.Shape == "C" ? -b + Profile.WebThickness / 2 : 0.0;
                y = 0.0;
                break;
            case (int)eProfRefAxis.RefAxisMid:
            case (int)eProfRefAxis.eProfRefAxYAxis:
                // The middle of the section, on its y axis.
                x = 0.0; y = 0.0;
                break;
            case (int)eProfRefAxis.RefAxisLeftTop:
                x = -b; y = d;
                break;
            case (int)eProfRefAxis.RefAxisRightTop:
                x = b; y = d;
                break;
            case (int)eProfRefAxis.RefAxisLeftBottom:
                x = -b; y = -d;
                break;
            case (int)eProfRefAxis.eProfRefAxis_10pct_Top:
                x = -b + 0.1 * 2 * b; y = d;
                break;
            case (int)eProfRefAxis.eProfRefAxis_90pct_Top:
                x = -b + 0.9 * 2 * b; y = d;
                break;
            case (int)eProfRefAxis.eProfRefAxis_90pct:
                x = 0.0; y = -d + 0.9 * 2 * d;
                break;
            case (int)eProfRefAxis.ePRAD_WEB_END:
                x = -b; y = d;
                break;
            case (int)eProfRefAxis.ePRAD_START:
                x = -b; y = -d;
                break;
            case (int)eProfRefAxis.ePRAD_END:
                x = b; y = -d;
                break;
            default:
                throw new ArgumentException("No profile reference axis " + axis);
            }
            ICS3d cs = PhysicalCSStart;
            IPoint3d origin = cs.Origin;
            point = Point(origin.x + x * cs.YAxis.x + y * cs.ZAxis.x,
                origin.y + x * cs.YAxis.y + y * cs.ZAxis.y,
                origin.z + x * cs.YAxis.z + y * cs.ZAxis.z);
            direction = cs.XAxis;
        }
    }
}
