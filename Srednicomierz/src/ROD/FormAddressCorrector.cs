using System;
using System.Windows.Forms;
using Srednicomierz.BrakarzLayout;
using Srednicomierz.Bledy.BledyRod;

namespace Srednicomierz.ROD
{
    /// <summary>
    /// Poprawa adresu leśnego. Zamyka się z OK tylko dla adresu, który istnieje w bazie.
    /// </summary>
    public class FormAddressCorrector : BrakarzForm
    {
        private MainMenu mainMenu1;
        private MenuItem mnuOK;
        private MenuItem mnuAnuluj;
        private Label lblOddzial;
        private Label lblPododdzial;
        private Label lblWydzielenie;
        private Label lblBlad;
        private TextBox txtOddzial;
        private TextBox txtPododdzial;
        private TextBox txtWydzielenie;

        public FormAddressCorrector(MelvavanApplication melvavanApplication, string title) : base(title)
        {
            InitializeComponent();
            HeaderTitle = "Korekta adresu leśnego";
        }

        public string Oddzial
        {
            get { return txtOddzial.Text; }
            set { txtOddzial.Text = value; }
        }

        public string Pododdzial
        {
            get { return txtPododdzial.Text; }
            set { txtPododdzial.Text = value; }
        }

        public string Wydzielenie
        {
            get { return txtWydzielenie.Text; }
            set { txtWydzielenie.Text = value; }
        }

        /// <summary>
        /// Adres w postaci adresów średnicomierza, np. "ABC   -12  -05".
        /// </summary>
        public string AdresLesny
        {
            // Widths 6 and 4 match the MaxLength of the first two boxes. frmRod compares this
            // string with the stored address to detect a change, so the padding must match the
            // stored format.
            get { return Oddzial.Trim().PadRight(6, ' ') + "-" + Pododdzial.Trim().PadRight(4, ' ') + "-" + Wydzielenie.Trim(); }
        }

        /// <summary>
        /// Sprawdza adres w bazie; przyjęty zamyka okno z OK, odrzucony pokazuje przyczynę.
        /// </summary>
        internal bool Zatwierdz()
        {
            bool istnieje;
            try
            {
                // Parts are trimmed before the lookup, so surrounding spaces never decide whether
                // an address exists.
                istnieje = BladAdres.SprawdzAdres(Oddzial.Trim(), Pododdzial.Trim(), Wydzielenie.Trim());
            }
            catch (Exception ex)
            {
                // A failing lookup shows its message and keeps the dialog open without setting
                // DialogResult.
                lblBlad.Text = ex.Message;
                return false;
            }
            // A successful check clears any earlier error text.
            lblBlad.Text = istnieje ? string.Empty : "Nie ma takiego adresu leśnego w bazie";
            if (istnieje)
                DialogResult = DialogResult.OK;
            return istnieje;
        }

        private void mnuOK_Click(object sender, EventArgs e)
        {
            // The return value is not used here. Callers see only the dialog result.
            Zatwierdz();
        }

        private void mnuAnuluj_Click(object sender, EventArgs e)
        {
            // Cancel closes the dialog without any check.
            DialogResult = DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuOK = new System.Windows.Forms.MenuItem();
            this.mnuAnuluj = new System.Windows.Forms.MenuItem();
            this.lblOddzial = new System.Windows.Forms.Label();
            this.lblPododdzial = new System.Windows.Forms.Label();
            this.lblWydzielenie = new System.Windows.Forms.Label();
            this.lblBlad = new System.Windows.Forms.Label();
            this.txtOddzial = new System.Windows.Forms.TextBox();
            this.txtPododdzial = new System.Windows.Forms.TextBox();
            this.txtWydzielenie = new System.Windows.Forms.TextBox();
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
            // labels and text boxes
            // 
            this.lblOddzial.Location = new System.Drawing.Point(6, 33);
            this.lblOddzial.Size = new System.Drawing.Size(85, 20);
            this.lblOddzial.Text = "Oddział:";
            this.txtOddzial.Location = new System.Drawing.Point(97, 33);
            this.txtOddzial.TabIndex = 0;
            this.txtOddzial.MaxLength = 6;
            this.txtOddzial.Size = new System.Drawing.Size(127, 21);
            this.lblPododdzial.Location = new System.Drawing.Point(6, 61);
            this.lblPododdzial.Size = new System.Drawing.Size(85, 20);
            this.lblPododdzial.Text = "Pododdział:";
            this.txtPododdzial.Location = new System.Drawing.Point(97, 61);
            this.txtPododdzial.TabIndex = 1;
            this.txtPododdzial.MaxLength = 4;
            this.txtPododdzial.Size = new System.Drawing.Size(127, 21);
            this.lblWydzielenie.Location = new System.Drawing.Point(6, 89);
            this.lblWydzielenie.Size = new System.Drawing.Size(85, 20);
            this.lblWydzielenie.Text = "Wydzielenie:";
            this.txtWydzielenie.Location = new System.Drawing.Point(97, 89);
            this.txtWydzielenie.TabIndex = 2;
            this.txtWydzielenie.MaxLength = 2;
            this.txtWydzielenie.Size = new System.Drawing.Size(127, 21);
            this.lblBlad.ForeColor = System.Drawing.Color.Red;
            this.lblBlad.Location = new System.Drawing.Point(6, 120);
            this.lblBlad.Size = new System.Drawing.Size(218, 40);
            // 
            // FormAddressCorrector
            // 
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.lblBlad);
            this.Controls.Add(this.txtWydzielenie);
            this.Controls.Add(this.txtPododdzial);
            this.Controls.Add(this.txtOddzial);
            this.Controls.Add(this.lblWydzielenie);
            this.Controls.Add(this.lblPododdzial);
            this.Controls.Add(this.lblOddzial);
            this.Menu = this.mainMenu1;
            this.Name = "FormAddressCorrector";
            this.ResumeLayout(false);
        }
    }
}
