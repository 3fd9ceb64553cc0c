/*
 * Presizes three parts of a triple-gusset joint for one load case: the gusset-to-brace weld, the
 * gusset-to-column weld and the bolts on a diagonal. Each method works in a scratch
 * JointDesignReport and grows a size until its strength checks pass: weld thickness by a fixed
 * step for at most ten attempts, and bolt diameter through the available diameters. An accepted
 * size is written both to the joint parameter and to the ref JointFillerData. On failure the
 * method restores the starting size and checks it once more, so the report describes that size.
 * The last scratch chapter and its capacity values are then copied into the caller's Report.
 * Forces come from the shared arrays indexed by nTorsorsIndex, and only load case 0 appends to
 * m_WeldsThickness.
 */
using System;

using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

using AstSTEELAUTOMATIONLib;

using JointDesignUtils;



namespace NAJointDesign

{

    public partial class TripleGussetDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension

    {

        /// <summary>
        /// Diagonal index 1 selects the *1 fields and forces, index 2 the *2 ones, and any other
        /// value falls through to the *3 branch. The same mapping repeats in every if/else chain
        /// below. Returns the status of the last check that was run.
        /// </summary>
        private eJointStatus presizeWeldAtBrace(ref JointFillerData fillerData, JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex, int nDiagIndex)

        {

            eJointStatus joinSatus = eJointStatus.eJointStatus_UNKNOWN;

            bool isMainBeamRotated = false;

            // The rotation test compares the diagonal with InputObjects[0] and decides which
            // diagonal thickness the weld bears on: the web tw when rotated, the flange tf
            // otherwise.
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[nDiagIndex], (IBeam)m_joint.InputObjects[0], out isMainBeamRotated, true);

            double DiagGussetWeldTh = 0;

            if (1 == nDiagIndex)

            {

                DiagGussetWeldTh = fillerData.dDiagGussetWeldTh1;

            }

            else if (2 == nDiagIndex)

            {

                DiagGussetWeldTh = fillerData.dDiagGussetWeldTh2;

            }

            else

            {

                DiagGussetWeldTh = fillerData.dDiagGussetWeldTh3;

            }

            // Kept so that a size which still fails after the growth loop can be put back in the
            // joint and the filler data.
            double dInitialDiagGussetWeldTh = DiagGussetWeldTh;



            double Length = 0d;

            if (1 == nDiagIndex)

            {

                Length = fillerData.dWeldLength1;

            }

            else if (2 == nDiagIndex)

            {

                Length = fillerData.dWeldLength2;

            }

            else

            {

                Length = fillerData.dWeldLength3;

            }



            // One transverse line here, while the column weld below uses two. The count divides
            // the force in both the minimum-size formula and the strength check.
            int NumberOfTransversalConstLines = 1;

      

            // Index 0 is the gusset plate and index 1 the connected brace part. Each thickness is
            // paired with the ultimate strength at the same index in fu.
            double[] thicknesses = new double[2];

            double[] fu = new double[2];

            thicknesses[0] = fillerData.dPlateThickness;

            thicknesses[1] = isMainBeamRotated ? m_ProfilesData[nDiagIndex].tw : m_ProfilesData[nDiagIndex].tf;

            fu[0] = m_PlateMaterial.Fu;

            fu[1] = m_ProfilesData[nDiagIndex].Material.Fu;

            double dfF = 0.0;

            if (1 == nDiagIndex)

            {

                dfF = m_dfP1[nTorsorsIndex];

            }

            else if (2 == nDiagIndex)

            {

                dfF = m_dfP2[nTorsorsIndex];

            }

            else

            {

                dfF = m_dfP3[nTorsorsIndex];

            }



            double minWeldSizeForLoad = 0;

            if (m_NAStandard == NAStandard.LRFD)

            {

                double safetyFactor = 0.75;

                // Minimum throat from the axial force: F / (0.75 · lines · 0.6 · FEXX · cos45° ·
                // L). For example, F = 100000, FEXX = 482, L = 200 gives a denominator of about
                // 30674 and a minimum of about 3.26.
                minWeldSizeForLoad = dfF / (safetyFactor * NumberOfTransversalConstLines * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) * Length);

            }

