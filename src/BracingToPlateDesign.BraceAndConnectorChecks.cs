/*
 * Runs the strength checks of a brace-to-gusset-plate joint for one load case, which nTorsorsIndex
 * selects from the per-case force arrays m_dfP, m_dfV, m_dVb, m_dVc, m_dHb and m_dMb. Each method
 * reads geometry from fillerData, the joint's input objects and the bolt pattern. It then builds
 * one check object from JointDesignUtils, hands it a report and maps the returned CheckState to
 * eJointStatus. presizeWeldAtBrace also changes the brace weld thickness in both fillerData and
 * the joint parameters, trying sizes on a scratch report and copying only the final chapter into
 * the caller's report. The weld methods add to m_WeldsThickness only when nTorsorsIndex is 0.
 */
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using DSCPROFILESACCESSCOMLib;
using JointDesignUtils;
using CheckState = JointDesignUtils.CheckState;
using System;
using System.Windows.Forms;
using static NAJointDesign.BracingToPlateDesign;

namespace NAJointDesign
{
    public partial class BracingToPlateDesign : AstSTEELAUTOMATIONLib.INodeStressAppModule, AstSTEELAUTOMATIONLib.INodeStressAppAutoConnection
    {
        /// <summary>
        /// Checks the weld joining the gusset to input object 1 by the elastic method under m_dHb,
        /// m_dVb and m_dMb of the load case, with the weld length taken as the gusset width.
        /// </summary>
        private eJointStatus checkWeldOnBasePlate(JointFillerData fillerData, JointDesignReport Report, int nTorsorsIndex)
        {
            double dThicknessPlateConnectedToWeld = 0.0;
            double dWeldBasePlateGussetLength = m_dGussetWidth;
            double dWeldBasePlateGussetThickness = fillerData.dWeldBasePlateGusset;

            // Input object 1 is either a plate, whose thickness is used directly, or a beam, whose
            // flange or web thickness is chosen by the rotation test against input object 2.
            if (((IAstObjectsArr)m_joint.InputObjects)[1].IsKindOf(eClassType.kPlateClassType))
            {
                dThicknessPlateConnectedToWeld = ((IPlate)((IAstObjectsArr)m_joint.InputObjects)[1]).Thickness;
            }
            else
            {
                bool isMainBeamRotated = false;
                JointDesignUtils.Utils.isMainBeamRotated((IBeam)((IAstObjectsArr)m_joint.InputObjects)[1], (IBeam)((IAstObjectsArr)m_joint.InputObjects)[2], out isMainBeamRotated, true);
                if (!isMainBeamRotated)
                    dThicknessPlateConnectedToWeld = ((IBeam)((IAstObjectsArr)m_joint.InputObjects)[1]).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.kFlange);
                else
                    dThicknessPlateConnectedToWeld = ((IBeam)((IAstObjectsArr)m_joint.InputObjects)[1]).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.kWeb);
            }
            // An nConnectionAtMember2 value of 5 keeps 1 here; any other value, 0 included, passes
            // 2 to the weld check.
            int nConnectionWithAWF = 1;
            if (fillerData.nConnectionAtMember2 != 5)
                nConnectionWithAWF = 2;

            // Index 0 is the gusset side and index 1 the plate or beam side, and the thickness and
            // Fu entries are paired by index.
            double[] dThicknesses = new double[2];
            double[] dFus = new double[2];

            dThicknesses[0] = fillerData.dGussetThickness;
            dThicknesses[1] = dThicknessPlateConnectedToWeld;
            dFus[0] = m_PlateMaterial.Fu;
            dFus[1] = m_BasePlateMaterial.Fu;

