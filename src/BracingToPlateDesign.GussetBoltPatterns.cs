/*
 * Builds a two-column rectangular bolt pattern for bracing bolted to a gusset and returns it with
 * the section-derived offset and leg thickness. The two methods differ only in reading either the
 * M1 or the M2 fields of JointFillerData and in which joint parameter they write back. Each one
 * optionally adds a bolt and stores the new count on the joint. It then lays out row gaps by
 * stagger mode, sizes the columns from the member section's leg, and gives each column round or
 * slotted holes.
 */
using AstRoofCLRCommon;
using AstREPORTGENERATORLib;
using AstSTEELAUTOMATIONLib;
using DSCCUSTOMCALCULATORSLib;
using DSCGEOMCOMLib;
using Microsoft.Win32;
using JointDesignUtils;
using AstSteelDesignInterface;
using ASTCONTROLSLib;

namespace NAJointDesign
{
    public partial class BracingToPlateDesign : INodeStressAppModule, INodeStressAppAutoConnection
    {
        #region Private Functions

        /// <summary>
        /// Because fillerData is passed by ref, a bolt added here is seen by the caller.
        /// dRightOffset is always returned as zero.
        /// </summary>
        private void getBoltPatternOnGussetAtColum(ref JointFillerData fillerData, out RectangularBoltPattern BoltPattern, bool bIncreaseNumberOfRows, out double dLeftOffset, out double dRightOffset, out double dAngleThickness)
        {
            // Out parameters must be assigned before any exit, so they start at zero and are
            // overwritten further down.
            dLeftOffset = 0;
            dRightOffset = 0;
            dAngleThickness = 0;

            // The count is bumped and written to the joint before the pattern is built, so the
            // pattern's row count and the stored NumberOfBoltsC_BB_BW_WB_M1 parameter agree.
            if (bIncreaseNumberOfRows)
            {
                fillerData.nNumberOfBoltsC_BB_BW_WB_M1++;
                m_joint.SetJointParam(fillerData.nNumberOfBoltsC_BB_BW_WB_M1, "NumberOfBoltsC_BB_BW_WB_M1");
            }

            // Stagger mode 4 builds one row fewer than the bolt count; every other mode builds one
            // row per bolt.
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nBoltStaggerC_BB_BW_WB_M1 == 4 ? fillerData.nNumberOfBoltsC_BB_BW_WB_M1 - 1 : fillerData.nNumberOfBoltsC_BB_BW_WB_M1,
                                                   1, fillerData.dMemberBoltsDiameter, 2);
            // For modes 0, 1 and 3, the row gaps run edge distance 2, then spacing between bolts,
            // then edge distance 1. That gives n+1 entries for n rows; with n=3 they are indices 0
            // to 3.
            if ((fillerData.nBoltStaggerC_BB_BW_WB_M1 == 0) || (fillerData.nBoltStaggerC_BB_BW_WB_M1 == 1) || (fillerData.nBoltStaggerC_BB_BW_WB_M1 == 3))
            {
                BoltPattern.IntermedDistRows[0] = fillerData.dEdgeDistance2C_BB_BW_WB_M1;
                for (int t = 1; t < fillerData.nNumberOfBoltsC_BB_BW_WB_M1; t++)
                    BoltPattern.IntermedDistRows[t] = fillerData.dSpacingC_BB_BW_WB_M1;
                BoltPattern.IntermedDistRows[fillerData.nNumberOfBoltsC_BB_BW_WB_M1] = fillerData.dEdgeDistance1C_BB_BW_WB_M1; ;
            }
            else if (fillerData.nBoltStaggerC_BB_BW_WB_M1 == 2)
            {
                // Mode 2 shifts the first and last gaps by half a spacing in opposite directions.
                // For example, edge distances of 40 and spacing 70 give a first gap of 40-35=5 and
                // a last gap of 40+35=75.
                double dFirstBoltDist = fillerData.dEdgeDistance2C_BB_BW_WB_M1 - (fillerData.dSpacingC_BB_BW_WB_M1 / 2);
                double dLastBoltDist = fillerData.dEdgeDistance1C_BB_BW_WB_M1 + (fillerData.dSpacingC_BB_BW_WB_M1 / 2);

                BoltPattern.IntermedDistRows[0] = dFirstBoltDist;
                for (int t = 1; t < fillerData.nNumberOfBoltsC_BB_BW_WB_M1; t++)
                    BoltPattern.IntermedDistRows[t] = fillerData.dSpacingC_BB_BW_WB_M1;
                BoltPattern.IntermedDistRows[fillerData.nNumberOfBoltsC_BB_BW_WB_M1] = dLastBoltDist;
            }
            else
            {
                // For any remaining mode, including 4, both end gaps grow by half a spacing; edge
                // distance 2 of 40 and spacing 70 give 75. This branch writes n entries, indices 0
                // to n-1, which is one more than the n-1 rows built for mode 4.
                double dFirstBoltDist = fillerData.dEdgeDistance2C_BB_BW_WB_M1 + (fillerData.dSpacingC_BB_BW_WB_M1 / 2);
                double dLastBoltDist = fillerData.dEdgeDistance1C_BB_BW_WB_M1 + (fillerData.dSpacingC_BB_BW_WB_M1 / 2);
                BoltPattern.IntermedDistRows[0] = dFirstBoltDist;
                // The loop stops one short, so with n=4 the gaps are index 0 first, 1 and 2
                // spacing, and 3 last.
                for (int t = 1; t < fillerData.nNumberOfBoltsC_BB_BW_WB_M1 - 1; t++)
                    BoltPattern.IntermedDistRows[t] = fillerData.dSpacingC_BB_BW_WB_M1;
                BoltPattern.IntermedDistRows[fillerData.nNumberOfBoltsC_BB_BW_WB_M1 - 1] = dLastBoltDist;
            }

