/*
 * Checks and presizes the welds and bolts of a double gusset connection: the weld of each brace to
 * the gusset, the bolts of the gusset end plate on the column, and the fillet weld on the column.
 * The check methods read the sizes in JointFillerData and write their results straight into the
 * caller's report. The presize methods raise a weld size or bolt diameter step by step, running
 * each trial into a temporary report. A size that passes is written back to the joint parameters
 * and to the ref fillerData; if none passes, the starting value is restored and checked once more.
 * All of them read shared joint state: m_joint inputs, m_ProfilesData, m_PlateMaterial, the
 * per-load-case force arrays indexed by nTorsorsIndex, and m_dfFEXX. The weld methods also append
 * to m_WeldsThickness for the first load case only.
 */
using System;
using AstSTEELAUTOMATIONLib;
using AxASTCONTROLSLib;
using DSCGEOMCOMLib;
using DSCROOTSCOMLib;
using Autodesk.AdvanceSteel.DotNetRoots.Runtime;
using JointDesignUtils;
using CheckState = JointDesignUtils.CheckState;
using System.Windows.Forms;
using System.Numerics;

using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

using jda = JointDesignUtils;


namespace NAJointDesign
{
    public partial class DoubleGussetDesign : INodeStressAppModule,
                                              INodeStressAppAutoConnection,
                                              INodeStressAppModuleExtension
    {
        /// <summary>
        /// Checks the weld of brace nDiagIndex (1 or 2) to the gusset for load case nTorsorsIndex,
        /// without changing any size. It writes a chapter into Report and returns OK when
        /// WeldStrengthCheck passes for the brace axial force, otherwise CHECK.
        /// </summary>
        private eJointStatus checkWeldAtBrace(JointFillerData fillerData,
                                              JointDesignReport Report,
                                              RectangularBoltPattern BoltPattern,
                                              int nTorsorsIndex,
                                              int nDiagIndex)
        {
            eJointStatus eStatus = eJointStatus.eJointStatus_OK;

            bool bDiagIsRotated = false;
            // The rotation of the brace relative to input object 0 decides below whether its web
            // or its flange thickness is the welded part.
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[nDiagIndex], (IBeam)m_joint.InputObjects[0], out bDiagIsRotated, true);

            double dWeldTh;
            double dWeldLength;

            // Index 1 takes the first brace's weld size and length from the filler data; any other
            // index takes the second brace's values.
            if (1 == nDiagIndex)
            {
                dWeldTh = fillerData.dDiagGussetWeldTh1;
                dWeldLength = fillerData.dWeldLength1;
            }
            else
            {
                dWeldTh = fillerData.dDiagGussetWeldTh2;
                dWeldLength = fillerData.dWeldLength2;
            }

            // calculate weld length for bolt pattern configurations
            if (BoltPattern.nv != 0 && BoltPattern.nh != 0)
            {
                // When the bolt pattern has both a nonzero nv and a nonzero nh, the filler weld
                // length is discarded and replaced by the sum of the intermediate row distances,
                // e.g. rows of 75 and 75 give a weld length of 150.
                dWeldLength = 0;
                for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
                {
                    dWeldLength += BoltPattern.IntermedDistRows[i];
                }
            }

            int nNumOfWeldSides = 1;

            // -1 marks that no combi-welding result was found; it stays -1 when no created object
            // carries the "Weld" role.
            int nAddWeldCombiWeld = -1;            

            double[] dPlatesThickness = new double[2];
            double[] dPlatesFu = new double[2];

            // Only the first created object whose role name is "Weld" is inspected; the loop stops
            // there, so any later weld objects have no effect.
            for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
            {
                if (m_joint.CreatedObjects[i].RoleObject.Name.ToString() == "Weld")
                {
                    // for weld with name Weld check if combiwelding is used
                    nAddWeldCombiWeld = ((IWeld)m_joint.CreatedObjects[i]).IsCombiWelding();
                    break;
                }
            }
            // Any IsCombiWelding result other than -1 counts the weld as two-sided, which halves
            // the load per weld line in the check.
            if (nAddWeldCombiWeld != -1)
            {
                nNumOfWeldSides = 2;
            }

            dPlatesThickness[0] = fillerData.dPlateThickness;
            // Index 0 is the gusset plate and index 1 the brace. A rotated brace contributes its
            // web thickness tw, otherwise its flange thickness tf, for example tf = 12 for an
            // unrotated brace.
            dPlatesThickness[1] = bDiagIsRotated == true ? m_ProfilesData[nDiagIndex].tw : m_ProfilesData[nDiagIndex].tf;

            dPlatesFu[0] = m_PlateMaterial.Fu;
            dPlatesFu[1] = m_ProfilesData[nDiagIndex].Material.Fu;

            if (1 == nDiagIndex)
            {
                // The chapter is opened on Report before the check object is built with Report, so
                // the check output falls under this brace's heading.
                Report.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld1"]);
            }
            else
            {
                Report.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld2"]);
            }

            WeldStrengthCheck WeldsCheck = new WeldStrengthCheck(NAJoints.DoubleGusset, new UnitsManager(m_joint.Units),
                                                            Report, m_NAStandard, m_DesignSystem, dWeldLength, dWeldTh,
                                                            m_dfFEXX, nNumOfWeldSides,
                                                            dPlatesThickness, dPlatesFu,
                                                            false);

            // A gusset layout flag of 2 counts two identical connected objects; any other value
            // counts one.
            WeldsCheck.NumberOfIdenticalConnObjs = fillerData.nGussetPlCentered == 2 ? 2 : 1;
            // The weld joins one brace, a member with a force of its own.
            WeldsCheck.NumberOfIdenticalConnObjsAdditional = 1;

            WeldsCheck.WeldThicknessAdditional = dWeldTh;
            WeldsCheck.WeldLengthAdditional = dWeldLength;
            if (1 == nDiagIndex)
            {
                // Only the magnitude of the axial force is checked, so tension and compression of
                // the same size give the same result.
                eStatus = WeldsCheck.Check(Math.Abs(m_dfP1[nTorsorsIndex])) == CheckState.OK ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                eStatus = WeldsCheck.Check(Math.Abs(m_dfP2[nTorsorsIndex])) == CheckState.OK ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }

            // The weld size is recorded only for load case 0, so repeating the check for further
            // load cases adds no extra entries to m_WeldsThickness.
            if (nTorsorsIndex == 0)
            {
                if (1 == nDiagIndex)
                {
                    m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_GussetBraceWeld1"], Thickness = dWeldTh });
                }
                else
                {
                    m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_GussetBraceWeld2"], Thickness = dWeldTh });
                }
            }
            return eStatus;
        }
        /// <summary>
        /// Presizes the brace-to-gusset weld for brace nDiagIndex. It first estimates a required
        /// size from the axial force, then tries sizes in a loop until WeldStrengthCheck passes or
        /// ten trials are used. It stores the chosen size in the joint parameter and in fillerData,
        /// and copies the last trial chapter into Report. The weld length here comes from the
        /// filler data only; the bolt pattern is not used for it.
        /// </summary>
        private eJointStatus presizeWeldAtBrace(ref JointFillerData fillerData,
                                                JointDesignReport Report,
                                                RectangularBoltPattern BoltPattern,
                                                int nTorsorsIndex,
                                                int nDiagIndex)
        {
            // Starting at CHECK makes the sizing loop below run at least once.
            eJointStatus eStatus = eJointStatus.eJointStatus_CHECK;

            bool bDiagIsRotated = false;
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[nDiagIndex], (IBeam)m_joint.InputObjects[0], out bDiagIsRotated, true);

