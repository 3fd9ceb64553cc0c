/*
 * Loads a bracing-to-plate joint's design settings and load cases into member fields, and fills
 * filler-data values for presizing. setDefaultValues starts from the configuration and the
 * defaults provider, lets values stored on m_joint override them, and maps the integers to enums,
 * with fallbacks for unknown values. It then builds one load value per case and reads part
 * materials. setSituationPresizeValues lets situation parameters replace the auto-connection
 * parameters on m_joint before reading them into a JointFillerData passed by ref. Both methods
 * read the same m_joint, and setDefaultValues expects at least three input objects.
 */
using System;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using AstDocReport;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

namespace NAJointDesign
	{
    public partial class BracingToPlateDesign : INodeStressAppModule, INodeStressAppAutoConnection
	{
        /// <summary>
        /// Fills the design fields from m_joint and reports through bShowLoadCaseName whether case
        /// names are worth showing. bUsedForChecking makes plate and angle materials come from
        /// created parts rather than from defaults.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            string sWeldElectrode;

            int nNAStandard, nMomentType, nDefaultUFLType;
            // Configuration set 1 supplies the starting values, and each one then serves as the
            // fallback for the per-joint lookup below. m_nDefaultUniformLoad and
            // m_nBoltCheckMethod are written here and may be overwritten a few lines later.
            AstorJointsCalculation.Instance.getConfigurationData(1, out sWeldElectrode, out nNAStandard, out m_nDefaultUniformLoad, out nDefaultUFLType, out nMomentType, out m_nBoltCheckMethod);

            // Each lookup passes a fallback and casts the returned object back with an unboxing
            // cast, so a value stored under the key with a different boxed type throws
            // InvalidCastException.
            nNAStandard = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultNAStandard", nNAStandard);
            m_nDefaultUniformLoad = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DefaultUniformLoad", m_nDefaultUniformLoad);
            nDefaultUFLType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "UFLType", nDefaultUFLType);
            sWeldElectrode = (string)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "WeldElectrode", sWeldElectrode);
            // Thread condition starts from 0, as the configuration gives no value for it; bolt
            // check method starts from the configuration value.
            int nBoltMethodValue = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);
            // nMomentType is read but not used again in this method.
            nMomentType = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "MomentType", nMomentType);
            m_nBoltCheckMethod = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "BoltCheckMethod", m_nBoltCheckMethod);
            // The report and display fallbacks come from the defaults provider under index 0, not
            // from the configuration call.
            int nDetailedReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            int nConclusionReportFormat = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DisplayOptions = (eDisplayOptions)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", ASDefaultsProvider.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

            // Only an exact match keeps the figure-out mode; any other stored integer falls back
            // to the threaded-part-in-shear-plane assumption.
            if (nBoltMethodValue == (int)eBoltThreadCondition.eFigureOutBoltThreadCondition)
            {
                m_BoltThreadCondition = eBoltThreadCondition.eFigureOutBoltThreadCondition;
            }
            else
            {
                m_BoltThreadCondition = eBoltThreadCondition.eThreadedPartAssumedToLieInTheShearPlane;
            }

            // Only the normal format is matched exactly, so any other stored integer gives the
            // short conclusion format.
            if (nConclusionReportFormat == (int)eTextReportFormat.eNormalFormat)
                m_ConclusionReportFormat = eTextReportFormat.eNormalFormat;
            else
                m_ConclusionReportFormat = eTextReportFormat.eShortFormat;


            // Only the LRFD value selects LRFD; any other stored integer means ASD.
            if (nNAStandard == (int)NAStandard.LRFD)
                m_NAStandard = NAStandard.LRFD;
            else
                m_NAStandard = NAStandard.ASD;


            // Only an exact match picks the RTF report; everything else gives the HTML
            // report.
            if (nDetailedReportFormat == (int)eDetailedReportFormat.eDetailedRTFReport)
                m_DetailedReportFormat = eDetailedReportFormat.eDetailedRTFReport;
            else
                m_DetailedReportFormat = eDetailedReportFormat.eDetailedHTMLReport;

            //Get OS unit setting for design system
            m_DesignSystem = DesignSystem.ELMetric;            
            // ELMetric is set first so the field still holds a defined system if the call leaves it
            // unchanged.
            Utils.getDesignSystem(m_joint, ref m_DesignSystem);
            // The weld strength comes from the electrode string after any stored override, so a
            // per-joint electrode changes m_dfFEXX.
            m_dfFEXX = Utils.getFEXXValue(sWeldElectrode);

            //Get Load Type
            int nUseManualValues = 1;
            // The fallback for the stored flag depends on the joint: detailed torsors give 0,
            // which selects the load-case branch, and otherwise it is 1, which selects the
            // single-value branch. A value already stored on the joint wins over either.
            if (m_joint.UseDetailedTorsors == true)
            {
                nUseManualValues = 0;
            }

            nUseManualValues = (int)Utils.GetOrInitJointNSAModuleSpecificData(m_joint, this, "AutomaticValues", nUseManualValues);

            double dfP1, dfP2, dfPMax;
            // Input objects 0 and 2 are cast to Beam here, and object 1 is read later as the base
            // plate. The resistance fields are set on both branches, but dfPMax is used only by
            // the single-value branch; dfP1 and dfP2 are discarded.
            Utils.getBeamUniformLoadEffort((Beam)m_joint.InputObjects[0], (Beam)m_joint.InputObjects[2], m_NAStandard, out m_dfTRPlastic, out m_dfTRElastic, out m_dfVR, out dfP1, out dfP2, out dfPMax);

            // Single-value branch: one case with zero shear and the beam-derived maximum as axial
            // load. The other arrays keep their default zeros, and m_sCaseName[0] stays null,
            // which is why the name is hidden.
            if (1 == nUseManualValues)
            {
                bShowLoadCaseName = false;

                // Each call replaces the arrays, so any earlier results are dropped and not
                // resized.
                m_dfV = new double[1];
                m_dfP = new double[1];
                m_dVc = new double[1];
                m_dHc = new double[1];
                m_dVb = new double[1];
                m_dHb = new double[1];
                m_dMc = new double[1];
                m_dMb = new double[1];

                m_sCaseName = new String[1];

                m_dfV[0] = 0;
                m_dfP[0] = dfPMax;
            }
            else
            {
                bShowLoadCaseName = true;
                double[] dPdc, dPdb;
                // computeTheEfforts fills m_dfP and m_sCaseName from the module's loading cases.
                // dPdc and dPdb are discarded, and the trailing 2 is passed as given.
                Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this),
                m_joint.UseDetailedTorsors, out dPdc, out m_dfP, out dPdb, out m_sCaseName, 2);

                // The remaining arrays are sized to the case count and left at zero, so index i
                // means the same case in every array. For example, three cases give seven zero
                // arrays of length 3 beside m_dfP.
                m_dfV = new double[m_sCaseName.Length];
                m_dVc = new double[m_sCaseName.Length];
                m_dHc = new double[m_sCaseName.Length];
                m_dVb = new double[m_sCaseName.Length];
                m_dHb = new double[m_sCaseName.Length];
                m_dMc = new double[m_sCaseName.Length];
                m_dMb = new double[m_sCaseName.Length];

                // A single case whose name starts with "SimpleMax" is treated like the
                // single-value branch and its name is hidden. The length test comes first so an
                // empty result never reaches index 0.
                if ((m_sCaseName.Length == 1) && (true == m_sCaseName[0].StartsWith("SimpleMax")))
                {
                    bShowLoadCaseName = false;
                }
            }

            // Materials are rebuilt from each part's material name. Objects 0, 1 and 2 are taken
            // as column, base plate and diagonal in that order, and each must be an
            // EqualPartObject or the cast throws.
            m_ColumnMaterial = new Material(((EqualPartObject)m_joint.InputObjects[0]).Material.ToString());
            m_BasePlateMaterial = new Material(((EqualPartObject)m_joint.InputObjects[1]).Material.ToString());
            m_DiagonalMaterial = new Material(((EqualPartObject)m_joint.InputObjects[2]).Material.ToString());

            if (bUsedForChecking)
            {
                // Both names start at the default material under index 300, which is kept when no
                // matching created part exists.
                string sMaterialGussetName = ASDefaultsProvider.Instance.GetDefaultString(300, "Material");
                string sMaterialgLName = ASDefaultsProvider.Instance.GetDefaultString(300, "Material");
                // The loop does not break, so when several parts share a role the last one in
                // CreatedObjects sets the material. The continue statements stop a gusset match
                // from also being tested as an angle cleat.
                for (int i = 0; i < (int)m_joint.CreatedObjects.Count; i++)
                {
                    if (m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Gusset" || m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Gusset#2")
                    {
                        sMaterialGussetName = ((EqualPartObject)m_joint.CreatedObjects[i]).Material.ToString();
                        continue;
                    }

                    if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("Angle_Cleat"))
                    {
                        sMaterialgLName = ((EqualPartObject)m_joint.CreatedObjects[i]).Material.ToString();
                        continue;
                    }
                }
                m_PlateMaterial = new Material(sMaterialGussetName);
                m_AngleMaterial = new Material(sMaterialgLName);
            }
            else
            {
                // When not checking, created parts are ignored and both the plate and the angle
                // take the default material.
                m_PlateMaterial = new Material(ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));
                m_AngleMaterial = new Material(ASDefaultsProvider.Instance.GetDefaultString(300, "Material"));
            }
        }

        /// <summary>
        /// Must run the situation overrides before the reads, or the reads would see the
        /// auto-connection values. Only three fields of fillerData are written here, and the rest
        /// of the struct is left untouched.
        /// </summary>
        private void setSituationPresizeValues(ref JointFillerData fillerData)
        {
            //If situations parameter are defined, erase the AutoConnection JParams and use the situations parameters
            Utils.useSituationParameter(m_joint, "DiagonalBoltsStandard");
            Utils.useSituationParameter(m_joint, "DiagonalBoltsMaterial");
            Utils.useSituationParameter(m_joint, "DiagonalBoltsSet");
            Utils.useSituationParameter(m_joint, "DiagonalBoltsDiameter");
            Utils.useSituationParameter(m_joint, "CutBackLayout");
            Utils.useSituationParameter(m_joint, "CutBack");

            // The bolt diameter falls back to the default under index 401 when the joint has no
            // value.
            fillerData.dBoltDiameter = (double)Utils.getJointParameter(m_joint, "DiagonalBoltsDiameter", ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
            // The object cast followed by the int cast is an unboxing, so the stored layout must
            // be a boxed int, or the call throws.
            fillerData.nCutBackLayout = (int)(object)(Utils.getJointParameter(m_joint, "CutBackLayout", 0));
            // The fallback cut-back comes from the unit-dependent helper, which chooses between
            // 25.0 and 25.4 for m_joint.
            fillerData.dCutBack = (double)(object)(Utils.getJointParameter(m_joint, "CutBack", Utils.getUnitDependentValue(m_joint, 25.0, 25.4)));
        }

        /// <summary>
        /// A value type, so it only reaches setSituationPresizeValues changes because the caller
        /// passes it by ref; a copy would be lost. Fields not assigned keep their zero or null
        /// defaults.
        /// </summary>
        private struct JointFillerData
        {
            // Joint <Filler> data
            public double dBoltDiameter; //filler_bolt_diameter
            public double dGussetThickness; //filler_gusset_thickness
            public int nStraightCorner; //filler_straight_corner
            public int nCentered; //filler_gusset_centered
            public int nShapeAtmainBeam; //filler_shape - main beam
            public int nShapeAtBeamPlate; // filler_shape - web/plate
            public int nDistanceLayout; //filler_distance
            public int nAlignedToBasePlate; //filler_aligned_to_base_plate
            public double dOffsetFromPlate; //filler_offset_from_plate
            public double dProjection1; //filler_projection - main column
            public double dProjection2; //filler_projection - main beam
            public double dUpperWidth; //filler_upper_width
            public double dHeight; //filler_height
            public double dLowerWidth; //filler_lower_width
            public double dOffsetFromPlateBeam; //filler_offset_from_plate_beam
            public double dProjection; //filler_projection
            public double dGap; //filler_gap
            public int nCutBackLayout; //situation_Joint_filler_cut_back_layout
            public double dCutBack; //situation_Joint_filler_cut_back

            public double dEdgeDistance1; //EdgeDistance1
            public int nNumberOfBoltsAlong; //NumberOfBoltsAlong
            public double dIntermediateDistance1; //IntermediateDistance1

            public double dEdgeDistanceGusset;  //JP_CornerBraceGussetPlateGenAutoconnect_GussetEDGUSSET
            public double dEdgeDistance2; //JP_CornerBraceGussetPlateGenAutoconnect_EdgeDistance2
            public int nNumberOfBoltsOblong; //JP_CornerBraceGussetPlateGenAutoconnect_NumberOfBoltsOblong
            public double dIntermediateDistance2; //JP_CornerBraceGussetPlateGenAutoconnect_IntermediateDistance2
            public int nBoltsOnGaugeLine; //JP_CornerBraceGussetPlateGenAutoconnect_BoltsOnGaugelineOrEdgeDistance
            public double dWeldLengthDiagonalGusset; //JP_CornerBraceGussetPlateGenAutoconnect_WeldLengthDiagonalGusset
            public int nWeldLocationDiagonalGusset; //JP_CornerBraceGussetPlateGenAutoconnect_WeldLocationDiagonalGusset
            public double dWeldThicknessDiagonalGusset; //JP_CornerBraceGussetPlateGenAutoconnect_WeldThicknessDiagonalGusset
            public double dWeldColumnGusset; //JP_CornerBraceGussetPlateGenAutoconnect_WeldColumnGusset
            public double dWeldBasePlateGusset; //JP_CornerBraceGussetPlateGenAutoconnect_WeldBasePlateGusset
            public int nStiffener; //JP_CornerBraceGussetPlateGenAutoconnect_Stiffener
            public double dStiffThickness; //JP_CornerBraceGussetPlateGenAutoconnect_StiffThickness
            public int nConnectionAtMember1; //JP_CornerBraceGussetPlateGenAutoconnect_ConnectionAtMember1
            public int nConnectionAtMember2; //JP_CornerBraceGussetPlateGenAutoconnect_ConnectionAtMember2
            public double dMemberBoltsDiameter; //JP_CornerBraceGussetPlateGenAutoconnect_MemberBoltsDiameter

            //Joint <Filler> - <Plate With Bolts to Main Member plate1...
            public double dThicknessPWBM1;
            /// <summary>
            /// These plate fields for member 1 are mirrored one for one by the member 2 group, so a
            /// field added to one group needs its match in the other.
            /// </summary>
            public int nWidthLayoutPWBM1;
            public double dWidthPWBM1;
            public double dWidthOffset1PWBM1;
            public double dWidthOffset2PWBM1;
            public int nHeightLayoutPWBM1;
            public double dHeightPWBM1;
            public double dHeightOffset1PWBM1;
            public double dHeightOffset2PWBM1;
            public int nBoltLayoutPBM1;
            public int nBoltsOnGaugeLinePBM1;
            public double dGaugePBM1;
            public double dEdgeDistance1PBM1;
            public double dEdgeDistance2PBM1;
            public double dOffset1PBM1;
            public int nNumberOfBoltsPBM1;
            public double dIntermediateDistancePBM1;
            public double dEdgeDistance3PBM1;
            public double dEdgeDistance4PBM1;
            public double dOffset2PBM1;

            //Joint <Filler> - <Column/Beam/Web With Bolts to Main Member plate1...
            public int nNumberOfAnglesC_BB_BW_WB_M1;
            /// <summary>
            /// The section type and size are strings, so they are null until assigned, unlike the
            /// numeric fields, which start at zero.
            /// </summary>
            public String sSectionTypeC_BB_BW_WB_M1;
            public String sSectionSizeC_BB_BW_WB_M1;
            public int nLongLegSideC_BB_BW_WB_M1;
            public int nSetOutAtMainC_BB_BW_WB_M1;
            public double dBackMark1C_BB_BW_WB_M1;
            public double dClipClearanceToMainC_BB_BW_WB_M1;
            public int nSetOutAtGussetC_BB_BW_WB_M1;
            public double dBackMark2C_BB_BW_WB_M1;
            public double dClipClearanceToGussetC_BB_BW_WB_M1;
            public int nSetOutC_BB_BW_WB_M1;
            public double dSetOutDistanceC_BB_BW_WB_M1;
            public int nNumberOfBoltsC_BB_BW_WB_M1;
            public double dEdgeDistance1C_BB_BW_WB_M1;
            public double dSpacingC_BB_BW_WB_M1;
            public double dEdgeDistance2C_BB_BW_WB_M1;
            public int nBoltStaggerC_BB_BW_WB_M1;
            public double dClipAngleLengthC_BB_BW_WB_M1;

            /// <summary>
            /// The slot settings are kept apart for the main part and the gusset part of member 1.
            /// </summary>
            public int nSlottedPartsMainC_M1;
            public int nSlotDirectionMainC_M1;
            public double dSlotOffsetMainC_M1;
            public double dSlotLengthMainC_M1;
            public int nSlottedPartsGussetC_M1;
            public int nSlotDirectionGussetC_M1;
            public double dSlotOffsetGussetC_M1;
            public double dSlotLengthGussetC_M1;


            //Joint <Filler> - <Plate With Bolts to Main Member plate2...
            public double dThicknessPWBM2;
            /// <summary>
            /// The member 2 plate group is in the same order and has the same types as the member 1
            /// group.
            /// </summary>
            public int nWidthLayoutPWBM2;
            public double dWidthPWBM2;
            public double dWidthOffset1PWBM2;
            public double dWidthOffset2PWBM2;
            public int nHeightLayoutPWBM2;
            public double dHeightPWBM2;
            public double dHeightOffset1PWBM2;
            public double dHeightOffset2PWBM2;
            public int nBoltLayoutPBM2;
            public int nBoltsOnGaugeLinePBM2;
            public double dGaugePBM2;
            public double dEdgeDistance1PBM2;
            public double dEdgeDistance2PBM2;
            public double dOffset1PBM2;
            public int nNumberOfBoltsPBM2;
            public double dIntermediateDistancePBM2;
            public double dEdgeDistance3PBM2;
            public double dEdgeDistance4PBM2;
            public double dOffset2PBM2;

            //Joint <Filler> - <Column/Beam/Web With Bolts to Main Member plate2...
            public int nNumberOfAnglesC_BB_BW_WB_M2;
            /// <summary>
            /// As for member 1, these strings are null in a new struct.
            /// </summary>
            public String sSectionTypeC_BB_BW_WB_M2;
            public String sSectionSizeC_BB_BW_WB_M2;
            public int nLongLegSideC_BB_BW_WB_M2;
            public int nSetOutAtMainC_BB_BW_WB_M2;
            public double dBackMark1C_BB_BW_WB_M2;
            public double dClipClearanceToMainC_BB_BW_WB_M2;
            public int nSetOutAtGussetC_BB_BW_WB_M2;
            public double dBackMark2C_BB_BW_WB_M2;
            public double dClipClearanceToGussetC_BB_BW_WB_M2;
            public int nSetOutC_BB_BW_WB_M2;
            public double dSetOutDistanceC_BB_BW_WB_M2;
            public int nNumberOfBoltsC_BB_BW_WB_M2;
            public double dEdgeDistance1C_BB_BW_WB_M2;
            public double dSpacingC_BB_BW_WB_M2;
            public double dEdgeDistance2C_BB_BW_WB_M2;
            public int nBoltStaggerC_BB_BW_WB_M2;
            public double dClipAngleLengthC_BB_BW_WB_M2;

            /// <summary>
            /// The member 2 slot settings match the member 1 slot fields, with the main side first
            /// and the gusset side second.
            /// </summary>
            public int nSlottedPartsMainC_M2;
            public int nSlotDirectionMainC_M2;
            public double dSlotOffsetMainC_M2;
            public double dSlotLengthMainC_M2;
            public int nSlottedPartsGussetC_M2;
            public int nSlotDirectionGussetC_M2;
            public double dSlotOffsetGussetC_M2;
            public double dSlotLengthGussetC_M2;


        }
    }
}
