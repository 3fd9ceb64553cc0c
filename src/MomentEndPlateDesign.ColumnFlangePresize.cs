/*
 * Sizes a beam-to-column-flange moment end plate connection and writes its design reports. The
 * driver builds a report, then, for each load case, enlarges the bolt diameter, the plate
 * thickness and the welds, and checks the column. Each presize step runs its trials against a
 * scratch report and copies only that report's last chapter and capacity values into the main
 * report. The joint object and fields such as m_dfPlateThickness, m_WeldsThickness and
 * m_bRedoAllChecking are shared between the steps. A later load case starts from the sizes that
 * earlier cases stored. A changed plate thickness sets a flag that makes the driver repeat the
 * whole pass.
 */
using AstDocReport;
using AstSTEELAUTOMATIONLib;
using Autodesk.AdvanceSteel.DotNetRoots;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using JointDesignUtils;
using CheckState = JointDesignUtils.CheckState;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NAJointDesign
{
    public partial class MomentEndPlateDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
    {
        #region ColumnSituation

        /// <summary>
        /// Presizes the column-flange situation and writes all reports. Bolts, plate and welds are
        /// enlarged per load case. If a plate change forces a recheck, the whole pass, reports
        /// included, is rebuilt until no step asks for another. Any failed check in any case makes
        /// the returned status eJointStatus_CHECK.
        /// </summary>
        eJointStatus presizeJoint4ColumnFlange_BeamSituation()
        {
            var status = eJointStatus.eJointStatus_UNKNOWN;
            RectangularBoltPattern BoltPattern;
            // Runs once, before the pass loop, so a repeated pass does not redo it and starts from
            // the sizes the previous pass left in the fields and joint parameters.
            SetPresizeValues(out BoltPattern);

            // The flag is cleared at the top of each pass, so only a plate change made during the
            // current pass can request another pass.
            m_bRedoAllChecking = false;
            do
            {
                m_bRedoAllChecking = false;

                // A fresh report and weld list are built on each pass, so the files written at the
                // end only hold the last, consistent pass.
                m_WeldsThickness.Clear();
                JointDesignReport Report = GenerateReportDescription();

                UtilsBase.addConnectedElements(Report, m_joint, m_UnitFormattableString, new List<string>() { AstCrtlDb.Instance.readUPS_PRP(130001), AstCrtlDb.Instance.readUPS_PRP(96842) });

                UtilsBase.addForcesAtEdges();

                UtilsBase.addLoadingCases(Report, GenericString, m_dfM, m_dfP, m_dfV, m_sCaseName);

                UtilsBase.addJointDescription(Report, this, m_UnitFormattableString);
                UtilsBase.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "NAMomentEndPlate_NSAModule");

                for (int k = 0; k < m_sCaseName.Length; k++)
                {
                    Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[k]));
                    // Turns the projected axial force into its magnitude, so tension and
                    // compression both add P/2 to the flange force in the plate and weld steps.
                    // Applying this again on a repeated pass leaves the value unchanged.
                    m_dfP_proj[k] = Math.Abs(m_dfP_proj[k]);

                    // The pattern is rebuilt for each load case after the previous case may have
                    // stored a larger diameter in the joint's BoltDiameter parameter.
                    getBoltPattern(out BoltPattern, false);

                    // The first load case sets the status outright and later cases can only lower
                    // it to eJointStatus_CHECK. So the result is OK only if every case passes every check.
                    if (k == 0)
                        status = presizeBolts4ColumnFlange_BeamSituation(Report, ref BoltPattern, k);
                    else
                    {
                        var rezB4CF = presizeBolts4ColumnFlange_BeamSituation(Report, ref BoltPattern, k);

                        if (rezB4CF == eJointStatus.eJointStatus_CHECK)
                            status = eJointStatus.eJointStatus_CHECK;
                    }


                    var rezBeamSitu = presizePlate4ColumnFlange_BeamSituation(Report, BoltPattern, k);
                    if (rezBeamSitu == eJointStatus.eJointStatus_CHECK)
                        status = eJointStatus.eJointStatus_CHECK;


                    double dWeldLength;
                    double dWeldLengthAdditional;
                    double dEdgeOffset;
                    getWeldLengths(out dWeldLength, out dWeldLengthAdditional, out dEdgeOffset);

                    // A value of 1 replaces the split web and flange welds with one weld at
                    // position 2. Any other value, including the default 0, checks positions 0 and
                    // 1 separately.
                    int nAllAround4EndPlate_CF = (int)Utils.getJointParameter(m_joint, "AllAround4EndPlate", 0);

                    if (nAllAround4EndPlate_CF == 1)
                    {
                        // All three lengths are merged into one weld length. For example, a web
                        // length of 300, an edge offset of 20 and an additional length of 100 give
                        // one weld of 420, and the other two values are zeroed.
                        dWeldLength += dEdgeOffset + dWeldLengthAdditional;
                        dWeldLengthAdditional = 0.0;
                        dEdgeOffset = 0.0;

                        var rezW4CFOnWeb = presizeWeld4ColumnFlange_BeamSituation
                        (Report,
                            dWeldLength: dWeldLength,
                            dWeldLengthAdditional: 0.0,
                            nWeldPoz: 2, // 0 Weld on Web, 1 weld on column' flange, 2 weld on the tip of the beam and the column
                            nTorsorsIndex: k);
                        if (rezW4CFOnWeb == eJointStatus.eJointStatus_CHECK)
                            status = eJointStatus.eJointStatus_CHECK;
                    }
                    else
                    {
                        //Pos 0
                        var rezW4CFOnWeb = presizeWeld4ColumnFlange_BeamSituation
                        (Report,
                        dWeldLength: dWeldLength,
                        dWeldLengthAdditional: 0.0,
                        nWeldPoz: 0, // 0 Weld on Web, 1 weld on column' flange, 2 weld on the tip of the beam and the column
                        nTorsorsIndex: k);
                        if (rezW4CFOnWeb == eJointStatus.eJointStatus_CHECK)
                            status = eJointStatus.eJointStatus_CHECK;

                        //Pos 1
                        var rezW4CFOnFlange = presizeWeld4ColumnFlange_BeamSituation
                        (Report,
                        dWeldLength: dWeldLengthAdditional,
                        dWeldLengthAdditional: dEdgeOffset,
                        nWeldPoz: 1, // 0 Weld on Web, 1 weld on column' flange, 2 weld on the tip of the beam and the column
                        nTorsorsIndex: k);
                        if (rezW4CFOnFlange == eJointStatus.eJointStatus_CHECK)
                            status = eJointStatus.eJointStatus_CHECK;
                    }

                    // The column check runs for every load case and can only lower the combined
                    // status, like the steps above it.
                    var checkSituationColumn = checkColumn(Report, k);
                    if (checkSituationColumn == eJointStatus.eJointStatus_CHECK)
                        status = eJointStatus.eJointStatus_CHECK;

                }

                // Capacities are written after all load cases, so they come from whatever the
                // presize steps last copied into Report.ConnectionCapacity.
                UtilsBase.SetParametersConnectionCapacity(m_joint, this, Report);
                NAUtils.setConnectionCappacity(Report, GenericString);

                // The weld table is built from m_WeldsThickness, which the weld step fills only
                // for the first load case of the pass.
                NAUtils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);

                // The conclusion uses the status combined over all load cases and all steps.
                UtilsBase.addConclusion(Report, (eJointStatus)status);
                Report.SetSupportMathMl(true);
                Report.SetDisplayFormula(m_DisplayOptions);

                // The conclusion text and the detailed report share one base file name and differ
                // only in extension: .txt for the conclusion, and .rtf or .html for the detailed
                // report.
                if (m_ConclusionReportFormat == eTextReportFormat.eNormalFormat)
                {
                    string fileName = m_joint.GetModuleOutputFileName(this) + ".txt";
                    Report.GenerateConclusionReport(fileName);
                }
                else
                {
                    string fileName = m_joint.GetModuleOutputFileName(this) + ".txt";
                    Report.GenerateShortReport(fileName);
                }

                if (m_DetailedReportFormat == eDetailedReportFormat.eDetailedRTFReport)
                {
                    string fileName = m_joint.GetModuleOutputFileName(this) + ".rtf";
                    Report.GenerateDetailedRTFReport(fileName);
                }
                else
                {
                    string fileName = m_joint.GetModuleOutputFileName(this) + ".html";
                    Report.GenerateDetailedReport(fileName);
                }

            } while (m_bRedoAllChecking);

            return status;
        }

        /// <summary>
        /// Raises the bolt diameter through the diameters that getNextAvailableBoltDiameter offers
        /// for the bolt type, assembly and grade until the bolt check passes. If no offered
        /// diameter passes, the entry diameter and Gr1Lines are written back, and the check is
        /// rerun once so the report shows the original bolts. Returns OK only if the final check
        /// passes.
        /// </summary>
        eJointStatus presizeBolts4ColumnFlange_BeamSituation(JointDesignReport Report, ref RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            // Starts at CHECK so the trial loop runs at least once.
            var status = eJointStatus.eJointStatus_CHECK;

            int Gr1Lines = (int)Utils.getJointParameter(m_joint, "Gr1Lines", 1);
            // The start diameter is read from the joint, so it reflects any increase stored by an
            // earlier load case.
            double oldUsedBoltDiameter = (double)Utils.getJointParameter(m_joint, "BoltDiameter", 16.0);
            var oldBoltDiameter = oldUsedBoltDiameter;
            string BoltType = (string)Utils.getJointParameter(m_joint, "BoltType", "6914");

            string sBoltAssembly = (string)Utils.getJointParameter(m_joint, "BoltAssembly", "Mu2S");
            string sBoltGrade = (string)Utils.getJointParameter(m_joint, "BoltGrade", "10.9");

            // Starts true and is then set only by the out parameter of
            // getNextAvailableBoltDiameter. The trials continue only while that flag stays true
            // and the check still fails.
            bool faultyBoltDiameter = true;

            // Thickness 0 is the current plate thickness, which is why a thicker plate from the
            // plate step makes the driver run the bolt check again.
            var thickness = new double[2];
            thickness[0] = m_dfPlateThickness;
            thickness[1] = getMainBeamFaceThickness();


            bool bIsMainBeamRotatedInPlane;
            Utils.isMainBeamRotated(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[1] as IBeam, out bIsMainBeamRotatedInPlane, true);

            double Tav;
            int nBolts1Lines;
            int nBolts2Lines;

            // The trials write into this scratch report, so failed attempts never reach the main
            // report. Only the last chapter added is copied at the end.
            var report4SomeChecking = new JointDesignReport(new UnitsManager(m_joint.Units));
            report4SomeChecking.Name = Prompts.Instance["CurrentReport"];
            report4SomeChecking.AddLoadCase(string.Empty);
            while ((status != eJointStatus.eJointStatus_OK) && faultyBoltDiameter)
            {

                getBoltPattern(out BoltPattern, false);
                computeBoltData4ColumnFlange_BeamSituation(BoltPattern,
               out Tav,
               out nBolts1Lines,
               out nBolts2Lines);

                double dStandardDistanceLeft = 0.0;
                double dStandardDistanceRight = 0.0;

                // Distance from the bolt group to each side of profile 0. For example, W 200,
                // HorizLength 100 and ehL 30 give (200 − 100) / 2 − 30 = 20.
                dStandardDistanceLeft = (m_ProfilesData[0].W - BoltPattern.HorizLength) / 2.0 - BoltPattern.ehL;
                dStandardDistanceRight = (m_ProfilesData[0].W - BoltPattern.HorizLength) / 2.0 - BoltPattern.ehR;
                report4SomeChecking.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);

                // Capacity values are reset before each check, so the values copied later come
                // only from the last check.
                report4SomeChecking.ConnectionCapacity.resetValues();
                var boltStrengthCheck = new BoltStrengthCheck_MomentEndPlate(NAJoints.MomentEndPlate, new UnitsManager(m_joint.Units), report4SomeChecking, m_NAStandard, m_DesignSystem, BoltPattern, thickness, Tav, nBolts1Lines, nBolts2Lines, m_dfBoltFlangeDist, !bIsMainBeamRotatedInPlane);

                boltStrengthCheck.BoltStandard = (string)Utils.getJointParameter(m_joint, "BoltType", "6914");
                boltStrengthCheck.BoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltGrade", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));

                boltStrengthCheck.SecBeamWidth = m_ProfilesData[1].W;
                boltStrengthCheck.BoltHorizontalRightOffset[1] = dStandardDistanceRight;
                boltStrengthCheck.BoltHorizontalLeftOffset[1] = dStandardDistanceLeft;

                // The check uses this load case's moment with the projected axial and shear
                // forces.
                status = boltStrengthCheck.Check(m_dfM[nTorsorsIndex], m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                if (status != eJointStatus.eJointStatus_OK)
                {
                    double bdTemp = oldUsedBoltDiameter;
                    // Steps from the last diameter tried. The new diameter is stored in the joint
                    // and kept in oldUsedBoltDiameter, so the next trial rebuilds the pattern from
                    // it and the following call steps past it.
                    BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(BoltType, sBoltAssembly, sBoltGrade, bdTemp, out faultyBoltDiameter);
                    m_joint.SetJointParam(BoltPattern.BoltDiameter, "BoltDiameter");
                    oldUsedBoltDiameter = BoltPattern.BoltDiameter;
                }
            }

            // Reached when no offered diameter passed. The joint goes back to its entry diameter
            // and group line count.
            if (status != eJointStatus.eJointStatus_OK)
            {
                m_joint.SetJointParam(oldBoltDiameter, "BoltDiameter");
                oldUsedBoltDiameter = oldBoltDiameter;
                m_joint.SetJointParam(Gr1Lines, "Gr1Lines");
                BoltPattern.BoltDiameter = oldUsedBoltDiameter;

                getBoltPattern(out BoltPattern, false);

                computeBoltData4ColumnFlange_BeamSituation(BoltPattern,
                    out Tav,
                    out nBolts1Lines,
                    out nBolts2Lines);

                double dStandardDistanceLeft = 0.0;
                double dStandardDistanceRight = 0.0;

                dStandardDistanceLeft = (m_ProfilesData[0].W - BoltPattern.HorizLength) / 2.0 - BoltPattern.ehL;
                dStandardDistanceRight = (m_ProfilesData[0].W - BoltPattern.HorizLength) / 2.0 - BoltPattern.ehR;
                report4SomeChecking.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);

                report4SomeChecking.ConnectionCapacity.resetValues();
                // Rechecks the restored configuration so that the chapter copied into the main
                // report describes the bolts actually left in the joint.
                var boltStrengthCheck = new BoltStrengthCheck_MomentEndPlate(NAJoints.MomentEndPlate, new UnitsManager(m_joint.Units), report4SomeChecking, m_NAStandard, m_DesignSystem, BoltPattern, thickness, Tav, nBolts1Lines, nBolts2Lines, m_dfBoltFlangeDist, !bIsMainBeamRotatedInPlane);

                boltStrengthCheck.BoltStandard = (string)Utils.getJointParameter(m_joint, "BoltType", "6914");
                boltStrengthCheck.BoltMaterial = (string)Utils.getJointParameter(m_joint, "BoltGrade", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));


                boltStrengthCheck.SecBeamWidth = m_ProfilesData[1].W;
                boltStrengthCheck.BoltHorizontalRightOffset[1] = dStandardDistanceRight;
                boltStrengthCheck.BoltHorizontalLeftOffset[1] = dStandardDistanceLeft;

                status = boltStrengthCheck.Check(m_dfM[nTorsorsIndex], m_dfP_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                // On success, the diameter found is stored in the joint, and the next load case
                // starts from it.
                oldBoltDiameter = BoltPattern.BoltDiameter;
                m_joint.SetJointParam(oldBoltDiameter, "BoltDiameter");
            }

            // Copies the capacity values of the final check only, since the values were reset
            // before each trial.
            Report.ConnectionCapacity.setNecessaryValuesFrom(report4SomeChecking.ConnectionCapacity);

            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            // A new chapter slot is added to the main report and then replaced by the scratch
            // report's last chapter, which belongs to the final check.
            Report.Chapter[Report.Chapter.Length - 1] = report4SomeChecking.Chapter[report4SomeChecking.Chapter.Length - 1];

            return status;
        }

        /// <summary>
        /// Thickens the end plate in fixed steps until the plate check passes under the flange
        /// force, trying at most ten thicknesses. If none passes, the entry thickness is restored
        /// and rechecked for the report. A successful change to the thickness sets
        /// m_bRedoAllChecking.
        /// </summary>
        eJointStatus presizePlate4ColumnFlange_BeamSituation(JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            var status = eJointStatus.eJointStatus_UNKNOWN;
            // Kept both for restoring the plate on failure and for detecting whether the thickness
            // changed.
            var oldPlateThickness = m_dfPlateThickness;

            var mainBeamFaceThickness = getMainBeamFaceThickness();

            double dBeamWidth = m_ProfilesData[1].H;

            // Flange force from the moment couple plus half the axial force. The factor 1000
            // matches the moment unit to the length unit. For example, M 100 with H 300, tf 10 and
            // P 20 gives 100000/290 + 10 ≈ 354.8.
            var requiredForce = (m_dfM[nTorsorsIndex] * 1000.0) / (dBeamWidth - m_ProfilesData[1].tf) + m_dfP_proj[nTorsorsIndex] / 2.0;

            var report4SomeChecking = new JointDesignReport(new UnitsManager(m_joint.Units));
            report4SomeChecking.Name = Prompts.Instance["CurrentReport"];
            report4SomeChecking.AddLoadCase(string.Empty);

            // Ten trials at most. The thickness grows after each failed trial, so the largest
            // thickness actually checked is nine steps above the entry value, for example 9 mm
            // more in the metric system.
            for (int k = 0; (status != eJointStatus.eJointStatus_OK) && (k < 10); k++)
            {
                var lastChapter = report4SomeChecking.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
                report4SomeChecking.ConnectionCapacity.resetValues();
                var epStrengthCheck = new EndPlateStrengthCheck(NAJoints.MomentEndPlate, new UnitsManager(m_joint.Units), report4SomeChecking, m_NAStandard, BoltPattern, m_DesignSystem, m_dfPlateThickness, mainBeamFaceThickness, m_dfPlateHeight, m_dfPlateWidth, m_PlateMaterial, dBeamWidth, 0.0);

                epStrengthCheck.ColumnSituation = true;
                epStrengthCheck.PlateBendingLength = getPlateBindingLength(BoltPattern, nTorsorsIndex);

                status = epStrengthCheck.Check(requiredForce) == CheckState.OK ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                if (status != eJointStatus.eJointStatus_OK)
                {
                    // Metric plates grow by 1 mm per step. Otherwise the step is 1/16 in, which is
                    // 0.0625 × 25.4 = 1.5875 mm.
                    if (m_DesignSystem == DesignSystem.ELMetric)
                        m_dfPlateThickness += 1.0; //mm
                    else
                        m_dfPlateThickness += 0.0625 * 25.4; // mm
                }
            }

            if (status != eJointStatus.eJointStatus_OK)
            {
                // Writes the entry thickness to the joint and to the field, so a failed search
                // leaves the plate as it was when the method was called.
                m_joint.SetJointParam(oldPlateThickness, "PlateThickness");
                m_dfPlateThickness = oldPlateThickness;


                var lastChapter = report4SomeChecking.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
                report4SomeChecking.ConnectionCapacity.resetValues();
                var epStrengthCheck = new EndPlateStrengthCheck(NAJoints.MomentEndPlate, new UnitsManager(m_joint.Units), report4SomeChecking, m_NAStandard, BoltPattern, m_DesignSystem, m_dfPlateThickness, mainBeamFaceThickness, m_dfPlateHeight, m_dfPlateWidth, m_PlateMaterial, dBeamWidth, 0.0);

                epStrengthCheck.ColumnSituation = true;
                epStrengthCheck.PlateBendingLength = getPlateBindingLength(BoltPattern, nTorsorsIndex);

                status = epStrengthCheck.Check(requiredForce) == CheckState.OK ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                // The field already holds the passing thickness, and the loop's last increment
                // happens only after a failure, so this stores the thickness that was actually
                // checked.
                m_joint.SetJointParam(m_dfPlateThickness, "PlateThickness");
                // The bolt check and the weld checks earlier in the pass used the old plate
                // thickness, so the driver must repeat the pass with the new one.
                if (!Utils.Equals(m_dfPlateThickness, oldPlateThickness))
                    m_bRedoAllChecking = true; //Check Bolts in this case also
            }

            Report.ConnectionCapacity.setNecessaryValuesFrom(report4SomeChecking.ConnectionCapacity);

            Report.AddChapter(Prompts.Instance["JCheck_PlateChecking"]);
            Report.Chapter[Report.Chapter.Length - 1] = report4SomeChecking.Chapter[report4SomeChecking.Chapter.Length - 1];

            return status;
        }

        /// <summary>
        /// Sizes one fillet weld group at the position nWeldPoz under the same flange force as the
        /// plate step. The start size is raised to a minimum from the strength formula, and then
        /// the size is stepped until the weld check passes, for at most ten trials. On success, the
        /// sizes are written to the joint parameters for that position. On failure, the entry
        /// values are written back and rechecked. Sizes from the first load case are also added to
        /// m_WeldsThickness.
        /// </summary>
        eJointStatus presizeWeld4ColumnFlange_BeamSituation(JointDesignReport Report, double dWeldLength,
           double dWeldLengthAdditional,
           int nWeldPoz,
           int nTorsorsIndex)
        {

            var status = eJointStatus.eJointStatus_UNKNOWN;

            double dBeamTf = 0;
            double dBeamWidth = 0;

            dBeamTf = m_ProfilesData[1].tf;
            // The section height H is used here as the lever arm, as in the plate presizing.
            dBeamWidth = m_ProfilesData[1].H;

            var requiredForce = m_dfM[nTorsorsIndex] * 1000.0 / (dBeamWidth - dBeamTf) + m_dfP_proj[nTorsorsIndex] / 2.0;

            double dWeldThickness = 0;
            double dWeldThickness4Column = 0;
            // Positions 0 and 2 share the EndPlateAtWeb parameter. Only position 1 reads a second
            // size for the column-side weld.
            switch (nWeldPoz)
            {
                case 0:
                case 2:
                    dWeldThickness = (double)Utils.getJointParameter(m_joint, "EndPlateAtWeb", m_dfDefaultWeldThickness);
                    break;
                case 1:
                    dWeldThickness = (double)Utils.getJointParameter(m_joint, "EndPlateAtFlangeTop", m_dfDefaultWeldThickness);
                    dWeldThickness4Column = (double)Utils.getJointParameter(m_joint, "EndPlateAtFlangeBottom", m_dfDefaultWeldThickness);
                    break;
            }

            var oldWeldThickness = dWeldThickness;
            var oldWeldThickness4Column = dWeldThickness4Column;

            int nStrengthObjects = 1;

            var dfThickness = new double[2];
            var yieldStressMaterial = new double[2];
            dfThickness[0] = m_dfPlateThickness;
            // The part thickness on the beam side is the web thickness tw for positions 0 and 2,
            // and the flange thickness tf for position 1.
            if (nWeldPoz == 0 || nWeldPoz == 2)
                dfThickness[1] = m_ProfilesData[1].tw;
            else
                dfThickness[1] = m_ProfilesData[1].tf;

            // The ultimate strengths Fu of the plate and of profile 1 are what the weld check
            // receives as the material strengths.
            yieldStressMaterial[0] = m_PlateMaterial.Fu;
            yieldStressMaterial[1] = m_ProfilesData[1].Material.Fu;

            double dWeldThicknessMinRequired = 0;
            if (m_NAStandard == NAStandard.LRFD)
            {
                //Code 2014 13.13.2.2
                double phi = 0.75;
                // Minimum size from the weld strength 0.6·FEXX acting on the throat, where cos 45°
                // ≈ 0.707 converts the leg to the throat, over the weld length with φ = 0.75.
                dWeldThicknessMinRequired = Math.Abs(requiredForce) / (phi * nStrengthObjects * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) * dWeldLength);
            }
            else //AISC 360-10 J2.2b d. Fillet welds
            {
                double phi = 2.0;
                // The same formula with the strength divided by 2.0 instead of multiplied by 0.75.
                // For the same force and length, this gives 2 / (1 / 0.75) = 1.5 times the size of
                // the branch above.
                dWeldThicknessMinRequired = Math.Abs(requiredForce) / (nStrengthObjects * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) * dWeldLength / phi);
            }

            // The stored size is raised, never lowered, to the computed minimum before trials
            // begin. This saves stepping up 1 mm at a time from a small start.
            if (dWeldThickness < dWeldThicknessMinRequired)
                dWeldThickness = dWeldThicknessMinRequired;


            // The second size is raised as well, but only position 1 passes it to the check or
            // writes it to the joint.
            if (dWeldThickness4Column < dWeldThicknessMinRequired)
                dWeldThickness4Column = dWeldThicknessMinRequired;

            var report4SomeChecking = new JointDesignReport(new UnitsManager(m_joint.Units));
            report4SomeChecking.Name = Prompts.Instance["CurrentReport"];
            report4SomeChecking.AddLoadCase(string.Empty);

            // The same ten-trial rule as the plate step. Both sizes at position 1 grow together by
            // 1 mm, or by 1.5875 mm outside the metric system.
            for (int k = 0; (status != eJointStatus.eJointStatus_OK) && (k < 10); k++)
            {
                report4SomeChecking.ConnectionCapacity.resetValues();
                if (nWeldPoz == 0)
                    report4SomeChecking.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnWeb"]);
                else if (nWeldPoz == 1)
                    report4SomeChecking.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnFlange"]);
                else
                    report4SomeChecking.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
                var weldStrengthCheck = new WeldStrengthCheck(NAJoints.MomentEndPlate, new UnitsManager(m_joint.Units), report4SomeChecking, m_NAStandard, m_DesignSystem, dWeldLength, dWeldThickness, m_dfFEXX, nStrengthObjects, dfThickness, yieldStressMaterial, true);
                if (nWeldPoz == 1)
                {
                    weldStrengthCheck.WeldLengthAdditional = dWeldLengthAdditional;
                    weldStrengthCheck.WeldThicknessAdditional = dWeldThickness4Column;
                }
                // Only the strength check drives the sizing here. The check of the maximum weld
                // size is switched off.
                weldStrengthCheck.doCheckMaxWeldSize = false;
                weldStrengthCheck.StrengthCheck1Obj = true;
                weldStrengthCheck.ColumnFlangeSituation = true;

                status = weldStrengthCheck.Check(requiredForce) == CheckState.OK ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                if (status != eJointStatus.eJointStatus_OK)
                {
                    if (nWeldPoz == 1)
                    {
                        if (m_DesignSystem == DesignSystem.ELMetric)
                        {
                            dWeldThickness += 1.0;
                            dWeldThickness4Column += 1.0;
                        }
                        else
                        {
                            dWeldThickness += 0.0625 * 25.4;
                            dWeldThickness4Column += 0.0625 * 25.4;
                        }
                    }
                    else
                    {
                        if (m_DesignSystem == DesignSystem.ELMetric)
                            dWeldThickness += 1.0;
                        else
                            dWeldThickness += 0.0625 * 25.4;
                    }
                }
            }

            // The joint parameters were not changed during the trials, so this writes the entry
            // sizes back, and the local sizes are reset to match for the final check.
            if (status != eJointStatus.eJointStatus_OK)
            {
                switch (nWeldPoz)
                {
                    case 0:
                    case 2:
                        m_joint.SetJointParam(oldWeldThickness, "EndPlateAtWeb");
                        break;
                    case 1:
                        m_joint.SetJointParam(oldWeldThickness, "EndPlateAtFlangeTop");
                        m_joint.SetJointParam(oldWeldThickness4Column, "EndPlateAtFlangeBottom");
                        break;
                }

                dWeldThickness = oldWeldThickness;
                dWeldThickness4Column = oldWeldThickness4Column;

                report4SomeChecking.ConnectionCapacity.resetValues();

                report4SomeChecking.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
                if (nWeldPoz == 0)
                    report4SomeChecking.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnWeb"]);
                else if (nWeldPoz == 1)
                    report4SomeChecking.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnFlange"]);
                else
                    report4SomeChecking.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);
                var weldStrengthCheck = new WeldStrengthCheck(NAJoints.MomentEndPlate, new UnitsManager(m_joint.Units), report4SomeChecking, m_NAStandard, m_DesignSystem, dWeldLength, dWeldThickness, m_dfFEXX, nStrengthObjects, dfThickness, yieldStressMaterial, true);
                if (nWeldPoz == 1)
                {
                    weldStrengthCheck.WeldLengthAdditional = dWeldLengthAdditional;
                    weldStrengthCheck.WeldThicknessAdditional = dWeldThickness4Column;
                }
                weldStrengthCheck.doCheckMaxWeldSize = false;
                weldStrengthCheck.StrengthCheck1Obj = true;
                weldStrengthCheck.ColumnFlangeSituation = true;

                status = weldStrengthCheck.Check(requiredForce) == CheckState.OK ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                // On success, the sizes that passed are stored for this position. A later load
                // case reads them as its start sizes.
                switch (nWeldPoz)
                {
                    case 0:
                    case 2:
                        m_joint.SetJointParam(dWeldThickness, "EndPlateAtWeb");
                        break;
                    case 1:
                        m_joint.SetJointParam(dWeldThickness, "EndPlateAtFlangeTop");
                        m_joint.SetJointParam(dWeldThickness4Column, "EndPlateAtFlangeBottom");
                        break;
                }
            }


            // Copies the final check's capacity values and last chapter into the main report, as
            // the bolt and plate steps do.
            Report.ConnectionCapacity.setNecessaryValuesFrom(report4SomeChecking.ConnectionCapacity);

            if (nWeldPoz == 0)
                Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnWeb"]);
            else if (nWeldPoz == 1)
                Report.AddChapter(Prompts.Instance["JCheck_WeldCheckingOnFlange"]);
            else
                Report.AddChapter(Prompts.Instance["JCheck_WeldChecking"]);

            Report.Chapter[Report.Chapter.Length - 1] = report4SomeChecking.Chapter[report4SomeChecking.Chapter.Length - 1];

            // Only the first load case of each pass adds to the weld list. The driver clears the
            // list at the start of each pass, so it ends with one entry per weld position checked
            // in case 0.
            if (nTorsorsIndex == 0)
            {
                if (nWeldPoz == 0)
                    m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldCheckingOnWeb"], Thickness = dWeldThickness });
                else
                    m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldCheckingOnFlange"], Thickness = dWeldThickness });
            }

            return status;
        }

        #endregion ColumnSituation
    }
}
