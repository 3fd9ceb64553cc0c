/*
 * Runs the bolt and weld strength checks for a double gusset joint, and searches for bolt
 * diameters and weld sizes that pass them. Each check method makes one pass with the current
 * sizes. It reads forces from the shared torsor arrays at nTorsorsIndex and writes its results
 * into the caller's report. Each presize method repeats a check while it grows a size. It stops
 * when a check passes or when it runs out of sizes to try. It then writes the chosen size, or the
 * starting size if none passed, to a joint parameter on m_joint. Trial chapters go to a scratch
 * report, and the caller's Report receives only the capacity values and the last chapter. The two
 * weld methods also add a record to m_WeldsThickness when the torsor index is 0.
 */
using System;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using ASTCONTROLSLib;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using DSCGEOMCOMLib;
using JointDesignUtils;
using Microsoft.Win32;
using SA = AstSTEELAUTOMATIONLib;

namespace NAJointDesign
{
    #region org и AstSTEELAUTOMATIONLib

    using AstSTEELAUTOMATIONLib;

    using INodeStressAppModule = SA.INodeStressAppModule;
    using INodeStressAppAutoConnection = SA.INodeStressAppAutoConnection;
    using INodeStressAppModuleExtension = SA.INodeStressAppModuleExtension;
    using StressModuleJoint = SA.StressModuleJoint;
    using IAstObjectsArr = SA.IAstObjectsArr;
    using IAstObjectArr = SA.IAstObjectArr;
    using IBeam = SA.IBeam;
    using IVector = SA.IVector;
    using IAstVector = SA.IAstVector;
    using IVectorArr = SA.IVectorArr;
    using IGenPlate = SA.IGenPlate;
    using IPolyline2d = SA.IPolyline2d;
    using IVertex2d = SA.IVertex2d;
    using IEntity = SA.IEntity;
    using IContour = SA.IContour;
    using IPlate = SA.IPlate;
    using IAstConnectionAssemble = SA.IAstConnectionAssemble;
    using IStressPoint = SA.IStressPoint;
    using IStressLine = SA.IStressLine;
    using IStressModuleJoint = SA.IStressModuleJoint;
    using IReferenceObject = SA.IReferenceObject;
    using IPlane = SA.IPlane;
    using IAstStorages = SA.IAstStorages;
    using BlockUtils = SA.BlockUtils;
    using IArray = SA.IArray;
    using IPoint = SA.IPoint;
    using MessageUtils = SA.MessageUtils;
    using ModelUtils = SA.ModelUtils;
    using CommandUtils = SA.CommandUtils;
    using IAstConnection = SA.IAstConnection;
    using IConnectionTable = SA.IConnectionTable;
    using IAstRow = SA.IAstRow;
    using ConnUtils = SA.ConnUtils;
    using JointUtils = SA.JointUtils;
    using IStressModuleJointCustom = SA.IStressModuleJointCustom;
    using UnitUtils = SA.UnitUtils;
    using IStressLinePt = SA.IStressLinePt;
    using FiledingUtils = SA.FiledingUtils;
    using ISingleBolt = SA.ISingleBolt;
    using IMovingGeometry = SA.IMovingGeometry;
    using MathUtils = SA.MathUtils;
    using IPoint3d = SA.IPoint3d;
    using IReferenceFrame = SA.IReferenceFrame;
    using IAstCurve = SA.IAstCurve;
    using Matrix4x3 = SA.Matrix4x3;
    using BlockPrototype = SA.BlockPrototype;
    using IMultUserConn = SA.IMultUserConn;
    using IUserConnParams = SA.IUserConnParams;
    using IValidityEnt = SA.IValidityEnt;
    using IStressJointLine = SA.IStressJointLine;
    using eJointStatus = SA.eJointStatus;
    using eJointType = SA.eJointType;
    using eProcessingType = SA.eProcessingType;
    using eUnitsSettings = SA.eUnitsSettings;
    using eOperationMode = SA.eOperationMode;
    using eJointIC = SA.eJointIC;
    using eAnalysisMethod = SA.eAnalysisMethod;
    using eObjTypes2d = SA.eObjTypes2d;
    using eObjTypes = SA.eObjTypes;
    using eDatabase = SA.eDatabase;
    using eMessageType = SA.eMessageType;
    using eDatabaseType = SA.eDatabaseType;
    using ePosition = SA.ePosition;
    using ePosition4 = SA.ePosition4;
    using ePosUCOSType = SA.ePosUCOSType;
    using eVectorType = SA.eVectorType;
    using eProfileType = SA.eProfileType;
    using eSection = SA.eSection;
    using eConnType = SA.eConnType;
    using eBracingType = SA.eBracingType;
    using eJointBoltDiameter = SA.eJointBoltDiameter;
    using eJointBoltThreadCondition = SA.eJointBoltThreadCondition;
    using eJointWeldType1 = SA.eJointWeldType1;
    using eSelection = SA.eSelection;
    using eShape = SA.eShape;
    using eJointParamType = SA.eJointParamType;
    using eElement = SA.eElement;
    using eDstStress = SA.eDstStress;
    using AstorBeamRotation = SA.AstorBeamRotation;
    using eBoltPattern = SA.eBoltPattern;
    using eConnectionType = SA.eConnectionType;
    using eColorCode = SA.eColorCode;
    using SAACPlate = AxInterop.ASTCONTROLSLib.AxSAACPlate;
    using IPartFamilyArr = SA.IPartFamilyArr;

