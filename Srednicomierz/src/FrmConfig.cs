using System;
using System.Windows.Forms;
using Melvavan.Core;
using Resco.Controls.MessageBox;
using Srednicomierz.BrakarzLayout;
using Srednicomierz.Properties;

namespace Srednicomierz
{
    /// <summary>
    /// Konfiguracja średnicomierza: port i prędkość, a w trybie Brakarza także kontrola wysokości.
    /// </summary>
    public class FrmConfig : BrakarzForm
    {
        private MainMenu mainMenu1;
        private MenuItem mnuZapisz;
        private MenuItem mnuTestuj;
        private Label lblPort;
        private Label lblBaud;
        private ComboBox cmbPort;
        private ComboBox cmbBaud;
        private CheckBox chkHeightControls;

        public FrmConfig(FrmConfigOpenMode openMode, string title) : base(title)
        {
            InitializeComponent();
            HeaderTitle = "Konfiguracja";
            // The checkbox is loaded even while hidden, so the stored value is shown once Brakarz
            // mode makes it visible.
            cmbPort.Text = Settings.COM;
            cmbBaud.Text = Settings.BAUD.ToString();
            chkHeightControls.Checked = Settings.HEIGHT_CONTROLS;
        }

        /// <summary>
        /// Kontrola wysokości dotyczy szacunków brakarskich i jest pokazywana tylko w tym trybie.
        /// </summary>
        public bool BrakarzMode
        {
            // Visibility itself is the mode flag. It starts false in InitializeComponent, so a
            // form never put into Brakarz mode never writes HEIGHT_CONTROLS.
            get { return chkHeightControls.Visible; }
            set { chkHeightControls.Visible = value; }
        }

        /// <summary>
        /// Czy zapisano konfigurację.
        /// </summary>
        public bool Changed { get; private set; }

        private void mnuTestuj_Click(object sender, EventArgs e)
        {
            string msg = null;
            // The test opens and drops a connection of its own. The result alone picks the
            // message, and msg is not shown.
            var caliper = new Caliper();
            bool connected = caliper.ConnectCaliper(ref msg);
            caliper.Dispose();
            MessageBoxEx.Show(connected ? Resources.frmConfig_TestConnection_Połączenie_ze_średnicomierzem_powiodło_się : Resources.Niepowodzenie, Text);
        }

        private void mnuZapisz_Click(object sender, EventArgs e)
        {
            int baud;
            // A non-numeric speed saves nothing, not even the port.
            if (!int.TryParse(cmbBaud.Text, out baud))
            {
                MessageBoxEx.Show(Resources.Niepowodzenie, Text);
                return;
            }
            Settings.COM = cmbPort.Text;
            Settings.BAUD = baud;
            // Outside Brakarz mode the stored height setting stays as it was.
            if (BrakarzMode)
                Settings.HEIGHT_CONTROLS = chkHeightControls.Checked;
            // This is set only by a successful save. Closing the form any other way leaves it
            // false.
            Changed = true;
            MessageBoxEx.Show(Resources.frmConfig_SaveConfiguration_Zapisano_konfigurację, Text);
            Close();
        }

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuZapisz = new System.Windows.Forms.MenuItem();
            this.mnuTestuj = new System.Windows.Forms.MenuItem();
            this.lblPort = new System.Windows.Forms.Label();
            this.lblBaud = new System.Windows.Forms.Label();
            this.cmbPort = new System.Windows.Forms.ComboBox();
            this.cmbBaud = new System.Windows.Forms.ComboBox();
            this.chkHeightControls = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mnuZapisz);
            this.mainMenu1.MenuItems.Add(this.mnuTestuj);
            this.mnuZapisz.Text = "&Zapisz";
            this.mnuZapisz.Click += new System.EventHandler(this.mnuZapisz_Click);
            this.mnuTestuj.Text = "&Testuj połączenie";
            this.mnuTestuj.Click += new System.EventHandler(this.mnuTestuj_Click);
            // 
            // lblPort, cmbPort
            // 
            this.lblPort.Location = new System.Drawing.Point(6, 33);
            this.lblPort.Size = new System.Drawing.Size(85, 20);
            this.lblPort.Text = "Port:";
            this.cmbPort.Location = new System.Drawing.Point(97, 33);
            this.cmbPort.Size = new System.Drawing.Size(127, 22);
            this.cmbPort.Items.AddRange(System.IO.Ports.SerialPort.GetPortNames());
            // 
            // lblBaud, cmbBaud
            // 
            this.lblBaud.Location = new System.Drawing.Point(6, 61);
            this.lblBaud.Size = new System.Drawing.Size(85, 20);
            this.lblBaud.Text = "Prędkość:";
            this.cmbBaud.Location = new System.Drawing.Point(97, 61);
            this.cmbBaud.Size = new System.Drawing.Size(127, 22);
            this.cmbBaud.Items.AddRange(new object[] { "4800", "9600", "19200", "38400", "57600", "115200" });
            // 
            // chkHeightControls
            // 
            this.chkHeightControls.Location = new System.Drawing.Point(6, 92);
            this.chkHeightControls.Size = new System.Drawing.Size(218, 20);
            this.chkHeightControls.Text = "Kontrola wysokości";
            this.chkHeightControls.Visible = false;
            // 
            // FrmConfig
            // 
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.chkHeightControls);
            this.Controls.Add(this.cmbBaud);
            this.Controls.Add(this.cmbPort);
            this.Controls.Add(this.lblBaud);
            this.Controls.Add(this.lblPort);
            this.Menu = this.mainMenu1;
            this.Name = "FrmConfig";
            this.ResumeLayout(false);
        }
    }
}
