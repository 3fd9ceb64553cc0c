// Stand-in for the host's unit edit control (an ActiveX control in the host). Under Mono an AxHost
// cannot create its window, so this one is a UserControl holding a text box. DoubleValue is in
// internal units (mm); the box shows it in the unit that Units selects.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using ASTCONTROLSLib;

namespace AxASTCONTROLSLib
{
    public class AxAstUnitControl : UserControl, ISupportInitialize
    {
        readonly TextBox m_box = new TextBox();
        IUnitsManager m_units;
        double m_value;
        bool m_updating;

        public AxAstUnitControl()
        {
            m_box.Dock = DockStyle.Fill;
            m_box.TextChanged += OnTextChanged;
            Controls.Add(m_box);
            ShowValue();
        }

        /// <summary>Raised when the user edits the value.</summary>
        public event EventHandler ValueChanged;

        public AxHost.State OcxState { get; set; }

        public IUnitsManager Units
        {
            get { return m_units; }
            set { m_units = value; ShowValue(); }
        }

        public double DoubleValue
        {
            get { return m_value; }
            set { m_value = value; ShowValue(); }
        }

        double Factor => m_units != null && m_units.Imperial ? 25.4 : 1.0;

        void ShowValue()
        {
            m_updating = true;
            m_box.Text = (m_value / Factor).ToString("0.###", CultureInfo.InvariantCulture);
            m_updating = false;
        }

        void OnTextChanged(object sender, EventArgs e)
        {
            if (m_updating || !double.TryParse(m_box.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out double shown)) {
                return;
            }
            m_value = shown * Factor;
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