    #endregion

    /// <summary>
    /// Класс для расчета соединения "двойные ребра жесткости"
    /// </summary>
    public partial class DoubleGussetDesign : INodeStressAppModule, INodeStressAppAutoConnection, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Runs one bolt strength check for one diagonal at torsor nTorsorsIndex and writes its
        /// chapter into Report. An nDiagIndex of 1 selects the m_dfP1/m_dfV1 forces, and any other
        /// value selects m_dfP2/m_dfV2. The bolt layout and diameter come from the BoltPattern
        /// passed in, and no joint parameter is changed. The method returns OK only when Check
        /// yields CheckState.OK, and CHECK otherwise.
        /// </summary>
        private eJointStatus checkBolts(JointFillerData fillerData, JointDesignReport Report,
            RectangularBoltPattern BoltPattern,
            int nTorsorsIndex, int nDiagIndex)
        {
            eJointStatus status;

            // These are the two plies the bolts bear on. Element 0 is the gusset plate and element
            // 1 is the web of the diagonal profile m_ProfilesData[nDiagIndex]. The Fu array below
            // uses the same order, so the two arrays must stay index-aligned.
            double[] dGussetThickness = new double[2];
            double[] dGussetFu = new double[2];

            dGussetThickness[0] = fillerData.dPlateThickness;
            dGussetThickness[1] = m_ProfilesData[nDiagIndex].tw;

            dGussetFu[0] = m_PlateMaterial.Fu;
            dGussetFu[1] = m_ProfilesData[nDiagIndex].Material.Fu;

            // Two identical connection objects are counted only when nGussetPlCentered equals 2;
            // any other value counts one.
            int nNumberOfIdenticalConnObjs = fillerData.nGussetPlCentered == 2 ? 2 : 1;

            if (nDiagIndex == 1)
                Report.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnDiagonal1"]);
            else
                Report.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnDiagonal2"]);

            BoltStrengthCheck Bs = new BoltStrengthCheck(NAJoints.DoubleGusset, new UnitsManager(m_joint.Units),
                                                                Report, m_NAStandard, m_DesignSystem, BoltPattern,
                                                                dGussetFu, dGussetThickness, false, 0);
            Bs.ThreadCondition = m_BoltThreadCondition;
            Bs.BoltStandard = fillerData.sGDBoltsStandard;
            Bs.BoltMaterial = fillerData.sGDBoltsMaterial;
            Bs.NumberOfIdenticalConnObjs = nNumberOfIdenticalConnObjs;
            Bs.UseElasticMethod = m_nBoltCheckMethod;

            if (nDiagIndex == 1)
            {
                // Axial force that is negative, or equal to zero within the Utils.Equals
                // tolerance, marks the bolts as shear-only. A positive force leaves the flag
                // untouched.
                if (m_dfP1[nTorsorsIndex] < 0 || Utils.Equals(m_dfP1[nTorsorsIndex], 0))
                    Bs.OnlyShearForceExists = true;
            }
            else
            {
                if (m_dfP2[nTorsorsIndex] < 0 || Utils.Equals(m_dfP2[nTorsorsIndex], 0))
                    Bs.OnlyShearForceExists = true;
            }

            // The absolute axial force and the shear are each passed twice. For example, P = -120
            // passes 120 in both axial slots, and the shear-only flag above has already been set
            // for it.
            if (nDiagIndex == 1)
                status = Bs.Check(Math.Abs(m_dfP1[nTorsorsIndex]), Math.Abs(m_dfP1[nTorsorsIndex]),
                               m_dfV1[nTorsorsIndex], m_dfV1[nTorsorsIndex]) == CheckState.OK ?
                              eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            else
                status = Bs.Check(Math.Abs(m_dfP2[nTorsorsIndex]), Math.Abs(m_dfP2[nTorsorsIndex]),
                                            m_dfV2[nTorsorsIndex], m_dfV2[nTorsorsIndex]) == CheckState.OK ?
                                                eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            return status;
        }

