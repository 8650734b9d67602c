/*
 * Paints a rounded panel by hand: a body in RegionColor, a top title band and thin bottom strip in
 * TitleBackColor, an outline in BoundaryColor and the caption in bold white. OnPaint rebuilds
 * three paths from the client size on every paint, and each property setter and the Resize handler
 * call Refresh so changes show at once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Zalbemex.SqlProfiler.Controls.WelcomePageRegionControl
{
    public class WelcomePageRegionControl : UserControl
    {
        /// <summary>
        /// Defaults used until the matching property is set; OnPaint reads them afresh each time.
        /// </summary>
        private Color _regionColor=Color.White;
        private Color _boundColor=Color.MidnightBlue;
        private Color _titleBackColor=Color.RoyalBlue;

        private string _text=string.Empty;
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// UserPaint and AllPaintingInWmPaint leave all drawing to OnPaint with no separate
        /// background erase, and OptimizedDoubleBuffer cuts flicker; a transparent BackColor shows
        /// in the corners outside the rounded body.
        /// </summary>
        public WelcomePageRegionControl()
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint   , true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);//透明背景
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // arc is the corner radius, so each corner arc fits a 30 by 30 square; the other two
            // set the band and strip heights in pixels.
            const int arc=15;
            const int titleHeight=23;
            const int touchWidth=5;

            // Subtracting one keeps the right and bottom edges inside the client area so the
            // outline is not clipped: at the default 371 by 353 size the path spans x 0 to 370 and
            // y 0 to 352.
            int width = this.ClientRectangle.Width - 1;//必须从零开始
            int height = this.ClientRectangle.Height - 1;

            GraphicsPath pathRegion = new GraphicsPath();
            GraphicsPath pathTitle = new GraphicsPath();
            GraphicsPath pathTouch = new GraphicsPath();

            // Outer shape, built clockwise from the top-left: four quarter arcs joined by straight
            // edges; with width 370 the top-right arc square starts at x 340.
            pathRegion.AddArc(new Rectangle(0, 0, arc * 2, arc * 2), 180, 90);
            pathRegion.AddLine(arc,0, width - arc,0);
            pathRegion.AddArc(new Rectangle(width - arc * 2,0, arc * 2, arc * 2), 270, 90);
            pathRegion.AddLine(width, arc, width, height - arc);
            pathRegion.AddArc( new Rectangle(width - arc * 2 ,height - arc * 2, arc * 2, arc * 2), 0, 90);
            pathRegion.AddLine(width - arc, height, arc, height);
            pathRegion.AddArc( new Rectangle(0, height-arc  * 2, arc * 2, arc * 2), 90, 90);
            pathRegion.AddLine(0,height- arc,0,arc);

            // Title shape: it shares the rounded top corners, runs down each side to arc +
            // titleHeight (38), and its lower edge lies along y = titleHeight (23).
            pathTitle.AddArc(new Rectangle(0, 0, arc * 2, arc * 2), 180, 90);
            pathTitle.AddLine(arc,0, width - arc,0);
            pathTitle.AddArc(new Rectangle(width - arc * 2,0,arc * 2,arc*2), 270, 90);
            pathTitle.AddLine(width, arc , width, arc + titleHeight);
            pathTitle.AddArc(new Rectangle(width - arc * 2, titleHeight, arc * 2, arc * 2), 270, 90);
            pathTitle.AddLine(width - arc, titleHeight, arc, titleHeight);
            pathTitle.AddArc(new Rectangle(0, titleHeight, arc * 2, arc * 2), 180, 90);
            pathTitle.AddLine(0, titleHeight + arc, 0, arc);

            // Bottom strip: follows the lower rounded corners and closes along y = height -
            // touchWidth, so it is 5 pixels tall along its straight part.
            pathTouch.AddLine(width, height - arc-touchWidth, width ,height - arc);
            pathTouch.AddArc( new Rectangle(width - arc * 2 ,height - arc * 2, arc * 2, arc * 2), 0, 90);
            pathTouch.AddLine(width - arc, height, arc, height);
            pathTouch.AddArc( new Rectangle(0, height-arc  * 2, arc * 2, arc * 2), 90, 90);
            pathTouch.AddLine(0,height- arc, 0,height-arc-touchWidth);
            pathTouch.AddArc( new Rectangle(0, height - arc * 2-touchWidth, arc * 2, arc * 2), 90, 90);
            pathTouch.AddLine(arc,height-touchWidth,width-arc, height-touchWidth);
            pathTouch.AddArc( new Rectangle(width - arc * 2, height - arc*2-touchWidth, arc * 2, arc * 2), 0, 90);

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            // The body is filled first so the band and strip cover it, and the outline is drawn
            // last so no fill hides it.
            using (SolidBrush brush = new SolidBrush(_regionColor)) e.Graphics.FillPath(brush, pathRegion);
            using (SolidBrush brush = new SolidBrush(_titleBackColor))
            {
                e.Graphics.FillPath(brush, pathTitle);
                e.Graphics.FillPath(brush, pathTouch);
            }
            
            using (Pen pen = new Pen(_boundColor)) e.Graphics.DrawPath(pen, pathRegion);

            // Caption sits at (arc, touchWidth) = (15, 5), inside the 23-pixel title band; the
            // bold copy of Font is disposed after drawing.
            using (Font font = new Font(this.Font,FontStyle.Bold)) e.Graphics.DrawString(this._text,font,Brushes.White,arc,touchWidth);

            pathRegion.Dispose();
            pathTitle.Dispose();
            pathTouch.Dispose();
        }

        /// <summary>
        /// Each setter calls Refresh, which repaints at once instead of waiting for the next paint
        /// cycle.
        /// </summary>
        public Color BoundaryColor
        {
            get
            {
                return this._boundColor;
            }
            set
            {
                this._boundColor = value;
                this.Refresh();
            }
        }

        public Color TitleBackColor
        {
            get
            {
                return this._titleBackColor;
            }
            set
            {
                this._titleBackColor = value;
                this.Refresh();
            }
        }
        public string RegionCaption
        {
            get
            {
                return this._text;
            }
            set
            {
                this._text = value;
                this.Refresh();
            }
        }
                
        public Color RegionColor
        {
            get
            {
                return this._regionColor;
            }
            set
            {
                this._regionColor = value;
                this.Refresh();
            }
        }

        private void WelcomePageRegionControl_Resize(object sender, EventArgs e)
        {
            this.Refresh();
        }

        private void WelcomePageRegionControl_EnabledChanged(object sender, EventArgs e)
        {
        }

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // WelcomePageRegionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "WelcomePageRegionControl";
            this.Size = new System.Drawing.Size(371, 353);
            this.Resize += new System.EventHandler(this.WelcomePageRegionControl_Resize);
            this.EnabledChanged += new System.EventHandler(this.WelcomePageRegionControl_EnabledChanged);
            this.ResumeLayout(false);

        }

        #endregion

      
    }
}
