/*
 * Checks and presizes a moment end plate between two beams, with m_ProfilesData[0] as the beam
 * whose face takes the bolts and m_ProfilesData[1] as the connected beam.
 * presizeJoint4Beam_BeamSituation calls SetPresizeValues once and then runs passes. Each pass
 * builds a fresh report and, for every load case, runs a profile check, bolt presizing, plate
 * presizing, a weld step and, under tension, an axial load check, then writes the reports. Bolt
 * and plate presizing change the joint parameters and m_dfPlateThickness in place. A changed plate
 * thickness sets m_bRedoAllChecking so the whole pass repeats with it. The check4Beam methods
 * verify the current sizes once and change nothing.
 */
using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

using JointDesignUtils;
using AstSTEELAUTOMATIONLib;
using AstDocReport;


namespace NAJointDesign
{
    public partial class MomentEndPlateDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Index 0 of the Fu and thickness arrays describes the end plate and index 1 the face of
        /// the supporting beam. The steps run in a fixed order: geometric conditions, then shear,
        /// then combined tension and shear. Once the status drops to CHECK, later checks still run
        /// so their chapters reach the report, but their results are ignored, so the status can
        /// never return to OK.
        /// </summary>
        private eJointStatus checkBolts4Beam_BeamSituation(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            eJointStatus jointStatus;
            double[] Fu = new double[2];
            double[] dfThickness = new double[2];

            dfThickness[0] = m_dfPlateThickness;
            dfThickness[1] = getMainBeamFaceThickness();
            
            Fu[0] = m_PlateMaterial.Fu;
            Fu[1] = m_ProfilesData[0].Material.Fu;

            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            BoltStrengthCheck boltStrengthCheck = new BoltStrengthCheck(NAJoints.MomentEndPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern, Fu, dfThickness, true, 0.0);
            // Measured from the pattern before the offsets are set. It is applied only after
            // VerifyConditions has run with both offsets at zero.
            double dfDistBtwPlateAndMainBeamTop = getDistBtwPlateAndMainBeamTop(BoltPattern);
            boltStrengthCheck.BoltVerticalTopOffset[0] = 0.0;
            boltStrengthCheck.BoltVerticalTopOffset[1] = 0.0;
            boltStrengthCheck.ThreadCondition = m_BoltThreadCondition;
            boltStrengthCheck.BoltStandard = (string)Utils.getJointParameter(m_joint, "BoltType", "6914");
            boltStrengthCheck.BoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltGrade", "10.9");
            boltStrengthCheck.SecBeamWidth = m_ProfilesData[1].W;
            boltStrengthCheck.VerfiyConditions = false;
            jointStatus = (boltStrengthCheck.VerifyConditions() == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

            // Set after the condition check, so only the shear and combined checks see the shifted
            // second side.
            boltStrengthCheck.BoltVerticalTopOffset[1] = -dfDistBtwPlateAndMainBeamTop; // want to move down the plate about half of the bolt height
            // A zero or compressive axial projection leaves the bolts in shear only. For example,
            // P = -5 or P within the Utils.Equals tolerance of 0 sets the flag, and P = 3 does
            // not.
            if (m_dfP_proj[nTorsorsIndex] < 0 || Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
            {
                boltStrengthCheck.OnlyShearForceExists = true;
            }
            if (jointStatus == eJointStatus.eJointStatus_OK)
            {
                jointStatus = (boltStrengthCheck.Check(m_dfV_proj[nTorsorsIndex], 0.0, 0.0, 0.0) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                // The result is discarded because the status is already CHECK; the call still
                // writes its chapter.
                boltStrengthCheck.Check(m_dfV_proj[nTorsorsIndex],0.0, 0.0, 0.0);
            }
            // The combined check runs only for real tension, which is the complement of the
            // shear-only test above.
            if (m_dfP_proj[nTorsorsIndex] > 0.0 && !Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
            {
                if (jointStatus == eJointStatus.eJointStatus_OK)
                {
                    jointStatus = (boltStrengthCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                }
                else
                {
                    boltStrengthCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]);
                }
            }
            return jointStatus;
        }

        /// <summary>
        /// Checks the end plate once at its current thickness against the shear projection for this
        /// load case. Any non-OK result maps to CHECK.
        /// </summary>
        private eJointStatus checkPlate4Beam_BeamSituation(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            double dfMainBeamFaceThickness = getMainBeamFaceThickness();
            double dfSecBeamH = m_ProfilesData[1].H;
            Report.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
            
            EndPlateStrengthCheck endPlateStrengthCheck = new EndPlateStrengthCheck(NAJoints.MomentEndPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, m_DesignSystem, this.m_dfPlateThickness, dfMainBeamFaceThickness, m_dfPlateHeight, m_dfPlateWidth, m_PlateMaterial, dfSecBeamH, 0.0);
            if (endPlateStrengthCheck.Check(m_dfV_proj[nTorsorsIndex]) != CheckState.OK)
            {
                return eJointStatus.eJointStatus_CHECK;
            }
            return eJointStatus.eJointStatus_OK;  
        }

        /// <summary>
        /// Checks the end plate welds for one load case. The web weld is the main weld, and the top
        /// and bottom flange welds are passed as the two additional welds.
        /// </summary>
        private eJointStatus checkWeld4Beam_BeamSituation(JointDesignReport Report,int nTorsorsIndex)
        {
            double dfWeldLength4Web, dfWeldLength4TopFlange, dfWeldLength4BottomFlange;
            getWeldLengths(out dfWeldLength4Web, out dfWeldLength4TopFlange, out dfWeldLength4BottomFlange);
            // With an all-around weld, every length is moved onto the web weld and the flange
            // lengths become zero. For example, web 300, top 150 and bottom 150 become web 600 and
            // flanges 0. The flange thicknesses are still read and reported.
            if ((int)Utils.getJointParameter(m_joint, "AllAround4EndPlate", 0) == 1)
            {
                dfWeldLength4Web += dfWeldLength4BottomFlange + dfWeldLength4TopFlange;
                dfWeldLength4BottomFlange = 0;
                dfWeldLength4TopFlange = 0;
            }
            //get the weld thickness
            double dfWeldThickness4Web = (double)Utils.getJointParameter(m_joint, "EndPlateAtWeb", m_dfDefaultWeldThickness);
            double dfWeldThickness4TopFlange = (double)Utils.getJointParameter(m_joint, "EndPlateAtFlangeTop", m_dfDefaultWeldThickness);
            double dfWeldThickness4BottomFlange = (double)Utils.getJointParameter(m_joint, "EndPlateAtFlangeBottom", m_dfDefaultWeldThickness);

            int nNumberOfWeldsParallelToLoadDirection = 1;
            // get the materials

            double[] Fu = new double[2];
            double[] Thickness = new double[2];

            // The weld base metals are the end plate and the web of the connected beam, not the
            // supporting beam.
            Thickness[0] = m_dfPlateThickness;
            Thickness[1] = m_ProfilesData[1].tw;
            Fu[0] = m_PlateMaterial.Fu;
            Fu[1] = m_ProfilesData[1].Material.Fu;

            Report.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
            WeldStrengthCheck weldStrengthCheck = new WeldStrengthCheck(NAJoints.MomentEndPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, dfWeldLength4Web, dfWeldThickness4Web, m_dfFEXX, nNumberOfWeldsParallelToLoadDirection, Thickness, Fu, true);
            weldStrengthCheck.WeldLengthAdditional = dfWeldLength4TopFlange;
            weldStrengthCheck.WeldThicknessAdditional = dfWeldThickness4TopFlange;
            weldStrengthCheck.WeldLengthAdditional2 = dfWeldLength4BottomFlange;
            weldStrengthCheck.WeldThicknessAdditional2 = dfWeldThickness4BottomFlange;
            weldStrengthCheck.doCheckMaxWeldSize = false;
            weldStrengthCheck.StrengthCheck1Obj = true;

            double dfFvert;
            // Uses the raw m_dfP and m_dfV rather than the projected values, combined as a
            // resultant. For example, P = 30 and V = 40 give 50.
            dfFvert = Math.Pow(m_dfP[nTorsorsIndex] * m_dfP[nTorsorsIndex] + m_dfV[nTorsorsIndex] * m_dfV[nTorsorsIndex], 0.5);

            eJointStatus jointStatus = (weldStrengthCheck.Check(dfFvert) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            
            // Weld thicknesses are recorded only at load case index 0, so later load cases add no
            // duplicate entries to m_WeldsThickness.
            if(nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_WeldCheckingOnTopFlange"], Thickness = dfWeldThickness4TopFlange });
                m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_WeldCheckingOnBottomFlange"], Thickness = dfWeldThickness4BottomFlange });
                m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_WeldCheckingOnWeb"], Thickness = dfWeldThickness4Web });
            }
            return jointStatus;
        }

        /// <summary>
        /// Writes the strength check of the connected beam into the report. Its result is not
        /// returned and does not affect the joint status.
        /// </summary>
        private void checkSecondaryBeamProfile(JointDesignReport Report)
        {
            ProfileStrengthCheck profileStrengthCheck = new ProfileStrengthCheck(new UnitsManager(m_joint.Units), Report, m_ProfilesData[1]);
            profileStrengthCheck.Check();
        }

        /// <summary>
        /// Checks the plate and bolts under axial tension using the projected force. bPryingCheck
        /// switches the prying part of the check on or off. The bolt grade default comes from the
        /// defaults provider rather than a literal.
        /// </summary>
        private eJointStatus checkAxialLoad(JointDesignReport Report, RectangularBoltPattern BoltPattern, bool bPryingCheck, int nTorsorsIndex)
        {
            string szBoltStandard = (string)Utils.getJointParameter(m_joint, "BoltType", "6914");
            string szBoltGrade = (string)Utils.getJointParameter(m_joint, "BoltGrade", ASDefaultsProvider.Instance.GetDefaultString(401,"Material"));

            // The web thickness of the connected beam is the one passed to the check.
            double dfBoundingBeamWebThickness = m_ProfilesData[1].tw;

            AxialLoadCheck axialLoadCheck = new AxialLoadCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, null, this.m_dfPlateThickness, this.m_PlateMaterial, szBoltStandard, szBoltGrade, dfBoundingBeamWebThickness);
            axialLoadCheck.PryingCheck = bPryingCheck;
            axialLoadCheck.ObjectStrengthOnAxialLoad = false;
            axialLoadCheck.ObjectIsPlate = true;

            if (axialLoadCheck.Check(m_dfP_proj[nTorsorsIndex]) != CheckState.OK)
            {
                return eJointStatus.eJointStatus_CHECK;
            }
            return eJointStatus.eJointStatus_OK;
        }

        /// <summary>
        /// Drives the whole presize. FinalJointStatus starts as UNKNOWN, and load case 0 overwrites
        /// it. Later load cases and later checks can only lower it to CHECK.
        /// </summary>
        private eJointStatus presizeJoint4Beam_BeamSituation()
        {
            eJointStatus FinalJointStatus = eJointStatus.eJointStatus_UNKNOWN;

            RectangularBoltPattern BoltPattern;
            // Runs once, before the loop. A repeated pass therefore keeps the bolt diameter and
            // thickness chosen by the previous pass instead of resetting them.
            SetPresizeValues(out BoltPattern);

            m_bRedoAllChecking = false;
            // The loop repeats while presizePlate4Beam_BeamSituation raises the plate thickness.
            // Bolt checks in the same pass ran with the old thickness, so all checks must run
            // again.
            do
            {
                // Cleared at the start of each pass, so only a thickness change in this pass can
                // request another one.
                m_bRedoAllChecking = false;
                JointDesignReport Report = GenerateReportDescription();

                UtilsBase.addConnectedElements(Report, m_joint, this.m_UnitFormattableString,new List<string>() { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842) }); //"Steel Beam", "Steel Column"
                UtilsBase.addForcesAtEdges();
                UtilsBase.addLoadingCases(Report, this.GenericString, this.m_dfM, this.m_dfP, this.m_dfV, this.m_sCaseName);
                UtilsBase.addJointDescription(Report, this, this.m_UnitFormattableString);
                UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NAMomentEndPlate_NSAModule");

                for (int i = 0; i < m_sCaseName.Length; i++)
                {
                    // Each load case gets its own section, holding the profile, bolt, plate, weld
                    // and axial chapters in that order.
                    Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));

                    Report.AddChapter(Prompts.Instance["ProfileStrengthCheck"]);
                    checkSecondaryBeamProfile(Report);

                    if (i == 0) //As almost always torsor 0 has to validate, only do presize torsor 0
                    {
                        // Bolt presizing can replace BoltPattern through ref. The plate and axial
                        // checks below then use the pattern chosen for this load case.
                        FinalJointStatus = presizeBolts4Beam_BeamSituation(Report, ref BoltPattern, i);
                    }
                    else
                    {
                        if (presizeBolts4Beam_BeamSituation(Report, ref BoltPattern, i) == eJointStatus.eJointStatus_CHECK)
                        {
                            FinalJointStatus = eJointStatus.eJointStatus_CHECK;
                        }
                    }

                    if (presizePlate4Beam_BeamSituation(Report, BoltPattern, i)== eJointStatus.eJointStatus_CHECK)
                    {
                        FinalJointStatus = eJointStatus.eJointStatus_CHECK;
                    }
                    
                    if(presizeWeld4Beam_BeamSituation(Report, i)== eJointStatus.eJointStatus_CHECK)
                    {
                        FinalJointStatus = eJointStatus.eJointStatus_CHECK;
                    }
                    // The axial check runs only under tension, with prying enabled, using the same
                    // tolerance test as the bolt checks.
                    if (m_dfP_proj[i] > 0.0 && !Utils.Equals(m_dfP_proj[i], 0.0))
                    {
                        if (checkAxialLoad(Report, BoltPattern, true, i) == eJointStatus.eJointStatus_CHECK)
                        {
                            FinalJointStatus = eJointStatus.eJointStatus_CHECK;
                        }
                    }
                }

                // Capacity, weld thicknesses and the conclusion are added after all load cases, so
                // they reflect every case in this pass.
                UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);

                NAUtils.setConnectionCappacity(Report, this.GenericString);

                NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);

