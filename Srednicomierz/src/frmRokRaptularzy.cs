using System;
using System.Windows.Forms;
using Srednicomierz.BrakarzLayout;

namespace Srednicomierz
{
    /// <summary>
    /// Wybór roku raptularzy, z których są brane szacunki.
    /// </summary>
    public class frmRokRaptularzy : BrakarzForm
    {
        private MainMenu mainMenu1;
        private MenuItem mnuOK;
        private MenuItem mnuAnuluj;
        private Label lblRok;
        private NumericUpDown numRok;

        public frmRokRaptularzy(int rok, string title) : base(title)
        {
            InitializeComponent();
            HeaderTitle = "Rok raptularzy";
            RokRaptularzy = rok;
            // NumericUpDown throws when Value leaves 2000..2100, so the year is clamped.
            // RokRaptularzy keeps the unclamped year: 1999 shows as 2000, and OK then reports
            // Zmieniono.
            numRok.Value = Math.Max(numRok.Minimum, Math.Min(numRok.Maximum, rok));
        }

        public int RokRaptularzy { get; private set; }

        /// <summary>
        /// Czy wybrano inny rok niż dotychczasowy.
        /// </summary>
        public bool Zmieniono { get; private set; }

        private void mnuOK_Click(object sender, EventArgs e)
        {
            // This compares before the overwrite below; otherwise Zmieniono would always be false.
            Zmieniono = (int)numRok.Value != RokRaptularzy;
            RokRaptularzy = (int)numRok.Value;
            Close();
        }

        private void mnuAnuluj_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuOK = new System.Windows.Forms.MenuItem();
            this.mnuAnuluj = new System.Windows.Forms.MenuItem();
            this.lblRok = new System.Windows.Forms.Label();
            this.numRok = new System.Windows.Forms.NumericUpDown();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mnuOK);
            this.mainMenu1.MenuItems.Add(this.mnuAnuluj);
            this.mnuOK.Text = "&OK";
            this.mnuOK.Click += new System.EventHandler(this.mnuOK_Click);
            this.mnuAnuluj.Text = "&Anuluj";
            this.mnuAnuluj.Click += new System.EventHandler(this.mnuAnuluj_Click);
            // 
            // lblRok, numRok
            // 
            this.lblRok.Location = new System.Drawing.Point(6, 33);
            this.lblRok.Size = new System.Drawing.Size(85, 20);
            this.lblRok.Text = "Rok:";
            this.numRok.Location = new System.Drawing.Point(97, 33);
            this.numRok.Size = new System.Drawing.Size(127, 22);
            this.numRok.Minimum = 2000;
            this.numRok.Maximum = 2100;
            // 
            // frmRokRaptularzy
            // 
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.numRok);
            this.Controls.Add(this.lblRok);
            this.Menu = this.mainMenu1;
            this.Name = "frmRokRaptularzy";
            this.ResumeLayout(false);
        }
    }
}
