// Stand-in for the host's table combo control (an ActiveX control in the host whose choices come
// from a table named in its saved state). Under Mono an AxHost cannot create its window, so this one
// is a UserControl holding a drop-down list. Its choices come from stubs/data/combo_tables.tsv,
// looked up by "<dialog class>.<control name>", then by the control name alone; without an entry
// the choices are the numbers 0, 1, ... up to the index in use.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using NAHostStubs;

namespace AxASTCONTROLSLib
{
    public class AxAstComboTableControl : UserControl, ISupportInitialize
    {
        static Dictionary<string, string[]> s_tables;

        readonly ComboBox m_combo = new ComboBox();
        bool m_tableLoaded;
        bool m_updating;

        public AxAstComboTableControl()
        {
            m_combo.DropDownStyle = ComboBoxStyle.DropDownList;
            m_combo.Dock = DockStyle.Top;
            m_combo.SelectedIndexChanged += OnSelectedIndexChanged;
            Controls.Add(m_combo);
        }

        /// <summary>Raised when the user picks another choice.</summary>
        public event EventHandler SelChange;

        public AxHost.State OcxState { get; set; }

        /// <summary>Index of the shown choice.</summary>
        public int comboIndex
        {
            get { return m_combo.SelectedIndex; }
            set {
                LoadTable();
                m_updating = true;
                while (m_combo.Items.Count <= value) {
                    m_combo.Items.Add(m_combo.Items.Count.ToString());
                }
                m_combo.SelectedIndex = value;
                m_updating = false;
            }
        }

        static Dictionary<string, string[]> Tables()
        {
            if (s_tables == null) {
                s_tables = new Dictionary<string, string[]>();
                foreach (string line in File.ReadAllLines(StubData.PathOf("combo_tables.tsv"))) {
                    string[] cells = line.Split('\t');
                    if (cells.Length == 2 && !line.StartsWith("#")) {
                        s_tables[cells[0]] = cells[1].Split('|');
                    }
                }
            }
            return s_tables;
        }

        // The table is chosen once the control has its name and sits on its dialog.
        void LoadTable()
        {
            if (m_tableLoaded || string.IsNullOrEmpty(Name)) {
                return;
            }
            Form form = FindForm();
            string[] items;
            if (!(form != null && Tables().TryGetValue(form.GetType().Name + "." + Name, out items)) && !Tables().TryGetValue(Name, out items)) {
                return;
            }
            m_tableLoaded = true;
            m_updating = true;
            int index = m_combo.SelectedIndex;
            m_combo.Items.Clear();
            m_combo.Items.AddRange(items);
            m_combo.SelectedIndex = index < m_combo.Items.Count ? index : -1;
            m_updating = false;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            LoadTable();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            m_combo.Width = ClientSize.Width;
        }

        void OnSelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_updating) {
                SelChange?.Invoke(this, EventArgs.Empty);
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            LoadTable();
        }
    }
}