                UtilsBase.addConclusion(Report, FinalJointStatus);

                Report.SetSupportMathMl(true);
                Report.SetDisplayFormula(m_DisplayOptions);

                // The short text report has the same base file name on every pass. A repeated pass
                // overwrites it, and the last pass's output remains.
                if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
                {
                    Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
                }
                else
                {
                    Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
                }
                
                // The detailed report is either RTF or HTML, sharing the base name of the text
                // report.
                if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
                {
                    Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
                }
                else
                {
                    Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
                }

            } while (this.m_bRedoAllChecking);
                

            return FinalJointStatus;
        }

        /// <summary>
        /// Sets starting values from the nominal depth of the connected beam (InputObjects[1]). It
        /// writes them as joint parameters and then builds BoltPattern from those parameters. If no
        /// general presize values are found, the bolt parameters stay as they are.
        /// </summary>
        private void SetPresizeValues(out RectangularBoltPattern BoltPattern)
        {
            int nMinNumberOfBolts = 0;
            double dfBoltDiameter = 0;
            double dfMinDistanceToConcrete = 0;

            double dfSecBeamH = m_ProfilesData[1].H;

            double dfMappedDepth = Utils.getMappedNominalDepth((IBeam)m_joint.InputObjects[1], m_DesignSystem);
            
            if (AstorJointsCalculation.Instance.getGeneralPresizeValues(dfMappedDepth, out dfBoltDiameter, out nMinNumberOfBolts, out dfMinDistanceToConcrete))
            {
                m_joint.SetJointParam(dfBoltDiameter, "BoltDiameter");
                
                // The count read here comes from the "Gr2Lines" parameter, even though the
                // variable is named after the first group.
                int nGr1Lines = (int)Utils.getJointParameter(m_joint, "Gr2Lines", 1);
                int nTopLines =  (int)Utils.getJointParameter(m_joint, "TopLines", 1);
                int nBottomLines =  (int)Utils.getJointParameter(m_joint, "BottomLines", 1);
                
                int nCheckOutsiders = (int)Utils.getJointParameter(m_joint, "OutsideBolts", (int)eCheckOutsiders.eCheckNone);
                
                // Outside bolt rows count only on the flanges selected by OutsideBolts. Any other
                // value keeps both the top and bottom counts.
                switch (nCheckOutsiders)
                {
                    case ((int)eCheckOutsiders.eCheckNone):
                        nTopLines = 0;
                        nBottomLines = 0;
                        break;
                    case ((int)eCheckOutsiders.eCheckTopFlange):
                        nBottomLines = 0;
                        break;
                    case ((int)eCheckOutsiders.eCheckBottomFlange):
                        nTopLines = 0;
                        break;
                }
                // Raises "Gr1Lines" just enough to reach the minimum total. For example, a minimum
                // of 6, with 2 lines from "Gr2Lines", 1 top and bottom cleared by eCheckTopFlange,
                // sets "Gr1Lines" to 3. If the minimum is already met, "Gr1Lines" keeps its
                // current value.
                if (nMinNumberOfBolts > nGr1Lines + nTopLines + nBottomLines)
                {
                    m_joint.SetJointParam(nMinNumberOfBolts - nGr1Lines - nTopLines - nBottomLines, "Gr1Lines");
                }
                int nGr2Lines = (int)Utils.getJointParameter(m_joint, "Gr1Lines", 1);

                m_joint.SetJointParam(0, "MainBoltLayout");
                // The minimum distance goes to the first group if it has lines, and otherwise to
                // the second group.
                if(nGr2Lines > 0)
                {
                    m_joint.SetJointParam(dfMinDistanceToConcrete, "Gr1StartDistance");
                }
                else
                {
                    m_joint.SetJointParam(dfMinDistanceToConcrete, "Gr2StartDistance");
                }
                    
                
            }
            // Runs whether or not general presize values were found. getBoltPattern then reads
            // every parameter set above.
            setSituationPresizeValues();
            this.getBoltPattern(out BoltPattern, false);
        }

        /// <summary>
        /// Tries ever larger bolt diameters until the bolt checks pass for this load case or no
        /// larger size exists. The chosen pattern goes back through ref, and the diameter goes into
        /// the "BoltDiameter" parameter.
        /// </summary>
        private eJointStatus presizeBolts4Beam_BeamSituation(JointDesignReport Report, ref RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            // Starts as CHECK so the loop body runs at least once.
            eJointStatus FinalJointStatus = eJointStatus.eJointStatus_CHECK;
            double[] Fu = new double[2];
            double[] dfThickness = new double[2];
            
            int nOriginalNArraysOfBolts = (int)Utils.getJointParameter(m_joint, "Gr1Lines", 1);
            double origBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltDiameter", 16.0);
            double dfNewDiameter = origBoltDiameter;
            string szBoltType = (string)Utils.getJointParameter(m_joint, "BoltType", "6914");
            string szBoltAssembly = (string)Utils.getJointParameter(m_joint, "BoltAssembly", "Mu2S");
            string szBoltGrade = (string)Utils.getJointParameter(m_joint, "BoltGrade", "10.9");

            dfThickness[0] = m_dfPlateThickness;
            dfThickness[1] = getMainBeamFaceThickness();

            Fu[0] = m_PlateMaterial.Fu;
            Fu[1] = m_ProfilesData[0].Material.Fu;

            bool boltSizeAvailable = true;
            // A scratch report collects each attempt. Only its last chapter and its capacity
            // values are copied into the real report, so failed attempts stay out of it.
            JointDesignReport Report1 = new JointDesignReport(new UnitsManager(m_joint.Units));
            Report1.Name = Prompts.Instance["CurrentReport"];
            Report1.AddLoadCase("");
            while (FinalJointStatus != eJointStatus.eJointStatus_OK && boltSizeAvailable)
            {
                // Rebuilds the pattern from the joint parameters, which picks up any diameter
                // written at the end of the previous attempt.
                this.getBoltPattern(out BoltPattern,false);
                Report1.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
                Report1.ConnectionCapacity.resetValues();
                BoltStrengthCheck boltStrengthCheck = new BoltStrengthCheck(NAJoints.MomentEndPlate, new UnitsManager(m_joint.Units), Report1, m_NAStandard, m_DesignSystem, BoltPattern, Fu, dfThickness, false, 0.0);
                boltStrengthCheck.UsedForChecking = false;
                double dfDistBtwPlateAndMainBeamTop = getDistBtwPlateAndMainBeamTop(BoltPattern);
                boltStrengthCheck.BoltVerticalTopOffset[0] = 0.0;
                boltStrengthCheck.BoltVerticalTopOffset[1] = 0.0;
                boltStrengthCheck.ThreadCondition = m_BoltThreadCondition;
                boltStrengthCheck.BoltStandard = szBoltType;
                boltStrengthCheck.BoltMaterial = szBoltGrade;
                //SecBeamWidth is just used for MK
                boltStrengthCheck.SecBeamWidth = m_ProfilesData[1].W;
                boltStrengthCheck.VerfiyConditions = false;
                // The check sequence matches checkBolts4Beam_BeamSituation: conditions, shear,
                // then combined tension and shear. A failure in any step sends the loop to the
                // next diameter.
                FinalJointStatus = (boltStrengthCheck.VerifyConditions() == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
    
                
                boltStrengthCheck.BoltVerticalTopOffset[1] = -dfDistBtwPlateAndMainBeamTop; // want to move down the plate about half of the bolt height
                if (m_dfP_proj[nTorsorsIndex] < 0 || Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
                {
                    boltStrengthCheck.OnlyShearForceExists = true;
                }
                if (FinalJointStatus == eJointStatus.eJointStatus_OK)
                {
                    FinalJointStatus = (boltStrengthCheck.Check(m_dfV_proj[nTorsorsIndex],0.0,0.0,0.0) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                }
                    else
                {
                    boltStrengthCheck.Check(m_dfV_proj[nTorsorsIndex],0.0,0.0,0.0);
                }
                if (m_dfP_proj[nTorsorsIndex] > 0.0 && !Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
                {
                    if (FinalJointStatus == eJointStatus.eJointStatus_OK)
                {
                        FinalJointStatus = (boltStrengthCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                }
                    else
                    {
                        boltStrengthCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]);
                    }
                }
                if (FinalJointStatus != eJointStatus.eJointStatus_OK)
                {
                    double dfOriginalBoltDiameter = dfNewDiameter;
                    // boltSizeAvailable comes back false when no larger size exists for this type,
                    // assembly and grade. That ends the loop even if the status is still CHECK.
                    BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(szBoltType, szBoltAssembly, szBoltGrade, dfOriginalBoltDiameter, out boltSizeAvailable);
                    m_joint.SetJointParam(BoltPattern.BoltDiameter, "BoltDiameter");
                    dfNewDiameter = BoltPattern.BoltDiameter;
                }
            }
            // No available size passed. The original diameter and "Gr1Lines" are restored, the
            // pattern is rebuilt, and the checks run again so the final chapter describes the
            // restored configuration rather than the last failed attempt.
            if (FinalJointStatus != eJointStatus.eJointStatus_OK)
            {
                dfNewDiameter = origBoltDiameter;
                m_joint.SetJointParam(dfNewDiameter, "BoltDiameter");
                m_joint.SetJointParam(nOriginalNArraysOfBolts, "Gr1Lines");
                BoltPattern.BoltDiameter = dfNewDiameter;

                this.getBoltPattern(out BoltPattern,false);
            Report1.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            Report1.ConnectionCapacity.resetValues();
                BoltStrengthCheck boltStrengthCheck = new BoltStrengthCheck(NAJoints.MomentEndPlate, new UnitsManager(m_joint.Units), Report1, m_NAStandard, m_DesignSystem, BoltPattern, Fu, dfThickness, false, 0.0);
                boltStrengthCheck.UsedForChecking = false;
                double dfDistBtwPlateAndMainBeamTop = getDistBtwPlateAndMainBeamTop(BoltPattern);
                boltStrengthCheck.BoltVerticalTopOffset[0] = 0.0;
                boltStrengthCheck.BoltVerticalTopOffset[1] = 0.0;
                boltStrengthCheck.ThreadCondition = m_BoltThreadCondition;
                boltStrengthCheck.BoltStandard = szBoltType;
                boltStrengthCheck.BoltMaterial = szBoltGrade;
                //SecBeamWidth is just used for MK
                boltStrengthCheck.SecBeamWidth = m_ProfilesData[1].W;
                boltStrengthCheck.VerfiyConditions = false;
                FinalJointStatus = (boltStrengthCheck.VerifyConditions() == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
    
            
                boltStrengthCheck.BoltVerticalTopOffset[1] = -dfDistBtwPlateAndMainBeamTop; // want to move down the plate about half of the bolt height
                if (m_dfP_proj[nTorsorsIndex] < 0 || Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
                {
                    boltStrengthCheck.OnlyShearForceExists = true;
                }
                if (FinalJointStatus == eJointStatus.eJointStatus_OK)
                {
                    FinalJointStatus = (boltStrengthCheck.Check(m_dfV_proj[nTorsorsIndex],0.0,0.0,0.0) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                }
                    else
                {
                    boltStrengthCheck.Check(m_dfV_proj[nTorsorsIndex],0.0,0.0,0.0);
                }
                if (m_dfP_proj[nTorsorsIndex] > 0.0 && !Utils.Equals(m_dfP_proj[nTorsorsIndex], 0.0))
                {
                    if (FinalJointStatus == eJointStatus.eJointStatus_OK)
                {
                        FinalJointStatus = (boltStrengthCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                }
                    else
                    {
                        boltStrengthCheck.BoltStrengthVerificationAtCombinedForces(m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]);
                    }
                }
            }
            else
            {
                // The passing diameter is kept in the joint parameters for later load cases and
                // later passes.
                dfNewDiameter = BoltPattern.BoltDiameter;
                m_joint.SetJointParam(dfNewDiameter, "BoltDiameter");
            }
            // The capacity values come from the scratch report, whose values were reset before the
            // last attempt.
            Report.ConnectionCapacity.setNecessaryValuesFrom(Report1.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            // Replaces the chapter just added with the scratch report's last chapter, the one for
            // the retained configuration.
            Report.Chapter[Report.Chapter.Length - 1] = Report1.Chapter[Report1.Chapter.Length - 1];

            return FinalJointStatus;
        }

        /// <summary>
        /// Raises m_dfPlateThickness until the end plate passes the shear check, trying at most 10
        /// thicknesses. The field is changed in place, so later checks and the bolt checks of any
        /// repeated pass use the new value.
        /// </summary>
        private eJointStatus presizePlate4Beam_BeamSituation(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            eJointStatus FinalJointStatus = eJointStatus.eJointStatus_UNKNOWN;
            
            double dfOriginalEndPlateThickness = m_dfPlateThickness;
            double dfMainBeamFaceThickness = getMainBeamFaceThickness();
            double dfSecBeamH= m_ProfilesData[1].H;

            JointDesignReport Report1 = new JointDesignReport(new UnitsManager(m_joint.Units));
            Report1.Name = Prompts.Instance["CurrentReport"];
            Report1.AddLoadCase("");
            // Each failing attempt adds one step before the next try. Starting at 12 in metric,
            // failing at 12 and 13 and passing at 14 takes three checks. After ten failures the
            // loop stops.
            for (int j = 0; FinalJointStatus != eJointStatus.eJointStatus_OK && j < 10; j++)
            {
                Report1.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
                Report1.ConnectionCapacity.resetValues();
                EndPlateStrengthCheck endPlateStrengthCheck = new EndPlateStrengthCheck(NAJoints.MomentEndPlate, new UnitsManager(m_joint.Units), Report1, m_NAStandard, BoltPattern, m_DesignSystem, this.m_dfPlateThickness, dfMainBeamFaceThickness, m_dfPlateHeight, m_dfPlateWidth, m_PlateMaterial, dfSecBeamH, 0.0);
                if (endPlateStrengthCheck.Check(m_dfV_proj[nTorsorsIndex]) == CheckState.OK)
                {
                    FinalJointStatus = eJointStatus.eJointStatus_OK;  
                }
                else
                {
                    FinalJointStatus = eJointStatus.eJointStatus_CHECK;
                    // A metric step is 1.0. Otherwise the step is a sixteenth of an inch expressed
                    // in millimetres, 0.0625 × 25.4 = 1.5875.
                    if (m_DesignSystem == DesignSystem.ELMetric)
                    {
                        this.m_dfPlateThickness += 1.0;
                    }
                    else
                    {
                        this.m_dfPlateThickness += 0.0625 * 25.4;
                    }
                }
            }
            // No thickness within the ten attempts passed. The original thickness is restored in
            // the field and the parameter, and the plate is checked once more so the report and
            // the status describe it.
            if (FinalJointStatus != eJointStatus.eJointStatus_OK)
            {
                m_joint.SetJointParam(dfOriginalEndPlateThickness, "PlateThickness");
                m_dfPlateThickness = dfOriginalEndPlateThickness;
                Report1.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
                Report1.ConnectionCapacity.resetValues();
                EndPlateStrengthCheck endPlateStrengthCheck = new EndPlateStrengthCheck(NAJoints.MomentEndPlate, new UnitsManager(m_joint.Units), Report1, m_NAStandard, BoltPattern, m_DesignSystem, this.m_dfPlateThickness, dfMainBeamFaceThickness, m_dfPlateHeight, m_dfPlateWidth, m_PlateMaterial, dfSecBeamH, 0.0);
                FinalJointStatus = (endPlateStrengthCheck.Check(m_dfV_proj[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                // A passing thickness that differs from the starting one sets m_bRedoAllChecking.
                // The presize driver then repeats every check with the thicker plate.
                m_joint.SetJointParam(m_dfPlateThickness, "PlateThickness");
                if (!Utils.Equals(m_dfPlateThickness, dfOriginalEndPlateThickness))
                {
                    m_bRedoAllChecking = true;
                }
            }
            // As for the bolts, the real report receives only the capacity values and the last
            // chapter of the scratch report.
            Report.ConnectionCapacity.setNecessaryValuesFrom(Report1.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
            Report.Chapter[Report.Chapter.Length - 1] = Report1.Chapter[Report1.Chapter.Length - 1];

            return FinalJointStatus;  
        }
    }
}
