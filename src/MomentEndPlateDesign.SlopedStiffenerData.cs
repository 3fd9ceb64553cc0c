/*
 * Computes the angle of a sloped stiffener in a moment end plate joint, from the joint's first
 * input beam and its second. It intersects the second beam's depth axis with its body and projects
 * the end points onto the cut plane. It then shifts them by half the top and bottom thickness
 * parameters, and copies them along the beam axis by the first beam's clear web depth. The angle
 * between a diagonal and that axis is returned through the out parameter. It stays zero when fewer
 * than two points are found.
 */
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using System;
using System.Windows.Forms;
using planeClass = DSCGEOMCOMLib.planeClass;
using Point3dArrayClass = DSCGEOMCOMLib.Point3dArrayClass;
using Line3dClass = DSCGEOMCOMLib.Line3dClass;
using Vector3dClass = DSCGEOMCOMLib.Vector3dClass;
using Point3dClass = DSCGEOMCOMLib.Point3dClass;

namespace NAJointDesign
{
    public partial class MomentEndPlateDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
    {
        private void getSlopedStiffData(out double dAngle)
        {
            dAngle = 0.0;
            IBeam beamOut = m_joint.InputObjects[0] as IBeam;
            IBeam beamIn = m_joint.InputObjects[1] as IBeam;
            ICS3d cs;
            eBeamEnd end;

            IVector3d dir = beamIn.PhysicalCSMid.XAxis;
            bool asfas = beamIn.getCutOuterCS(true, beamOut, -1, out cs, out end, true);
            // dir must point from the cut into the second beam, so it is flipped when the cut lies
            // at the beam's end.
            if (end == eBeamEnd.eBeamEndEnd) dir.Multiply(-1);

            IVector3d vz, vy, vx;
            getPlateDirections(beamOut, beamIn, out vz, out vy, out vx);


            IPlane plane = (IPlane)new planeClass();
            plane.CreateFromPointAndNormal(cs.Origin, cs.ZAxis);

            IPoint3dArray pts3d = (IPoint3dArray)new Point3dArrayClass();
            try
            {
                ILine3d line = (ILine3d)new Line3dClass();
                line.CreateFromVectorAndPoint(beamIn.PhysicalCSMid.Origin, beamIn.PhysicalCSMid.ZAxis);
                pts3d = beamIn.getAstModeler(eBodyContext.eUnNotched).intersectWithLine(line);
            }
            catch (Exception)
            {
                // If the body intersection throws, two points half the profile height H above and
                // below the mid origin along the Z axis are used instead.
                pts3d = (IPoint3dArray)new Point3dArrayClass();
                double dH = m_ProfilesData[1].H;
                IPoint3d pt = beamIn.PhysicalCSMid.Origin;

                IVector3d v = (IVector3d)new Vector3dClass();
                v = beamIn.PhysicalCSMid.ZAxis;
                v.Normalize();
                v.Multiply(dH / 2);
                pt.Add(v);
                pts3d.Add(pt);

                pt = beamIn.PhysicalCSMid.Origin;
                v.Normalize();
                v.Multiply(-dH / 2);
                pt.Add(v);
                pts3d.Add(pt);
            }

            

            // sort
            if (pts3d.Count > 1)
            {
                // Sorted along vz, so the first point lies lowest in that direction and the last
                // highest.
                Utils.SortPoints(ref pts3d, vz);

                IPoint3d pFirst = (IPoint3d)new Point3dClass();
                IPoint3d pLast = (IPoint3d)new Point3dClass();
                pFirst.setFrom(pts3d[0]);
                pLast.setFrom(pts3d[pts3d.Count - 1]);

                // Projected along the beam axis so both points lie in the cut plane.
                pLast.Project(plane, beamIn.PhysicalCSMid.XAxis);
                pFirst.Project(plane, beamIn.PhysicalCSMid.XAxis);
                double dTf = m_ProfilesData[1].tf;


                double dTop = (double)Utils.getJointParameter(m_joint, "ThicknessTop", dTf);
                double dBot = (double)Utils.getJointParameter(m_joint, "ThicknessBottom", dTf);

                double coef = Math.Sin(vz.GetAngle(dir));
                // A sine near zero means vz is parallel to dir; 1 is used so the division below
                // stays finite.
                if (Math.Abs(coef) < 0.000001) coef = 1;

                // vz is scaled in place, so it is normalized again before each offset.
                vz.Normalize();
                vz.Multiply(-1 * dBot / 2);
                pFirst.Add(vz);

                vz.Normalize();
                vz.Multiply(-1 * dTop / 2);
                pLast.Add(vz);



                IPoint3d pLO = (IPoint3d)new Point3dClass();
                IPoint3d pLI = (IPoint3d)new Point3dClass();
                pLO.setFrom(pLast);
                pLI.setFrom(pFirst);
                double dHb = m_ProfilesData[0].H;
                double dTfb = m_ProfilesData[0].tf;
                // Clear web depth of the first beam divided by the sine; e.g. H 300 and tf 15 give
                // 270 with coef 1, and 540 with coef 0.5.
                double dB = (dHb - 2 * dTfb) * 1 / coef;

                dir.Normalize();
                dir.Multiply(dB);

                pLO.Add(dir);
                pLI.Add(dir);

                IVector3d vect = pLast.Subtract(pLO);


                IVector3d vec;

                // With parameter 1 the diagonal runs from pFirst to pLO, otherwise from pLI to
                // pLast, the opposite diagonal.
                if ((int)Utils.getJointParameter(m_joint, "StiffenerSloped", 0) == 1)
                    vec = pLO.Subtract(pFirst);
                else
                    vec = pLast.Subtract(pLI);

                dAngle = vec.GetAngle(vect);
                // Folded into 0 to pi/2 so the result ignores the vectors' senses; e.g. 2.0
                // radians becomes about 1.14.
                if (dAngle > Math.PI / 2)
                    dAngle = Math.PI - dAngle;


            }
        }
    }
}
