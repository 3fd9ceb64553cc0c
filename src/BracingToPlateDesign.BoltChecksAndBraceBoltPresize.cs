/*
 * Bolt strength checks for a bracing-to-plate joint: three routines check the bolts fastening the
 * gusset, the base plate and the column, and a fourth picks the diagonal's bolt diameter. Each
 * routine builds a pair of Fu and thickness values for the two connected plies. It configures a
 * BoltStrengthCheck, plus a BoltStrengthCheck_MomentEndPlate for the base-plate and column checks,
 * with bolt standard and material taken from joint parameters. It then feeds the check one entry
 * of the class's force arrays, chosen by nTorsorsIndex. presizeBolts changes fillerData and the
 * joint's DiagonalBoltsDiameter parameter, rebuilds BoltPattern through getBoltPattern, and copies
 * its final report chapter into the caller's report.
 */
using System;
using System.Linq;

using AstSTEELAUTOMATIONLib;
using JointDesignUtils;

namespace NAJointDesign
{    
    public partial class BracingToPlateDesign : INodeStressAppModule, INodeStressAppAutoConnection
    {
        #region Checks and auxiliar functions

        /// <summary>
        /// Checks the bolts joining the gusset to the section of member connection M1 (column side)
        /// or M2. It uses one entry of either the column-side arrays (m_dVc, m_dHc, m_dMc) or the
        /// beam-side arrays. It returns OK only when the strength check reports OK, and CHECK for
        /// any other result.
        /// </summary>
        private eJointStatus checkBoltsOnGusset(JointFillerData fillerData,
                                                JointDesignReport Report,
                                                RectangularBoltPattern BoltPattern,
                                                bool bFromColumnConnection,
                                                int nTorsorsIndex)
        {                
            eJointStatus jointStatus = eJointStatus.eJointStatus_CHECK;

            #region Check from FromColumnConnection
            // Both arrays follow the same order: index 0 is the connected section, index 1 is the
            // gusset.
            double[] dTickness = new double[2];
            double[] dFu = new double[2];

            // The section named in the filler data for M1 or M2 supplies the flange thickness used
            // as ply 0.
            DSCPROFILESACCESSCOMLib.ProfType ProfType = new DSCPROFILESACCESSCOMLib.ProfType();
            if (bFromColumnConnection)
                ProfType.createProfType(fillerData.sSectionTypeC_BB_BW_WB_M1, fillerData.sSectionSizeC_BB_BW_WB_M1);
            else
                ProfType.createProfType(fillerData.sSectionTypeC_BB_BW_WB_M2, fillerData.sSectionSizeC_BB_BW_WB_M2);

            dFu[0] = m_AngleMaterial.Fu;
            dFu[1] = m_PlateMaterial.Fu;
            dTickness[0] = ProfType.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kFlange);
            dTickness[1] = fillerData.dGussetThickness;

