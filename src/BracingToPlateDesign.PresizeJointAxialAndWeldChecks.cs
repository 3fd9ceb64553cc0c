/*
 * Presizes and checks a bracing-to-plate joint for every load case and writes the text and
 * detailed reports. PresizeJoint reads the joint's filler data, derives the gusset edge forces
 * once into the m_dVc/m_dHc/m_dMc (column side) and m_dVb/m_dHb/m_dMb (base plate side) arrays,
 * then runs one pass per load case over the brace, column-side and base-plate-side connections.
 * The private check methods read those arrays by load-case index and return eJointStatus_OK or
 * eJointStatus_CHECK, which the caller ORs into one status. The axial-load checks wrap
 * AxialLoadCheck, and the weld checks wrap WeldStrengthCheck. Both weld checks also record the
 * checked weld size into m_WeldsThickness, which feeds the report.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AstDocReport;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using DSCPROFILESACCESSCOMLib;
using JointDesignUtils;

namespace NAJointDesign
{
    public partial class BracingToPlateDesign : INodeStressAppModule, INodeStressAppAutoConnection
    {
        /// <summary>
        /// Runs the whole presize and check sequence and returns the OR of every check status from
        /// the last pass. It needs at least three input objects; index 1 is tested for a plate, and
        /// checkWeldOnColumn later reads indices 0 and 2 as beams.
        /// </summary>
        public eJointStatus PresizeJoint()
        {
            // Statuses are OR-combined, so a single eJointStatus_CHECK from any check stays in the result.
            eJointStatus compute_ticks = 0;
            if (this.m_joint.InputObjects.Count < 3)
                return 0;
            // Loads the default and joint parameter values, including the load-case names in
            // m_sCaseName that the next test depends on.
            this.setDefaultValues(false, out _);
            // With no load cases there is nothing to presize. The input forces are only checked
            // and reported, and the method returns eJointStatus_UNKNOWN.
            if (this.m_sCaseName.Length == 0)
            {
                UtilsBase.checkInputForces((JointDesignReportBase)this.GenerateReportDescription(), this.m_joint, (INodeStressAppModule)this, this.m_DetailedReportFormat, this.m_sCaseName);
                return 0;
            }

            // Filler data is filled in three stages: read from the joint, adjusted for the presize
            // situation, then used to build the brace bolt pattern. The edge forces come from that
            // final state.
            JointFillerData fillerData = new JointFillerData();
            readFillerData(ref fillerData);
            this.setSituationPresizeValues(ref fillerData);
            RectangularBoltPattern boltPattern;
            this.getBoltPattern(ref fillerData, out boltPattern, false);
            // Edge forces are computed once, before the loop, so every pass and every check below
            // indexes the same per-case arrays.
            ComputeGussetEdgeForce(fillerData, boltPattern, out this.m_dVc, out this.m_dHc, out this.m_dVb, out this.m_dHb, out this.m_dMc, out this.m_dMb);
            this.m_bRedoAllChecking = false;
            // The pass repeats only while m_bRedoAllChecking is true after a pass. This method
            // clears the flag at the start of each pass, so only something called during the pass
            // can ask for a repeat. Each pass builds a fresh report and writes the output files
            // again under the same names.
            do
            {
                this.m_bRedoAllChecking = false;
                // Reset to OK on every pass, so the returned status reflects only the final pass,
                // not earlier ones.
                compute_ticks = eJointStatus.eJointStatus_OK;
                // Load-case factors are all zero here and are only passed to the loading-cases
                // section of the report.
                double[] fFactor = new double[this.m_sCaseName.Length];
                for (int index = 0; index < fFactor.Length; ++index)
                    fFactor[index] = 0.0;
                JointDesignReport Report = this.GenerateReportDescription();
                // The second connected element label depends on whether input object 1 is a plate
                // connection.
                if (m_joint.InputObjects[1].IsKindOf(eClassType.kPlateClassType))
                {
                    UtilsBase.addConnectedElements(Report, this.m_joint, this.m_UnitFormattableString, new List<string>()
            {
              AstCrtlDb.Instance.readUPS_PRP(130001),
              AstCrtlDb.Instance.readUPS_PRP(71307),
              AstCrtlDb.Instance.readUPS_PRP(96842)
            });
                }
                else
                {
                    UtilsBase.addConnectedElements(Report, this.m_joint, this.m_UnitFormattableString, (new List<string>()
            {
              AstCrtlDb.Instance.readUPS_PRP(130001),
              AstCrtlDb.Instance.readUPS_PRP(71302),
              AstCrtlDb.Instance.readUPS_PRP(96842)
            }));
                }
                UtilsBase.addForcesAtEdges();
                UtilsBase.addLoadingCases(Report, (this.GenericString), fFactor, this.m_dfP, this.m_dfV, this.m_sCaseName);
                UtilsBase.addJointDescription(Report, (INodeStressAppModule)this, this.GenericString);
                UtilsBase.addJointDetailPictures(Report, this.m_joint, (INodeStressAppModule)this, this.m_DetailedReportFormat, "NABracingToPlate_NSAModule");
                // Each load case gets its own report section, and every check below adds to it
                // with the same case index into the force arrays.
                for (int index = 0; index < this.m_sCaseName.Length; ++index)
                {
                    Report.AddLoadCase((this.GenericString.Format(Prompts.Instance["LoadingCaseName"], (object)this.m_sCaseName[index])));
                    // Brace-side handling is chosen by the brace bolt pattern. With both nv and nh
                    // nonzero, the bolts are presized before the brace and gusset check. Otherwise
                    // a nonzero weld location runs the check first and then presizes the weld.
                    // With neither, no brace-side check runs for this case.
                    if (boltPattern.nv != 0 && boltPattern.nh != 0)
                    {
                        compute_ticks |= this.presizeBolts(ref fillerData, Report, ref boltPattern, index);
                        compute_ticks |= checkBraceAndGusset(fillerData, Report, boltPattern, index);
                    }
                    else if (fillerData.nWeldLocationDiagonalGusset != 0)
                    {
                        compute_ticks |= checkBraceAndGusset(fillerData, Report, boltPattern, index);
                        compute_ticks |= this.presizeWeldAtBrace(ref fillerData, Report, boltPattern, index);
                    }
                    // Column-side connection code: 0 welds the gusset straight to the column. 2 is
                    // a bolted end plate, 3 and 4 bolt to the column, and 1 and 5 weld to the
                    // column. Codes above 2 use angles, as the angle checks below show.
                    if (fillerData.nConnectionAtMember1 == 0)
                    {
                        compute_ticks |= this.presizeWeldOnColumn(ref fillerData, Report, false, index);
                    }
                    else
                    {
                        // Both patterns start empty (0 by 0). The column pattern is filled only by
                        // presizeBoltsOnColumn, and the gusset pattern only for codes 3 and 5.
                        RectangularBoltPattern boltPatternOnCol = new RectangularBoltPattern(this.m_DesignSystem, 0, 0, 0.0, 2);
                        RectangularBoltPattern boltPatternOnGus = new RectangularBoltPattern(this.m_DesignSystem, 0, 0, 0.0, 2);
                        if (fillerData.nConnectionAtMember1 == 2)
                        {
                            double dGageOnGussetAtCol = 0.0;
                            double dEdgeDisAtCol = 0.0;
                            // Code 2 passes true and codes 3 and 4 pass false as the seventh
                            // argument; that is the only difference between the two bolted
                            // branches.
                            compute_ticks |= this.presizeBoltsOnColumn(ref fillerData, Report, ref boltPatternOnCol, ref dGageOnGussetAtCol, ref dEdgeDisAtCol, 0.0, true, index);
                            compute_ticks |= this.checkAngleOrPlateOnColumn(fillerData, Report, boltPatternOnCol, false, true, index);
                        }
                        else if (fillerData.nConnectionAtMember1 == 3 || fillerData.nConnectionAtMember1 == 4)
                        {
                            double dGageOnGussetAtCol = 0.0;
                            double dEdgeDisAtCol = 0.0;
                            compute_ticks |= this.presizeBoltsOnColumn(ref fillerData, Report, ref boltPatternOnCol, ref dGageOnGussetAtCol, ref dEdgeDisAtCol, 0.0, false, index);
                            compute_ticks |= this.checkAngleOrPlateOnColumn(fillerData, Report, boltPatternOnCol, false, false, index);
                        }
                        else
                        {
                            // Codes 1, 5 and any other value not already handled weld to the
                            // column. The last flag is true only for code 1.
                            compute_ticks |= this.presizeWeldOnColumn(ref fillerData, Report, true, index);
                            compute_ticks |= this.checkAngleOrPlateOnColumn(fillerData, Report, new RectangularBoltPattern(this.m_DesignSystem, 0, 0, 0.0, 2), true, fillerData.nConnectionAtMember1 == 1, index);
                        }
                        // Codes 3 and 5 are bolted on the gusset leg, so they need the gusset-side
                        // bolt pattern before the axial and gusset checks.
                        if (fillerData.nConnectionAtMember1 == 3 || fillerData.nConnectionAtMember1 == 5)
                            this.getBoltPatternOnGussetAtColum(ref fillerData, out boltPatternOnGus, false, out double _, out double _, out double _);
                        if (fillerData.nConnectionAtMember1 > 2)
                        {
                            // Both flags are passed by position into checkAxialLoadOnAngle's
                            // prying-check and angle-strength parameters. Code 5 turns off the
                            // first flag and code 4 the second; code 3 keeps both on.
                            bool bBoltsGaugeOnSecondary = true;
                            bool bWeldOnSeconday = true;
                            if (fillerData.nConnectionAtMember1 == 5)
                                bBoltsGaugeOnSecondary = false;
                            if (fillerData.nConnectionAtMember1 == 4)
                                bWeldOnSeconday = false;
                            // The axial check runs only when this case's m_dfP is positive and not
                            // within Utils.Equals tolerance of zero, and m_dHc is also nonzero. A
                            // compressive or zero case skips it.
                            if (this.m_dfP[index] > 0.0 && (!Utils.Equals(this.m_dfP[index], 0.0) && !Utils.Equals(this.m_dHc[index], 0.0)))
                                compute_ticks |= this.checkAxialLoadOnAngle(fillerData, Report, boltPatternOnCol, boltPatternOnGus, bBoltsGaugeOnSecondary, bWeldOnSeconday, true, index);
                        }
                        else if (fillerData.nConnectionAtMember1 == 2 && this.m_dfP[index] > 0.0 && (!Utils.Equals(this.m_dfP[index], 0.0) && !Utils.Equals(this.m_dHc[index], 0.0)))
                            compute_ticks |= this.checkAxialLoadOnEndPlate(fillerData, Report, boltPatternOnCol, true, true, index);
                        // The gusset leg is bolted for codes 3 and 5 and welded otherwise. The
                        // weld branch passes the column pattern, which stays empty for code 1.
                        if (fillerData.nConnectionAtMember1 == 3 || fillerData.nConnectionAtMember1 == 5)
                        {
                            compute_ticks |= this.presizeBoltsOnGusset(ref fillerData, Report, ref boltPatternOnGus, true, index);
                            compute_ticks |= this.checkAngleOrPlateOnColumn(fillerData, Report, boltPatternOnGus, false, false, index);
                        }
                        else
                        {
                            compute_ticks |= this.presizeWeldOnGusset(ref fillerData, Report, ref boltPatternOnCol, true, index);
                            // The weld flag is false only for code 2, and the last flag is true
                            // for codes below 3.
                            compute_ticks |= this.checkAngleOrPlateOnColumn(fillerData, Report, boltPatternOnCol, fillerData.nConnectionAtMember1 != 2, fillerData.nConnectionAtMember1 < 3, index);
                        }
                    }
                    // Base-plate side mirrors the column side with the same connection codes, but
                    // reads nConnectionAtMember2, the M2 filler fields and the m_dHb force arrays,
                    // and passes false where the column side passes true for the side flag.
                    if (fillerData.nConnectionAtMember2 == 0)
                    {
                        compute_ticks |= this.presizeWeldOnBasePlate(ref fillerData, Report, false, index);
                    }
                    else
                    {
                        RectangularBoltPattern boltPatternOnBase = new RectangularBoltPattern(this.m_DesignSystem, 0, 0, 0.0, 2);
                        RectangularBoltPattern boltPatternOnGus = new RectangularBoltPattern(this.m_DesignSystem, 0, 0, 0.0, 2);
                        if (fillerData.nConnectionAtMember2 == 2)
                        {
                            double dGageOnGussetAtBase = 0.0;
                            double dEdgeDisAtBase = 0.0;
                            compute_ticks |= this.presizeBoltsOnBasePlate(ref fillerData, Report, ref boltPatternOnBase, ref dGageOnGussetAtBase, ref dEdgeDisAtBase, true, index);
                            compute_ticks |= this.checkAngleOrPlateOnBasePlate(fillerData, Report, boltPatternOnBase, false, true, index);
                        }
                        else if (fillerData.nConnectionAtMember2 == 3 || fillerData.nConnectionAtMember2 == 4)
                        {
                            double dGageOnGussetAtBase = 0.0;
                            double dEdgeDisAtBase = 0.0;
                            compute_ticks |= this.presizeBoltsOnBasePlate(ref fillerData, Report, ref boltPatternOnBase, ref dGageOnGussetAtBase, ref dEdgeDisAtBase, false, index);
                            compute_ticks |= this.checkAngleOrPlateOnBasePlate(fillerData, Report, boltPatternOnBase, false, false, index);
                        }
                        else
                        {
                            // Here the empty base pattern is passed, and the last flag is true for
                            // codes below 3 rather than only for code 1.
                            compute_ticks |= this.presizeWeldOnBasePlate(ref fillerData, Report, true, index);
                            compute_ticks |= this.checkAngleOrPlateOnBasePlate(fillerData, Report, boltPatternOnBase, true, fillerData.nConnectionAtMember2 < 3, index);
                        }
                        if (fillerData.nConnectionAtMember2 == 3 || fillerData.nConnectionAtMember2 == 5) 
                        {
                            this.getBoltPatternOnGussetAtBasePlate(ref fillerData, out boltPatternOnGus, false, out _, out _, out _);
                        }
                        if (fillerData.nConnectionAtMember2 > 2)
                        {
                            bool bBoltsGaugeOnSecondary = true;
                            bool bWeldOnSeconday = true;
                            if (fillerData.nConnectionAtMember2 == 5)
                                bBoltsGaugeOnSecondary = false;
                            if (fillerData.nConnectionAtMember2 == 4)
                                bWeldOnSeconday = false;
                            // Same gate as the column side: positive nonzero m_dfP and a nonzero
                            // m_dHb for this case.
                            if (this.m_dfP[index] > 0.0 && !Utils.Equals(this.m_dfP[index], 0.0) && !Utils.Equals(this.m_dHb[index], 0.0))
                            {
                                compute_ticks |= this.checkAxialLoadOnAngle(fillerData, Report, boltPatternOnBase, boltPatternOnGus, bBoltsGaugeOnSecondary, bWeldOnSeconday, false, index);
                            }
                        }
                        else if (fillerData.nConnectionAtMember2 == 2 && this.m_dfP[index] > 0.0 && (!Utils.Equals(this.m_dfP[index], 0.0) && !Utils.Equals(this.m_dHb[index], 0.0)))
                        {
                            compute_ticks |= this.checkAxialLoadOnEndPlate(fillerData, Report, boltPatternOnBase, true, false, index);
                        }
                        if (fillerData.nConnectionAtMember2 == 3 || fillerData.nConnectionAtMember2 == 5)
                        {
                            compute_ticks |= this.presizeBoltsOnGusset(ref fillerData, Report, ref boltPatternOnGus, false, index);
                            compute_ticks |= this.checkAngleOrPlateOnBasePlate(fillerData, Report, boltPatternOnGus, false, false, index);
                        }
                        else
                        {
                            compute_ticks |= this.presizeWeldOnGusset(ref fillerData, Report, ref boltPatternOnBase, false, index);
                            compute_ticks |= this.checkAngleOrPlateOnBasePlate(fillerData, Report, boltPatternOnBase, fillerData.nConnectionAtMember2 != 2, fillerData.nConnectionAtMember2 < 3, index);
                        }
                    }
                }
                // Runs after all load cases, so the connection capacity and weld thickness
                // sections see every result added during this pass.
                JointDesignUtils.UtilsBase.SetParametersConnectionCapacity(this.m_joint, (INodeStressAppModule)this, (JointDesignReportBase)Report);
                NAUtils.setConnectionCappacity(Report, GenericString);
                NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);

                // The conclusion is written from the combined status of all cases.
                JointDesignUtils.UtilsBase.addConclusion((JointDesignReportBase)Report, compute_ticks);
                Report.SetDisplayFormula(this.m_DisplayOptions);

                // The text report is written as a full conclusion or a short report. The detailed
                // report is written as RTF or HTML, both under the joint's module output file
                // name.
                if (this.m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
                    Report.GenerateConclusionReport(this.m_joint.GetModuleOutputFileName((INodeStressAppModule)this) + ".txt");
                else
                    Report.GenerateShortReport(this.m_joint.GetModuleOutputFileName((INodeStressAppModule)this) + ".txt");
                if (this.m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
                    Report.GenerateDetailedRTFReport(this.m_joint.GetModuleOutputFileName((INodeStressAppModule)this) + ".rtf");
                else
                    Report.GenerateDetailedReport(this.m_joint.GetModuleOutputFileName((INodeStressAppModule)this) + ".html");

            }
            while (this.m_bRedoAllChecking);

            // Only the status of the last pass is returned.
            return compute_ticks;
        }

        /// <summary>
        /// Opens the parameters dialog bound to this joint as a modal dialog; bReadOnly is passed
        /// through to it.
        /// </summary>
        public void ShowAutoConnectionSituationPages(bool bReadOnly)
        {
            BracingToPlateParametersDlg parametersDlg = new BracingToPlateParametersDlg();
            parametersDlg.setJoint(this, bReadOnly);
            parametersDlg.ShowDialog();
        }


        /// <summary>
        /// Shorthand for m_UnitFormattableString, used when formatting report strings.
        /// </summary>
        private UnitFormattableString GenericString
        {
            get
            {
                return m_UnitFormattableString;
            }
        }

        /// <summary>
        /// Plain read-write wrapper around m_nRecalculateSimpleMaxTorsor.
        /// </summary>
        public int RecalculateSimpleMaxTorsor
        {
            get
            {
                return m_nRecalculateSimpleMaxTorsor;
            }
            set
            {
                m_nRecalculateSimpleMaxTorsor = value;
            }
        }

        /// <summary>
        /// Checks the bolted end plate on one side under the axial force of one load case. The
        /// plate thickness and the force array are chosen by bAtColumn.
        /// </summary>
        private eJointStatus checkAxialLoadOnEndPlate(
          BracingToPlateDesign.JointFillerData fillerData,
          JointDesignReport Report,
          RectangularBoltPattern BoltPattern,
          bool bPryingCheck,
          bool bAtColumn,
          int nTorsorsIndex)
        {
            eJointStatus compute_ticks = 0;
            // Bolt standard and material come from the joint parameters, falling back to the
            // defaults when they are not set.
            string Standard = (string)JointDesignUtils.Utils.getJointParameter(this.m_joint, "MemberBoltsStandard", (object)ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            string Material = (string)JointDesignUtils.Utils.getJointParameter(this.m_joint, "MemberBoltsMaterial", (object)ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            // Column side uses the M1 end-plate thickness; the base plate side uses the M2 one.
            double dThickness = bAtColumn ? fillerData.dThicknessPWBM1 : fillerData.dThicknessPWBM2;
            // No secondary bolt pattern is passed, because the end plate has bolts only on the
            // supporting member. The plate material is used.
            AxialLoadCheck axialLoadCheck = new AxialLoadCheck(new UnitsManager(this.m_joint.Units), Report, this.m_NAStandard, BoltPattern, (RectangularBoltPattern)null, dThickness, this.m_PlateMaterial, Standard, Material, fillerData.dGussetThickness);
            axialLoadCheck.PryingCheck = bPryingCheck;
            // The check is set up for a plate, and the object's own axial strength is not checked.
            axialLoadCheck.ObjectStrengthOnAxialLoad = false;
            axialLoadCheck.ObjectIsPlate = true;
            axialLoadCheck.ShowChapterTitle = false;
            // The force is m_dHc or m_dHb at this case index. Any result other than CheckState.OK
            // becomes eJointStatus_CHECK.
            if (bAtColumn)
                compute_ticks = axialLoadCheck.Check(this.m_dHc[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            else
                compute_ticks = axialLoadCheck.Check(this.m_dHb[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            return compute_ticks;
        }

        /// <summary>
        /// Checks the angles on one side under axial force, with one bolt pattern on the supporting
        /// member and one on the gusset. The angle section, angle count and force array are chosen
        /// by bAtColumn.
        /// </summary>
        private eJointStatus checkAxialLoadOnAngle(
          BracingToPlateDesign.JointFillerData fillerData,
          JointDesignReport Report,
          RectangularBoltPattern BoltPatternOnMain,
          RectangularBoltPattern BoltPatternOnSec,
          bool bPryingCheck,
          bool bAngleStrengthOnAxialLoad,
          bool bAtColumn,
          int nTorsorsIndex)
        {
            // Unlike the end plate check, this one starts from eJointStatus_UNKNOWN. Both branches below
            // overwrite it.
            eJointStatus compute_ticks = eJointStatus.eJointStatus_UNKNOWN;
            string Standard = (string)JointDesignUtils.Utils.getJointParameter(this.m_joint, "MemberBoltsStandard", (object)ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            string Material = (string)JointDesignUtils.Utils.getJointParameter(this.m_joint, "MemberBoltsMaterial", (object)ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            // The leg thickness is the kFlange value of the angle section named in the filler data
            // for that side.
            double dLegBasePlateGusset = 0.0;
            if (bAtColumn)
            {
                ProfType profType = new DSCPROFILESACCESSCOMLib.ProfType();
                profType.createProfType(fillerData.sSectionTypeC_BB_BW_WB_M1, fillerData.sSectionSizeC_BB_BW_WB_M1);
                dLegBasePlateGusset = profType.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kFlange);
            }
            else
            {
                ProfType profType = new DSCPROFILESACCESSCOMLib.ProfType();
                profType.createProfType(fillerData.sSectionTypeC_BB_BW_WB_M2, fillerData.sSectionSizeC_BB_BW_WB_M2);
                dLegBasePlateGusset = profType.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kFlange);
            }
            // Unlike the end-plate check, this passes both bolt patterns, the angle material and
            // the leg thickness.
            AxialLoadCheck axialLoadCheck = new AxialLoadCheck(new UnitsManager(this.m_joint.Units), Report, this.m_NAStandard, BoltPatternOnMain, BoltPatternOnSec, dLegBasePlateGusset, this.m_AngleMaterial, Standard, Material, fillerData.dGussetThickness);
            axialLoadCheck.PryingCheck = bPryingCheck;
            axialLoadCheck.ObjectStrengthOnAxialLoad = bAngleStrengthOnAxialLoad;
            axialLoadCheck.ShowChapterTitle = false;
            if (bAtColumn)
            {
                // An angle count code of 0 means two identical angles are checked, and any other
                // value means one. For example, nNumberOfAnglesC_BB_BW_WB_M1 = 0 gives
                // NumberOfIdenticalConnObjs = 2.
                axialLoadCheck.NumberOfIdenticalConnObjs = fillerData.nNumberOfAnglesC_BB_BW_WB_M1 == 0 ? 2 : 1;
                compute_ticks = axialLoadCheck.Check(this.m_dHc[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                axialLoadCheck.NumberOfIdenticalConnObjs = fillerData.nNumberOfAnglesC_BB_BW_WB_M2 == 0 ? 2 : 1;
                compute_ticks = axialLoadCheck.Check(this.m_dHb[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            return compute_ticks;
        }

        /// <summary>
        /// Checks the weld between the gusset and the connecting part on one side. It works out the
        /// weld length, thickness, strength and count from the connection code, then runs minimum
        /// size, maximum size and elastic-method strength checks.
        /// </summary>
        private eJointStatus checkWeldOnGusset(
          BracingToPlateDesign.JointFillerData fillerData,
          JointDesignReport Report,
          RectangularBoltPattern BoltPattern,
          bool bAtColumn,
          int nTorsorsIndex)
        {
            eJointStatus compute_ticks = 0;
            double dPlateThickness = 0.0;
            double dPlateHeight = 0.0;
            double dWeldSize = 0.0;
            int nNumberOfIdenticalWeldsSet = 1;
            // Column side starts from the gusset height and the column weld size; each connection
            // code then overrides the length and, for angles, the thickness.
            if (bAtColumn)
            {
                dPlateThickness = fillerData.dThicknessPWBM1;
                dPlateHeight = this.m_dGussetHeight;
                dWeldSize = fillerData.dWeldColumnGusset;
                if (fillerData.nConnectionAtMember1 == 5 || fillerData.nConnectionAtMember1 == 4 || fillerData.nConnectionAtMember1 == 3)
                {
                    // For angles, the weld length is the bolt-group length: edge distance 2 + edge
                    // distance 1 + (bolts − 1) × spacing. For example, 1.25 + 1.25 + (3 − 1) × 3 =
                    // 8.5. The thickness is the angle leg's kFlange value.
                    dPlateHeight = fillerData.dEdgeDistance2C_BB_BW_WB_M1 + fillerData.dEdgeDistance1C_BB_BW_WB_M1 + (fillerData.nNumberOfBoltsC_BB_BW_WB_M1 - 1) * fillerData.dSpacingC_BB_BW_WB_M1;
                    ProfType profType = new DSCPROFILESACCESSCOMLib.ProfType();
                    profType.createProfType(fillerData.sSectionTypeC_BB_BW_WB_M1, fillerData.sSectionSizeC_BB_BW_WB_M1);
                    dPlateThickness = profType.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kFlange);
                }
                else if (fillerData.nConnectionAtMember1 == 2)
                {
                    // For the end plate, the length is the sum of the bolt pattern's row
                    // distances, when there are any. An empty array keeps the gusset height.
                    if (BoltPattern.IntermedDistRows.Length != 0)
                    {
                        dPlateHeight = 0.0;
                        for (int index = 0; index < BoltPattern.IntermedDistRows.Length; ++index)
                            dPlateHeight += BoltPattern.IntermedDistRows[index];
                    }
                    // End-plate and welded-plate welds are checked as two identical weld lines.
                    nNumberOfIdenticalWeldsSet = 2;
                }
                else
                {
                    // Plate height layout: 0 uses the gusset height, 1 uses the entered height,
                    // and any other value adds both offsets to the gusset height.
                    if (fillerData.nHeightLayoutPWBM1 == 0)
                        dPlateHeight = this.m_dGussetHeight;
                    else if (fillerData.nHeightLayoutPWBM1 == 1)
                        dPlateHeight = fillerData.dHeightPWBM1;
                    else
                        dPlateHeight = this.m_dGussetHeight + fillerData.dHeightOffset1PWBM1 + fillerData.dHeightOffset2PWBM1;
                    nNumberOfIdenticalWeldsSet = 2;
                }
            }
            else
            {
                // Base plate side starts from the gusset width, the M2 end-plate thickness and the
                // base plate weld size.
                dPlateThickness = fillerData.dThicknessPWBM2;
                dPlateHeight = this.m_dGussetWidth;
                dWeldSize = fillerData.dWeldBasePlateGusset;
                if (fillerData.nConnectionAtMember2 == 5 || fillerData.nConnectionAtMember2 == 4 || fillerData.nConnectionAtMember2 == 3)
                {
                    dPlateHeight = fillerData.dEdgeDistance2C_BB_BW_WB_M2 + fillerData.dEdgeDistance1C_BB_BW_WB_M2 + (fillerData.nNumberOfBoltsC_BB_BW_WB_M2 - 1) * fillerData.dSpacingC_BB_BW_WB_M2;
                    ProfType profType = new DSCPROFILESACCESSCOMLib.ProfType();
                    profType.createProfType(fillerData.sSectionTypeC_BB_BW_WB_M2, fillerData.sSectionSizeC_BB_BW_WB_M2);
                    dPlateThickness = profType.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kFlange);
                }
                else if (fillerData.nConnectionAtMember2 == 2)
                {
                    if (BoltPattern.IntermedDistRows.Length != 0)
                    {
                        dPlateHeight = 0.0;
                        for (int index = 0; index < BoltPattern.IntermedDistRows.Length; ++index)
                            dPlateHeight += BoltPattern.IntermedDistRows[index];
                    }
                    nNumberOfIdenticalWeldsSet = 2;
                }
                else
                {
                    // Here layout values other than 0 and 1 subtract both offsets from the gusset
                    // width. For example, a width of 20 with offsets 1 and 2 gives 17.
                    if (fillerData.nHeightLayoutPWBM2 == 0)
                        dPlateHeight = this.m_dGussetWidth;
                    else if (fillerData.nHeightLayoutPWBM2 == 1)
                        dPlateHeight = fillerData.dHeightPWBM2;
                    else
                        dPlateHeight = this.m_dGussetWidth - fillerData.dHeightOffset1PWBM2 - fillerData.dHeightOffset2PWBM2;
                    nNumberOfIdenticalWeldsSet = 2;
                }
            }
            // Index 0 is the gusset and index 1 is the connected part. Both thicknesses and
            // strengths go to WeldStrengthCheck in that order.
            double[] dThicknesses = new double[2];
            double[] dFu = new double[2];
            dThicknesses[0] = fillerData.dGussetThickness;
            dThicknesses[1] = dPlateThickness;
            dFu[0] = this.m_PlateMaterial.Fu;
            // The connected part uses the angle material's Fu for codes above 2 and the plate
            // material's Fu otherwise.
            dFu[1] = (bAtColumn ? fillerData.nConnectionAtMember1 : fillerData.nConnectionAtMember2) > 2 ? this.m_AngleMaterial.Fu : this.m_PlateMaterial.Fu;
            WeldStrengthCheck weldStrengthCheck = new WeldStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(this.m_joint.Units), Report, this.m_NAStandard, this.m_DesignSystem, dPlateHeight, dWeldSize, this.m_dfFEXX, nNumberOfIdenticalWeldsSet, dThicknesses, dFu, false);
            weldStrengthCheck.NumberOfIdenticalConnObjs = 1;
            // The angle count rule applies only for codes above 2 on the side being checked; all
            // other cases stay at 1.
            if (fillerData.nConnectionAtMember1 > 2 & bAtColumn)
                weldStrengthCheck.NumberOfIdenticalConnObjs = fillerData.nNumberOfAnglesC_BB_BW_WB_M1 == 0 ? 2 : 1;
            else if (fillerData.nConnectionAtMember2 > 2 && !bAtColumn)
                weldStrengthCheck.NumberOfIdenticalConnObjs = fillerData.nNumberOfAnglesC_BB_BW_WB_M2 == 0 ? 2 : 1;
            // Minimum size, maximum size and strength are each evaluated and ORed, so any one
            // failing gives eJointStatus_CHECK.
            compute_ticks = weldStrengthCheck.CheckMinWeldSize() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            compute_ticks |= weldStrengthCheck.CheckMaxWeldSize() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            if (bAtColumn)
                compute_ticks |= weldStrengthCheck.CheckWeldStrength_ElasticMethod_Bracing(this.m_dHc[nTorsorsIndex], this.m_dVc[nTorsorsIndex], this.m_dMc[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            else
                compute_ticks |= weldStrengthCheck.CheckWeldStrength_ElasticMethod_Bracing(this.m_dHb[nTorsorsIndex], this.m_dVb[nTorsorsIndex], this.m_dMb[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            // The weld size is recorded only on the first load case, so one call per case adds one
            // entry rather than one per case.
            if (nTorsorsIndex == 0) 
            {
                m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldOnColumnGusset"], Thickness = dWeldSize });
            }
                
            return compute_ticks;
        }

        /// <summary>
        /// Checks the weld from the gusset, end plate or angle to the column for one load case,
        /// always using the column-side m_dHc, m_dVc and m_dMc forces.
        /// </summary>
        private eJointStatus checkWeldOnColumn(
          BracingToPlateDesign.JointFillerData fillerData,
          JointDesignReport Report,
          int nTorsorsIndex)
        {
            // Defaults apply when the gusset is welded directly: the gusset thickness, the gusset
            // height and the column weld size.
            double dPlateThickness = fillerData.dGussetThickness;
            double dPlateHeight1 = this.m_dGussetHeight;
            double dWeldSize = fillerData.dWeldColumnGusset;
            // For code 1, the plate thickness replaces the gusset thickness. Layout 1 uses the
            // entered height, layout 2 adds both offsets, and layout 0 keeps the gusset height.
            if (fillerData.nConnectionAtMember1 == 1)
            {
                dPlateThickness = fillerData.dThicknessPWBM1;
                if (fillerData.nHeightLayoutPWBM1 == 1)
                    dPlateHeight1 = fillerData.dHeightPWBM1;
                else if (fillerData.nHeightLayoutPWBM1 == 2)
                    dPlateHeight1 = this.m_dGussetHeight + fillerData.dHeightOffset1PWBM1 + fillerData.dHeightOffset2PWBM1;
            }
            else if (fillerData.nConnectionAtMember1 == 5)
            {
                // For code 5, the weld length is the bolt-group length (edge 2 + edge 1 + (bolts −
                // 1) × spacing) and the thickness is the angle leg's kFlange value.
                dPlateHeight1 = fillerData.dEdgeDistance2C_BB_BW_WB_M1 + fillerData.dEdgeDistance1C_BB_BW_WB_M1 + (fillerData.nNumberOfBoltsC_BB_BW_WB_M1 - 1) * fillerData.dSpacingC_BB_BW_WB_M1;
                ProfType profType = new DSCPROFILESACCESSCOMLib.ProfType();
                profType.createProfType(fillerData.sSectionTypeC_BB_BW_WB_M1, fillerData.sSectionSizeC_BB_BW_WB_M1);
                dPlateThickness = profType.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kFlange);
            }
            bool RotatedInvertedH = false;
            // When the main beam is rotated or inverted, its web thickness is used instead of its
            // flange thickness.
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[2], out RotatedInvertedH, true);

            double dWebTickness;
            if (!RotatedInvertedH)
                dWebTickness = ((IBeam)this.m_joint.InputObjects[0]).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.kFlange);
            else
                dWebTickness = ((IBeam)this.m_joint.InputObjects[0]).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.kWeb);
            // Code 5 is checked as a single weld line; every other code as two identical lines.
            int nNumberOfIdenticalWeldsSet = 1;
            if (fillerData.nConnectionAtMember1 != 5)
                nNumberOfIdenticalWeldsSet = 2;

            // Index 0 holds the welded part with the plate material's Fu, and index 1 the column
            // part with the column material's Fu.
            double[] dThicknesses = new double[2];
            double[] dFu = new double[2];
            dThicknesses[0] = dPlateThickness;
            dThicknesses[1] = dWebTickness;
            dFu[0] = this.m_PlateMaterial.Fu;
            dFu[1] = this.m_ColumnMaterial.Fu;
            WeldStrengthCheck weldStrengthCheck = new WeldStrengthCheck(NAJoints.BracingToPlate,
              new UnitsManager(this.m_joint.Units), Report, this.m_NAStandard, this.m_DesignSystem, dPlateHeight1, dWeldSize, this.m_dfFEXX, nNumberOfIdenticalWeldsSet, dThicknesses, dFu, false);
            // With the gusset welded directly (code 0), two identical connections are counted only
            // when nCentered is 2. Otherwise the count is 1, or follows the angle count rule for
            // codes above 2.
            if (fillerData.nConnectionAtMember1 == 0)
                weldStrengthCheck.NumberOfIdenticalConnObjs = fillerData.nCentered == 2 ? 2 : 1;
            else
            {
                weldStrengthCheck.NumberOfIdenticalConnObjs = 1;
                if (fillerData.nConnectionAtMember1 > 2)
                    weldStrengthCheck.NumberOfIdenticalConnObjs = fillerData.nNumberOfAnglesC_BB_BW_WB_M1 == 0 ? 2 : 1;
            }

            // The `|` operator evaluates all three checks, so each adds its section to the report
            // even when an earlier one fails.
            eJointStatus compute_ticks = (weldStrengthCheck.CheckMinWeldSize() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK) | (weldStrengthCheck.CheckMaxWeldSize() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK) | (weldStrengthCheck.CheckWeldStrength_ElasticMethod_Bracing(this.m_dHc[nTorsorsIndex], this.m_dVc[nTorsorsIndex], this.m_dMc[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK);

            // Like checkWeldOnGusset, the size is added to m_WeldsThickness only on the first load
            // case.
            if (nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldOnColumnGusset"], Thickness = dWeldSize });
            }

            return compute_ticks;
        }
    }
}