        /// <summary>
        /// Searches for a bolt diameter on the selected diagonal that passes the check. It starts
        /// from fillerData.dGDDiameter. After each failing trial it takes the next diameter from
        /// getNextAvailableBoltDiameter for the same standard, set and material, stores it as
        /// GDDiameter and in fillerData, and retries. fillerData and BoltPattern are ref
        /// parameters, so the caller receives the final diameter and the pattern rebuilt from it.
        /// </summary>
        private eJointStatus presizeBolts(ref JointFillerData fillerData,
            JointDesignReport Report, ref RectangularBoltPattern BoltPattern,
            int nTorsorsIndex, int nDiagIndex)
        {
            var status = eJointStatus.eJointStatus_CHECK;

            double[] dPlateT = new double[2];
            double[] dPlateFu = new double[2];

            dPlateT[0] = fillerData.dPlateThickness;
            dPlateT[1] = m_ProfilesData[nDiagIndex].tw;

            dPlateFu[0] = m_PlateMaterial.Fu;
            dPlateFu[1] = m_ProfilesData[nDiagIndex].Material.Fu;

            // The starting diameter is kept so that it can be put back on the joint when no trial
            // passes.
            double dOldDia = fillerData.dGDDiameter;

            bool bChanged = true;

            string sBoltStandard = fillerData.sGDBoltsStandard;
            string sBoltSet = fillerData.sGDBoltsSet;
            string sBoltMaterial = fillerData.sGDBoltsMaterial;

            // Trial chapters are collected here instead of in Report, so the caller does not get
            // one chapter per diameter tried. A single empty load case is added before any
            // chapter.
            var reportCurrent = new JointDesignReport(new UnitsManager(m_joint.Units));

            reportCurrent.Name = Prompts.Instance["CurrentReport"];
            reportCurrent.AddLoadCase("");

            // The loop ends on the first passing diameter, or after a getNextAvailableBoltDiameter
            // call sets bChanged to false. Because bChanged starts true, at least one trial always
            // runs.
            while (status != eJointStatus.eJointStatus_OK && bChanged)
            {
                // The pattern is rebuilt from fillerData on each pass, and fillerData holds the
                // diameter written on the previous failing pass.
                getBoltPattern(fillerData, out BoltPattern, nDiagIndex);

                if (nDiagIndex == 1)
                    reportCurrent.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnDiagonal1"]);
                else
                    reportCurrent.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnDiagonal2"]);

                // Capacity values are reset so that a trial does not carry over the values of the
                // previous diameter.
                reportCurrent.ConnectionCapacity.resetValues();

                var BsCurrentGusset = new BoltStrengthCheck(NAJoints.DoubleGusset, new UnitsManager(m_joint.Units),
                                                                    reportCurrent, m_NAStandard, m_DesignSystem, BoltPattern,
                                                                    dPlateFu, dPlateT, false, 0);
                // Trial runs set UsedForChecking to false; only the final run below sets it to
                // true.
                BsCurrentGusset.UsedForChecking = false;
                BsCurrentGusset.ThreadCondition = m_BoltThreadCondition;
                BsCurrentGusset.BoltStandard = sBoltStandard;
                BsCurrentGusset.BoltMaterial = sBoltMaterial;
                BsCurrentGusset.NumberOfIdenticalConnObjs = fillerData.nGussetPlCentered == 2 ? 2 : 1;
                BsCurrentGusset.UseElasticMethod = m_nBoltCheckMethod;

                if (nDiagIndex == 1)
                {
                    if (m_dfP1[nTorsorsIndex] < 0 || Utils.Equals(m_dfP1[nTorsorsIndex], 0))
                        BsCurrentGusset.OnlyShearForceExists = true;
                }
                else
                {
                    if (m_dfP2[nTorsorsIndex] < 0 || Utils.Equals(m_dfP2[nTorsorsIndex], 0))
                        BsCurrentGusset.OnlyShearForceExists = true;
                }

                if (nDiagIndex == 1)
                    status = BsCurrentGusset.Check(Math.Abs(m_dfP1[nTorsorsIndex]), Math.Abs(m_dfP1[nTorsorsIndex]), m_dfV1[nTorsorsIndex], m_dfV1[nTorsorsIndex]) == CheckState.OK ?
                        eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                else
                    status = BsCurrentGusset.Check(Math.Abs(m_dfP2[nTorsorsIndex]), Math.Abs(m_dfP2[nTorsorsIndex]),
                                                    m_dfV2[nTorsorsIndex], m_dfV2[nTorsorsIndex]) == CheckState.OK ?
                                                        eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                if (status != eJointStatus.eJointStatus_OK)
                {
                    // The next diameter is looked up from the current fillerData diameter. It is
                    // then written both to the GDDiameter parameter and to fillerData, which the
                    // next getBoltPattern call reads.
                    double dGDDia = fillerData.dGDDiameter;
                    BoltPattern.BoltDiameter =
                        AstorBase.Instance.getNextAvailableBoltDiameter(sBoltStandard, sBoltSet, sBoltMaterial, dGDDia, out bChanged);
                    m_joint.SetJointParam(BoltPattern.BoltDiameter, "GDDiameter");
                    fillerData.dGDDiameter = BoltPattern.BoltDiameter;
                }
            }

            // On failure the starting diameter goes back on the joint and into fillerData. On
            // success the passing diameter is stored in both.
            if (status != eJointStatus.eJointStatus_OK)
            {
                m_joint.SetJointParam(dOldDia, "GDDiameter");
                fillerData.dGDDiameter = dOldDia;
            }
            else
            {
                fillerData.dGDDiameter = BoltPattern.BoltDiameter;
                m_joint.SetJointParam(fillerData.dGDDiameter, "GDDiameter");
            }

            // A final run is made on a pattern rebuilt from the chosen or restored diameter. Its
            // status replaces the loop's status and is what the method returns.
            getBoltPattern(fillerData, out BoltPattern, nDiagIndex);

            if (nDiagIndex == 1)
                reportCurrent.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnDiagonal1"]);
            else
                reportCurrent.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnDiagonal2"]);

            reportCurrent.ConnectionCapacity.resetValues();

            var boltsOnGussetCheck = new BoltStrengthCheck(NAJoints.DoubleGusset, new UnitsManager(m_joint.Units),
                                                                        reportCurrent, m_NAStandard, m_DesignSystem, BoltPattern,
                                                                        dPlateFu, dPlateT, false, 0);

            boltsOnGussetCheck.UsedForChecking = true;
            boltsOnGussetCheck.ThreadCondition = m_BoltThreadCondition;
            boltsOnGussetCheck.BoltStandard = sBoltStandard;
            boltsOnGussetCheck.BoltMaterial = sBoltMaterial;
            boltsOnGussetCheck.NumberOfIdenticalConnObjs = fillerData.nGussetPlCentered == 2 ? 2 : 1;
            boltsOnGussetCheck.UseElasticMethod = m_nBoltCheckMethod;

            if (nDiagIndex == 1)
            {
                if (m_dfP1[nTorsorsIndex] < 0 || Utils.Equals(m_dfP1[nTorsorsIndex], 0))
                    boltsOnGussetCheck.OnlyShearForceExists = true;
            }
            else
            {
                if (m_dfP2[nTorsorsIndex] < 0 || Utils.Equals(m_dfP2[nTorsorsIndex], 0))
                    boltsOnGussetCheck.OnlyShearForceExists = true;
            }

            if (nDiagIndex == 1)
                status = boltsOnGussetCheck.Check(Math.Abs(m_dfP1[nTorsorsIndex]), Math.Abs(m_dfP1[nTorsorsIndex]),
                                                m_dfV1[nTorsorsIndex], m_dfV1[nTorsorsIndex]) == CheckState.OK ?
                                                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            else
                status = boltsOnGussetCheck.Check(Math.Abs(m_dfP2[nTorsorsIndex]), Math.Abs(m_dfP2[nTorsorsIndex]),
                                                m_dfV2[nTorsorsIndex], m_dfV2[nTorsorsIndex]) == CheckState.OK ?
                                                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

            // Report receives only the capacity values and the last chapter of the scratch report.
            // A chapter is added to Report to make a slot, and that slot is then overwritten with
            // the final run's chapter.
            Report.ConnectionCapacity.setNecessaryValuesFrom(reportCurrent.ConnectionCapacity);

            if (nDiagIndex == 1)
                Report.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnDiagonal1"]);
            else
                Report.AddChapter(Prompts.Instance["JCheck_BoltCheckingOnDiagonal2"]);

            Report.Chapter[Report.Chapter.Length - 1] = reportCurrent.Chapter[reportCurrent.Chapter.Length - 1];

            return status;
        }

