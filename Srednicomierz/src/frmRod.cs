using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Rejestrator;
using Resco.Controls.AdvancedList;
using Srednicomierz.PomiaryRod.Dictionary;
using Srednicomierz.Properties;
using Srednicomierz.Wydruki;
using Reco = Resco.Controls.MessageBox;

namespace Srednicomierz
{
    /// <summary>
    /// Lista pozycji ROD odebranych ze średnicomierza: zapis sztuk wybranej pozycji, korekta
    /// adresu, błędy, kierunek przychodu, kontrole KJW i wydruki.
    /// </summary>
    public class frmRod : Form
    {
        private readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(frmRod));
        private const int aftefaSpace = 12;
        private readonly MelvavanApplication _taxapp;
        private readonly RejestratorProxy proxy;

        public frmRod(MelvavanApplication melvavanApplication)
        {
            proxy = new RejestratorProxy();
            _taxapp = melvavanApplication;
            InitializeComponent();

            // Built once at construction. The clicked item's text is the value stored as the
            // direction.
            foreach (string kierunek in new WKierPrzychodDic().List())
                mnuKierunek.MenuItems.Add(new MenuItem(kierunek, mnuKierunekPozycja_Click));
            mnuKontrole.Checked = InitDic.Kontrole();
            // Handlers are attached after the first SetData, so the initial binding runs without
            // them.
            SetData();

            gridMain.RowSelect += gridMain_RowSelect;
            gridMain.KeyDown += gridMain_KeyDown;
            Closing += frmRod_Closing;
        }

        /// <summary>
        /// Wybrana pozycja listy albo null.
        /// </summary>
        private RodLista Wybrana
        {
            // Null when no row is selected. Otherwise the row's bound data is a RodLista.
            get { return gridMain.SelectedRow == null ? null : (RodLista)((BoundRow)gridMain.SelectedRow).Data; }
        }

        /// <summary>
        /// Błędy KJW liczą się tylko przy włączonych kontrolach pozycji.
        /// </summary>
        private static bool Bledna(RodLista rod)
        {
            // Bledny always counts. BlednyKjw counts only while the row's Kontrole is on.
            return rod.Bledny || (rod.Kontrole && rod.BlednyKjw);
        }

        private void SetData()
        {
            // The list is rebound and the active row is restored only if it is still in range. The
            // context menu is emptied so no stale items apply to another row; RowSelect rebuilds
            // it.
            int index = gridMain.ActiveRowIndex;
            gridMain.DataSource = _taxapp.ObliczRod.ListaRod;
            mnuGridMenu.MenuItems.Clear();
            if (index >= 0 && index < gridMain.DataRows.Count)
                gridMain.ActiveRowIndex = index;
        }

        private void gridMain_ValidateData(object sender, ValidateDataArgs e)
        {
            // Templates 1 and 3 are the red variants. Rows without errors keep 0, and the grid's
            // SelectedTemplateIndex of 2.
            if (Bledna((RodLista)((BoundRow)e.DataRow).Data))
            {
                e.DataRow.TemplateIndex = 1;
                e.DataRow.SelectedTemplateIndex = 3;
            }
        }

        private void gridMain_RowSelect(object sender, RowEventArgs e)
        {
            RodLista rod = Wybrana;
            mnuGridMenu.MenuItems.Clear();
            // Saving is offered only for rows without errors, and showing errors only for rows
            // with them. Address correction and direction are always offered.
            if (!Bledna(rod))
                mnuGridMenu.MenuItems.Add(mnuZapiszSztuki);
            mnuGridMenu.MenuItems.Add(mnuKorygujAdres);
            if (Bledna(rod))
                mnuGridMenu.MenuItems.Add(mnuPokazBledy);
            mnuGridMenu.MenuItems.Add(mnuKierunek);
        }

