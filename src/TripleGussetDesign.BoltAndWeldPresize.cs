/*
 * These private methods of the partial TripleGussetDesign class pre-size, for the load case at
 * nTorsorsIndex, the bolts on the column plate connection, the gusset weld thickness and the
 * gusset bolts on the column. Each one runs a check loop on a scratch JointDesignReport and grows
 * the size (the next available bolt diameter, or a fixed weld step) until the checks pass or the
 * search stops. A passing size is written to both fillerData and the joint parameter. Otherwise
 * the size read on entry is written back and checked once more. The scratch report's last chapter
 * and its capacity values are then copied into the caller's Report. Check results are coded as 2
 * for pass and 3 for fail and combined with bitwise OR.
 */
using System;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;

namespace NAJointDesign;

public partial class TripleGussetDesign : INodeStressAppModule, INodeStressAppAutoConnection,
    INodeStressAppModuleExtension
{
    /// <summary>
    ///     Pre - Sizes bolts on the columns if possible
    /// </summary>
    private eJointStatus presizeBoltsOnColumn(ref JointFillerData fillerData, JointDesignReport Report,
        ref RectangularBoltPattern BoltPattern, ref double dLeftOffset, ref double dRightOffset, int nTorsorsIndex)
    {
        // Status starts at 0, which is neither 2 nor 3, so the loop below always runs at least
        // once.
        var nJointStatus = (eJointStatus)0;

        // Bolt settings are read once on entry. dBoltsDiameter keeps the entry diameter so it can
        // be restored after a failed search, while fillerData.dBoltsDiameter changes on each pass.
        var sBoltsStandard = fillerData.sBoltsStandard;
        var sBoltsSet = fillerData.sBoltsSet;
        var sBoltsMaterial = fillerData.sBoltsMaterial;
        var dBoltsDiameter = fillerData.dBoltsDiameter;


        var thicknessOnValide = new double[2];
        // Index 0 is the plate, whose thickness is set on each pass from dThicknessPg9. Index 1 is
        // the first profile (the column), using the Fu of its material.
        var matFuOnValid = new[] { m_PlateMaterial.Fu, m_ProfilesData[0].Material.Fu };

        Utils.isMainBeamRotated((IBeam)((IStressModuleJoint)m_joint).InputObjects[0],
            (IBeam)((IStressModuleJoint)m_joint).InputObjects[1], out var mainBeamIsRotated);
        Utils.isMainBeamRotated((IBeam)((IStressModuleJoint)m_joint).InputObjects[0],
            (IBeam)((IStressModuleJoint)m_joint).InputObjects[1], out var _);

        // The column ply is the flange when the main beam is not rotated, and the web when it is
        // rotated.
        if (!mainBeamIsRotated)
            thicknessOnValide[1] = m_ProfilesData[0].tf;
        else
            thicknessOnValide[1] = m_ProfilesData[0].tw;


        var bIsUnderDimensioned = true;
        // Report1 gets one chapter per pass. Only its last chapter is later copied to the caller's
        // Report, so failed passes do not reach it.
        var Report1 = new JointDesignReport(
            new UnitsManager(((IStressModuleJoint)m_joint).Units));
        Report1.Name = Prompts.Instance["CurrentReport"];
        Report1.AddLoadCase("");

        // The loop ends when both checks pass, or when the out flag from
        // getNextAvailableBoltDiameter comes back false. The non-short-circuit & evaluates both
        // operands, which are plain reads.
        while (nJointStatus != (eJointStatus)2 & bIsUnderDimensioned)
        {
            Report1.AddChapter(Prompts.Instance["JCheck_ColumnEp2"]);
            // Capacity values are reset on each pass, so they describe only the diameter tried in
            // that pass.
            Report1.ConnectionCapacity.resetValues();

            // BoltPattern and both offsets are rebuilt from fillerData on every pass, after the
            // previous pass has written the new diameter into fillerData.dBoltsDiameter.
            getBoltPatternOnColumn_PlateConnection(ref fillerData, out BoltPattern, false, out dLeftOffset,
                out dRightOffset);

            thicknessOnValide[0] = fillerData.dThicknessPg9;

            computeBoltData4ColumnFlange_BeamSituation(BoltPattern, out var dEndOffsetV, out var nVSpaces, out var _);
            var BoltCheck = new BoltStrengthCheck(NAJoints.TripleGusset,
                new UnitsManager(((IStressModuleJoint)m_joint).Units), Report1, m_NAStandard,
                m_DesignSystem, BoltPattern, matFuOnValid, thicknessOnValide, true);

            // All four top and left offsets are zeroed for this check.
            BoltCheck.BoltCheckingOnAdditionalObject = true;
            BoltCheck.NumberOfIdenticalConnObjs = 1;
            BoltCheck.UsedForChecking = false;
            BoltCheck.BoltVerticalTopOffset[0] = 0;
            BoltCheck.BoltVerticalTopOffset[1] = 0;
            BoltCheck.BoltHorizontalLeftOffset[0] = 0;
            BoltCheck.BoltHorizontalLeftOffset[1] = 0;

            BoltCheck.ThreadCondition = m_BoltThreadCondition;

            BoltCheck.BoltStandard = sBoltsStandard;
            BoltCheck.BoltMaterial = sBoltsMaterial;
            // Both the general bolt conditions and the bearing check under the horizontal and
            // vertical forces of this load case must pass.
            nJointStatus = BoltCheck.VerifyConditions() == CheckState.OK ? (eJointStatus)2 : (eJointStatus)3;
            // OR-ing the two results leaves 2 only when both checks return OK, since 2|3 and 3|2
            // both give 3.
            nJointStatus |= BoltCheck.BoltBearingVerification(m_dfV[nTorsorsIndex], 0, m_dfH[nTorsorsIndex],
                m_dfV[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.OK
                ? (eJointStatus)2
                : (eJointStatus)3;
            if (nJointStatus != (eJointStatus)2)
            {
                // redimensioning bolts
                var dBoltDiameter = fillerData.dBoltsDiameter;
                // The next size is looked up from fillerData's current diameter, so each failing
                // pass steps one size above the diameter that pass tried.
                BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(sBoltsStandard,
                    sBoltsSet, sBoltsMaterial, dBoltDiameter, out bIsUnderDimensioned);
                // The joint parameter and fillerData are kept in step, so the next pattern rebuild
                // and the joint both use the new diameter.
                m_joint.SetJointParam(BoltPattern.BoltDiameter, "BoltsDiameter");
                fillerData.dBoltsDiameter = BoltPattern.BoltDiameter;
            }
        } //Bolts Strength Check

        // Failure path: the entry diameter is written back, and the checks run once more with it.
        // The report chapter and the returned status then describe the size left on the joint.
        if (nJointStatus != (eJointStatus)2)
        {
            // reset bolt diameter , for actual check
            m_joint.SetJointParam(dBoltsDiameter, "BoltsDiameter");
            fillerData.dBoltsDiameter = dBoltsDiameter;

            // second report for bolt strength on the end pl
            Report1.AddChapter(Prompts.Instance["JCheck_ColumnEp2"]);
            Report1.ConnectionCapacity.resetValues();

            getBoltPatternOnColumn_PlateConnection(ref fillerData, out BoltPattern, false, out dLeftOffset,
                out dRightOffset);
            thicknessOnValide[0] = fillerData.dThicknessPg9;

            computeBoltData4ColumnFlange_BeamSituation(BoltPattern, out var dEndOffsetV, out var nVSpaces,
                out var _);

            var BoltCheck = new BoltStrengthCheck(NAJoints.TripleGusset,
                new UnitsManager(((IStressModuleJoint)m_joint).Units), Report1, m_NAStandard,
                m_DesignSystem, BoltPattern, matFuOnValid, thicknessOnValide, true);

            BoltCheck.BoltCheckingOnAdditionalObject = true;
            BoltCheck.NumberOfIdenticalConnObjs = 1;
            BoltCheck.UsedForChecking = false;
            BoltCheck.BoltVerticalTopOffset[0] = 0;
            BoltCheck.BoltVerticalTopOffset[1] = 0;
            BoltCheck.BoltHorizontalLeftOffset[0] = 0;
            BoltCheck.BoltHorizontalLeftOffset[1] = 0;

            BoltCheck.ThreadCondition = m_BoltThreadCondition;

            BoltCheck.BoltStandard = sBoltsStandard;
            BoltCheck.BoltMaterial = sBoltsMaterial;
            nJointStatus = BoltCheck.VerifyConditions() == CheckState.OK ? (eJointStatus)2 : (eJointStatus)3;
            nJointStatus |= BoltCheck.BoltBearingVerification(m_dfV[nTorsorsIndex], 0, m_dfH[nTorsorsIndex],
                m_dfV[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.OK
                ? (eJointStatus)2
                : (eJointStatus)3;
        }
        else
        {
            // Success path: the passing diameter from the last pattern is stored in fillerData and
            // on the joint.
            fillerData.dBoltsDiameter = BoltPattern.BoltDiameter;
            m_joint.SetJointParam(fillerData.dBoltsDiameter, "BoltsDiameter");
        }

        // Capacity values come from Report1's last pass.
        Report.ConnectionCapacity.setNecessaryValuesFrom(Report1.ConnectionCapacity);
        Report.AddChapter(Prompts.Instance["JCheck_ColumnEp2"]);
        // The chapter just added to Report is replaced by Report1's last chapter.
        Report.Chapter[Report.Chapter.Length - 1] = Report1.Chapter[Report1.Chapter.Length - 1];

        return nJointStatus;
    }

    /// <summary>
    ///     pre -sizes gusset weld thicknesses
    /// </summary>
    private eJointStatus presizeWeldOnGusset(ref JointFillerData fillerData, JointDesignReport Report,
        ref RectangularBoltPattern BoltPattern, int nTorsorsIndex)
    {
        // Status starts at 0, so the check loop runs at least once.
        var nJointStatus = (eJointStatus)0;
        var weldTitle = Prompts.Instance["JCheck_ColumnGuss2"];

        var plateThickneess = 0.0;

        // This is the second ply in the weld check. The first ply is fillerData.dPlateThickness.
        plateThickneess = fillerData.dThicknessPg9;

        double dGussetLength = 0;
        var dBeamGussetWeldTh = fillerData.dBeamGussetWeldTh;
        // The entry thickness is kept so it can be restored if no size passes.
        var dBeamGussetWeldThFirst = dBeamGussetWeldTh;
        if (fillerData.nCreateEndPlatePg9 == 2)
        {
            // When nCreateEndPlatePg9 is 2, the weld length is the sum of the intermediate row
            // distances, for example 70 + 70 + 70 = 210. An empty array leaves the length at 0.
            if (BoltPattern.IntermedDistRows.Length != 0)
            {
                dGussetLength = 0;
                for (var nBoltIndex = 0; nBoltIndex < BoltPattern.IntermedDistRows.Length; nBoltIndex++)
                    dGussetLength += BoltPattern.IntermedDistRows[nBoltIndex];
            }
        }
        else
        {
            // Layout 0 uses m_dGussetLengthAtColumn and layout 1 uses dHeightPg9. Any other value
            // adds both height offsets to the column length, for example 300 + 25 + 25 = 350.
            if (fillerData.nHeightLayoutPg9 == 0)
                dGussetLength = m_dGussetLengthAtColumn;
            else if (fillerData.nHeightLayoutPg9 == 1) dGussetLength = fillerData.dHeightPg9;
            else
                dGussetLength = m_dGussetLengthAtColumn + fillerData.dHeightOffset1Pg9 +
                                fillerData.dHeightOffset2Pg9;
        }

        var nNumberOfWelds = 1;

        var matFuOnValid = new[] { m_PlateMaterial.Fu, m_PlateMaterial.Fu };
        var thicknessOnValide = new[] { fillerData.dPlateThickness, plateThickneess };

        var nNumberOfPlanes = 2;

        // The stresses use the entry thickness, not the raised one. For example, thickness 6 and
        // length 150 give an inertia of 6 × 150³ / 12 = 1,687,500 and a shear divisor of 6 × 150 ×
        // 1 × 2 = 1800, so H = 30000 gives fvr ≈ 16.67.
        var dGussetInertiaMin = dBeamGussetWeldTh * Math.Pow(dGussetLength, 3) / 12;
        var fvr = m_dfH[nTorsorsIndex] / (dBeamGussetWeldTh * dGussetLength * nNumberOfWelds * nNumberOfPlanes);
        var fa = m_dfV[nTorsorsIndex] / (dBeamGussetWeldTh * dGussetLength * nNumberOfWelds * nNumberOfPlanes);
        // The bending term divides M × 1000 by the inertia of both planes and multiplies by half
        // the length, the distance to the weld end.
        var fb = m_dfM[nTorsorsIndex] * 1000 / (dGussetInertiaMin * nNumberOfWelds * nNumberOfPlanes) * 0.5 *
            dGussetLength;

        // The bending and horizontal stresses add, and the vertical stress combines with them at
        // right angles. For example, fvr 16.67, fb 0 and fa 11.11 give √(16.67² + 11.11²) ≈ 20.03.
        double dWeldLoad = Math.Pow(Math.Pow(fvr + fb, 2) + Math.Pow(fa, 2), 0.5);
        var dAllowableWelThicknessMin = 0.0;

        if (m_NAStandard == NAStandard.LRFD)
        {
            var dPhi = 0.75;
            // With FEXX 482 and length 150, the divisor is 0.75 × 2 × 0.6 × 482 × 0.7071 × 150 ≈
            // 46,010.
            dAllowableWelThicknessMin = dWeldLoad /
                                        (dPhi * nNumberOfPlanes * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4) * dGussetLength);
        }
        else
        {
            var dOmega = 2;
            // The same divisor as the LRFD branch, without phi, then divided by 2. With FEXX 482 and
            // length 150 it is about 61,350 / 2 = 30,675.
            dAllowableWelThicknessMin = dWeldLoad /
                                        (nNumberOfPlanes * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4) * dGussetLength /
                                         dOmega);
        }

        // The computed minimum only raises the weld thickness. It never lowers the entry value.
        if (dBeamGussetWeldTh < dAllowableWelThicknessMin) dBeamGussetWeldTh = dAllowableWelThicknessMin;
        var nIteration = 0;
        var Report1 = new JointDesignReport(
            new UnitsManager(((IStressModuleJoint)m_joint).Units));
        Report1.Name = Prompts.Instance["CurrentReport"];
        // Report1 collects one chapter per pass, and only the last one is passed to Report.
        Report1.AddLoadCase("");

        // At most ten passes run. Weld growth is therefore capped at 10 under ELMetric and at 15.875
        // otherwise, above the size reached at the minimum-size step.
        while (nJointStatus != (eJointStatus)2 && nIteration < 10)
        {
            Report1.AddChapter(weldTitle);
            Report1.ConnectionCapacity.resetValues();

            // A new check object is built on each pass, because the weld thickness goes into the
            // constructor.
            var WeldCheck = new WeldStrengthCheck(NAJoints.TripleGusset,
                new UnitsManager(((IStressModuleJoint)m_joint).Units), Report1, m_NAStandard, m_DesignSystem,
                dGussetLength, dBeamGussetWeldTh, m_dfFEXX, nNumberOfPlanes, thicknessOnValide, matFuOnValid, false);

            WeldCheck.NumberOfIdenticalConnObjs = nNumberOfWelds;
            // The minimum size, maximum size and elastic strength checks under H, V and M must all
            // pass for the status to stay 2.
            nJointStatus = WeldCheck.CheckMinWeldSize() == CheckState.OK ? (eJointStatus)2 : (eJointStatus)3;
            nJointStatus |= WeldCheck.CheckMaxWeldSize() == CheckState.OK ? (eJointStatus)2 : (eJointStatus)3;
            nJointStatus |= WeldCheck.CheckWeldStrength_ElasticMethod_Bracing(m_dfH[nTorsorsIndex],
                                m_dfV[nTorsorsIndex], m_dfM[nTorsorsIndex]) == CheckState.OK
                ? (eJointStatus)2
                : (eJointStatus)3;

            if (nJointStatus != (eJointStatus)2)
            {
                // The thickness grows by 1 under ELMetric and by 1.5875 under any other design
                // system.
                if (m_DesignSystem == DesignSystem.ELMetric)
                    dBeamGussetWeldTh += 1;
                else
                    dBeamGussetWeldTh += 1.5875;
            }

            nIteration++;
        }

        if (nJointStatus != (eJointStatus)2)
        {
            // The joint and filler data get back the weld size read on entry, and the final
            // check below and the weld list use it too.
            m_joint.SetJointParam(dBeamGussetWeldThFirst, "BeamGussetWeldTh");
            fillerData.dBeamGussetWeldTh = dBeamGussetWeldThFirst;
            dBeamGussetWeldTh = dBeamGussetWeldThFirst;


            Report1.AddChapter(weldTitle);
            Report1.ConnectionCapacity.resetValues();


            var WeldCheck = new WeldStrengthCheck(NAJoints.TripleGusset,
                new UnitsManager(((IStressModuleJoint)m_joint).Units), Report1, m_NAStandard, m_DesignSystem,
                dGussetLength, dBeamGussetWeldTh, m_dfFEXX, nNumberOfPlanes, thicknessOnValide, matFuOnValid, false);


            WeldCheck.NumberOfIdenticalConnObjs = nNumberOfWelds;
            nJointStatus = WeldCheck.CheckMinWeldSize() == CheckState.OK ? (eJointStatus)2 : (eJointStatus)3;
            nJointStatus |= WeldCheck.CheckMaxWeldSize() == CheckState.OK ? (eJointStatus)2 : (eJointStatus)3;
            nJointStatus |= WeldCheck.CheckWeldStrength_ElasticMethod_Bracing(m_dfH[nTorsorsIndex],
                                m_dfV[nTorsorsIndex], m_dfM[nTorsorsIndex]) == CheckState.OK
                ? (eJointStatus)2
                : (eJointStatus)3;
        }
        else
        {
            // Success path: the passing thickness is stored on the joint and in fillerData.
            m_joint.SetJointParam(dBeamGussetWeldTh, "BeamGussetWeldTh");
            fillerData.dBeamGussetWeldTh = dBeamGussetWeldTh;
        }

        // Only the last pass's capacity and chapter reach the caller's Report.
        Report.ConnectionCapacity.setNecessaryValuesFrom(Report1.ConnectionCapacity);
        Report.AddChapter(weldTitle);
        Report.Chapter[Report.Chapter.Length - 1] = Report1.Chapter[Report1.Chapter.Length - 1];
        // Only the call with nTorsorsIndex 0 adds a weld entry, so calls for other load cases add
        // no more entries to m_WeldsThickness.
        if (nTorsorsIndex == 0)
        {
            var weldThicknessInfo = new WeldInfo();
            weldThicknessInfo.Name = Prompts.Instance["JCheck_ColumnGuss2"];
            weldThicknessInfo.Thickness = dBeamGussetWeldTh;
            m_WeldsThickness.Add(weldThicknessInfo);
        }

        return nJointStatus;
    }


    /// <summary>
    /// Pre-sizes the gusset bolts on the column, using the BG bolt settings. fillerData is not
    /// passed by ref, and BoltPatternOnColumn is rebuilt before its incoming value is read.
    /// </summary>
    private eJointStatus presizeBoltsExtendedOnColumn(JointFillerData fillerData, JointDesignReport Report,
        RectangularBoltPattern BoltPatternOnColumn, int nTorsorsIndex)
    {
        // Status starts at 0, so the loop runs at least once.
        var nJointStatus = (eJointStatus)0;

        var thicknessOnValide = new double[2];
        var matFuOnValid = new[] { m_PlateMaterial.Fu, m_ProfilesData[0].Material.Fu };

        // The plate thickness is read once here, not on each pass.
        thicknessOnValide[0] = fillerData.dPlateThickness;

        Utils.isMainBeamRotated((IBeam)((IStressModuleJoint)m_joint).InputObjects[0],
            (IBeam)((IStressModuleJoint)m_joint).InputObjects[1], out var mainBeamIsRotated);
        if (!mainBeamIsRotated)
            thicknessOnValide[1] = m_ProfilesData[0].tf;
        else
            thicknessOnValide[1] = m_ProfilesData[0].tw;

        // A value of 2 for nGussetPlCentered makes the check count two identical connection
        // objects. Any other value counts one.
        var nNumberOfIdenticalObjects = fillerData.nGussetPlCentered == 2 ? 2 : 1;

        // The entry diameter is kept so it can be restored if no size passes.
        var dGussetPlBoltsDiam = fillerData.dBGDiameter;
        var sGussetPlBoltsMat = fillerData.sBGBoltsMaterial;
        var sGussetPlBoltsStd = fillerData.sBGBoltsStandard;
        var sGussetPlBoltsSet = fillerData.sBGBoltsSet;

        var bIsUnderdimailand = true;
        var Report1 = new JointDesignReport(
            new UnitsManager(((IStressModuleJoint)m_joint).Units));
        Report1.Name = Prompts.Instance["CurrentReport"];
        Report1.AddLoadCase("");
        // The loop ends when both checks pass or when the lookup's out flag comes back false.
        while (nJointStatus != (eJointStatus)2 & bIsUnderdimailand)
        {
            // The pattern is rebuilt from fillerData, whose dBGDiameter was updated at the end of
            // the previous failing pass.
            getBoltPatternOnColumn(fillerData, out BoltPatternOnColumn);

            Report1.AddChapter(Prompts.Instance["JCheck_ColumnGuss3"]);
            Report1.ConnectionCapacity.resetValues();

            var BoltCheck = new BoltStrengthCheck(NAJoints.TripleGusset,
                new UnitsManager(((IStressModuleJoint)m_joint).Units), Report1, m_NAStandard,
                m_DesignSystem, BoltPatternOnColumn, matFuOnValid, thicknessOnValide, true);
            BoltCheck.BoltCheckingOnAdditionalObject = true;
            BoltCheck.NumberOfIdenticalConnObjs = nNumberOfIdenticalObjects;
            BoltCheck.BoltVerticalTopOffset[0] = 0;
            BoltCheck.BoltVerticalTopOffset[1] = 0;
            BoltCheck.BoltHorizontalLeftOffset[0] = 0;
            BoltCheck.BoltHorizontalLeftOffset[1] = 0;

            BoltCheck.ThreadCondition = m_BoltThreadCondition;
            BoltCheck.BoltStandard = fillerData.sBGBoltsStandard;
            BoltCheck.BoltMaterial = fillerData.sBGBoltsMaterial;
            BoltCheck.BoltCheckingOnAdditionalObject = true;

            // Each pass sets the status afresh, so a larger diameter that passes ends the loop.
            nJointStatus = BoltCheck.VerifyConditions() == CheckState.OK ? (eJointStatus)2 : (eJointStatus)3;
            nJointStatus |= BoltCheck.BoltBearingVerification(m_dfV[nTorsorsIndex], 0, m_dfH[nTorsorsIndex],
                m_dfV[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.OK
                ? (eJointStatus)2
                : (eJointStatus)3;
            if (nJointStatus != (eJointStatus)2)
            {
                // redimensioning bolts
                var dBoltDiameter = fillerData.dBGDiameter;
                // Each failing pass steps up from the diameter that pass tried.
                BoltPatternOnColumn.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(
                    sGussetPlBoltsStd,
                    sGussetPlBoltsSet, sGussetPlBoltsMat, dBoltDiameter, out bIsUnderdimailand);
                m_joint.SetJointParam(BoltPatternOnColumn.BoltDiameter, "BGDiameter");
                fillerData.dBGDiameter = BoltPatternOnColumn.BoltDiameter;
            }
        } //while Bolts Strength Check

        // On failure the entry diameter is written back. Otherwise the passing one is stored.
        if (nJointStatus != (eJointStatus)2)
        {
            // reset bolt diameter , for actual check
            m_joint.SetJointParam(dGussetPlBoltsDiam, "BGDiameter");
            fillerData.dBGDiameter = dGussetPlBoltsDiam;
        }
        else
        {
            fillerData.dBGDiameter = BoltPatternOnColumn.BoltDiameter;
            m_joint.SetJointParam(fillerData.dBGDiameter, "BGDiameter");
        }

        // One final check always runs with the diameter now on the joint, and its chapter is the
        // one copied to Report.
        getBoltPatternOnColumn(fillerData, out BoltPatternOnColumn);
        Report1.AddChapter(Prompts.Instance["JCheck_ColumnGuss3"]);
        Report1.ConnectionCapacity.resetValues();

        var BoltCheckForMinSpacing = new BoltStrengthCheck(NAJoints.TripleGusset,
            new UnitsManager(((IStressModuleJoint)m_joint).Units), Report1, m_NAStandard,
            m_DesignSystem, BoltPatternOnColumn, matFuOnValid, thicknessOnValide, true);
        BoltCheckForMinSpacing.BoltCheckingOnAdditionalObject = true;
        BoltCheckForMinSpacing.NumberOfIdenticalConnObjs = nNumberOfIdenticalObjects;
        BoltCheckForMinSpacing.BoltVerticalTopOffset[0] = 0;
        BoltCheckForMinSpacing.BoltVerticalTopOffset[1] = 0;
        BoltCheckForMinSpacing.BoltHorizontalLeftOffset[0] = 0;
        BoltCheckForMinSpacing.BoltHorizontalLeftOffset[1] = 0;

        BoltCheckForMinSpacing.ThreadCondition = m_BoltThreadCondition;
        BoltCheckForMinSpacing.BoltStandard = fillerData.sBGBoltsStandard;
        BoltCheckForMinSpacing.BoltMaterial = fillerData.sBGBoltsMaterial;

        BoltCheckForMinSpacing.BoltCheckingOnAdditionalObject = true;
        // These results are OR-ed onto the loop's status rather than replacing it. A loop that
        // ended at 2 stays 2 only if this check passes (2|2 = 2). A loop that ended at 3 stays 3.
        nJointStatus |= BoltCheckForMinSpacing.VerifyConditions() == CheckState.OK
            ? (eJointStatus)2
            : (eJointStatus)3;
        nJointStatus |= BoltCheckForMinSpacing.BoltBearingVerification(m_dfV[nTorsorsIndex], 0,
            m_dfH[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.OK
            ? (eJointStatus)2
            : (eJointStatus)3;

        // Capacity values and the last chapter come from Report1's final check.
        Report.ConnectionCapacity.setNecessaryValuesFrom(Report1.ConnectionCapacity);
        Report.AddChapter(Prompts.Instance["JCheck_ColumnGuss3"]);
        Report.Chapter[Report.Chapter.Length - 1] = Report1.Chapter[Report1.Chapter.Length - 1];

        return nJointStatus;
    }
}
