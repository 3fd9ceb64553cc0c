// Stand-in for the support library JointDesignUtils: the design report (JointDesignReportBase, the base of
// the modules' JointDesignReport) built on the report document of AstDocReport, and the connection
// capacity it records from the force checks.
using AstDocReport;

namespace JointDesignUtils
{
    /// <summary>
    /// The governing capacities of a connection: the smallest axial (N) and shear (V) capacity of all the
    /// force checks made, with the chapter each comes from.
    /// </summary>
    public class ConnectionCapacity
    {
        public double MaxN { get; set; }
        public double MaxV { get; set; }
        public string ChapterNameForMaxN { get; set; } = string.Empty;
        public string ChapterNameForMaxV { get; set; } = string.Empty;
        public string SectionNameForMaxN { get; set; } = string.Empty;
        public string SectionNameForMaxV { get; set; } = string.Empty;

        public void resetValues()
        {
            MaxN = 0;
            MaxV = 0;
            ChapterNameForMaxN = string.Empty;
            ChapterNameForMaxV = string.Empty;
            SectionNameForMaxN = string.Empty;
            SectionNameForMaxV = string.Empty;
        }

        /// <summary>
        /// Records the capacity of a check: an axial-force inequality counts for N, a force inequality for V;
        /// the smaller positive capacity governs. Other inequalities (moments, lengths, stresses) are not capacities
        /// of the connection.
        /// </summary>
        public void setCapacity(string inequality, double demand, double capacity, string chapterName, string sectionName)
        {
            if (inequality == "Inequality_AxialForce") {
                KeepN(capacity, chapterName, sectionName);
            } else if (inequality == "Inequality_Force") {
                KeepV(capacity, chapterName, sectionName);
            }
        }

        /// <summary>Merges the capacities another report recorded: the smaller of each governs.</summary>
        public void setNecessaryValuesFrom(ConnectionCapacity other)
        {
            if (other == null) {
                return;
            }
            KeepN(other.MaxN, other.ChapterNameForMaxN, other.SectionNameForMaxN);
            KeepV(other.MaxV, other.ChapterNameForMaxV, other.SectionNameForMaxV);
        }

        void KeepN(double capacity, string chapterName, string sectionName)
        {
            if (capacity > 0 && (MaxN <= 0 || capacity < MaxN)) {
                MaxN = capacity;
                ChapterNameForMaxN = chapterName ?? string.Empty;
                SectionNameForMaxN = sectionName ?? string.Empty;
            }
        }

        void KeepV(double capacity, string chapterName, string sectionName)
        {
            if (capacity > 0 && (MaxV <= 0 || capacity < MaxV)) {
                MaxV = capacity;
                ChapterNameForMaxV = chapterName ?? string.Empty;
                SectionNameForMaxV = sectionName ?? string.Empty;
            }
        }
    }

    /// <summary>
    /// A design report: title and standard, description blocks, load cases with chapters, sections and
    /// paragraphs, the conclusion; written as the conclusion or short text and the detailed RTF or HTML.
    /// </summary>
    public class JointDesignReportBase
    {
        readonly bool m_bFlag;

        /// <param name="UM">The units the report's values are shown in.</param>
        /// <param name="bFlag">Every caller passes false; it changes nothing in this stand-in.</param>
        public JointDesignReportBase(UnitsManager UM, bool bFlag)
        {
            UnitsManager = UM ?? new UnitsManager();
            GenericString = new UnitFormattableString(UnitsManager);
            m_bFlag = bFlag;
        }

        public UnitsManager UnitsManager { get; }
        /// <summary>The report's own formatter, in the report's units.</summary>
        public UnitFormattableString GenericString { get; }
        public DocReport DocReport { get; } = new DocReport();
        public ConnectionCapacity ConnectionCapacity { get; } = new ConnectionCapacity();

        public string Name
        {
            get { return DocReport.Name; }
            set { DocReport.Name = value; }
        }

        public string SubTitle
        {
            get { return DocReport.SubTitle; }
            set { DocReport.SubTitle = value; }
        }

        /// <summary>The description blocks, in order.</summary>
        public Section[] Description
        {
            get { return DocReport.Descriptions.ToArray(); }
        }

        /// <summary>The chapters of the current load case: the array itself, so a chapter set in it replaces the one there.</summary>
        public Chapter[] Chapter
        {
            get { return DocReport.CurrentLoadCase.Chapters; }
        }

        public void AddDescription(string name)
        {
            DocReport.AddDescription(name);
        }

        public void AddLoadCase(string name)
        {
            DocReport.AddLoadCase(name);
        }

        /// <summary>Opens a chapter in the current load case and returns it.</summary>
        public AstDocReport.Chapter AddChapter(string name)
        {
            return DocReport.AddChapter(name);
        }

        public void AddSection(string name)
        {
            DocReport.AddSection(name);
        }

        public void AddSubSection(string name)
        {
            DocReport.AddSubSection(name);
        }

        public void AddParagraph(string text)
        {
            DocReport.AddParagraph(text, ParagraphStatus.Normal);
        }

        public void AddParagraph(string text, ParagraphStatus status)
        {
            DocReport.AddParagraph(text, status);
        }

        public void AddParagraphBold(string text)
        {
            DocReport.AddParagraph(text, ParagraphStatus.Bold);
        }

        public void SetDisplayFormula(eDisplayOptions options)
        {
            DocReport.DisplayOptions = options;
        }

        public void SetSupportMathMl(bool support)
        {
            DocReport.SupportMathMl = support;
        }

        public void GenerateConclusionReport(string path)
        {
            DocReport.WriteConclusion(path);
        }

        public void GenerateShortReport(string path)
        {
            DocReport.WriteShort(path);
        }

        public void GenerateDetailedRTFReport(string path)
        {
            DocReport.WriteRtf(path);
        }

        public void GenerateDetailedReport(string path)
        {
            DocReport.WriteHtml(path);
        }
    }
}
