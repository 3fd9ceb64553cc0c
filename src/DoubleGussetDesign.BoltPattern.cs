/*
 * Builds the rectangular bolt pattern that ties one diagonal to the gusset from that diagonal's
 * counts and spacings in the filler data. The diagonal index picks the input beam and which set of
 * paired filler fields applies. Column gaps are fitted to the diagonal's profile width or height,
 * depending on how the diagonal sits against the main beam.
 */
using AstSTEELAUTOMATIONLib;

using JointDesignUtils;

namespace NAJointDesign
{
    public partial class DoubleGussetDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
    {
        #region Private Methods

        private void getBoltPattern(JointFillerData fillerData, out RectangularBoltPattern BoltPattern, int nDiagIndex)
        {
            var MainBeam = (IBeam)m_joint.InputObjects[0];
            IBeam DiagBeam;
            int nLines, nCols;
            double dDistBoltDiag, dEdgeDist, dIntermedDistLines, dIntermedDistCols, dDistBoltGusset;

            // Index 1 means the first diagonal; any other value is treated as the second, which is
            // read from the last input object.
            if (nDiagIndex == 1)
            {
                DiagBeam = (IBeam)m_joint.InputObjects[1];
                nLines = fillerData.nGDNoLinesDiag1;
                nCols = fillerData.nGDNoColumnsDiag1;
                dDistBoltDiag = fillerData.dDistBoltDiag1;
                dEdgeDist = fillerData.dEdgeDist1;
                dIntermedDistLines = fillerData.dIntermedDistLines1;
                dIntermedDistCols = fillerData.dIntermedDistCols1;
                dDistBoltGusset = fillerData.dDistBoltGusset1;
            }
            else
            {
                DiagBeam = (IBeam)m_joint.InputObjects[m_joint.InputObjects.Count - 1];
                nLines = fillerData.nGDNoLinesDiag2;
                nCols = fillerData.nGDNoColumnsDiag2;
                dDistBoltDiag = fillerData.dDistBoltDiag2;
                dEdgeDist = fillerData.dEdgeDist2;
                dIntermedDistLines = fillerData.dIntermedDistLines2;
                dIntermedDistCols = fillerData.dIntermedDistCols2;
                dDistBoltGusset = fillerData.dDistBoltGusset2;
            }

            // A zero count on either axis gives an empty pattern and skips all spacing and hole
            // setup.
            if (nLines != 0 && nCols != 0)
            {
                BoltPattern = new RectangularBoltPattern(m_DesignSystem, nLines, nCols,
                    fillerData.dGDDiameter, 2);
            }
            else
            {
                BoltPattern = new RectangularBoltPattern(m_DesignSystem, 0, 0,
                   fillerData.dGDDiameter, 2);
                return;
            }

            // Row gaps fill nLines+1 slots: the end distance from the diagonal, then nLines-1
            // interior pitches, then the distance to the gusset.
            BoltPattern.IntermedDistRows[0] = dDistBoltDiag;
            for (int i = 1; i < nLines; i++)
            {
                BoltPattern.IntermedDistRows[i] = dIntermedDistLines;
            }
            BoltPattern.IntermedDistRows[nLines] = dDistBoltGusset;

            bool bIsAlong;
            Utils.isMainBeamRotated(DiagBeam, MainBeam, out bIsAlong, true);

            double DiagDimAlongJoint = 0;
            if(bIsAlong)
            {
                DiagDimAlongJoint = m_ProfilesData[nDiagIndex].W;
            }
            else
            {
                DiagDimAlongJoint = m_ProfilesData[nDiagIndex].H;
            }

            BoltPattern.IntermedDistCols[0] = dEdgeDist;
            for (int i = 1; i < nCols; i++)
            {
                BoltPattern.IntermedDistCols[i] = dIntermedDistCols;
            }
            // The last column gap takes the remainder, so all the gaps add up to the profile
            // dimension. For example, a width of 200 with an edge of 40 and three columns at a
            // pitch of 60 gives 200-40-120=40.
            BoltPattern.IntermedDistCols[nCols] = DiagDimAlongJoint - dEdgeDist - (nCols - 1) * dIntermedDistCols;

            double dHoleTol = ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
            // Both hole entries get the same round size, the diameter plus the tolerance, with no
            // offset.
            for (int i = 0; i < 2; i++)
            {
                BoltPattern.Hole.HorizLength[i] = fillerData.dGDDiameter + dHoleTol;
                BoltPattern.Hole.VertLength[i] = fillerData.dGDDiameter + dHoleTol;
                BoltPattern.Hole.HorizOffset[i] = 0;
                BoltPattern.Hole.VertOffset[i] = 0;
            }
        }

        #endregion
    }
}
