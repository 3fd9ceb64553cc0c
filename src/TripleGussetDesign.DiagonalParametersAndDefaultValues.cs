/*
 * Computes the connection geometry of one diagonal brace that meets the column of a joint, and
 * loads the design settings, forces and profile data the joint's checks use. setDefaultValues
 * reads configuration values and passes each through the joint's module-specific data. It then
 * fills the per-diagonal force arrays for input objects 1 to 3 and builds m_ProfilesData for all
 * four input objects. GetParametersDiagonal starts from the brace's cut coordinate system at the
 * column, picks a corner of the brace section, measures across the section from it, and returns
 * points and planes through out parameters. Its fallback path reads m_ProfilesData, so
 * setDefaultValues has to run first.
 */
using AstDocReport;
using AstSTEELAUTOMATIONLib;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using JointDesignUtils;
using Microsoft.Win32;
using System;
using DSCGEOMCOMLib;
using ASTCONTROLSLib;
using DSCRootsCOMLib;

namespace NAJointDesign
{
    public partial class TripleGussetDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
    {        
        /// <summary>
        /// Input object 0 is the column and nDiagIndex selects the brace. Every out parameter is
        /// assigned before the body intersection, so an early return leaves columnFacePl uncreated,
        /// vZLowerPlane and ptWidth newly constructed, and ptUpperPlane at the chosen corner
        /// without the bolt or projection offsets.
        /// </summary>
        private void GetParametersDiagonal(ref JointFillerData fillerData, RectangularBoltPattern BoltPattern, int nDiagIndex, out IPoint3d ptUpperPlane, out IPlane columnFacePl, out IPoint3d ptStartShortening, out IVector3d vZLowerPlane,
                                            out IPoint3d ptWidth, out IPoint3d ptLow)
        {
            //Geometry parameters

            //find lower plane 
            ptLow = new Point3dClass();

            IBeam column = m_joint.InputObjects[0] as IBeam;
            IBeam beam = m_joint.InputObjects[nDiagIndex] as IBeam;
            ptStartShortening = beam.PhysicalCSMid.Origin;
            IVector3d vAxis = beam.PhysicalCSMid.XAxis;
            columnFacePl = new planeClass();
            ICS3d outputCS;
            eBeamEnd beamEnd;
            // The cut coordinate system at the column gives the cut normal (its Z axis), the cut
            // centre and which brace end is connected. The named argument asks for an exception on
            // failure.
            beam.getCutOuterCS(true, column, -1, out outputCS, out beamEnd, throwExceptionOnFailure: true);
            var vAxisBeamCut = outputCS.ZAxis;
            var ptCutCenter = outputCS.Origin;

            // Reversing the brace X axis when the connected end is the start end makes vAxis
            // depend on which end meets the column, not on how the brace runs. The later offsets
            // along vAxis rely on this.
            if (beamEnd == eBeamEnd.eEndStart) vAxis.Multiply(-1);

            bool bMainBeamRotated;
            JointDesignUtils.Utils.isMainBeamRotated(beam, column, out bMainBeamRotated, true);
            IVector3d vPlatThickness;
            IVector3d vPlatTopBottom;
            // For a brace rotated relative to the column, the plate thickness direction becomes
            // the brace's Y axis instead of its Z axis. That direction sets the line used below to
            // measure across the section.
            if (!bMainBeamRotated)
            {
                vPlatThickness = beam.PhysicalCSMid.ZAxis;
                vPlatTopBottom = beam.PhysicalCSMid.YAxis;
            }
            else
            {
                vPlatThickness = beam.PhysicalCSMid.YAxis;
                vPlatTopBottom = beam.PhysicalCSMid.ZAxis;
            }

            var ptUpperCenter = outputCS.Origin;

            var upperPlane = new planeClass();

            // Normallize the normal(expected to be a unit vector)
            vAxisBeamCut.Normalize();
            // Shifts the cut centre against the cut normal by this brace's distance. For example,
            // dDist2Diag1 = 20 moves it 20 units opposite the unit normal. Any index other than 1
            // or 2 uses dDist2Diag3.
            if (nDiagIndex == 1) vAxisBeamCut.Multiply(-fillerData.dDist2Diag1);
            else if (nDiagIndex == 2) vAxisBeamCut.Multiply(-fillerData.dDist2Diag2);
            else vAxisBeamCut.Multiply(-fillerData.dDist2Diag3);
            ptUpperCenter.Add(vAxisBeamCut);
            // Flipping and normalizing again restores the unit cut normal, which later defines
            // both the offset plane and columnFacePl.
            vAxisBeamCut.Multiply(-1);

            // Normallize the normal(expected to be a unit vector)
            vAxisBeamCut.Normalize();

            // This first plane passes through the column's mid origin with the brace axis as its
            // normal. The four section corners are dropped onto it so they share one reference
            // level before they are measured.
            upperPlane.CreateFromPointAndNormal(column.PhysicalCSMid.Origin, vAxis);
            beam.getRefAxisWCS(eProfRefAxis.eProfRefAxis_BackTop, out var pt100, out var vDnV1);
            beam.getRefAxisWCS(eProfRefAxis.eProfRefAxis_BackBottom, out var pt010, out var vDnV2);
            // The four points are the outer corners of the brace section.
            beam.getRefAxisWCS(eProfRefAxis.eProfRefAxis_FrontTop, out var pt0N10, out var vDnV3);
            beam.getRefAxisWCS(eProfRefAxis.eProfRefAxis_FrontBottom, out var pt00N1, out var vDnV4);
            pt100.orthoProject(upperPlane);
            pt010.orthoProject(upperPlane);
            pt0N10.orthoProject(upperPlane);
            pt00N1.orthoProject(upperPlane);
            // The same plane object is reused. It now passes through the offset cut centre with
            // the cut normal, and each projected corner is copied and pushed along vAxis onto it.
            upperPlane.CreateFromPointAndNormal(ptUpperCenter, vAxisBeamCut);
            var pt100Proj = new Point3dClass();
            var pt010Proj = new Point3dClass();
            var pt0N10Proj = new Point3dClass();
            var pt00N1Proj = new Point3dClass();
            pt100Proj.setFrom(pt100);
            pt100Proj.Project(upperPlane, vAxis);
            pt010Proj.setFrom(pt010);
            pt010Proj.Project(upperPlane, vAxis);
            pt0N10Proj.setFrom(pt0N10);
            pt0N10Proj.Project(upperPlane, vAxis);
            pt00N1Proj.setFrom(pt00N1);
            pt00N1Proj.Project(upperPlane, vAxis);
            // Keeps the corner whose push along vAxis between the two planes is longest, and
            // ptUpperCenter becomes that pushed point. Distances are non-negative, so the first
            // corner replaces the initial value, and the strict comparison keeps the earlier
            // corner on a tie.
            double dMaxDist = double.MinValue;
            var tmp = pt100.DistanceTo(pt100Proj);
            if (dMaxDist < tmp)
            {
                dMaxDist = tmp;
                ptUpperCenter = pt100Proj;
            }
            tmp = pt010.DistanceTo(pt010Proj);
            if (dMaxDist < tmp)
            {
                dMaxDist = tmp;
                ptUpperCenter = pt010Proj;
            }
            tmp = pt0N10.DistanceTo(pt0N10Proj);
            if (dMaxDist < tmp)
            {
                dMaxDist = tmp;
                ptUpperCenter = pt0N10Proj;
            }
            tmp = pt00N1.DistanceTo(pt00N1Proj);
            if (dMaxDist < tmp)
            {
                dMaxDist = tmp;
                ptUpperCenter = pt00N1Proj;
            }

            ptWidth = new Point3dClass();
            var ptWidthTmp = new Point3dClass();

            //find the upper plane 
            ptUpperPlane = new Point3dClass();
            ptUpperPlane.setFrom(ptUpperCenter);


            var flangeFacePl = new planeClass();
            // This plane passes through the chosen corner, normal to the brace axis.
            // ptStartShortening is later dropped onto it.
            flangeFacePl.CreateFromPointAndNormal(ptUpperCenter, vAxis);
            var vAxisLn = new Line3dClass();
            // A line through the corner along the plate thickness direction. Its far crossing with
            // the brace gives the opposite side of the section.
            vAxisLn.CreateFromVectorAndPoint(ptUpperCenter, vPlatThickness);
            vZLowerPlane = new Vector3dClass();
            try
            {
                // Of the first and last crossings with the unnotched brace body, the one farther
                // from the corner is kept. With no crossing the method returns early.
                IPoint3dArray iPoint3dArray = beam.getAstModeler(eBodyContext.eUnNotched).intersectWithLine(vAxisLn);

                if (iPoint3dArray.Count > 0)
                {
                    var dist = iPoint3dArray[0].DistanceTo(ptUpperCenter);
                    var dist2 = iPoint3dArray[iPoint3dArray.Count - 1].DistanceTo(ptUpperCenter);
                    if (dist > dist2) ptWidthTmp.setFrom(iPoint3dArray[0]);
                    else ptWidthTmp.setFrom(iPoint3dArray[iPoint3dArray.Count - 1]);
                }
                else return;
            }
            catch (Exception)
            {
                // If the body intersection throws, the profile's outer polygon is placed at the
                // connected end. It is flattened onto a plane through the corner, normal to the
                // brace axis, and then crossed with the same line.
                IAugPolygon3d outerAugPolygon = beam.getProfType().getOuterAugPolygon(true, 0.0001);
                outerAugPolygon.TransformBy(beam.getMatSysAsXY2Sys());
                if (beamEnd == eBeamEnd.eEndStart)
                    outerAugPolygon.TransformBy(beam.PhysicalCSStart.Matrix3d);
                else
                    outerAugPolygon.TransformBy(beam.PhysicalCSEnd.Matrix3d);
                IPlane pln = new planeClass();
                pln.CreateFromPointAndNormal(ptUpperCenter, beam.PhysicalCSMid.XAxis);
                outerAugPolygon.orthoProject(pln);
                IPoint3dArray iPoint3DArr = outerAugPolygon.IntersectWithCurve((ICurve3d)vAxisLn);

                if (iPoint3DArr.Count > 0)
                {
                    var dist = iPoint3DArr[0].DistanceTo(ptUpperCenter);
                    var dist2 = iPoint3DArr[iPoint3DArr.Count - 1].DistanceTo(ptUpperCenter);
                    if (dist > dist2) ptWidthTmp.setFrom(iPoint3DArr[0]);
                    else ptWidthTmp.setFrom(iPoint3DArr[iPoint3DArr.Count - 1]);
                }
                else return;

                // In this path only the direction toward the far crossing is kept. The distance
                // comes from the profile dimensions instead.
                var vSectionUnitVec = ptWidthTmp.Subtract(ptUpperCenter);
                var vPlatThicknessBeamA = beam.PhysicalCSMid.YAxis;
                var vPlatThicknessBeamAX = beam.PhysicalCSMid.ZAxis;
                var vPlatThicknessBeamB = column.PhysicalCSMid.YAxis;
                var vPlatThicknessBeamBX = column.PhysicalCSMid.ZAxis;

                // Depth W is used when the brace Y axis is parallel to the column's Y or Z axis,
                // otherwise H. m_ProfilesData[nDiagIndex] must already be filled by
                // setDefaultValues.
                var bParallelBeamAWeb = vPlatThicknessBeamA.IsParallelWith(vPlatThicknessBeamB);
                var bParallelBeamAFlange = vPlatThicknessBeamA.IsParallelWith(vPlatThicknessBeamBX);

                var dBeamSectionDepth = 0.0;
                if (bParallelBeamAWeb || bParallelBeamAFlange) dBeamSectionDepth = m_ProfilesData[nDiagIndex].W;
                else dBeamSectionDepth = m_ProfilesData[nDiagIndex].H;

                // translate the ptUpperCenter to get ptWidth
                ptWidthTmp.setFrom(ptUpperCenter);
                // ptWidthTmp ends at the corner plus the unit direction times the depth. For
                // example, a depth of 200 puts it 200 units from ptUpperCenter.
                vSectionUnitVec.Normalize();
                vSectionUnitVec.Multiply(dBeamSectionDepth);
                ptWidthTmp.Add(vSectionUnitVec);
            }

            // Shape 0 puts the width point on the corner and leaves ptLow untouched. Any other
            // shape uses the far-face point for both ptWidth and ptLow.
            if (fillerData.nShape == 0)
            {
                ptWidth.setFrom(ptUpperCenter);
            }
            else
            {
                ptWidth.setFrom(ptWidthTmp);
                ptLow.setFrom(ptWidthTmp);
            }

            // ptStartShortening starts at the brace's mid origin and ends on the plane through the
            // corner normal to the brace axis.
            ptStartShortening.orthoProject(flangeFacePl);

            // columnFacePl uses the cut centre without the diagonal distance shift, together with
            // the unit cut normal.
            columnFacePl.CreateFromPointAndNormal(ptCutCenter, vAxisBeamCut);

            // vZLowerPlane spans the section from the corner to the far face. vDnV1 is reused as
            // its opposite, pointing back toward the corner.
            vZLowerPlane = ptWidthTmp.Subtract(ptUpperCenter);

            vDnV1 = ptUpperCenter.Subtract(ptWidthTmp);

            double BoltPatternLength = 0.0;

            // With bolts in both directions, the length is the sum of the intermediate row
            // spacings; for example, spacings of 70 and 70 give 140. If either count is zero,
            // fillerData.dWeldLength1 is used.
            if (BoltPattern.nv != 0 && BoltPattern.nh != 0)
            {
                for (int i = 0; i < BoltPattern.IntermedDistRows.Length; ++i)
                    BoltPatternLength += BoltPattern.IntermedDistRows[i];
            }
            else
                BoltPatternLength = fillerData.dWeldLength1;

            // Moves ptUpperPlane along the brace axis, in the direction fixed by the connected
            // end, by that length.
            vAxis.Normalize();
            vAxis.Multiply(BoltPatternLength);
            ptUpperPlane.Add(vAxis);

            // Diagonal 1 uses dProjection1 and diagonal 3 uses dProjection4, while diagonal 2
            // keeps the initial 1.0. A value within 1e-6 of zero skips the shift, so vDnV1 is
            // never normalized or scaled in that case.
            double dDist2Diag = 1.0;
            if (nDiagIndex == 1) dDist2Diag = fillerData.dProjection1;
            else if (nDiagIndex == 3) dDist2Diag = fillerData.dProjection4;

            if (Math.Abs(dDist2Diag) > 1e-6)
            {
                // For example, dProjection1 = 15 shifts ptUpperPlane 15 units in the direction
                // from the far face toward the corner. A negative value shifts it the other way.
                vDnV1.Normalize();
                vDnV1.Multiply(dDist2Diag);
                ptUpperPlane.Add(vDnV1);
            }
        }
        /// <summary>
        /// Fills the design settings, per-diagonal forces, profile data and plate material, and
        /// bUsedForChecking decides whether the material is read from an existing gusset.
        /// bShowLoadCaseName ends with the value set by the third diagonal's block, because each
        /// block overwrites it.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            // Configuration set 1 gives the initial weld electrode, standard, uniform load, load
            // type, moment type and bolt check method. m_nDefaultUniformLoad and
            // m_nBoltCheckMethod are written straight into fields.
            AstorJointsCalculation.Instance.getConfigurationData(1, out var sWeldElectrode, out int nDefaultNAStandard, out m_nDefaultUniformLoad, out int nUFLType,
                out int nMomentType, out m_nBoltCheckMethod);

