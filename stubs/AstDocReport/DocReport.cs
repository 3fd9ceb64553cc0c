// Stand-in for the host's report document library (AstDocReport): the document a design report is built
// in (title, description blocks, load cases, chapters, sections, paragraphs with a status, tables, the
// conclusion) and its writers: the conclusion and short texts (.txt), the detailed report as RTF and HTML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace AstDocReport
{
    /// <summary>A line of text with the status that decides how it is shown.</summary>
    public class Paragraph
    {
        public Paragraph(string text, ParagraphStatus status)
        {
            Text = text ?? string.Empty;
            Status = status;
        }

        public string Text { get; set; }
        public ParagraphStatus Status { get; set; }
    }

    /// <summary>A table: the first row is the header, unless HasHeader is false.</summary>
    public class Table
    {
        public readonly List<string[]> Rows = new List<string[]>();

        /// <summary>True when the first row is the header (written in bold).</summary>
        public bool HasHeader { get; set; } = true;

        public void AddRow(params string[] cells)
        {
            Rows.Add(cells);
        }
    }

    /// <summary>
    /// A titled block of the report: a description block, a chapter, a section or a subsection. It holds
    /// paragraphs, tables and the blocks under it, in the order they were added.
    /// </summary>
    public class Section
    {
        public Section(string name)
        {
            Name = name ?? string.Empty;
        }

        public string Name { get; set; }
        public readonly List<object> Items = new List<object>();

        /// <summary>The blocks directly under this one, in order.</summary>
        public Section[] SubSection
        {
            get { return Items.OfType<Section>().ToArray(); }
        }

        public Section AddSubSection(string name)
        {
            Section section = new Section(name);
            Items.Add(section);
            return section;
        }

        public void AddParagraph(string text)
        {
            AddParagraph(text, ParagraphStatus.Normal);
        }

        public void AddParagraph(string text, ParagraphStatus status)
        {
            Items.Add(new Paragraph(text, status));
        }

        public Table AddTable()
        {
            Table table = new Table();
            Items.Add(table);
            return table;
        }

        /// <summary>The deepest last block under this one (this one when it has none).</summary>
        public Section LastOpen
        {
            get
            {
                Section last = Items.OfType<Section>().LastOrDefault();
                return last == null ? this : last.LastOpen;
            }
        }

        /// <summary>Every paragraph in this block and the blocks under it, in document order.</summary>
        public IEnumerable<Paragraph> AllParagraphs()
        {
            foreach (object item in Items) {
                if (item is Paragraph paragraph) {
                    yield return paragraph;
                } else if (item is Section section) {
                    foreach (Paragraph p in section.AllParagraphs()) {
                        yield return p;
                    }
                }
            }
        }

        /// <summary>Failed when any verdict below failed, else Warning when any warned, else OK when any passed.</summary>
        public ParagraphStatus? Verdict
        {
            get
            {
                ParagraphStatus? verdict = null;
                foreach (Paragraph p in AllParagraphs()) {
                    if (p.Status == ParagraphStatus.Failed) {
                        return ParagraphStatus.Failed;
                    }
                    if (p.Status == ParagraphStatus.Warning) {
                        verdict = ParagraphStatus.Warning;
                    } else if (p.Status == ParagraphStatus.OK && verdict == null) {
                        verdict = ParagraphStatus.OK;
                    }
                }
                return verdict;
            }
        }
    }

    /// <summary>A chapter of a load case: one check (bolts, welds, plate, ...).</summary>
    public class Chapter : Section
    {
        public Chapter(string name) : base(name)
        {
        }
    }

    /// <summary>A load case and its chapters. Chapters is the array itself, so an element set in it stays.</summary>
    public class LoadCase
    {
        public LoadCase(string name)
        {
            Name = name ?? string.Empty;
        }

        public string Name { get; set; }
        public Chapter[] Chapters = new Chapter[0];

        public Chapter AddChapter(string name)
        {
            Chapter chapter = new Chapter(name);
            Array.Resize(ref Chapters, Chapters.Length + 1);
            Chapters[Chapters.Length - 1] = chapter;
            return chapter;
        }
    }

    /// <summary>The report document and its writers.</summary>
    public class DocReport
    {
        static readonly Section s_noSection = new Section(string.Empty);

        public string Name { get; set; } = string.Empty;
        public string SubTitle { get; set; } = string.Empty;
        public readonly List<Section> Descriptions = new List<Section>();
        public readonly List<LoadCase> LoadCases = new List<LoadCase>();
        /// <summary>The overall verdict block, set once the checks are done.</summary>
        public Section Conclusion { get; set; }
        public eDisplayOptions DisplayOptions { get; set; }
        /// <summary>Whether texts may carry MathML (kept in the HTML report, stripped elsewhere).</summary>
        public bool SupportMathMl { get; set; }

        /// <summary>The last load case; one without a name is opened when there is none yet.</summary>
        public LoadCase CurrentLoadCase
        {
            get
            {
                if (LoadCases.Count == 0) {
                    LoadCases.Add(new LoadCase(string.Empty));
                }
                return LoadCases[LoadCases.Count - 1];
            }
        }

        /// <summary>The last chapter of the current load case; one without a name is opened when there is none yet.</summary>
        public Chapter CurrentChapter
        {
            get
            {
                LoadCase loadCase = CurrentLoadCase;
                if (loadCase.Chapters.Length == 0) {
                    loadCase.AddChapter(string.Empty);
                }
                return loadCase.Chapters[loadCase.Chapters.Length - 1];
            }
        }

        /// <summary>The last section (or subsection) opened in the current chapter; an empty one when it has none.</summary>
        public Section CurrentSection
        {
            get
            {
                Section last = CurrentChapter.LastOpen;
                return last is Chapter ? s_noSection : last;
            }
        }

        public Section AddDescription(string name)
        {
            Section description = new Section(name);
            Descriptions.Add(description);
            return description;
        }

        public LoadCase AddLoadCase(string name)
        {
            LoadCase loadCase = new LoadCase(name);
            LoadCases.Add(loadCase);
            return loadCase;
        }

        public Chapter AddChapter(string name)
        {
            return CurrentLoadCase.AddChapter(name);
        }

        /// <summary>A section directly under the current chapter.</summary>
        public Section AddSection(string name)
        {
            return CurrentChapter.AddSubSection(name);
        }

        /// <summary>A subsection under the current section, or under the chapter when it has no section.</summary>
        public Section AddSubSection(string name)
        {
            Chapter chapter = CurrentChapter;
            Section parent = chapter.Items.OfType<Section>().LastOrDefault() ?? chapter;
            return parent.AddSubSection(name);
        }

        /// <summary>A paragraph in the last block opened.</summary>
        public void AddParagraph(string text, ParagraphStatus status)
        {
            CurrentChapter.LastOpen.AddParagraph(text, status);
        }

        /// <summary>Failed when any chapter of any load case failed, else Warning, else OK.</summary>
        public ParagraphStatus? Verdict
        {
            get
            {
                ParagraphStatus? verdict = null;
                foreach (Chapter chapter in LoadCases.SelectMany(lc => lc.Chapters)) {
                    ParagraphStatus? v = chapter == null ? null : chapter.Verdict;
                    if (v == ParagraphStatus.Failed) {
                        return v;
                    }
                    if (v == ParagraphStatus.Warning || (v == ParagraphStatus.OK && verdict == null)) {
                        verdict = v;
                    }
                }
                return verdict;
            }
        }

        #region text reports

        /// <summary>
        /// The conclusion report: title, description, then per load case each chapter with its verdict and,
        /// per section, the inequality lines with their utilisation and verdict; the conclusion last.
        /// </summary>
        public void WriteConclusion(string path)
        {
            WriteText(path, true);
        }

        /// <summary>The short report: title, description, one verdict line per chapter of each load case, the conclusion.</summary>
        public void WriteShort(string path)
        {
            WriteText(path, false);
        }

        void WriteText(string path, bool sectionVerdicts)
        {
            StringBuilder sb = new StringBuilder();
            WriteTextHeader(sb);
            foreach (Section description in Descriptions) {
                WriteTextBlock(sb, description, 0, true);
            }
            foreach (LoadCase loadCase in LoadCases) {
                WriteTextLoadCaseName(sb, loadCase);
                foreach (Chapter chapter in loadCase.Chapters.Where(c => c != null)) {
                    sb.AppendLine(Indent(1) + PlainText(chapter.Name) + VerdictSuffix(chapter.Verdict));
                    if (sectionVerdicts) {
                        WriteTextVerdicts(sb, chapter, 2);
                    }
                }
            }
            WriteTextConclusion(sb);
            File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
        }

        void WriteTextHeader(StringBuilder sb)
        {
            sb.AppendLine(PlainText(Name));
            if (!string.IsNullOrEmpty(SubTitle)) {
                sb.AppendLine(PlainText(SubTitle));
            }
            sb.AppendLine();
        }

        static void WriteTextLoadCaseName(StringBuilder sb, LoadCase loadCase)
        {
            sb.AppendLine();
            if (!string.IsNullOrEmpty(loadCase.Name)) {
                sb.AppendLine(PlainText(loadCase.Name));
            }
        }

        void WriteTextConclusion(StringBuilder sb)
        {
            if (Conclusion != null) {
                sb.AppendLine();
                WriteTextBlock(sb, Conclusion, 0, true);
            }
        }

        /// <summary>A block with every paragraph and table under it, indented by depth.</summary>
        static void WriteTextBlock(StringBuilder sb, Section block, int depth, bool withTitle)
        {
            if (withTitle && !string.IsNullOrEmpty(block.Name)) {
                sb.AppendLine(Indent(depth) + PlainText(block.Name));
            }
            foreach (object item in block.Items) {
                if (item is Paragraph paragraph) {
                    sb.AppendLine(Indent(depth + 1) + TextOf(paragraph));
                } else if (item is Table table) {
                    WriteTextTable(sb, table, depth + 1);
                } else if (item is Section section) {
                    WriteTextBlock(sb, section, depth + 1, true);
                }
            }
        }

        /// <summary>
        /// The verdict lines of a block: each utilisation and verdict paragraph, preceded by the last plain
        /// paragraph before it (the inequality it judges).
        /// </summary>
        static void WriteTextVerdicts(StringBuilder sb, Section block, int depth)
        {
            Paragraph lastPlain = null;
            bool lastPlainWritten = false;
            foreach (object item in block.Items) {
                if (item is Paragraph paragraph) {
                    if (paragraph.Status == ParagraphStatus.Normal) {
                        lastPlain = paragraph;
                        lastPlainWritten = false;
                    } else {
                        if (lastPlain != null && !lastPlainWritten) {
                            sb.AppendLine(Indent(depth + 1) + TextOf(lastPlain));
                            lastPlainWritten = true;
                        }
                        if (paragraph.Text.Length > 0) {
                            sb.AppendLine(Indent(depth + 1) + TextOf(paragraph));
                        }
                    }
                } else if (item is Section section && section.Verdict != null) {
                    sb.AppendLine(Indent(depth) + PlainText(section.Name));
                    WriteTextVerdicts(sb, section, depth + 1);
                }
            }
        }

        static void WriteTextTable(StringBuilder sb, Table table, int depth)
        {
            int columns = table.Rows.Count == 0 ? 0 : table.Rows.Max(r => r.Length);
            int[] widths = new int[columns];
            foreach (string[] row in table.Rows) {
                for (int i = 0; i < row.Length; i++) {
                    widths[i] = Math.Max(widths[i], PlainText(row[i]).Length);
                }
            }
            foreach (string[] row in table.Rows) {
                StringBuilder line = new StringBuilder(Indent(depth));
                for (int i = 0; i < row.Length; i++) {
                    line.Append(PlainText(row[i]).PadRight(widths[i] + 2));
                }
                sb.AppendLine(line.ToString().TrimEnd());
            }
        }

        static string TextOf(Paragraph paragraph)
        {
            string text = PlainText(paragraph.Text);
            switch (paragraph.Status) {
                case ParagraphStatus.Failed: return text.Length == 0 ? text : "[FAILED] " + text;
                case ParagraphStatus.Warning: return text.Length == 0 ? text : "[WARNING] " + text;
                default: return text;
            }
        }

        static string VerdictSuffix(ParagraphStatus? verdict)
        {
            switch (verdict) {
                case ParagraphStatus.OK: return ": OK";
                case ParagraphStatus.Failed: return ": FAILED";
                case ParagraphStatus.Warning: return ": WARNING";
                default: return string.Empty;
            }
        }

        static string Indent(int depth)
        {
            return new string(' ', 2 * depth);
        }

        /// <summary>The text without markup (MathML or other tags), entities decoded.</summary>
        static string PlainText(string text)
        {
            if (string.IsNullOrEmpty(text)) {
                return string.Empty;
            }
            if (text.IndexOf('<') >= 0 && text.IndexOf('>') > text.IndexOf('<')) {
                text = System.Text.RegularExpressions.Regex.Replace(text, "<[^>]+>", string.Empty);
                text = System.Net.WebUtility.HtmlDecode(text);
            }
            return text;
        }

        #endregion

        #region RTF

        /// <summary>The detailed report as RTF: every block, paragraph and table, verdicts coloured.</summary>
        public void WriteRtf(string path)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(@"{\rtf1\ansi\ansicpg1252\deff0{\fonttbl{\f0\fswiss Arial;}}");
            // Colours: 1 green (OK), 2 red (failed), 3 orange (warning).
            sb.Append(@"{\colortbl ;\red0\green128\blue0;\red200\green0\blue0;\red210\green120\blue0;}");
            sb.AppendLine(@"\f0\fs20");
            RtfLine(sb, Name, @"\b\fs32 ");
            if (!string.IsNullOrEmpty(SubTitle)) {
                RtfLine(sb, SubTitle, @"\i\fs24 ");
            }
            foreach (Section description in Descriptions) {
                RtfBlock(sb, description, 0);
            }
            foreach (LoadCase loadCase in LoadCases) {
                if (!string.IsNullOrEmpty(loadCase.Name)) {
                    RtfLine(sb, loadCase.Name, @"\b\fs28 ");
                }
                foreach (Chapter chapter in loadCase.Chapters.Where(c => c != null)) {
                    RtfBlock(sb, chapter, 1);
                }
            }
            if (Conclusion != null) {
                RtfBlock(sb, Conclusion, 0);
            }
            sb.AppendLine("}");
            File.WriteAllText(path, sb.ToString(), Encoding.ASCII);
        }

        static void RtfBlock(StringBuilder sb, Section block, int depth)
        {
            if (!string.IsNullOrEmpty(block.Name)) {
                RtfLine(sb, block.Name, depth == 0 ? @"\b\fs26 " : depth == 1 ? @"\b\fs24 " : @"\b\fs22 ");
            }
            foreach (object item in block.Items) {
                if (item is Paragraph paragraph) {
                    RtfLine(sb, paragraph.Text, RtfStyle(paragraph.Status));
                } else if (item is Table table) {
                    RtfTable(sb, table);
                } else if (item is Section section) {
                    RtfBlock(sb, section, depth + 1);
                }
            }
        }

        static string RtfStyle(ParagraphStatus status)
        {
            switch (status) {
                case ParagraphStatus.Bold: return @"\b ";
                case ParagraphStatus.OK: return @"\cf1\b ";
                case ParagraphStatus.Failed: return @"\cf2\b ";
                case ParagraphStatus.Warning: return @"\cf3\b ";
                default: return string.Empty;
            }
        }

        static void RtfLine(StringBuilder sb, string text, string style)
        {
            sb.Append(@"{\pard ").Append(style).Append(RtfEscape(PlainText(text))).AppendLine(@"\par}");
        }

        static void RtfTable(StringBuilder sb, Table table)
        {
            bool header = table.HasHeader;
            foreach (string[] row in table.Rows) {
                sb.Append(@"\trowd\trgaph100");
                for (int i = 1; i <= row.Length; i++) {
                    sb.Append(@"\cellx").Append(i * 2200);
                }
                sb.Append(' ');
                foreach (string cell in row) {
                    sb.Append(@"\pard\intbl ").Append(header ? @"\b " : string.Empty).Append(RtfEscape(PlainText(cell)))
                      .Append(header ? @"\b0" : string.Empty).Append(@"\cell ");
                }
                sb.AppendLine(@"\row");
                header = false;
            }
            sb.AppendLine(@"\pard\par");
        }

        static string RtfEscape(string text)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in text) {
                if (c == '\\' || c == '{' || c == '}') {
                    sb.Append('\\').Append(c);
                } else if (c == '\n') {
                    sb.Append(@"\line ");
                } else if (c == '\r') {
                } else if (c > 127) {
                    sb.Append(@"\u").Append((int)(short)c).Append('?');
                } else {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        #endregion

        #region HTML

        /// <summary>The detailed report as HTML: every block, paragraph and table, verdicts coloured.</summary>
        public void WriteHtml(string path)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<!DOCTYPE html>");
            sb.AppendLine("<html><head><meta charset=\"utf-8\"/>");
            sb.Append("<title>").Append(HtmlEscape(PlainText(Name))).AppendLine("</title>");
            sb.AppendLine("<style>body{font-family:Arial,sans-serif;font-size:10pt} .ok{color:#008000;font-weight:bold}"
                + " .failed{color:#c80000;font-weight:bold} .warning{color:#d27800;font-weight:bold} .bold{font-weight:bold}"
                + " table{border-collapse:collapse} td,th{border:1px solid #888;padding:2px 6px}</style>");
            sb.AppendLine("</head><body>");
            sb.Append("<h1>").Append(HtmlEscape(PlainText(Name))).AppendLine("</h1>");
            if (!string.IsNullOrEmpty(SubTitle)) {
                sb.Append("<p><i>").Append(HtmlEscape(PlainText(SubTitle))).AppendLine("</i></p>");
            }
            foreach (Section description in Descriptions) {
                HtmlBlock(sb, description, 2);
            }
            foreach (LoadCase loadCase in LoadCases) {
                if (!string.IsNullOrEmpty(loadCase.Name)) {
                    sb.Append("<h2>").Append(HtmlEscape(PlainText(loadCase.Name))).AppendLine("</h2>");
                }
                foreach (Chapter chapter in loadCase.Chapters.Where(c => c != null)) {
                    HtmlBlock(sb, chapter, 3);
                }
            }
            if (Conclusion != null) {
                HtmlBlock(sb, Conclusion, 2);
            }
            sb.AppendLine("</body></html>");
            File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
        }

        void HtmlBlock(StringBuilder sb, Section block, int level)
        {
            int h = Math.Min(level, 6);
            if (!string.IsNullOrEmpty(block.Name)) {
                sb.Append("<h").Append(h).Append('>').Append(HtmlEscape(PlainText(block.Name))).Append("</h").Append(h).AppendLine(">");
            }
            foreach (object item in block.Items) {
                if (item is Paragraph paragraph) {
                    string css = HtmlClass(paragraph.Status);
                    sb.Append(css == null ? "<p>" : "<p class=\"" + css + "\">").Append(HtmlText(paragraph.Text)).AppendLine("</p>");
                } else if (item is Table table) {
                    sb.AppendLine("<table>");
                    bool header = table.HasHeader;
                    foreach (string[] row in table.Rows) {
                        sb.Append("<tr>");
                        foreach (string cell in row) {
                            sb.Append(header ? "<th>" : "<td>").Append(HtmlText(cell)).Append(header ? "</th>" : "</td>");
                        }
                        sb.AppendLine("</tr>");
                        header = false;
                    }
                    sb.AppendLine("</table>");
                } else if (item is Section section) {
                    HtmlBlock(sb, section, level + 1);
                }
            }
        }

        static string HtmlClass(ParagraphStatus status)
        {
            switch (status) {
                case ParagraphStatus.Bold: return "bold";
                case ParagraphStatus.OK: return "ok";
                case ParagraphStatus.Failed: return "failed";
                case ParagraphStatus.Warning: return "warning";
                default: return null;
            }
        }

        /// <summary>Escaped text; MathML kept as it is when the report supports it.</summary>
        string HtmlText(string text)
        {
            if (SupportMathMl && text != null && text.IndexOf("<math", StringComparison.OrdinalIgnoreCase) >= 0) {
                return text;
            }
            return HtmlEscape(PlainText(text));
        }

        static string HtmlEscape(string text)
        {
            return System.Net.WebUtility.HtmlEncode(text ?? string.Empty);
        }

        #endregion
    }
}
