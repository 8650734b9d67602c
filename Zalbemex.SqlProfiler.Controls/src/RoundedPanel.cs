/*
 * Paints a panel as a pill with its Text centred in it. Hover state is switched by mouse enter and
 * leave, which change the fill, border and text colours, shift the text left and invalidate the
 * panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalbemex.SqlProfiler.Controls
{
    public sealed class RoundedPanel : Panel
    {
        private Color backgroundColor = Color.WhiteSmoke;
        private Color borderColor = Color.CadetBlue;
        private Color textColor = Color.Black;

        /// <summary>
        /// Each end ellipse is twice this value wide. The straight border lines stop this far from
        /// each side.
        /// </summary>
        private int arcLength = 21;
        private int xShift = 5;
        private bool isHover = false;

        public RoundedPanel() {}

        /// <summary>
        /// All geometry comes from the client rectangle, so the rounded shape fills the panel
        /// whichever part of it is repainted. With arcLength 21 and a 200x60 panel, the rectangle
        /// spans x 21..179 and the ellipses sit at x 1 and x 157, each 42 wide. Panels narrower
        /// than 42 give a negative central width.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            Graphics grfx = pevent.Graphics;
            // Only the area being repainted is cleared with BackColor. The pill is then drawn over
            // it from whole-panel geometry.
            using (SolidBrush brush = new SolidBrush(this.BackColor)) grfx.FillRectangle(brush, pevent.ClipRectangle);
            // The Graphics clips to the area being repainted; the shape is laid out on the whole panel.
            Rectangle area = this.ClientRectangle;

            // ClientRectangle starts at 0,0, so these offsets add nothing, and the points depend
            // only on the panel's size.
            Point leftTopConnectionPoint =  new Point(area.X + arcLength,  area.Y);
            Point rightTopConnectionPoint = new Point(area.X + area.Width - arcLength, area.Y);
            Point leftBottomConnectionPoint = new Point(area.X + arcLength, area.Y + area.Height - 1);
            Point rightBottomConnectionPoint = new Point(area.X + area.Width - arcLength, area.Y + area.Height - 1);

            Rectangle centralRect = new Rectangle();
            centralRect.Location = leftTopConnectionPoint;
            centralRect.Width = area.Width - arcLength * 2;
            centralRect.Height = area.Height;

            Rectangle arc1Rect = new Rectangle(new Point(area.X + 1, area.Y), new Size(arcLength * 2, area.Height));
            Rectangle arc2Rect = new Rectangle(new Point(area.X + area.Width - arcLength * 2 - 1, area.Y), new Size(arcLength * 2, area.Height));

            using (SolidBrush brush = new SolidBrush(backgroundColor))
            {
                grfx.FillRectangle(brush, centralRect);
                grfx.FillEllipse(brush, arc1Rect);
                grfx.FillEllipse(brush, arc2Rect);
            }

            SizeF stringSize = grfx.MeasureString(this.Text, this.Font);
            PointF textLocation = new PointF(
                area.Location.X + (area.Width - stringSize.Width)/2, 
                area.Location.Y + (area.Height - stringSize.Height)/2);

            // While hovered, the text moves xShift pixels left of centre, for example from x 70 to
            // x 65.
            if (isHover)
            {
                textLocation.X -= xShift;
            }

            // The text colour ignores Enabled, so a disabled panel draws its text in the current
            // text colour.
            using (SolidBrush brush = new SolidBrush(textColor)) grfx.DrawString(this.Text, this.Font, brush, textLocation);

            using (Pen pen = new Pen(borderColor, 1))
            {
                grfx.DrawLine(pen, leftTopConnectionPoint, rightTopConnectionPoint);
                grfx.DrawLine(pen, leftBottomConnectionPoint, rightBottomConnectionPoint);
                // Angles run clockwise from the positive x-axis. 90 plus 180 draws the left half
                // of the left ellipse, and -90 plus 180 draws the right half of the right ellipse.
                grfx.DrawArc(pen, arc1Rect, 90, 180);
                grfx.DrawArc(pen, arc2Rect, -90, 180);
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            isHover = true;
            // The colours change before Invalidate so the repaint picks them up. OnMouseLeave
            // restores the same values as the field initialisers.
            backgroundColor = Color.LightYellow;
            borderColor = Color.Blue;
            textColor = Color.Blue;
            this.Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            isHover = false;
            backgroundColor = Color.WhiteSmoke;
            borderColor = Color.CadetBlue;
            textColor = Color.Black;
            this.Invalidate();
            base.OnMouseLeave(e);
        }
    }
}
