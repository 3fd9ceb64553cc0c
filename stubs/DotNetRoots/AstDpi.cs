// Stand-in for the host's screen-scaling helper (Autodesk.AdvanceSteel.DotNetRoots.AstDpi): pixel
// sizes at the screen's resolution, for dialogs that lay out rows of combo boxes and grid rows.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.AdvanceSteel.DotNetRoots
{
    public static class AstDpi
    {
        /// <summary>Height of one combo-box row in the font of the given control.</summary>
        public static int GetComboBoxClientRectHeight(Control control)
        {
            using (ComboBox combo = new ComboBox()) {
                combo.Font = control.Font;
                return combo.PreferredHeight;
            }
        }

        /// <summary>A vertical pixel size designed at 96 dpi, scaled to the screen's resolution.</summary>
        public static int ScaleY(int value)
        {
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero)) {
                return (int)Math.Round(value * graphics.DpiY / 96.0);
            }
        }
    }
}
