// Stand-in for the host's check box control (an ActiveX control in the host). Under Mono an AxHost
// cannot create its window, so this one is a UserControl holding a check box. A user click toggles
// Value and then raises ClickEvent (the wrapper's name for the control's Click event).
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AxASTCONTROLSLib
{
    public class AxAstCheckBoxControl : UserControl, ISupportInitialize
    {
        readonly CheckBox m_box = new CheckBox();
        bool m_updating;

        public AxAstCheckBoxControl()
        {
            m_box.Dock = DockStyle.Fill;
            m_box.CheckedChanged += OnCheckedChanged;
            Controls.Add(m_box);
        }

        /// <summary>Raised after the user toggled the box.</summary>
        public event EventHandler ClickEvent;

        public AxHost.State OcxState { get; set; }

        public bool Value
        {
            get { return m_box.Checked; }
            set {
                m_updating = true;
                m_box.Checked = value;
                m_updating = false;
            }
        }

        /// <summary>The caption beside the box.</summary>
        [Browsable(true)]
        public override string Text
        {
            get { return m_box.Text; }
            set { m_box.Text = value; }
        }

        void OnCheckedChanged(object sender, EventArgs e)
        {
            if (!m_updating) {
                ClickEvent?.Invoke(this, EventArgs.Empty);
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