            // Each setting goes through the joint's module-specific data under its own key, with
            // the configuration value as the default argument.
            nDefaultNAStandard = JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultNAStandard", nDefaultNAStandard);
            m_nDefaultUniformLoad = JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultUniformLoad", m_nDefaultUniformLoad);
            nUFLType = JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "UFLType", nUFLType);
            sWeldElectrode = JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "WeldElectrode", sWeldElectrode);
            // The bolt thread condition has no configuration value, so 0 is passed as its default.
            int nBoltThreadCondition = JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);
            nMomentType = JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "MomentType", nMomentType);
            m_nBoltCheckMethod = JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltCheckMethod", m_nBoltCheckMethod);
            int nDefaultReportFormat = JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            int nDefaultConclusionReportFormat = JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DisplayOptions = (eDisplayOptions)JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));
            // Each integer maps 0 to the first option and any other value to the second. For
            // example, a standard of 0 gives LRFD, and 1 or 2 gives ASD.
            m_BoltThreadCondition = (nBoltThreadCondition == 0 ? JointDesignUtils.eBoltThreadCondition.eFigureOutBoltThreadCondition : JointDesignUtils.eBoltThreadCondition.eThreadedPartAssumedToLieInTheShearPlane);
            m_ConclusionReportFormat = (nDefaultConclusionReportFormat == 0 ? JointDesignUtils.eTextReportFormat.eNormalFormat : JointDesignUtils.eTextReportFormat.eShortFormat);
            m_NAStandard = (nDefaultNAStandard == 0 ? JointDesignUtils.NAStandard.LRFD : JointDesignUtils.NAStandard.ASD);
            m_DetailedReportFormat = (nDefaultReportFormat == 0 ? JointDesignUtils.eDetailedReportFormat.eDetailedRTFReport : JointDesignUtils.eDetailedReportFormat.eDetailedHTMLReport);
            // ELMetric is only the fallback, which getDesignSystem may replace from the joint.
            m_DesignSystem = JointDesignUtils.DesignSystem.ELMetric;
            JointDesignUtils.Utils.getDesignSystem(m_joint, ref m_DesignSystem);
            // m_dfFEXX is derived from the electrode name after the joint-data lookup, so it
            // follows that resolved value.
            m_dfFEXX = JointDesignUtils.Utils.getFEXXValue(sWeldElectrode);

            // The flag defaults to 1 unless the joint uses detailed torsors. It chooses between
            // one uniform-load value and forces from the loading cases.
            int nAutomaticValues = m_joint.UseDetailedTorsors ? 0 : 1;
            nAutomaticValues = JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "AutomaticValues", nAutomaticValues);

            // This call covers the column with diagonal 1. m_dfTRPlastic, m_dfTRElastic and m_dfVR
            // are overwritten by each of the three calls, so afterwards they hold the values for
            // input object 3.
            JointDesignUtils.Utils.getBeamUniformLoadEffort(m_joint.InputObjects[0] as IBeam,
                                                            m_joint.InputObjects[1] as IBeam,
                                                            m_NAStandard,
                                                            out m_dfTRPlastic,
                                                            out m_dfTRElastic,
                                                            out m_dfVR,
                                                            out var dQw,
                                                            out var dLength,
                                                            out var dP);

            // In automatic mode each array has one element. P takes dP, while V keeps its initial
            // 0 and the case name stays null.
            if (1 == nAutomaticValues)
            {
                bShowLoadCaseName = false;
                m_dfP1 = new double[1];
                m_dfV1 = new double[1];
                m_sCaseName1 = new string[1];
                m_dfP1[0] = dP;
            }
            else
            {
                bShowLoadCaseName = true;
                // The last argument picks which diagonal's forces are computed, and the moment
                // array is not kept.
                JointDesignUtils.Utils.computeTheEfforts(m_joint,
                                                        m_joint.GetJointNSAModuleLoadingCases(this),
                                                        m_joint.UseDetailedTorsors,
                                                        out double[] dfM1,
                                                        out m_dfP1,
                                                        out m_dfV1,
                                                        out m_sCaseName1,
                                                        1);
                    
                // A single case whose name starts with "SimpleMax" hides the case name even in
                // manual mode.
                if (m_sCaseName1.Length == 1)
                {
                    if (m_sCaseName1[0].StartsWith("SimpleMax"))
                    {
                        bShowLoadCaseName = false;
                    }
                }
            }

            // The same steps for diagonal 2, using its own flag key and the index-2 arrays.
            nAutomaticValues = m_joint.UseDetailedTorsors ? 0 : 1;
            nAutomaticValues = JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "AutomaticValues2", nAutomaticValues);

            JointDesignUtils.Utils.getBeamUniformLoadEffort(m_joint.InputObjects[0] as IBeam,
                                                            m_joint.InputObjects[2] as IBeam,
                                                            m_NAStandard,
                                                            out m_dfTRPlastic,
                                                            out m_dfTRElastic,
                                                            out m_dfVR,
                                                            out dQw,
                                                            out dLength,
                                                            out dP);

            if (1 == nAutomaticValues)
            {
                bShowLoadCaseName = false;
                m_dfP2 = new double[1];
                m_dfV2 = new double[1];
                m_sCaseName2 = new string[1];
                m_dfP2[0] = dP;
            }
            else
            {
                bShowLoadCaseName = true;
                JointDesignUtils.Utils.computeTheEfforts(m_joint,
                                                        m_joint.GetJointNSAModuleLoadingCases(this),
                                                        m_joint.UseDetailedTorsors,
                                                        out double[] dfM2,
                                                        out m_dfP2,
                                                        out m_dfV2,
                                                        out m_sCaseName2,
                                                        2);
                    
                if (m_sCaseName2.Length == 1)
                {
                    if (m_sCaseName2[0].StartsWith("SimpleMax"))
                    {
                        bShowLoadCaseName = false;
                    }
                }
            }

            // The same steps for diagonal 3. This block sets the final bShowLoadCaseName.
            nAutomaticValues = m_joint.UseDetailedTorsors ? 0 : 1;
            nAutomaticValues = JointDesignUtils.Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "AutomaticValues3", nAutomaticValues);
            JointDesignUtils.Utils.getBeamUniformLoadEffort(m_joint.InputObjects[0] as IBeam,
                                                            m_joint.InputObjects[3] as IBeam,
                                                            m_NAStandard,
                                                            out m_dfTRPlastic,
                                                            out m_dfTRElastic,
                                                            out m_dfVR,
                                                            out dQw,
                                                            out dLength,
                                                            out dP);


            if (1 == nAutomaticValues)
            {
                bShowLoadCaseName = false;
                m_dfP3 = new double[1];
                m_dfV3 = new double[1];
                m_sCaseName3 = new string[1];
                m_dfP3[0] = dP;
            }
            else
            {
                bShowLoadCaseName = true;
                JointDesignUtils.Utils.computeTheEfforts(m_joint,
                                                        m_joint.GetJointNSAModuleLoadingCases(this),
                                                        m_joint.UseDetailedTorsors,
                                                        out double[] dfM3,
                                                        out m_dfP3,
                                                        out m_dfV3,
                                                        out m_sCaseName3,
                                                        3);
                    
                if (m_sCaseName3.Length == 1)
                {
                    if (m_sCaseName3[0].StartsWith("SimpleMax"))
                    {
                        bShowLoadCaseName = false;
                    }
                }
            }

            JointDesignUtils.Utils.getIntersectionPoint(m_joint.InputObjects, out var ptIntersectPoint);

            // Entry 0 is the column at the joint's intersection point, and entries 1 to 3 are the
            // diagonals at their cut origins against the column. Index 3 is read, so at least four
            // input objects are expected.
            m_ProfilesData = new ProfileData[4];

            for (int i = 0; i < 4; ++i)
            {
                if (i == 0)
                {
                    m_ProfilesData[i] = new ProfileData(m_joint.InputObjects[i] as IBeam, ptIntersectPoint);
                    continue;
                }

                (m_joint.InputObjects[i] as IBeam).getCutOuterCS(true, m_joint.InputObjects[0] as IBeam, -1, out var ics, out var be, true);
                m_ProfilesData[i] = new ProfileData(m_joint.InputObjects[i] as IBeam, ics.Origin);
            }

            // The plate material starts from the defaults provider. When checking, the first
            // created object whose role name starts with "Gusset" replaces it; if none matches,
            // the default stays.
            m_PlateMaterial = new Material(JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));

            if (bUsedForChecking)
            {

                for (int i = 0; i < m_joint.CreatedObjects.Count; ++i)
                {
                    if ((m_joint.CreatedObjects[i].RoleObject as IRole).Name.ToString().StartsWith("Gusset"))
                    {
                        m_PlateMaterial = new Material((m_joint.CreatedObjects[i] as IEqualPartObject).Material.ToString());
                        break;
                    }
                }
            }
        }
    }
}
