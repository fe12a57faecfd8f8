using System;
using System.Windows.Forms;
using Melvavan.Core;
using Resco.Controls.MessageBox;
using Srednicomierz.BrakarzLayout;
using Srednicomierz.Properties;
using Srednicomierz.Wydruki;

namespace Srednicomierz
{
    /// <summary>
    /// Ustawienia drukarki: model z listy Printers, port i prędkość.
    /// </summary>
    public class frmPrintConfig : BrakarzForm
    {
        private MainMenu mainMenu1;
        private MenuItem mnuZapisz;
        private Label lblDrukarka;
        private Label lblPort;
        private Label lblBaud;
        private ComboBox cmbDrukarka;
        private ComboBox cmbPort;
        private ComboBox cmbBaud;

        public frmPrintConfig(FrmConfigOpenMode openMode, string title) : base(title)
        {
            InitializeComponent();
            HeaderTitle = "Ustawienia drukarki";
            // Selection succeeds only if the stored name exactly matches one of the Printers
            // names. Otherwise nothing is selected and saving is refused.
            cmbDrukarka.SelectedItem = Settings.PRINTER;
            cmbPort.Text = Settings.PRINTER_COM;
            cmbBaud.Text = Settings.PRINTER_BAUD.ToString();
        }

        private void mnuZapisz_Click(object sender, EventArgs e)
        {
            int baud;
            // The printer must be chosen and the speed must parse as an integer. The port is not
            // checked because its box accepts free text.
            if (cmbDrukarka.SelectedItem == null || !int.TryParse(cmbBaud.Text, out baud))
            {
                MessageBoxEx.Show(Resources.Niepowodzenie, Text);
                return;
            }
            // Settings are written only after both checks pass, so a rejected save changes
            // nothing.
            Settings.PRINTER = (string)cmbDrukarka.SelectedItem;
            Settings.PRINTER_COM = cmbPort.Text;
            Settings.PRINTER_BAUD = baud;
            MessageBoxEx.Show(Resources.frmConfig_SaveConfiguration_Zapisano_konfigurację, Text);
            Close();
        }

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuZapisz = new System.Windows.Forms.MenuItem();
            this.lblDrukarka = new System.Windows.Forms.Label();
            this.lblPort = new System.Windows.Forms.Label();
            this.lblBaud = new System.Windows.Forms.Label();
            this.cmbDrukarka = new System.Windows.Forms.ComboBox();
            this.cmbPort = new System.Windows.Forms.ComboBox();
            this.cmbBaud = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mnuZapisz);
            this.mnuZapisz.Text = "&Zapisz";
            this.mnuZapisz.Click += new System.EventHandler(this.mnuZapisz_Click);
            // 
            // lblDrukarka, cmbDrukarka
            // 
            this.lblDrukarka.Location = new System.Drawing.Point(6, 33);
            this.lblDrukarka.Size = new System.Drawing.Size(85, 20);
            this.lblDrukarka.Text = "Drukarka:";
            this.cmbDrukarka.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDrukarka.Location = new System.Drawing.Point(97, 33);
            this.cmbDrukarka.Size = new System.Drawing.Size(127, 22);
            this.cmbDrukarka.Items.AddRange(Enum.GetNames(typeof(Printers)));
            // 
            // lblPort, cmbPort
            // 
            this.lblPort.Location = new System.Drawing.Point(6, 61);
            this.lblPort.Size = new System.Drawing.Size(85, 20);
            this.lblPort.Text = "Port:";
            this.cmbPort.Location = new System.Drawing.Point(97, 61);
            this.cmbPort.Size = new System.Drawing.Size(127, 22);
            this.cmbPort.Items.AddRange(System.IO.Ports.SerialPort.GetPortNames());
            // 
            // lblBaud, cmbBaud
            // 
            this.lblBaud.Location = new System.Drawing.Point(6, 89);
            this.lblBaud.Size = new System.Drawing.Size(85, 20);
            this.lblBaud.Text = "Prędkość:";
            this.cmbBaud.Location = new System.Drawing.Point(97, 89);
            this.cmbBaud.Size = new System.Drawing.Size(127, 22);
            this.cmbBaud.Items.AddRange(new object[] { "4800", "9600", "19200", "38400", "57600", "115200" });
            // 
            // frmPrintConfig
            // 
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.cmbBaud);
            this.Controls.Add(this.cmbPort);
            this.Controls.Add(this.cmbDrukarka);
            this.Controls.Add(this.lblBaud);
            this.Controls.Add(this.lblPort);
            this.Controls.Add(this.lblDrukarka);
            this.Menu = this.mainMenu1;
            this.Name = "frmPrintConfig";
            this.ResumeLayout(false);
        }
    }
}
