/*
 * Builds and checks the bolted or welded link between each of three diagonal members and a shared
 * gusset plate, one diagonal and one torsor at a time. getBoltPattern turns the per-diagonal
 * counts and spacings stored in JointFillerData into a RectangularBoltPattern. checkBolts and
 * checkBraceAndGusset then take that pattern, with a torsor index into the class force arrays, and
 * each writes its report chapters and returns an eJointStatus. In all three methods an nDiagIndex
 * of 1 or 2 selects that diagonal's data, and any other value falls through to diagonal 3.
 * setSituationPresizeValues separately loads the bolt diameter and diagonal distances from joint
 * parameters into the filler data before sizing.
 */
using System;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using JointDesignUtils;
using CheckState = JointDesignUtils.CheckState;

namespace NAJointDesign
{
    public partial class TripleGussetDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
    {
        #region Methods

        /// <summary>
        /// Marks the bolt and distance parameters as used by the situation, then copies four of
        /// them into fillerData. A parameter absent from the joint takes its fallback: the diameter
        /// comes from the defaults provider, and each of the three diagonal distances falls back to
        /// 20.0.
        /// </summary>
        private void setSituationPresizeValues(ref JointFillerData fillerData)
        {
            Utils.useSituationParameter(m_joint, "GDBoltsStandard");
            Utils.useSituationParameter(m_joint, "GDBoltsMaterial");
            Utils.useSituationParameter(m_joint, "GDBoltsSet");
            Utils.useSituationParameter(m_joint, "GDDiameter");
            Utils.useSituationParameter(m_joint, "Dist2Diag1");
            Utils.useSituationParameter(m_joint, "Dist2Diag2");
            Utils.useSituationParameter(m_joint, "Dist2Diag3");

            fillerData.dGDDiameter = (double)Utils.getJointParameter(m_joint, "GDDiameter",
                                                           ASDefaultsProvider.Instance.GetDefaultDouble(401, "Diameter"));
            fillerData.dDist2Diag1 = (double)Utils.getJointParameter(m_joint, "Dist2Diag1", 20.0);
            fillerData.dDist2Diag2 = (double)Utils.getJointParameter(m_joint, "Dist2Diag2", 20.0);
            fillerData.dDist2Diag3 = (double)Utils.getJointParameter(m_joint, "Dist2Diag3", 20.0);
        }

        /// <summary>
        /// Shows the parameters dialog modally for this joint, so the call blocks until the user
        /// closes it; bReadOnly is passed through to the dialog.
        /// </summary>
        public void ShowAutoConnectionSituationPages(bool bReadOnly)
        {
            TripleGussetParametersDlg ParametersDlg = new TripleGussetParametersDlg();
            ParametersDlg.setJoint(this, bReadOnly);
            ParametersDlg.ShowDialog();
        }

        #endregion //Methods

        #region Properties

        private UnitFormattableString GenericString
        {
            get
            {
                return m_UnitFormattableString;
            }
        }

        public int RecalculateSimpleMaxTorsor
        {
            get
            {
                return m_nRecalculateSimpleMaxTorsor;
            }
            set
            {
                m_nRecalculateSimpleMaxTorsor = value;
            }
        }

        #endregion Properties

        #region General

