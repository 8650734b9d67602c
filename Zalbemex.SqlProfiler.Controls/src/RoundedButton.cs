/*
 * Paints a button as a pill with centred text. OnPaint clears the whole control with BackColor,
 * fills a central rectangle and two end ellipses, draws the text, then outlines the shape with top
 * and bottom lines and two half arcs. Mouse enter and leave swap the three colours and the hover
 * flag, then invalidate, so the next paint shows the new state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zalbemex.SqlProfiler.Controls
{
    public class RoundedButton : System.Windows.Forms.Button
    {
        private Color backgroundColor = Color.WhiteSmoke;
        private Color borderColor = Color.CadetBlue;
        private Color textColor = Color.Black;

        /// <summary>
        /// This is half the width of each end ellipse. The central rectangle and the straight
        /// border lines start and stop this far from the sides.
        /// </summary>
        private int arcLength = 7;
        private int xShift = 5;
        private bool isHover = false;

        public RoundedButton() { }

        public override string Text
        {
            get { return base.Text; }
            set {base.Text = value;}
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            Graphics grfx = pevent.Graphics;
            // The corners outside the pill keep this background, because only the shape is filled
            // afterwards.
            using (SolidBrush brush = new SolidBrush(BackColor)) grfx.FillRectangle(brush, new Rectangle(0, 0, Width, Height));

            Point leftTopConnectionPoint =  new Point(arcLength, 0);
            Point rightTopConnectionPoint = new Point(Width - arcLength, 0);
            Point leftBottomConnectionPoint = new Point(arcLength, Height - 1);
            Point rightBottomConnectionPoint = new Point(Width - arcLength, Height - 1);

            Rectangle centralRect = new Rectangle();
            centralRect.Location = leftTopConnectionPoint;
            // For a 100x23 button, the central rectangle spans x 7..93, and the ellipses sit at x
            // 1 and x 85, each 14 wide and 23 tall.
            centralRect.Width = Width - arcLength*2;
            centralRect.Height = Height;

            Rectangle arc1Rect = new Rectangle(new Point(1,0), new Size(arcLength*2, Height));
            Rectangle arc2Rect = new Rectangle(new Point(Width - arcLength*2 - 1, 0), new Size(arcLength*2, Height));

            using (SolidBrush brush = new SolidBrush(backgroundColor))
            {
                grfx.FillRectangle(brush, centralRect);
                grfx.FillEllipse(brush, arc1Rect);
                grfx.FillEllipse(brush, arc2Rect);
            }

            SizeF stringSize = grfx.MeasureString(Text, Font);
            // The text is centred in the control. While the mouse is over the button it moves
            // xShift pixels to the left, for example from x 30 to x 25.
            PointF textLocation = new PointF((Width - stringSize.Width)/2 , (Height - stringSize.Height)/2);
            if (isHover) textLocation.X -= xShift;

            // A disabled button draws GrayText, whatever the hover colours are.
            using (SolidBrush brush = new SolidBrush(this.Enabled ? textColor : SystemColors.GrayText))
            {
                grfx.DrawString(
                    Text, 
                    this.Font, 
                    brush, 
                    textLocation);
            }

            using (Pen pen = new Pen(borderColor, 1))
            {
                grfx.DrawLine(pen, leftTopConnectionPoint, rightTopConnectionPoint);
                grfx.DrawLine(pen, leftBottomConnectionPoint, rightBottomConnectionPoint);
                // Angles run clockwise from the positive x-axis. 90 plus 180 traces the left half
                // of the left ellipse, and -90 plus 180 traces the right half of the right
                // ellipse, joining the ends of the straight lines.
                grfx.DrawArc(pen, arc1Rect, 90, 180);
                grfx.DrawArc(pen, arc2Rect, -90, 180);
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            isHover = true;
            // The colours are set before Invalidate so the repaint uses them. OnMouseLeave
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
