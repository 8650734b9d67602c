using System;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zalbemex.SqlProfiler.Controls
{
	public sealed class SplashScreen : Form
	{
        private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.Timer fadeTimer;
		/// <summary>
		/// These settings are static and shared by every instance. ShowAsyncSplash sets them before
		/// the splash thread reads them in the constructor. The sign of fade is the direction:
		/// positive fades in, negative fades out.
		/// </summary>
		private static double fade;
		private static int fadeTimerInterval;
		private static int timeout;
        
		public static bool IsKeyPressed
		{
			get {return _isKeyPressed;}
		}
		private static bool _isKeyPressed;

        public static string StatusText
        {
            get { return statusText; }
            set
            {
                statusText = value;
                // The splash paints on its own thread, so the repaint is asked for there.
                SplashScreen splash = splashScreen;
                if(splash != null && splash.IsHandleCreated)
                    splash.BeginInvoke(new MethodInvoker(splash.Invalidate));
            }
        }

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.ComponentModel.IContainer components = null;
        private static SplashScreen splashScreen = null;
        private System.Resources.ResourceManager rm = null;
        private static Thread splashThread = null;
        private static string statusText = null;

		/// <summary>
		/// fadeTimerInterval must already be set, so construction is expected through
		/// ShowAsyncSplash. A timeout of zero or less means no automatic close. The form starts
		/// fully transparent and fades in.
		/// </summary>
		public SplashScreen(int timeout)
		{
            // Required for Windows Form Designer support
            InitializeComponent();

            timer = new System.Windows.Forms.Timer();
            if(timeout > 0)
            {
                timer.Start();
                timer.Interval = timeout;
                timer.Tick += new EventHandler(CloseSplash);
            }

            fadeTimer = new System.Windows.Forms.Timer();
            fadeTimer.Interval = fadeTimerInterval;
            fadeTimer.Tick += new EventHandler(FadeTimerHandler);
            fadeTimer.Start();
            this.Opacity = 0;

            // seems to fix a bug that keeps the splash screen in the 
            // dock when the close() call happens.
            this.TopLevel = true;
            this.ShowInTaskbar = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// Runs on the splash thread. Application.Run gives that thread its own message loop, which
        /// ends when the form closes.
        /// </summary>
        public static void ShowSplash()
        {
            _isKeyPressed = false;
            splashScreen = new SplashScreen(timeout);
            Application.Run(splashScreen);
        }

        /// <summary>
        /// Shows the splashscreen in its own thread.
        /// </summary>
        /// <param name="timeout"></param>
        /// <param name="fade"></param>
        /// <param name="faderTimerInterval"></param>
        public static void ShowAsyncSplash(int timeout, double fade, int faderTimerInterval)
        {
            SplashScreen.timeout = timeout;        
            SplashScreen.fade = fade;
            fadeTimerInterval = faderTimerInterval;

            // A second call while a splash is up starts no thread, but it still overwrites the
            // static fade, which the running fade timer reads.
            if(splashScreen == null)
            {
                splashThread = new Thread(new ThreadStart(SplashScreen.ShowSplash));
                splashThread.IsBackground = true;
                // Windows Forms needs an STA thread. The background flag keeps the thread from
                // holding the process open.
                splashThread.SetApartmentState(ApartmentState.STA);
                splashThread.Start();
            }
        }

        /// <summary>
        /// Close the Splash screen
        /// </summary>
        public static void CloseAsyncSplash()
        {
            // Closing is requested only by flipping fade negative. The form's own fade timer then
            // lowers opacity and calls Close on its thread; a splash whose thread has not made its
            // form yet starts with the negative fade and closes at once. The static references are
            // cleared at once, so a new splash may start while the old one fades.
            if((splashThread != null || splashScreen != null && !splashScreen.IsDisposed) && fade > 0.0)
            {
                fade = -fade;
            }
            splashThread = null;
            splashScreen = null;
        }

        protected override void OnPaint(PaintEventArgs pea)
        {
            DrawSplashFooterText(statusText, pea.Graphics, this.ClientSize.Width, this.ClientSize.Height);
        }

        /// <summary>
        /// The text is centred horizontally, 30 px above the bottom, on a white ellipse 5 px larger
        /// on each side. With width 569, height 417 and text 200 wide, it starts at (184.5, 387).
        /// </summary>
        private static void DrawSplashFooterText(string text, Graphics grfx, int cx, int cy)
        {
            using(Font font = new Font("Tahoma", 11, FontStyle.Bold))
            {
                SizeF szText = grfx.MeasureString(text, font);

                PointF ptText = new PointF(
                    (cx - szText.Width) / 2,
                    cy - 30);

                RectangleF textRect = new RectangleF(ptText, szText);
                using(LinearGradientBrush brush = new LinearGradientBrush(
                    textRect, 
                    Color.Blue, 
                    Color.WhiteSmoke, 
                    LinearGradientMode.ForwardDiagonal))
                using(SolidBrush ellipseBrush = new SolidBrush(Color.White))
                {
                    grfx.FillEllipse(
                        ellipseBrush,
                        new RectangleF(
                            ptText.X-5, 
                            ptText.Y-5, 
                            szText.Width + 10, 
                            szText.Height+10));
                    grfx.DrawString(text, font, brush, ptText);
                }
            }
        }

        /// <summary>
        /// Close the Splash Screen when the timer expires
        /// </summary>
        /// <param name="myObject"></param>
        /// <param name="myEventArgs"></param>
        private void CloseSplash(Object myObject,  EventArgs myEventArgs ) 
        {
            timer.Stop();
            Close();
        }

        /// <summary>
        /// Fade in or out the splash screen by the specified increment
        /// </summary>
        /// <param name="myObject"></param>
        /// <param name="myEventArgs"></param>
        private void FadeTimerHandler(Object myObject, EventArgs myEventArgs )
        {	
            // Each tick adds fade. With fade 0.05, full opacity takes 20 ticks. Form clamps
            // Opacity to 0..1, so extra fade-in ticks change nothing.
            Opacity += fade;

            // dispose form when opacity hits zero.
            if(Opacity <= 0)
            {
                Close();
            }
        }

        // event handler to cancel close when fading out.
        private void SplashForm_Closing(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The first close, from the timeout or elsewhere, is cancelled and turned into a
            // fade-out. The later Close from the fade timer passes because fade is then negative.
            if(fade > 0)
            {
                fade = -fade;
                e.Cancel = true;
            }
        }

        private void SplashScreen_KeyPress(object sender, KeyPressEventArgs e)
        {
            // The flag is static and reset only in ShowSplash, so it stays true after the splash
            // closes.
            _isKeyPressed = true;
        }

        private void SplashScreen_Click(object sender, EventArgs e)
        {
            _isKeyPressed = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashScreen));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(204, 183);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(149, 64);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // SplashScreen
            // 
            this.BackColor = System.Drawing.Color.Silver;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(569, 417);
            this.KeyPreview = true;
            this.Name = "SplashScreen";
            this.ShowInTaskbar = false;
            this.Text = "SQL Profiler";
            this.Click += new System.EventHandler(this.SplashScreen_Click);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SplashForm_Closing);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.SplashScreen_KeyPress);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
