/*
 * A small bordered panel, hidden at first, that shows a line of text in a label, with an image
 * from the control's resources anchored on its right. Text and Caption both read and write the
 * label. CenterInParent places the control in the middle of its parent and clamps each coordinate
 * at zero.
 */
using System;

using System.Drawing;
using System.Windows.Forms;

namespace Melvavan.Controls
{
    public class Notification : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.PictureBox pictureBox1;

        public Notification()
        {
            InitializeComponent();

            // Replaces the label text set in InitializeComponent with an empty string.
            this.lblText.Text = string.Empty;
            this.BorderStyle = BorderStyle.FixedSingle;
            // Stays hidden until the caller makes it visible.
            this.Visible = false;
        }

        public void CenterInParent()
        {
            if (this.Parent != null)
            {
                // With a 400 by 300 parent and the 145 by 24 default size, X = 200 - 72 = 128 and
                // Y = 150 - 12 = 138; a parent smaller than the control gives 0.
                int X = (this.Parent.Width / 2) - (this.Width / 2) > 0 ? (this.Parent.Width / 2) - (this.Width / 2) : 0;
                int Y = (this.Parent.Height / 2) - (this.Height / 2) > 0 ? (this.Parent.Height / 2) - (this.Height / 2) : 0;

                this.Location = new Point(X, Y);
            }
        }


        //--------
        // Text
        //--------
        public override string Text
        {
            get { return this.lblText.Text; }
            set { this.lblText.Text = value; }
        }

        // Alias for Text
        public string Caption
        {
            get { return this.Text; }
            set { this.Text = value; }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Repaints the whole control after its size changes.
            this.Invalidate();
        }

        public override string ToString()
        {
            return this.Text;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Notification));
            this.lblText = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // lblText
            // 
            this.lblText.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.lblText.Location = new System.Drawing.Point(3, 4);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(134, 16);
            this.lblText.Text = "Komunikat";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.pictureBox1.Image = (System.Drawing.Image)resources.GetObject("pictureBox1.Image");
            this.pictureBox1.Location = new System.Drawing.Point(123, 2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(15, 20);
            // 
            // Notification
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Info;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblText);
            this.Name = "Notification";
            this.Size = new System.Drawing.Size(145, 24);
            this.ResumeLayout(false);
        }
    }
}
