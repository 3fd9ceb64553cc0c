// Stand-in for the host's bolt choice control (an ActiveX control in the host). Under Mono an
// AxHost cannot create its window, so this one is a UserControl with four rows, each a label and
// an editable combo box: standard, set, material and diameter (mm). The choices come from
// stubs/data/bolt_choices.tsv (bolts, or anchors when ElementType is 2); any other value can be typed.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using NAHostStubs;

namespace AxASTCONTROLSLib
{
    public class AxBoltStandards : UserControl, ISupportInitialize
    {
        const int AnchorElementType = 2;
        static readonly string[] s_fields = { "standard", "set", "material", "diameter" };
        static readonly string[] s_labels = { "Standard", "Set", "Material", "Diameter" };

        readonly Label[] m_labels = new Label[4];
        readonly ComboBox[] m_combos = new ComboBox[4];
        int m_elementType;
        bool m_updating;

        public AxBoltStandards()
        {
            SuspendLayout();
            for (int i = 0; i < 4; i++) {
                m_labels[i] = new Label { Text = s_labels[i], TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
                m_combos[i] = new ComboBox { DropDownStyle = ComboBoxStyle.DropDown };
                m_combos[i].TextChanged += OnComboTextChanged;
            }
            Controls.AddRange(m_labels);
            Controls.AddRange(m_combos);
            FillChoices();
            ResumeLayout();
        }

        /// <summary>Raised when the user changes the standard.</summary>
        public event EventHandler BoltStandardChanged;
        /// <summary>Raised when the user changes the set.</summary>
        public event EventHandler BoltSetChanged;
        /// <summary>Raised when the user changes the material.</summary>
        public event EventHandler BoltMaterialChanged;
        /// <summary>Raised when the user changes the diameter.</summary>
        public event EventHandler BoltDiameterChanged;

        public AxHost.State OcxState { get; set; }

        public string BoltStandard
        {
            get { return m_combos[0].Text; }
            set { Show(0, value); }
        }

        public string BoltSet
        {
            get { return m_combos[1].Text; }
            set { Show(1, value); }
        }

        public string BoltMaterial
        {
            get { return m_combos[2].Text; }
            set { Show(2, value); }
        }

        /// <summary>Diameter in mm; 0 while the box holds no number.</summary>
        public double BoltDiameter
        {
            get {
                double.TryParse(m_combos[3].Text, NumberStyles.Float, CultureInfo.InvariantCulture, out double diameter);
                return diameter;
            }
            set { Show(3, value.ToString("0.###", CultureInfo.InvariantCulture)); }
        }

        /// <summary>Anchor length in mm, kept for the anchor case; the control does not show it.</summary>
        public double AnchorLength { get; set; }

        /// <summary>Kind of fastener offered: 2 for anchors, otherwise bolts.</summary>
        public int ElementType
        {
            get { return m_elementType; }
            set { m_elementType = value; FillChoices(); }
        }

        void Show(int row, string text)
        {
            m_updating = true;
            if (text != null && !m_combos[row].Items.Contains(text)) {
                m_combos[row].Items.Add(text);
            }
            m_combos[row].Text = text;
            m_updating = false;
        }

        void FillChoices()
        {
            string kind = m_elementType == AnchorElementType ? "anchor" : "bolt";
            var choices = new List<string>[4];
            for (int i = 0; i < 4; i++) {
                choices[i] = new List<string>();
            }
            foreach (string line in File.ReadAllLines(StubData.PathOf("bolt_choices.tsv"))) {
                string[] cells = line.Split('\t');
                if (cells.Length == 3 && cells[0] == kind) {
                    int row = Array.IndexOf(s_fields, cells[1]);
                    if (row >= 0) {
                        choices[row].Add(cells[2]);
                    }
                }
            }
            m_updating = true;
            for (int i = 0; i < 4; i++) {
                string text = m_combos[i].Text;
                m_combos[i].Items.Clear();
                m_combos[i].Items.AddRange(choices[i].ToArray());
                m_combos[i].Text = text;
            }
            m_updating = false;
        }

        void OnComboTextChanged(object sender, EventArgs e)
        {
            if (m_updating) {
                return;
            }
            if (sender == m_combos[0]) {
                BoltStandardChanged?.Invoke(this, EventArgs.Empty);
            } else if (sender == m_combos[1]) {
                BoltSetChanged?.Invoke(this, EventArgs.Empty);
            } else if (sender == m_combos[2]) {
                BoltMaterialChanged?.Invoke(this, EventArgs.Empty);
            } else if (double.TryParse(m_combos[3].Text, NumberStyles.Float, CultureInfo.InvariantCulture, out double _)) {
                BoltDiameterChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Four equal rows; the label takes a third of the width, the combo box the rest.
            int rowHeight = Math.Max(1, (ClientSize.Height - 2) / 4);
            int labelWidth = ClientSize.Width / 3;
            for (int i = 0; i < 4; i++) {
                int top = 1 + i * rowHeight;
                m_labels[i].SetBounds(0, top, labelWidth, rowHeight);
                m_combos[i].SetBounds(labelWidth, top, ClientSize.Width - labelWidth, m_combos[i].Height);
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