            double dWeldTh;
            if (1 == nDiagIndex)
            {
                dWeldTh = fillerData.dDiagGussetWeldTh1;
            }
            else
            {
                dWeldTh = fillerData.dDiagGussetWeldTh2;
            }
            // The user's starting size is kept so it can be restored when no trial size passes.
            double dWELD_NEW = dWeldTh;

            double dWeldLength;
            if (1 == nDiagIndex)
            {
                dWeldLength = fillerData.dWeldLength1;
            }
            else
            {
                dWeldLength = fillerData.dWeldLength2;
            }

            int nNumOfWeldSides = 1;

            double[] dPlatesThickness = new double[2];
            double[] dPlatesFu = new double[2];

            dPlatesThickness[0] = fillerData.dPlateThickness;
            dPlatesThickness[1] = bDiagIsRotated == true ? m_ProfilesData[nDiagIndex].tw : m_ProfilesData[nDiagIndex].tf;

            dPlatesFu[0] = m_PlateMaterial.Fu;
            dPlatesFu[1] = m_ProfilesData[nDiagIndex].Material.Fu;

            double dAxialForce;

            if (1 == nDiagIndex)
            {
                dAxialForce = m_dfP1[nTorsorsIndex];
            }
            else
            {
                dAxialForce = m_dfP2[nTorsorsIndex];
            }

            // This closed-form estimate only gives the loop a starting point; the loop's checks
            // decide the final size.
            double dRequiredWeldTh = 0;

