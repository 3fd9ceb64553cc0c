/*
 * Reports the flange width-to-thickness check for one beam profile. Check writes a heading picked
 * by BeamSide, then the formula and its values, and compares WidthThicknessRatio / tf with 0.56 *
 * sqrt(E / Fy) from the profile material. BeamSide starts at 0 and is read only when Check runs.
 */
using System;
using JointDesignUtils;

namespace NAJointDesign
{
    class ProfileStrengthCheck
    {
        UnitFormattableString m_UnitFormattableString;
        JointDesignReport m_Report;
        ProfileData m_ProfileData;
        /// <summary>
        /// Selects the section heading in Check; exposed as BeamSide.
        /// </summary>
        int m_nSide;

        public ProfileStrengthCheck(UnitsManager UM, JointDesignReport Report, ProfileData profileData)
        {
            m_UnitFormattableString = new UnitFormattableString(UM);
            m_Report = Report;
            m_ProfileData = profileData;
            m_nSide = 0;
        }

        UnitFormattableString GenericString
        {
            get { return m_UnitFormattableString; }
        }

        /// <summary>
        /// Adds a heading chosen by BeamSide and then the flange width-to-thickness check. The
        /// returned state is always OK, since the inequality result is not kept.
        /// </summary>
        public JointDesignUtils.CheckState Check()
        {
            var checkState = CheckState.OK;
            // 0 gives the plain heading, 1 the right-side one and 2 the left-side one; any other
            // value adds no heading, so the paragraphs follow the previous section.
            switch (m_nSide)
            {
                case 0:
                    m_Report.AddSection(Prompts.Instance["ProfileStrengthCheck"]);
                    break;
                case 1:
                    m_Report.AddSection(Prompts.Instance["ProfileStrengthCheck_Right"]);
                    break;
                case 2:
                    m_Report.AddSection(Prompts.Instance["ProfileStrengthCheck_Left"]);
                    break;
                default:
                    break;
            }
            
            m_Report.AddParagraph(Prompts.Instance["ProfileStrengthCheck_Formula"]);
            m_Report.AddParagraph(GenericString.Format(Prompts.Instance["ProfileStrengthCheck_FormulaVals"], m_ProfileData.WidthThicknessRatio, m_ProfileData.tf,
                                                        m_ProfileData.Material.E, m_ProfileData.Material.Fy), AstDocReport.ParagraphStatus.Normal);
            // Example: E 200000 and Fy 345 give a limit of 0.56 * sqrt(579.7) ≈ 13.48.
            m_Report.Inequality2_GO("StrictInequality", m_ProfileData.WidthThicknessRatio / m_ProfileData.tf, 0.56 * Math.Sqrt(m_ProfileData.Material.E / m_ProfileData.Material.Fy));

            return checkState;
        }

        public int BeamSide
        {
            get { return m_nSide; }
            set { m_nSide = value; }
        }
    } // End class


} //End namespace
