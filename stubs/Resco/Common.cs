// Stand-in for Resco's mobile controls (AdvancedList, OutlookControls, MessageBox, ProgressBar),
// which no registry serves. Only the members that Srednicomierz calls, written from its callers,
// drawn with plain Windows Forms.
using System.Drawing;
using System.Windows.Forms;

namespace Resco.Controls.MessageBox
{
    /// <summary>
    /// Hands every call on to the Windows Forms message box.
    /// </summary>
    public static class MessageBoxEx
    {
        public static DialogResult Show(string text)
        {
            return System.Windows.Forms.MessageBox.Show(text);
        }

        public static DialogResult Show(string text, string caption)
        {
            return System.Windows.Forms.MessageBox.Show(text, caption);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            return System.Windows.Forms.MessageBox.Show(text, caption, buttons, icon, defaultButton);
        }
    }
}

namespace Resco.Controls.ProgressBar
{
    public enum FillDirection { Horizontal, Vertical }

    public enum ProgressBarBarStyle { Solid, Gradient, CircularGradient }

    public enum ProgressBarMarqueeStyle { Dot, Block }

    public class GradientColor
    {
        public GradientColor(Color startColor, Color endColor, Color middleColor1, Color middleColor2, int startOffset, int endOffset, FillDirection direction)
        {
            StartColor = startColor;
            EndColor = endColor;
        }

        public Color StartColor { get; private set; }

        public Color EndColor { get; private set; }
    }

    /// <summary>
    /// A bar whose marquee runs a dot from left to right while a job of unknown length runs.
    /// StopMarquee may be called from any thread.
    /// </summary>
    public class ProgressBar : Control
    {
        private readonly Timer _timer = new Timer { Interval = 100 };
        private int _position = -1;

        public ProgressBar()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            BarGradientColor = new GradientColor(Color.White, Color.DarkCyan, Color.Empty, Color.Empty, 0, 0, FillDirection.Horizontal);
            _timer.Tick += (s, e) => { _position = (_position + 1) % 10; Invalidate(); };
        }

        public GradientColor BarGradientColor { get; set; }

        public ProgressBarBarStyle BarStyle { get; set; }

        public ProgressBarMarqueeStyle MarqueeStyle { get; set; }

        public void StartMarquee()
        {
            _position = 0;
            _timer.Enabled = true;
        }

        public void StopMarquee()
        {
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)StopMarquee);
                return;
            }
            _timer.Enabled = false;
            _position = -1;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BarGradientColor.StartColor);
            e.Graphics.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);
            if (_position >= 0)
            {
                int size = Height - 6;
                using (var brush = new SolidBrush(BarGradientColor.EndColor))
                    e.Graphics.FillEllipse(brush, 3 + _position * (Width - size - 6) / 9, 3, size, size);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _timer.Dispose();
            base.Dispose(disposing);
        }
    }
}