        /// <summary>
        /// Selects the diagonal beam and that diagonal's filler values, then lays out the row and
        /// column distances and hole sizes of the pattern. InputObjects[0] is used as the far beam,
        /// and InputObjects[1..3] are the diagonals in index order.
        /// </summary>
        private void getBoltPattern(JointFillerData fillerData, out RectangularBoltPattern BoltPattern, int nDiagIndex)
        {
            IBeam FarBeam = (IBeam)((IStressModuleJoint)(m_joint)).InputObjects[0];
            IBeam DiagBeam;
            int nNoLines;
            int nNoColumns;
            double dDistBoltDiag;
            double dEdgeDist;
            double dIntermedDistLines;
            double dIntermedDistCols;
            double dDistBoltGusset;
            if (nDiagIndex == 1)
            {
                DiagBeam = (IBeam)((IStressModuleJoint)(m_joint)).InputObjects[1];
                nNoLines = fillerData.nGDNoLinesDiag1;
                nNoColumns = fillerData.nGDNoColumnsDiag1;
                dDistBoltDiag = fillerData.dDistBoltDiag1;
                dEdgeDist = fillerData.dEdgeDist1;
                dIntermedDistLines = fillerData.dIntermedDistLines1;
                dIntermedDistCols = fillerData.dIntermedDistCols1;
                dDistBoltGusset = fillerData.dDistBoltGusset1;
            }
            else if (nDiagIndex == 2)
            {
                DiagBeam = (IBeam)((IStressModuleJoint)(m_joint)).InputObjects[2];
                nNoLines = fillerData.nGDNoLinesDiag2;
                nNoColumns = fillerData.nGDNoColumnsDiag2;
                dDistBoltDiag = fillerData.dDistBoltDiag2;
                dEdgeDist = fillerData.dEdgeDist2;
                dIntermedDistLines = fillerData.dIntermedDistLines2;
                dIntermedDistCols = fillerData.dIntermedDistCols2;
                dDistBoltGusset = fillerData.dDistBoltGusset2;
            }
            else
            {
                DiagBeam = (IBeam)((IStressModuleJoint)(m_joint)).InputObjects[3];
                nNoLines = fillerData.nGDNoLinesDiag3;
                nNoColumns = fillerData.nGDNoColumnsDiag3;
                dDistBoltDiag = fillerData.dDistBoltDiag3;
                dEdgeDist = fillerData.dEdgeDist3;
                dIntermedDistLines = fillerData.dIntermedDistLines3;
                dIntermedDistCols = fillerData.dIntermedDistCols3;
                dDistBoltGusset = fillerData.dDistBoltGusset3;
            }

            // A pattern with no lines or no columns is built as 0 x 0 and returned at once, so its
            // distances and holes are never filled. The other two methods use nh or nv being 0 to
            // mean "no bolts".
            if (nNoLines != 0 && nNoColumns != 0)
            {
                BoltPattern = new RectangularBoltPattern(m_DesignSystem, nNoLines, nNoColumns, fillerData.dGDDiameter,
                                                         (int)eRectangularBoltPatternUpdate.BY_DISTANCES);
            }
            else
            {
                BoltPattern = new RectangularBoltPattern(m_DesignSystem, 0, 0, fillerData.dGDDiameter,
                                                         (int)eRectangularBoltPatternUpdate.BY_DISTANCES);
                return;
            }

            // The row distance array has nNoLines + 1 entries: the distance from the diagonal edge
            // to the first line, the repeated inner spacing, and the distance from the last line
            // to the gusset. For example, 3 lines give [dDistBoltDiag, inner, inner,
            // dDistBoltGusset].
            BoltPattern.IntermedDistRows[0] = dDistBoltDiag;
            for (int j = 1; j < nNoLines; j++)
            {
                BoltPattern.IntermedDistRows[j] = dIntermedDistLines;
            }
            BoltPattern.IntermedDistRows[nNoLines] = dDistBoltGusset;

            bool bRotated;
            // The width used for the columns depends on the diagonal's orientation against the far
            // beam: W when rotated, otherwise H of that diagonal's profile.
            Utils.isMainBeamRotated(DiagBeam, FarBeam, out bRotated, true);
            double dGussetWidth = 0.0;
            if (bRotated)
            {
                dGussetWidth = m_ProfilesData[nDiagIndex].W;
            }
            else
            {
                dGussetWidth = m_ProfilesData[nDiagIndex].H;
            }
            BoltPattern.IntermedDistCols[0] = dEdgeDist;
            for (int nIndex = 1; nIndex < nNoColumns; nIndex++)
            {
                BoltPattern.IntermedDistCols[nIndex] = dIntermedDistCols;
            }
            // The last column distance takes the remainder of the width, so all nNoColumns + 1
            // distances sum to the gusset width. For example, width 200, edge 40, 3 columns at 50
            // gives 200 - 40 - 2*50 = 60, and 40 + 50 + 50 + 60 = 200. If the edge and spacings
            // exceed the width, the remainder goes negative, and nothing here prevents that.
            BoltPattern.IntermedDistCols[nNoColumns] = dGussetWidth - dEdgeDist - (nNoColumns - 1) * dIntermedDistCols;

            // Each hole is the bolt diameter plus the default hole tolerance, both horizontally
            // and vertically, with no offset. Both entries, index 0 and index 1, get the same
            // values.
            double dDiff = (double)ASDefaultsProvider.Instance.GetDefaultDouble(401, "HoleTolerance");
            for (int i = 0; i < 2; i++)
            {
                BoltPattern.Hole.HorizLength[i] = fillerData.dGDDiameter + dDiff;
                BoltPattern.Hole.VertLength[i] = fillerData.dGDDiameter + dDiff;
                BoltPattern.Hole.HorizOffset[i] = 0.0;
                BoltPattern.Hole.VertOffset[i] = 0.0;
            }
        }

