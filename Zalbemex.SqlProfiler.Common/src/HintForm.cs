/*
 * Shows a caption and a block of text in a window whose multiline, vertically scrolling text box
 * fills it and grows when it is resized. With no control box, the Close button, which carries
 * DialogResult.OK, is what ends the dialog.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zalbemex.SqlProfiler.Common
{
	public class HintForm : Form
	{
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.TextBox tbText;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// InitializeComponent must run first, because it creates tbText and sets the default title
		/// that this call then overwrites.
		/// </summary>
		public HintForm(string caption, string text)
		{
			InitializeComponent();
			this.Text = caption;
			tbText.Text = text;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.btnClose = new System.Windows.Forms.Button();
			this.tbText = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnClose.Location = new System.Drawing.Point(480, 280);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "Close";
			this.btnClose.UseVisualStyleBackColor = true;
			// 
			// tbText
			// 
			this.tbText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.tbText.Location = new System.Drawing.Point(0, -2);
			this.tbText.Multiline = true;
			this.tbText.Name = "tbText";
			this.tbText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.tbText.Size = new System.Drawing.Size(569, 276);
			this.tbText.TabIndex = 1;
			// 
			// HintForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(567, 306);
			this.ControlBox = false;
			this.Controls.Add(this.tbText);
			this.Controls.Add(this.btnClose);
			this.MinimumSize = new System.Drawing.Size(200, 200);
			this.Name = "HintForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "HintForm";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
