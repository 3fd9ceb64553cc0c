/*
 * Checks a computed value against a limit and writes each check into a report built on the shared
 * report base. Each public method first adds the formatted inequality text, then a verdict
 * paragraph in a style that varies by method. Only Inequality1_GR records results in
 * ConnectionCapacity, so it needs a current chapter and section. Three methods return a CheckState
 * that callers can combine.
 */
using System;
using AstDocReport;
using JointDesignUtils;
using DotNetRoots.Serialization;

namespace NAJointDesign
{
    public class JointDesignReport : JointDesignUtils.JointDesignReportBase
    {
        public JointDesignReport(UnitsManager UM)
            : base(UM, false)
        {
        }

        public CheckState Inequality1_GR(string sInequality, double dfVal1, double dfVal2)
        {
            CheckState ret = CheckState.OK;
            double dfDemand = dfVal1;
            this.AddParagraph(this.GenericString.Format(Prompts.Instance[sInequality],
                dfVal1, dfVal2), ParagraphStatus.Normal);
            // Only these three prompt keys get the absolute-value demand and the ratio line; any
            // other key compares the signed first value as given.
            if ("Inequality_Force" == sInequality || "Inequality_Moment" == sInequality || "Inequality_AxialForce" == sInequality)
            {
                string sVerification;
                // A load of -30 against a limit of 50 is judged as 30, so it passes.
                dfDemand = Math.Abs(dfVal1);
                // A zero limit skips the ratio, which avoids dividing by zero.
                if (Utils.Equals(dfVal2, 0.0))
                    sVerification = this.GenericString.Format(Prompts.Instance["VerificationRatio_NotCalculated"]);
                else
                {
                    // The ratio is a percentage of the limit: -30 against 50 gives abs(100 * -30 /
                    // 50) = 60.
                    double dfRatio = Math.Abs(100 * dfVal1 / dfVal2);
                    sVerification = this.GenericString.Format(Prompts.Instance["Verification_Ratio"], dfRatio);
                }
                this.AddParagraph(sVerification, ParagraphStatus.Bold);
            }
            // The check passes when the demand is below the limit or equal to it by Utils.Equals.
            if (dfDemand < dfVal2 || Utils.Equals(dfDemand, dfVal2))
                this.AddParagraph(Prompts.Instance["Verification_OK"], ParagraphStatus.OK);
            else
            {
                this.AddParagraph(Prompts.Instance["Verification_Failed"], ParagraphStatus.Failed);
                ret = CheckState.KO;
            }
            // This stores the signed dfVal1, not the absolute demand, under the current chapter
            // and section names.
            this.ConnectionCapacity.setCapacity(sInequality, dfVal1, dfVal2, this.DocReport.CurrentChapter.Name, this.DocReport.CurrentSection.Name);
            return ret;
        }

        public void Inequality2_GO(string sInequality, double dVal1, double dVal2)
        {
            this.AddParagraph(this.GenericString.Format(Prompts.Instance[sInequality],
                dVal1, dVal2), ParagraphStatus.Normal);
            if (dVal1 < dVal2 || Utils.Equals(dVal1, dVal2))
                this.AddParagraph(Prompts.Instance["Verification_OK"], ParagraphStatus.OK);
            else
            {
                // An exceeded limit here is only a warning, and no state is returned.
                this.AddParagraph(Prompts.Instance["WarningVerification_Failed"], ParagraphStatus.Warning);
            }
        }

        public CheckState Inequality3_OR(string sInequality, double dVal1, double dVal2)
        {
            CheckState ret = CheckState.OK;
            this.AddParagraph(this.GenericString.Format(Prompts.Instance[sInequality],
                dVal1, dVal2), ParagraphStatus.Normal);
            // Even a passing result is shown in Warning style.
            if (dVal1 < dVal2 || Utils.Equals(dVal1, dVal2))
                this.AddParagraph(Prompts.Instance["WarningVerification_OK"], ParagraphStatus.Warning);
            else
            {
                this.AddParagraph(Prompts.Instance["Verification_Failed"], ParagraphStatus.Failed);
                ret = CheckState.KO;
            }
            return ret;
        }

        public CheckState Inequality4_GO(string sInequality, double dVal1, double dVal2)
        {
            CheckState ret = CheckState.OK;
            this.AddParagraph(this.GenericString.Format(Prompts.Instance[sInequality],
                dVal1, dVal2), ParagraphStatus.Normal);
            if (dVal1 < dVal2 || Utils.Equals(dVal1, dVal2))
                this.AddParagraph(Prompts.Instance["Verification_OK"], ParagraphStatus.OK);
            else
            {
                // The failure is styled as a warning, but the method still returns KO.
                this.AddParagraph(Prompts.Instance["Verification_Failed"], ParagraphStatus.Warning);
                ret = CheckState.KO;
            }
            return ret;
        }
    }
}
