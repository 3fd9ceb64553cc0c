/*
 * Shared helpers for joint-design reports and for picking the main and secondary members of a
 * design module. Weld data is split into parallel name and thickness lists before the base-class
 * writer gets it. Connection capacities go under a new subsection of the report's first
 * description. The module's concrete type decides which joint input objects become the two beams.
 */
using AstSTEELAUTOMATIONLib;
using AstDocReport;
using JointDesignUtils;

using System;
using System.Collections.Generic;
using NAJointDesign;

namespace NAJointDesign
{
    internal class NAUtils : UtilsBase
    {
        /// <summary>
        /// kNotSet comes first, so it has the value zero and is what a default-initialised
        /// SectionType holds.
        /// </summary>
        public enum SectionType
        {
            kNotSet,
            kRoundSections,
            kRectangularSection,
        };
        /// <summary>
        /// Each value after kNo is one distinct bit, so part kinds can be ORed into a mask and
        /// tested with AND; for example kGussetPlate | kEndPlate gives 0x0009, and kNo is the empty
        /// mask.
        /// </summary>
        static public uint kNo = 0x0000;
        static public uint kGussetPlate = 0x0001;
        static public uint kSandwichPlate = 0x0002;
        static public uint kButtStrapPlate = 0x0004;
        static public uint kEndPlate = 0x0008;
        static public uint kBeam = 0x0010;
        static public uint kAngle = 0x0020;
        static public uint kBasePlate = 0x0040;

        /// <summary>
        /// Puts each WeldInfo's name and thickness at the same index of two parallel lists, then
        /// hands both to the UtilsBase overload that writes them; an empty input gives two empty
        /// lists.
        /// </summary>
        public static void addWeldsThickness(JointDesignReportBase report, UnitFormattableString genericString, List<WeldInfo> weldsThickness)
        {
            List<string> weldNames = new List<string>();
            List<double> weldThickness = new List<double>();
            foreach (WeldInfo wi in weldsThickness)
            {
                weldNames.Add(wi.Name);
                weldThickness.Add(wi.Thickness);
            }
            
            UtilsBase.addWeldsThickness(report, genericString, weldNames, weldThickness);
        }

        /// <summary>
        /// Adds a capacity title subsection to the first description entry, then one paragraph each
        /// for the maximum axial and shear capacity, each with the name of the chapter that governs
        /// it.
        /// </summary>
        public static void setConnectionCappacity(JointDesignReport Report,
                                                         UnitFormattableString formatableString)
        {

            Report.Description[0].AddSubSection(Prompts.Instance["ConnectionCapacity_Title"]);

            // A capacity is printed only when it is positive and Utils.Equals does not treat it as
            // equal to zero, so zero, negative and near-zero values are left out.
            if (Report.ConnectionCapacity.MaxN > 0 && !Utils.Equals(Report.ConnectionCapacity.MaxN, 0))
            {
                string MaxP = formatableString.Format(Prompts.Instance["ConnectionCapacity_MaxP"],
                                                                          Report.ConnectionCapacity.MaxN,
                                                                          Report.ConnectionCapacity.ChapterNameForMaxN);
                // Writes into the last subsection, so the title must be added before these
                // paragraphs for them to sit under it.
                Report.Description[0].SubSection[Report.Description[0].SubSection.Length - 1].AddParagraph(MaxP);
            }
            if (Report.ConnectionCapacity.MaxV > 0 && !Utils.Equals(Report.ConnectionCapacity.MaxV, 0))
            {
                string MaxV = formatableString.Format(Prompts.Instance["ConnectionCapacity_MaxV"],
                                                                          Report.ConnectionCapacity.MaxV,
                                                                          Report.ConnectionCapacity.ChapterNameForMaxV);
                Report.Description[0].SubSection[Report.Description[0].SubSection.Length - 1].AddParagraph(MaxV);
            }
        }

        /// <summary>
        /// Fills both refs and returns true when the module is one of the listed designs and the
        /// needed input objects are non-null; for any other module type the refs keep their passed
        /// values and the result is false.
        /// </summary>
        public static bool getInputBeams(INodeStressAppModule currNSAModule, int nSecBeamIndex, ref IBeam mainBeam, ref IBeam secBeam)
        {
            bool Valid = false;

            if (currNSAModule is ShearPlateDesign
                || currNSAModule is ShearPlateNewDesign
                || currNSAModule is ClipAngleDesign
                || currNSAModule is ClipAngleSkewedDesign
                || currNSAModule is SingleSideEndPlateDesign
                || currNSAModule is SpliceJointDesign
                || currNSAModule is GableWallEPDesign
                || currNSAModule is MomentEndPlateDesign
                || currNSAModule is SingleGussetDesign
                || currNSAModule is HSSBracingSimpleDesign
                || currNSAModule is DoubleGussetDesign)
            {
                mainBeam = (IBeam)currNSAModule.Joint.InputObjects[0];
                secBeam = (IBeam)currNSAModule.Joint.InputObjects[1];
                if (mainBeam != null && secBeam != null)
                {
                    Valid = true;
                }
            }
            else if (currNSAModule is BasePlateDesign
                     || currNSAModule is CornerBasePlateDesign
                     || currNSAModule is TubeBasePlateDesign)
            {
                mainBeam = (IBeam)currNSAModule.Joint.InputObjects[0];
                secBeam = (IBeam)currNSAModule.Joint.InputObjects[0];
                if (mainBeam != null)
                {
                    Valid = true;
                }
            }
            else if (currNSAModule is BracingToPlateDesign
                     || currNSAModule is HSSBracingComplexDesign)
            {
                mainBeam = (IBeam)currNSAModule.Joint.InputObjects[0];
                secBeam = (IBeam)currNSAModule.Joint.InputObjects[2];
                if (mainBeam != null && secBeam != null)
                {
                    Valid = true;
                }
            }
            else if (currNSAModule is DoubleSideEndPlateDesign
                     || currNSAModule is TripleGussetDesign
                     || currNSAModule is ThroughPlateDesign
                     || currNSAModule is DoubleSideClipAngleDesign)
            {
                mainBeam = (IBeam)currNSAModule.Joint.InputObjects[0];
                secBeam = (IBeam)currNSAModule.Joint.InputObjects[nSecBeamIndex];
                if (mainBeam != null && secBeam != null)
                {
                    Valid = true;
                }
            }
            else if (currNSAModule is FrontPlateSpliceDesign)
            {
                // Index 0 swaps the roles so the web input is returned as main; any other index
                // keeps the flange input as main.
                if (nSecBeamIndex == 0)
                {
                    mainBeam = (IBeam)currNSAModule.Joint.InputObjects[1];  //web
                    secBeam = (IBeam)currNSAModule.Joint.InputObjects[0];  //flange
                }
                else
                {
                    mainBeam = (IBeam)currNSAModule.Joint.InputObjects[0];//flange
                    secBeam = (IBeam)currNSAModule.Joint.InputObjects[1];  //web
                }
                if (mainBeam != null && secBeam != null)
                {
                    Valid = true;
                }

            }
            return Valid;
        }
    }
}
