using System.Windows.Forms;

namespace Melvavan.Core
{
    /// <summary>
    /// Podstawa okien programu; konstruktor z tytułem ustawia go w pasku okna.
    /// </summary>
    public class NotifyForm : Form
    {
        public NotifyForm()
        {
        }

        public NotifyForm(string title)
        {
            Text = title;
        }
    }
}
