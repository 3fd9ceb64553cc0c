/*
 * Computes the geometry and starting values for a moment end plate joint between a main beam
 * (input object 0) and a secondary beam (input object 1). setDefaultValues loads the design
 * options from the configuration and the joint's module data. It also builds the load cases and
 * their projected forces, fills m_ProfilesData for both beams and picks the plate, stiffener and
 * web doubler materials. getPlateDirections builds the plate's top, normal and side axes, which
 * getDistBtwPlateAndMainBeamTop uses to adjust the bolt pattern's distance from the plate top. The
 * fallback paths of that method read m_ProfilesData, so setDefaultValues must run first.
 */
using System;
using AstSTEELAUTOMATIONLib;
using AstDocReport;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using JointDesignUtils;

namespace NAJointDesign
{
    public partial class MomentEndPlateDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Starts from the bolt pattern's distance to the plate top and subtracts an offset
        /// measured along the plate top direction. The offset runs between a main beam reference
        /// point and a secondary beam point on the plate face. If the secondary point is the higher
        /// one along vPlTopDir (a haunch), the offset is negated and so added. For example, a base
        /// of 50 and an offset of 20 gives 30, or 70 when negated.
        /// </summary>
        private double getDistBtwPlateAndMainBeamTop(RectangularBoltPattern BoltPattern)
        {
            double dfDistanceBoltPatternFromPlateTop = getDistBtwPlateAndSecBeamTop(BoltPattern);

            IBeam mainBeam = (IBeam)m_joint.InputObjects[0];
            IBeam secBeam = (IBeam)m_joint.InputObjects[1];

            IVector3d vPlTopDir;
            IVector3d vPlNorm;
            IVector3d vPlSideDir;
            getPlateDirections(mainBeam, secBeam, out vPlTopDir, out vPlNorm, out vPlSideDir);

            // When the plate top direction runs along the main beam axis, the method returns 0.0
            // instead of the bolt pattern distance and skips all the intersection work below.
            if (vPlTopDir.IsParallelWith(mainBeam.PhysicalCSMid.XAxis))
            {
                return 0.0;
            }

            // The distance between the bolt pattern and the main beam is limited by the main beam/plate intersection, which might not be the main
            // beam's top for a haunch
            ILine3d ln = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
            // Created empty here so that, if the modeler call throws before aPts is assigned, the
            // catch block still has an array to add to.
            IPoint3dArray aPts = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();

            try
            {
                IAstModeler modeler = mainBeam.getAstModeler(eBodyContext.eUnNotched);
                ln.CreateFromVectorAndPoint(mainBeam.PhysicalCSMid.Origin, vPlTopDir);
                aPts = modeler.intersectWithLine(ln);
            }
            catch (System.Exception)
            {
                // If the modeler is unavailable (main beam not created yet), we can use the web only
                double dfMainBeamHeight = m_ProfilesData[0].H;

                // Points offset by +H/2 and -H/2 from the main beam's mid origin along the plate
                // top direction approximate where the body would be cut.
                IPoint3d ptMb = mainBeam.PhysicalCSMid.Origin;
                IPoint3d ptMb2 = mainBeam.PhysicalCSMid.Origin;

                IVector3d v1 = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
                v1.setFrom(vPlTopDir);
                v1.Normalize();
                v1.Multiply(dfMainBeamHeight / 2);
                ptMb.Add(v1);
                aPts.Add(ptMb);

                // v1 still holds the +H/2 offset, so it is normalized again before scaling by -H/2
                // to reach the opposite side.
                v1.Normalize();
                v1.Multiply(-dfMainBeamHeight / 2);
                ptMb2.Add(v1);
                aPts.Add(ptMb2);
            }

            double dfMbDist = 0.0;
            if (aPts.Count > 0)
            {
                // After sorting along vPlTopDir, the first point becomes ptMbTop, the point the
                // final distance is measured from.
                Utils.SortPoints(ref aPts, vPlTopDir);

                IPoint3d ptMbTop = aPts[0];

                // Project main beam top point to the plate
                ICS3d mbCs;
                eBeamEnd mbBeamEnd;

                IPoint3d ptSecInter = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                // mbBeamEnd tells which physical end of the secondary beam faces the main beam.
                // mbCs.Origin is used in the fallback below when the main beam is not rotated.
                secBeam.getCutOuterCS(true, mainBeam, -1, out mbCs, out mbBeamEnd, true);

                // Plate thickness falls back to the defaults provider's thickness, and clearance
                // falls back to 0.
                double dfPlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
                double dfPlateClearance = (double)Utils.getJointParameter(m_joint, "PlateClearance", 0.0);

                if (mbBeamEnd == eBeamEnd.eEndStart)
                    ptSecInter = secBeam.PhysicalCSStart.Origin;
                else
                    ptSecInter = secBeam.PhysicalCSEnd.Origin;

                try
                {
                    IAstModeler modeler = mainBeam.getAstModeler(eBodyContext.eUnNotched);
                    ln = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
                    // A line along the secondary beam axis through its end hits the main beam
                    // body. Sorting the hits by the plate normal and taking the first gives the
                    // main beam face the plate bears against.
                    ln.CreateFromVectorAndPoint(ptSecInter, secBeam.PhysicalCSMid.XAxis);
                    aPts = modeler.intersectWithLine(ln);

                    Utils.SortPoints(ref aPts, vPlNorm);

                    ptSecInter = aPts[0];

                    // Move point by plate thickness and by optional plate overhang

                    IVector3d vTemp = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();

                    // Shifting the point along the plate normal by thickness plus clearance moves
                    // it to the plate face that the secondary beam meets. For example, a thickness
                    // of 20 and a clearance of 2 gives a shift of 22.
                    vTemp.setFrom(vPlNorm);
                    vTemp.Normalize();
                    vTemp.Multiply(dfPlateThickness + dfPlateClearance);
                    ptSecInter.Add(vTemp);

                    IAstModeler modelerSec = secBeam.getAstModeler(eBodyContext.eUnNotched);
                    // A line along the plate top direction at that face cuts the secondary beam
                    // body, giving its outline points on the plate face.
                    ln.CreateFromVectorAndPoint(ptSecInter, vPlTopDir);
                    aPts = modelerSec.intersectWithLine(ln);
                }
                catch (System.Exception)
                {
                    // Discards any partial result from the try block before fallback points are
                    // added.
                    aPts.Clear();

                    bool bIsMainBeamRotated = false;

                    Utils.isMainBeamRotated(mainBeam, secBeam, out bIsMainBeamRotated, true);

                    // Without rotation, the cut CS origin is used as the bearing point. With
                    // rotation, the web faces at ±tw/2 along the main beam Y axis are sorted by
                    // the plate normal and the first one is taken.
                    if (!bIsMainBeamRotated)
                    {
                        ptSecInter = mbCs.Origin;
                    }
                    else
                    {
                        // If the modeler is unavailable, we use the main beam web
                        double dfMainBeamTopFlange = m_ProfilesData[0].tw;

                        IPoint3d ptMb = mainBeam.PhysicalCSMid.Origin;
                        IPoint3d ptMb2 = mainBeam.PhysicalCSMid.Origin;

                        IVector3d v1 = mainBeam.PhysicalCSMid.YAxis;
                        v1.Normalize();
                        v1.Multiply(dfMainBeamTopFlange / 2);
                        ptMb.Add(v1);
                        aPts.Add(ptMb);

                        v1.Normalize();
                        v1.Multiply(-dfMainBeamTopFlange / 2);
                        ptMb2.Add(v1);
                        aPts.Add(ptMb2);

                        Utils.SortPoints(ref aPts, vPlNorm);
                        ptSecInter = aPts[0];
                    }

                    // Move point by plate thickness and by optional plate overhang
                    IVector3d vTemp = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();

                    vTemp.setFrom(vPlNorm);
                    vTemp.Normalize();
                    vTemp.Multiply(dfPlateThickness + dfPlateClearance);
                    ptSecInter.Add(vTemp);

                    // Now project the secondary beam flange points onto the plate plane
                    IPlane plProj = (IPlane)new DSCGEOMCOMLib.planeClass();
                    // The plate face plane passes through ptSecInter with the plate normal. The
                    // secondary beam's edge points are projected onto it along the secondary beam
                    // axis.
                    plProj.CreateFromPointAndNormal(ptSecInter, vPlNorm);

                    double dfSecWebHeight = m_ProfilesData[1].H;

                    // Points at ±H/2 along the secondary beam's Z axis from its mid origin
                    // approximate its two flanges.
                    IPoint3d ptSecBottUp = secBeam.PhysicalCSMid.Origin;
                    IPoint3d ptSecBottDn = secBeam.PhysicalCSMid.Origin;

                    vTemp = secBeam.PhysicalCSMid.ZAxis;
                    vTemp.Normalize();
                    vTemp.Multiply(dfSecWebHeight / 2);
                    ptSecBottUp.Add(vTemp);
                    ptSecBottUp.Project(plProj, secBeam.PhysicalCSMid.XAxis);

                    vTemp.Normalize();
                    vTemp.Multiply(-dfSecWebHeight / 2);
                    ptSecBottDn.Add(vTemp);
                    ptSecBottDn.Project(plProj, secBeam.PhysicalCSMid.XAxis);

                    // Retain only the secondary beam flange points
                    aPts.Clear();
                    aPts.Add(ptSecBottUp);
                    aPts.Add(ptSecBottDn);
                }

                // If the secondary beam modeler finds no intersection, aPts is empty here and
                // dfMbDist stays 0, leaving the base distance unchanged.
                if (aPts.Count > 0)
                {
                    Utils.SortPoints(ref aPts, vPlTopDir);

                    IPoint3d ptMbIntersec = aPts[0];

                    IPlane pl = (IPlane)new DSCGEOMCOMLib.planeClass();
                    // Projecting onto the two planes through ptMbTop, normal to the side direction
                    // and to the plate normal, removes those components. The distance below is
                    // therefore measured only along vPlTopDir.
                    pl.CreateFromPointAndNormal(ptMbTop, vPlSideDir);
                    ptMbIntersec.Project(pl, vPlSideDir);

                    pl.CreateFromPointAndNormal(ptMbTop, vPlNorm);
                    ptMbIntersec.Project(pl, vPlNorm);

                    dfMbDist = ptMbTop.DistanceTo(ptMbIntersec);

                    // Check if it is a haunch and change sign if needed
                    IPoint3d ptHighest;
                    // If the secondary beam point is the higher of the two along vPlTopDir, the
                    // sign flips, so the subtraction below increases the distance.
                    Utils.getHighestPt(ptMbTop, ptMbIntersec, vPlTopDir, out ptHighest);
                    if (Utils.Equals(ptHighest.x, ptMbIntersec.x) && Utils.Equals(ptHighest.y, ptMbIntersec.y) &&
                        Utils.Equals(ptHighest.z, ptMbIntersec.z))
                        dfMbDist *= -1;
                }
            }

            dfDistanceBoltPatternFromPlateTop -= dfMbDist;

            return dfDistanceBoltPatternFromPlateTop;
        }