            BoltStrengthCheck Check = new BoltStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), Report, 
                                                            m_NAStandard, m_DesignSystem, BoltPattern, dFu, dTickness,
                                                            false);

            Check.BoltCheckingOnAdditionalObject = true;
            // Two identical connected objects are assumed when the filler data records zero
            // angles, otherwise one; for example, an angle count of 0 gives 2 and a count of 3
            // gives 1.
            if(bFromColumnConnection)
                Check.NumberOfIdenticalConnObjs = (fillerData.nNumberOfAnglesC_BB_BW_WB_M1 == 0) ? 2 : 1;
            else
                Check.NumberOfIdenticalConnObjs = (fillerData.nNumberOfAnglesC_BB_BW_WB_M2 == 0) ? 2 : 1;

            // Vertical and horizontal offsets are zeroed on both indices before the check runs.
            Check.BoltVerticalTopOffset[0] = 0;
            Check.BoltVerticalTopOffset[1] = 0;
                    
            Check.BoltHorizontalLeftOffset[0] = 0;
            Check.BoltHorizontalLeftOffset[1] = 0;

            Check.ThreadCondition = m_BoltThreadCondition;            
            // Bolt standard and material fall back to the defaults provider when the joint has no
            // MemberBolts parameter.
            Check.BoltStandard = (string)Utils.getJointParameter(m_joint, "MemberBoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            Check.BoltMaterial = (string)Utils.getJointParameter(m_joint, "MemberBoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            Check.UseElasticMethod = m_nBoltCheckMethod;
            Check.BoltsOnGusset = true;

            double dN, dV, dM;

            // The vertical force becomes dN and the horizontal force becomes dV. A horizontal
            // force of zero or below, for example -10, flags the check as shear-only.
            if (bFromColumnConnection)
            {
                if (m_dHc[nTorsorsIndex] < 0 || Utils.Equals(m_dHc[nTorsorsIndex], 0))
                    Check.OnlyShearForceExists = true;

                dN = m_dVc[nTorsorsIndex];
                dV = m_dHc[nTorsorsIndex];
                dM = m_dMc[nTorsorsIndex];                
            }
            else
            {
                if (m_dHb[nTorsorsIndex] < 0 || Utils.Equals(m_dHb[nTorsorsIndex],0))
                    Check.OnlyShearForceExists = true;

                dN = m_dVb[nTorsorsIndex];
                dV = m_dHb[nTorsorsIndex];
                dM = m_dMb[nTorsorsIndex];
            }
            Check.Moment = dM;
            // The first argument is the resultant of the two components; for example, dN = 3 and
            // dV = 4 give 5. dN is then passed twice more after dV.
            jointStatus = (Check.Check(Math.Sqrt(dN * dN + dV * dV), dV, dN, dN) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
        #endregion
            return jointStatus;
        }
        /// <summary>
        /// Checks the bolts joining an end plate (when bEndPlate is set) or angles to the
        /// base-plate element InputObjects[1]. It runs a conditions check, a moment end-plate check
        /// and a bearing check on the beam-side forces.
        /// </summary>
        private eJointStatus checkBoltsOnBasePlate(JointFillerData fillerData,
                                                   JointDesignReport Report,
                                                   RectangularBoltPattern BoltPattern,
                                                   double dLeftOffset,
                                                   double dRightOffset,
                                                   double dAngleThickness,
                                                   bool bEndPlate,
                                                   int nTorsorsIndex)
        {
            double[] dTickness = new double[2];
            double[] dFu = new double[2];

            // Ply 0 is either the end plate (thickness PWBM2, plate material) or the angle (given
            // thickness, angle material); ply 1 uses the base-plate material.
            dFu[0] = bEndPlate ? m_PlateMaterial.Fu : m_AngleMaterial.Fu;
            dFu[1] = m_BasePlateMaterial.Fu;
            
            dTickness[0] = bEndPlate? fillerData.dThicknessPWBM2 : dAngleThickness;

            #region             
            // bRotated compares InputObjects[0] with InputObjects[2], and its negation becomes the
            // last argument of the moment check.
            Utils.isMainBeamRotated(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[2] as IBeam, out bool bRotated);

            // A plate element supplies its own thickness. A beam supplies its flange thickness
            // when not rotated relative to InputObjects[2], and its web thickness when rotated.
            if (m_joint.InputObjects[1].IsKindOf(eClassType.kPlateClassType))
                dTickness[1] = (m_joint.InputObjects[1] as IPlate).Thickness;
            else
            {
                Utils.isMainBeamRotated(m_joint.InputObjects[1] as IBeam, m_joint.InputObjects[2] as IBeam, out bool bRotated1);
                if (!bRotated1)
                    dTickness[1] = (m_joint.InputObjects[1] as IBeam).getProfType().getGeometricalData(eProfCommonData.kFlange);
                else
                    dTickness[1] = (m_joint.InputObjects[1] as IBeam).getProfType().getGeometricalData(eProfCommonData.kWeb);
            }

            // This call derives dHtickness, nSign and nMinusN from the same bolt pattern, so it
            // must run before ChkM is constructed.
            computeBoltData4ColumnFlange_BeamSituation(BoltPattern, out double dHtickness, out int nSign, out int nMinusN);
            BoltStrengthCheck_MomentEndPlate ChkM = new BoltStrengthCheck_MomentEndPlate(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern, dTickness, dHtickness, nSign, nMinusN, 0, !bRotated);
            BoltStrengthCheck Check = new BoltStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern, dFu, dTickness, true);

            #endregion

            ChkM.BoltStandard = (string)Utils.getJointParameter(m_joint, "MemberBoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            ChkM.BoltMaterial = (string)Utils.getJointParameter(m_joint, "MemberBoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));

            // The profile width of InputObjects[2] and the left and right offsets are set on ChkM
            // at index 1 only.
            ChkM.SecBeamWidth = (m_joint.InputObjects[2] as IBeam).getProfType().getGeometricalData(eProfCommonData.kWidth);
            ChkM.BoltHorizontalRightOffset[1] = dRightOffset;
            ChkM.BoltHorizontalLeftOffset[1] = dLeftOffset;

            Check.BoltCheckingOnAdditionalObject = true;
            // An end plate counts as one connected object; angles count as two when the M2 angle
            // count is zero, otherwise one.
            if(bEndPlate)
                Check.NumberOfIdenticalConnObjs = 1;
            else
                Check.NumberOfIdenticalConnObjs = (fillerData.nNumberOfAnglesC_BB_BW_WB_M2 == 0) ? 2 : 1;

            Check.BoltVerticalTopOffset[0] = 0;
            Check.BoltVerticalTopOffset[1] = 0;

            Check.BoltHorizontalLeftOffset[0] = 0;
            Check.BoltHorizontalLeftOffset[1] = 0;

            Check.ThreadCondition = m_BoltThreadCondition;
            Check.BoltStandard = (string)Utils.getJointParameter(m_joint, "MemberBoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            Check.BoltMaterial = (string)Utils.getJointParameter(m_joint, "MemberBoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            // Marks these as base-plate bolts; the column version does not set this flag.
            Check.BoltsOnBasePlate = true;

            // All three checks are evaluated, because | on enum values does not short-circuit, and
            // their statuses are combined bitwise. The moment check receives Mb, Hb and Vb; the
            // bearing check receives Hb, 0, Hb, Vb and Vb.
            eJointStatus result = ((Check.VerifyConditions() == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK) | 
                                  ((ChkM.Check(m_dMb[nTorsorsIndex], m_dHb[nTorsorsIndex], m_dVb[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK) | 
                                    ((Check.BoltBearingVerification(m_dHb[nTorsorsIndex], 0, m_dHb[nTorsorsIndex], m_dVb[nTorsorsIndex], m_dVb[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK);

            return result;
        }
        /// <summary>
        /// Follows the same scheme as checkBoltsOnBasePlate, but against the column
        /// InputObjects[0]. It uses the column material, end-plate thickness PWBM1, the M1 angle
        /// count and the column-side forces m_dMc, m_dHc and m_dVc.
        /// </summary>
        private eJointStatus checkBoltsOnColumn(JointFillerData fillerData,
                                                JointDesignReport Report,
                                                RectangularBoltPattern BoltPattern,
                                                double dLeftOffset,
                                                double dRightOffset,
                                                double dAngleThickness,
                                                bool bEndPlate,
                                                int nTorsorsIndex)
        {
            double[] dTickness = new double[2];
            double[] dFu = new double[2];

            dFu[0] = bEndPlate ? m_PlateMaterial.Fu : m_AngleMaterial.Fu;
            dFu[1] = m_ColumnMaterial.Fu;

            dTickness[0] =  bEndPlate? fillerData.dThicknessPWBM1: dAngleThickness;
                                
            #region            
            // Both bRotated and bRot come from the same InputObjects[0]/InputObjects[2] pair. The
            // column's flange thickness is used when it is not rotated, and its web thickness when
            // it is.
            Utils.isMainBeamRotated(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[2] as IBeam, out bool bRotated);
            Utils.isMainBeamRotated(m_joint.InputObjects[0] as IBeam, m_joint.InputObjects[2] as IBeam, out bool bRot);
            if (!bRotated)
                dTickness[1] = (m_joint.InputObjects[0] as IBeam).getProfType().getGeometricalData(eProfCommonData.kFlange);
            else
                dTickness[1] = (m_joint.InputObjects[0] as IBeam).getProfType().getGeometricalData(eProfCommonData.kWeb);

            // Must run before ChkM is built, since its three outputs go into the constructor.
            computeBoltData4ColumnFlange_BeamSituation(BoltPattern, out double dHtickness, out int nSign, out int nMinusN);
            BoltStrengthCheck_MomentEndPlate ChkM = new BoltStrengthCheck_MomentEndPlate(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern, dTickness, dHtickness, nSign, nMinusN, 0, !bRot);
            BoltStrengthCheck Check = new BoltStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), Report, m_NAStandard, m_DesignSystem, BoltPattern, dFu, dTickness, true);

            #endregion

            ChkM.BoltStandard = (string)Utils.getJointParameter(m_joint, "MemberBoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            ChkM.BoltMaterial = (string)Utils.getJointParameter(m_joint, "MemberBoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));

            ChkM.SecBeamWidth = (m_joint.InputObjects[2] as IBeam).getProfType().getGeometricalData(eProfCommonData.kWidth);
            ChkM.BoltHorizontalRightOffset[1] = dRightOffset;
            ChkM.BoltHorizontalLeftOffset[1] = dLeftOffset;

            Check.BoltCheckingOnAdditionalObject = true;
            // An end plate counts as one object; angles count as two when the M1 angle count is
            // zero, otherwise one.
            if (bEndPlate)
                Check.NumberOfIdenticalConnObjs = 1;
            else
                Check.NumberOfIdenticalConnObjs = (fillerData.nNumberOfAnglesC_BB_BW_WB_M1 == 0) ? 2 : 1;

            Check.BoltVerticalTopOffset[0] = 0;
            Check.BoltVerticalTopOffset[1] = 0;

            Check.BoltHorizontalLeftOffset[0] = 0;
            Check.BoltHorizontalLeftOffset[1] = 0;

            Check.ThreadCondition = m_BoltThreadCondition;
            Check.BoltStandard = (string)Utils.getJointParameter(m_joint, "MemberBoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            Check.BoltMaterial = (string)Utils.getJointParameter(m_joint, "MemberBoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));

            // Bearing here receives Vc, 0, Hc, Vc and Vc, so its first argument is the vertical
            // force, whereas the base-plate version leads with Hb.
            eJointStatus result = ((Check.VerifyConditions() == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK) |
                                  ((ChkM.Check(m_dMc[nTorsorsIndex], m_dHc[nTorsorsIndex], m_dVc[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK) |
                                  ((Check.BoltBearingVerification(m_dVc[nTorsorsIndex], 0, m_dHc[nTorsorsIndex], m_dVc[nTorsorsIndex], m_dVc[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK);

            return result;
        }
        
        /// <summary>
        /// Sizes the diagonal's bolts. Starting from fillerData.dBoltDiameter, it steps to the next
        /// available diameter until the strength check passes or the lookup reports no further
        /// size. It then runs a final reporting check with the settled diameter. fillerData and
        /// BoltPattern are passed by ref and are replaced.
        /// </summary>
        private eJointStatus presizeBolts(ref JointFillerData fillerData, JointDesignReport Report, ref RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {            
            eJointStatus jointStatus = eJointStatus.eJointStatus_CHECK;
            double[] dTickness = new double[2];
            double[] dFu = new double[2];            

            // Ply 0 is the gusset and ply 1 the web thickness tw of the diagonal InputObjects[2];
            // Fu uses plate then diagonal material, in the same order.
            dTickness[0] = fillerData.dGussetThickness;
            dTickness[1] = new ProfileData(m_joint.InputObjects[2] as IBeam).tw;

            dFu[0] = m_PlateMaterial.Fu;
            dFu[1] = m_DiagonalMaterial.Fu;

            #region Calculate bolts pattern initial guess, and do strength check
            // Kept so that both the joint parameter and the filler data can be restored if no
            // diameter passes.
            double dBoltInitialDiameter = fillerData.dBoltDiameter;
            bool loop = true;
            // These DiagonalBolts parameters drive both the strength checks and the next-diameter
            // lookup.
            string boltStandard = (string)Utils.getJointParameter(m_joint, "DiagonalBoltsStandard", ASDefaultsProvider.Instance.GetDefaultString(401, "Norm"));
            string boltSet = (string)Utils.getJointParameter(m_joint, "DiagonalBoltsSet", ASDefaultsProvider.Instance.GetDefaultString(401, "Garnitur"));
            string boltMaterial = (string)Utils.getJointParameter(m_joint, "DiagonalBoltsMaterial", ASDefaultsProvider.Instance.GetDefaultString(401, "Material"));
            // A scratch report collects one chapter per attempt; only its last chapter reaches the
            // caller's Report.
            JointDesignReport ReportBoltChecking = new JointDesignReport(new UnitsManager(m_joint.Units));
            ReportBoltChecking.Name = Prompts.Instance["CurrentReport"];
            ReportBoltChecking.AddLoadCase("");

            #region Estimate bolt diameter 
            // The loop continues while the check fails and loop stays true; loop is cleared
            // through the out argument of getNextAvailableBoltDiameter.
            while ((jointStatus != eJointStatus.eJointStatus_OK) & loop)
            {
                // The pattern is rebuilt from fillerData on every pass, so the diameter written at
                // the end of the previous pass takes effect here.
                getBoltPattern(ref fillerData, out BoltPattern, false);
                
                ReportBoltChecking.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
                // Capacity values are reset on every pass so that each attempt starts from fresh
                // figures.
                ReportBoltChecking.ConnectionCapacity.resetValues();
                BoltStrengthCheck ChkBolts4Tube = new BoltStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), ReportBoltChecking,
                                                                        m_NAStandard, m_DesignSystem,
                                                                        BoltPattern, dFu, dTickness, false);
                ChkBolts4Tube.UsedForChecking = false;
                ChkBolts4Tube.ThreadCondition = m_BoltThreadCondition;
                ChkBolts4Tube.BoltStandard = boltStandard;
                ChkBolts4Tube.BoltMaterial = boltMaterial;
                // Two identical connected objects are used when nCentered is 2, otherwise one.
                ChkBolts4Tube.NumberOfIdenticalConnObjs = (fillerData.nCentered == 2) ? 2 : 1;
                ChkBolts4Tube.UseElasticMethod = m_nBoltCheckMethod;

                // An axial force m_dfP of zero or below marks the check as shear-only. Because
                // only magnitudes of m_dfP are passed below, the sign affects nothing but this
                // flag.
                if (m_dfP[nTorsorsIndex] < 0 || Utils.Equals(m_dfP[nTorsorsIndex],0))
                    ChkBolts4Tube.OnlyShearForceExists = true;

                jointStatus = (ChkBolts4Tube.Check(Math.Abs(m_dfP[nTorsorsIndex]), Math.Abs(m_dfP[nTorsorsIndex]), m_dfV[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                if (jointStatus != eJointStatus.eJointStatus_OK)
                {
                    #region Bolt diameter is incremented untill bolt checking achieves ok, or no larger bolt diameter is available
                    double dDiameter = fillerData.dBoltDiameter;

                    // The next size is looked up from the current diameter for the chosen
                    // standard, set and material. The result is written to the pattern, the joint
                    // parameter and fillerData, so the next pass rebuilds the pattern with it.
                    BoltPattern.BoltDiameter = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorBase.Instance.getNextAvailableBoltDiameter(boltStandard, boltSet, boltMaterial, dDiameter, out loop);

                    m_joint.SetJointParam(BoltPattern.BoltDiameter, "DiagonalBoltsDiameter");
                    fillerData.dBoltDiameter = BoltPattern.BoltDiameter;
                    #endregion
                }
            }

            // When the loop ends without OK, the starting diameter is written back to both the
            // joint parameter and fillerData.
            if (jointStatus != eJointStatus.eJointStatus_OK) //check is not OK, restore original bolt dimaneter
            {
                m_joint.SetJointParam(dBoltInitialDiameter, "DiagonalBoltsDiameter");
                fillerData.dBoltDiameter = dBoltInitialDiameter;
            }
            else
            {
                // On success the passing diameter is stored in fillerData and in the joint
                // parameter.
                fillerData.dBoltDiameter = BoltPattern.BoltDiameter;
                m_joint.SetJointParam(fillerData.dBoltDiameter, "DiagonalBoltsDiameter");
            }
            #endregion
            #endregion

            //do bolt Checking
            getBoltPattern(ref fillerData, out BoltPattern, false);
            
            // The final pass repeats the sizing check with UsedForChecking set to true, on a
            // pattern rebuilt from the settled diameter.
            ReportBoltChecking.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            ReportBoltChecking.ConnectionCapacity.resetValues();
            BoltStrengthCheck ChkBoltsAfter4Plug = new BoltStrengthCheck(NAJoints.BracingToPlate, new UnitsManager(m_joint.Units), ReportBoltChecking, m_NAStandard, m_DesignSystem, BoltPattern, dFu, dTickness, false);
            ChkBoltsAfter4Plug.UsedForChecking = true;
            ChkBoltsAfter4Plug.ThreadCondition = m_BoltThreadCondition;
            ChkBoltsAfter4Plug.BoltStandard = boltStandard;
            ChkBoltsAfter4Plug.BoltMaterial = boltMaterial;
            ChkBoltsAfter4Plug.NumberOfIdenticalConnObjs = (fillerData.nCentered == 2) ? 2 : 1;
            ChkBoltsAfter4Plug.UseElasticMethod = m_nBoltCheckMethod;

            // The same shear-only rule as in the sizing loop applies: m_dfP of zero or below sets
            // the flag.
            if (m_dfP[nTorsorsIndex] < 0 || Utils.Equals(m_dfP[nTorsorsIndex], 0))
                ChkBoltsAfter4Plug.OnlyShearForceExists = true;

            jointStatus = (ChkBoltsAfter4Plug.Check(Math.Abs(m_dfP[nTorsorsIndex]), Math.Abs(m_dfP[nTorsorsIndex]), m_dfV[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.OK) ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

            // Capacity values are copied first. A fresh chapter is then added to Report and
            // replaced by the scratch report's last chapter, which holds this final check.
            Report.ConnectionCapacity.setNecessaryValuesFrom(ReportBoltChecking.ConnectionCapacity);
            Report.AddChapter(Prompts.Instance["JCheck_BoltChecking"]);
            Report.Chapter[Report.Chapter.Length - 1] = ReportBoltChecking.Chapter[ReportBoltChecking.Chapter.Length - 1];
            return jointStatus;
        }
        #endregion
    }
}