        private void gridMain_KeyDown(object sender, KeyEventArgs e)
        {
            // The index is kept within 0 to Count-1.
            if (e.KeyCode == Keys.Down && gridMain.ActiveRowIndex < gridMain.DataRows.Count - 1)
                gridMain.ActiveRowIndex++;
            if (e.KeyCode == Keys.Up && gridMain.ActiveRowIndex > 0)
                gridMain.ActiveRowIndex--;
        }

        private void mnuZapiszSztuki_Click(object sender, EventArgs e)
        {
            RodLista rod = Wybrana;
            if (Reco.MessageBoxEx.Show("Czy zapisać sztuki w bazie Brakarza?", Global.Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.Yes)
                return;
            Cursor.Current = Cursors.WaitCursor;
            // Aktywny marks the row only for the duration of the save.
            rod.Aktywny = true;
            bool zapisano = _taxapp.ObliczRod.DodajSztuki(rod.Oid, rod.NrPozPlanu, true);
            rod.Aktywny = false;
            Cursor.Current = Cursors.Default;
            // The list is refreshed even when nothing was saved. The confirmation appears only on
            // success.
            SetData();
            if (zapisano)
                Reco.MessageBoxEx.Show("Zapisano sztuki w bazie Brakarza", Global.Title);
        }

        private void mnuKorygujAdres_Click(object sender, EventArgs e)
        {
            RodLista rod = Wybrana;
            using (var frm = new ROD.FormAddressCorrector(_taxapp, Text))
            {
                string[] split = rod.AdresLesny.Split('-');
                // Any other number of parts leaves the fields empty.
                if (split.Length == 3)
                {
                    frm.Oddzial = split[0].Trim();
                    frm.Pododdzial = split[1].Trim();
                    frm.Wydzielenie = split[2].Trim();
                }
                frm.Owner = this;
                // The comparison is exact, so a differently padded but equal address counts as
                // changed.
                if (frm.ShowDialog() != DialogResult.OK || frm.AdresLesny == rod.AdresLesny)
                    return;

                // Parsed case-insensitively. An unknown status name makes Enum.Parse throw.
                StandingTreesStatus status = (StandingTreesStatus)Enum.Parse(typeof(StandingTreesStatus), rod.StatusKlupa, true);
                // Built from the address before correction, and only when the row has a database
                // status.
                RodBaza pozycja = string.IsNullOrEmpty(rod.StatusBaza) ? null
                    : new RodBaza(rod.NrPozPlanu, rod.AdresLesny, rod.GrCzyn, rod.StatusBaza, rod.StTrudnosci, rod.WsplZwieksz, rod.KierPrzychodu);
                _taxapp.ObliczRod.KorygujAdresLesny(rod.Oid, rod.AdresLesny, frm.AdresLesny, status, rod.GrCzyn);
                _taxapp.ObliczRod.ClearData = false;
                _taxapp.ObliczRod.DajRodLista(enumOperacjaRod.KorygowanieAdresuLesnego, pozycja);
            }
            SetData();
        }

        private void mnuPokazBledy_Click(object sender, EventArgs e)
        {
            // Only the selected position's errors. A null path means no file, so nothing is
            // opened.
            string path = _taxapp.ObliczRod.UtworzPlikHTMLBledow(new List<int> { Wybrana.Oid });
            if (path != null)
                Process.Start("xdg-open", path);
        }

        private void mnuKierunekPozycja_Click(object sender, EventArgs e)
        {
            Wybrana.KierPrzychodu = ((MenuItem)sender).Text;
            SetData();
        }

        private void mnuKontrole_Click(object sender, EventArgs e)
        {
            // The toggle is persisted and copied to every row, so Bledna uses it on the refresh
            // below.
            mnuKontrole.Checked = !mnuKontrole.Checked;
            InitDic.AktualizujKontrole(mnuKontrole.Checked);
            foreach (RodLista rod in _taxapp.ObliczRod.ListaRod)
                rod.Kontrole = mnuKontrole.Checked;
            SetData();
        }

        private Printer CreatePrinter()
        {
            // Settings are read on every print, so changes from frmPrintConfig apply without
            // reopening. An unknown printer name makes Enum.Parse throw.
            Printers printer = (Printers)Enum.Parse(typeof(Printers), Melvavan.Core.Settings.PRINTER, true);
            printerPort.PortName = Melvavan.Core.Settings.PRINTER_COM;
            printerPort.BaudRate = Melvavan.Core.Settings.PRINTER_BAUD;
            // Timeout in milliseconds. A stalled serial write fails after 2 s instead of blocking
            // the form.
            printerPort.WriteTimeout = 2000;
            return new Printer(printerPort, 0, 2, aftefaSpace, printer, proxy);
        }

        private void mnuDrukujListe_Click(object sender, EventArgs e)
        {
            CreatePrinter().PrintRod(_taxapp.ObliczRod.ListaRod, proxy.GetForestDistrict());
        }

        private void mnuDrukujSztuki_Click(object sender, EventArgs e)
        {
            RodLista rod = Wybrana;
            if (rod == null)
            {
                Reco.MessageBoxEx.Show("Nie wybrano pozycji z listy", Global.Title);
                return;
            }
            // Only the pieces whose Oid equals the selected position's Oid.
            CreatePrinter().PrintRodItem(_taxapp.ObliczRod.ListaPiersnic.Where(p => p.Oid == rod.Oid).ToList(), proxy.GetForestDistrict(), rod.AdresLesny);
        }

        private void mnuZakoncz_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void frmRod_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Applies to every way of closing, including Zakończ. Anything but Yes keeps the form
            // open.
            e.Cancel = Reco.MessageBoxEx.Show(Resources.Czy_chcesz_zamknąć_aplikację_, Global.Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.Yes;
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private MainMenu mainMenu;
        private MenuItem mnuMenu;
        private MenuItem mnuZakoncz;
        private MenuItem mnuSeparator;
        private MenuItem mnuKontrole;
        private MenuItem mnuDrukuj;
        private MenuItem mnuDrukujListe;
        private MenuItem mnuDrukujSztuki;
        private ContextMenu mnuGridMenu;
        private MenuItem mnuZapiszSztuki;
        private MenuItem mnuKorygujAdres;
        private MenuItem mnuPokazBledy;
        private MenuItem mnuKierunek;
        private System.IO.Ports.SerialPort printerPort;
        private Resco.Controls.AdvancedList.AdvancedList gridMain;

        private static RowTemplate Template(string name, System.Drawing.Color backColor, System.Drawing.Color foreColor)
        {
            return new RowTemplate { Name = name, BackColor = backColor, ForeColor = foreColor };
        }

        private static TextCell Cell(string column, string constant, int x, int width, System.Drawing.Color backColor)
        {
            // Data cells pass a column and header cells pass a constant. The name uses whichever
            // is set.
            var cell = new TextCell { Name = "Cell_" + (column ?? constant), Location = new System.Drawing.Point(x, 0), Size = new System.Drawing.Size(width, 16), BackColor = backColor };
            cell.CellSource.ColumnName = column;
            cell.CellSource.ConstantData = constant;
            return cell;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.mnuMenu = new System.Windows.Forms.MenuItem("Menu");
            this.mnuZakoncz = new System.Windows.Forms.MenuItem("Zakończ", this.mnuZakoncz_Click);
            this.mnuSeparator = new System.Windows.Forms.MenuItem("-");
            this.mnuKontrole = new System.Windows.Forms.MenuItem("Kontrole KJW", this.mnuKontrole_Click);
            this.mnuDrukujListe = new System.Windows.Forms.MenuItem("Lista ROD", this.mnuDrukujListe_Click);
            this.mnuDrukujSztuki = new System.Windows.Forms.MenuItem("Sztuki wybranej pozycji", this.mnuDrukujSztuki_Click);
            this.mnuDrukuj = new System.Windows.Forms.MenuItem("Drukuj", new[] { this.mnuDrukujListe, this.mnuDrukujSztuki });
            this.mnuGridMenu = new System.Windows.Forms.ContextMenu();
            this.mnuZapiszSztuki = new System.Windows.Forms.MenuItem("Zapisz sztuki", this.mnuZapiszSztuki_Click);
            this.mnuKorygujAdres = new System.Windows.Forms.MenuItem("Koryguj adres", this.mnuKorygujAdres_Click);
            this.mnuPokazBledy = new System.Windows.Forms.MenuItem("Pokaż błędy", this.mnuPokazBledy_Click);
            this.mnuKierunek = new System.Windows.Forms.MenuItem("Kierunek przychodu");
            this.printerPort = new System.IO.Ports.SerialPort(this.components);
            this.gridMain = new Resco.Controls.AdvancedList.AdvancedList();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.mnuMenu);
            this.mnuMenu.MenuItems.AddRange(new[] { this.mnuZakoncz, this.mnuSeparator, this.mnuKontrole, this.mnuDrukuj });
            // 
            // gridMain: the row templates in the order the indexes name (0 valid, 1 not valid,
            // 2 selected valid, 3 selected not valid, 4 header)
            // 
            var valid = Template("RowTemplateValid", System.Drawing.Color.White, System.Drawing.Color.Black);
            var header = Template("HeaderRowTemplate", System.Drawing.Color.Aquamarine, System.Drawing.Color.Black);
            var titles = new[] { "O/P/W", "Szt.", "Poz.", "Gr czyn.", "RP", "Kier.", "St." };
            var columns = new[] { "AdresLesny", "Sztuk", "NrPozPlanu", "GrCzyn", "StatusKlupa", "KierPrzychodu", "StTrudnosci" };
            var widths = new[] { 62, 22, 28, 40, 24, 40, -1 };
            for (int i = 0, x = 0; i < columns.Length; x += widths[i], i++)
            {
                valid.CellTemplates.Add(Cell(columns[i], null, x, widths[i], i == 0 ? System.Drawing.Color.LightGray : System.Drawing.Color.Empty));
                header.CellTemplates.Add(Cell(null, titles[i], x, widths[i], System.Drawing.Color.Orange));
            }
            this.gridMain.Templates.Add(valid);
            this.gridMain.Templates.Add(Template("RowTemplateNotValid", System.Drawing.Color.White, System.Drawing.Color.Red));
            this.gridMain.Templates.Add(Template("RowTemplateSelectedValid", System.Drawing.Color.LightSteelBlue, System.Drawing.Color.Black));
            this.gridMain.Templates.Add(Template("RowTemplateSelectedNotValid", System.Drawing.Color.LightSteelBlue, System.Drawing.Color.Red));
            this.gridMain.Templates.Add(header);
            for (int i = 1; i < 4; i++)
                foreach (Cell cell in valid.CellTemplates)
                {
                    Cell copy = cell.Clone();
                    if (i > 1)
                        copy.BackColor = System.Drawing.Color.Empty;
                    this.gridMain.Templates[i].CellTemplates.Add(copy);
                }
            this.gridMain.HeaderRow = new Resco.Controls.AdvancedList.HeaderRow(4, new string[0]);
            this.gridMain.ShowHeader = true;
            this.gridMain.ShowScrollbar = true;
            this.gridMain.SelectedTemplateIndex = 2;
            this.gridMain.BackColor = System.Drawing.Color.White;
            this.gridMain.ContextMenu = this.mnuGridMenu;
            this.gridMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridMain.Name = "gridMain";
            this.gridMain.ValidateData += new Resco.Controls.AdvancedList.ValidateDataEventHandler(this.gridMain_ValidateData);
            // 
            // frmRod
            // 
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.gridMain);
            this.KeyPreview = true;
            this.Menu = this.mainMenu;
            this.Name = "frmRod";
            this.Text = "Średnicomierz - ROD";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