            // The section is looked up from its type and size strings to read leg dimensions.
            DSCPROFILESACCESSCOMLib.ProfType m_clsMemberSection = new DSCPROFILESACCESSCOMLib.ProfType();
            m_clsMemberSection.createProfType(fillerData.sSectionTypeC_BB_BW_WB_M1, fillerData.sSectionSizeC_BB_BW_WB_M1);
            // The value returned as dAngleThickness is the section's kFlange geometric value.
            dAngleThickness = m_clsMemberSection.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kFlange);

            // The leg the bolts pass through sets the total column width. It is the section width
            // when the long leg is the outstand leg, otherwise the profile height.
            if (fillerData.nLongLegSideC_BB_BW_WB_M1 == (int)ELongSide.LS_outstandLeg)
                dLeftOffset = m_clsMemberSection.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kWidth);
            else
                dLeftOffset = m_clsMemberSection.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kProfHeight);

            // In both branches the two column gaps add up to dLeftOffset. Only the split point
            // moves.
            if (fillerData.nSetOutAtGussetC_BB_BW_WB_M1 == 0)
            {
                BoltPattern.IntermedDistCols[0] = fillerData.dBackMark2C_BB_BW_WB_M1;
                BoltPattern.IntermedDistCols[1] = dLeftOffset - fillerData.dBackMark2C_BB_BW_WB_M1;
            }
            else
            {
                // When set out is not 0, the clip clearance is taken off the back mark. For
                // example, a leg of 100, a back mark of 60 and a clearance of 10 give gaps of 50
                // and 50.
                BoltPattern.IntermedDistCols[0] = fillerData.dBackMark2C_BB_BW_WB_M1 - fillerData.dClipClearanceToMainC_BB_BW_WB_M1;
                BoltPattern.IntermedDistCols[1] = dLeftOffset - BoltPattern.IntermedDistCols[0];
            }

            // The hole tolerance is read from the project defaults on every call and added to the
            // bolt diameter for every non-slotted hole dimension.
            double dHoleTolerance = ASDefaultsProvider.Instance.GetDefaultDouble((int)DefaultProject.Project, "HoleTolerance");
            // Index i walks the two columns of the pattern. Each column gets its own hole lengths
            // and offsets.
            for (int i = 0; i < 2; i++)
            {
                // Column 0 is slotted when the slotted-part setting is the inside leg or All.
                // Column 1 is slotted when it is the outstand leg or All.
                if ((i == 0 && (fillerData.nSlottedPartsGussetC_M1 == (int)ELongSide.LS_insideLeg || fillerData.nSlottedPartsGussetC_M1 == (int)ELongSide.All)) ||
                    (i == 1 && (fillerData.nSlottedPartsGussetC_M1 == (int)ELongSide.LS_outstandLeg || fillerData.nSlottedPartsGussetC_M1 == (int)ELongSide.All)))
                {
                    // In the ESlotDirLargury direction, the slot length and offset go on the
                    // horizontal axis and the vertical size stays at diameter plus tolerance. Any
                    // other direction puts them on the vertical axis instead.
                    if (fillerData.nSlotDirectionGussetC_M1 == (int)ESlotDir.ESlotDirLargury)
                    {
                        BoltPattern.Hole.HorizLength[i] = fillerData.dSlotLengthGussetC_M1;
                        BoltPattern.Hole.VertLength[i] = fillerData.dMemberBoltsDiameter + dHoleTolerance;
                        BoltPattern.Hole.HorizOffset[i] = fillerData.dSlotOffsetGussetC_M1;
                        BoltPattern.Hole.VertOffset[i] = 0;
                    }
                    else
                    {
                        BoltPattern.Hole.HorizLength[i] = fillerData.dMemberBoltsDiameter + dHoleTolerance;
                        BoltPattern.Hole.VertLength[i] = fillerData.dSlotLengthGussetC_M1;
                        BoltPattern.Hole.HorizOffset[i] = 0;
                        BoltPattern.Hole.VertOffset[i] = fillerData.dSlotOffsetGussetC_M1;
                    }
                }
                else
                {
                    // An unslotted column gets a round hole of diameter plus tolerance on both
                    // axes, for example 20+2=22, with no offset.
                    BoltPattern.Hole.HorizLength[i] = fillerData.dMemberBoltsDiameter + dHoleTolerance;
                    BoltPattern.Hole.VertLength[i] = fillerData.dMemberBoltsDiameter + dHoleTolerance;
                    BoltPattern.Hole.HorizOffset[i] = 0;
                    BoltPattern.Hole.VertOffset[i] = 0;
                }
            }
        }

        /// <summary>
        /// Same procedure as the M1 method, driven entirely by the M2 fields of fillerData.
        /// dRightOffset again stays zero.
        /// </summary>
        private void getBoltPatternOnGussetAtBasePlate(ref JointFillerData fillerData, out RectangularBoltPattern BoltPattern, bool bIncreaseNumberOfRows, out double dLeftOffset, out double dRightOffset, out double dAngleThickness)
        {
            dLeftOffset = 0;
            dRightOffset = 0;
            dAngleThickness = 0;

            // The incremented M2 count is written to NumberOfBoltsC_BB_BW_WB_M2 before the pattern
            // is created, keeping the joint parameter and the row count in step.
            if (bIncreaseNumberOfRows)
            {
                fillerData.nNumberOfBoltsC_BB_BW_WB_M2++;
                m_joint.SetJointParam(fillerData.nNumberOfBoltsC_BB_BW_WB_M2, "NumberOfBoltsC_BB_BW_WB_M2");
            }

            // As for M1, stagger mode 4 builds one row fewer than the M2 bolt count.
            BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nBoltStaggerC_BB_BW_WB_M2 == 4 ? fillerData.nNumberOfBoltsC_BB_BW_WB_M2 - 1 : fillerData.nNumberOfBoltsC_BB_BW_WB_M2,
                                                   1, fillerData.dMemberBoltsDiameter, 2);
            // Modes 0, 1 and 3 write n+1 row gaps: edge distance 2, then n-1 spacings, then edge
            // distance 1.
            if ((fillerData.nBoltStaggerC_BB_BW_WB_M2 == 0) || (fillerData.nBoltStaggerC_BB_BW_WB_M2 == 1) || (fillerData.nBoltStaggerC_BB_BW_WB_M2 == 3))
            {
                BoltPattern.IntermedDistRows[0] = fillerData.dEdgeDistance2C_BB_BW_WB_M2;
                for (int t = 1; t < fillerData.nNumberOfBoltsC_BB_BW_WB_M2; t++)
                    BoltPattern.IntermedDistRows[t] = fillerData.dSpacingC_BB_BW_WB_M2;
                BoltPattern.IntermedDistRows[fillerData.nNumberOfBoltsC_BB_BW_WB_M2] = fillerData.dEdgeDistance1C_BB_BW_WB_M2; ;
            }
            else if (fillerData.nBoltStaggerC_BB_BW_WB_M2 == 2)
            {
                // Mode 2 takes half a spacing off the first gap and adds it to the last.
                double dFirstBoltDist = fillerData.dEdgeDistance2C_BB_BW_WB_M2 - (fillerData.dSpacingC_BB_BW_WB_M2 / 2);
                double dLastBoltDist = fillerData.dEdgeDistance1C_BB_BW_WB_M2 + (fillerData.dSpacingC_BB_BW_WB_M2 / 2);

                BoltPattern.IntermedDistRows[0] = dFirstBoltDist;
                for (int t = 1; t < fillerData.nNumberOfBoltsC_BB_BW_WB_M2; t++)
                    BoltPattern.IntermedDistRows[t] = fillerData.dSpacingC_BB_BW_WB_M2;
                BoltPattern.IntermedDistRows[fillerData.nNumberOfBoltsC_BB_BW_WB_M2] = dLastBoltDist;
            }
            else
            {
                // Any other mode adds half a spacing to both end gaps. It writes n entries, with
                // n-2 spacings between them.
                double dFirstBoltDist = fillerData.dEdgeDistance2C_BB_BW_WB_M2 + (fillerData.dSpacingC_BB_BW_WB_M2 / 2);
                double dLastBoltDist = fillerData.dEdgeDistance1C_BB_BW_WB_M2 + (fillerData.dSpacingC_BB_BW_WB_M2 / 2);
                BoltPattern.IntermedDistRows[0] = dFirstBoltDist;
                for (int t = 1; t < fillerData.nNumberOfBoltsC_BB_BW_WB_M2 - 1; t++)
                    BoltPattern.IntermedDistRows[t] = fillerData.dSpacingC_BB_BW_WB_M2;
                BoltPattern.IntermedDistRows[fillerData.nNumberOfBoltsC_BB_BW_WB_M2 - 1] = dLastBoltDist;
            }

            // The M2 section type and size give the leg dimensions used for the thickness and the
            // column width below.
            DSCPROFILESACCESSCOMLib.ProfType m_clsMemberSection = new DSCPROFILESACCESSCOMLib.ProfType();
            m_clsMemberSection.createProfType(fillerData.sSectionTypeC_BB_BW_WB_M2, fillerData.sSectionSizeC_BB_BW_WB_M2);
            dAngleThickness = m_clsMemberSection.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kFlange);

            // The outstand long-leg choice selects the section width for dLeftOffset; any other
            // value selects the profile height.
            if (fillerData.nLongLegSideC_BB_BW_WB_M2 == (int)ELongSide.LS_outstandLeg)
                dLeftOffset = m_clsMemberSection.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kWidth);
            else
                dLeftOffset = m_clsMemberSection.getGeometricalData(DSCPROFILESACCESSCOMLib.eProfCommonData.kProfHeight);

            // Both column gaps again sum to dLeftOffset. Set out 0 splits the width at the back
            // mark alone.
            if (fillerData.nSetOutAtGussetC_BB_BW_WB_M2 == 0)
            {
                BoltPattern.IntermedDistCols[0] = fillerData.dBackMark2C_BB_BW_WB_M2;
                BoltPattern.IntermedDistCols[1] = dLeftOffset - fillerData.dBackMark2C_BB_BW_WB_M2;
            }
            else
            {
                // Any other set out value moves the split toward the first column by the clip
                // clearance.
                BoltPattern.IntermedDistCols[0] = fillerData.dBackMark2C_BB_BW_WB_M2 - fillerData.dClipClearanceToMainC_BB_BW_WB_M2;
                BoltPattern.IntermedDistCols[1] = dLeftOffset - BoltPattern.IntermedDistCols[0];
            }

            // The same project hole tolerance applies here, read fresh on each call.
            double dHoleTolerance = ASDefaultsProvider.Instance.GetDefaultDouble((int)DefaultProject.Project, "HoleTolerance");
            for (int i = 0; i < 2; i++)
            {
                // Slotting per column follows nSlottedPartsGussetC_M2 using the same inside,
                // outstand and All test as M1.
                if ((i == 0 && (fillerData.nSlottedPartsGussetC_M2 == (int)ELongSide.LS_insideLeg || fillerData.nSlottedPartsGussetC_M2 == (int)ELongSide.All)) ||
                    (i == 1 && (fillerData.nSlottedPartsGussetC_M2 == (int)ELongSide.LS_outstandLeg || fillerData.nSlottedPartsGussetC_M2 == (int)ELongSide.All)))
                {
                    // The M2 slot direction picks the axis that receives the slot length and
                    // offset.
                    if (fillerData.nSlotDirectionGussetC_M2 == (int)ESlotDir.ESlotDirLargury)
                    {
                        BoltPattern.Hole.HorizLength[i] = fillerData.dSlotLengthGussetC_M2;
                        BoltPattern.Hole.VertLength[i] = fillerData.dMemberBoltsDiameter + dHoleTolerance;
                        BoltPattern.Hole.HorizOffset[i] = fillerData.dSlotOffsetGussetC_M2;
                        BoltPattern.Hole.VertOffset[i] = 0;
                    }
                    else
                    {
                        BoltPattern.Hole.HorizLength[i] = fillerData.dMemberBoltsDiameter + dHoleTolerance;
                        BoltPattern.Hole.VertLength[i] = fillerData.dSlotLengthGussetC_M2;
                        BoltPattern.Hole.HorizOffset[i] = 0;
                        BoltPattern.Hole.VertOffset[i] = fillerData.dSlotOffsetGussetC_M2;
                    }
                }
                else
                {
                    // Columns without slots get equal horizontal and vertical sizes and zero
                    // offsets.
                    BoltPattern.Hole.HorizLength[i] = fillerData.dMemberBoltsDiameter + dHoleTolerance;
                    BoltPattern.Hole.VertLength[i] = fillerData.dMemberBoltsDiameter + dHoleTolerance;
                    BoltPattern.Hole.HorizOffset[i] = 0;
                    BoltPattern.Hole.VertOffset[i] = 0;
                }
            }
        }
        #endregion
    }
}
