// Stand-in for the host's plate drawing control wrapper (AxInterop.ASTCONTROLSLib.AxSAACPlate).
// Only named by an alias; like the other control stand-ins it is a UserControl, because an ActiveX
// host cannot make its window under Mono.
using System.ComponentModel;
using System.Windows.Forms;

namespace AxInterop.ASTCONTROLSLib
{
    public class AxSAACPlate : UserControl, ISupportInitialize
    {
        public AxHost.State OcxState { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
