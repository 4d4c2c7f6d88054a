/*
 * Color table for a professional ToolStrip renderer that paints context menus in one flat grey,
 * RGB 195, 191, 191. The border, drop-down background, menu border, all three image-margin
 * gradient stops and the selected-item highlight return that same color. As a result the margin
 * shows no gradient and a hovered item is not tinted differently, while other colors keep the
 * ProfessionalColorTable defaults.
 */
using System.Drawing;
using System.Windows.Forms;

namespace JALVEMEX.ViewModel.CustomControls
{
    public class ContextMenuCustomColor : ProfessionalColorTable
    {
        public override Color ToolStripBorder
        {
            get
            {
                return Color.FromArgb(195, 191, 191);
            }
        }

        public override Color ImageMarginGradientBegin
        {
            get
            {
                return Color.FromArgb(195, 191, 191);
            }
        }

        public override Color ImageMarginGradientMiddle
        {
            get
            {
                return Color.FromArgb(195, 191, 191);
            }
        }

        public override Color ImageMarginGradientEnd
        {
            get
            {
                return Color.FromArgb(195, 191, 191);
            }
        }

        public override Color ToolStripDropDownBackground
        {
            get
            {
                return Color.FromArgb(195, 191, 191);
            }
        }

        public override Color MenuItemSelected
        {
            get
            {
                return Color.FromArgb(195, 191, 191);
            }
        }

        public override Color MenuBorder
        {
            get
            {
                return Color.FromArgb(195, 191, 191);
            }
        }
    }
}