        /// <summary>
        /// Builds a plate coordinate system with X as the top direction, Y as the side direction
        /// and Z as the plate normal, with its origin at the secondary beam's cut CS. The three
        /// axes are returned in new vectors.
        /// </summary>
        private void getPlateDirections(IBeam mainBeam, IBeam secBeam, out IVector3d vPlTopDir, out IVector3d vPlNorm, out IVector3d vPlSideDir)
        {
            vPlTopDir = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            vPlNorm = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            vPlSideDir = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();

            DSCGEOMCOMLib.Vector3d vZ = new DSCGEOMCOMLib.Vector3dClass();
            vZ.Create(0.0, 0.0, 1.0);

            ICS3d csPlate = (ICS3d)new DSCGEOMCOMLib.CS3dClass();
            ICS3d csCut;
            IVector3d vDir;

            IVector3d vNormal = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IVector3d vSideDir = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IPoint3d ptStart = mainBeam.StartPoint;
            IPoint3d ptEnd = mainBeam.EndPoint;

            // We search for the direction of the beam. This direction is not just the orientation of the beam. For vertical members,
            // the direction is the highest point of the member. For inclined/horizontal beams, the direction is the start to
            // end of segment orientation
            if (!Utils.Equals(ptStart.z, ptEnd.z))
            {
                // The member is inclined
                IPoint3d ptHigher;
                // This branch runs whenever the end z values differ, including for a vertical
                // member. getHighestPt with +Z and then with -Z gives the higher and lower ends,
                // so vDir points uphill. vZ is flipped back because later code relies on it
                // pointing up.
                Utils.getHighestPt(ptStart, ptEnd, (IVector3d)vZ, out ptHigher);
                vZ.Multiply(-1);
                IPoint3d ptLower;
                Utils.getHighestPt(ptStart, ptEnd, (IVector3d)vZ, out ptLower);
                vZ.Multiply(-1);

                vDir = ptHigher.Subtract(ptLower);

                // Get intersection axis of the cut side of the beam
                eBeamEnd meSecBeamEndSide;
                // The plate normal is the reverse of the cut CS Z axis of the secondary beam
                // against the main beam.
                secBeam.getCutOuterCS(true, mainBeam, -1, out csCut, out meSecBeamEndSide, true);

                // The first reference direction is the opposite of the section normal, assigned as plate normal
                vNormal = csCut.ZAxis;
                vNormal.Multiply(-1);
            }
            else
            {
                // The member is horizontal or vertical
                vDir = ptEnd.Subtract(ptStart);

                // This branch runs only when Utils.Equals reports equal end z values; vDir starts
                // as the start-to-end direction.
                bool bIsMainBeamRotated = false;

                Utils.isMainBeamRotated(mainBeam, secBeam, out bIsMainBeamRotated, true);

                // Query the direction we can use to trim the secondary beam
                if (bIsMainBeamRotated)
                    vNormal = mainBeam.PhysicalCSStart.YAxis;
                else
                    vNormal = mainBeam.PhysicalCSStart.ZAxis;

                eBeamEnd meSecBeamEndSide;
                // As in the inclined branch, the plate normal is the reversed cut CS Z axis.
                secBeam.getCutOuterCS(true, mainBeam, -1, out csCut, out meSecBeamEndSide, true);
                vNormal = csCut.ZAxis;
                vNormal.Multiply(-1);

                // For a non-vertical normal, vDir becomes Z × normal and is then reversed. For
                // example, normal (1,0,0) gives (0,1,0), reversed to (0,-1,0). For a vertical
                // normal, the start-to-end direction is only reversed.
                if (!((IVector3d)vZ).IsParallelWith(vNormal))
                {
                    vDir = ((IVector3d)vZ).CrossProduct(vNormal);
                }

                vDir.Multiply(-1);
            }

            // The second reference direction is the direction of the main beam
            vSideDir = vNormal.CrossProduct(vDir);

            // The side direction is normal × top, which makes X, Y and Z a right-handed set for
            // the plate CS.
            csPlate.Origin = csCut.Origin;
            csPlate.XAxis = vDir;
            csPlate.YAxis = vSideDir;
            csPlate.ZAxis = vNormal;

            // We need to rotate the plate to be able to align the secondary beam at the right direction
            bool bRotatePlate90 = false;

            // The beams are passed in swapped order here, testing the secondary beam against the
            // main beam. If the test is true, the CS turns -90° about the plate normal, which
            // exchanges the roles of the top and side axes up to sign.
            Utils.isMainBeamRotated(secBeam, mainBeam, out bRotatePlate90, true);

            if (bRotatePlate90)
            {
                csPlate.RotateCSAroundZ(-Math.PI / 2);
            }

            vPlTopDir.setFrom(csPlate.XAxis);

            vPlNorm.setFrom(csPlate.ZAxis);

            vPlSideDir.setFrom(csPlate.YAxis);
        }