        /// <summary>
        /// Checks Bolts for a specific torsor.
        /// </summary>
        /// <param name="Report">An instance of the report.</param>
        /// <param name="BoltPattern">An instance of bolt pattern.</param>
        /// <param name="nTorsorsIndex">Index of parameters.</param>
        /// <param name="nDiagIndex">Indicates which diagonal is involved in the calculations.</param>
        /// <returns>Checking Result</returns>
        private eJointStatus checkBolts(JointFillerData fillerData, JointDesignReport Report, RectangularBoltPattern BoltPattern,
                                        int nTorsorsIndex, int nDiagIndex)
        {
            // Index 0 of both arrays describes the gusset plate (its thickness and the plate
            // material Fu), and index 1 describes the diagonal's web (tw and its own Fu).
            // BoltStrengthCheck receives them as a pair.
            eJointStatus eResultStatus;
            double[] dUltimateStrength = new double[2];
            double[] dThickness = new double[2];
            dThickness[0] = fillerData.dPlateThickness;
            dThickness[1] = m_ProfilesData[nDiagIndex].tw;
            dUltimateStrength[0] = m_PlateMaterial.Fu;
            dUltimateStrength[1] = m_ProfilesData[nDiagIndex].Material.Fu;
            // The bolts are counted as acting on two identical connected objects only when
            // nGussetPlCentered equals 2; every other value gives 1.
            int nNIdenticalConnObjs = fillerData.nGussetPlCentered == 2 ? 2 : 1 ;
            if (nDiagIndex == 1)
            {
                Report.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnDiagonal1"]);
            }
            else if (nDiagIndex == 2)
            {
                Report.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnDiagonal2"]);
            }
            else
            {
                Report.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnDiagonal3"]);
            }

            BoltStrengthCheck BoltCheck = new BoltStrengthCheck(NAJoints.TripleGusset,
                                                                new UnitsManager(((IStressModuleJoint)(m_joint)).Units),
                                                                Report,
                                                                m_NAStandard,
                                                                m_DesignSystem,
                                                                BoltPattern,
                                                                dUltimateStrength,
                                                                dThickness,
                                                                false, 0.0);
            BoltCheck.ThreadCondition = m_BoltThreadCondition;
            BoltCheck.BoltStandard = fillerData.sGDBoltsStandard;
            BoltCheck.BoltMaterial = fillerData.sGDBoltsMaterial;
            BoltCheck.NumberOfIdenticalConnObjs = nNIdenticalConnObjs;
            BoltCheck.UseElasticMethod = m_nBoltCheckMethod;
            if (nDiagIndex == 1)
            {
                // An axial force that is zero or negative (checked with Utils.Equals for the zero
                // case) switches the check to shear only. Positive P keeps the combined axial and
                // shear check.
                if (m_dfP1[nTorsorsIndex] < 0 || Utils.Equals(m_dfP1[nTorsorsIndex], 0.0))
                {
                    BoltCheck.OnlyShearForceExists = true;
                }
            }
            else if (nDiagIndex == 2)
            {
                if (m_dfP2[nTorsorsIndex] < 0 || Utils.Equals(m_dfP2[nTorsorsIndex], 0.0))
                {
                    BoltCheck.OnlyShearForceExists = true;
                }
            }
            else
            {
                if (m_dfP3[nTorsorsIndex] < 0 || Utils.Equals(m_dfP3[nTorsorsIndex], 0.0))
                {
                    BoltCheck.OnlyShearForceExists = true;
                }
            }

            if (nDiagIndex == 1)
            {
                // The axial magnitude |P| goes in both of the first two force arguments and the
                // signed shear V in both of the last two. Any CheckState other than OK is reported
                // as eJointStatus_CHECK.
                eResultStatus = BoltCheck.Check(Math.Abs(m_dfP1[nTorsorsIndex]), Math.Abs(m_dfP1[nTorsorsIndex]), m_dfV1[nTorsorsIndex], m_dfV1[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else if (nDiagIndex == 2)
            {
                eResultStatus = BoltCheck.Check(Math.Abs(m_dfP2[nTorsorsIndex]), Math.Abs(m_dfP2[nTorsorsIndex]), m_dfV2[nTorsorsIndex], m_dfV2[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                eResultStatus = BoltCheck.Check(Math.Abs(m_dfP3[nTorsorsIndex]), Math.Abs(m_dfP3[nTorsorsIndex]), m_dfV3[nTorsorsIndex], m_dfV3[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            return eResultStatus;
        }

        /// <summary>
        /// Checks Brace and Gusset for a specific torsor.
        /// </summary>
        /// <param name="Report">An instance of the report.</param>
        /// <param name="BoltPattern">An instance of bolt pattern.</param>
        /// <param name="nTorsorsIndex">Index of parameters.</param>
        /// <returns>Checking Result</returns>
        private eJointStatus checkBraceAndGusset(JointFillerData fillerData, JointDesignReport Report, RectangularBoltPattern BoltPattern,
                                                 int nTorsorsIndex, int nDiagIndex)
        {
            eJointStatus eResultStatus = eJointStatus.eJointStatus_OK;
            // Each diagonal is one member with a force of its own, so one connected object.
            int nNIdenticalConnObjs = 1;

            // The brace tension check runs only for a bolted diagonal. Without bolts the status
            // stays eJointStatus_OK from its initial value and only the gusset result can turn it bad.
            if (BoltPattern.nh != 0 && BoltPattern.nv != 0)
            {
                // The chapter header is added to the report before the check writes its own
                // content under it. The same order is kept for the gusset chapter below.
                if (nDiagIndex == 1)
                {
                    Report.AddChapter(Prompts.Instance["JCheck_BraceTensionStrengthOnDiagonal1"]);
                }
                else if (nDiagIndex == 2)
                {
                    Report.AddChapter(Prompts.Instance["JCheck_BraceTensionStrengthOnDiagonal2"]);
                }
                else
                {
                    Report.AddChapter(Prompts.Instance["JCheck_BraceTensionStrengthOnDiagonal3"]);
                }

                BraceStrengthCheck BraceCheck = new BraceStrengthCheck(NAJoints.TripleGusset,
                                                            new UnitsManager(((IStressModuleJoint)(m_joint)).Units),
                                                                             Report,
                                                                             m_NAStandard,
                                                                             m_DesignSystem,
                                                                             BoltPattern,
                                                                             m_ProfilesData[nDiagIndex],
                                                                             m_ProfilesData[nDiagIndex].Material);
                // The brace sees the diagonal's full sectional area and its own profile material,
                // not the plate material.
                BraceCheck.SectionalArea = m_ProfilesData[nDiagIndex].SectionalArea;
                BraceCheck.NumberOfIdenticalConnObjs = nNIdenticalConnObjs;
                if (nDiagIndex == 1)
                {
                    // The brace check is fed the absolute axial force, so a compressive P is
                    // checked with the same magnitude as a tensile one.
                    eResultStatus = BraceCheck.Check(Math.Abs(m_dfP1[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                }
                else if (nDiagIndex == 2)
                {
                    eResultStatus = BraceCheck.Check(Math.Abs(m_dfP2[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                }
                else
                {
                    eResultStatus = BraceCheck.Check(Math.Abs(m_dfP3[nTorsorsIndex])) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                }
            }

            if (nDiagIndex == 1)
            {
                Report.AddChapter(Prompts.Instance["JCheck_GussetTensionStrengthOnDiagonal1"]);
            }
            else if (nDiagIndex == 2)
            {
                Report.AddChapter(Prompts.Instance["JCheck_GussetTensionStrengthOnDiagonal2"]);
            }
            else
            {
                Report.AddChapter(Prompts.Instance["JCheck_GussetTensionStrengthOnDiagonal3"]);
            }

            // Unlike the brace check, the gusset check always runs, whether the diagonal is bolted
            // or welded. It takes the plate material and plate thickness together with the
            // diagonal profile.
            GussetStrengthCheck GussetCheck = new GussetStrengthCheck(NAJoints.TripleGusset,
                                                                      new UnitsManager(((IStressModuleJoint)(m_joint)).Units),
                                                                      Report,
                                                                      m_NAStandard,
                                                                      m_DesignSystem,
                                                                      BoltPattern,
                                                                      m_ProfilesData[nDiagIndex],
                                                                      m_PlateMaterial,
                                                                      fillerData.dPlateThickness);
            double dWeldLength;
            if (nDiagIndex == 1)
            {
                dWeldLength = fillerData.dWeldLength1;
            }
            else if (nDiagIndex == 2)
            {
                dWeldLength = fillerData.dWeldLength2;
            }
            else
            {
                dWeldLength = fillerData.dWeldLength3;
            }
            GussetCheck.SectionalArea = m_ProfilesData[nDiagIndex].SectionalArea;
            GussetCheck.NumberOfIdenticalConnObjs = nNIdenticalConnObjs;
            // The weld length is the one stored for the selected diagonal. GussetLength is set
            // from the class field m_dGussetLengthAtColumn, which is not the local dGussetLength
            // worked out below.
            GussetCheck.WeldLength = dWeldLength;
            GussetCheck.GussetLength = m_dGussetLengthAtColumn;
            GussetCheck.M = m_dfM[nTorsorsIndex];
            GussetCheck.ForceDiag1 = m_dfP1[nTorsorsIndex];
            GussetCheck.ForceDiag2 = m_dfP2[nTorsorsIndex];

            //Calculating stiffeners dimensions
            double dGussetLength = 0.0;
            // The length spreads the bolt group at 30 degrees on each side, as for a Whitmore
            // section. For example, nh = 3 with sh = 75 gives 2*75*2*tan30 ≈ 173.2, and nv = 2
            // with sv = 80 adds 80, for ≈ 253.2.
            if (BoltPattern.nv != 0 && BoltPattern.nh != 0)
            {
                dGussetLength = ((double)(BoltPattern.nh - 1)) * BoltPattern.sh * 2.0 * Math.Tan((30.0 * Math.PI) / 180.0) +
                                ((double)(BoltPattern.nv - 1)) * BoltPattern.sv;
            }
            else
            {
                // Without bolts the spread starts from the weld instead: twice the weld length
                // times tan30, plus the profile depth H. For example, a weld of 100 gives about
                // 115.5 + H.
                dGussetLength = 2.0 * dWeldLength * Math.Tan((30.0 * Math.PI) / 180.0) +
                                m_ProfilesData[nDiagIndex].H;
            }
            double dEccentricity;
            double dL1, dL2, dL3, dStiff1Width, dStiff2Width;
            // Fills in the three buckling lengths, the two stiffener widths and a base
            // eccentricity for this diagonal, all from the spread length just computed.
            computeGussetBucklingLengths(fillerData, dGussetLength,
                                   out dL1, out dL2, out dL3,
                                   out dStiff1Width, out dStiff2Width, out dEccentricity, nDiagIndex);

            // Adds the bolt-group offset to the base eccentricity: the first column distance when
            // nh > 0, plus half the span of the remaining columns when nh > 1, minus half the
            // stiffener thickness. For example, with IntermedDistCols[0] = 40, nh = 3,
            // IntermedDistCols[1] = 50 and a 10 stiffener, the offset is 40 + 50 - 5 = 85.
            dEccentricity += (BoltPattern.nh > 0 ? BoltPattern.IntermedDistCols[0] : 0.0) +
                             (BoltPattern.nh > 1 ? ((double)(BoltPattern.nh - 1)) * BoltPattern.IntermedDistCols[1] / 2.0 : 0.0) -
                             fillerData.dStiffThickness / 2.0;
            // The inertia passed as Iy_Whitmore is built from the spread length, the adjusted
            // eccentricity, the plate and stiffener thicknesses and the two stiffener widths. It
            // must therefore come after the eccentricity adjustment above.
            GussetCheck.Iy_Whitmore = Utils.getInertialMoment4Bracing(dGussetLength, dEccentricity,
                                                         dStiff1Width, dStiff2Width, fillerData.dPlateThickness,
                                                         fillerData.dStiffThickness);
            GussetCheck.Stiff1Width = dStiff1Width;
            GussetCheck.Stiff2Width = dStiff2Width;
            GussetCheck.StiffThickness = fillerData.dStiffThickness;
            GussetCheck.L1 = dL1;
            GussetCheck.L2 = dL2;
            GussetCheck.L3 = dL3;
            GussetCheck.H1 = m_dfH1[nTorsorsIndex];
            GussetCheck.H2 = m_dfH2[nTorsorsIndex];
            GussetCheck.H3 = m_dfH3[nTorsorsIndex];
            GussetCheck.V1 = m_dfV1[nTorsorsIndex];
            GussetCheck.V2 = m_dfV2[nTorsorsIndex];
            GussetCheck.V3 = m_dfV3[nTorsorsIndex];
            // The eccentricities, emin, width, Lb and Lf are class fields shared with the rest of
            // the joint. count tells the gusset check which diagonal is being checked.
            GussetCheck.ecc1 = dEccentricity1;
            GussetCheck.ecc2 = dEccentricity2;
            GussetCheck.ecc3 = dEccentricity3;
            GussetCheck.Emin = emin;
            GussetCheck.Width = m_dGussetWidth;
            GussetCheck.Lb = Lb;
            GussetCheck.Lf = Lf;
            GussetCheck.count = nDiagIndex;
            if (nDiagIndex == 1)
            {
                // The gusset result is OR-ed into the brace result rather than replacing it, so
                // one status covers both checks. The gusset gets the signed force, whereas the
                // brace got its absolute value.
                eResultStatus |= GussetCheck.Check(m_dfP1[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else if (nDiagIndex == 2)
            {
                eResultStatus |= GussetCheck.Check(m_dfP2[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                eResultStatus |= GussetCheck.Check(m_dfP3[nTorsorsIndex]) == CheckState.OK ? eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            return eResultStatus;
        }

        #endregion
    }
}