            if (m_NAStandard == NAStandard.LRFD)
            {
                double dPhi = 0.75;
                // LRFD estimate: t = P / (0.75 x sides x 0.6 x FEXX x cos45 x L). For example P =
                // 100, FEXX = 0.48 and L = 200 with one side give 100 / 30.55, about 3.27, in the
                // units those values carry.
                dRequiredWeldTh = (dAxialForce) / (dPhi * nNumOfWeldSides * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) * dWeldLength);
            }
            else
            {
                // AISC equation: weld resistance is increased by 50% when load is at an angle of 45 deg to the weld length 
                double dSin45 = 2;
                // Non-LRFD estimate: the same form without phi, with the denominator divided by
                // dSin45, so the result is twice what the same denominator would give undivided.
                dRequiredWeldTh = (dAxialForce) / (nNumOfWeldSides * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) * dWeldLength / dSin45);
            }

            // The estimate can only raise the starting size, never lower it below the user's
            // value.
            if (dWeldTh < dRequiredWeldTh)
            {
                dWeldTh = dRequiredWeldTh;
            }

            // nSafety limits the search to ten trials, so the size rises by at most ten increments
            // above the starting value.
            int nSafety = 0;

            // Trial chapters go to a throwaway report so that failed attempts never appear in
            // Report; only the last chapter is copied over at the end.
            JointDesignReport tempReport = new JointDesignReport(new UnitsManager(m_joint.Units));
            tempReport.Name = Prompts.Instance["CurrentReport"];
            tempReport.AddLoadCase("");

            while (eStatus != eJointStatus.eJointStatus_OK && nSafety < 10)
            {
                if (1 == nDiagIndex)
                {
                    tempReport.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld1"]);
                }
                else
                {
                    tempReport.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld2"]);
                }
                // Capacity values are cleared before each trial so that no figures carry over from
                // the previous attempt.
                tempReport.ConnectionCapacity.resetValues();

                WeldStrengthCheck WeldsCheck = new WeldStrengthCheck(NAJoints.DoubleGusset, new UnitsManager(m_joint.Units),
                                                                tempReport, m_NAStandard, m_DesignSystem, dWeldLength, dWeldTh,
                                                                m_dfFEXX, nNumOfWeldSides,
                                                                dPlatesThickness, dPlatesFu,
                                                                false);

                WeldsCheck.NumberOfIdenticalConnObjs = fillerData.nGussetPlCentered == 2 ? 2 : 1;
                WeldsCheck.NumberOfIdenticalConnObjsAdditional = 1;
                WeldsCheck.WeldThicknessAdditional = dWeldTh;
                WeldsCheck.WeldLengthAdditional = dWeldLength;

                // Each trial passes only if the whole weld check succeeds for the absolute axial
                // force.
                eStatus = WeldsCheck.Check(Math.Abs(dAxialForce)) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                if (eStatus != eJointStatus.eJointStatus_OK)
                {
                    // increase fillet weld size as specified in AISC J2.2b
                    if (m_DesignSystem == DesignSystem.ELMetric)
                    {
                        // In the metric system the size grows by 1 per failed trial.
                        dWeldTh += 1;
                    }
                    else
                    {
                        // Otherwise the step is 1/16 inch expressed in millimetres, 25.4 / 16 =
                        // 1.5875.
                        dWeldTh += 1.0 / 16.0 * 25.4;        // Code Digest second option
                    }
                }
                nSafety++;
            }

            // restore the initial weld size when no good fillet weld size is identified in the loop above
            if (eStatus != eJointStatus.eJointStatus_OK)
            {
                // assign the initial weld size to joint param and to module property for the weld on the bracing profile
                if (1 == nDiagIndex)
                {
                    // No trial passed, so the joint parameter and fillerData get back the starting
                    // size.
                    m_joint.SetJointParam(dWELD_NEW, "Diag1GussetWeldTh");
                    fillerData.dDiagGussetWeldTh1 = dWELD_NEW;
                }
                else
                {
                    m_joint.SetJointParam(dWELD_NEW, "Diag2GussetWeldTh");
                    fillerData.dDiagGussetWeldTh2 = dWELD_NEW;
                }
                // Resetting dWeldTh makes the size recorded in m_WeldsThickness below the restored
                // value rather than the last failed trial.
                dWeldTh = dWELD_NEW;

                // check the capacity again with a new temporary report
                tempReport = new JointDesignReport(new UnitsManager(m_joint.Units));
                tempReport.Name = Prompts.Instance["CurrentReport"];
                tempReport.AddLoadCase("");

                if (1 == nDiagIndex)
                {
                    tempReport.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld1"]);
                }
                else
                {
                    tempReport.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld2"]);
                }
                tempReport.ConnectionCapacity.resetValues();

                // The size read from fillerData here equals dWELD_NEW, because it was just written
                // back above.
                WeldStrengthCheck CheckWeldSecond = new WeldStrengthCheck(NAJoints.DoubleGusset,
                                                            new UnitsManager(m_joint.Units),
                                                            tempReport,
                                                            m_NAStandard, m_DesignSystem,
                                                            dWeldLength, nDiagIndex == 1 ? fillerData.dDiagGussetWeldTh1 : fillerData.dDiagGussetWeldTh2,
                                                            m_dfFEXX, nNumOfWeldSides,
                                                            dPlatesThickness, dPlatesFu,
                                                            false);

                CheckWeldSecond.NumberOfIdenticalConnObjs = fillerData.nGussetPlCentered == 2 ? 2 : 1;
                CheckWeldSecond.NumberOfIdenticalConnObjsAdditional = 1;
                CheckWeldSecond.WeldThicknessAdditional = nDiagIndex == 1 ? fillerData.dDiagGussetWeldTh1 :
                                                                             fillerData.dDiagGussetWeldTh2;
                CheckWeldSecond.WeldLengthAdditional = dWeldLength;

                // The re-check result is what the method returns, so it can still be CHECK.
                eStatus = CheckWeldSecond.Check(Math.Abs(dAxialForce)) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                // assign weld size to joint param and to module property for the weld on the bracing profile
                if (1 == nDiagIndex)
                {
                    m_joint.SetJointParam(dWeldTh, "Diag1GussetWeldTh");
                    fillerData.dDiagGussetWeldTh1 = dWeldTh;
                }
                else
                {
                    m_joint.SetJointParam(dWeldTh, "Diag2GussetWeldTh");
                    fillerData.dDiagGussetWeldTh2 = dWeldTh;
                }
            }

            // set necessary data for printing the TMP
            Report.ConnectionCapacity.setNecessaryValuesFrom(tempReport.ConnectionCapacity);
            // A chapter with the same heading is added to Report, and its slot is then overwritten
            // with the final chapter of the temporary report.
            if (1 == nDiagIndex)
            {
                Report.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld1"]);
            }
            else
            {
                Report.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld2"]);
            }
            // take the report chapter from the temp report
            Report.Chapter[Report.Chapter.Length - 1] = tempReport.Chapter[tempReport.Chapter.Length - 1];

            // As in the check method, only load case 0 records the size, here the value that was
            // finally kept.
            if (nTorsorsIndex == 0)
            {
                if (1 == nDiagIndex)
                {
                    m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_GussetBraceWeld1"], Thickness = dWeldTh });
                }
                else
                {
                    m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_GussetBraceWeld2"], Thickness = dWeldTh });
                }
            }
            return eStatus;
        }
        /// <summary>
        /// Checks the bolts that fasten the gusset end plate to the column for load case
        /// nTorsorsIndex, using the current bolt pattern and sizes. It returns the combined outcome
        /// of the bolt condition checks and the bearing check.
        /// </summary>
        private eJointStatus checkBoltsOnColumn(JointFillerData fillerData,
                                                JointDesignReport Report,
                                                RectangularBoltPattern BoltPattern,
                                                double dLeftOffset,
                                                double dRightOffset,
                                                double dAngleThickness,
                                                int nTorsorsIndex)
        {
            double[] dBolttedPlatesThicknesses = { 0, 0 };    // end plate thickness + web of the column profile
            double[] dBolttedPlatesFu = { 0, 0 };             

            // check if gusset plate is welded to the web or to the flange
            // when gusset plate is welded to the web -> assign the tf thcikness
            // otherwise tw
            dBolttedPlatesFu[0] = m_PlateMaterial.Fu;
            // Index 0 is the end plate, index 1 the column part it bears on; both use their
            // material Fu.
            dBolttedPlatesFu[1] = m_ProfilesData[0].Material.Fu;

            // The end plate thickness comes from the Pg9 thickness in the filler data.
            dBolttedPlatesThicknesses[0] = fillerData.dThicknessPg9;

            // the housing column must be created first
            bool bIsRotated;
            // Both rotation flags compare the column (input 0) with input 1; their combination
            // picks the column thickness below.
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bIsRotated, true);
            
            bool bIsColumn90Rotated;
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bIsColumn90Rotated, true);

            // When the column is not rotated, its flange thickness tf is the bolted part; in the
            // remaining case its web thickness tw is used.
            if (bIsRotated == false && bIsColumn90Rotated == false)     // WEB WELDED, FLANGE ATTACHED TO END PLATE       
            {
                dBolttedPlatesThicknesses[1] = m_ProfilesData[0].tf;
            }
            else if (bIsRotated == false && bIsColumn90Rotated == true)    // WEB WELDED , TRANSVERSE STIFF. ATTACHED TO THE END PLATE
            {
                dBolttedPlatesThicknesses[1] = m_ProfilesData[0].tf;
            }
            else                                                        // FLANGE WELDED, WEB ATTACHED TO END PLATE
            {
                dBolttedPlatesThicknesses[1] = m_ProfilesData[0].tw;
            }

            // get the new bolt gages of double gusset for bolts on column flange
            double dHowWayForGage;

            int nColHousedRow, nColHousedBolt;

            // Gage and housed-row data are computed for the current pattern before the check
            // object is built.
            computeBoltData4ColumnFlange_BeamSituation(BoltPattern,
                                                       out dHowWayForGage, out nColHousedRow,
                                                       out nColHousedBolt);

            // initialize the bolt capacity check properties 
            BoltStrengthCheck BoltsCheck = new BoltStrengthCheck(NAJoints.DoubleGusset,
                                                        new UnitsManager(m_joint.Units),
                                                        Report,
                                                        m_NAStandard, m_DesignSystem,
                                                        BoltPattern, dBolttedPlatesFu,
                                                        dBolttedPlatesThicknesses, true, 0);
            
            // the below properties are used to identify the fasteners when more than one objects are connected at
            // member's bolt connection
            BoltsCheck.BoltCheckingOnAdditionalObject = true;
            // A single connected object is declared and all vertical and horizontal bolt offsets
            // are zeroed for both sides.
            BoltsCheck.NumberOfIdenticalConnObjs = 1;
            BoltsCheck.BoltVerticalTopOffset[0] = 0;
            BoltsCheck.BoltVerticalTopOffset[1] = 0;
            BoltsCheck.BoltHorizontalLeftOffset[0] = 0;
            BoltsCheck.BoltHorizontalLeftOffset[1] = 0;

            // The thread condition, bolt standard and bolt material feed the bolt capacity lookups
            // of the check.
            BoltsCheck.ThreadCondition = m_BoltThreadCondition;
            BoltsCheck.BoltStandard = fillerData.sBoltsStandard;
            BoltsCheck.BoltMaterial = fillerData.sBoltsMaterial;

            // Both checks always run, because the two statuses are joined with a bitwise OR rather
            // than a short-circuit operator.
            return
                (BoltsCheck.VerifyConditions() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK) |
                (BoltsCheck.BoltBearingVerification(m_dfV[nTorsorsIndex], 0,
                                                    m_dfH[nTorsorsIndex], m_dfV[nTorsorsIndex],
                                                    m_dfV[nTorsorsIndex]) == CheckState.OK ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK);
        }
        /// <summary>
        /// Presizes the column end plate bolts by stepping through available bolt diameters. The
        /// loop rebuilds the bolt pattern from fillerData, checks it, and on failure asks for the
        /// next available diameter and writes it to the joint parameter and fillerData. If none
        /// passes, the user's diameter is restored and checked once more; Report receives the last
        /// chapter of the temporary report.
        /// </summary>
        private eJointStatus presizeBoltsOnColumn(ref JointFillerData fillerData,
                                                 JointDesignReport Report,
                                                 ref RectangularBoltPattern BoltPattern,
                                                 ref double dLeftOffset,
                                                 ref double dRightOffset,
                                                 int nTorsorsIndex)
        {
            eJointStatus eStatus = eJointStatus.eJointStatus_CHECK;
            // The bolt standard, set, material and starting diameter are captured once; the
            // diameter is needed to restore the user's value.
            string sBoltStandard = fillerData.sBoltsStandard;
            string sBoltSet = fillerData.sBoltsSet;
            string sBoltMaterial = fillerData.sBoltsMaterial;
            double dBoltDiameter = fillerData.dBoltsDiameter;
            double[] dBolttedPlatesThicknesses = new double[2];         // end plate thickness + the web of the column profile
            double[] dBolttedPlatesFu = new double[2];

            // check if gusset plate is welded to the web or to the flange
            // when gusset plate is welded to the web -> assign the tf thcikness
            // otherwise tw

            dBolttedPlatesFu[0] = m_PlateMaterial.Fu;
            dBolttedPlatesFu[1] = m_ProfilesData[0].Material.Fu;

            // the housing column must be created first
            bool bIsRotated;
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bIsRotated, true);
          
            bool bIsColumn90Rotated;
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bIsColumn90Rotated, true);

            if (bIsRotated == false && bIsColumn90Rotated == false)     // WEB WELDED, FLANGE ATTACHED TO END PLATE       
            {
                dBolttedPlatesThicknesses[1] = m_ProfilesData[0].tf;
            }
            else if (bIsRotated == false && bIsColumn90Rotated == true)    // WEB WELDED , TRANSVERSE STIFF. ATTACHED TO THE END PLATE
            {
                dBolttedPlatesThicknesses[1] = m_ProfilesData[0].tf;
            }
            else                                                        // FLANGE WELDED, WEB ATTACHED TO END PLATE
            {
                dBolttedPlatesThicknesses[1] = m_ProfilesData[0].tw;
            }

            // getNextAvailableBoltDiameter writes this flag through its out parameter; the loop
            // stops when it comes back false, as well as when the check passes.
            bool bUseStandardDiameters = true;

            JointDesignReport tempReport = new JointDesignReport(new UnitsManager(m_joint.Units));
            tempReport.Name = Prompts.Instance["CurrentReport"];
            tempReport.AddLoadCase("");

            while (eStatus != eJointStatus.eJointStatus_OK && bUseStandardDiameters == true)
            {
                // Each trial opens its own chapter in the temporary report, so only the last one
                // is copied to Report.
                tempReport.AddChapter(Prompts.Instance["JCheck_ColumnEp2"]);
                tempReport.ConnectionCapacity.resetValues();

                // The pattern and the left and right offsets are rebuilt from fillerData on every
                // pass, so a diameter written to fillerData on the previous pass takes effect
                // here.
                getBoltPatternOnColumn_PlateConnection(ref fillerData, out BoltPattern, false, out dLeftOffset, out dRightOffset);

                // The end plate thickness is read again after the pattern call, because fillerData
                // is passed to it by ref.
                dBolttedPlatesThicknesses[0] = fillerData.dThicknessPg9;

                double dHowWayForGage;

                int nColHousedRow, nColHousedBolt;

                computeBoltData4ColumnFlange_BeamSituation(BoltPattern,
                                                                  out dHowWayForGage, out nColHousedRow,
                                                                  out nColHousedBolt);

                BoltStrengthCheck BoltsCheck = new BoltStrengthCheck(NAJoints.DoubleGusset,
                                                            new UnitsManager(m_joint.Units),
                                                            tempReport,
                                                            m_NAStandard, m_DesignSystem,
                                                            BoltPattern, dBolttedPlatesFu,
                                                            dBolttedPlatesThicknesses, true, 0);
                BoltsCheck.BoltCheckingOnAdditionalObject = true;
                BoltsCheck.NumberOfIdenticalConnObjs = 1;
                // UsedForChecking is cleared during presizing, unlike the plain check method,
                // which does not set it.
                BoltsCheck.UsedForChecking = false;
                BoltsCheck.BoltVerticalTopOffset[0] = 0;
                BoltsCheck.BoltVerticalTopOffset[1] = 0;
                BoltsCheck.BoltHorizontalLeftOffset[0] = 0;
                BoltsCheck.BoltHorizontalLeftOffset[1] = 0;

                BoltsCheck.ThreadCondition = m_BoltThreadCondition;
                BoltsCheck.BoltStandard = sBoltStandard;
                BoltsCheck.BoltMaterial = sBoltMaterial;

                // The condition checks set the status, and the bearing result is then ORed in.
                eStatus = BoltsCheck.VerifyConditions() == CheckState.OK ? 
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                eStatus |=  BoltsCheck.BoltBearingVerification(m_dfV[nTorsorsIndex], 0,
                                                                               m_dfH[nTorsorsIndex], m_dfV[nTorsorsIndex],
                                                                               m_dfV[nTorsorsIndex]) == CheckState.OK ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;  

                // assign new diameter with AST Db if the check is not valid
                if (eStatus != eJointStatus.eJointStatus_OK)
                {
                    // The next diameter is requested from the diameter in fillerData, which is the
                    // one just tested.
                    double dCurrentBoltDiameter = fillerData.dBoltsDiameter;
                    BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(sBoltStandard, sBoltSet,
                                                                                                sBoltMaterial, dCurrentBoltDiameter, out bUseStandardDiameters);

                    // set the new bolt param
                    m_joint.SetJointParam(BoltPattern.BoltDiameter, "BoltsDiameter");
                    // Writing the new diameter into fillerData is what changes the pattern on the
                    // next pass, since BoltPattern is rebuilt from fillerData.
                    fillerData.dBoltsDiameter = BoltPattern.BoltDiameter;
                }              
            }

            // no suitable bolt diameter found: restore the initial diameter and check it again
            if (eStatus != eJointStatus.eJointStatus_OK)
            {
                // set back the diameter given by the user as it was not in the checking procedure
                m_joint.SetJointParam(dBoltDiameter, "BoltsDiameter");
                // The user's starting diameter is restored before the final re-check of the
                // original configuration.
                fillerData.dBoltsDiameter = dBoltDiameter;


                tempReport.AddChapter(Prompts.Instance["JCheck_ColumnEp2"]);
                tempReport.ConnectionCapacity.resetValues();

                // The pattern is rebuilt with the restored diameter, so the re-check and the
                // returned BoltPattern reflect it.
                getBoltPatternOnColumn_PlateConnection(ref fillerData, out BoltPattern, false, out dLeftOffset, out dRightOffset);

                dBolttedPlatesThicknesses[0] = fillerData.dThicknessPg9;

                double dHowWayForGage;

                int nColHousedRow, nColHousedBolt;

                computeBoltData4ColumnFlange_BeamSituation(BoltPattern,
                                                                  out dHowWayForGage, out nColHousedRow,
                                                                  out nColHousedBolt);

                BoltStrengthCheck BoltsCheck = new BoltStrengthCheck(NAJoints.DoubleGusset,
                                                            new UnitsManager(m_joint.Units),
                                                            tempReport,
                                                            m_NAStandard, m_DesignSystem,
                                                            BoltPattern, dBolttedPlatesFu,
                                                            dBolttedPlatesThicknesses, true, 0);

                BoltsCheck.BoltCheckingOnAdditionalObject = true;
                BoltsCheck.NumberOfIdenticalConnObjs = 1;
                BoltsCheck.UsedForChecking = false;
                BoltsCheck.BoltVerticalTopOffset[0] = 0;
                BoltsCheck.BoltVerticalTopOffset[1] = 0;
                BoltsCheck.BoltHorizontalLeftOffset[0] = 0;
                BoltsCheck.BoltHorizontalLeftOffset[1] = 0;

                BoltsCheck.ThreadCondition = m_BoltThreadCondition;
                BoltsCheck.BoltStandard = sBoltStandard;
                BoltsCheck.BoltMaterial = sBoltMaterial;

                eStatus = BoltsCheck.VerifyConditions() == CheckState.OK ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                eStatus |= BoltsCheck.BoltBearingVerification(m_dfV[nTorsorsIndex], 0,
                                                                               m_dfH[nTorsorsIndex], m_dfV[nTorsorsIndex],
                                                                               m_dfV[nTorsorsIndex]) == CheckState.OK ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                // the new bolt diameter found with presize is set with the checks performed with Astor DB
                fillerData.dBoltsDiameter = BoltPattern.BoltDiameter;
                // On success, the diameter that passed is kept in both the joint parameter and
                // fillerData.
                m_joint.SetJointParam(fillerData.dBoltsDiameter, "BoltsDiameter");
            }

            // set necessary data to print the final report
            Report.ConnectionCapacity.setNecessaryValuesFrom(tempReport.ConnectionCapacity);
            // A chapter is added to Report and then replaced with the temporary report's final
            // chapter, the passing trial or the re-check.
            Report.AddChapter(Prompts.Instance["JCheck_ColumnEp2"]);

            // take the report chapter from the temp report
            Report.Chapter[Report.Chapter.Length - 1] = tempReport.Chapter[tempReport.Chapter.Length - 1];

            return eStatus;
        }
        /// <summary>
        /// Presizes the fillet weld of the gusset, or of its end plate, on the column. It derives
        /// the weld length and connected thicknesses, estimates a required size from combined
        /// elastic stresses, then raises the size until the minimum size, maximum size and elastic
        /// strength checks all pass, or ten trials are used. The result goes to the
        /// "BeamGussetWeldTh" parameter and to fillerData.
        /// </summary>
        private eJointStatus presizeWeldOnColumn(ref JointFillerData fillerData,
                                                 JointDesignReport Report,
                                                 bool bMemberConnection,
                                                 int nTorsorsIndex)
        {
            eJointStatus eStatus = eJointStatus.eJointStatus_CHECK;

            double dWeldLength;

            double dPlateThickness = fillerData.dPlateThickness;
            // By default the weld runs along the gusset length at the column, and the gusset plate
            // is the welded plate.
            dWeldLength = m_dGussetLengthAtColumn;

            double dFilletWeldTh;

            // Both branches read the same size, so bMemberConnection only changes the report
            // heading below.
            if (bMemberConnection)
                dFilletWeldTh = fillerData.dBeamGussetWeldTh;
            else
                dFilletWeldTh = fillerData.dBeamGussetWeldTh;

            // The starting size is kept so it can be restored when no trial size passes.
            double dInitialWeldTh = fillerData.dBeamGussetWeldTh;

            // When a Pg9 end plate is created, the end plate thickness becomes the welded plate
            // thickness.
            if (fillerData.nCreateEndPlatePg9 == 1)
            {
                dPlateThickness = fillerData.dThicknessPg9;

                // Layout 1 welds along the plate height, and layout 2 along the gusset length plus
                // both offsets, e.g. 400 + 25 + 25 = 450. Any other layout keeps the gusset
                // length.
                if (fillerData.nHeightLayoutPg9 == 1)
                {
                    dWeldLength = fillerData.dHeightPg9;
                }
                else if (fillerData.nHeightLayoutPg9 == 2)
                {
                    dWeldLength = m_dGussetLengthAtColumn + fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;
                }
            }

            bool bIsRotated;
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[0], (IBeam)m_joint.InputObjects[1], out bIsRotated, true);
          
            double dColumnWeb;
            // An unrotated column gives its flange thickness tf as the welded part, a rotated one
            // its web thickness tw.
            if (bIsRotated == false)
            {
                dColumnWeb = m_ProfilesData[0].tf;
            }
            else
            {
                dColumnWeb = m_ProfilesData[0].tw;
            }

            // check if gusset plate is welded to the web or to the flange, requires different gusset weld size
            // computation

            // prepare required checking data
            int nNumOfWeldSides = 2;
            // A gusset layout flag of 2 counts two identical welded objects; this divides every
            // stress below.
            int dAdditionalNumberOfIdenticalConnObjs = fillerData.nGussetPlCentered == 2 ? 2 : 1;

            double[] dPlatesThickness = new double[2];
            double[] dPlatesFu = new double[2];

            dPlatesThickness[0] = dPlateThickness;
            dPlatesThickness[1] = dColumnWeb;

            dPlatesFu[0] = m_PlateMaterial.Fu;
            dPlatesFu[1] = m_ProfilesData[0].Material.Fu;

            // dIw is the weld line's second moment of area, t x L^3 / 12; for example t = 6 and L
            // = 300 give 6 x 27,000,000 / 12 = 13,500,000.
            double dIw = dFilletWeldTh * Math.Pow(dWeldLength, 3) / 12;
            // The horizontal and vertical forces are spread evenly over all weld lines of all
            // identical objects; the vertical stress takes the opposite sign of m_dfV.
            double dTauH = m_dfH[nTorsorsIndex] / (dAdditionalNumberOfIdenticalConnObjs * nNumOfWeldSides * dWeldLength * dFilletWeldTh);
            double dTauV = -m_dfV[nTorsorsIndex] / (dAdditionalNumberOfIdenticalConnObjs * nNumOfWeldSides * dWeldLength * dFilletWeldTh);
            double dTauM = 1000 * m_dfM[nTorsorsIndex] / (dAdditionalNumberOfIdenticalConnObjs * nNumOfWeldSides * dIw) * 0.5 * dWeldLength;

            // The horizontal and moment stresses add directly and are combined with the vertical
            // stress as a vector sum.
            double dTotalStress = Math.Pow(Math.Pow(dTauH + dTauM, 2) + Math.Pow(dTauV, 2), 0.5);

            double dRequiredWeldTh = 0;

            if (m_NAStandard == NAStandard.LRFD)
            {
                double dPhi = 0.75;
                // The required size uses the same form as the brace weld estimate, with two weld
                // sides and the combined stress in place of the axial force.
                dRequiredWeldTh = (dTotalStress) / (dPhi * nNumOfWeldSides * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) * dWeldLength);
            }
            else
            {
                // AISC equation: weld resistance is increased by 50% when load is at an angle of 45 deg to the weld length 
                double dSin45 = 2;
                dRequiredWeldTh = (dTotalStress) / (nNumOfWeldSides * 0.6 * m_dfFEXX * Math.Cos(45.0 * Math.PI / 180.0) * dWeldLength / dSin45);
            }

            // The estimate can only raise the starting size, never lower it.
            if (dFilletWeldTh < dRequiredWeldTh)
            {
                dFilletWeldTh = dRequiredWeldTh;
            }

            // nSafety limits the search to ten trials.
            int nSafety = 0;

            JointDesignReport tempReport = new JointDesignReport(new UnitsManager(m_joint.Units));
            tempReport.Name = Prompts.Instance["CurrentReport"];
            tempReport.AddLoadCase("");

            // A member connection uses the end plate heading for the report chapter; otherwise the
            // gusset-on-column heading is used.
            string sFilletWeldDescription = Prompts.Instance["JCheck_WeldOnColumnGusset"];
            if (bMemberConnection)
            {
                sFilletWeldDescription = Prompts.Instance["JCheck_ColumnEp2"];
            }

            // Each trial opens a new chapter in the same temporary report; only the final one is
            // copied to Report.
            while (eStatus != eJointStatus.eJointStatus_OK && nSafety < 10)
            {
                tempReport.AddChapter(sFilletWeldDescription);
                tempReport.ConnectionCapacity.resetValues();

                WeldStrengthCheck WeldsCheck8 = new WeldStrengthCheck(NAJoints.DoubleGusset,
                                                                new UnitsManager(m_joint.Units),
                                                                tempReport,
                                                                m_NAStandard, m_DesignSystem,
                                                                dWeldLength, dFilletWeldTh,
                                                                m_dfFEXX, nNumOfWeldSides,
                                                                dPlatesThickness, dPlatesFu,
                                                                false);

                WeldsCheck8.NumberOfIdenticalConnObjs = dAdditionalNumberOfIdenticalConnObjs;

                // A trial passes only when the minimum size, maximum size and elastic strength
                // checks all succeed; all three run each time.
                eStatus = WeldsCheck8.CheckMinWeldSize() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                eStatus |= WeldsCheck8.CheckMaxWeldSize() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                eStatus |= WeldsCheck8.CheckWeldStrength_ElasticMethod_Bracing(m_dfH[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfM[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                
                if (eStatus != eJointStatus.eJointStatus_OK)
                {
                    // increase fillet weld size as specified in AISC J2.2b
                    if (m_DesignSystem == DesignSystem.ELMetric)
                    {
                        // In the metric system the size grows by 1 per failed trial.
                        dFilletWeldTh += 1;
                    }
                    else
                    {
                        // Otherwise the step is 1/16 inch expressed in millimetres, 1.5875.
                        dFilletWeldTh += 1.0 / 16.0 * 25.4;        // Code Digest second option
                    }
                }                
                nSafety++;
            }

            // restore the initial weld size when no good fillet weld size is identified in the loop above
            if (eStatus != eJointStatus.eJointStatus_OK)
            {
                // assign the initial weld size to joint param and to module property
                m_joint.SetJointParam(dInitialWeldTh, "BeamGussetWeldTh");
                // No trial passed, so the joint parameter and fillerData get back the starting
                // size before the re-check.
                fillerData.dBeamGussetWeldTh = dInitialWeldTh;
                dFilletWeldTh = dInitialWeldTh;

                // check the capacity again with the temporary report
                tempReport.AddChapter(sFilletWeldDescription);

                // The same temporary report is reused here, so earlier trial chapters stay in it,
                // but only this last chapter reaches Report.
                tempReport.ConnectionCapacity.resetValues();

                WeldStrengthCheck CheckWeldSecond = new WeldStrengthCheck(NAJoints.DoubleGusset,
                                                            new UnitsManager(m_joint.Units),
                                                            tempReport,
                                                            m_NAStandard, m_DesignSystem,
                                                            dWeldLength, dFilletWeldTh,
                                                            m_dfFEXX, nNumOfWeldSides,
                                                            dPlatesThickness, dPlatesFu,
                                                            false);


                CheckWeldSecond.NumberOfIdenticalConnObjs = dAdditionalNumberOfIdenticalConnObjs;
                eStatus = CheckWeldSecond.CheckMinWeldSize() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                eStatus |= CheckWeldSecond.CheckMaxWeldSize() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                // The re-check result is what the method returns, so it can still be CHECK.
                eStatus |= CheckWeldSecond.CheckWeldStrength_ElasticMethod_Bracing(m_dfH[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfM[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                // assign weld size to joint param and to module property
                m_joint.SetJointParam(dFilletWeldTh, "BeamGussetWeldTh");
                // On success, the passing size is kept in both the joint parameter and fillerData.
                fillerData.dBeamGussetWeldTh = dFilletWeldTh;
            }

            // set necessary data to print the final report
            Report.ConnectionCapacity.setNecessaryValuesFrom(tempReport.ConnectionCapacity);
            // The chapter heading follows the member-connection choice made above.
            Report.AddChapter(sFilletWeldDescription);

            // take the report chapter from the temp report
            Report.Chapter[Report.Chapter.Length - 1] = tempReport.Chapter[tempReport.Chapter.Length - 1];

            // Only load case 0 records the size, always under the gusset-on-column heading,
            // whichever report heading was used.
            if (nTorsorsIndex == 0)
            {
                m_WeldsThickness.Add(new WeldInfo() { Name = Prompts.Instance["JCheck_WeldOnColumnGusset"], Thickness = dFilletWeldTh });
            }
            return eStatus;
        }
    }
}
