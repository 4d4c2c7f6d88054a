/*
 * Draws a WinForms menu item by hand, in one of two looks chosen at construction. In the app-name
 * look it paints a white band with the application icon and bold text. In the normal look it
 * paints a grey band with a glyph string, the item text and separator lines. For normal items,
 * MouseEnter and MouseLeave handlers set IsMouseENter and BackColor, and OnPaint reads
 * IsMouseENter to choose the hover or resting drawing. Errors in setup, the handlers and painting
 * are written to Trace and swallowed.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using BrileDor.Base;
using JALVEMEX.DPI;

public class cToolStripMenuItem : System.Windows.Forms.ToolStripMenuItem
{
    /// <summary>
    /// Set by the hover handlers and read by OnPaint to choose between the hover and resting
    /// drawing.
    /// </summary>
    bool IsMouseENter = false;
    public bool bIsAppName = false;
    public bool isHorizontal = false;
    /// <summary>
    /// Returns a new Font that the caller must dispose, as OnPaint does with using. A fallback font
    /// is built first. If building the font from GlobalObjects.oAppFontFamily throws, the fallback
    /// is returned; otherwise the fallback is disposed and replaced.
    /// </summary>
    public Font GetFontFamiliy()
    {
        Font oFont = new Font(Base64Util.Decode("s69pPJV0Pvm8XoHZEqGM8A"), cDPIHelper.GetDPIDependentSize(12));
        try
        {
           
            Font oGlobalFont = new System.Drawing.Font(GlobalObjects.oAppFontFamily, cDPIHelper.GetDPIDependentSize(12));
            oFont.Dispose();
            oFont = oGlobalFont;
        }
        catch (Exception ex)
        {
            Trace.WriteLine(ex);
        }
        return oFont;
    }
    /// <summary>
    /// Drawn at Left+3 in normal items with the GetFontFamiliy font, ahead of the item text. It is
    /// empty by default, so nothing shows there.
    /// </summary>
    public string sFontSting = string.Empty;
    public bool bIsDrawLine = true;
    /// <summary>
    /// This white fill is used for the app-name item. The hover fill is MouseLeaveBackgroundColor,
    /// which EnterEvent sets and OnPaint uses while hovered.
    /// </summary>
    Color MouseEnterBackgroundColor = Color.FromArgb(255,255,255);
    Color LeftImageLineColor = Color.FromArgb(201,197,197);
    Color BackgColor= Color.FromArgb(228, 228, 228);
    Color MouseLeaveBackgroundColor = Color.FromArgb(214, 214, 214);
    /// <summary>
    /// Passes the text and image to the base class only. None of the sizing, colours, fonts or
    /// hover handlers from the other constructor apply, so such an item never reaches OnPaint's
    /// hover branch.
    /// </summary>
    public cToolStripMenuItem(string sString, Image oImage)
        : base(sString, oImage)
    {
    }
    public cToolStripMenuItem(bool bIsAppName = false, bool isHorizontal=false)
    {
        try
        {
            this.bIsAppName = bIsAppName;
            this.isHorizontal = isHorizontal;
            // AutoSize is off so the fixed Size below holds. Only the 225 width goes through
            // cDPIHelper; the heights of 60 and 40 are used as given.
            this.AutoSize = false;
            this.ForeColor = Color.Black;
            this.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.Padding = new Padding(0,2,0,2);
            if (bIsAppName)
            {
                this.Size = new Size(cDPIHelper.GetDPIDependentSizeInt(225), 60);
                this.BackColor = MouseEnterBackgroundColor;
                this.Font = new System.Drawing.Font(Base64Util.Decode("CTLWlCUgB8IC4CMo63w+aA"), cDPIHelper.GetDPIDependentSize(14), FontStyle.Bold);
            }
            else
            {
                this.Size = new Size(cDPIHelper.GetDPIDependentSizeInt(225), 40);
                this.BackColor = BackgColor;
                this.Font = new System.Drawing.Font(Base64Util.Decode("9wEVHWMcAI0LEC7crTgzfA"), cDPIHelper.GetDPIDependentSize(10));
                // Only normal items get hover handlers, so app-name items keep one look.
                this.MouseEnter += new EventHandler(EnterEvent);
                this.MouseLeave += new EventHandler(LeaveEvent);
            }
        }
        catch (Exception ex)
        {
            Trace.WriteLine(ex);
        }
    }

    private void LeaveEvent(object sender, EventArgs e)
    {
        try
        {
            IsMouseENter = false;
            this.ForeColor = Color.Black;
            this.BackColor = BackgColor;
        }
        catch (Exception ex)
        {
            Trace.WriteLine(ex);
        }
    }

    private void EnterEvent(object sender, EventArgs e)
    {
        try
        {
            IsMouseENter = true;
            this.ForeColor = Color.Black;
            this.BackColor = MouseLeaveBackgroundColor;
        }
        catch (Exception ex)
        {
            Trace.WriteLine(ex);
        }
    }
    protected override void OnPaint(PaintEventArgs e)
    {
        try
        {
            if (bIsAppName)
            {
                // For app-name items, the content rectangle is filled white again after
                // base.OnPaint, covering what the base class drew there. The application icon is
                // then drawn at 32 by 32 at Left+5, Top+10, with the text to its right at Left+40,
                // Top+15.
                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
                if (this.Image != null)
                {
                    e.Graphics.FillRectangle(new SolidBrush(MouseEnterBackgroundColor), new Rectangle(this.ContentRectangle.Left,
                        this.ContentRectangle.Top,
                        this.ContentRectangle.Width,
                        this.ContentRectangle.Height));
                }
                base.OnPaint(e);

                Graphics g = e.Graphics;
                e.Graphics.FillRectangle(new SolidBrush(MouseEnterBackgroundColor), new Rectangle(this.ContentRectangle.Left,
                                               this.ContentRectangle.Top,
                                               this.ContentRectangle.Width,
                                               this.ContentRectangle.Height));
                g.DrawIcon(JALVEMEX.Properties.Resources.application, new System.Drawing.Rectangle(this.ContentRectangle.Left+ 5, this.ContentRectangle.Top + 10, 32, 32));
                g.DrawString(this.Text, this.Font, Brushes.Black, new PointF(this.ContentRectangle.Left + 40, this.ContentRectangle.Top + 15));
            }
            else
            {
                // For normal items, as in the app-name branch, the fill after base.OnPaint covers
                // the base drawing inside the content rectangle. The glyph text (Left+3) and item
                // text (Left+35) are then drawn by hand in both states.
                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                if (this.Image != null)
                {
                    e.Graphics.FillRectangle(new SolidBrush(BackgColor), new Rectangle(this.ContentRectangle.Left,
                        this.ContentRectangle.Top,
                        this.ContentRectangle.Width,
                        this.ContentRectangle.Height));
                }
                base.OnPaint(e);
                Graphics g = e.Graphics;
                if (Image == null && this.bIsDrawLine)
                {
                    g.DrawLine(new Pen(LeftImageLineColor), new Point(this.ContentRectangle.Left, this.ContentRectangle.Bottom - 1),
                        new Point(this.ContentRectangle.Left, this.ContentRectangle.Bottom - 1));
                }
                // While hovered, the fill uses the darker hover grey and the separator runs the
                // full width of the bottom edge.
                if (IsMouseENter)
                {
                    e.Graphics.FillRectangle(new SolidBrush(MouseLeaveBackgroundColor), new Rectangle(this.ContentRectangle.Left,
                                               this.ContentRectangle.Top,
                                               this.ContentRectangle.Width,
                                               this.ContentRectangle.Height));
                    using (Font oGlyphFont = this.GetFontFamiliy())
                        g.DrawString(sFontSting, oGlyphFont, Brushes.Black, new PointF(this.ContentRectangle.Left + 3, this.ContentRectangle.Top + 10));
                    g.DrawString(this.Text, this.Font, Brushes.Black, new PointF(this.ContentRectangle.Left + 35, this.ContentRectangle.Top + 8));
                    if (this.bIsDrawLine)
                    {
                        g.DrawLine(new Pen(LeftImageLineColor), new Point(this.ContentRectangle.Left, this.ContentRectangle.Bottom - 1),
                        new Point(this.ContentRectangle.Right, this.ContentRectangle.Bottom - 1));
                    }
                }
                else
                {
                    e.Graphics.FillRectangle(new SolidBrush(BackgColor), new Rectangle(this.ContentRectangle.Left,
                                               this.ContentRectangle.Top,
                                               this.ContentRectangle.Width,
                                               this.ContentRectangle.Height));
                    using (Font oGlyphFont = GetFontFamiliy())
                        g.DrawString(sFontSting, oGlyphFont, Brushes.Black, new PointF(this.ContentRectangle.Left + 3, this.ContentRectangle.Top + 10));
                    g.DrawString(this.Text, this.Font, Brushes.Black, new PointF(this.ContentRectangle.Left + 35, this.ContentRectangle.Top + 8));
                    if (bIsDrawLine)
                    {
                        // This vertical line uses fixed coordinates, x = 30 from y = 0 to y = 240,
                        // rather than the content rectangle, so it does not move with Left.
                        Pen pen = new Pen(new SolidBrush(LeftImageLineColor));
                        e.Graphics.DrawLine(pen, new Point(30, 0), new Point(30, 240));
                       if (isHorizontal)
                        {
                            // With isHorizontal, the bottom separator starts at Left+29, next to
                            // the vertical line, instead of at Left as in the hover state.
                            Pen LPen = new Pen(new SolidBrush(LeftImageLineColor));
                            e.Graphics.DrawLine(LPen, new Point(this.ContentRectangle.Left + 29, this.ContentRectangle.Bottom - 1),
                                new Point(this.ContentRectangle.Right, this.ContentRectangle.Bottom - 1));
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Paint errors are traced and swallowed, so a failed draw does not propagate out of
            // OnPaint.
            Trace.WriteLine(ex);
        }
    }
}
