/*
 * Presizes the member bolts of a bracing-to-plate joint, first on the gusset and then on the
 * column, by checking a bolt pattern and moving to the next available bolt diameter until the
 * strength checks pass or no next diameter is offered. Both methods read the bolt standard, set
 * and material from joint parameters and rebuild the pattern from fillerData on every pass. They
 * write each tried diameter to fillerData and to the joint's MemberBoltsDiameter parameter. If no
 * diameter passes, the original diameter is restored and checked once more. Checks fill a private
 * report whose capacity values and last chapter are then copied into the caller's Report.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;

using AstSTEELAUTOMATIONLib;
using DSCPROFILESACCESSCOMLib;

using JointDesignUtils;
using CheckState = JointDesignUtils.CheckState;


namespace NAJointDesign
{
  public partial class BracingToPlateDesign : INodeStressAppModule, INodeStressAppAutoConnection
  {
    //----------------------------------------------------------------------------------
    eJointStatus presizeBoltsOnGusset(ref JointFillerData fillerData, JointDesignReport Report, ref RectangularBoltPattern BoltPattern
      , bool bFromColumnConnection, int nTorsorsIndex)
    {
      // UNKNOWN makes the loop below run at least once. The method returns the status of the last
      // check run. bFromColumnConnection selects the column-side gusset (section M1, forces
      // m_dVc/m_dHc/m_dMc) or the base-plate side (section M2, forces m_dVb/m_dHb/m_dMb), in every
      // step below.
      eJointStatus JointStatus = eJointStatus.eJointStatus_UNKNOWN;
      // get data
      string sBoltStandard = (string)Utils.getJointParameter(m_joint, "MemberBoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401 /*MB_DB_IDX_BOLT*/, "Norm"));
      string sBoltSet = (string)Utils.getJointParameter(m_joint, "MemberBoltsSet", ASDefaultsProvider.Instance.GetDefaultString(401 /*MB_DB_IDX_BOLT*/, "Garnitur"));
      string sBoltMaterial = (string)Utils.getJointParameter(m_joint, "MemberBoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401 /*MB_DB_IDX_BOLT*/, "Material"));
      // Kept so fillerData and the joint parameter can be put back when no tried diameter makes
      // the check pass.
      double dOldBoltDiameter = fillerData.dMemberBoltsDiameter;

      // initialize
      double[] dElementThickness = new double[2];
      // Index 0 describes the connected section (angle Fu, profile flange thickness) and index 1
      // the gusset (plate Fu, gusset thickness). They are filled once and reused by every check,
      // since the diameter search does not change them.
      double[] dFu = new double[2];

      // Built from the section type and size of M1 on the column side or M2 on the base-plate
      // side; only its flange thickness is read.
      DSCPROFILESACCESSCOMLib.ProfType Prof = new DSCPROFILESACCESSCOMLib.ProfType();
      if (bFromColumnConnection)
        Prof.createProfType(fillerData.sSectionTypeC_BB_BW_WB_M1, fillerData.sSectionSizeC_BB_BW_WB_M1);
      else
        Prof.createProfType(fillerData.sSectionTypeC_BB_BW_WB_M2, fillerData.sSectionSizeC_BB_BW_WB_M2);

      dFu[0] = m_AngleMaterial.Fu;
      dFu[1] = m_PlateMaterial.Fu;
      dElementThickness[0] = Prof.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kFlange);
      dElementThickness[1] = fillerData.dGussetThickness;
      // Title of every chapter added below, both in CheckReport and in the caller's Report.
      string sTitle = Prompts.Instance["JCheck_ColumnGuss"];
      if (!bFromColumnConnection)
        sTitle = Prompts.Instance["JCheck_BasePlateGuss"];

      // Starts true so the loop is entered; after that getNextAvailableBoltDiameter sets it, and
      // false ends the loop even while the check still fails.
      bool bDiameterChanged = true;

      // Every pass adds a chapter to this private report, and only its last chapter is copied to
      // Report at the end.
      JointDesignReport CheckReport = new JointDesignReport(new UnitsManager(m_joint.Units));
      CheckReport.Name = Prompts.Instance["CurrentReport"];
      CheckReport.AddLoadCase("");

      double dEdge, dStep, dTipPos;

      // Ends on the first passing diameter or when no next diameter is returned. Each pass
      // rebuilds the pattern from fillerData, which holds the diameter set at the end of the
      // previous pass.
      while (JointStatus != eJointStatus.eJointStatus_OK && bDiameterChanged)
      {
        CheckReport.AddChapter(sTitle);
        // Cleared so that the capacity values copied to Report come only from the last check run.
        CheckReport.ConnectionCapacity.resetValues();
        // Edge, step and tip position outputs of the pattern routines are not used in this method.
        if (bFromColumnConnection)  //in caso di memberbolts su gusset lato colonna
          getBoltPatternOnGussetAtColum(ref fillerData, out BoltPattern, false, out dEdge, out dStep, out dTipPos); // bolt pattern
        else
          getBoltPatternOnGussetAtBasePlate(ref fillerData, out BoltPattern, false, out dEdge, out dStep, out dTipPos); // bolt pattern

        BoltStrengthCheck AnglePlCheck = new BoltStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), CheckReport,
          m_NAStandard, m_DesignSystem, BoltPattern, dFu, dElementThickness, false, 0.0);
        AnglePlCheck.BoltCheckingOnAdditionalObject = true;

        // With no angles counted on the member, the check treats two identical connected objects;
        // any other count gives one. For example, 0 gives 2 and 1 gives 1.
        if (bFromColumnConnection)
          AnglePlCheck.NumberOfIdenticalConnObjs = fillerData.nNumberOfAnglesC_BB_BW_WB_M1 == 0 ? 2 : 1;
        else
          AnglePlCheck.NumberOfIdenticalConnObjs = fillerData.nNumberOfAnglesC_BB_BW_WB_M2 == 0 ? 2 : 1;
        // All offsets are zeroed for both indices, so the pattern is checked without vertical or
        // horizontal offsets.
        AnglePlCheck.BoltVerticalTopOffset[0] = 0.0;
        AnglePlCheck.BoltVerticalTopOffset[1] = 0.0;
        AnglePlCheck.BoltHorizontalLeftOffset[0] = 0.0;
        AnglePlCheck.BoltHorizontalLeftOffset[1] = 0.0;
        AnglePlCheck.ThreadCondition = m_BoltThreadCondition;
        AnglePlCheck.BoltStandard = sBoltStandard;
        AnglePlCheck.BoltMaterial = sBoltMaterial;
        AnglePlCheck.UseElasticMethod = m_nBoltCheckMethod;
        AnglePlCheck.BoltsOnGusset = true;
        AnglePlCheck.UsedForChecking = false;

        if (bFromColumnConnection)
        {
          // A negative or zero horizontal force, zero taken within Utils.Equals, switches the
          // check to shear only.
          if (m_dHc[nTorsorsIndex] < 0.0 || Utils.Equals(m_dHc[nTorsorsIndex], 0.0))
          {
            AnglePlCheck.OnlyShearForceExists = true;
          }
          AnglePlCheck.Moment = m_dMc[nTorsorsIndex];
          // The first argument is the resultant of V and H. For example, V = 30 and H = 40 give
          // sqrt(900 + 1600) = 50. H and then V follow, with V passed twice. Any result other than
          // CheckState.OK becomes CHECK.
          JointStatus = AnglePlCheck.Check(Math.Sqrt(m_dVc[nTorsorsIndex] * m_dVc[nTorsorsIndex] + m_dHc[nTorsorsIndex] * m_dHc[nTorsorsIndex]),
            m_dHc[nTorsorsIndex], m_dVc[nTorsorsIndex], m_dVc[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
        }
        else
        {
          if (m_dHb[nTorsorsIndex] < 0.0 || Utils.Equals(m_dHb[nTorsorsIndex], 0.0))
          {
            AnglePlCheck.OnlyShearForceExists = true;
          }
          AnglePlCheck.Moment = m_dMb[nTorsorsIndex];
          JointStatus = AnglePlCheck.Check(Math.Sqrt(m_dVb[nTorsorsIndex] * m_dVb[nTorsorsIndex] + m_dHb[nTorsorsIndex] * m_dHb[nTorsorsIndex]),
          m_dHb[nTorsorsIndex], m_dVb[nTorsorsIndex], m_dVb[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
        }
        
        // The next diameter after the current one goes to the pattern, the joint parameter and
        // fillerData, so the next pass and the stored joint use the same value.
        if (JointStatus != eJointStatus.eJointStatus_OK)
        {
          //Compute new diameter 
          double dBoltDiameter = fillerData.dMemberBoltsDiameter;
          BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(sBoltStandard, sBoltSet, sBoltMaterial, dBoltDiameter, out bDiameterChanged);
          (m_joint as IStressModuleJoint).SetJointParam(BoltPattern.BoltDiameter, "MemberBoltsDiameter");
          fillerData.dMemberBoltsDiameter = BoltPattern.BoltDiameter;
        }
      }
      //Getting the last size of Report if the joint status is not correct it means the last report has been deleted
      //and it is necessary to get it from Report again.
      if (JointStatus != eJointStatus.eJointStatus_OK)
      {
        (m_joint as IStressModuleJoint).SetJointParam(dOldBoltDiameter, "MemberBoltsDiameter");
        // fillerData is reset as well, because the pattern below is rebuilt from it. The rest of
        // this block repeats the loop body once at the original diameter, and its status becomes
        // the return value.
        fillerData.dMemberBoltsDiameter = dOldBoltDiameter;
        CheckReport.AddChapter(sTitle);
        CheckReport.ConnectionCapacity.resetValues();
        if (bFromColumnConnection) //in caso di memberbolts su gusset lato colonna
          getBoltPatternOnGussetAtColum(ref fillerData, out BoltPattern, false, out dEdge, out dStep, out dTipPos); // bolt pattern
        else
          getBoltPatternOnGussetAtBasePlate(ref fillerData, out BoltPattern, false, out dEdge, out dStep, out dTipPos); // bolt pattern

        BoltStrengthCheck AnglePlCheck = new BoltStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), CheckReport,
          m_NAStandard, m_DesignSystem, BoltPattern, dFu, dElementThickness, false, 0.0);
        AnglePlCheck.BoltCheckingOnAdditionalObject = true;
        if (bFromColumnConnection)
          AnglePlCheck.NumberOfIdenticalConnObjs = fillerData.nNumberOfAnglesC_BB_BW_WB_M1 == 0 ? 2 : 1;
        else
          AnglePlCheck.NumberOfIdenticalConnObjs = fillerData.nNumberOfAnglesC_BB_BW_WB_M2 == 0 ? 2 : 1;
        AnglePlCheck.BoltVerticalTopOffset[0] = 0.0;
        AnglePlCheck.BoltVerticalTopOffset[1] = 0.0;
        AnglePlCheck.BoltHorizontalLeftOffset[0] = 0.0;
        AnglePlCheck.BoltHorizontalLeftOffset[1] = 0.0;
        AnglePlCheck.ThreadCondition = m_BoltThreadCondition;
        AnglePlCheck.BoltStandard = sBoltStandard;
        AnglePlCheck.BoltMaterial = sBoltMaterial;
        AnglePlCheck.UseElasticMethod = m_nBoltCheckMethod;
        AnglePlCheck.BoltsOnGusset = true;
        AnglePlCheck.UsedForChecking = false;
        if (bFromColumnConnection)
        {
          if (m_dHc[nTorsorsIndex] < 0.0 || Utils.Equals(m_dHc[nTorsorsIndex], 0.0))
          {
            AnglePlCheck.OnlyShearForceExists = true;
          }
          AnglePlCheck.Moment = m_dMc[nTorsorsIndex];
          JointStatus = AnglePlCheck.Check(Math.Sqrt(m_dVc[nTorsorsIndex] * m_dVc[nTorsorsIndex] + m_dHc[nTorsorsIndex] * m_dHc[nTorsorsIndex]),
            m_dHc[nTorsorsIndex], m_dVc[nTorsorsIndex], m_dVc[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

        }
        else
        {
          if (m_dHb[nTorsorsIndex] < 0.0 || Utils.Equals(m_dHb[nTorsorsIndex], 0.0))
          {
            AnglePlCheck.OnlyShearForceExists = true;
          }
          AnglePlCheck.Moment = m_dMb[nTorsorsIndex];
          JointStatus = AnglePlCheck.Check(Math.Sqrt(m_dVb[nTorsorsIndex] * m_dVb[nTorsorsIndex] + m_dHb[nTorsorsIndex] * m_dHb[nTorsorsIndex]),
            m_dHb[nTorsorsIndex], m_dVb[nTorsorsIndex], m_dVb[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
        }
       
      }
      else
      {
        // The passing diameter is kept in fillerData and written back to the joint parameter.
        fillerData.dMemberBoltsDiameter = BoltPattern.BoltDiameter;
        (m_joint as IStressModuleJoint).SetJointParam(fillerData.dMemberBoltsDiameter, "MemberBoltsDiameter");
      }

      // Only the capacity values and the last chapter of CheckReport reach the caller. The chapter
      // slot just added to Report is replaced by that chapter.
      Report.ConnectionCapacity.setNecessaryValuesFrom(CheckReport.ConnectionCapacity);
      Report.AddChapter(sTitle);
      Report.Chapter[Report.Chapter.Length - 1] = CheckReport.Chapter[CheckReport.Chapter.Length - 1];

      return JointStatus;
    }
    //---------------------------------------------------------------------------------
    eJointStatus presizeBoltsOnColumn(ref JointFillerData fillerData, JointDesignReport Report, ref RectangularBoltPattern BoltPattern,
      ref double dLeftOffset, ref double dRightOffset, double dAngleThickness, bool bEndPlate, int nTorsorsIndex)
    {
      // JointStatus drives the diameter loop. MainStatus also takes in the VerifyConditions result
      // and is what the method returns. Forces always come from the column set m_dMc, m_dHc and
      // m_dVc at nTorsorsIndex.
      eJointStatus JointStatus = eJointStatus.eJointStatus_UNKNOWN;
      eJointStatus MainStatus = eJointStatus.eJointStatus_UNKNOWN;
      // get data
      string sBoltStandard = (string)Utils.getJointParameter(m_joint, "MemberBoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401 /*MB_DB_IDX_BOLT*/, "Norm"));
      string sBoltSet = (string)Utils.getJointParameter(m_joint, "MemberBoltsSet", ASDefaultsProvider.Instance.GetDefaultString(401 /*MB_DB_IDX_BOLT*/, "Garnitur"));
      string sBoltMaterial = (string)Utils.getJointParameter(m_joint, "MemberBoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401 /*MB_DB_IDX_BOLT*/, "Material"));

      // Restored below when the loop ends without a passing diameter.
      double dOldBoltDiameter = fillerData.dMemberBoltsDiameter;
      // initialize
      double[] dElementThickness = new double[2];
      double[] dFu = new double[2];

      // Index 0 is the connecting element: plate Fu when bEndPlate is set, otherwise angle Fu.
      // Index 1 takes the column material's Fu.
      dFu[0] = bEndPlate ? m_PlateMaterial.Fu : m_AngleMaterial.Fu;
      dFu[1] = m_ColumnMaterial.Fu;
      bool bIsColFlangeRotated;
      // Input objects 0 and 2 are compared; the resulting flag chooses which thickness of object 0
      // is used at index 1.
      Utils.isMainBeamRotated((m_joint.InputObjects as IAstObjectsArr)[0] as IBeam, (m_joint.InputObjects as IAstObjectsArr)[2] as IBeam, out bIsColFlangeRotated, true);
      bool bIsBeamFlangeRotated;
      Utils.isMainBeamRotated((m_joint.InputObjects as IAstObjectsArr)[0] as IBeam, (m_joint.InputObjects as IAstObjectsArr)[2] as IBeam, out bIsBeamFlangeRotated, true);
      // Not rotated takes the flange thickness of input object 0; rotated takes its web thickness.
      if(!bIsColFlangeRotated)
        dElementThickness[1] = ((m_joint.InputObjects as IAstObjectsArr)[0] as IBeam).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.kFlange);
      else
        dElementThickness[1] = ((m_joint.InputObjects as IAstObjectsArr)[0] as IBeam).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.kWeb);

      bool bDiameterChanged = true;

      JointDesignReport CheckReport = new JointDesignReport(new UnitsManager(m_joint.Units));
      CheckReport.Name = Prompts.Instance["CurrentReport"];
      CheckReport.AddLoadCase("");

      // Loop ends on the first passing diameter or when getNextAvailableBoltDiameter reports no
      // change.
      while (JointStatus != eJointStatus.eJointStatus_OK && bDiameterChanged)
      {
        CheckReport.AddChapter(Prompts.Instance["JCheck_ColumnEp"]);
        CheckReport.ConnectionCapacity.resetValues();
        if (bEndPlate)
          getBoltPatternOnColumn_PlateConnection(ref fillerData, out BoltPattern, false, out dLeftOffset, out dRightOffset);
        else
          getBoltPatternOnColumn_AngleConnection(ref fillerData, out BoltPattern, false, out dLeftOffset, out dRightOffset, out dAngleThickness);

        // Depends on the pattern just built: the plate thickness dThicknessPWBM1, or the angle
        // thickness returned by the angle routine, which replaces the dAngleThickness argument.
        dElementThickness[0] = bEndPlate ? fillerData.dThicknessPWBM1 : dAngleThickness;


        double dLength4Check;
        int nHoleTypeShear;
        int nHoleTypeTension;
        // Gives the check length and the shear and tension hole types that the moment end-plate
        // check needs for this pattern.
        computeBoltData4ColumnFlange_BeamSituation(BoltPattern, out dLength4Check, out nHoleTypeShear, out nHoleTypeTension);

        // The last argument is the negated beam-flange rotation flag.
        BoltStrengthCheck_MomentEndPlate EndPlCheck_Moment = new BoltStrengthCheck_MomentEndPlate(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), CheckReport,
          m_NAStandard, m_DesignSystem, BoltPattern, dElementThickness, dLength4Check, nHoleTypeShear, nHoleTypeTension, 0.0, !bIsBeamFlangeRotated);

        BoltStrengthCheck ColumnFlChk = new BoltStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), CheckReport,
          m_NAStandard, m_DesignSystem, BoltPattern, dFu, dElementThickness, true, 0.0);

        EndPlCheck_Moment.BoltStandard = sBoltStandard;
        EndPlCheck_Moment.BoltMaterial = sBoltMaterial;
        // Profile width of input object 2 goes to the moment check together with the left and
        // right offsets from the pattern routine, which also return to the caller through the ref
        // parameters.
        EndPlCheck_Moment.SecBeamWidth = ((m_joint.InputObjects as IAstObjectsArr)[2] as IBeam).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.kWidth);
        EndPlCheck_Moment.BoltHorizontalRightOffset[1] = dRightOffset;
        EndPlCheck_Moment.BoltHorizontalLeftOffset[1] = dLeftOffset;
        ColumnFlChk.BoltCheckingOnAdditionalObject = true;
        // In case of bolted angle are two
        if (bEndPlate)  
          ColumnFlChk.NumberOfIdenticalConnObjs = 1;
        else
          ColumnFlChk.NumberOfIdenticalConnObjs = fillerData.nNumberOfAnglesC_BB_BW_WB_M1 == 0 ? 2 : 1;
        // As in the gusset method, offsets are zeroed and the bolt standard, material and thread
        // condition are taken from the joint.
        ColumnFlChk.UsedForChecking = false;
        ColumnFlChk.BoltVerticalTopOffset[0] = 0.0;
        ColumnFlChk.BoltVerticalTopOffset[1] = 0.0;
        ColumnFlChk.BoltHorizontalLeftOffset[0] = 0.0;
        ColumnFlChk.BoltHorizontalLeftOffset[1] = 0.0;
        ColumnFlChk.ThreadCondition = m_BoltThreadCondition;
        ColumnFlChk.BoltStandard = sBoltStandard;
        ColumnFlChk.BoltMaterial = sBoltMaterial;

        // The VerifyConditions result only seeds MainStatus. The next line overwrites JointStatus,
        // so inside the loop only the moment and bearing checks decide whether another diameter is
        // tried.
        JointStatus = ColumnFlChk.VerifyConditions() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
        MainStatus = JointStatus;
        JointStatus = EndPlCheck_Moment.Check(m_dMc[nTorsorsIndex], m_dHc[nTorsorsIndex], m_dVc[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
        // The bearing check gets V as the first force, 0.0, H, then V twice. Its status is merged
        // into JointStatus with |=.
        JointStatus |= ColumnFlChk.BoltBearingVerification(m_dVc[nTorsorsIndex], 0.0, m_dHc[nTorsorsIndex], m_dVc[nTorsorsIndex], m_dVc[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

        // MainStatus now combines the conditions check with both strength checks of this pass.
        MainStatus |= JointStatus;

        // The next diameter is written to the pattern, the joint parameter and fillerData for the
        // next pass.
        if (JointStatus != eJointStatus.eJointStatus_OK)
        {
          //Compute new diameter 
          double dBoltDiameter = fillerData.dMemberBoltsDiameter;
          BoltPattern.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(sBoltStandard, sBoltSet, sBoltMaterial, dBoltDiameter, out bDiameterChanged);
          (m_joint as IStressModuleJoint).SetJointParam(BoltPattern.BoltDiameter, "MemberBoltsDiameter");
          fillerData.dMemberBoltsDiameter = BoltPattern.BoltDiameter;
        }
      }
      //Getting the last size of Report if the joint status is not correct it means the last report has been deleted
      //and it is necessary to get it from Report again.
      if (JointStatus != eJointStatus.eJointStatus_OK)
      {

        (m_joint as IStressModuleJoint).SetJointParam(dOldBoltDiameter, "MemberBoltsDiameter");
        // fillerData is reset because the pattern below is rebuilt from it. The block repeats the
        // loop body once at the original diameter.
        fillerData.dMemberBoltsDiameter = dOldBoltDiameter;
        CheckReport.AddChapter(Prompts.Instance["JCheck_ColumnEp"]);
        CheckReport.ConnectionCapacity.resetValues();
        if (bEndPlate)
          getBoltPatternOnColumn_PlateConnection(ref fillerData, out BoltPattern, false, out dLeftOffset, out dRightOffset);
        else
          getBoltPatternOnColumn_AngleConnection(ref fillerData, out BoltPattern, false, out dLeftOffset, out dRightOffset, out dAngleThickness);

        dElementThickness[0] = bEndPlate ? fillerData.dThicknessPWBM1 : dAngleThickness;

        double dLength4Check;
        int nHoleTypeShear;
        int nHoleTypeTension;
        computeBoltData4ColumnFlange_BeamSituation(BoltPattern, out dLength4Check, out nHoleTypeShear, out nHoleTypeTension);

        BoltStrengthCheck_MomentEndPlate EndPlCheck_Moment = new BoltStrengthCheck_MomentEndPlate(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), CheckReport,
          m_NAStandard, m_DesignSystem, BoltPattern, dElementThickness, dLength4Check, nHoleTypeShear, nHoleTypeTension, 0.0, !bIsBeamFlangeRotated);

        BoltStrengthCheck ColumnFlChk = new BoltStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), CheckReport,
          m_NAStandard, m_DesignSystem, BoltPattern, dFu, dElementThickness, true, 0.0);

        EndPlCheck_Moment.BoltStandard = sBoltStandard;
        EndPlCheck_Moment.BoltMaterial = sBoltMaterial;
        EndPlCheck_Moment.SecBeamWidth = ((m_joint.InputObjects as IAstObjectsArr)[2] as IBeam).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.kWidth);
        EndPlCheck_Moment.BoltHorizontalRightOffset[1] = dRightOffset;
        EndPlCheck_Moment.BoltHorizontalLeftOffset[1] = dLeftOffset;
        ColumnFlChk.BoltCheckingOnAdditionalObject = true;
        // In case of bolted angle are two
        if (bEndPlate)
          ColumnFlChk.NumberOfIdenticalConnObjs = 1;
        else
          ColumnFlChk.NumberOfIdenticalConnObjs = fillerData.nNumberOfAnglesC_BB_BW_WB_M1 == 0 ? 2 : 1;
        ColumnFlChk.UsedForChecking = false;
        ColumnFlChk.BoltVerticalTopOffset[0] = 0.0;
        ColumnFlChk.BoltVerticalTopOffset[1] = 0.0;
        ColumnFlChk.BoltHorizontalLeftOffset[0] = 0.0;
        ColumnFlChk.BoltHorizontalLeftOffset[1] = 0.0;
        ColumnFlChk.ThreadCondition = m_BoltThreadCondition;
        ColumnFlChk.BoltStandard = sBoltStandard;
        ColumnFlChk.BoltMaterial = sBoltMaterial;

        JointStatus = ColumnFlChk.VerifyConditions() == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
        MainStatus = JointStatus;
        // Here the moment check is merged with |= instead of assigned, so the conditions result
        // also stays in JointStatus.
        JointStatus |= EndPlCheck_Moment.Check(m_dMc[nTorsorsIndex], m_dHc[nTorsorsIndex], m_dVc[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
        JointStatus |= ColumnFlChk.BoltBearingVerification(m_dVc[nTorsorsIndex], 0.0, m_dHc[nTorsorsIndex], m_dVc[nTorsorsIndex], m_dVc[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

        MainStatus |= JointStatus;
      }
      else
      {
        // The passing diameter is kept in fillerData and written back to the joint parameter.
        fillerData.dMemberBoltsDiameter = BoltPattern.BoltDiameter;
        (m_joint as IStressModuleJoint).SetJointParam(fillerData.dMemberBoltsDiameter, "MemberBoltsDiameter");
      }

      // Capacity values and the last chapter of CheckReport are copied into the caller's Report,
      // replacing the slot just added.
      Report.ConnectionCapacity.setNecessaryValuesFrom(CheckReport.ConnectionCapacity);
      Report.AddChapter(Prompts.Instance["JCheck_ColumnEp"]);
      Report.Chapter[Report.Chapter.Length - 1] = CheckReport.Chapter[CheckReport.Chapter.Length - 1];

      // Returns MainStatus, which includes the conditions check as well as the moment and bearing
      // checks.
      return MainStatus;
    }
    //---------------------------------------------------------------------------------
  }
}
