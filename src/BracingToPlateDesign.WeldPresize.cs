/*
 * Sizes the welds of a bracing gusset joint. One method handles the weld to the column (input
 * object 0), one the weld to the base plate or supporting beam (input object 1), and one the weld
 * of a gusset to the connection part on either side. Each method picks a weld length, the
 * connected thicknesses and the counts of weld sets and welded objects, then estimates a size from
 * the elastic resultant of the H, V and M forces at the given torsor index. It then raises that
 * size step by step until the minimum-size, maximum-size and strength checks of WeldStrengthCheck
 * pass, or ten tries are used. The chosen size goes to the joint parameter and to the ref filler
 * data, and the last scratch-report chapter is copied into the caller's report. All three read
 * shared joint state (gusset height and width, the m_dHc/m_dVc/m_dMc and m_dHb/m_dVb/m_dMb force
 * arrays, materials and m_dfFEXX), and those arrays must hold an entry at nTorsorsIndex.
 */
using System;
using System.Runtime.InteropServices;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;

namespace NAJointDesign
{
  public partial class BracingToPlateDesign : INodeStressAppModule, INodeStressAppAutoConnection
  {
    /// <summary>
    /// Sizes the weld between the column (input object 0) and the gusset or the member-1 connection
    /// part. On entry dWeldColumnGusset is both the starting size and the fallback when no size
    /// passes; on return it holds the size left on the joint. bMemberConnection only changes the
    /// report chapter title. Returns the combined status of the last check run.
    /// </summary>
    private eJointStatus presizeWeldOnColumn(ref BracingToPlateDesign.JointFillerData fillerData, JointDesignReport Report, bool bMemberConnection, int nTorsorsIndex)
    {
      // UNKNOWN is not OK, so the sizing loop below always runs at least once.
      eJointStatus eJointStatus = eJointStatus.eJointStatus_UNKNOWN;
      // These defaults (gusset thickness and stored gusset height) stay in force for connection
      // type 0 and any type other than 1 and 5.
      double dPlateThickness = fillerData.dGussetThickness;
      double dGussetHeight = this.m_dGussetHeight;
      double dWeldSize = fillerData.dWeldColumnGusset;
      double dInitWeldSize = fillerData.dWeldColumnGusset;
      if (fillerData.nConnectionAtMember1 == 1)
      {
        // Type 1 takes its thickness from the PWBM1 plate. Height layout 1 uses the explicit
        // height, layout 2 adds both offsets to the gusset height, and any other layout keeps the
        // gusset height.
        dPlateThickness = fillerData.dThicknessPWBM1;
        if (fillerData.nHeightLayoutPWBM1 == 1)
          dGussetHeight = fillerData.dHeightPWBM1;
        else if (fillerData.nHeightLayoutPWBM1 == 2)
          dGussetHeight = this.m_dGussetHeight + fillerData.dHeightOffset1PWBM1 + fillerData.dHeightOffset2PWBM1;
      }
      else if (fillerData.nConnectionAtMember1 == 5)
      {
        // Type 5 uses the bolted depth as weld length: both edge distances plus (bolts − 1)
        // spacings, e.g. edges 30 and 35 with 4 bolts at 70 give 30 + 35 + 3 × 70 = 275. The
        // thickness is the flange thickness of the named section profile.
        dGussetHeight = fillerData.dEdgeDistance2C_BB_BW_WB_M1 + fillerData.dEdgeDistance1C_BB_BW_WB_M1 + (double) (fillerData.nNumberOfBoltsC_BB_BW_WB_M1 - 1) * fillerData.dSpacingC_BB_BW_WB_M1;
        DSCPROFILESACCESSCOMLib.ProfType profType = new DSCPROFILESACCESSCOMLib.ProfType();
        profType.createProfType(fillerData.sSectionTypeC_BB_BW_WB_M1, fillerData.sSectionSizeC_BB_BW_WB_M1);
        dPlateThickness = profType.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kFlange);
      }
      bool Rotated;
      // If input 0 is rotated relative to input 2, the column web thickness is used; otherwise the
      // flange thickness is used.
      Utils.isMainBeamRotated((IBeam) ((IStressModuleJoint) this.m_joint).InputObjects[(object) 0], (IBeam) ((IStressModuleJoint) this.m_joint).InputObjects[(object) 2], out Rotated, true);
      double dColumnThickness = !Rotated ? ((IBeam) ((IStressModuleJoint) this.m_joint).InputObjects[(object) 0]).getProfType().getGeometricalData(eProfCommonData.kFlange) : ((IBeam) ((IStressModuleJoint) this.m_joint).InputObjects[(object) 0]).getProfType().getGeometricalData(eProfCommonData.kWeb);
      // Type 5 counts as one weld set and every other type as two; the forces are shared between
      // the sets.
      int nNumberOfIdenticalWeldsSet = 1;
      if (fillerData.nConnectionAtMember1 != 5)
        nNumberOfIdenticalWeldsSet = 2;
      int NumberOfGussets;
      // Type 0 uses two gussets only when nCentered is 2. Types 1 and 2 always use one. Types
      // above 2 use two when the angle count is 0 and one otherwise.
      if (fillerData.nConnectionAtMember1 == 0)
      {
        NumberOfGussets = fillerData.nCentered != 2 ? 1 : 2;
      }
      else
      {
        NumberOfGussets = 1;
        if (fillerData.nConnectionAtMember1 > 2)
          NumberOfGussets = fillerData.nNumberOfAnglesC_BB_BW_WB_M1 == 0 ? 2 : 1;
      }
      // Index 0 is the gusset side and index 1 the column side, each paired with its ultimate
      // strength in Fus; WeldStrengthCheck takes both arrays together.
      double[] Thicknesses = new double[2];
      double[] Fus = new double[2];
      Thicknesses[0] = dPlateThickness;
      Thicknesses[1] = dColumnThickness;
      Fus[0] = this.m_PlateMaterial.Fu;
      Fus[1] = this.m_ColumnMaterial.Fu;
      double dInertia = dWeldSize * Math.Pow(dGussetHeight, 3.0) / 12.0;
      double dStressH = this.m_dHc[nTorsorsIndex] / (double) (NumberOfGussets * nNumberOfIdenticalWeldsSet) / dGussetHeight / dWeldSize;
      double dStressV = this.m_dVc[nTorsorsIndex] / (double) (NumberOfGussets * nNumberOfIdenticalWeldsSet) / dGussetHeight / dWeldSize;
      double dStressM = 1000.0 * this.m_dMc[nTorsorsIndex] / (double) (NumberOfGussets * nNumberOfIdenticalWeldsSet) / dInertia * 0.5 * dGussetHeight;
      double dResultantStress = Math.Pow(Math.Pow(dStressH + dStressM, 2.0) + Math.Pow(dStressV, 2.0), 0.5);
      double dCalcWeldSize = 0.0;
      // The resultant is turned into a size against the weld capacity 0.6·FEXX·cos 45° (about
      // 0.4243·FEXX). LRFD divides by φ = 0.75 and the set count. In the ASD branch the division
      // by twice the set count and the final doubling cancel, leaving the resultant over sets,
      // capacity and height.
      if (this.m_NAStandard == NAStandard.LRFD)
      {
        double dPhi = 0.75;
        dCalcWeldSize = dResultantStress / dPhi / (double) nNumberOfIdenticalWeldsSet / (0.6 * this.m_dfFEXX * Math.Cos(Math.PI / 4.0)) / dGussetHeight;
      }
      else
        dCalcWeldSize = dResultantStress / (double) (nNumberOfIdenticalWeldsSet * 2) / (0.6 * this.m_dfFEXX * Math.Cos(Math.PI / 4.0)) / dGussetHeight * 2.0;
      // The estimate can only raise the starting size; a larger size from the filler data is kept
      // as the first trial.
      if (dWeldSize < dCalcWeldSize)
        dWeldSize = dCalcWeldSize;
      // Every pass writes its chapter to this scratch report, so failed attempts never reach the
      // caller's report.
      int nTrial = 0;
      JointDesignReport ReportTmp = new JointDesignReport(new UnitsManager(this.m_joint.Units));
      ReportTmp.Name = Prompts.Instance["CurrentReport"];
      ReportTmp.AddLoadCase("");
      string Subtitle = Prompts.Instance["JCheck_WeldOnColumnGusset"];
      if (bMemberConnection)
        Subtitle = Prompts.Instance["JCheck_ColumnEp"];
      // At most ten sizes are tried. Metric designs step by 1 and others by 1.5875, so a metric
      // start of 6 tries 6, 7, and so on up to 15.
      while (eJointStatus != eJointStatus.eJointStatus_OK && nTrial < 10)
      {
        // Capacity values are reset so each pass reports only its own checks.
        ReportTmp.AddChapter(Subtitle);
        ReportTmp.ConnectionCapacity.resetValues();
        // A new checker is built for each pass because the weld size is a constructor argument;
        // the gusset count is set apart from the weld set count.
        WeldStrengthCheck weldCheck = new WeldStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(this.m_joint.Units), ReportTmp, this.m_NAStandard, this.m_DesignSystem, dGussetHeight, dWeldSize, this.m_dfFEXX, nNumberOfIdenticalWeldsSet, Thicknesses, Fus, false)
        {
          NumberOfIdenticalConnObjs = NumberOfGussets
        };
        // The three check results are OR-combined into one status. The loop and the branch below
        // treat the joint as sized only when the combined value equals eJointStatus_OK. A
        // pass that does not meet that keeps the loop going.
        eJointStatus = weldCheck.CheckMinWeldSize() != CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
        eJointStatus |= weldCheck.CheckMaxWeldSize() != CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
        eJointStatus |= weldCheck.CheckWeldStrength_ElasticMethod_Bracing(this.m_dHc[nTorsorsIndex], this.m_dVc[nTorsorsIndex], this.m_dMc[nTorsorsIndex]) != CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
        // The size is only increased when a pass did not reach eJointStatus_OK. After a
        // passing pass dWeldSize is exactly the size that was checked.
        if (eJointStatus != eJointStatus.eJointStatus_OK)
        {
          if (this.m_DesignSystem == DesignSystem.ELMetric)
            ++dWeldSize;
          else
            dWeldSize += 1.5875;
        }
        ++nTrial;
      }
      // When no size passed within ten tries, the joint parameter and filler data go back to the
      // size read on entry (dInitWeldSize). The checks are then run once more so the report shows a final
      // chapter.
      if (eJointStatus != eJointStatus.eJointStatus_OK)
      {
        this.m_joint.SetJointParam(dInitWeldSize, "ColumnGusset");
        fillerData.dWeldColumnGusset = dInitWeldSize;
        dWeldSize = dInitWeldSize;
        ReportTmp.AddChapter(Subtitle);
        ReportTmp.ConnectionCapacity.resetValues();
        WeldStrengthCheck weldCheck = new WeldStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(this.m_joint.Units), ReportTmp, this.m_NAStandard, this.m_DesignSystem, dGussetHeight, dWeldSize, this.m_dfFEXX, nNumberOfIdenticalWeldsSet, Thicknesses, Fus, false)
        {
          NumberOfIdenticalConnObjs = NumberOfGussets
        };
        // In the failing case the returned status comes from this re-run at the entry size, not
        // from the last size tried.
        eJointStatus = weldCheck.CheckMinWeldSize() != CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
        eJointStatus |= weldCheck.CheckMaxWeldSize() != CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
        eJointStatus |= weldCheck.CheckWeldStrength_ElasticMethod_Bracing(this.m_dHc[nTorsorsIndex], this.m_dVc[nTorsorsIndex], this.m_dMc[nTorsorsIndex]) != CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
      }
      else
      {
        // On success the joint parameter and the ref filler data both take the passing size, so
        // later readers of fillerData see the same size as the joint.
        this.m_joint.SetJointParam(dWeldSize, "ColumnGusset");
        fillerData.dWeldColumnGusset = dWeldSize;
      }
      // Capacity values from the scratch report's last pass are copied into the caller's report
      // before its chapter is added.
      Report.ConnectionCapacity.setNecessaryValuesFrom(ReportTmp.ConnectionCapacity);
      Report.AddChapter(Subtitle);
      // The chapter just added to the caller's report is overwritten with the last chapter of the
      // scratch report. Only the final attempt reaches the design report; the earlier passes stay
      // in ReportTmp.
      Report.Chapter[Report.Chapter.Length - 1] = ReportTmp.Chapter[ReportTmp.Chapter.Length - 1];
      // Only the call for torsor index 0 records the size, so sizing the same weld for further
      // torsor indices adds no further entry to m_WeldsThickness.
      if (nTorsorsIndex == 0)
        this.m_WeldsThickness.Add(new WeldInfo()
        {
          Name = Prompts.Instance["JCheck_WeldOnColumnGusset"],
          Thickness = dWeldSize
        });
      return eJointStatus;
    }

    /// <summary>
    /// Sizes the weld between the gusset and input object 1 (a base plate or a beam), with
    /// dGussetWidth as the weld length and the m_dHb, m_dVb, m_dMb forces. dWeldBasePlateGusset is
    /// the starting size and fallback, and the joint parameter written is PlateBeam_Gusset. The
    /// weld length and gusset thickness do not depend on the member-2 connection type; only the set
    /// and gusset counts do.
    /// </summary>
    private eJointStatus presizeWeldOnBasePlate(ref BracingToPlateDesign.JointFillerData fillerData, JointDesignReport Report, bool bMemberConnection, int nTorsorsIndex)
    {
      eJointStatus eJointStatus = eJointStatus.eJointStatus_UNKNOWN;
      double dThicknessPlateConnectedToWeld = 0.0;
      double dGussetWidth = this.m_dGussetWidth;
      double dWeldSize = fillerData.dWeldBasePlateGusset;
      double dInitWeldSize = fillerData.dWeldBasePlateGusset;
      // A plate gives its thickness directly. Otherwise input 1 is read as a beam, and its web or
      // flange thickness is chosen from its rotation relative to input 2.
      if (((IStressModuleJoint) this.m_joint).InputObjects[(object) 1].IsKindOf(eClassType.kPlateClassType))
      {
        dThicknessPlateConnectedToWeld = ((IPlate) ((IStressModuleJoint) this.m_joint).InputObjects[(object) 1]).Thickness;
      }
      else
      {
        bool Rotated;
        Utils.isMainBeamRotated((IBeam) ((IStressModuleJoint) this.m_joint).InputObjects[(object) 1], (IBeam) ((IStressModuleJoint) this.m_joint).InputObjects[(object) 2], out Rotated, true);
        dThicknessPlateConnectedToWeld = !Rotated ? ((IBeam) ((IStressModuleJoint) this.m_joint).InputObjects[(object) 1]).getProfType().getGeometricalData(eProfCommonData.kFlange) : ((IBeam) ((IStressModuleJoint) this.m_joint).InputObjects[(object) 1]).getProfType().getGeometricalData(eProfCommonData.kWeb);
      }
      // Counting follows the column side, read from the member-2 connection type and angle count.
      int nNumberOfIdenticalWeldsSet = 1;
      if (fillerData.nConnectionAtMember2 != 5)
        nNumberOfIdenticalWeldsSet = 2;
      int NumberOfGussets;
      if (fillerData.nConnectionAtMember2 == 0)
      {
        NumberOfGussets = fillerData.nCentered != 2 ? 1 : 2;
      }
      else
      {
        NumberOfGussets = 1;
        if (fillerData.nConnectionAtMember2 > 2)
          NumberOfGussets = fillerData.nNumberOfAnglesC_BB_BW_WB_M2 == 0 ? 2 : 1;
      }
      double[] Thicknesses = new double[2];
      double[] Fus = new double[2];
      Thicknesses[0] = fillerData.dGussetThickness;
      Thicknesses[1] = dThicknessPlateConnectedToWeld;
      Fus[0] = this.m_PlateMaterial.Fu;
      // Fus[1] comes from m_BasePlateMaterial in both the plate and the beam case.
      Fus[1] = this.m_BasePlateMaterial.Fu;
      // This is the same elastic split as on the column side, with the gusset width as the weld
      // length.
      double dInertia = dWeldSize * Math.Pow(dGussetWidth, 3.0) / 12.0;
      double dStressH = this.m_dHb[nTorsorsIndex] / (double) (NumberOfGussets * nNumberOfIdenticalWeldsSet) / dGussetWidth / dWeldSize;
      double dStressV = this.m_dVb[nTorsorsIndex] / (double) (NumberOfGussets * nNumberOfIdenticalWeldsSet) / dGussetWidth / dWeldSize;
      double dStressM = 1000.0 * this.m_dMb[nTorsorsIndex] / (double) (NumberOfGussets * nNumberOfIdenticalWeldsSet) / dInertia * 0.5 * dGussetWidth;
      double dResultantStress = Math.Pow(Math.Pow(dStressH + dStressM, 2.0) + Math.Pow(dStressV, 2.0), 0.5);
      double dCalcWeldSize = 0.0;
      if (this.m_NAStandard == NAStandard.LRFD)
      {
        double dPhi = 0.75;
        dCalcWeldSize = dResultantStress / dPhi / (double) nNumberOfIdenticalWeldsSet / (0.6 * this.m_dfFEXX * Math.Cos(Math.PI / 4.0)) / dGussetWidth;
      }
      else
        dCalcWeldSize = dResultantStress / (double) nNumberOfIdenticalWeldsSet / (0.6 * this.m_dfFEXX * Math.Cos(Math.PI / 4.0)) / dGussetWidth * 2.0;
      if (dWeldSize < dCalcWeldSize)
        dWeldSize = dCalcWeldSize;
      // The loop, fallback and report merge follow the column method, writing PlateBeam_Gusset
      // instead of ColumnGusset.
      int nTrial = 0;
      JointDesignReport ReportTmp = new JointDesignReport(new UnitsManager(this.m_joint.Units));
      ReportTmp.Name = Prompts.Instance["CurrentReport"];
      ReportTmp.AddLoadCase("");
      string Subtitle = Prompts.Instance["JCheck_WeldOnBeamBasePlate"];
      if (bMemberConnection)
        Subtitle = Prompts.Instance["JCheck_BasePlConnection"];
      while (eJointStatus != eJointStatus.eJointStatus_OK && nTrial < 10)
      {
        ReportTmp.AddChapter(Subtitle);
        ReportTmp.ConnectionCapacity.resetValues();
        WeldStrengthCheck weldCheck = new WeldStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(this.m_joint.Units), ReportTmp, this.m_NAStandard, this.m_DesignSystem, dGussetWidth, dWeldSize, this.m_dfFEXX, nNumberOfIdenticalWeldsSet, Thicknesses, Fus, false)
        {
          NumberOfIdenticalConnObjs = NumberOfGussets
        };
        eJointStatus = weldCheck.CheckMinWeldSize() != CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
        eJointStatus |= weldCheck.CheckMaxWeldSize() != CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
        eJointStatus |= weldCheck.CheckWeldStrength_ElasticMethod_Bracing(this.m_dHb[nTorsorsIndex], this.m_dVb[nTorsorsIndex], this.m_dMb[nTorsorsIndex]) != CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
        if (eJointStatus != eJointStatus.eJointStatus_OK)
        {
          if (this.m_DesignSystem == DesignSystem.ELMetric)
            ++dWeldSize;
          else
            dWeldSize += 1.5875;
        }
        ++nTrial;
      }
      if (eJointStatus != eJointStatus.eJointStatus_OK)
      {
        this.m_joint.SetJointParam(dInitWeldSize, "PlateBeam_Gusset");
        fillerData.dWeldBasePlateGusset = dInitWeldSize;
        dWeldSize = dInitWeldSize;
        ReportTmp.AddChapter(Subtitle);
        ReportTmp.ConnectionCapacity.resetValues();
        WeldStrengthCheck weldCheck = new WeldStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(this.m_joint.Units), ReportTmp, this.m_NAStandard, this.m_DesignSystem, dGussetWidth, dWeldSize, this.m_dfFEXX, nNumberOfIdenticalWeldsSet, Thicknesses, Fus, false)
        {
          NumberOfIdenticalConnObjs = NumberOfGussets
        };
        // When no size passed, the returned status comes from re-checking the entry size.
        eJointStatus = weldCheck.CheckMinWeldSize() != CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
        eJointStatus |= weldCheck.CheckMaxWeldSize() != CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
        eJointStatus |= weldCheck.CheckWeldStrength_ElasticMethod_Bracing(this.m_dHb[nTorsorsIndex], this.m_dVb[nTorsorsIndex], this.m_dMb[nTorsorsIndex]) != CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
      }
      else
      {
        this.m_joint.SetJointParam(dWeldSize, "PlateBeam_Gusset");
        fillerData.dWeldBasePlateGusset = dWeldSize;
      }
      Report.ConnectionCapacity.setNecessaryValuesFrom(ReportTmp.ConnectionCapacity);
      Report.AddChapter(Subtitle);
      // The caller's new chapter is replaced by the last scratch chapter, so only the final
      // attempt is reported.
      Report.Chapter[Report.Chapter.Length - 1] = ReportTmp.Chapter[ReportTmp.Chapter.Length - 1];
      // This is recorded only for torsor index 0, under the base-plate weld prompt name.
      if (nTorsorsIndex == 0)
        this.m_WeldsThickness.Add(new WeldInfo()
        {
          Name = Prompts.Instance["JCheck_WeldOnBeamBasePlate"],
          Thickness = dWeldSize
        });
      return eJointStatus;
    }

    /// <summary>
    /// Sizes the weld of the gusset to the connection part on one side: the column side (member 1)
    /// when bAtColumn is true, else the base-plate side (member 2). The side selects the weld
    /// length, plate thickness, starting size, force arrays, report title and joint parameter.
    /// BoltPattern is read only for connection type 2, where its intermediate row distances give
    /// the weld length. Returns the status of the last check run.
    /// </summary>
    private eJointStatus presizeWeldOnGusset(
      ref BracingToPlateDesign.JointFillerData fillerData,
      JointDesignReport Report,
      ref RectangularBoltPattern BoltPattern,
      bool bAtColumn,
      int nTorsorsIndex)
    {
      // UNKNOWN guarantees at least one pass of the sizing loop.
      eJointStatus eJointStatus = eJointStatus.eJointStatus_UNKNOWN;
      double dPlateThickness = 0.0;
      double dPlateHeight = 0.0;
      double dWeldSize = 0.0;
      double num1 = 0.0;
      // The count starts at one set; type 2 and the remaining non-bolted types raise it to two
      // below, while types 3, 4 and 5 keep one.
      int nNumberOfIdenticalWeldsSet = 1;
      if (bAtColumn)
      {
        dPlateThickness = fillerData.dThicknessPWBM1;
        dPlateHeight = this.m_dGussetHeight;
        dWeldSize = fillerData.dWeldColumnGusset;
        // For types 3, 4 and 5 the length is the bolted depth (both edge distances plus (bolts −
        // 1) spacings) and the thickness is the flange of the named section.
        if (fillerData.nConnectionAtMember1 == 5 || fillerData.nConnectionAtMember1 == 4 || fillerData.nConnectionAtMember1 == 3)
        {
          dPlateHeight = fillerData.dEdgeDistance2C_BB_BW_WB_M1 + fillerData.dEdgeDistance1C_BB_BW_WB_M1 + (double) (fillerData.nNumberOfBoltsC_BB_BW_WB_M1 - 1) * fillerData.dSpacingC_BB_BW_WB_M1;
          DSCPROFILESACCESSCOMLib.ProfType profType = new DSCPROFILESACCESSCOMLib.ProfType();
          profType.createProfType(fillerData.sSectionTypeC_BB_BW_WB_M1, fillerData.sSectionSizeC_BB_BW_WB_M1);
          dPlateThickness = profType.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kFlange);
        }
        else if (fillerData.nConnectionAtMember1 == 2)
        {
          // For type 2 the length is the sum of the intermediate row distances, e.g. rows 75 and
          // 75 give 150; an empty array keeps the gusset height.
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
          // For the other types, layout 0 keeps the gusset height, layout 1 takes the explicit
          // PWBM1 height, and any other layout adds both offsets.
          switch (fillerData.nHeightLayoutPWBM1)
          {
            case 0:
              dPlateHeight = this.m_dGussetHeight;
              break;
            case 1:
              dPlateHeight = fillerData.dHeightPWBM1;
              break;
            default:
              dPlateHeight = this.m_dGussetHeight + fillerData.dHeightOffset1PWBM1 + fillerData.dHeightOffset2PWBM1;
              break;
          }
          nNumberOfIdenticalWeldsSet = 2;
        }
      }
      else
      {
        // The base-plate side follows the column side with member-2 data, using the gusset width
        // as the default length.
        dPlateThickness = fillerData.dThicknessPWBM2;
        dPlateHeight = this.m_dGussetWidth;
        dWeldSize = fillerData.dWeldBasePlateGusset;
        if (fillerData.nConnectionAtMember2 == 5 || fillerData.nConnectionAtMember2 == 4 || fillerData.nConnectionAtMember2 == 3)
        {
          dPlateHeight = fillerData.dEdgeDistance2C_BB_BW_WB_M2 + fillerData.dEdgeDistance1C_BB_BW_WB_M2 + (double) (fillerData.nNumberOfBoltsC_BB_BW_WB_M2 - 1) * fillerData.dSpacingC_BB_BW_WB_M2;
          DSCPROFILESACCESSCOMLib.ProfType profType = new DSCPROFILESACCESSCOMLib.ProfType();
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
          // Any layout other than 0 and 1 subtracts both offsets from the gusset width here, e.g.
          // width 400 with offsets 20 and 30 gives 350.
          switch (fillerData.nHeightLayoutPWBM2)
          {
            case 0:
              dPlateHeight = this.m_dGussetWidth;
              break;
            case 1:
              dPlateHeight = fillerData.dHeightPWBM2;
              break;
            default:
              dPlateHeight = this.m_dGussetWidth - fillerData.dHeightOffset1PWBM2 - fillerData.dHeightOffset2PWBM2;
              break;
          }
          nNumberOfIdenticalWeldsSet = 2;
        }
      }
      // This is taken after the side is chosen, so the fallback restores that side's own filler
      // value.
      double dInitWeldSize = dWeldSize;
      double[] Thicknesses = new double[2];
      double[] Fus = new double[2];
      Thicknesses[0] = fillerData.dGussetThickness;
      Thicknesses[1] = dPlateThickness;
      Fus[0] = this.m_PlateMaterial.Fu;
      // The second Fu depends on the connection type of the side being sized. Types up to 2 use the plate
      // material and higher types use the angle material.
      Fus[1] = (bAtColumn ? fillerData.nConnectionAtMember1 : fillerData.nConnectionAtMember2) <= 2 ? this.m_PlateMaterial.Fu : this.m_AngleMaterial.Fu;
      // Two welded objects are used only when the chosen side's connection type is above 2 and its
      // angle count is 0; every other case uses one.
      int NumberOfGussets = 1;
      if (fillerData.nConnectionAtMember1 > 2 & bAtColumn)
        NumberOfGussets = fillerData.nNumberOfAnglesC_BB_BW_WB_M1 == 0 ? 2 : 1;
      else if (fillerData.nConnectionAtMember2 > 2 & !bAtColumn)
        NumberOfGussets = fillerData.nNumberOfAnglesC_BB_BW_WB_M2 == 0 ? 2 : 1;
      double dInertia;
      double dStressH;
      double dStressV;
      double dStressM;
      // The elastic stress split matches the other two methods, taking the force arrays of the
      // chosen side.
      if (bAtColumn)
      {
        dInertia = dWeldSize * Math.Pow(dPlateHeight, 3.0) / 12.0;
        dStressH = this.m_dHc[nTorsorsIndex] / (double) (NumberOfGussets * nNumberOfIdenticalWeldsSet) / dPlateHeight / dWeldSize;
        dStressV = this.m_dVc[nTorsorsIndex] / (double) (NumberOfGussets * nNumberOfIdenticalWeldsSet) / dPlateHeight / dWeldSize;
        dStressM = 1000.0 * this.m_dMc[nTorsorsIndex] / (double) (NumberOfGussets * nNumberOfIdenticalWeldsSet) / dInertia * 0.5 * dPlateHeight;
      }
      else
      {
        dInertia = dWeldSize * Math.Pow(dPlateHeight, 3.0) / 12.0;
        dStressH = this.m_dHb[nTorsorsIndex] / (double) (NumberOfGussets * nNumberOfIdenticalWeldsSet) / dPlateHeight / dWeldSize;
        dStressV = this.m_dVb[nTorsorsIndex] / (double) (NumberOfGussets * nNumberOfIdenticalWeldsSet) / dPlateHeight / dWeldSize;
        dStressM = 1000.0 * this.m_dMb[nTorsorsIndex] / (double) (NumberOfGussets * nNumberOfIdenticalWeldsSet) / dInertia * 0.5 * dPlateHeight;
      }
      double dResultantStress = Math.Pow(Math.Pow(dStressH + dStressM, 2.0) + Math.Pow(dStressV, 2.0), 0.5);
      double dCalcWeldSize = 0.0;
      // As on the base-plate side, ASD here is resultant × 2 over sets, capacity and length.
      if (this.m_NAStandard == NAStandard.LRFD)
      {
        double dPhi = 0.75;
        dCalcWeldSize = dResultantStress / dPhi / (double) nNumberOfIdenticalWeldsSet / (0.6 * this.m_dfFEXX * Math.Cos(Math.PI / 4.0)) / dPlateHeight;
      }
      else
        dCalcWeldSize = dResultantStress / (double) nNumberOfIdenticalWeldsSet / (0.6 * this.m_dfFEXX * Math.Cos(Math.PI / 4.0)) / dPlateHeight * 2.0;
      if (dWeldSize < dCalcWeldSize)
        dWeldSize = dCalcWeldSize;
      int nTrial = 0;
      JointDesignReport ReportTmp = new JointDesignReport(new UnitsManager(this.m_joint.Units));
      ReportTmp.Name = Prompts.Instance["CurrentReport"];
      ReportTmp.AddLoadCase("");
      string Subtitle = Prompts.Instance["JCheck_ColumnGuss"];
      if (!bAtColumn)
        Subtitle = Prompts.Instance["JCheck_BasePlateGuss"];
      // The strength check inside this loop takes the column forces or the base-plate forces,
      // depending on the side.
      while (eJointStatus != eJointStatus.eJointStatus_OK && nTrial < 10)
      {
        ReportTmp.AddChapter(Subtitle);
        ReportTmp.ConnectionCapacity.resetValues();
        WeldStrengthCheck weldCheck = new WeldStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(this.m_joint.Units), ReportTmp, this.m_NAStandard, this.m_DesignSystem, dPlateHeight, dWeldSize, this.m_dfFEXX, nNumberOfIdenticalWeldsSet, Thicknesses, Fus, false)
        {
          NumberOfIdenticalConnObjs = NumberOfGussets
        };
        eJointStatus = weldCheck.CheckMinWeldSize() != CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
        eJointStatus |= weldCheck.CheckMaxWeldSize() != CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
        eJointStatus |= bAtColumn ? (weldCheck.CheckWeldStrength_ElasticMethod_Bracing(this.m_dHc[nTorsorsIndex], this.m_dVc[nTorsorsIndex], this.m_dMc[nTorsorsIndex]) != CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK) : (weldCheck.CheckWeldStrength_ElasticMethod_Bracing(this.m_dHb[nTorsorsIndex], this.m_dVb[nTorsorsIndex], this.m_dMb[nTorsorsIndex]) != CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK);
        if (eJointStatus != eJointStatus.eJointStatus_OK)
        {
          if (this.m_DesignSystem == DesignSystem.ELMetric)
            ++dWeldSize;
          else
            dWeldSize += 1.5875;
        }
        ++nTrial;
      }
      // On failure only the chosen side's joint parameter and filler value are restored; the other
      // side is left as it was.
      if (eJointStatus != eJointStatus.eJointStatus_OK)
      {
        if (bAtColumn)
        {
          this.m_joint.SetJointParam(dInitWeldSize, "ColumnGusset");
          fillerData.dWeldColumnGusset = dInitWeldSize;
        }
        else
        {
          this.m_joint.SetJointParam(dInitWeldSize, "PlateBeam_Gusset");
          fillerData.dWeldBasePlateGusset = dInitWeldSize;
        }
        dWeldSize = dInitWeldSize;
        ReportTmp.AddChapter(Subtitle);
        ReportTmp.ConnectionCapacity.resetValues();
        WeldStrengthCheck weldCheck = new WeldStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(this.m_joint.Units), ReportTmp, this.m_NAStandard, this.m_DesignSystem, dPlateHeight, dWeldSize, this.m_dfFEXX, nNumberOfIdenticalWeldsSet, Thicknesses, Fus, false)
        {
          NumberOfIdenticalConnObjs = NumberOfGussets
        };
        eJointStatus = weldCheck.CheckMinWeldSize() != CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
        eJointStatus |= weldCheck.CheckMaxWeldSize() != CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK;
        eJointStatus |= bAtColumn ? (weldCheck.CheckWeldStrength_ElasticMethod_Bracing(this.m_dHc[nTorsorsIndex], this.m_dVc[nTorsorsIndex], this.m_dMc[nTorsorsIndex]) != CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK) : (weldCheck.CheckWeldStrength_ElasticMethod_Bracing(this.m_dHb[nTorsorsIndex], this.m_dVb[nTorsorsIndex], this.m_dMb[nTorsorsIndex]) != CheckState.OK ? eJointStatus.eJointStatus_CHECK : eJointStatus.eJointStatus_OK);
      }
      else if (bAtColumn)
      {
        this.m_joint.SetJointParam(dWeldSize, "ColumnGusset");
        fillerData.dWeldColumnGusset = dWeldSize;
      }
      else
      {
        this.m_joint.SetJointParam(dWeldSize, "PlateBeam_Gusset");
        fillerData.dWeldBasePlateGusset = dWeldSize;
      }
      // The capacity values and the last scratch chapter are copied into the caller's report, as
      // in the other methods.
      Report.ConnectionCapacity.setNecessaryValuesFrom(ReportTmp.ConnectionCapacity);
      Report.AddChapter(Subtitle);
      Report.Chapter[Report.Chapter.Length - 1] = ReportTmp.Chapter[ReportTmp.Chapter.Length - 1];
      // This is recorded only for torsor index 0, and the entry name is the column-gusset weld
      // prompt for either side.
      if (nTorsorsIndex == 0)
        this.m_WeldsThickness.Add(new WeldInfo()
        {
          Name = Prompts.Instance["JCheck_WeldOnColumnGusset"],
          Thickness = dWeldSize
        });
      return eJointStatus;
    }
  }
}