        /// <summary>
        /// Fills the state the design checks use: standard, load options, report formats, forces
        /// per load case, profile data for both beams, materials and plate defaults.
        /// bUsedForChecking chooses between materials from the joint's created parts and default
        /// materials. bShowLoadCaseName tells the caller whether case names should be shown.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            string sFEXX;

            // Configuration values seed each option. Each is then passed as the default to
            // GetOrInitJointNSAModuleSpecificData under its key and replaced by the value that
            // call returns.
            AstorJointsCalculation.Instance.getConfigurationData(1, out sFEXX, out int nDefaultNAStandard, out m_nDefaultUniformLoad, out int nDefaultUFLForTR, out int nDefaultMomentType, out m_nBoltCheckMethod);

            nDefaultNAStandard = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultNAStandard", nDefaultNAStandard);
            m_nDefaultUniformLoad = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultUniformLoad", m_nDefaultUniformLoad);
            nDefaultUFLForTR = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "UFLType", nDefaultUFLForTR);
            sFEXX = (string)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "WeldElectrode", sFEXX);

            bool bDefaultDetailedTorsor = false;
            // The thread option is kept under the key BoltThreadCondition with a default of 0
            // (false converted to int).
            int nMultipleCaseChoice = (int)(Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", Convert.ToInt32(bDefaultDetailedTorsor)));
            nDefaultMomentType = (int)(Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "MomentType", nDefaultMomentType));

            // The bolt check method read from the configuration is overridden with 0 whatever it
            // held.
            m_nBoltCheckMethod = 0;
            
            int nDefaultReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            int nDefaultConclusionReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DisplayOptions = (eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

            // Each integer choice maps 0 to the first enum option and any other value to the
            // second. For example, a stored NA standard of 1 gives ASD.
            m_BoltThreadCondition = (nMultipleCaseChoice == 0) ? eBoltThreadCondition.eFigureOutBoltThreadCondition : eBoltThreadCondition.eThreadedPartAssumedToLieInTheShearPlane;
            m_ConclusionReportFormat = (nDefaultConclusionReportFormat == 0) ? eTextReportFormat.eNormalFormat : eTextReportFormat.eShortFormat;
            m_NAStandard = (nDefaultNAStandard == 0) ? NAStandard.LRFD : NAStandard.ASD;
            m_DetailedReportFormat = (nDefaultReportFormat == 0) ? eDetailedReportFormat.eDetailedRTFReport : eDetailedReportFormat.eDetailedHTMLReport;
            // ELMetric is the starting value that Utils.getDesignSystem receives by ref and may
            // replace.
            m_DesignSystem = DesignSystem.ELMetric;
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);                        
            m_dfFEXX = Utils.getFEXXValue(sFEXX);

            // The automatic choice defaults to 1, or to 0 when the joint uses detailed torsors,
            // and a stored AutomaticValues entry takes precedence. Only the value 1 selects
            // automatic values; any other value goes to the detailed branch.
            int nChoice = 1;

            if (m_joint.UseDetailedTorsors)
                nChoice = 0;

            // Compute by default the uniform loads and the moments
            nChoice = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "AutomaticValues", nChoice);

            double dfComMPlasticOnMainBeam = 0.0;            
            // The uniform load, TR and moment values are computed before the branch, so the
            // automatic branch can pick from these fields. The main beam moment output is not
            // kept.
            Utils.getBeamUniformLoadEffort((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], m_NAStandard, out m_dfTRPlastic, out m_dfTRElastic, out m_dfVR, out m_dfMPlastic, out m_dfMElastic, out dfComMPlasticOnMainBeam);

            if (nChoice == 1)
            {
                bShowLoadCaseName = false;

                // Automatic mode uses a single load case. Its name entry stays null, which is why
                // names are hidden.
                m_dfV = new double[1];
                m_dfP = new double[1];
                m_dfM = new double[1];
                m_dfP_proj = new double[1];
                m_dfV_proj = new double[1];
                m_sCaseName = new string[1];

                // V is the uniform load reaction when DefaultUniformLoad is 0, and otherwise the
                // plastic or elastic TR value chosen by UFLType. For example, DefaultUniformLoad 1
                // with UFLType 1 gives m_dfTRElastic.
                if (m_nDefaultUniformLoad == 0)
                {
                    // Uniform load
                    m_dfV[0] = m_dfVR;
                }
                else if (nDefaultUFLForTR == 0)
                {
                    // TR - Plastic
                    m_dfV[0] = m_dfTRPlastic;
                }
                else
                {
                    // TR - Elastic
                    m_dfV[0] = m_dfTRElastic;
                }

                if (nDefaultMomentType == 0)
                {
                    // Moment - Plastic
                    m_dfM[0] = m_dfMPlastic;
                }
                else
                {
                    // Moment - Elastic
                    m_dfM[0] = m_dfMElastic;
                }

                // The automatic case carries no axial force.
                m_dfP[0] = 0;
            }
            else
            {
                // Detailed mode takes M, P, V and a name per loading case from computeTheEfforts.
                // The projected arrays are sized to match its case count.
                bShowLoadCaseName = true;

                // Detailed Torsors
                Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM, out m_dfP, out m_dfV, out m_sCaseName, 1);

                m_dfP_proj = new double[m_sCaseName.Length];
                m_dfV_proj = new double[m_sCaseName.Length];

                // A single case whose name starts with SimpleMax hides the names, as automatic
                // mode does.
                if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
                    bShowLoadCaseName = false;
            }

            double dfTmp, dfTmp2, dfTmp3, dfTmp4;

            // Project the forces
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                // Each case's P and V are projected relative to the main beam into m_dfP_proj and
                // m_dfV_proj, and the other four outputs are discarded. The loop is bounded by
                // m_sCaseName.Length, so m_dfP and m_dfV need at least that many entries.
                Utils.getCombinedForcesDataAtMain((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], (IBeam)null, m_dfP[i], m_dfV[i],
                    0.0, 0.0, out m_dfP_proj[i], out m_dfV_proj[i], out dfTmp2, out dfTmp3, out dfTmp, out dfTmp4);
            }

            // Need an accurate intersection to make sure the member is are linked
            IPoint3d ptIntersection;
            // The intersection point is where the main beam's profile data is measured.
            Utils.getIntersectionPoint(m_joint.InputObjects, out ptIntersection, null);

            // Compute the profile infos for the two profiles
            m_ProfilesData = new ProfileData[2];

            for (int i = 0; i < 2; i++)
            {
                // Index 0 holds the main beam's profile at the intersection point. Index 1 holds
                // the secondary beam's profile at its cut end.
                if (i == 0)
                    m_ProfilesData[i] = new ProfileData((IBeam)m_joint.InputObjects[i], ptIntersection);
                else
                {
                    ICS3d cs;
                    eBeamEnd be;
                    ((IBeam)m_joint.InputObjects[i]).getCutOuterCS(true, (IBeam)m_joint.InputObjects[0], -1, out cs, out be, true);

                    ILine3d ln = (ILine3d)new DSCGEOMCOMLib.Line3dClass();
                    // A line through the cut CS origin along its Z axis hits the main beam body.
                    // After sorting along that axis the last hit is used, or the cut origin itself
                    // if there is no hit.
                    ln.CreateFromVectorAndPoint(cs.Origin, cs.ZAxis);
                    IPoint3dArray aPts = ((IBeam)m_joint.InputObjects[0]).getAstModeler(eBodyContext.eUnNotched).intersectWithLine(ln);
                    Utils.SortPoints(ref aPts, cs.ZAxis);
                                        
                    IPoint3d ptOrigin = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
                    ptOrigin.setFrom(cs.Origin);
                    if (aPts.Count != 0)
                        ptOrigin.setFrom(aPts[aPts.Count - 1]);

                    // Move the point to top origin
                    double dfPlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));

                    // The point is moved by the plate thickness against the cut Z axis. Both
                    // ProfileData and the plane passed to getSecBeamHeightAtShortening use the
                    // moved point.
                    Utils.movePoint(ptOrigin, cs.ZAxis, -dfPlateThickness, out ptOrigin);

                    m_ProfilesData[i] = new ProfileData((IBeam)m_joint.InputObjects[i], ptOrigin);

                    IPlane plShorten = (IPlane)new DSCGEOMCOMLib.planeClass();
                    plShorten.CreateFromPointAndNormal(ptOrigin, cs.ZAxis);
                    getSecBeamHeightAtShortening(plShorten);
                }
            }

            if (bUsedForChecking)
            {
                // Every material starts as the default plate material, so a part that is not found
                // keeps that value.
                string sPlMaterial = ASDefaultsProvider.Instance.GetDefaultString(300, "Material");
                string sTrStMaterial = sPlMaterial;
                string sWbDMaterial = sPlMaterial;

                bool bPlFound = false;
                bool bTrStFound = false;
                bool bWbDFound = false;

                // A web doubler is searched for only when its option is on, and a stiffener only
                // when both top and bottom stiffeners are on. Parts not searched for are marked
                // found at once, so the loop can stop early.
                bool bWebDblUsed = Convert.ToBoolean((int)Utils.getJointParameter(m_joint, "WebDoubler", 0));
                bool bStfnTopCont = Convert.ToBoolean((int)Utils.getJointParameter(m_joint, "StiffenerTop", 0));
                bool bStfnBotCont = Convert.ToBoolean((int)Utils.getJointParameter(m_joint, "StiffenerBottom", 0));                
                bool bStiffnUsed = bStfnTopCont && bStfnBotCont;

                if (!bWebDblUsed)
                    bWbDFound = true;

                if (!bStiffnUsed)
                    bTrStFound = true;

                for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
                {
                    string strRole = m_joint.CreatedObjects[i].RoleObject.Name.ToString();

                    // The first created part with each role name supplies that material, and later
                    // matches are ignored.
                    if (!bPlFound && strRole == "Endplate")
                    {
                        sPlMaterial = ((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString();
                            bPlFound = true;
                    }

                    if (!bTrStFound && (strRole == "Stiffener#1"))
                    {
                        sTrStMaterial = ((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString();
                        bTrStFound = true;
                    }

                    if (!bWbDFound && (strRole == "WebDoubler#1"))
                    {
                        sWbDMaterial = ((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString();
                            bWbDFound = true;
                    }

                    if (bPlFound && bTrStFound && bWbDFound)
                        break;
                }

                // Materials are built from the names found on the parts or from the default names.
                m_PlateMaterial = new Material(sPlMaterial);
                m_TraStiffMaterial = new Material(sTrStMaterial);
                m_WebDblMaterial = new Material(sWbDMaterial);
            }
            else
            {
                // Outside checking, all three materials use the default plate material.
                m_PlateMaterial = new Material(ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));
                m_TraStiffMaterial = new Material(ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));
                m_WebDblMaterial = new Material(ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));
            }

            // getPlateDimensions4Presize runs only after m_ProfilesData and the materials have
            // been set above.
            getPlateDimensions4Presize();

            // The weld thickness starts at 4. The hole tolerance comes from the defaults provider,
            // and the plate thickness from the PlateThickness joint parameter with the provider's
            // thickness as its default.
            m_dfDefaultWeldThickness = 4;
            m_dfHoleTolerance = ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
            m_dfPlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
        }
    }
}