        /// <summary>
        /// Checks the bolts that join the gusset to the column at torsor nTorsorsIndex, using the
        /// column forces m_dfH and m_dfV instead of the diagonal forces. It runs the checker's
        /// condition verification and bearing verification rather than the full Check, and it
        /// writes one chapter into Report.
        /// </summary>
        private eJointStatus checkBoltsExtendedOnColumn(JointFillerData fillerData, JointDesignReport Report,
            RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            // Both step results are merged into res with bitwise OR, starting from 2. The returned
            // status therefore holds the bits of 2 together with those of both steps, so a CHECK
            // from either step is kept.
            int res = 2;

            double[] columnThickness = new double[2];
            double[] columnFu = new double[2];

            columnFu[0] = m_PlateMaterial.Fu;
            columnFu[1] = m_ProfilesData[0].Material.Fu;
            columnThickness[0] = fillerData.dPlateThickness;

            // The column ply is the flange (tf) when isMainBeamRotated returns false for the first
            // two input beams, and the web (tw) when it returns true. Element 0 stays the gusset
            // plate, and both Fu entries follow the same order.
            Utils.isMainBeamRotated((IBeam)((IAstObjectsArr)((IStressModuleJoint)m_joint).InputObjects)[0],
                (IBeam)((IAstObjectsArr)((IStressModuleJoint)m_joint).InputObjects)[1], out bool flag, true);
            if (!flag)
            {
                columnThickness[1] = m_ProfilesData[0].tf;
            }
            else
            {
                columnThickness[1] = m_ProfilesData[0].tw;
            }

            int nNumberOfIdenticalConnObjs = fillerData.nGussetPlCentered == 2 ? 2 : 1;

            Report.AddChapter(Prompts.Instance["JCheck_ColumnGuss3"]);
            // Unlike the diagonal checks, this constructor's boolean argument is true and
            // BoltCheckingOnAdditionalObject is set. The top and left bolt offsets are zero for
            // both plies.
            BoltStrengthCheck BsColumn = new BoltStrengthCheck(NAJoints.DoubleGusset, new UnitsManager(m_joint.Units),
                                                                Report, m_NAStandard, m_DesignSystem, BoltPattern,
                                                                columnFu, columnThickness, true, 0);
            BsColumn.BoltCheckingOnAdditionalObject = true;
            BsColumn.NumberOfIdenticalConnObjs = nNumberOfIdenticalConnObjs;

            BsColumn.BoltVerticalTopOffset[0] = 0;
            BsColumn.BoltVerticalTopOffset[1] = 0;
            BsColumn.BoltHorizontalLeftOffset[0] = 0;
            BsColumn.BoltHorizontalLeftOffset[1] = 0;

            BsColumn.ThreadCondition = m_BoltThreadCondition;
            // Column bolts take their standard and material from the BG fields of fillerData, not
            // from the GD fields used on the diagonals.
            BsColumn.BoltStandard = fillerData.sBGBoltsStandard;
            BsColumn.BoltMaterial = fillerData.sBGBoltsMaterial;

            BsColumn.BoltCheckingOnAdditionalObject = true;

            res |= BsColumn.VerifyConditions() == CheckState.OK ?
                (int)eJointStatus.eJointStatus_OK : (int)eJointStatus.eJointStatus_CHECK;

            // Bearing verification receives V, 0, H, V, V, all taken from the torsor arrays at
            // nTorsorsIndex.
            res |= BsColumn.BoltBearingVerification(m_dfV[nTorsorsIndex], 0, m_dfH[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.OK ?
                (int)eJointStatus.eJointStatus_OK : (int)eJointStatus.eJointStatus_CHECK;

            return (eJointStatus)res;
        }

        /// <summary>
        /// Searches for a column bolt diameter in the same way as presizeBolts. It grows
        /// fillerData.dBGDiameter through getNextAvailableBoltDiameter and stores each trial on the
        /// joint as BGDiameter. BoltPatternOnColumn is not a ref parameter, and
        /// getBoltPatternOnColumn replaces it on the first pass. The rebuilt pattern therefore
        /// stays local, and the joint parameter carries the chosen diameter back.
        /// </summary>
        private eJointStatus presizeBoltsExtendedOnColumn(JointFillerData fillerData, JointDesignReport Report,
            RectangularBoltPattern BoltPatternOnColumn, int nTorsorsIndex)
        {
            eJointStatus status = eJointStatus.eJointStatus_CHECK;

            double[] dPlateThickness = new double[2];
            double[] dPlateFu = new double[2];

            dPlateFu[0] = m_PlateMaterial.Fu;
            dPlateFu[1] = m_ProfilesData[0].Material.Fu;
            dPlateThickness[0] = fillerData.dPlateThickness;

            Utils.isMainBeamRotated((IBeam)((IAstObjectsArr)((IStressModuleJoint)m_joint).InputObjects)[0],
                (IBeam)((IAstObjectsArr)((IStressModuleJoint)m_joint).InputObjects)[1], out bool flag, true);

            if (!flag)
            {
                dPlateThickness[1] = m_ProfilesData[0].tf;
            }
            else
            {
                dPlateThickness[1] = m_ProfilesData[0].tw;
            }

            int nNumberOfIdenticalConnObjs = fillerData.nGussetPlCentered == 2 ? 2 : 1;

            // Kept so that BGDiameter can be restored when no diameter passes.
            double dOldDiameter = fillerData.dBGDiameter;

            string sBoltMaterial = fillerData.sBGBoltsMaterial;
            string sBoltStandard = fillerData.sBGBoltsStandard;
            string sBoltSet = fillerData.sBGBoltsSet;

            bool bChanged = true;

            var reportCurrent = new JointDesignReport(new UnitsManager(m_joint.Units));

            reportCurrent.Name = Prompts.Instance["CurrentReport"];
            reportCurrent.AddLoadCase("");

            while (status != eJointStatus.eJointStatus_OK && bChanged)
            {
                getBoltPatternOnColumn(fillerData, out BoltPatternOnColumn);

                reportCurrent.AddChapter(Prompts.Instance["JCheck_ColumnGuss3"]);

                reportCurrent.ConnectionCapacity.resetValues();

                BoltStrengthCheck Bs = new BoltStrengthCheck(NAJoints.DoubleGusset, new UnitsManager(m_joint.Units),
                                                                        reportCurrent, m_NAStandard, m_DesignSystem, BoltPatternOnColumn,
                                                                        dPlateFu, dPlateThickness, true, 0);
                Bs.BoltCheckingOnAdditionalObject = true;
                Bs.NumberOfIdenticalConnObjs = nNumberOfIdenticalConnObjs;

                Bs.BoltVerticalTopOffset[0] = 0;
                Bs.BoltVerticalTopOffset[1] = 0;
                Bs.BoltHorizontalLeftOffset[0] = 0;
                Bs.BoltHorizontalLeftOffset[1] = 0;

                Bs.ThreadCondition = m_BoltThreadCondition;
                Bs.BoltStandard = fillerData.sBGBoltsStandard;
                Bs.BoltMaterial = fillerData.sBGBoltsMaterial;

                Bs.BoltCheckingOnAdditionalObject = true;

                // Inside the loop the status is set afresh from condition verification and then
                // ORed with bearing verification. Each trial is therefore judged only on its own
                // two results.
                status = Bs.VerifyConditions() == CheckState.OK ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                status |= Bs.BoltBearingVerification(m_dfV[nTorsorsIndex], 0, m_dfH[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.OK ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                if (status != eJointStatus.eJointStatus_OK)
                {
                    // The next diameter is taken from the current fillerData diameter and written
                    // to both the BGDiameter parameter and fillerData, which
                    // getBoltPatternOnColumn reads on the next pass.
                    double dBoltDia = fillerData.dBGDiameter;
                    BoltPatternOnColumn.BoltDiameter = AstorBase.Instance.getNextAvailableBoltDiameter(
                        sBoltStandard, sBoltSet, sBoltMaterial, dBoltDia, out bChanged);

                    m_joint.SetJointParam(BoltPatternOnColumn.BoltDiameter, "BGDiameter");
                    fillerData.dBGDiameter = BoltPatternOnColumn.BoltDiameter;
                }
            }

            // On failure the starting diameter is put back; on success the passing diameter is
            // stored.
            if (status != eJointStatus.eJointStatus_OK)
            {
                m_joint.SetJointParam(dOldDiameter, "BGDiameter");
                fillerData.dBGDiameter = dOldDiameter;
            }
            else
            {
                fillerData.dBGDiameter = BoltPatternOnColumn.BoltDiameter;
                m_joint.SetJointParam(fillerData.dBGDiameter, "BGDiameter");
            }

            getBoltPatternOnColumn(fillerData, out BoltPatternOnColumn);

            reportCurrent.AddChapter(Prompts.Instance["JCheck_ColumnGuss3"]);

            reportCurrent.ConnectionCapacity.resetValues();

            BoltStrengthCheck boltsOnColumnCheck = new BoltStrengthCheck(NAJoints.DoubleGusset, new UnitsManager(m_joint.Units),
                                                        reportCurrent, m_NAStandard, m_DesignSystem, BoltPatternOnColumn,
                                                        dPlateFu, dPlateThickness, true, 0);
            boltsOnColumnCheck.BoltCheckingOnAdditionalObject = true;
            boltsOnColumnCheck.NumberOfIdenticalConnObjs = nNumberOfIdenticalConnObjs;

            boltsOnColumnCheck.BoltVerticalTopOffset[0] = 0;
            boltsOnColumnCheck.BoltVerticalTopOffset[1] = 0;
            boltsOnColumnCheck.BoltHorizontalLeftOffset[0] = 0;
            boltsOnColumnCheck.BoltHorizontalLeftOffset[1] = 0;

            boltsOnColumnCheck.ThreadCondition = m_BoltThreadCondition;
            boltsOnColumnCheck.BoltStandard = fillerData.sBGBoltsStandard;
            boltsOnColumnCheck.BoltMaterial = fillerData.sBGBoltsMaterial;

            boltsOnColumnCheck.BoltCheckingOnAdditionalObject = true;

            // The final run is ORed onto the status left by the loop instead of replacing it. If
            // the loop ended without a passing diameter, its CHECK bits stay in the returned
            // value.
            status |= boltsOnColumnCheck.VerifyConditions() == CheckState.OK ?
                eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

            status |= boltsOnColumnCheck.BoltBearingVerification(m_dfV[nTorsorsIndex], 0, m_dfH[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfV[nTorsorsIndex]) == CheckState.OK ?
                eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

            // As in presizeBolts, only the capacity values and the last scratch chapter are copied
            // into Report.
            Report.ConnectionCapacity.setNecessaryValuesFrom(reportCurrent.ConnectionCapacity);

            Report.AddChapter(Prompts.Instance["JCheck_ColumnGuss3"]);
            Report.Chapter[Report.Chapter.Length - 1] = reportCurrent.Chapter[reportCurrent.Chapter.Length - 1];

            return status;
        }

        /// <summary>
        /// Checks the weld whose plies are the gusset plate and a plate of thickness
        /// fillerData.dThicknessPg9 at torsor nTorsorsIndex. It checks minimum size, maximum size
        /// and elastic strength under m_dfH, m_dfV and m_dfM. The current
        /// fillerData.dBeamGussetWeldTh is used as is and is not changed.
        /// </summary>
        private eJointStatus checkWeldOnGusset(JointFillerData fillerData, JointDesignReport Report,
            RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            double thPg9 = 0;
            double columnContourLength = 0;
            double dWeldSize = 0;
            int nLinesNumber = 1;

            thPg9 = fillerData.dThicknessPg9;
            columnContourLength = m_dGussetLengthAtColumn;
            dWeldSize = fillerData.dBeamGussetWeldTh;

            // When nCreateEndPlatePg9 is 2, the weld length is the sum of the pattern's
            // intermediate row distances; for example, rows of 75, 75 and 75 give 225. With no
            // intermediate rows the length stays m_dGussetLengthAtColumn.
            if (fillerData.nCreateEndPlatePg9 == 2)
            {
                if (BoltPattern.IntermedDistRows.Length != 0)
                {
                    columnContourLength = 0;
                    for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
                        columnContourLength += BoltPattern.IntermedDistRows[i];
                }
                nLinesNumber = 2;
            }
            else
            {
                // Otherwise nHeightLayoutPg9 chooses the length. A value of 0 uses the gusset
                // length at the column, 1 uses dHeightPg9, and 2 uses that length plus both
                // offsets (300 + 20 + 30 = 350). Any other value keeps the initial
                // m_dGussetLengthAtColumn.
                if (fillerData.nHeightLayoutPg9 == 0)
                    columnContourLength = this.m_dGussetLengthAtColumn;
                else if (fillerData.nHeightLayoutPg9 == 1)
                    columnContourLength = fillerData.dHeightPg9;
                else if (fillerData.nHeightLayoutPg9 == 2)
                    columnContourLength = this.m_dGussetLengthAtColumn + fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;

                // Both branches set two weld lines, so the initial value of 1 is always replaced.
                nLinesNumber = 2;
            }

            double[] gussetThickness = new double[2];
            double[] gussetFu = new double[2];

            gussetThickness[0] = fillerData.dPlateThickness;
            gussetThickness[1] = thPg9;

            // Both plies use the Fu of the plate material.
            gussetFu[0] = m_PlateMaterial.Fu;
            gussetFu[1] = m_PlateMaterial.Fu;

            WeldStrengthCheck weldGuss = new WeldStrengthCheck(NAJoints.DoubleGusset, new UnitsManager(m_joint.Units),
                                               Report, m_NAStandard, m_DesignSystem, columnContourLength, dWeldSize, m_dfFEXX,
                                               nLinesNumber, gussetThickness, gussetFu);
            // One connection object is counted here, whatever nGussetPlCentered holds.
            weldGuss.NumberOfIdenticalConnObjs = 1;

            // The results of the three checks are ORed together, so a CHECK from any one of them
            // stays in the returned status.
            int res = weldGuss.CheckMinWeldSize() == CheckState.OK ?
                        (int)eJointStatus.eJointStatus_OK : (int)eJointStatus.eJointStatus_CHECK;
            res |= weldGuss.CheckMaxWeldSize() == CheckState.OK ?
                        (int)eJointStatus.eJointStatus_OK : (int)eJointStatus.eJointStatus_CHECK;

            res |= weldGuss.
                CheckWeldStrength_ElasticMethod_Bracing(m_dfH[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfM[nTorsorsIndex]) == CheckState.OK ?
                (int)eJointStatus.eJointStatus_OK : (int)eJointStatus.eJointStatus_CHECK;

            // The weld record is added only when nTorsorsIndex is 0, so checking several torsors
            // adds one entry rather than one per torsor.
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo()
                {
                    Name = Prompts.Instance["JCheck_ColumnGuss2"],
                    Thickness = dWeldSize,
                });

            return (eJointStatus)res;
        }

        /// <summary>
        /// Finds a size for the weld that checkWeldOnGusset checks, with the weld length chosen the
        /// same way. It first raises the current size to an estimate derived from the combined
        /// stress. It then tries up to ten sizes in fixed steps until minimum size, maximum size
        /// and strength all pass. The passing size is stored on the joint as BeamGussetWeldTh and
        /// in the ref parameter fillerData.
        /// </summary>
        private eJointStatus presizeWeldOnGusset(ref JointFillerData fillerData, JointDesignReport Report,
            ref RectangularBoltPattern BoltPattern, int nTorsorsIndex)
        {
            eJointStatus status = eJointStatus.eJointStatus_CHECK;

            double thPg9 = 0;
            double columnContourLength = m_dGussetLengthAtColumn;
            double dWeldSize = 0;
            double dOldWeldSize = 0;
            int nLinesNumber = 1;

            thPg9 = fillerData.dThicknessPg9;
            dWeldSize = fillerData.dBeamGussetWeldTh;

            if (fillerData.nCreateEndPlatePg9 == 2)
            {
                if (BoltPattern.IntermedDistRows.Length != 0)
                {
                    columnContourLength = 0;
                    for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
                        columnContourLength += BoltPattern.IntermedDistRows[i];
                }
                nLinesNumber = 2;
            }
            else
            {
                // Unlike checkWeldOnGusset, any nHeightLayoutPg9 value other than 0 or 1 takes the
                // length plus both offsets here.
                if (fillerData.nHeightLayoutPg9 == 0)
                    columnContourLength = this.m_dGussetLengthAtColumn;
                else if (fillerData.nHeightLayoutPg9 == 1)
                    columnContourLength = fillerData.dHeightPg9;
                else
                    columnContourLength = this.m_dGussetLengthAtColumn + fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;

                nLinesNumber = 2;
            }

            // The size is captured before the estimate below can raise dWeldSize, so a restore
            // returns the size the caller started with.
            dOldWeldSize = dWeldSize;

            double[] gussetThickness = new double[2];
            double[] gussetFu = new double[2];

            gussetThickness[0] = fillerData.dPlateThickness;
            gussetThickness[1] = thPg9;

            gussetFu[0] = m_PlateMaterial.Fu;
            gussetFu[1] = m_PlateMaterial.Fu;

            int nNumberOfIdenticalConnObjs = 1;

            // перебор через относительное напряжение
            double gussetMomentOfInertia = dWeldSize * Math.Pow(columnContourLength, 3) / 12;
            double deltaH = m_dfH[nTorsorsIndex] / (nNumberOfIdenticalConnObjs * nLinesNumber * columnContourLength * dWeldSize);
            double deltaV = m_dfV[nTorsorsIndex] / (nNumberOfIdenticalConnObjs * nLinesNumber * columnContourLength * dWeldSize);
            double deltaM = 1000 * m_dfM[nTorsorsIndex] / (nNumberOfIdenticalConnObjs * nLinesNumber * gussetMomentOfInertia)
                * 0.5 * columnContourLength;
            // The H and moment terms are added in one direction, and V is combined with them as a
            // vector: sqrt((dH + dM)² + dV²).
            double force = Math.Pow(Math.Pow(deltaH + deltaM, 2) + Math.Pow(deltaV, 2), 0.5);

            double dweldneed = 0;

            // Under LRFD the force is divided by phi 0.75 times the capacity term. Under other
            // standards it is divided by the capacity term over omega 2. Both capacity terms use
            // 0.6·FEXX, cos 45°, the number of lines and L.
            if (m_NAStandard == NAStandard.LRFD)
            {
                double phi = 0.75;
                dweldneed = force / (phi * nLinesNumber * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4) * columnContourLength);
            }
            else
            {
                double omega = 2;
                dweldneed = force / (nLinesNumber * 0.6 * m_dfFEXX * Math.Cos(Math.PI / 4) * columnContourLength/ omega);
            }

            // The estimate only ever raises the size; a current size above it is kept as the first
            // trial.
            if (dWeldSize < dweldneed)
                dWeldSize = dweldneed;

            // The search is capped at ten trials. For example, a metric start at 6 mm tries 6
            // through 15 mm.
            int nTryCount = 0;

            JointDesignReport reportCurrent = new JointDesignReport(new UnitsManager(m_joint.Units));

            reportCurrent.Name = Prompts.Instance["CurrentReport"];
            reportCurrent.AddLoadCase("");

            string chapterName = Prompts.Instance["JCheck_ColumnGuss2"];

            while (status != eJointStatus.eJointStatus_OK && nTryCount < 10)
            {
                reportCurrent.AddChapter(chapterName);

                reportCurrent.ConnectionCapacity.resetValues();

                // A fresh checker is built on each pass because the weld size is a constructor
                // argument.
                WeldStrengthCheck weldGuss = new WeldStrengthCheck(NAJoints.DoubleGusset, new UnitsManager(m_joint.Units),
                                                   reportCurrent, m_NAStandard, m_DesignSystem, columnContourLength, dWeldSize, m_dfFEXX,
                                                   nLinesNumber, gussetThickness, gussetFu, false);
                weldGuss.NumberOfIdenticalConnObjs = nNumberOfIdenticalConnObjs;

                status = weldGuss.CheckMinWeldSize() == CheckState.OK ?
                            eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                status |= weldGuss.CheckMaxWeldSize() == CheckState.OK ?
                            eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                status |= weldGuss.
                    CheckWeldStrength_ElasticMethod_Bracing(m_dfH[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfM[nTorsorsIndex]) == CheckState.OK ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                if (status != eJointStatus.eJointStatus_OK)
                {
                    // Under the metric system the step is 1 mm. Otherwise it is 1/16 inch expressed in mm,
                    // which is 1.5875.
                    if (m_DesignSystem == DesignSystem.ELMetric)
                    {
                        dWeldSize += 1;
                    }
                    else
                    {
                        dWeldSize += (1.0 / 16.0) * 25.4;
                    }
                }

                // The counter advances on every pass, so the cap counts trials rather than
                // failures.
                nTryCount++;
            }

            // No size passed, so the original size is restored on the joint. The report is then
            // rebuilt using the restored size.
            if (status != eJointStatus.eJointStatus_OK)
            {
                m_joint.SetJointParam(dOldWeldSize, "BeamGussetWeldTh");
                fillerData.dBeamGussetWeldTh = dOldWeldSize;
                dWeldSize = dOldWeldSize;

                reportCurrent.AddChapter(chapterName);

                reportCurrent.ConnectionCapacity.resetValues();

                WeldStrengthCheck weldGuss =
                    new WeldStrengthCheck(NAJoints.DoubleGusset, new UnitsManager(m_joint.Units),
                                          reportCurrent, m_NAStandard, m_DesignSystem,
                                          columnContourLength, dWeldSize, m_dfFEXX,
                                          nLinesNumber, gussetThickness, gussetFu, false);
                weldGuss.NumberOfIdenticalConnObjs = nNumberOfIdenticalConnObjs;

                status = weldGuss.CheckMinWeldSize() == CheckState.OK ?
                           eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
                status |= weldGuss.CheckMaxWeldSize() == CheckState.OK ?
                            eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;

                status |= weldGuss.
                    CheckWeldStrength_ElasticMethod_Bracing(m_dfH[nTorsorsIndex], m_dfV[nTorsorsIndex], m_dfM[nTorsorsIndex]) == CheckState.OK ?
                    eJointStatus.eJointStatus_OK : eJointStatus.eJointStatus_CHECK;
            }
            else
            {
                // On success the passing size is written to BeamGussetWeldTh and to fillerData.
                // fillerData is a ref parameter, so the caller sees the new size.
                m_joint.SetJointParam(dWeldSize, "BeamGussetWeldTh");
                fillerData.dBeamGussetWeldTh = dWeldSize;
            }

            // Only the capacity values and the last chapter of the scratch report reach Report.
            // The added chapter slot is overwritten with that chapter.
            Report.ConnectionCapacity.setNecessaryValuesFrom(reportCurrent.ConnectionCapacity);

            Report.AddChapter(chapterName);
            Report.Chapter[Report.Chapter.Length - 1] = reportCurrent.Chapter[reportCurrent.Chapter.Length - 1];

            // This records dWeldSize, which on failure is the restored size.
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo()
                {
                    Name = Prompts.Instance["JCheck_ColumnGuss2"],
                    Thickness = dWeldSize,
                });

            return status;
        }
    }
}
