/*
 * Replaces the group box frame with the caption drawn at the top left in TextColor, plus a
 * horizontal line in LineColor. The line runs from the end of the caption to the right edge,
 * halfway down the caption's height. Both colour setters invalidate the control, so a change shows
 * on the next paint.
 */
using System.ComponentModel;
using System.Drawing;

namespace Zalbemex.SqlProfiler.Controls
{
	public class LinedGroupBox : System.Windows.Forms.GroupBox
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public LinedGroupBox()
		{
			// These are the default caption and line colours until the properties are set.
			textColor = Color.FromArgb(0, 70, 213);
			lineColor = Color.FromArgb(208, 208, 191);
		}

		protected Color lineColor;
		public Color LineColor
		{
			get {return lineColor;}
			set
			{
				lineColor = value;
				Invalidate();
			}
		}

		protected Color textColor;
		public Color TextColor
		{
			get {return textColor;}
			set
			{
				textColor = value;
				Invalidate();
			}
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			Graphics gfx = e.Graphics;

			// brushes and pens
			using (SolidBrush textBrush = new SolidBrush(textColor))
			using (Pen linePen = new Pen(lineColor))
			{
	
				// string size
				SizeF stringSize = gfx.MeasureString (Text, Font);

				// draw string and line
				gfx.DrawString (Text, Font, textBrush, new PointF(0, 0));
				// For a caption measuring 80x13 in a box 200 wide, the line runs from x 80 to x
				// 200 at y 6.5.
				gfx.DrawLine (linePen, stringSize.Width, stringSize.Height/2, Width, stringSize.Height/2);
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
