using System;
using System.Windows.Forms;
using Melvavan.Core;
using Srednicomierz.BrakarzLayout;

namespace Srednicomierz
{
    /// <summary>
    /// Wersja programu oraz bazy, oprogramowania i protokołu średnicomierza z ostatniego odbioru.
    /// </summary>
    public class FrmAbout : BrakarzForm
    {
        private MainMenu mainMenu1;
        private MenuItem mnuOK;
        private Label lblWersje;

        public FrmAbout(string title) : base(title)
        {
            InitializeComponent();
            HeaderTitle = "O programie";
            // The program version comes from the assembly. The three device values are taken from
            // Settings, not asked of the device.
            lblWersje.Text = string.Format("Średnicomierz {0}\n\nŚrednicomierz:\nwersja bazy: {1}\noprogramowanie: {2}\nprotokół: {3}",
                GetType().Assembly.GetName().Version, Settings.BASE_VERSION, Settings.FIRMWARE_VERSION, Settings.PROTOCOL_VERSION);
        }

        private void mnuOK_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuOK = new System.Windows.Forms.MenuItem();
            this.lblWersje = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mnuOK);
            this.mnuOK.Text = "&OK";
            this.mnuOK.Click += new System.EventHandler(this.mnuOK_Click);
            // 
            // lblWersje
            // 
            this.lblWersje.Location = new System.Drawing.Point(6, 33);
            this.lblWersje.Size = new System.Drawing.Size(218, 120);
            // 
            // FrmAbout
            // 
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.lblWersje);
            this.Menu = this.mainMenu1;
            this.Name = "FrmAbout";
            this.ResumeLayout(false);
        }
    }
}