            WeldStrengthCheck WeldCheck = new WeldStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, dWeldBasePlateGussetLength, dWeldBasePlateGussetThickness, m_dfFEXX, nConnectionWithAWF, dThicknesses, dFus, false);
            // With no member 2 connection (value 0), a centred layout (nCentered 2) counts two
            // identical welds. Otherwise the count is 1, raised to 2 for connection types above 2
            // when nNumberOfAnglesC_BB_BW_WB_M2 is 0.
            if (fillerData.nConnectionAtMember2 == 0)
                WeldCheck.NumberOfIdenticalConnObjs = fillerData.nCentered == 2 ? 2 : 1;
            else
            {
                WeldCheck.NumberOfIdenticalConnObjs = 1;
                if (fillerData.nConnectionAtMember2 > 2)
                    WeldCheck.NumberOfIdenticalConnObjs = fillerData.nNumberOfAnglesC_BB_BW_WB_M2 == 0 ? 2 : 1;
            }

            // Each sub-check maps OK to 2 and anything else to 3, so the OR below is 2 only when
            // all three pass; for example 2|3|2 is 3. All three checks run and report even when an
            // earlier one fails.
            int nStatus1 = WeldCheck.CheckMinWeldSize() == CheckState.OK ? 2 : 3;
            int nStatus2 = WeldCheck.CheckMaxWeldSize() == CheckState.OK ? 2 : 3;
            int nStatus3 = WeldCheck.CheckWeldStrength_ElasticMethod_Bracing(m_dHb[nTorsorsIndex], m_dVb[nTorsorsIndex], m_dMb[nTorsorsIndex]) == CheckState.OK ? 2 : 3;
            int nStatus = nStatus1 | nStatus2 | nStatus3;

            // Only the first load case records the weld, so the thickness list gets one entry for
            // this weld however many torsors are checked.
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo { Name = Prompts.Instance["JCheck_WeldOnBeamBasePlate"], Thickness = dWeldBasePlateGussetThickness });

            // The int 2 or 3 is cast directly to eJointStatus, so its meaning depends on the
            // numeric values of that enum's members.
            return (eJointStatus)nStatus;
        }

        /// <summary>
        /// Checks the weld between the gusset and the brace (input object 2) under the absolute
        /// axial force of the load case. The extra input objects are counted as additional
        /// identical welds.
        /// </summary>
        private eJointStatus checkWeldAtBrace(JointFillerData fillerData, JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            bool isMainBeamRotated = false;
            // Rotation of the brace relative to input object 0 decides below whether the brace web
            // or flange thickness is paired with the gusset.
            JointDesignUtils.Utils.isMainBeamRotated((IBeam)((IAstObjectsArr)m_joint.InputObjects)[2], (IBeam)((IAstObjectsArr)m_joint.InputObjects)[0], out isMainBeamRotated, true);

            double dWeldDiagonalGussetThickness = fillerData.dWeldThicknessDiagonalGusset;
            double dWeldDiagonalGussetLength = fillerData.dWeldLengthDiagonalGusset;
            // With a bolt grid in both directions, the weld length becomes the sum of the
            // intermediate row distances; rows of 50, 75 and 75 give 200. Otherwise the stored
            // diagonal gusset weld length is used.
            if (BoltPattern.nv != 0 && BoltPattern.nh != 0)
            {
                dWeldDiagonalGussetLength = 0;
                for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
                {
                    dWeldDiagonalGussetLength += BoltPattern.IntermedDistRows[i];
                }
            }
            int nConnectionWithAWF = 1;
            int nCombiTypeWelding = -1;

            // Scans the created objects for the first weld whose role name is Weld#16 or Weld#5.
            // If none is found, nCombiTypeWelding stays -1 and 1 is passed; any IsCombiWelding
            // result other than -1 passes 2.
            for (int i = 0; i < ((IAstObjectsArr)m_joint.CreatedObjects).Count; i++)
            {
                if (((IRole)((IAstObjectsArr)m_joint.CreatedObjects)[i].RoleObject).Name.ToString() == "Weld#16" ||
                    ((IRole)((IAstObjectsArr)m_joint.CreatedObjects)[i].RoleObject).Name.ToString() == "Weld#5" )
                {
                    nCombiTypeWelding = ((IWeld)((IAstObjectsArr)m_joint.CreatedObjects)[i]).IsCombiWelding();
                    break;
                }
            }
            if (nCombiTypeWelding != -1)
                nConnectionWithAWF = 2;

            ProfileData profData = new ProfileData((IBeam)((IAstObjectsArr)m_joint.InputObjects)[2]);
            double[] dThicknesses = new double[2];
            double[] dFus = new double[2];

            // dThicknesses[1] takes the brace web thickness when the brace is rotated and the
            // flange thickness otherwise.
            dThicknesses[0] = fillerData.dGussetThickness;
            dThicknesses[1] = isMainBeamRotated ? profData.tw : profData.tf;
            dFus[0] = m_PlateMaterial.Fu;
            dFus[1] = m_DiagonalMaterial.Fu;

            Report.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld"]);

            WeldStrengthCheck WeldCheck = new WeldStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, dWeldDiagonalGussetLength, dWeldDiagonalGussetThickness, m_dfFEXX, nConnectionWithAWF, dThicknesses, dFus);
            WeldCheck.NumberOfIdenticalConnObjs = fillerData.nCentered == 2 ? 2 : 1;
            // Every input object beyond the first two counts as one additional identical weld with
            // the same thickness and length; three inputs give a count of 1.
            WeldCheck.NumberOfIdenticalConnObjsAdditional = (int)((IAstObjectsArr)m_joint.InputObjects).Count - 2;
            WeldCheck.WeldThicknessAdditional = dWeldDiagonalGussetThickness;
            WeldCheck.WeldLengthAdditional = dWeldDiagonalGussetLength;

            // The force is checked as an absolute value, so a compressive -100 is checked as 100.
            eJointStatus status = WeldCheck.Check(Math.Abs(m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            // The weld's display name is read through AstCrtlDb rather than from Prompts.
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo { Name = AstCrtlDb.Instance.readUPS_PRP(89535), Thickness = dWeldDiagonalGussetThickness });

            return status;
        }

        /// <summary>
        /// Sizes the gusset-to-brace weld. It starts from the larger of the stored thickness and a
        /// closed-form estimate, then raises the size in fixed steps until the weld check passes or
        /// 10 trials are used. fillerData is passed by ref because the chosen or restored thickness
        /// is written back into it.
        /// </summary>
        private eJointStatus presizeWeldAtBrace(ref JointFillerData fillerData, JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            // Starting at CHECK makes the loop below run at least once.
            eJointStatus status = eJointStatus.eJointStatus_CHECK;

            bool isMainBeamRotated = false;
            JointDesignUtils.Utils.isMainBeamRotated((IBeam)((IAstObjectsArr)m_joint.InputObjects)[2], (IBeam)((IAstObjectsArr)m_joint.InputObjects)[0], out isMainBeamRotated, true);

            // The stored thickness is kept so it can be restored when no trial passes.
            double dInitWeldThicknessDiagonalGusset = fillerData.dWeldThicknessDiagonalGusset;

            double dWeldDiagonalGussetThickness = dInitWeldThicknessDiagonalGusset;
            double dWeldDiagonalGussetLength = fillerData.dWeldLengthDiagonalGusset;
            if (BoltPattern.nv != 0 && BoltPattern.nh != 0)
            {
                dWeldDiagonalGussetLength = 0;
                for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
                {
                    dWeldDiagonalGussetLength += BoltPattern.IntermedDistRows[i];
                }
            }
            // nConnectionWithAWF stays 1 here, while checkWeldAtBrace scans the created welds to
            // choose 1 or 2.
            int nConnectionWithAWF = 1;

            double[] dThicknesses = new double[2];
            double[] dFus = new double[2];

            ProfileData profData = new ProfileData((IBeam)((IAstObjectsArr)m_joint.InputObjects)[2]);
            dThicknesses[0] = fillerData.dGussetThickness;
            dThicknesses[1] = isMainBeamRotated ? profData.tw : profData.tf;
            dFus[0] = m_PlateMaterial.Fu;
            dFus[1] = m_DiagonalMaterial.Fu;

            double dCalcDiagonalGussetWeldThickness = 0;

            if (m_NAStandard == NAStandard.LRFD)
            {
                double dPhi = 0.75;
                // The LRFD branch divides the brace force by phi (0.75) times 0.60·FEXX times the
                // throat factor cos 45° times the weld length. For example, P = 100, FEXX = 0.48
                // and length = 200 in consistent units give 100 / (0.75·0.60·0.48·0.7071·200) ≈
                // 3.27.
                dCalcDiagonalGussetWeldThickness = m_dfP[nTorsorsIndex] / (dPhi * nConnectionWithAWF * 0.60 * m_dfFEXX * System.Math.Cos(System.Math.PI / 4) * dWeldDiagonalGussetLength);
            }
            else
            {
                double dSafetyFactor = 2;
                // This branch uses a safety factor of 2 in place of phi. The divisor is
                // 0.60·FEXX·cos 45°·length / 2, so the result is 1/0.75 times the LRFD value for
                // the same inputs.
                dCalcDiagonalGussetWeldThickness = m_dfP[nTorsorsIndex] / (nConnectionWithAWF * 0.60 * m_dfFEXX * System.Math.Cos(System.Math.PI / 4) * dWeldDiagonalGussetLength / dSafetyFactor);
            }

            // The estimate can only raise the starting size. A negative m_dfP gives a negative
            // estimate, so a compressive force leaves the stored thickness as the first trial.
            if (dWeldDiagonalGussetThickness < dCalcDiagonalGussetWeldThickness)
                dWeldDiagonalGussetThickness = dCalcDiagonalGussetWeldThickness;

            int n = 0;
            // Trials write into this scratch report, so failed attempts do not appear in the
            // caller's report.
            JointDesignReport ReportTmp = new JointDesignReport(new UnitsManager(m_joint.Units));
            ReportTmp.Name = Prompts.Instance["CurrentReport"];
            ReportTmp.AddLoadCase("");

            // The loop runs at most 10 trials. Each failed trial adds 1 mm (ELMetric) or 1/16 in
            // expressed in mm (25.4/16 = 1.5875). A start of 5 mm can therefore reach no more than
            // 14 mm in the metric case.
            while (status != eJointStatus.eJointStatus_OK && n < 10)
            {
                ReportTmp.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld"]);
                // Capacity values are reset for each trial, so figures from a failed trial do not
                // carry into the next one.
                ReportTmp.ConnectionCapacity.resetValues();
                WeldStrengthCheck WeldCheck = new WeldStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), ReportTmp, m_NAStandard, m_DesignSystem, dWeldDiagonalGussetLength, dWeldDiagonalGussetThickness, m_dfFEXX, nConnectionWithAWF, dThicknesses, dFus);
                WeldCheck.NumberOfIdenticalConnObjs = fillerData.nCentered == 2 ? 2 : 1;
                WeldCheck.NumberOfIdenticalConnObjsAdditional = (int)((IAstObjectsArr)m_joint.InputObjects).Count - 2;
                WeldCheck.WeldThicknessAdditional = dWeldDiagonalGussetThickness;
                WeldCheck.WeldLengthAdditional = dWeldDiagonalGussetLength;

                status = WeldCheck.Check(Math.Abs(m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                if (status != eJointStatus.eJointStatus_OK)
                {
                    if (m_DesignSystem == DesignSystem.ELMetric)
                        dWeldDiagonalGussetThickness += 1.0;
                    else
                        dWeldDiagonalGussetThickness += (1.0 / 16.0) * 25.4;
                }
                n++;
            }

            // When every trial fails, the joint parameter and fillerData go back to the stored
            // thickness. A fresh scratch report then rechecks that thickness, so the copied
            // chapter shows the value actually kept.
            if (status != eJointStatus.eJointStatus_OK)
            {
                m_joint.SetJointParam(dInitWeldThicknessDiagonalGusset, "WeldThicknessDiagonalGusset");
                fillerData.dWeldThicknessDiagonalGusset = dInitWeldThicknessDiagonalGusset;

                ReportTmp = new JointDesignReport(new UnitsManager(m_joint.Units));
                ReportTmp.Name = Prompts.Instance["CurrentReport"];
                ReportTmp.AddLoadCase("");
                ReportTmp.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld"]);
                ReportTmp.ConnectionCapacity.resetValues();
                WeldStrengthCheck WeldCheck = new WeldStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), ReportTmp, m_NAStandard, m_DesignSystem, dWeldDiagonalGussetLength, fillerData.dWeldThicknessDiagonalGusset, m_dfFEXX, nConnectionWithAWF, dThicknesses, dFus);
                WeldCheck.NumberOfIdenticalConnObjs = fillerData.nCentered == 2 ? 2 : 1;
                WeldCheck.NumberOfIdenticalConnObjsAdditional = (int)((IAstObjectsArr)m_joint.InputObjects).Count - 2;
                WeldCheck.WeldThicknessAdditional = fillerData.dWeldThicknessDiagonalGusset;
                WeldCheck.WeldLengthAdditional = dWeldDiagonalGussetLength;

                status = WeldCheck.Check(Math.Abs(m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                // On success, the passing thickness becomes both the joint parameter and the
                // fillerData value.
                m_joint.SetJointParam(dWeldDiagonalGussetThickness, "WeldThicknessDiagonalGusset");
                fillerData.dWeldThicknessDiagonalGusset = dWeldDiagonalGussetThickness;
            }

            // Only the capacity values and the last scratch chapter reach the caller. The chapter
            // just added to Report is overwritten by that last chapter, so Report shows only the
            // final trial or the recheck.
            Report.ConnectionCapacity.setNecessaryValuesFrom(ReportTmp.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_GussetBraceWeld"]);
            Report.Chapter[Report.Chapter.Length - 1] = ReportTmp.Chapter[ReportTmp.Chapter.Length - 1];

            // The weld list records this thickness only for the first torsor, so repeated load
            // cases do not add duplicate entries.
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo { Name = AstCrtlDb.Instance.readUPS_PRP(89535), Thickness = fillerData.dWeldThicknessDiagonalGusset });

            return status;
        }

        /// <summary>
        /// Checks brace tension for a bolted brace and gusset tension over a Whitmore-based section
        /// with stiffener buckling lengths, both under m_dfP of the load case.
        /// </summary>
        private eJointStatus checkBraceAndGusset(JointFillerData fillerData, JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            eJointStatus status = eJointStatus.eJointStatus_OK;

            ProfileData diagMemberProfData = new ProfileData((IBeam)((IAstObjectsArr)m_joint.InputObjects)[2]);
            // Input objects past the first two are counted as identical connected objects in both
            // checks.
            int nIdenticalObjectsAdditional = (int)((IAstObjectsArr)m_joint.InputObjects).Count - 2;

            // The brace tension check runs only for a bolted brace, which needs a bolt grid in
            // both directions. For a welded brace, status stays eJointStatus_OK until the gusset check.
            if (BoltPattern.nv != 0 && BoltPattern.nh != 0)
            {
                Report.AddChapter(Prompts.Instance["JCheck_BraceTensionStrength"]);
                BraceStrengthCheck BraceCheck = new BraceStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern, diagMemberProfData, m_DiagonalMaterial);
                BraceCheck.SectionalArea = diagMemberProfData.SectionalArea;
                BraceCheck.NumberOfIdenticalConnObjs = nIdenticalObjectsAdditional;
                status = BraceCheck.Check(Math.Abs(m_dfP[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }

            Report.AddChapter(Prompts.Instance["JCheck_GussetTensionStrength"]);
            GussetStrengthCheck GussetCheck = new GussetStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern, diagMemberProfData, m_PlateMaterial, fillerData.dGussetThickness);
            GussetCheck.SectionalArea = diagMemberProfData.SectionalArea;
            GussetCheck.NumberOfIdenticalConnObjs = nIdenticalObjectsAdditional;
            GussetCheck.WeldLength = fillerData.dWeldLengthDiagonalGusset;

            // Whitmore width from a 30° spread. Bolted, it is (nh-1)·sh·2·tan 30° + (nv-1)·sv, so
            // nh=3, sh=75, nv=2 and sv=75 give 173.2 + 75 ≈ 248.2. Welded, it is 2·L·tan 30° + H,
            // so L=200 and H=100 give 230.9 + 100 ≈ 330.9.
            double dTn60Cos2At60 = 0.0;
            if (BoltPattern.nv != 0 && BoltPattern.nh != 0)
                dTn60Cos2At60 = (BoltPattern.nh - 1) * BoltPattern.sh * 2 * Math.Tan((30 / 180.0) * Math.PI) + (BoltPattern.nv - 1) * BoltPattern.sv;
            else
                dTn60Cos2At60 = 2.0 * fillerData.dWeldLengthDiagonalGusset * Math.Tan(30 / 180.0 * Math.PI) + diagMemberProfData.H;

            double dTg = 0.0, dTg2 = 0.0, dTg3 = 0.0;
            double dTu = 0.0, dTu2 = 0.0, dXBar = 0.0;
            // computeGussetBucklingLengths fills the three lengths, the two stiffener widths and
            // an x-bar value that is then shifted below.
            computeGussetBucklingLengths(fillerData, dTn60Cos2At60, out dTg, out dTg2, out dTg3, out dTu, out dTu2, out dXBar);
            // x-bar grows by the first column distance plus half the span of the remaining
            // columns, less half the stiffener thickness. With columns 40 and 75, nh=3 and a 10
            // stiffener, it grows by 40 + 75 - 5 = 110. The nh guards avoid reading
            // IntermedDistCols when there are no columns.
            dXBar = dXBar + (BoltPattern.nh > 0 ? BoltPattern.IntermedDistCols[0] : 0) + (BoltPattern.nh > 1 ? ((BoltPattern.nh - 1) * BoltPattern.IntermedDistCols[1]) / 2.0 : 0) - fillerData.dStiffThickness / 2.0;
            GussetCheck.Iy_Whitmore = JointDesignUtils.Utils.getInertialMoment4Bracing(dTn60Cos2At60, dXBar, dTu, dTu2, fillerData.dGussetThickness, fillerData.dStiffThickness);

            GussetCheck.Stiff1Width = dTu;
            GussetCheck.Stiff2Width = dTu2;
            GussetCheck.StiffThickness = fillerData.dStiffThickness;
            GussetCheck.L1 = dTg;
            GussetCheck.L2 = dTg2;
            GussetCheck.L3 = dTg3;

            // This OR-combine is meant to keep an earlier brace failure. It relies on the bit
            // pattern of eJointStatus_OK and eJointStatus_CHECK.
            status |= GussetCheck.Check(m_dfP[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

            return status;
        }

        /// <summary>
        /// Checks the angles or end plate on the column side under the shear m_dVc of the load
        /// case. Thickness, connection height and material are chosen from the member 1 settings.
        /// </summary>
        private eJointStatus checkAngleOrPlateOnColumn(JointFillerData fillerData, JointDesignReport Report, RectangularBoltPattern BoltPattern, bool bWeldedAtMain, bool bEndPlate, int nTorsorsIndex)
        {
            double dTm = 0.0;

            double dH = 0.0;
            // An end plate uses its stored thickness. Angles use the flange value of a profile
            // built from the member 1 section type and size.
            if (bEndPlate)
            {
                dTm = fillerData.dThicknessPWBM1;
            }
            else
            {
                DSCPROFILESACCESSCOMLib.ProfType profType = new DSCPROFILESACCESSCOMLib.ProfType();
                profType.createProfType(fillerData.sSectionTypeC_BB_BW_WB_M1, fillerData.sSectionSizeC_BB_BW_WB_M1);
                dTm = profType.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kFlange);
            }

            // Types 3 to 5 take the height from the bolt line: both edge distances plus
            // (bolts-1)·spacing, so 40 + 40 + 2·75 = 230 for three bolts. Type 2 sums the row
            // distances of the bolt pattern. Other types use the plate layout: 0 takes the gusset
            // height, 1 the explicit height, and any other value the gusset height plus both
            // offsets.
            if (fillerData.nConnectionAtMember1 == 5 || fillerData.nConnectionAtMember1 == 4 || fillerData.nConnectionAtMember1 == 3)
                dH = fillerData.dEdgeDistance2C_BB_BW_WB_M1 + fillerData.dEdgeDistance1C_BB_BW_WB_M1 + (fillerData.nNumberOfBoltsC_BB_BW_WB_M1 - 1) * fillerData.dSpacingC_BB_BW_WB_M1;
            else if (fillerData.nConnectionAtMember1 == 2)
            {
                if (BoltPattern.IntermedDistRows.Length != 0)
                {
                    for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
                    {
                        dH += BoltPattern.IntermedDistRows[i];
                    }
                }
            }
            else
            {
                if (fillerData.nHeightLayoutPWBM1 == 0)
                    dH = m_dGussetHeight;
                else if (fillerData.nHeightLayoutPWBM1 == 1)
                    dH = fillerData.dHeightPWBM1;
                else
                    dH = m_dGussetHeight + fillerData.dHeightOffset1PWBM1 + fillerData.dHeightOffset2PWBM1;
            }

            double dFu = 0.0, dFy = 0.0;

            // End plates use the plate material and angles use the angle material, for both Fu and
            // Fy.
            dFu = bEndPlate ? m_PlateMaterial.Fu : m_AngleMaterial.Fu;
            dFy = bEndPlate ? m_PlateMaterial.Fy : m_AngleMaterial.Fy;
            double dtw = ((IBeam)((IAstObjectsArr)m_joint.InputObjects)[0]).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.kWeb);

            // A weld at the main member clears bNoCouples; otherwise it stays true.
            bool bNoCouples = true;
            if (bWeldedAtMain) bNoCouples = false;

            Report.AddSection(Prompts.Instance["JCheck_AngleOrEndPlate"]);

            AngleStrengthCheck AngleCheck = new AngleStrengthCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, dTm, dtw, bNoCouples, dH, dFu, dFy, true);
            // An end plate counts once. Angles count as a pair when nNumberOfAnglesC_BB_BW_WB_M1
            // is 0 and as one otherwise.
            if (bEndPlate)
                AngleCheck.NumberOfIdenticalConnObjs = 1;
            else
                AngleCheck.NumberOfIdenticalConnObjs = fillerData.nNumberOfAnglesC_BB_BW_WB_M1 == 0 ? 2 : 1;
            AngleCheck.UseSubSections = true;
            if (AngleCheck.Check(m_dVc[nTorsorsIndex]) != CheckState.OK)
                return eJointStatus.eJointStatus_CHECK;
            return eJointStatus.eJointStatus_OK;
        }

        /// <summary>
        /// Mirrors checkAngleOrPlateOnColumn for the member 2 side, checking the shear m_dVb, with
        /// the gusset width in place of the gusset height.
        /// </summary>
        private eJointStatus checkAngleOrPlateOnBasePlate(JointFillerData fillerData, JointDesignReport Report, RectangularBoltPattern BoltPattern, bool bWeldedAtMain, bool bEndPlate, int nTorsorsIndex)
        {
            double dTm = 0.0;

            double dH = 0.0;
            if (bEndPlate)
            {
                dTm = fillerData.dThicknessPWBM2;
            }
            else
            {
                DSCPROFILESACCESSCOMLib.ProfType profType = new DSCPROFILESACCESSCOMLib.ProfType();
                profType.createProfType(fillerData.sSectionTypeC_BB_BW_WB_M2, fillerData.sSectionSizeC_BB_BW_WB_M2);
                dTm = profType.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kFlange);
            }

            if (fillerData.nConnectionAtMember2 == 5 || fillerData.nConnectionAtMember2 == 4 || fillerData.nConnectionAtMember2 == 3)
                dH = fillerData.dEdgeDistance2C_BB_BW_WB_M2 + fillerData.dEdgeDistance1C_BB_BW_WB_M2 + (fillerData.nNumberOfBoltsC_BB_BW_WB_M2 - 1) * fillerData.dSpacingC_BB_BW_WB_M2;
            else if (fillerData.nConnectionAtMember2 == 2)
            {
                if (BoltPattern.IntermedDistRows.Length != 0)
                {
                    for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
                    {
                        dH += BoltPattern.IntermedDistRows[i];
                    }
                }
            }
            else
            {
                // Unlike the column side, the offsets here are subtracted from the gusset width; a
                // width of 300 with offsets 20 and 30 gives 250.
                if (fillerData.nHeightLayoutPWBM2 == 0)
                    dH = m_dGussetWidth;
                else if (fillerData.nHeightLayoutPWBM2 == 1)
                    dH = fillerData.dHeightPWBM2;
                else
                    dH = m_dGussetWidth - fillerData.dHeightOffset1PWBM2 - fillerData.dHeightOffset2PWBM2;
            }

            double dFu = 0.0, dFy = 0.0;

            dFu = bEndPlate ? m_PlateMaterial.Fu : m_AngleMaterial.Fu;
            dFy = bEndPlate ? m_PlateMaterial.Fy : m_AngleMaterial.Fy;
            // dtw still comes from the web of input object 0, as on the column side.
            double dtw = ((IBeam)((IAstObjectsArr)m_joint.InputObjects)[0]).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.kWeb);

            bool bNoCouples = true;
            if (bWeldedAtMain) bNoCouples = false;

            Report.AddSection(Prompts.Instance["JCheck_AngleOrEndPlate"]);

            AngleStrengthCheck AngleCheck = new AngleStrengthCheck(new UnitsManager(m_joint.Units), Report, m_NAStandard, BoltPattern, dTm, dtw, bNoCouples, dH, dFu, dFy, true);
            if (bEndPlate)
                AngleCheck.NumberOfIdenticalConnObjs = 1;
            else
                AngleCheck.NumberOfIdenticalConnObjs = fillerData.nNumberOfAnglesC_BB_BW_WB_M2 == 0 ? 2 : 1;
            AngleCheck.UseSubSections = true;
            if (AngleCheck.Check(m_dVb[nTorsorsIndex]) != CheckState.OK)
                return eJointStatus.eJointStatus_CHECK;
            return eJointStatus.eJointStatus_OK;
        }


        /// <summary>
        /// Checks the bolts joining gusset and brace, with ply thicknesses from the gusset and the
        /// brace web. The bolt standard and material are read from joint parameters, falling back
        /// to the structural bolt defaults.
        /// </summary>
        private eJointStatus checkBolts(JointFillerData fillerData, JointDesignReport Report, RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            double[] dFus = new double[2];
            double[] dThicknesses = new double[2];
            dThicknesses[0] = fillerData.dGussetThickness;
            dThicknesses[1] = new ProfileData((IBeam)((IAstObjectsArr)m_joint.InputObjects)[2]).tw;
            
            dFus[0] = m_PlateMaterial.Fu;
            dFus[1] = m_DiagonalMaterial.Fu;

            // A centred layout (nCentered 2) doubles the count of identical connections.
            int nNumberOfIdenticalConnObjs = fillerData.nCentered == 2 ? 2 : 1;

            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            BoltStrengthCheck BoltCheck = new BoltStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern, dFus, dThicknesses, false);
            BoltCheck.ThreadCondition = m_BoltThreadCondition;
            BoltCheck.BoltStandard = (string)JointDesignUtils.Utils.getJointParameter(m_joint, "DiagonalBoltsStandard", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(ASDefaultsProvider.eASDefaultSectionID.kStructuralBoltBasic, "Norm"));
            BoltCheck.BoltMaterial = (string)JointDesignUtils.Utils.getJointParameter(m_joint, "MemberBoltsMaterial", JointDesignUtils.ASDefaultsProvider.Instance.GetDefaultString(ASDefaultsProvider.eASDefaultSectionID.kStructuralBoltBasic, "Material"));
            BoltCheck.NumberOfIdenticalConnObjs = nNumberOfIdenticalConnObjs;
            BoltCheck.UseElasticMethod = m_nBoltCheckMethod;
            // A zero or compressive axial force marks the check as shear-only; the zero test uses
            // Utils.Equals rather than ==.
            if (m_dfP[nTorsorsIndex] < 0 || JointDesignUtils.Utils.Equals((double)m_dfP[nTorsorsIndex], (double)0.0))
                BoltCheck.OnlyShearForceExists = true;
            // The absolute axial force and the shear are each passed twice to Check.
            if (BoltCheck.Check(Math.Abs(m_dfP[nTorsorsIndex]), Math.Abs(m_dfP[nTorsorsIndex]), m_dfV[nTorsorsIndex], m_dfV[nTorsorsIndex]) != CheckState.OK)
                return eJointStatus.eJointStatus_CHECK;
            return eJointStatus.eJointStatus_OK;
        }
    }
}
