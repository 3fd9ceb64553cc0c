/*
 * Reads the design settings and input geometry of a three-beam gusset joint into instance fields,
 * and reads the joint's stored construction parameters into a filler data object. setDefaultValues
 * starts from global configuration values, lets values stored per joint override them, and turns
 * the integer codes into enums. It then computes axial and shear effort arrays for two beam pairs:
 * input 0 with input 1, and input 0 with input 2. Last, it builds profile data for the three input
 * beams and picks the plate material. Both methods read m_joint, and setDefaultValues writes the
 * fields that the design and report code use afterwards.
 */
using System;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;

namespace NAJointDesign
{
    public partial class DoubleGussetDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Fills the design fields from configuration and joint data, and returns through
        /// bShowLoadCaseName whether the report should show load case names. When bUsedForChecking
        /// is true, the plate material is taken from a created gusset object. m_joint must already
        /// hold at least three input objects that cast to IBeam, because inputs 0 to 2 are indexed
        /// directly.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            string configWeldElectrode;
            int configBeamCalculationType;
            int configUFLType;
            int configMomentType;
            int configBoltThreadCondition;
            // The global configuration supplies the first value of each setting. Its last out
            // argument is written straight into m_nBoltCheckMethod, so the bolt thread condition
            // gets no configuration value.
            Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorJointsCalculation.Instance.getConfigurationData(1, out configWeldElectrode, out configBeamCalculationType, out m_nDefaultUniformLoad, out configUFLType, out configMomentType, out m_nBoltCheckMethod);

