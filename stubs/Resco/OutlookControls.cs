// Stand-in for Resco's OutlookControls (see Common.cs).
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Resco.Controls.OutlookControls
{
    public enum FillDirection { Horizontal, Vertical }

    public enum ShowLocation { AboveControl, BelowControl }

    public enum Alignment { TopCenter, MiddleCenter, BottomCenter }

    public class GradientColor
    {
        public GradientColor(Color startColor, Color endColor, FillDirection direction)
        {
            StartColor = startColor;
            EndColor = endColor;
        }

        public Color StartColor { get; private set; }

        public Color EndColor { get; private set; }
    }

    /// <summary>
    /// A button that shows ImageDefault; while it is held down it is drawn with the pressed
    /// colours, and a disabled button greys its image.
    /// </summary>
    public class ImageButton : Control, ISupportInitialize
    {
        private bool _pressed;

        public ImageButton()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        public Image ImageDefault { get; set; }

        public Color PressedBackColor { get; set; }

        public Color PressedBorderColor { get; set; }

        public Alignment TextAlignment { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _pressed = true;
            Invalidate();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _pressed = false;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnEnabledChanged(System.EventArgs e)
        {
            Invalidate();
            base.OnEnabledChanged(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(_pressed ? PressedBackColor : BackColor);
            if (_pressed)
                using (var pen = new Pen(PressedBorderColor))
                    e.Graphics.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            if (ImageDefault != null)
            {
                int x = (Width - ImageDefault.Width) / 2, y = (Height - ImageDefault.Height) / 2;
                if (Enabled)
                    e.Graphics.DrawImage(ImageDefault, x, y, ImageDefault.Width, ImageDefault.Height);
                else
                    ControlPaint.DrawImageDisabled(e.Graphics, ImageDefault, x, y, BackColor);
            }
        }
    }

    /// <summary>
    /// A hint box: Show puts the text at a point of its parent and brings it to the front.
    /// </summary>
    public class ToolTip : Control
    {
        public ShowLocation ShowLocation { get; set; }

        public GradientColor GradientBackColor { get; set; }

        public void Show(Point location, string text)
        {
            Text = text;
            Location = location;
            Visible = true;
            BringToFront();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(SystemColors.Info);
            e.Graphics.DrawRectangle(SystemPens.InfoText, 0, 0, Width - 1, Height - 1);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
        }
    }
}