            else

            {

                double dLoadFactor = 2;

                // The ASD branch divides the capacity by 2 instead of applying 0.75. With the same
                // numbers the denominator becomes about 20450 and the minimum about 4.89.
                minWeldSizeForLoad = dfF / (NumberOfTransversalConstLines * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) * Length / dLoadFactor);

            }

            // Only raises the starting thickness and never lowers it. A negative dfF gives a
            // negative minimum, so the thickness stays as it was, even though the check further
            // down uses the force's magnitude.
            if (DiagGussetWeldTh < minWeldSizeForLoad)

            {

                DiagGussetWeldTh = minWeldSizeForLoad;

            }

            int nCheckPg9Counter = 0;

            // Every attempt appends a chapter to this scratch report. Only its last chapter
            // reaches the caller's Report, so earlier failed attempts are not shown.
            JointDesignReport checkReportForPresize = new JointDesignReport(new UnitsManager(m_joint.Units));

            checkReportForPresize.Name = Prompts.Instance["CurrentReport"];

            checkReportForPresize.AddLoadCase("");

            // Ends on the first passing check or after ten attempts. With the metric step, a start
            // of 3.26 that fails three times ends at 6.26.
            while (eJointStatus.eJointStatus_OK != joinSatus && nCheckPg9Counter < 10)

            {

                if (1 == nDiagIndex)

                {

                    checkReportForPresize.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld1"]);

                }

                else if (2 == nDiagIndex)

                {

                    checkReportForPresize.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld2"]);

                }

                else

                {

                    checkReportForPresize.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld3"]);

                }

                // Clears the capacity values left by the previous attempt so they do not mix with
                // this one.
                checkReportForPresize.ConnectionCapacity.resetValues();

                WeldStrengthCheck weldGussetToBraceCheck = new WeldStrengthCheck(NAJoints.TripleGusset, new UnitsManager(m_joint.Units), checkReportForPresize, m_NAStandard, m_DesignSystem, Length, DiagGussetWeldTh, m_dfFEXX, NumberOfTransversalConstLines, thicknesses, fu, false);

                // A nGussetPlCentered value of 2 counts two identical connected objects, and any
                // other value counts one.
                weldGussetToBraceCheck.NumberOfIdenticalConnObjs = fillerData.nGussetPlCentered == 2 ? 2 : 1;

                // The weld joins one brace, a member with a force of its own.
                weldGussetToBraceCheck.NumberOfIdenticalConnObjsAdditional = 1;

                weldGussetToBraceCheck.WeldThicknessAdditional = DiagGussetWeldTh;

                weldGussetToBraceCheck.WeldLengthAdditional = Length;



                // The check receives the force's absolute value, so tension and compression of
                // equal size produce the same weld.
                joinSatus = CheckState.OK == weldGussetToBraceCheck.Check(System.Math.Abs(dfF)) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                // The size grows only after a failed check. The loop condition then stops on OK,
                // so a passing size is never bumped again.
                if (eJointStatus.eJointStatus_CHECK == joinSatus)
                {

                    if (m_DesignSystem == DesignSystem.ELMetric)
                    {

                        DiagGussetWeldTh++;

                    }

                    else

                    {

                        // The non-metric design system uses a step of 1.5875 instead of 1.
                        DiagGussetWeldTh = DiagGussetWeldTh + 1.5875;

                    }

                }

                nCheckPg9Counter++;

            }

            // All ten attempts failed. The grown size is dropped, both the joint parameter and the
            // filler data go back to the starting thickness, and that size is checked once more.
            if (eJointStatus.eJointStatus_OK != joinSatus)

            {

                if (1 == nDiagIndex)

                {

                    (m_joint as IStressModuleJoint).SetJointParam(dInitialDiagGussetWeldTh, "Diag1GussetWeldTh");

                    fillerData.dDiagGussetWeldTh1 = dInitialDiagGussetWeldTh;

                }

                else if (2 == nDiagIndex)

                {

                    (m_joint as IStressModuleJoint).SetJointParam(dInitialDiagGussetWeldTh, "Diag2GussetWeldTh");

                    fillerData.dDiagGussetWeldTh2 = dInitialDiagGussetWeldTh;

                }

                else

                {

                    (m_joint as IStressModuleJoint).SetJointParam(dInitialDiagGussetWeldTh, "Diag3GussetWeldTh");

                    fillerData.dDiagGussetWeldTh3 = dInitialDiagGussetWeldTh;

                }

                DiagGussetWeldTh = dInitialDiagGussetWeldTh;



                // A fresh report is built so that its last chapter and its capacity come only from
                // the single rerun with the restored size.
                checkReportForPresize = new JointDesignReport(new UnitsManager(m_joint.Units));

                checkReportForPresize.Name = Prompts.Instance["CurrentReport"];

                checkReportForPresize.AddLoadCase("");

                if (1 == nDiagIndex)

                {

                    checkReportForPresize.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld1"]);

                }

                else if (2 == nDiagIndex)

                {

                    checkReportForPresize.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld2"]);

                }

                else

                {

                    checkReportForPresize.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld3"]);

                }

                checkReportForPresize.ConnectionCapacity.resetValues();

                WeldStrengthCheck weldGussetToBraceCheck = new WeldStrengthCheck(NAJoints.TripleGusset, new UnitsManager(m_joint.Units), checkReportForPresize, m_NAStandard, m_DesignSystem, Length, DiagGussetWeldTh, m_dfFEXX, NumberOfTransversalConstLines, thicknesses, fu, false);

                weldGussetToBraceCheck.NumberOfIdenticalConnObjs = fillerData.nGussetPlCentered == 2 ? 2 : 1;

                weldGussetToBraceCheck.NumberOfIdenticalConnObjsAdditional = 1;

                weldGussetToBraceCheck.WeldThicknessAdditional = DiagGussetWeldTh;

                weldGussetToBraceCheck.WeldLengthAdditional = Length;



                // The status of this rerun is what the method returns, whether it passes or not.
                joinSatus = CheckState.OK == weldGussetToBraceCheck.Check(System.Math.Abs(dfF)) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

            }

            else

            {

                // Success path: the thickness that passed is stored in the joint and the filler
                // data for this diagonal.
                if (1 == nDiagIndex)

                {

                    (m_joint as IStressModuleJoint).SetJointParam(DiagGussetWeldTh, "Diag1GussetWeldTh");

                    fillerData.dDiagGussetWeldTh1 = DiagGussetWeldTh;

                }

                else if (2 == nDiagIndex)

                {

                    (m_joint as IStressModuleJoint).SetJointParam(DiagGussetWeldTh, "Diag2GussetWeldTh");

                    fillerData.dDiagGussetWeldTh2 = DiagGussetWeldTh;

                }

                else

                {

                    (m_joint as IStressModuleJoint).SetJointParam(DiagGussetWeldTh, "Diag3GussetWeldTh");

                    fillerData.dDiagGussetWeldTh3 = DiagGussetWeldTh;

                }

            }

            // Capacity values are merged into the caller's report before the chapter is added.
            Report.ConnectionCapacity.setNecessaryValuesFrom(checkReportForPresize.ConnectionCapacity);

            if (1 == nDiagIndex)

            {

                Report.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld1"]);

            }

            else if (2 == nDiagIndex)

            {

                Report.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld2"]);

            }

            else

            {

                Report.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld3"]);

            }

            

            // AddChapter creates the slot and its title. The slot is then replaced with the
            // scratch report's last chapter, which holds the detail of the final check.
            Report.Chapter[Report.Chapter.Length - 1] = checkReportForPresize.Chapter[checkReportForPresize.Chapter.Length - 1];



            // Weld thickness for header

            if (nTorsorsIndex == 0)

            {

                // Only load case 0 records the thickness for the header, so calls for later load
                // cases add no duplicate entries.
                if (nDiagIndex == 1) m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_GussetBraceWeld1"], Thickness = DiagGussetWeldTh });

                else if (nDiagIndex == 2) m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_GussetBraceWeld2"], Thickness = DiagGussetWeldTh });

                else m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_GussetBraceWeld3"], Thickness = DiagGussetWeldTh });

            }

            return joinSatus;

        }



        /// <summary>
        /// Sizes the weld between the gusset, or the end plate when one is created, and the column,
        /// under the H, V and M forces of one load case. bMemberConnection changes only the report
        /// chapter title. The growth, restore and copy steps follow the brace weld method above.
        /// </summary>
        private eJointStatus presizeWeldOnColumn(ref JointFillerData fillerData, JointDesignReport Report, bool bMemberConnection, int nTorsorsIndex)

        {
            eJointStatus joinSatus = eJointStatus.eJointStatus_UNKNOWN;

            double[] thicknesses = new double[2];

            double[] fu = new double[2];

            double dPlateThickness = fillerData.dPlateThickness;

            double length = m_dGussetLengthAtColumn;

            double dInitialWeldGussetToColumn = fillerData.dBeamGussetWeldTh;

            double dWeldThickness = fillerData.dBeamGussetWeldTh;

            // When nCreateEndPlatePg9 is 1, the end plate's thickness replaces the gusset's, and
            // its layout sets the weld length. Layout 1 uses the plate height. Layout 2 adds both
            // offsets to the gusset length, e.g. 400 + 20 + 30 = 450. Any other layout keeps the
            // gusset length.
            if (fillerData.nCreateEndPlatePg9 == 1)

            {

                // if EndPlatePg9 created => use it for column connections

                dPlateThickness = fillerData.dThicknessPg9;

                if (fillerData.nHeightLayoutPg9 == 1)

                {

                    length = fillerData.dHeightPg9;

                }

                else if (fillerData.nHeightLayoutPg9 == 2)

                {

                    length = m_dGussetLengthAtColumn + fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;

                }

            }

            bool isMainBeamRotated = false;

            // Here the rotation test compares InputObjects[0] with InputObjects[1]. The column's
            // flange tf is used unless it is rotated, in which case its web tw is used.
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out isMainBeamRotated, true);

            double thickness2 = 0.0d;

            if (!isMainBeamRotated)

            {

                thickness2 = m_ProfilesData[0].tf;

            }

            else

            {

                thickness2 = m_ProfilesData[0].tw;

            }

            // Two transverse lines, one on each side of the plate. The count enters the stress
            // divisors and the strength check.
            int NumberOfTransversalConstLines = 2;

            int NumberOfIdenticalConnObjs = fillerData.nGussetPlCentered == 2 ? 2 : 1;

            thicknesses[0] = dPlateThickness;

            thicknesses[1] = thickness2;

            fu[0] = m_PlateMaterial.Fu;

            fu[1] = m_ProfilesData[0].Material.Fu;

            // Second moment of a single weld line of thickness t and length L about its middle:
            // t·L³/12. It is computed with the starting thickness, before any growth.
            double jIY = dWeldThickness * Math.Pow(length, 3) / 12;

            // Uniform stresses come from spreading H and V over the total weld area n·lines·L·t.
            // For example, H = 10000, V = 20000, n = 1, L = 300, t = 5 gives h ≈ 3.33 and v ≈
            // 6.67.
            double h = m_dfH[nTorsorsIndex] / (NumberOfIdenticalConnObjs * NumberOfTransversalConstLines * length * dWeldThickness);

            double v = m_dfV[nTorsorsIndex] / (NumberOfIdenticalConnObjs * NumberOfTransversalConstLines * length * dWeldThickness);

            // Bending stress at the weld end, M·(L/2)/J, shared over the objects and lines. The
            // moment is first multiplied by 1000.
            double m = 1000 * m_dfM[nTorsorsIndex] / (NumberOfIdenticalConnObjs * NumberOfTransversalConstLines * jIY) * 0.5 * length;

            // The bending stress adds to the H component, and V is combined vectorially. With M =
            // 0 and the numbers above, the result is √(3.33² + 6.67²) ≈ 7.45.
            double unionForce = Math.Pow(Math.Pow(h + m, 2) + Math.Pow(v, 2), 0.5);



            double minWeldSizeForLoad = 0;

            double safetyFactor = 0;

            double dLoadFactor = 0;

            if (m_NAStandard == NAStandard.LRFD)

            {

                safetyFactor = 0.75;

                minWeldSizeForLoad = unionForce / (safetyFactor * NumberOfTransversalConstLines * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) * length);

            }

            else

            {

                dLoadFactor = 2;

                minWeldSizeForLoad = unionForce / (NumberOfTransversalConstLines * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) * length / dLoadFactor);

            }

            // As with the brace weld, the formula can only raise the starting thickness and never
            // lowers it.
            if (dWeldThickness < minWeldSizeForLoad)

            {

                dWeldThickness = minWeldSizeForLoad;

            }

            int nCheckPg9Counter = 0;

            JointDesignReport checkReportForPresize = new JointDesignReport(new UnitsManager(m_joint.Units));

            checkReportForPresize.Name = Prompts.Instance["CurrentReport"];

            checkReportForPresize.AddLoadCase("");

            string sChapter = Prompts.Instance["JCheck_WeldOnColumnGusset"];

            if (bMemberConnection)

            {

                sChapter = Prompts.Instance["JCheck_ColumnEp2"];

            }

            // Each attempt runs the minimum-size, maximum-size and elastic strength checks. Their
            // statuses are combined with a bitwise OR, and the thickness grows only when the
            // combined value equals CHECK. Ten attempts at most.
            while (eJointStatus.eJointStatus_OK != joinSatus && nCheckPg9Counter < 10)

            {

                checkReportForPresize.AddChapter(sChapter);

                checkReportForPresize.ConnectionCapacity.resetValues();

                WeldStrengthCheck weldGussetToColumnCheck = new WeldStrengthCheck(NAJoints.TripleGusset, new UnitsManager(m_joint.Units), checkReportForPresize, m_NAStandard, m_DesignSystem, length, dWeldThickness, m_dfFEXX, NumberOfTransversalConstLines, thicknesses, fu, false);

                weldGussetToColumnCheck.NumberOfIdenticalConnObjs = NumberOfIdenticalConnObjs;

                joinSatus = CheckState.OK == weldGussetToColumnCheck.CheckMinWeldSize() ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                joinSatus |= CheckState.OK == weldGussetToColumnCheck.CheckMaxWeldSize() ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                joinSatus |= CheckState.OK == weldGussetToColumnCheck.CheckWeldStrength_ElasticMethod_Bracing(m_dfH[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfM[nTorsorsIndex]) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                if (eJointStatus.eJointStatus_CHECK == joinSatus)

                {

                    if (m_DesignSystem == DesignSystem.ELMetric)

                    {

                        dWeldThickness++;

                    }

                    else

                    {

                        dWeldThickness += 1.5875;

                    }

                }

                nCheckPg9Counter++;

            }

            // check backwards if possible

            if (eJointStatus.eJointStatus_OK != joinSatus)

            {

                (m_joint as IStressModuleJoint).SetJointParam(dInitialWeldGussetToColumn, "BeamGussetWeldTh");

                fillerData.dBeamGussetWeldTh = dInitialWeldGussetToColumn;

                // Unlike the brace method, the rerun appends to the same scratch report. Its
                // chapter is still the last one, and that is the one copied below.
                dWeldThickness = dInitialWeldGussetToColumn;

                checkReportForPresize.AddChapter(sChapter);

                checkReportForPresize.ConnectionCapacity.resetValues();

                WeldStrengthCheck weldGussetToColumnCheck = new WeldStrengthCheck(NAJoints.TripleGusset, new UnitsManager(m_joint.Units), checkReportForPresize, m_NAStandard, m_DesignSystem, length, dWeldThickness, m_dfFEXX, NumberOfTransversalConstLines, thicknesses, fu, false);

                weldGussetToColumnCheck.NumberOfIdenticalConnObjs = NumberOfIdenticalConnObjs;

                joinSatus = CheckState.OK == weldGussetToColumnCheck.CheckMinWeldSize() ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                joinSatus |= CheckState.OK == weldGussetToColumnCheck.CheckMaxWeldSize() ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                joinSatus |= CheckState.OK == weldGussetToColumnCheck.CheckWeldStrength_ElasticMethod_Bracing(m_dfH[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfM[nTorsorsIndex]) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;



            }

            else

            {

                (m_joint as IStressModuleJoint).SetJointParam(dWeldThickness, "BeamGussetWeldTh");

                // Success path: the grown thickness is stored in the joint parameter and the
                // filler data.
                fillerData.dBeamGussetWeldTh = dWeldThickness;

            }

            Report.ConnectionCapacity.setNecessaryValuesFrom(checkReportForPresize.ConnectionCapacity);

            // The chapter is titled with sChapter, so a member connection shows its own heading
            // here.
            Report.AddChapter(sChapter);

            Report.Chapter[Report.Chapter.Length - 1] = checkReportForPresize.Chapter[checkReportForPresize.Chapter.Length - 1];


            // Weld thickness for header

            if (nTorsorsIndex == 0) m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_WeldOnColumnGusset"], Thickness = dWeldThickness });

            // Returns the combined status of the last round of checks that was run.
            return joinSatus;

        }



        /// <summary>
        /// Sizes the bolts connecting diagonal nDiagIndex to the gusset by stepping through
        /// available diameters. There is no attempt limit. The loop ends when the check passes or
        /// when no further diameter is reported.
        /// </summary>
        private eJointStatus presizeBolts(ref JointFillerData fillerData, JointDesignReport Report, ref RectangularBoltPattern BoltPattern, int nTorsorsIndex, int nDiagIndex)

        {

            // Starts as CHECK so the loop body runs at least once.
            eJointStatus joinSatus = eJointStatus.eJointStatus_CHECK;

            double[] fu = new double[2];

            double[] thicknesses = new double[2];

            thicknesses[0] = fillerData.dPlateThickness;

            // The web tw of the diagonal is always used here, with no rotation test.
            thicknesses[1] = m_ProfilesData[nDiagIndex].tw;

            fu[0] = m_PlateMaterial.Fu;

            fu[1] = m_ProfilesData[nDiagIndex].Material.Fu;



            double dInitialBoltDiameter = fillerData.dGDDiameter;

            bool isGoodBoltDiameter = true;

            string sGDBoltsStandard = fillerData.sGDBoltsStandard;

            string sGDBoltsSet = fillerData.sGDBoltsSet;

            string sGDBoltsMaterial = fillerData.sGDBoltsMaterial;

            JointDesignReport checkReportForPresize = new JointDesignReport(new UnitsManager(m_joint.Units));

            checkReportForPresize.Name = Prompts.Instance["CurrentReport"];

            checkReportForPresize.AddLoadCase("");

            while ((eJointStatus.eJointStatus_OK != joinSatus) && isGoodBoltDiameter)

            {

                // BoltPattern is rebuilt from fillerData on each pass. This is why a new diameter
                // is written into fillerData.dGDDiameter before the next pass.
                getBoltPattern(fillerData, out BoltPattern, nDiagIndex);

                if (1 == nDiagIndex)

                {

                    checkReportForPresize.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnDiagonal1"]);

                }

                else if (2 == nDiagIndex)

                {

                    checkReportForPresize.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnDiagonal2"]);

                }

                else

                {

                    checkReportForPresize.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnDiagonal3"]);

                }

                checkReportForPresize.ConnectionCapacity.resetValues();

                BoltStrengthCheck boltDiagToGussetCheck = new BoltStrengthCheck(NAJoints.TripleGusset, new UnitsManager(m_joint.Units), checkReportForPresize, m_NAStandard, m_DesignSystem, BoltPattern, fu, thicknesses, false, 0d);

                // Runs with UsedForChecking false inside the loop. The final confirming check
                // below sets it to true.
                boltDiagToGussetCheck.UsedForChecking = false;

                boltDiagToGussetCheck.ThreadCondition = m_BoltThreadCondition;

                boltDiagToGussetCheck.BoltStandard = sGDBoltsStandard;

                boltDiagToGussetCheck.BoltMaterial = sGDBoltsMaterial;

                boltDiagToGussetCheck.NumberOfIdenticalConnObjs = fillerData.nGussetPlCentered == 2 ? 2 : 1;

                boltDiagToGussetCheck.UseElasticMethod = m_nBoltCheckMethod;

                if (1 == nDiagIndex)

                {

                    // A negative or zero axial force, using Utils.Equals for the zero test, marks
                    // the case as shear only. For example, P = -5000 sets the flag, and the check
                    // still receives 5000.
                    if (m_dfP1[nTorsorsIndex] < 0 || Utils.Equals(m_dfP1[nTorsorsIndex], 0))

                    {

                        boltDiagToGussetCheck.OnlyShearForceExists = true;

                    }

                }

                else if (2 == nDiagIndex)

                {

                    if (m_dfP2[nTorsorsIndex] < 0 || Utils.Equals(m_dfP2[nTorsorsIndex], 0))

                    {

                        boltDiagToGussetCheck.OnlyShearForceExists = true;

                    }

                }

                else

                {

                    if (m_dfP3[nTorsorsIndex] < 0 || Utils.Equals(m_dfP3[nTorsorsIndex], 0))

                    {

                        boltDiagToGussetCheck.OnlyShearForceExists = true;

                    }

                }

                if (1 == nDiagIndex)

                {

                    // The absolute axial force goes in twice and the diagonal's V force twice, in
                    // that order.
                    joinSatus = CheckState.OK == boltDiagToGussetCheck.Check(System.Math.Abs(m_dfP1[nTorsorsIndex]), Math.Abs(m_dfP1[nTorsorsIndex]), m_dfV1[nTorsorsIndex], m_dfV1[nTorsorsIndex]) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                }

                else if (2 == nDiagIndex)

                {

                    joinSatus = CheckState.OK == boltDiagToGussetCheck.Check(System.Math.Abs(m_dfP2[nTorsorsIndex]), Math.Abs(m_dfP2[nTorsorsIndex]), m_dfV2[nTorsorsIndex], m_dfV2[nTorsorsIndex]) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                }

                else

                {

                    joinSatus = CheckState.OK == boltDiagToGussetCheck.Check(System.Math.Abs(m_dfP3[nTorsorsIndex]), Math.Abs(m_dfP3[nTorsorsIndex]), m_dfV3[nTorsorsIndex], m_dfV3[nTorsorsIndex]) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                }

                if (eJointStatus.eJointStatus_CHECK == joinSatus)

                {

                    double dDiameter = fillerData.dGDDiameter;

                    // Asks for the next diameter after the current one within the same standard,
                    // set and material. When isGoodBoltDiameter comes back false, the loop ends
                    // after this pass.
                    BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(sGDBoltsStandard, sGDBoltsSet, sGDBoltsMaterial, dDiameter, out isGoodBoltDiameter);

                    (m_joint as IStressModuleJoint).SetJointParam(BoltPattern.BoltDiameter, "GDDiameter");

                    fillerData.dGDDiameter = BoltPattern.BoltDiameter;

                }

            }

            // No passing diameter was found, so the starting diameter is put back in the joint and
            // the filler data.
            if (eJointStatus.eJointStatus_OK != joinSatus)

            {

                (m_joint as IStressModuleJoint).SetJointParam(dInitialBoltDiameter, "GDDiameter");

                fillerData.dGDDiameter = dInitialBoltDiameter;

            }

            else

            {

                // Success path: the diameter that passed is stored in fillerData first, then in
                // the joint parameter.
                fillerData.dGDDiameter = BoltPattern.BoltDiameter;

                (m_joint as IStressModuleJoint).SetJointParam(fillerData.dGDDiameter, "GDDiameter");

            }

            // The pattern is rebuilt from the settled fillerData so the final check uses the
            // diameter that was kept.
            getBoltPattern(fillerData, out BoltPattern, nDiagIndex);

            if (1 == nDiagIndex)

            {

                checkReportForPresize.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnDiagonal1"]);

            }

            else if (2 == nDiagIndex)

            {

                checkReportForPresize.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnDiagonal2"]);

            }

            else

            {

                checkReportForPresize.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnDiagonal3"]);

            }

            checkReportForPresize.ConnectionCapacity.resetValues();

            BoltStrengthCheck boltDiagToGussetCheckB = new BoltStrengthCheck(NAJoints.TripleGusset, new UnitsManager(m_joint.Units), checkReportForPresize, m_NAStandard, m_DesignSystem, BoltPattern, fu, thicknesses, false, 0d);

            // The confirming check runs with UsedForChecking true. Its result is the method's
            // return value, and its chapter is the one copied to the caller.
            boltDiagToGussetCheckB.UsedForChecking = true;

            boltDiagToGussetCheckB.ThreadCondition = m_BoltThreadCondition;

            boltDiagToGussetCheckB.BoltStandard = sGDBoltsStandard;

            boltDiagToGussetCheckB.BoltMaterial = sGDBoltsMaterial;

            boltDiagToGussetCheckB.NumberOfIdenticalConnObjs = fillerData.nGussetPlCentered == 2 ? 2 : 1;

            boltDiagToGussetCheckB.UseElasticMethod = m_nBoltCheckMethod;

            if (1 == nDiagIndex)

            {

                if (m_dfP1[nTorsorsIndex] < 0 || Utils.Equals(m_dfP1[nTorsorsIndex], 0))

                {

                    boltDiagToGussetCheckB.OnlyShearForceExists = true;

                }

            }

            else if (2 == nDiagIndex)

            {

                if (m_dfP2[nTorsorsIndex] < 0 || Utils.Equals(m_dfP2[nTorsorsIndex], 0))

                {

                    boltDiagToGussetCheckB.OnlyShearForceExists = true;

                }

            }

            else

            {

                if (m_dfP3[nTorsorsIndex] < 0 || Utils.Equals(m_dfP3[nTorsorsIndex], 0))

                {

                    boltDiagToGussetCheckB.OnlyShearForceExists = true;

                }

            }

            if (1 == nDiagIndex)

            {

                joinSatus = CheckState.OK == boltDiagToGussetCheckB.Check(System.Math.Abs(m_dfP1[nTorsorsIndex]), Math.Abs(m_dfP1[nTorsorsIndex]), m_dfV1[nTorsorsIndex], m_dfV1[nTorsorsIndex]) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

            }

            else if (2 == nDiagIndex)

            {

                joinSatus = CheckState.OK == boltDiagToGussetCheckB.Check(System.Math.Abs(m_dfP2[nTorsorsIndex]), Math.Abs(m_dfP2[nTorsorsIndex]), m_dfV2[nTorsorsIndex], m_dfV2[nTorsorsIndex]) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

            }

            else

            {

                joinSatus = CheckState.OK == boltDiagToGussetCheckB.Check(System.Math.Abs(m_dfP3[nTorsorsIndex]), Math.Abs(m_dfP3[nTorsorsIndex]), m_dfV3[nTorsorsIndex], m_dfV3[nTorsorsIndex]) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

            }

            // Capacity values are merged into the caller's report first.
            Report.ConnectionCapacity.setNecessaryValuesFrom(checkReportForPresize.ConnectionCapacity);

            if (1 == nDiagIndex)

            {

                Report.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnDiagonal1"]);

            }

            else if (2 == nDiagIndex)

            {

                Report.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnDiagonal2"]);

            }

            else

            {

                Report.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnDiagonal3"]);

            }

            // The last scratch chapter, from the confirming check, replaces the chapter slot just
            // added to Report.
            Report.Chapter[Report.Chapter.Length - 1] = checkReportForPresize.Chapter[checkReportForPresize.Chapter.Length - 1];

            return joinSatus;

        }

    }

}
