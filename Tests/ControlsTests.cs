using System.Drawing;
using System.Windows.Forms;
using Melvavan.Controls;
using Xunit;

namespace Tests
{
    public class ControlsTests
    {
        /// <summary>
        /// Exposes the protected key handlers so a test can type without a window.
        /// </summary>
        private class Box : MaskTextBox
        {
            public Box()
            {
                Mask = "##-##";
                Field_Separator = "-";
            }

            public void Type(char c)
            {
                OnKeyPress(new KeyPressEventArgs(c));
            }

            public void Press(Keys key)
            {
                OnKeyDown(new KeyEventArgs(key));
            }
        }

        [Fact]
        public void MaskLaysValueIntoSlotsAroundSeparators()
        {
            var box = new Box { Text = "1234" };
            Assert.Equal("12-34", box.Text);
            Assert.Equal("12-34", box.TrimmedText);
        }

        [Fact]
        public void TypingBackspaceAndDeleteOverwriteSlotsInPlace()
        {
            var box = new Box();
            box.SelectionStart = 0;
            box.Type('1');
            box.Type('2');
            box.Type('3');
            // After "2" the caret skips the separator, so "3" lands at index 3 and the caret ends
            // at 4.
            Assert.Equal("12-3 ", box.Text);
            Assert.Equal(4, box.SelectionStart);

            box.SelectionStart = 3;
            box.Press(Keys.Back);
            // Backspace from 3 steps over the separator and blanks index 1.
            Assert.Equal("1 -3 ", box.Text);
            Assert.Equal(1, box.SelectionStart);

            box.SelectionStart = 2;
            box.Press(Keys.Delete);
            // Delete blanks a slot without shifting the rest, so the length stays that of the
            // mask.
            Assert.Equal("1 -  ", box.Text);
            Assert.Equal(5, box.Text.Length);
        }

        [Fact]
        public void SettingTheBlankMaskOrEmptyTextClearsTheBox()
        {
            var box = new Box { Text = "1234" };
            box.Text = "  -  ";
            Assert.Equal("  -  ", box.Text);

            box.Text = "1234";
            // Empty text gives the blank mask, not an empty string.
            box.Text = "";
            Assert.Equal("  -  ", box.Text);
            box.SelectionStart = 0;
            box.Type('5');
            Assert.Equal("5 -  ", box.Text);
        }

        [Fact]
        public void NotificationCentresInParentAndClampsAtZero()
        {
            var parent = new Panel { Size = new Size(400, 300) };
            var note = new Notification { Parent = parent };
            note.CenterInParent();
            Assert.Equal(new Point(128, 138), note.Location);

            parent.Size = new Size(100, 10);
            note.CenterInParent();
            // A parent smaller than the note would give negative offsets; both are clamped to 0.
            Assert.Equal(Point.Empty, note.Location);
        }
    }
}
