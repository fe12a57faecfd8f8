/*
 * A Resco AdvancedList image cell that shows a check-mark bitmap for a true value and nothing
 * otherwise, with a fixed rectangle border and white background.
 */
using System.Drawing;
using System.IO;
using System.Reflection;
using Resco.Controls.AdvancedList;

namespace Srednicomierz
{
	public class CheckBoxCell : ImageCell
	{
		/// <summary>
		/// Shared by all cells and loaded by the first constructor that finds the resource. If the
		/// resource is absent it stays null and later constructors try again.
		/// </summary>
		private static Image _checkBoxImage;

		public CheckBoxCell(): base()
		{
			base.Border = BorderType.Rectangle;
			base.BackColor = Color.White;

			if (_checkBoxImage != null)
				return;

			Stream imageStream = GetType().Assembly.GetManifestResourceStream(string.Format("{0}.Images.check.bmp",
				Assembly.GetExecutingAssembly().GetName().Name));
			if (imageStream != null)
			{
				_checkBoxImage = new Bitmap(imageStream);
			}
		}

		public CheckBoxCell(CheckBoxCell cell): base(cell)
		{}

		public override Cell Clone()
		{
			return new CheckBoxCell(this);
		}

		protected override Image GetImage(object data)
		{
			// Only a boxed true shows the image. False, null or any non-bool value shows none.
			if (data is bool && (bool)data)
			{
				return _checkBoxImage;
			}
			return null;
		}

		public override BorderType Border
		{
			get { return BorderType.Rectangle; }
		}

		public override Color BackColor
		{
			get { return Color.White; }
		}
	}
}
