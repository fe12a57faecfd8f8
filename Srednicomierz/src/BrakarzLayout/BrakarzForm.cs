/*
 * Base form with a header panel and bold label across the top, shown in aquamarine with a
 * one-pixel black line under the header. Both constructors build the designer controls first and
 * then apply the colors, which replaces the dark gray set in InitializeComponent. Subclasses set
 * the header text through HeaderTitle.
 */
using System.Drawing;
using System.Windows.Forms;
using Melvavan.Core;

namespace Srednicomierz.BrakarzLayout
{
	public class BrakarzForm : NotifyForm
	{
		private System.ComponentModel.IContainer components = null;
		internal System.Windows.Forms.Panel panHeader;
		internal System.Windows.Forms.Label lblHeader;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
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
            this.panHeader = new System.Windows.Forms.Panel();
            this.lblHeader = new System.Windows.Forms.Label();
            this.panHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // panHeader
            // 
            this.panHeader.BackColor = System.Drawing.Color.DarkGray;
            this.panHeader.Controls.Add(this.lblHeader);
            this.panHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panHeader.Location = new System.Drawing.Point(0, 0);
            this.panHeader.Name = "panHeader";
            this.panHeader.Size = new System.Drawing.Size(240, 20);
            // 
            // lblHeader
            // 
            this.lblHeader.BackColor = System.Drawing.Color.Transparent;
            this.lblHeader.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.lblHeader.Location = new System.Drawing.Point(6, 3);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(194, 14);
            // 
            // BrakarzForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Aquamarine;
            this.ClientSize = new System.Drawing.Size(240, 294);
            this.Controls.Add(this.panHeader);
            this.Name = "BrakarzForm";
            this.panHeader.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region Contructors

		public BrakarzForm()
		{
			InitializeComponent();
			// Must run after InitializeComponent, since the controls have to exist and the
			// designer sets the header panel to dark gray.
			SetBackgroundColor();
			SetHeaderBackgroundColor();
		}

		public BrakarzForm(string name) : base(name)
		{
			InitializeComponent();
		
			SetBackgroundColor();
			SetHeaderBackgroundColor();
		
		}

		#endregion

		#region OnPaintBackgroud

        /// <summary>
        /// The line is drawn after base painting so the background fill does not cover it.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
		{
			base.OnPaintBackground(e);
			DrawLineBelowHeader();
		}

		#endregion

		#region Private task methods

		private void DrawLineBelowHeader()
		{
			Graphics grfx = CreateGraphics();
			Pen myPen = new Pen(Color.Black , 1);
			// A y of 20 matches the header panel's height of 20, so the line runs along its bottom
			// edge, inset 5 pixels on each side.
			grfx.DrawLine(myPen, 5 , 20, Width - 5 , 20);
			myPen.Dispose();
			grfx.Dispose();
		}

		private void SetBackgroundColor()
		{
			BackColor = Color.Aquamarine;
		}

		private void SetHeaderBackgroundColor()
		{
			panHeader.BackColor = Color.Aquamarine;     
			lblHeader.BackColor = Color.Aquamarine;
		}

		#endregion

		#region Properties

		protected string HeaderTitle
		{
			get{return lblHeader.Text;}
			set{lblHeader.Text = value;}
		}
		#endregion
	}
}