            // Each stored joint value is looked up by key, with the configuration value passed as
            // the default. The result replaces the local value, so a value saved on the joint
            // takes precedence.
            configBeamCalculationType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultNAStandard", configBeamCalculationType);
            m_nDefaultUniformLoad = (int) Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultUniformLoad", m_nDefaultUniformLoad);
            configUFLType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "UFLType", configUFLType);
            configWeldElectrode = (string)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "WeldElectrode", configWeldElectrode);
            // The bolt thread condition is the only setting here whose default is the literal 0
            // and not a configuration value, so a joint with nothing stored falls into the first
            // branch below.
            configBoltThreadCondition = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);
            configMomentType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "MomentType", configMomentType);
            m_nBoltCheckMethod = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltCheckMethod", m_nBoltCheckMethod);

            // The report format codes fall back to application defaults and are only mapped to
            // enums further down.
            int configReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            int configConclusionReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", 
                ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            // The stored integer is cast directly to the display options enum, with no range
            // check.
            m_DisplayOptions = (AstDocReport.eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

            // Only 0 selects the mode that works out the thread condition. Any other stored value,
            // such as 1 or 5, selects threads in the shear plane.
            if (configBoltThreadCondition == 0)
            {
                m_BoltThreadCondition = eBoltThreadCondition.eFigureOutBoltThreadCondition;
            }
            else
            {
                m_BoltThreadCondition = eBoltThreadCondition.eThreadedPartAssumedToLieInTheShearPlane;
            }

            // The same 0 or non-zero rule applies: 0 gives the normal conclusion format, and any
            // other value gives the short one.
            if (configConclusionReportFormat == 0)
            {
                m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
            }
            else
            {
                m_ConclusionReportFormat = eTextReportFormat.eShortFormat;
            }

            // 0 selects LRFD. Any other value selects ASD.
            if (configBeamCalculationType == 0)
            {
                m_NAStandard = NAStandard.LRFD;
            }
            else
            {
                m_NAStandard = NAStandard.ASD;
            }

            // 0 selects the RTF detailed report, and any other value selects HTML.
            if (configReportFormat == 0)
            {
                m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
            }
            else
            {
                m_DetailedReportFormat = eDetailedReportFormat.eDetailedHTMLReport;
            }

            /**
             * get the design system: AISC (LRFD or ASD) or CISC
             */
            m_DesignSystem = DesignSystem.ELMetric;
            // ELMetric is set first so the ref argument carries a defined value into the call.
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);

            // The weld strength is derived from the electrode string after any per-joint override,
            // so a stored "WeldElectrode" value changes m_dfFEXX.
            m_dfFEXX = Utils.getFEXXValue(configWeldElectrode);

            /**
             * Get the effort at node.
             */
            int bUseSimpleMaxValues = 1;
            // The simple maximum values are used by default unless the joint uses detailed
            // torsors. A stored "AutomaticValues" entry below overrides that choice either way.
            if (m_joint.UseDetailedTorsors)
            {
                bUseSimpleMaxValues = 0;
            }

            bUseSimpleMaxValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "AutomaticValues", bUseSimpleMaxValues);

            double dfRotationAngle, dfAuxEffort;
            double dfNode1P;

            // This call also yields dfNode1P, the effort used when simple values are chosen, along
            // with several outputs that are discarded or overwritten later.
            Utils.getBeamUniformLoadEffort((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1],
                m_NAStandard, out m_dfTRPlastic, out m_dfTRElastic, out m_dfVR, out dfRotationAngle, out dfAuxEffort, out dfNode1P);

            // A stored value of exactly 1 selects the single simple value. Any other integer, such
            // as 0 or 2, goes to the per-load-case computation.
            if (1 == bUseSimpleMaxValues)
            {
                bShowLoadCaseName = false;
                // One-element arrays keep the same shape as the per-case path. Only P is set, so
                // m_dfV1[0] stays 0.0 and m_sCaseName1[0] stays null.
                m_dfP1 = new double[1];
                m_dfV1 = new double[1];
                m_sCaseName1 = new string[1];

                m_dfP1[0] = dfNode1P;
                
            }
            else
            {
                bShowLoadCaseName = true;
                double[] dfMoment;
                
                // computeTheEfforts fills the P, V and case-name arrays for every loading case
                // attached to this module. The moment output is discarded, and the trailing 1
                // pairs this call with the first set of arrays.
                Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out dfMoment, out m_dfP1, out m_dfV1, out m_sCaseName1, 1);

                // A single case whose name starts with "SimpleMax" counts as a simple maximum, so
                // its name is hidden just as in the branch above.
                if (m_sCaseName1.Length == 1 && m_sCaseName1[0].StartsWith("SimpleMax"))
                {
                    bShowLoadCaseName = false;
                }
            }

            /**
             * get the second effort
             */
            bUseSimpleMaxValues = 1;
            // The second beam pair repeats the same choice under its own key, "AutomaticValues2".
            // The two pairs can therefore use different modes, for example simple values for the
            // first and load cases for the second.
            if (m_joint.UseDetailedTorsors)
            {
                bUseSimpleMaxValues = 0;
            }

            bUseSimpleMaxValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "AutomaticValues2", bUseSimpleMaxValues);

            double dfNode2P;
            
            // This call writes the same out fields as the first one. After the method,
            // m_dfTRPlastic, m_dfTRElastic and m_dfVR hold the values computed for inputs 0 and 2.
            Utils.getBeamUniformLoadEffort((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[2],
               m_NAStandard, out m_dfTRPlastic, out m_dfTRElastic, out m_dfVR, out dfRotationAngle, out dfAuxEffort, out dfNode2P);

            // bShowLoadCaseName is assigned again in this block, so its final value depends only
            // on the second pair's mode and case names, whatever the first block set.
            if (1 == bUseSimpleMaxValues)
            {
                bShowLoadCaseName = false;
                m_dfP2 = new double[1];
                m_dfV2 = new double[1];
                m_sCaseName2 = new string[1];

                m_dfP2[0] = dfNode2P;


            }
            else
            {
                bShowLoadCaseName = true;

                double[] dfMoment;
                // The trailing 2 pairs this call with the second set of arrays, m_dfP2, m_dfV2 and
                // m_sCaseName2.
                Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out dfMoment, out m_dfP2, out m_dfV2, out m_sCaseName2, 2);

                // As with the first pair, a lone "SimpleMax" case turns the case names off.
                if (m_sCaseName2.Length == 1 && m_sCaseName2[0].StartsWith("SimpleMax"))
                {
                    bShowLoadCaseName = false;
                }
            }

            IPoint3d pMeetingPoint;
            // The meeting point of the input objects is the reference position for the first
            // profile only.
            Utils.getIntersectionPoint(m_joint.InputObjects, out pMeetingPoint, null);

            // All three profiles are built in input order, so index i of m_ProfilesData matches
            // InputObjects[i].
            m_ProfilesData = new ProfileData[3];
            for (int iProfileIndex = 0; iProfileIndex < 3; iProfileIndex++)
            {
                if (iProfileIndex == 0)
                {
                    // The first input beam is measured from the common meeting point.
                    m_ProfilesData[iProfileIndex] = new ProfileData((IBeam)m_joint.InputObjects[iProfileIndex], pMeetingPoint);
                }
                else
                {
                    // Inputs 1 and 2 use the origin of their outer cut coordinate system against
                    // beam 0 as their reference point, not the meeting point.
                    ICS3d cutOuterCS;
                    eBeamEnd earlierCutBeamEnd;
                    ((IBeam)m_joint.InputObjects[iProfileIndex]).getCutOuterCS(true, (IBeam)m_joint.InputObjects[0], -1, out cutOuterCS, out earlierCutBeamEnd, true);
                    m_ProfilesData[iProfileIndex] = new ProfileData((IBeam)m_joint.InputObjects[iProfileIndex], cutOuterCS.Origin);
                }
            }

            // The default plate material comes first, so it remains in place when not checking or
            // when no created object qualifies.
            m_PlateMaterial = new Material(ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));
            if (bUsedForChecking)
            {
                // When checking an existing joint, the created objects are scanned in order. The
                // first one whose role name starts with "Gusset" supplies the material, and the
                // break ignores any later gusset objects.
                int cnt = (int)m_joint.CreatedObjects.Count;
                for (int i = 0; i < cnt; ++i)
                    if (((IRole)m_joint.CreatedObjects[i].RoleObject).Name.ToString().StartsWith("Gusset")) // for the only thickness parameter
                    {
                        m_PlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
                        break;
                    }
            }
        }

        /// <summary>
        /// Reads each construction parameter of the joint into fillerData, passing a default that
        /// applies when the joint has no stored value. Fields are written through the ref
        /// parameter. Fields in the conditional block at the end are left unchanged when that block
        /// is skipped.
        /// </summary>
        private void readFillerData(ref JointFillerData fillerData)
        {
            // The results are unboxed with direct casts, so each stored value must have exactly
            // the cast type. That is why numeric defaults are written as 20.0d or 0.0d and not as
            // integers: a boxed int does not unbox to double.
            fillerData.dPlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", (object)ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            fillerData.dDist2Diag1 = (double)Utils.getJointParameter(m_joint, "Dist2Diag1", (object)20.0d);
            fillerData.dDist2Diag2 = (double)Utils.getJointParameter(m_joint, "Dist2Diag2", (object)20.0d);
            fillerData.dGap = (double)Utils.getJointParameter(m_joint, "Gap", (object)0.0d);
            // Integer parameters such as chamfer and shape use boxed int defaults to match their
            // (int) casts.
            fillerData.nChamfer = (int)Utils.getJointParameter(m_joint, "Chamfer", (object)2);
            fillerData.nShape = (int)Utils.getJointParameter(m_joint, "Shape", (object)0);  // just for the automatic value
            fillerData.nGussetPlCentered = (int)Utils.getJointParameter(m_joint, "GussetPlCentered", (object)0);

            // The bolt diameter, standard, material and set share one family of application
            // defaults. The later bolt groups in this method read the same defaults.
            fillerData.dGDDiameter = (double)Utils.getJointParameter(m_joint, "GDDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
            fillerData.sGDBoltsStandard = (string)Utils.getJointParameter(m_joint, "GDBoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            fillerData.sGDBoltsMaterial = (string)Utils.getJointParameter(m_joint, "GDBoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            fillerData.sGDBoltsSet = (string)Utils.getJointParameter(m_joint, "GDBoltsSet", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
            fillerData.nGDNoLinesDiag1 = (int)Utils.getJointParameter(m_joint, "GDNoLinesDiag1", (object)2);
            fillerData.nGDNoColumnsDiag1 = (int)Utils.getJointParameter(m_joint, "GDNoColumnsDiag1", (object)1);
            fillerData.nGDNoLinesDiag2 = (int)Utils.getJointParameter(m_joint, "GDNoLinesDiag2", (object)2);
            fillerData.nGDNoColumnsDiag2 = (int)Utils.getJointParameter(m_joint, "GDNoColumnsDiag2", (object)1);
            // These three application defaults are read once and reused below. The minimum
            // distances are multiplied by the pattern diameter to produce length defaults.
            double dfMinDist = ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinIntermedDistanceHoles");
            double dfPatternDiameter = ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Diameter"); 
            double dfMinEdgeDist = ASDefaultsProvider.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles");

            // Edge-type defaults are minimum edge factor times pattern diameter, passed through
            // Utils.roundValueUp with 5.0. For example, a factor of 1.5 with a pattern diameter of
            // 20 gives 30 before rounding. Spacing defaults use the intermediate factor the same
            // way.
            fillerData.dDistBoltDiag1 = (double)Utils.getJointParameter(m_joint, "DistBoltDiag1", (object)Utils.roundValueUp(dfMinEdgeDist * dfPatternDiameter, 5.0));
            fillerData.dIntermedDistLines1 = (double)Utils.getJointParameter(m_joint, "IntermedDistLines1", (object)Utils.roundValueUp(dfPatternDiameter * dfMinDist, 5.0));
            fillerData.dDistBoltGusset1 = (double)Utils.getJointParameter(m_joint, "DistBoltGusset1", (object)Utils.roundValueUp(dfMinEdgeDist * dfPatternDiameter, 5.0));
            // The edge distance default for diagonal 1 comes from this class's gauge line
            // computation for side 1. Diagonal 2 uses side 2 below.
            fillerData.dEdgeDist1 = (double)Utils.getJointParameter(m_joint, "EdgeDist1", (object)computeDistToGaugeLines4Angles(1));
            // The column spacing default is twice the diameter just read, for example 2 × 20 = 40
            // before rounding. dGDDiameter must therefore be assigned before this line.
            fillerData.dIntermedDistCols1 = (double)Utils.getJointParameter(m_joint, "IntermedDistCols1", (object)Utils.roundValueUp(2 * fillerData.dGDDiameter, 5.0));
            fillerData.dDistBoltDiag2 = (double)Utils.getJointParameter(m_joint, "DistBoltDiag2", (object)Utils.roundValueUp(dfMinEdgeDist * dfPatternDiameter, 5.0));
            fillerData.dIntermedDistLines2 = (double)Utils.getJointParameter(m_joint, "IntermedDistLines2", (object)Utils.roundValueUp(dfPatternDiameter * dfMinDist, 5.0));
            fillerData.dDistBoltGusset2 = (double)Utils.getJointParameter(m_joint, "DistBoltGusset2", (object)Utils.roundValueUp(dfMinEdgeDist * dfPatternDiameter, 5.0));
            fillerData.dEdgeDist2 = (double)Utils.getJointParameter(m_joint, "EdgeDist2", (object)computeDistToGaugeLines4Angles(2));
            fillerData.dIntermedDistCols2 = (double)Utils.getJointParameter(m_joint, "IntermedDistCols2", (object)Utils.roundValueUp(2 * fillerData.dGDDiameter, 5.0));
            
            fillerData.dProjection1 = (double)Utils.getJointParameter(m_joint, "Projection1", (object)0.0d);
            fillerData.dProjection2 = (double)Utils.getJointParameter(m_joint, "Projection2", (object)0.0d);
            fillerData.dProjection3 = (double)Utils.getJointParameter(m_joint, "Projection3", (object)0.0d);
            fillerData.dProjection4 = (double)Utils.getJointParameter(m_joint, "Projection4", (object)0.0d);
            fillerData.nParallelGussetPlate = (int)Utils.getJointParameter(m_joint, "ParallelGussetPlate", (object)0);
            fillerData.dHeight = (double)Utils.getJointParameter(m_joint, "Height", (object)0.0d);
            fillerData.dProjection5 = (double)Utils.getJointParameter(m_joint, "Projection5", (object)0.0d);
            fillerData.dProjection6 = (double)Utils.getJointParameter(m_joint, "Projection6", (object)0.0d);
            fillerData.dProjection7 = (double)Utils.getJointParameter(m_joint, "Projection7", (object)0.0d);
            fillerData.dLength = (double)Utils.getJointParameter(m_joint, "Length", (object)0.0d);
            // One default weld thickness is shared by the beam-gusset weld and both
            // diagonal-gusset welds.
            double dfDefaultWeldThickness = ASDefaultsProvider.Instance.GetDefaultDouble(800, "Thickness");
            fillerData.dBeamGussetWeldTh = (double)Utils.getJointParameter(m_joint, "BeamGussetWeldTh", (object)dfDefaultWeldThickness);
            fillerData.nBeamGussetWeldLocation = (int)Utils.getJointParameter(m_joint, "BeamGussetWeldLocation", (object) 2);
            fillerData.dDiagGussetWeldTh1 = (double)Utils.getJointParameter(m_joint, "Diag1GussetWeldTh", (object)dfDefaultWeldThickness);
            fillerData.nDiagGussetWeldLocation1 = (int)Utils.getJointParameter(m_joint, "Diag1GussetWeldLocation", (object)0);
            fillerData.dWeldLength1 = (double)Utils.getJointParameter(m_joint, "Diag1WeldLength", (object)100.0d);
            fillerData.dDiagGussetWeldTh2 = (double)Utils.getJointParameter(m_joint, "Diag2GussetWeldTh", (object)dfDefaultWeldThickness);
            fillerData.nDiagGussetWeldLocation2 = (int)Utils.getJointParameter(m_joint, "Diag2GussetWeldLocation", (object)0);
            fillerData.dWeldLength2 = (double)Utils.getJointParameter(m_joint, "Diag2WeldLength", (object)100.0d);
            fillerData.dStiffThickness = (double)Utils.getJointParameter(m_joint, "Thickness", (object)ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            fillerData.nStiffener = (int)Utils.getJointParameter(m_joint, "Stiffener", (object)0);
            fillerData.width1 = (double)Utils.getJointParameter(m_joint, "Stiffener1Width", (object)0.0d);
            fillerData.width2 = (double)Utils.getJointParameter(m_joint, "Stiffener2Width", (object)0.0d);
            
            // The end plate parameters all use 0 or 0.0 defaults, except the thickness, which uses
            // the same plate default as the gusset.
            fillerData.nCreateEndPlatePg9 = (int)Utils.getJointParameter(m_joint, "CreateEndPlatePg9", (object) 0);
            fillerData.dThicknessPg9 = (double)Utils.getJointParameter(m_joint, "ThicknessPg9", (object) ASDefaultsProvider.Instance.GetDefaultDouble(300, "Thickness"));
            fillerData.nWidthLayoutPg9 = (int)Utils.getJointParameter(m_joint, "WidthLayoutPg9", (object) 0);
            fillerData.dWidthPg9 = (double)Utils.getJointParameter(m_joint, "WidthPg9", (object) 0.0);
            fillerData.dWidthOffset1Pg9 = (double)Utils.getJointParameter(m_joint, "WidthOffset1Pg9", (object)0.0);
            fillerData.dWidthOffset2Pg9 = (double)Utils.getJointParameter(m_joint, "WidthOffset2Pg9", (object)0.0);
            fillerData.nHeightLayoutPg9 = (int)Utils.getJointParameter(m_joint, "HeightLayoutPg9", (object) 0);
            fillerData.dHeightPg9 = (double)Utils.getJointParameter(m_joint, "HeightPg9", (object) 0.0);
            fillerData.dHeightOffset1Pg9 = (double)Utils.getJointParameter(m_joint, "HeightOffset1Pg9", (object)0.0);
            fillerData.dHeightOffset2Pg9 = (double)Utils.getJointParameter(m_joint, "HeightOffset2Pg9", (object)0.0);
            fillerData.nBoltLayout = (int)Utils.getJointParameter(m_joint, "BoltLayout", (object)0);
            fillerData.nBoltsOnGaugeLine = (int)Utils.getJointParameter(m_joint, "BoltsOnGaugeLine", (object)1);
            fillerData.dGauge = (double)Utils.getJointParameter(m_joint, "Gauge", (object)0.0d);
            // The four edge distances share one pattern default, and the intermediate distance
            // uses a different pattern default.
            fillerData.dEdgeDistance1 = (double)Utils.getJointParameter(m_joint, "EdgeDistance1", (object)ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wy"));
            fillerData.dEdgeDistance2 = (double)Utils.getJointParameter(m_joint, "EdgeDistance2", (object)ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wy"));
            fillerData.dOffset1 = (double)Utils.getJointParameter(m_joint, "Offset1", (object)0.0d);
            fillerData.nNumberOfBolts = (int)Utils.getJointParameter(m_joint, "NumberOfBolts", (object)2);
            fillerData.dIntermediateDistance = (double)Utils.getJointParameter(m_joint, "IntermediateDistance", (object)ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Dx"));
            fillerData.dEdgeDistance3 = (double)Utils.getJointParameter(m_joint, "EdgeDistance3", (object)ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wy"));
            fillerData.dEdgeDistance4 = (double)Utils.getJointParameter(m_joint, "EdgeDistance4", (object)ASDefaultsProvider.Instance.GetDefaultDouble(0, "Pattern_Wy"));
            fillerData.dOffset2 = (double)Utils.getJointParameter(m_joint, "Offset2", (object)0.0d);
            fillerData.dBoltsDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
            fillerData.sBoltsStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            fillerData.sBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            fillerData.sBoltsSet = (string)Utils.getJointParameter(m_joint, "BoltsSet", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
            fillerData.nSlottedParts = (int)Utils.getJointParameter(m_joint, "SlottedParts", (object)0);
            fillerData.nSlotDirection = (int)Utils.getJointParameter(m_joint, "SlotDirection", (object)0);
            fillerData.dSlotOffset = (double)Utils.getJointParameter(m_joint, "SlotOffset", (object)0.0);
            // The default slot length is twice the default bolt diameter, for example 40 for a
            // diameter of 20.
            fillerData.dSlotLength = (double)Utils.getJointParameter(m_joint, "SlotLength", (object)(2 * ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter")));

            //for column connection with a beam to column gusset
            fillerData.nBGConnectionType = (int)Utils.getJointParameter(m_joint, "BGConnectionType", (object)1);
            // The beam-to-column bolt group is read only when the connection type is greater than
            // 1. With the default of 1, none of these fields is written.
            if (fillerData.nBGConnectionType > 1)
            {
                fillerData.dBGDiameter = (double)Utils.getJointParameter(m_joint, "BGDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
                fillerData.sBGBoltsStandard = (string)Utils.getJointParameter(m_joint, "BGBoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
                fillerData.sBGBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BGBoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
                fillerData.sBGBoltsSet = (string)Utils.getJointParameter(m_joint, "BGBoltsSet", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
                fillerData.nBoltsInGroup1Along = (int)Utils.getJointParameter(m_joint, "BoltsInGroup1Along", (object)2);
                // Both group spacing defaults use the same product as the intermediate spacings
                // above, the minimum intermediate factor times the pattern diameter, rounded with
                // 5.0.
                fillerData.dDist4Gr1 = (double)Utils.getJointParameter(m_joint, "Dist4Gr1", (object)Utils.roundValueUp(dfMinDist * dfPatternDiameter, 5.0));
                fillerData.nBoltsInGroup2Along = (int)Utils.getJointParameter(m_joint, "BoltsInGroup2Along", (object)2);
                fillerData.dDist4Gr2 = (double)Utils.getJointParameter(m_joint, "Dist4Gr2", (object)Utils.roundValueUp(dfMinDist * dfPatternDiameter, 5.0));
                fillerData.nBoltsPositionAlong = (int)Utils.getJointParameter(m_joint, "BoltsPositionAlong", (object)0);
                fillerData.dDistBtwGroups = (double)Utils.getJointParameter(m_joint, "DistBtwGroups", (object)100.0);
                fillerData.dDistGussetBoltAlong = (double)Utils.getJointParameter(m_joint, "DistGussetBoltAlong", (object)Utils.roundValueUp(dfMinEdgeDist * dfPatternDiameter, 5.0));
                fillerData.dOffset = (double)Utils.getJointParameter(m_joint, "Offset", (object)0.0);
                fillerData.nCreateBoltsInside = (int)Utils.getJointParameter(m_joint, "CreateBoltsInside", (object)1);

                double dfDiag2GaugeDist = 0.0;
                // The gauge line distance is taken from the first input beam.
                Utils.GetGaugeLinesDist((IBeam)m_joint.InputObjects[0], out dfDiag2GaugeDist, false);
                // A measured gauge distance is used only when it is positive. Zero or a negative
                // result falls back to 30.0, which still yields to any stored value.
                fillerData.dTrusquinage = (double)Utils.getJointParameter(m_joint, "Trusquinage", (object)(dfDiag2GaugeDist > 0 ? dfDiag2GaugeDist : 30.0));
                fillerData.nNoBoltsAcross = (int)Utils.getJointParameter(m_joint, "NoBoltsAcross", (object)1);
                fillerData.dDistBtwBoltsAcross = (double)Utils.getJointParameter(m_joint, "DistBtwBoltsAcross", (object)50.0);
                fillerData.dDistGussetBoltAcross = (double)Utils.getJointParameter(m_joint, "DistGussetBoltAcross", (object)0.0);
            }
        }
    }
}
