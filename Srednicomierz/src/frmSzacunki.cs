/*
 * Shows estimate rows in a Resco AdvancedList grid and lets the user save tree counts, correct a
 * row's forest address, open or print error reports, change the notebook year and print summaries
 * over a serial printer. The constructor builds the controls, then Init loads data through SetData
 * and prepares the row templates, and only then are most event handlers attached. Every row
 * selection goes through RowSelect, which sets the navigation buttons, rebuilds the context menu
 * through SetContextMenu and picks the selected-row template from the row's "zapisano" and
 * "bledny" flags. Actions that change data call into _taxapp.Oblicz and then reload the grid with
 * SetData, which disables the commands until a row is selected again. Each print handler rereads
 * the printer settings and builds a new Printer on the shared printerPort.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using Reco = Resco.Controls.MessageBox;
using Resco.Controls.AdvancedList;
using ImageButton = Resco.Controls.OutlookControls.ImageButton;

using CF = Melvavan.Core.Settings;



using Srednicomierz.Pomiary;
using System.Diagnostics;
using Rejestrator;
using System.Reflection.Emit;
using Srednicomierz.Wydruki;

namespace Srednicomierz
{
    /// <summary>
    /// A form bound to one MelvavanApplication instance. Every data operation goes through its
    /// Oblicz member, so that instance must already hold loaded data when the form is built.
    /// </summary>
    public class frmSzacunki : Form
    {

        #region Zmienne_i_Obiekty

        /// <summary>
        /// Log & Trace
        /// </summary>
        private readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(frmSzacunki));
        /// <summary>
        /// Created once per form and handed to every Printer built by the print handlers.
        /// </summary>
        private RejestratorProxy proxy;
        /// <summary>
        /// Passed as a spacing argument to every Printer created on this form.
        /// </summary>
        private const int aftefaSpace = 12;

        /// <summary>
        /// These four context-menu items are created in Init, not in InitializeComponent, so they
        /// exist only after Init has run. SetContextMenu then adds and removes them on mnuGridMenu.
        /// </summary>
        private MenuItem mnuNadpiszSztuki;
        private MenuItem mnuDodajSztuki;
        private MenuItem mnuPokazBledy;
        private MenuItem mnuKorygujAdres;


        /// <summary>
        /// Source of the grid data, of the notebook-year change and of the application restart.
        /// </summary>
        private MelvavanApplication _taxapp;

        #endregion
        /// <summary>
        /// Releases the controls created by the designer and the menu items kept as fields.
        /// components covers the serial port created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Controls are released only on an explicit dispose. The finalizer path, with
            // disposing false, goes straight to base.Dispose.
            if (disposing)
            {
                mainMenu.Dispose();
                gridMain.Dispose();
                mnuGridMenu.Dispose();
                this.cmdReceiveData.Dispose();
                this.cmdChangeYear.Dispose();
                this.cmdClose.Dispose();
                this.MenuItem2.Dispose();
                this.MenuItem1.Dispose();
                this.imageListGrid.Dispose();
                this.cmdPrev.Dispose();
                this.cmdNext.Dispose();
                this.cmdZapiszSztuki.Dispose();
                this.cmdPokazBledy.Dispose();
                this.cmdKorygujAdres.Dispose();
                this.panelNav.Dispose();
                this.notifyZapisDB.Dispose();
                this.toolTip.Dispose();
                this.panGrid.Dispose();
                this.cmdConfig.Dispose();

                if (components != null)
                {
                    components.Dispose();
                }
            }

            // Runs in both paths, so the base Form always releases its own handle.
            base.Dispose(disposing);
        }

        /// <summary>
        /// The proxy is created before the printer handlers use it. Handlers are attached only
        /// after InitializeComponent and Init, so the first load and selection in Init run without
        /// them.
        /// </summary>
        public frmSzacunki(MelvavanApplication melvavanApplication)
        {
             proxy = new RejestratorProxy();
            this._taxapp = melvavanApplication;
            // Must come before Init, because Init reads gridMain templates, toolTip and the
            // toolbar buttons that this call creates.
            InitializeComponent();
            Init();

            // ValidateData, cmdReceiveData, cmdAbout and the print items are wired inside
            // InitializeComponent, so those handlers are already live while Init runs. The
            // handlers below are not.
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmSzacunki_Closing);
            gridMain.RowSelect += new RowEventHandler(gridMain_RowSelect);
            gridMain.KeyDown += new KeyEventHandler(gridMain_KeyDown);

            cmdClose.Click += new EventHandler(cmdClose_Click);
            cmdConfig.Click += new EventHandler(cmdConfig_Click);
            cmdChangeYear.Click += new EventHandler(cmdChangeYear_Click);
            cmdPokazBledy.Click += new EventHandler(cmdPokazBledy_Click);
            cmdZapiszSztuki.Click += new EventHandler(cmdZapiszSztuki_Click);

            gridMain.HeaderClick += new CellEventHandler(gridMain_HeaderClick);
            gridMain.Resize += new EventHandler(gridMain_Resize);

            cmdPrev.Click += new EventHandler(cmdPrev_Click);
            cmdNext.Click += new EventHandler(cmdNext_Click);
            cmdKorygujAdres.Click += new EventHandler(cmdKorygujAdres_Click);
            // Both context-menu items share one handler, which chooses between adding and
            // overwriting from the selected row and not from the item clicked.
            mnuDodajSztuki.Click += cmdZapiszSztuki_Click;
            mnuNadpiszSztuki.Click += cmdZapiszSztuki_Click;
            mnuPokazBledy.Click += mnuPokazBledy_Click;
            mnuKorygujAdres.Click += cmdKorygujAdres_Click;
            this.Resize += new EventHandler(this.frmSzacunki_Resize);

            // Press and release events drive the tooltip for the five toolbar buttons.
            cmdPrev.MouseDown += cmd_MouseDown;
            cmdNext.MouseDown += cmd_MouseDown;
            cmdZapiszSztuki.MouseDown += cmd_MouseDown;
            cmdPokazBledy.MouseDown += cmd_MouseDown;
            cmdKorygujAdres.MouseDown += cmd_MouseDown;

            cmdPrev.MouseUp += cmd_MouseUp;
            cmdNext.MouseUp += cmd_MouseUp;
            cmdZapiszSztuki.MouseUp += cmd_MouseUp;
            cmdPokazBledy.MouseUp += cmd_MouseUp;
            cmdKorygujAdres.MouseUp += cmd_MouseUp;

            // Resets the cursor after the initial data load.
            Cursor.Current = Cursors.Default;

        }

        /// <summary>
        /// The printer defaults to Extech_S45_iso when the setting is empty. A non-empty setting is
        /// parsed case-insensitively, and a name that is not in Printers makes Enum.Parse throw.
        /// Port name and baud rate come from settings. Writes time out after 2000 ms.
        /// </summary>
        private void SetPrinterPortSettings(out Printers printer)
        {
            // Used when the setting is null or empty.
            printer = Printers.Extech_S45_iso;

            string printerName = Melvavan.Core.Settings.PRINTER;
            if (!string.IsNullOrEmpty(printerName))
            {
                // The third argument makes the match ignore case, so a setting of "extech_s45_iso"
                // also selects Extech_S45_iso.
                printer = (Printers)Enum.Parse(typeof(Printers), printerName, true);
            }

            string com = Melvavan.Core.Settings.PRINTER_COM;
            var baud = Melvavan.Core.Settings.PRINTER_BAUD;

            // Applied to the single printerPort field that every Printer on this form receives, so
            // the latest settings win.
            printerPort.PortName = com;
            printerPort.BaudRate = baud;
            // The value is in milliseconds. A write that blocks for longer throws a
            // TimeoutException, which reaches the calling print handler.
            printerPort.WriteTimeout = 2000;
        }

        #region Resco_Events

        /// <summary>
        /// Formularz jest zamykany
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmSzacunki_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs on every close, including the close done before a restart.
            this.ReleaseResources();
        }
        #endregion

        /// <summary>
        /// Opens the settings dialog from the main menu.
        /// </summary>
        private void cmdConfig_Click(object sender, EventArgs e)
        {
            Konfiguracja();
        }
        /// <summary>
        /// When the settings change, height errors are checked again before the list is reloaded,
        /// so the reloaded rows carry the updated error flags.
        /// </summary>
        private void Konfiguracja()
        {
            // Read inside the using block so that Changed is taken before the dialog is disposed.
            bool zmieniono = false;

            using (FrmConfig frmkonf = new FrmConfig(FrmConfigOpenMode.FromApp, this.Text))
            {
                frmkonf.BrakarzMode = true;
                frmkonf.Text = this.Text;
                frmkonf.Owner = this;
                frmkonf.ShowDialog();
                zmieniono = frmkonf.Changed;

                // If nothing changed, the grid and the error flags stay as they were.
                if (zmieniono)
                {
                    this.UpdateHeightErrors();
                    // OdbieranieDanych binds the in-memory ListaSzacunkowBrakarskich again rather
                    // than querying through DajSzacunkiLista.
                    SetData(enumOperacja.OdbieranieDanych, null);
                }
            }

            // The dialog and the reload can leave a wait cursor behind. This sets it back.
            Cursor.Current = Cursors.Default;

        }
        /// <summary>
        /// Sprawdzenie ponownie czy wysokość występuje w szacunku brakarskim
        /// </summary>
        private void UpdateHeightErrors()
        {
            // Recomputes height errors in the shared calculation object, so the "bledny" values
            // seen by the grid may change.
            _taxapp.Oblicz.AktualizujBledyWysokosci();
        }
        /// <summary>
        /// Both context menu items and the toolbar button land here. The action comes from the
        /// selected row's "czynnosc" value, not from which item was clicked. Any other action does
        /// nothing.
        /// </summary>
        private void cmdZapiszSztuki_Click(object sender, EventArgs e)
        {
            // With no selected row the user only gets the no-selection message.
            Row row = gridMain.SelectedRow;
            if (row != null)
            {
                // The bound value must unbox to enumCzynnosc, or the cast throws before any prompt
                // appears.
                enumCzynnosc czynnosc = (enumCzynnosc)row["czynnosc"];
                switch (czynnosc)
                {
                    case enumCzynnosc.DODAJ_SZTUKI:
                        // Adding passes the plain confirmation text. NadpiszSztuki passes the text
                        // that warns about removal.
                        DodajSztuki(KomunikatDodajSztuki);
                        break;
                    case enumCzynnosc.NADPISZ_SZTUKI:
                        NadpiszSztuki();
                        break;
                    default:
                        return;
                }
            }
            else
            {
                // Shown when the toolbar button is used without a selected row.
                Reco.MessageBoxEx.Show(KomunikatBrakZaznaczRekordu, Global.Title, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
            }
        }


        /// <summary>
        /// Obsluga myszy na kontrolkach
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmd_MouseUp(object sender, MouseEventArgs e)
        {
            // The tooltip shows while a toolbar button is held down and hides on release.
            SetToolTip(false, (ImageButton)sender);
        }

        /// <summary>
        /// Obsluga myszy na kontrolkach
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmd_MouseDown(object sender, MouseEventArgs e)
        {
            // The sender is always one of the five ImageButtons wired in the constructor, so the
            // cast holds.
            SetToolTip(true, (ImageButton)sender);
        }
        /// <summary>
        /// O programie
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmdAbout_Click(object sender, EventArgs e)
        {
            // Modal About box, disposed as soon as it closes.
            using (FrmAbout frmAbout = new FrmAbout(this.Text))
            {
                frmAbout.Owner = this;
                frmAbout.ShowDialog();
            }
        }

        /// <summary>
        /// Fires for every size change of the form.
        /// </summary>
        private void frmSzacunki_Resize(object sender, EventArgs e)
        {
            // Keeps the save notification centred when the form size changes.
            notifyZapisDB.CenterInParent();
        }

        private void cmdPokazBledy_Click(object sender, EventArgs e)
        {
            // Shares PokazBledy with the context-menu item.
            PokazBledy();
        }

        private void cmdKorygujAdres_Click(object sender, EventArgs e)
        {
            // Shares KorygujAdres with the context-menu item.
            KorygujAdres();
        }

        #region gridMain
        /// <summary>
        /// Picks the unselected template from the row's flags. "zapisano" is checked after
        /// "bledny", so a row that is both saved and erroneous is shown as saved.
        /// </summary>
        private void gridMain_ValidateData(object sender, ValidateDataArgs e)
        {
            // The row can be null, and then nothing is changed.
            Row row = e.DataRow;
            if (row != null)
            {
                // Both columns must hold bool values, or the unboxing casts throw.
                bool bledny = (bool)row["bledny"];
                bool zapisdb = (bool)row["zapisano"];

                // A row with neither flag keeps whatever TemplateIndex it already has.
                if (bledny)
                {
                    row.TemplateIndex = GetRowTemplateIndex("RowTemplateNotValid");
                }

            if (zapisdb)
            {
                      // Runs after the error check and overrides it for saved rows.
                      row.TemplateIndex = GetRowTemplateIndex("RowTemplateDBInserted");
            }
            }
        }
        #endregion

        #region functions
        /// <summary>
        /// The tooltip sits 5 px above the navigation panel, 10 px from the left. Its text is the
        /// button's Tag, set in Init.
        /// </summary>
        private void SetToolTip(bool show, ImageButton sender)
        {
            if (show)
            {
                // Example with the layout values: panelNav at Y 238 and a tooltip 24 px high give
                // Y = 238 - 24 - 5 = 209, so the tooltip sits just above the button strip.
                Point location = new Point(10, panelNav.Location.Y - this.toolTip.Height - 5);
                toolTip.Show(location, ((ImageButton)sender).Tag.ToString());
            }
            else
            {
                // Hides the tooltip, whatever button was released.
                toolTip.Hide();
            }
        }

        /// <summary>
        /// Sets navigation buttons, context menu and selected-row template for the row just
        /// selected. For the template the order is saved, then erroneous, then valid, so a saved
        /// row never shows the error colour when selected.
        /// </summary>
        private void RowSelect(Row row)
        {
            // Total row count, used to find the last index.
            int rows = this.gridMain.DataRows.Count;

            // The menu and the action buttons are rebuilt before the navigation state is set.
            SetContextMenu((enumCzynnosc)row["czynnosc"], (bool)row["zapisano"]);

            // On the first row Prev is turned off, and Next is turned on only when there is more
            // than one row. With a single row Next keeps whatever state it had.
            if (row.Index == 0)
            {
                // Examples with 5 rows: index 0 turns Prev off and Next on, index 4 turns Prev on
                // and Next off, and index 2 turns both on.
                cmdPrev.Enabled = false;
                if (this.gridMain.DataRows.Count != 1)
                {
                    cmdNext.Enabled = true;
                }
            }
            else if (row.Index == rows - 1)
            {
                // Reached only for an index above 0, which means the grid has at least two rows.
                if (this.gridMain.DataRows.Count != 1)
                {
                    cmdPrev.Enabled = true;
                }
                cmdNext.Enabled = false;
            }
            else
            {
                cmdNext.Enabled = true;
                cmdPrev.Enabled = true;
            }

            // Saved is checked first and returns at once, so its colour wins over the error
            // colour.
            if ((bool)row["zapisano"])
            {
                row.SelectedTemplateIndex = GetRowTemplateIndex("RowTemplateSelectedDBInserted");
                return;
            }
            else if ((bool)row["bledny"])
            {
                row.SelectedTemplateIndex = GetRowTemplateIndex("RowTemplateSelectedNotValid");
                return;
            }
            else
                row.SelectedTemplateIndex = GetRowTemplateIndex("RowTemplateSelectedValid");

        }

        /// <summary>
        /// Attached in the constructor after Init, so it does not fire for the first selection made
        /// in Init.
        /// </summary>
        private void gridMain_RowSelect(object sender, RowEventArgs e)
        {
            RowSelect(e.DataRow);
        }

        #endregion
        /// <summary>
        /// Builds the grid once per form. SetData runs before the templates are prepared, and
        /// RowSelect is called directly at the end because the RowSelect event is attached only
        /// after Init returns.
        /// </summary>
        private void Init()
        {
            // Nazwy komendow
            #region Inicjalizacja formularza
            mnuNadpiszSztuki = new MenuItem();
            // Created without handlers. The constructor attaches their Click events once Init
            // returns.
            mnuDodajSztuki = new MenuItem();
            mnuPokazBledy = new MenuItem();
            mnuKorygujAdres = new MenuItem();
            mnuNadpiszSztuki.Text = "Nadpisz sztuki";
            mnuDodajSztuki.Text = "Dodaj sztuki";
            mnuPokazBledy.Text = "Pokaż błędy";
            mnuKorygujAdres.Text = "Koryguj adres";
            // The tooltip stays hidden until a toolbar button is pressed.
            toolTip.Visible = false;
            toolTip.ShowLocation = Resco.Controls.OutlookControls.ShowLocation.AboveControl;
            // The Tag strings are the tooltip texts that SetToolTip shows.
            cmdPrev.Tag = "Poprzedni";
            cmdNext.Tag = "Następny";
            cmdZapiszSztuki.Tag = "Zapisz sztuki";
            cmdPokazBledy.Tag = "Pokaż błędy";
            cmdKorygujAdres.Tag = "Koryguj adres leśny";
            // The title is also passed to every dialog opened from this form.
            this.Text = "Średnicomierz";
            gridMain.ShowScrollbar = true;
            gridMain.TouchScrolling = true;
            this.gridMain.AutoScroll = false;
            this.gridMain.ScrollbarOverlap = false;
            // Single selection keeps SelectedRow as the one row that every action works on.
            gridMain.SelectionMode = Resco.Controls.AdvancedList.SelectionMode.Single;
            // The first load happens before the templates are prepared, with commands disabled by
            // SetData.
            this.SetData(enumOperacja.OdbieranieDanych, null);

            // Writes the current notebook year into the header before the cells are cloned.
            DisplayRaptularzYear();
            // The raptularz cell must be swapped for a check box before the cloning below. The
            // cloned templates copy cells from RowTemplateValid and so pick up the check box.
            SetRaptularzCheckColumn();
            RowTemplate row;
            // The other row templates are defined only by colours and hold no cells of their own.
            // Each one gets a copy of every cell in RowTemplateValid. Unselected templates (true)
            // keep the per-cell back colours, such as the light gray columns. Selected templates
            // (false) repaint every cell with the template's back colour, so the whole row shows
            // the selection colour.
            row = gridMain.Templates["RowTemplateNotValid"];
            // Example of the cloning result: RowTemplateNotValid gets all eleven cells of
            // RowTemplateValid with their own back colours, so the light gray columns stay gray
            // and only the red fore colour marks the row.
            this.CloneTemplateCell(gridMain.Templates["RowTemplateValid"], ref row, true);


            row = gridMain.Templates["RowTemplateSelectedValid"];
            this.CloneTemplateCell(gridMain.Templates["RowTemplateValid"], ref row, false);


            row = gridMain.Templates["RowTemplateSelectedNotValid"];
            this.CloneTemplateCell(gridMain.Templates["RowTemplateValid"], ref row, false);


            row = gridMain.Templates["RowTemplateDBInserted"];
            this.CloneTemplateCell(gridMain.Templates["RowTemplateValid"], ref row, true);

            row = gridMain.Templates["RowTemplateSelectedDBInserted"];
            this.CloneTemplateCell(gridMain.Templates["RowTemplateValid"], ref row, false);
            #endregion
            // Templates were added in a fixed order: Valid 0, NotValid 1, SelectedValid 2,
            // SelectedNotValid 3, Header 4, Footer 5, DBInserted 6, SelectedDBInserted 7. This
            // lookup therefore returns 4.
            gridMain.HeaderRow.TemplateIndex = GetRowTemplateIndex("HeaderRowTemplate");

            // Loads the images after the templates, because the header icon cell reads index 0 of
            // imageListGrid.
            InitImages();
            gridMain.DoubleBuffered = true;

            // Zaznaczenie pierwszego wiersza i ustawnienie odczynności dla menu kontekstowego
            if (gridMain.DataRows.Count > 0)
            {
                // Selects the first row so the toolbar and context menu match it from the start.
                Row dataRow = gridMain.DataRows[0];
                // RowSelect is called by hand first, and only then is the row marked as selected
                // in the grid.
                RowSelect(dataRow);
                gridMain.SelectedRow = dataRow;
            }

            // Resets the cursor after the initial load.
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Leaves the navigation buttons unchanged. Only the action buttons and the context menu
        /// are reset.
        /// </summary>
        private void DisableCommands()
        {
            // The action buttons stay off until SetContextMenu turns them on for a selected row.
            cmdZapiszSztuki.Enabled = false;
            this.cmdKorygujAdres.Enabled = false;
            cmdPokazBledy.Enabled = false;
            // The context menu stays empty until a row is selected again.
            this.mnuGridMenu.MenuItems.Clear();
        }


        /// <summary>
        /// Loads the grid icon and button images from embedded resources named after the executing
        /// assembly. A resource that is missing is skipped.
        /// </summary>
        private void InitImages()
        {
            // image is reused across buttons. When a resource is missing, the button gets the
            // bitmap loaded for the button before it, or null if none has loaded yet.
            Stream stream = null;
            Image image = null;

            stream = this.GetType().Assembly.GetManifestResourceStream(Assembly.GetExecutingAssembly().GetName().Name + ".Images.list.ico");
            if (stream != null)
                imageListGrid.Images.Add(new Icon(stream));

            stream = this.GetType().Assembly.GetManifestResourceStream(Assembly.GetExecutingAssembly().GetName().Name + ".Images.l.png");
            if (stream != null)
                image = new Bitmap(stream);
            cmdPrev.ImageDefault = image;

            stream = this.GetType().Assembly.GetManifestResourceStream(Assembly.GetExecutingAssembly().GetName().Name + ".Images.r.png");
            if (stream != null)
                image = new Bitmap(stream);
            cmdNext.ImageDefault = image;

            stream = this.GetType().Assembly.GetManifestResourceStream(Assembly.GetExecutingAssembly().GetName().Name + ".Images.zapisz.png");
            if (stream != null)
                image = new Bitmap(stream);
            cmdZapiszSztuki.ImageDefault = image;

            stream = this.GetType().Assembly.GetManifestResourceStream(Assembly.GetExecutingAssembly().GetName().Name + ".Images.koryguj.png");
            if (stream != null)
                image = new Bitmap(stream);
            cmdKorygujAdres.ImageDefault = image;

            stream = this.GetType().Assembly.GetManifestResourceStream(Assembly.GetExecutingAssembly().GetName().Name + ".Images.bledy.png");
            if (stream != null)
                image = new Bitmap(stream);
            cmdPokazBledy.ImageDefault = image;
        }

        /// <summary>
        /// Double buffering is switched off while the header constant changes and on again
        /// afterwards.
        /// </summary>
        private void DisplayRaptularzYear()
        {
            this.gridMain.DoubleBuffered = false;
            // Changes the constant on the header template itself, so the header row shows the new
            // year on its next paint.
            gridMain.Templates["HeaderRowTemplate"].CellTemplates["Cell_titleRokRaptularzy"].CellSource.ConstantData = Global.RokRaptularzy.ToString();
            this.gridMain.DoubleBuffered = true;
        }




        /// <summary>
        /// Reloads the grid for the given operation. Commands and the context menu are disabled
        /// first. They come back only when a row is selected again, through RowSelect or
        /// DisableLayout(false). wyklucz is passed on only for address correction. Any exception is
        /// logged and swallowed, so the grid can be left empty. The finally block forces a full
        /// collection after the old data source is dropped, even on error.
        /// </summary>
        public void SetData(enumOperacja operacja, SzacunekBaza wyklucz)
        {
            try
            {
                // Runs before anything else, so the commands stay disabled even if the load below
                // throws.
                this.DisableCommands();

                // Old rows are cleared before DataSource is replaced.
                if (gridMain.DataRows.Count > 0)
                {
                    // Old rows are removed only when there are any.
                    this.gridMain.DataRows.Clear();
                }

                switch (operacja)
                {
                    case enumOperacja.OdbieranieDanych:
                        // OdbieranieDanych binds the list already held in memory. The other
                        // operations ask DajSzacunkiLista for a new list.
                        gridMain.DataSource = this._taxapp.Oblicz.ListaSzacunkowBrakarskich;
                        break;

                    case enumOperacja.ZmianaRokuRaptularzy:
                    case enumOperacja.OdswiezDaneZBazy:
                        // Year change and refresh make the same call, with no row excluded.
                        gridMain.DataSource = this._taxapp.Oblicz.DajSzacunkiLista(operacja, null);
                        break;

                    case enumOperacja.KorygowanieAdresuLesnego:
                        // Only address correction passes the row built from the values before the
                        // correction.
                        gridMain.DataSource = this._taxapp.Oblicz.DajSzacunkiLista(operacja, wyklucz);
                        break;

                    // Any other operation leaves DataSource as it was.
                    default:
                        break;
                }

            }
            catch (Exception ex)
            {
                // The error goes only to the log. The user sees no message, just an empty or
                // unchanged grid.
                _log.Error(ex);
            }
            finally
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
        }

        /// <summary>
        /// Replaces the text cell "Cell_raptularz" in RowTemplateValid with a CheckBoxCell. It
        /// keeps the same column name, bounds and name, so lookups by name and the data binding
        /// still work.
        /// </summary>
        private void SetRaptularzCheckColumn()
        {
            RowTemplate row = null;
            Cell cell = null;
            row = gridMain.Templates["RowTemplateValid"];
            // The clone is used only to read the column name, bounds and name of the cell being
            // replaced.
            cell = row.CellTemplates["Cell_raptularz"].Clone();
            // Nowa kontrolka dziedzicząca po Cell
            CheckBoxCell checkbox = new CheckBoxCell();
            checkbox.CellSource.ColumnName = cell.CellSource.ColumnName;
            checkbox.Bounds = cell.Bounds;
            checkbox.Name = cell.Name;
            checkbox.Alignment = Alignment.MiddleCenter;
            // Replaced through the name indexer, so the new cell takes the same slot in
            // RowTemplateValid.
            row.CellTemplates[cell.Name] = checkbox;
        }

        private void SetFooter(string adres_lesny)
        {
            Obszar obszar = null;
            if (adres_lesny != string.Empty)
            {
                if (_taxapp.Oblicz.ObszarExists(adres_lesny, ref obszar, obszar.RP))
                {
                    this.gridMain.Templates["FooterRowTemplate"].CellTemplates["Cell_footer_obszar"].CellSource.ConstantData = adres_lesny;
                    // When the area has no id, the address stays in the footer and species and
                    // breast height are cleared.
                    if (obszar.IdObszaru != null)
                    {
                        this.gridMain.Templates["FooterRowTemplate"].CellTemplates["Cell_footer_gat"].CellSource.ConstantData = obszar.Gatunek;
                        this.gridMain.Templates["FooterRowTemplate"].CellTemplates["Cell_footer_piers"].CellSource.ConstantData = obszar.Piersnica.ToString();
                    }
                    else
                    {
                        this.gridMain.Templates["FooterRowTemplate"].CellTemplates["Cell_footer_gat"].CellSource.ConstantData = string.Empty;
                        this.gridMain.Templates["FooterRowTemplate"].CellTemplates["Cell_footer_piers"].CellSource.ConstantData = string.Empty;
                    }
                }
            }
            else
            {
                // An empty address clears all three footer values.
                this.gridMain.Templates["FooterRowTemplate"].CellTemplates["Cell_footer_gat"].CellSource.ConstantData = string.Empty;
                this.gridMain.Templates["FooterRowTemplate"].CellTemplates["Cell_footer_piers"].CellSource.ConstantData = string.Empty;
                this.gridMain.Templates["FooterRowTemplate"].CellTemplates["Cell_footer_obszar"].CellSource.ConstantData = string.Empty;
            }

        }
        /// <summary>
        /// Rebuilds the context menu and toolbar state for a row. A saved row gets every command
        /// disabled and an empty menu. Otherwise, saving is offered only for DODAJ_SZTUKI and
        /// NADPISZ_SZTUKI, and showing errors only for POKAZ_BLEDY. Address correction is offered
        /// for every action listed. Unknown actions leave the menu empty and the buttons unchanged.
        /// </summary>
        private void SetContextMenu(enumCzynnosc czynnosc, bool zapisano)
        {
            // Cleared on every call, so the same MenuItem instances can be added again without
            // piling up.
            this.mnuGridMenu.MenuItems.Clear();
            if (zapisano)
            {
                // A saved row gets no commands, and its context menu stays empty after the clear
                // above.
                this.cmdZapiszSztuki.Enabled = false;
                this.cmdPokazBledy.Enabled = false;
                this.cmdKorygujAdres.Enabled = false;
            }
            else
            {
                // Examples: DODAJ_SZTUKI offers saving and address correction, KORYGUJ_ADRES only
                // address correction, and POKAZ_BLEDY error display and address correction.
                switch (czynnosc)
                {
                    case enumCzynnosc.DODAJ_SZTUKI:
                        this.cmdZapiszSztuki.Enabled = true;
                        this.cmdPokazBledy.Enabled = false;
                        this.mnuGridMenu.MenuItems.Add(mnuDodajSztuki);
                        this.cmdKorygujAdres.Enabled = true;
                        this.mnuGridMenu.MenuItems.Add(mnuKorygujAdres);
                        break;

                    case enumCzynnosc.NADPISZ_SZTUKI:
                        this.cmdZapiszSztuki.Enabled = true;
                        this.cmdPokazBledy.Enabled = false;
                        this.mnuGridMenu.MenuItems.Add(mnuNadpiszSztuki);
                        this.cmdKorygujAdres.Enabled = true;
                        this.mnuGridMenu.MenuItems.Add(mnuKorygujAdres);
                        break;

                    case enumCzynnosc.KORYGUJ_ADRES:
                        this.cmdZapiszSztuki.Enabled = false;
                        this.cmdPokazBledy.Enabled = false;
                        this.cmdKorygujAdres.Enabled = true;
                        this.mnuGridMenu.MenuItems.Add(mnuKorygujAdres);
                        break;

                    case enumCzynnosc.POKAZ_BLEDY:
                        this.cmdZapiszSztuki.Enabled = false;
                        this.cmdPokazBledy.Enabled = true;
                        this.mnuGridMenu.MenuItems.Add(mnuPokazBledy);
                        this.cmdKorygujAdres.Enabled = true;
                        this.mnuGridMenu.MenuItems.Add(mnuKorygujAdres);
                        break;

                    // Unknown actions leave the buttons as they were and the menu empty.
                    default:
                        break;

                }
            }
        }
        /// <summary>
        /// Arrow keys move the active row but stop at both ends, so ActiveRowIndex stays within 0
        /// .. Count - 1.
        /// </summary>
        private void gridMain_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Up and Down are handled. All other keys pass through unchanged.
            switch (e.KeyCode)
            {
                case Keys.Down:
                    // Example with 5 rows: at ActiveRowIndex 4 the test 4 < 4 fails, so Down does
                    // nothing.
                    if (gridMain.ActiveRowIndex < gridMain.DataRows.Count - 1)
                        gridMain.ActiveRowIndex++;
                    break;
                case Keys.Up:
                    if (gridMain.ActiveRowIndex > 0)
                        this.gridMain.ActiveRowIndex--;
                    break;
            }

        }
        /// <summary>
        /// Linear search by template name. It returns -1 when no template has that name, and that
        /// value is then assigned as the row's template index as it stands.
        /// </summary>
        private int GetRowTemplateIndex(string name)
        {
            // Scans the templates in the order they were added, so the first template with the
            // name wins.
            for (int i = 0; i <= gridMain.Templates.Count - 1; i++)
            {
                if (gridMain.Templates[i].Name == name)
                    return i;
            }
            // Reached only when no template has that name.
            return -1;
        }

        /// <summary>
        /// Copies each source cell into the target by name. A cell already in the target is
        /// overwritten with a fresh clone, and a missing one is added. Nothing happens if the
        /// source, its cells or the target is null. With keepCellsBackColor false, each copied cell
        /// takes the target row's BackColor.
        /// </summary>
        private void CloneTemplateCell(RowTemplate source, ref RowTemplate target, bool keepCellsBackColor)
        {
            // Copies nothing unless the source, its cell list and the target all exist.
            if (source != null && source.CellTemplates != null && target != null)
            {
                foreach (Cell cell in source.CellTemplates)
                {
                    // A lookup by name decides between replacing a cell that already exists and
                    // adding a new one, so running this twice never duplicates a cell.
                    if (target.CellTemplates[cell.Name] != null)
                        target.CellTemplates[cell.Name] = cell.Clone();
                    else
                        target.CellTemplates.Add(cell.Clone());

                    // Reads the target's BackColor after the copy, so selected templates paint
                    // every cell in LightSteelBlue.
                    if (!keepCellsBackColor)
                        target.CellTemplates[cell.Name].BackColor = target.BackColor;
                }
            }
        }

        #region messages
        /// <summary>
        /// Confirmation texts. The overwrite text adds a warning that the existing entries will be
        /// removed.
        /// </summary>
        private const string KomunikatDodajSztuki = "Czy zapisać sztuki w bazie Brakarza?";
        private const string KomunikatNadpiszSztuki = "Czy zapisać sztuki w bazie Brakarza?\nDotychczasowe pozycje zostaną usunięte.";
        private const string KomunikatBrakZaznaczRekordu = "Nie wybrano pozycji z listy";
        #endregion

        #region Events
        private void cmdChangeYear_Click(object sender, EventArgs e)
        {

            // Same dialog as a click on the year cell in the header.
            ZmienRokRaptularzy();
        }

        private void cmdClose_Click(object sender, EventArgs e)
        {
            // Closing needs a Yes. Every other answer leaves the form open.
            DialogResult result = Reco.MessageBoxEx.Show("Czy chcesz zamknąć moduł Szacunek brakarski?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            switch (result)
            {
                case DialogResult.Yes:
                    this.Close();
                    break;
                case DialogResult.Cancel:
                case DialogResult.No:
                default:
                    break;
            }
        }

        private void cmdReceiveData_Click(object sender, EventArgs e)
        {

            // Only Yes triggers the restart.
            DialogResult result = Reco.MessageBoxEx.Show("Czy chcesz odebrać dane ponownie?", Global.Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            switch (result)
            {
                case DialogResult.Yes:
                    OdbierzPonownie();
                    break;
                case DialogResult.Cancel:
                case DialogResult.No:
                default:
                    break;
            }
        }

        /// <summary>
        /// The owner is cleared before closing so closing this form does not bring its owner
        /// forward. ClearData is set to false before the restart, which reloads estimates.
        /// </summary>
        private void OdbierzPonownie()
        {
            // Clearing the owner happens before Close, so it is in place when the form closes.
            this.Owner = null;
            this.Close();
            _taxapp.Oblicz.ClearData = false;
            // Restarts the application to load estimate data again. This form is already closed by
            // then.
            _taxapp.ApplicationReStart(RodzajDanych.Szacunki);
        }

        private void ReleaseResources()
        {
        }

        /// <summary>
        /// Clicking the year in the header is another way to change the year.
        /// </summary>
        private void gridMain_HeaderClick(object sender, CellEventArgs e)
        {
            // Only the year cell reacts. A click on any other header cell, or on no cell, is
            // ignored.
            if (e.Cell != null && e.Cell.Name == "Cell_titleRokRaptularzy")
            {
                ZmienRokRaptularzy();
            }
        }

        /// <summary>
        /// The chosen year and the change flag are read before the dialog is disposed. On a change
        /// the application year is set first, then the data is reloaded and the header text
        /// refreshed in that order, so the list and header agree.
        /// </summary>
        private void ZmienRokRaptularzy()
        {
            int przekazanyRok;
            bool zmieniono;

            using (frmRokRaptularzy frmyear = new frmRokRaptularzy(Global.RokRaptularzy, this.Text))
            {
                frmyear.Owner = this;
                frmyear.ShowDialog();
                // Both values are copied out inside the using block, before the dialog is
                // disposed.
                przekazanyRok = frmyear.RokRaptularzy;
                zmieniono = frmyear.Zmieniono;
            }

            if (zmieniono)
            {
                // The application year is set first, so the reload below asks for the new year.
                this._taxapp.ZmienRokRaptularzy(przekazanyRok);
                this.SetData(enumOperacja.ZmianaRokuRaptularzy, null);
                this.DisplayRaptularzYear();
            }

            // Resets the cursor whether or not the year changed.
            Cursor.Current = Cursors.Default;

        }

        private void gridMain_Resize(object sender, EventArgs e)
        {
            // Keeps the year cell next to the right edge at any grid width.
            SetRokRaptularzyCellLocation();
        }

        /// <summary>
        /// Keeps the year cell 70 px from the grid's right edge whenever the grid is resized.
        /// </summary>
        private void SetRokRaptularzyCellLocation()
        {
            RowTemplate rowHeadTemplate = null;
            Cell cell = null;

            // The template and the cell are both checked for null before the cell is moved.
            rowHeadTemplate = gridMain.Templates["HeaderRowTemplate"];
            if (rowHeadTemplate != null)
            {
                cell = rowHeadTemplate.CellTemplates["Cell_titleRokRaptularzy"];
                if (cell != null)
                {
                    // Example: a grid 240 px wide puts the cell at X = 240 - 70 = 170.
                    cell.Location = new Point(gridMain.Width - 70, 0);
                }
            }
        }
        #endregion

        /// <summary>
        /// Moves the selection down one row. Index &lt;= Count - 2 means a next row exists. After
        /// the move, index &gt; Count - 2 means the new row is the last one. Example: 5 rows,
        /// selected index 3: moves to 4, and 4 &gt; 3 disables Next.
        /// </summary>
        private void Nastepny()
        {
            int index = 0;
            if (this.gridMain.SelectedRow != null)
            {
                index = this.gridMain.SelectedRow.Index;
                if (index <= this.gridMain.DataRows.Count - 2)
                {
                    cmdPrev.Enabled = true;
                    this.gridMain.SelectedRow = this.gridMain.DataRows[index + 1];

                    this.gridMain.SelectedRow = this.gridMain.DataRows[index + 1];
                    // The index is read back from the row now selected and is used for the
                    // last-row test.
                    index = this.gridMain.SelectedRow.Index;
                    if (index > this.gridMain.DataRows.Count - 2)
                    {
                        cmdNext.Enabled = false;
                    }
                }
            }
        }

        private void cmdNext_Click(object sender, EventArgs e)
        {
            // Moves the selection down one row from the toolbar.
            Nastepny();
        }

        /// <summary>
        /// Mirror of Nastepny. It moves up only when index &gt; 0 and disables Prev once index 0 is
        /// reached.
        /// </summary>
        private void Poprzedni()
        {
            int index = 0;
            if (this.gridMain.SelectedRow != null)
            {
                index = this.gridMain.SelectedRow.Index;
                // Example: at index 1 the selection moves to row 0, and since index is now 0, Prev
                // is disabled.
                if (index > 0)
                {
                    cmdNext.Enabled = true;
                    this.gridMain.SelectedRow = this.gridMain.DataRows[index - 1];

                    this.gridMain.SelectedRow = this.gridMain.DataRows[index - 1];
                    index = this.gridMain.SelectedRow.Index;
                    if (index == 0)
                    {
                        cmdPrev.Enabled = false;
                    }
                }
            }
        }

        private void cmdPrev_Click(object sender, EventArgs e)
        {
            // Moves the selection up one row from the toolbar.
            Poprzedni();
        }

        private void mnuPokazBledy_Click(object sender, EventArgs e)
        {
            // Context-menu path to the error report.
            PokazBledy();
        }

        /// <summary>
        /// Saves the tree counts of the selected row after a yes/no prompt. The order matters.
        /// First the counts are written. Then the row key goes into ListaZapisanychRaptularzy and
        /// the row's data is marked zapisano. Only then is the list reloaded from the database, so
        /// the reload sees the row as saved. Failures are logged as warnings only, and no message
        /// is shown.
        /// </summary>
        private void DodajSztuki(string komunikat_zapisu)
        {
            int raptularz;
            string adres_lesny;
            StandingTreesStatus status_klupa;
            Row row = this.gridMain.SelectedRow;
            int index = row.Index;
            if (row != null)
            {
                if (Reco.MessageBoxEx.Show(komunikat_zapisu, Global.Title, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    // These three reads happen before the try block, so an invalid number or
                    // status text throws out of the click handler without the error message below.
                    raptularz = Convert.ToInt32(row["nr_raptularza"]);
                    adres_lesny = (string)row["adres_lesny"];
                    // The status text is matched to a StandingTreesStatus name, ignoring case.
                    status_klupa = (StandingTreesStatus)Enum.Parse(typeof(StandingTreesStatus), row["StatusKlupa"].ToString(), true);
                    try
                    {
                        // Lets the confirmation box finish repainting before the long save starts.
                        Application.DoEvents();
                        // Locks the grid, navigation and menus for the duration of the save. The
                        // finally block unlocks them even when the save throws.
                        this.DisableLayout(true);
                        // The wait cursor covers only the save call itself.
                        Cursor.Current = Cursors.WaitCursor;
                        _taxapp.Oblicz.DodajSztuki(raptularz, adres_lesny, status_klupa);
                        Cursor.Current = Cursors.Default;
                        // The row's bound object is a SzacunekLista. Its key is recorded as saved,
                        // and the object is flagged saved before the reload.
                        _taxapp.Oblicz.ListaZapisanychRaptularzy.Add(((SzacunekLista)((BoundRow)row).Data).Klucz);
                        ((SzacunekLista)((BoundRow)row).Data).zapisano = true;
                        // The reload disables the commands. The finally block brings them back
                        // through DisableLayout(false).
                        this.SetData(enumOperacja.OdswiezDaneZBazy, null);
                        // Reselects the same position after the reload, but only if the list still
                        // has that many rows.
                        if (index <= this.gridMain.DataRows.Count - 1)
                        {
                            // Example: a row at index 3 whose reload returns only 3 rows fails the
                            // test 3 <= 2, so no row is selected and the context menu stays empty.
                            this.gridMain.SelectedRow = this.gridMain.DataRows[index];
                        }
                        // Shown only when the save and the reload both finished without an
                        // exception.
                        Reco.MessageBoxEx.Show("Zapisano sztuki w bazie Brakarza", Global.Title, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                    }
                    catch (Exception ex)
                    {
                        // The error is logged as a warning and also shown to the user together
                        // with the exception message.
                        Cursor.Current = Cursors.Default;
                        _log.Warn(ex);
                        Reco.MessageBoxEx.Show("Wystąpił błąd podczas próby zapisu sztuk w bazie Brakarza. " + ex.Message, Global.Title, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    }
                    finally
                    {
                        // Always runs, and rebuilds the menu from whatever row is selected after
                        // the reload.
                        DisableLayout(false);
                    }

                }
            }
        }

        /// <summary>
        /// Uses exactly the same save path as DodajSztuki. Only the confirmation text differs, and
        /// it warns that existing entries will be removed.
        /// </summary>
        private void NadpiszSztuki()
        {
            // The overwrite warning is the only difference from the add path.
            DodajSztuki(KomunikatNadpiszSztuki);
        }

        /// <summary>
        /// Corrects the forest address of the selected row. wyklucz is built from the row's values
        /// before the correction and handed to SetData for the reload.
        /// </summary>
        private void KorygujAdres()
        {
            SzacunekBaza wyklucz;
            string adres_lesny, nowy_adres_lesny, gat_czyn;
            int? idobszaru, status_raptularza, raptularz;
            int sztuk_B = 0;
            StandingTreesStatus status_klupa;

            if (this.gridMain.SelectedRow != null)
            {
                // The text values are cast to string directly. The number values come from bound
                // columns that may be null.
                adres_lesny = (string)this.gridMain.SelectedRow["adres_lesny"];
                gat_czyn = (string)this.gridMain.SelectedRow["gr_czyn"];
                idobszaru = (int?)this.gridMain.SelectedRow["id_obszaru"];
                status_raptularza = (int?)this.gridMain.SelectedRow["status"];
                raptularz = (int?)this.gridMain.SelectedRow["nr_raptularza"];
                // sztuk_B must hold an int value, unlike the nullable columns read above.
                sztuk_B = (int)this.gridMain.SelectedRow["sztuk_B"];
                status_klupa = (StandingTreesStatus)Enum.Parse(typeof(StandingTreesStatus), this.gridMain.SelectedRow["StatusKlupa"].ToString(), true);

                using (ROD.FormAddressCorrector frm = new ROD.FormAddressCorrector(_taxapp, this.Text))
                {
                    if (adres_lesny != null)
                    {
                        // The address is prefilled only when it splits on '-' into exactly three
                        // parts. Otherwise the corrector opens with empty fields.
                        string[] split = adres_lesny.Split(new Char[] { '-' });
                        if (split.Length == 3)
                        {
                            frm.Oddzial = split[0].Trim();
                            frm.Pododdzial = split[1].Trim();
                            frm.Wydzielenie = split[2].Trim();
                        }
                    }

                    frm.Owner = this;
                    // Any result other than OK leaves the data as it was.
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        nowy_adres_lesny = frm.AdresLesny;
                        // A null address from the dialog ends the method with nothing changed.
                        if (nowy_adres_lesny != null)
                        {
                            // An unchanged address returns at once, with no database change and no
                            // reload.
                            if (nowy_adres_lesny == adres_lesny)
                                return;
                            // Built from the values read before the dialog, so it still describes
                            // the row as it was.
                            wyklucz = new SzacunekBaza(adres_lesny, idobszaru, raptularz, sztuk_B, gat_czyn, status_raptularza);
                            // The correction is written first, and then the grid is reloaded with
                            // the old row passed to SetData.
                            _taxapp.Oblicz.KorygujAdresLesny(adres_lesny, gat_czyn, nowy_adres_lesny, status_klupa);
                            this.SetData(enumOperacja.KorygowanieAdresuLesnego, wyklucz);
                        }
                    }
                }
            }
            else
            {
                Reco.MessageBoxEx.Show(KomunikatBrakZaznaczRekordu, Global.Title, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
            }
            // Reached on every path except the early return for an unchanged address.
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Generates an HTML error report for the selected address and activity and opens it
        /// with the system's viewer (xdg-open). A null path means nothing is opened.
        /// </summary>
        private void PokazBledy()
        {
            Row row = this.gridMain.SelectedRow;
            string adres_lesny = null;
            string gr_czyn = null;
            string pathreport = null;
            if (row != null)
            {
                Cursor.Current = Cursors.WaitCursor;
                adres_lesny = (string)row["adres_lesny"];
                gr_czyn = (string)row["Gr_czyn"];
                // Returns the report file path, or null when there is nothing to open.
                pathreport = _taxapp.Oblicz.UtworzPlikHTMLBledow(adres_lesny, gr_czyn);
                if (pathreport != null)
                {
                    Process.Start("xdg-open", pathreport);
                }
                // Resets the cursor whether or not a report was opened.
                Cursor.Current = Cursors.Default;
            }
            else
            {
                Reco.MessageBoxEx.Show(KomunikatBrakZaznaczRekordu, Global.Title, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Shows or hides the save notice.
        /// </summary>
        private void ShowNotify(bool show)
        {
            if (show)
            {
                // Centred right before it is shown, so it matches the current form size.
                notifyZapisDB.CenterInParent();
                notifyZapisDB.Show();
            }
            else
            {
                notifyZapisDB.Hide();
            }
        }

        /// <summary>
        /// Enables or disables the whole form except the main Close and Config items. The context
        /// menu is always cleared. When the form is enabled again, the menu is rebuilt from the
        /// selected row and focus returns to the grid.
        /// </summary>
        private void DisableLayout(bool disable)
        {
            // The menu is cleared in both directions. Re-enabling rebuilds it below only when a
            // row is selected.
            this.mnuGridMenu.MenuItems.Clear();
            // panelNav holds all five toolbar buttons, so this one line covers them.
            panelNav.Enabled = !disable;
            gridMain.Enabled = !disable;
            cmdChangeYear.Enabled = !disable;
            cmdReceiveData.Enabled = !disable;
            // The menu items are switched on and off here as well as removed from the context
            // menu.
            this.mnuDodajSztuki.Enabled = !disable;
            this.mnuNadpiszSztuki.Enabled = !disable;
            this.mnuKorygujAdres.Enabled = !disable;
            this.mnuPokazBledy.Enabled = !disable;

            if (!disable)
            {
                Row row = gridMain.SelectedRow;

                if (row != null)
                {
                    SetContextMenu((enumCzynnosc)row["czynnosc"], (bool)row["zapisano"]);
                }
                // Gives the keyboard back to the grid, so Up and Down work right after a save.
                gridMain.Focus();
            }
        }

        /// <summary>
        /// Null and DBNull are both turned into an empty string.
        /// </summary>
        private String getSelectedActivity()
        {
            // Needs a selected row. The only caller checks RowSelected first.
            object obj = gridMain.SelectedRow["Gr_czyn"];
            if (obj == null || obj == System.DBNull.Value)
                return String.Empty;
            else
                return obj.ToString();
        }

        /// <summary>
        /// Whether a row is selected; when none is, says so.
        /// </summary>
        private bool RowSelected()
        {
            // Shows the no-selection message and returns false. A selected row returns true with
            // no message.
            if (gridMain.SelectedRow == null)
                Reco.MessageBoxEx.Show(KomunikatBrakZaznaczRekordu, Global.Title, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
            return gridMain.SelectedRow != null;
        }

        private String getSelectedOPW()
        {
            // Same null and DBNull rule as getSelectedActivity. Callers check RowSelected first.
            object obj = gridMain.SelectedRow["adres_lesny"];
            if (obj == null || obj == System.DBNull.Value)
                return String.Empty;
            else
                return obj.ToString();
        }

        #region printing
        /// <summary>
        /// Prints the error report for the selected row. A null or empty file name means the row
        /// has no errors, and a message is shown instead. Any exception, including a bad printer
        /// setting, is reported in a message box.
        /// </summary>
        private void miPrintErrorsAll_Click(object sender, EventArgs e)
        {
            // Without a selected row the handler stops after the message.
            if (!RowSelected())
                return;
            try
            {
                Printers printer;
                // Inside the try block, so an unknown printer name in the settings ends up in the
                // error box below.
                SetPrinterPortSettings(out printer);
                // A new Printer is built for each print job with the current port settings.
                Printer prnt = new Printer(printerPort, 0, 2, aftefaSpace, printer, proxy);
                // When Oblicz is null, nothing is printed and no message is shown.
                if (this._taxapp.Oblicz != null)
                {
                    string filename = this._taxapp.Oblicz.UtworzPlikHTMLBledow(getSelectedOPW(), getSelectedActivity());
                    if (filename == null || filename.Length == 0)
                    {
                        Reco.MessageBoxEx.Show("Podana pozycja nie zawiera błędów.", "Średnicomierz");
                        return;
                    }
                    // Sends the generated report file to the printer.
                    prnt.PrintHTML(filename);

                }
            }
            catch (Exception ex)
            {
                Reco.MessageBoxEx.Show("Wystąpił błąd podczas próby wydruku błędów. " + ex.Message, "Średnicomierz", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// Unlike the error printout, the summary and notebook handlers catch nothing. A port or
        /// printer failure propagates out of the click handler. The "selected" ones ask for a row
        /// first.
        /// </summary>
        private void miPrintSumAll_Click(object sender, EventArgs e)
        {
            // Same setup as the other print handlers, but outside any try block.
            Printers printer;
            SetPrinterPortSettings(out printer);
            Printer prnt = new Printer(printerPort, 0, 2, aftefaSpace, printer, proxy);
            // Passes an empty address where the selected variant passes the selected row's
            // address.
            prnt.PrintDocument("", this._taxapp.Oblicz.ListaPiersnic, DocumentKind.Summary);
        }

        private void miPrintSumSel_Click(object sender, EventArgs e)
        {
            if (!RowSelected())
                return;
            Printers printer;
            SetPrinterPortSettings(out printer);
            Printer prnt = new Printer(printerPort, 0, 2, aftefaSpace, printer, proxy);
            // Prints only for the selected row's address. getSelectedOPW reads SelectedRow
            // directly, so a row must be selected.
            String opw = getSelectedOPW();
            prnt.PrintDocument(opw, this._taxapp.Oblicz.ListaPiersnic, DocumentKind.Summary);
        }

        private void miPrintNotesAll_Click(object sender, EventArgs e)
        {
            Printers printer;
            SetPrinterPortSettings(out printer);
            Printer prnt = new Printer(printerPort, 0, 2, aftefaSpace, printer, proxy);
            // Same call as the summary handler, with DocumentKind.Notes instead of Summary.
            prnt.PrintDocument("", this._taxapp.Oblicz.ListaPiersnic, DocumentKind.Notes);
        }

        private void miPrintNotesSel_Click(object sender, EventArgs e)
        {
            if (!RowSelected())
                return;
            Printers printer;
            SetPrinterPortSettings(out printer);
            Printer prnt = new Printer(printerPort, 0, 2, aftefaSpace, printer, proxy);
            String opw = getSelectedOPW();
            // Prints the notebook for the selected row's address.
            prnt.PrintDocument(opw, this._taxapp.Oblicz.ListaPiersnic, DocumentKind.Notes);
        }

        /// <summary>
        /// Changes made here take effect on the next print, because SetPrinterPortSettings rereads
        /// settings each time.
        /// </summary>
        private void miPrintSettings_Click(object sender, EventArgs e)
        {
            // Modal printer-settings dialog, disposed after it closes.
            using (frmPrintConfig frm = new frmPrintConfig(FrmConfigOpenMode.FromApp, this.Text))
            {
                frm.Owner = this;
                frm.ShowDialog();
            }

            Cursor.Current = Cursors.Default;
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Container that owns printerPort, disposed at the end of Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.ContextMenu mnuGridMenu;
        private System.Windows.Forms.MenuItem cmdReceiveData;
        private System.Windows.Forms.MenuItem cmdChangeYear;
        private System.Windows.Forms.MenuItem cmdClose;
        private System.Windows.Forms.MenuItem MenuItem2;
        private System.Windows.Forms.MenuItem MenuItem1;
        private System.Windows.Forms.ImageList imageListGrid;
        private Resco.Controls.OutlookControls.ImageButton cmdPrev;
        private Resco.Controls.OutlookControls.ImageButton cmdNext;
        private Resco.Controls.OutlookControls.ImageButton cmdZapiszSztuki;
        private Resco.Controls.OutlookControls.ImageButton cmdPokazBledy;
        private Resco.Controls.OutlookControls.ImageButton cmdKorygujAdres;
        private System.Windows.Forms.Panel panelNav;
        private Melvavan.Controls.Notification notifyZapisDB;
        private Resco.Controls.OutlookControls.ToolTip toolTip;
        private System.Windows.Forms.Panel panGrid;
        private System.Windows.Forms.MenuItem cmdConfig;
        private System.Windows.Forms.MenuItem cmdAbout;
        /// <summary>
        /// One serial port shared by every print job. SetPrinterPortSettings rewrites its name,
        /// baud rate and timeout before each job.
        /// </summary>
        private System.IO.Ports.SerialPort printerPort;
        private System.Windows.Forms.MenuItem miPrint;
        private System.Windows.Forms.MenuItem miPrintErrors;
        private System.Windows.Forms.MenuItem miPrintSum;
        private System.Windows.Forms.MenuItem miPrintSumAll;
        private System.Windows.Forms.MenuItem miPrintSumSel;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem miPrintNotesAll;
        private System.Windows.Forms.MenuItem miPrintNotesSel;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuItem5;
        private System.Windows.Forms.MenuItem menuItem6;
        private Resco.Controls.AdvancedList.RowTemplate RowTemplateValid;
        private Resco.Controls.AdvancedList.TextCell textCell1;
        private Resco.Controls.AdvancedList.TextCell textCell2;
        private Resco.Controls.AdvancedList.TextCell textCell3;
        private Resco.Controls.AdvancedList.TextCell textCell4;
        private Resco.Controls.AdvancedList.TextCell textCell5;
        private Resco.Controls.AdvancedList.TextCell textCell6;
        private Resco.Controls.AdvancedList.TextCell textCell7;
        private Resco.Controls.AdvancedList.TextCell textCell8;
        private Resco.Controls.AdvancedList.TextCell textCell9;
        private Resco.Controls.AdvancedList.TextCell textCell10;
        private Resco.Controls.AdvancedList.TextCell textCell11;
        private Resco.Controls.AdvancedList.RowTemplate RowTemplateNotValid;
        private Resco.Controls.AdvancedList.RowTemplate RowTemplateSelectedValid;
        private Resco.Controls.AdvancedList.RowTemplate RowTemplateSelectedNotValid;
        private Resco.Controls.AdvancedList.RowTemplate HeaderRowTemplate;
        private Resco.Controls.AdvancedList.TextCell textCell12;
        private Resco.Controls.AdvancedList.TextCell textCell13;
        private Resco.Controls.AdvancedList.TextCell textCell14;
        private Resco.Controls.AdvancedList.TextCell textCell15;
        private Resco.Controls.AdvancedList.TextCell textCell16;
        private Resco.Controls.AdvancedList.TextCell textCell17;
        private Resco.Controls.AdvancedList.TextCell textCell18;
        private Resco.Controls.AdvancedList.TextCell textCell19;
        private Resco.Controls.AdvancedList.ImageCell imageCell1;
        private Resco.Controls.AdvancedList.TextCell textCell20;
        private Resco.Controls.AdvancedList.TextCell textCell21;
        private Resco.Controls.AdvancedList.RowTemplate FooterRowTemplate;
        private Resco.Controls.AdvancedList.TextCell textCell22;
        private Resco.Controls.AdvancedList.TextCell textCell23;
        private Resco.Controls.AdvancedList.TextCell textCell24;
        private Resco.Controls.AdvancedList.TextCell textCell25;
        private Resco.Controls.AdvancedList.TextCell textCell26;
        private Resco.Controls.AdvancedList.RowTemplate RowTemplateDBInserted;
        private Resco.Controls.AdvancedList.RowTemplate RowTemplateSelectedDBInserted;
        /// <summary>
        /// The main list. Its eight templates and their cell names are what the methods above look
        /// up by name.
        /// </summary>
        private Resco.Controls.AdvancedList.AdvancedList gridMain;

        /// <summary>
        /// Creates every control and menu and lays out the grid templates. Zero-size cells in
        /// RowTemplateValid bind the bledny, czynnosc, id_obszaru, nr_raptularza and zapisano
        /// columns without showing them. The order of Templates.Add fixes the indexes that
        /// GetRowTemplateIndex returns, and the ValidateData handler is attached here, before Init
        /// runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSzacunki));
            this.mnuGridMenu = new System.Windows.Forms.ContextMenu();
            this.imageListGrid = new System.Windows.Forms.ImageList();
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.MenuItem1 = new System.Windows.Forms.MenuItem();
            this.cmdClose = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.cmdChangeYear = new System.Windows.Forms.MenuItem();
            this.cmdReceiveData = new System.Windows.Forms.MenuItem();
            this.MenuItem2 = new System.Windows.Forms.MenuItem();
            this.miPrint = new System.Windows.Forms.MenuItem();
            this.miPrintErrors = new System.Windows.Forms.MenuItem();
            this.miPrintSum = new System.Windows.Forms.MenuItem();
            this.miPrintSumAll = new System.Windows.Forms.MenuItem();
            this.miPrintSumSel = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.miPrintNotesAll = new System.Windows.Forms.MenuItem();
            this.miPrintNotesSel = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.cmdConfig = new System.Windows.Forms.MenuItem();
            this.cmdAbout = new System.Windows.Forms.MenuItem();
            this.cmdPokazBledy = new Resco.Controls.OutlookControls.ImageButton();
            this.cmdKorygujAdres = new Resco.Controls.OutlookControls.ImageButton();
            this.cmdZapiszSztuki = new Resco.Controls.OutlookControls.ImageButton();
            this.cmdNext = new Resco.Controls.OutlookControls.ImageButton();
            this.cmdPrev = new Resco.Controls.OutlookControls.ImageButton();
            this.panelNav = new System.Windows.Forms.Panel();
            this.notifyZapisDB = new Melvavan.Controls.Notification();
            this.toolTip = new Resco.Controls.OutlookControls.ToolTip();
            this.panGrid = new System.Windows.Forms.Panel();
            this.RowTemplateValid = new Resco.Controls.AdvancedList.RowTemplate();
            this.textCell1 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell2 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell3 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell4 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell5 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell6 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell7 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell8 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell9 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell10 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell11 = new Resco.Controls.AdvancedList.TextCell();
            this.RowTemplateNotValid = new Resco.Controls.AdvancedList.RowTemplate();
            this.RowTemplateSelectedValid = new Resco.Controls.AdvancedList.RowTemplate();
            this.RowTemplateSelectedNotValid = new Resco.Controls.AdvancedList.RowTemplate();
            this.HeaderRowTemplate = new Resco.Controls.AdvancedList.RowTemplate();
            this.textCell12 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell13 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell14 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell15 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell16 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell17 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell18 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell19 = new Resco.Controls.AdvancedList.TextCell();
            this.imageCell1 = new Resco.Controls.AdvancedList.ImageCell();
            this.textCell20 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell21 = new Resco.Controls.AdvancedList.TextCell();
            this.FooterRowTemplate = new Resco.Controls.AdvancedList.RowTemplate();
            this.textCell22 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell23 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell24 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell25 = new Resco.Controls.AdvancedList.TextCell();
            this.textCell26 = new Resco.Controls.AdvancedList.TextCell();
            this.RowTemplateDBInserted = new Resco.Controls.AdvancedList.RowTemplate();
            this.RowTemplateSelectedDBInserted = new Resco.Controls.AdvancedList.RowTemplate();
            this.printerPort = new System.IO.Ports.SerialPort(this.components);
            this.gridMain = new Resco.Controls.AdvancedList.AdvancedList();
            ((System.ComponentModel.ISupportInitialize)(this.cmdPokazBledy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdKorygujAdres)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdZapiszSztuki)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdNext)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdPrev)).BeginInit();
            this.panelNav.SuspendLayout();
            this.panGrid.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageListGrid
            // 
            this.imageListGrid.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.Add(this.MenuItem1);
            // 
            // MenuItem1
            // 
            this.MenuItem1.MenuItems.Add(this.cmdClose);
            this.MenuItem1.MenuItems.Add(this.menuItem3);
            this.MenuItem1.MenuItems.Add(this.cmdChangeYear);
            this.MenuItem1.MenuItems.Add(this.cmdReceiveData);
            this.MenuItem1.MenuItems.Add(this.MenuItem2);
            this.MenuItem1.MenuItems.Add(this.miPrint);
            this.MenuItem1.MenuItems.Add(this.cmdConfig);
            this.MenuItem1.MenuItems.Add(this.cmdAbout);
            this.MenuItem1.Text = "Menu";
            // 
            // cmdClose
            // 
            this.cmdClose.Text = "Zakończ";
            // 
            // menuItem3
            // 
            this.menuItem3.Text = "-";
            // 
            // cmdChangeYear
            // 
            this.cmdChangeYear.Text = "Zmień rok..";
            // 
            // cmdReceiveData
            // 
            this.cmdReceiveData.Text = "Odbierz kolejne pozycje";
            this.cmdReceiveData.Click += new System.EventHandler(this.cmdReceiveData_Click);
            // 
            // MenuItem2
            // 
            this.MenuItem2.Text = "-";
            // 
            // miPrint
            // 
            this.miPrint.MenuItems.Add(this.miPrintErrors);
            this.miPrint.MenuItems.Add(this.miPrintSum);
            this.miPrint.MenuItems.Add(this.menuItem4);
            this.miPrint.MenuItems.Add(this.menuItem5);
            this.miPrint.MenuItems.Add(this.menuItem6);
            this.miPrint.Text = "Drukuj";
            // 
            // miPrintErrors
            // 
            this.miPrintErrors.Text = "Błędy";
            this.miPrintErrors.Click += new System.EventHandler(this.miPrintErrorsAll_Click);
            // 
            // miPrintSum
            // 
            this.miPrintSum.MenuItems.Add(this.miPrintSumAll);
            this.miPrintSum.MenuItems.Add(this.miPrintSumSel);
            this.miPrintSum.Text = "Podsumowanie";
            // 
            // miPrintSumAll
            // 
            this.miPrintSumAll.Text = "Wszystkie";
            this.miPrintSumAll.Click += new System.EventHandler(this.miPrintSumAll_Click);
            // 
            // miPrintSumSel
            // 
            this.miPrintSumSel.Text = "Wybrany";
            this.miPrintSumSel.Click += new System.EventHandler(this.miPrintSumSel_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.MenuItems.Add(this.miPrintNotesAll);
            this.menuItem4.MenuItems.Add(this.miPrintNotesSel);
            this.menuItem4.Text = "Raptularz";
            // 
            // miPrintNotesAll
            // 
            this.miPrintNotesAll.Text = "Wszystkie";
            this.miPrintNotesAll.Click += new System.EventHandler(this.miPrintNotesAll_Click);
            // 
            // miPrintNotesSel
            // 
            this.miPrintNotesSel.Text = "Wybrany";
            this.miPrintNotesSel.Click += new System.EventHandler(this.miPrintNotesSel_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Text = "-";
            // 
            // menuItem6
            // 
            this.menuItem6.Text = "Ustaw drukarkę";
            this.menuItem6.Click += new System.EventHandler(this.miPrintSettings_Click);
            // 
            // cmdConfig
            // 
            this.cmdConfig.Text = "Konfiguracja";
            // 
            // cmdAbout
            // 
            this.cmdAbout.Text = "O programie";
            this.cmdAbout.Click += new System.EventHandler(this.cmdAbout_Click);
            // 
            // cmdPokazBledy
            // 
            this.cmdPokazBledy.Dock = System.Windows.Forms.DockStyle.Left;
            this.cmdPokazBledy.Location = new System.Drawing.Point(140, 0);
            this.cmdPokazBledy.Name = "cmdPokazBledy";
            this.cmdPokazBledy.PressedBackColor = System.Drawing.Color.White;
            this.cmdPokazBledy.PressedBorderColor = System.Drawing.Color.Black;
            this.cmdPokazBledy.Size = new System.Drawing.Size(40, 30);
            this.cmdPokazBledy.TabIndex = 5;
            // 
            // cmdKorygujAdres
            // 
            this.cmdKorygujAdres.Dock = System.Windows.Forms.DockStyle.Left;
            this.cmdKorygujAdres.Location = new System.Drawing.Point(100, 0);
            this.cmdKorygujAdres.Name = "cmdKorygujAdres";
            this.cmdKorygujAdres.PressedBackColor = System.Drawing.Color.White;
            this.cmdKorygujAdres.PressedBorderColor = System.Drawing.Color.Black;
            this.cmdKorygujAdres.Size = new System.Drawing.Size(40, 30);
            this.cmdKorygujAdres.TabIndex = 4;
            // 
            // cmdZapiszSztuki
            // 
            this.cmdZapiszSztuki.Dock = System.Windows.Forms.DockStyle.Left;
            this.cmdZapiszSztuki.Location = new System.Drawing.Point(60, 0);
            this.cmdZapiszSztuki.Name = "cmdZapiszSztuki";
            this.cmdZapiszSztuki.PressedBackColor = System.Drawing.Color.White;
            this.cmdZapiszSztuki.PressedBorderColor = System.Drawing.Color.Black;
            this.cmdZapiszSztuki.Size = new System.Drawing.Size(40, 30);
            this.cmdZapiszSztuki.TabIndex = 2;
            // 
            // cmdNext
            // 
            this.cmdNext.Dock = System.Windows.Forms.DockStyle.Left;
            this.cmdNext.Location = new System.Drawing.Point(30, 0);
            this.cmdNext.Name = "cmdNext";
            this.cmdNext.PressedBackColor = System.Drawing.Color.White;
            this.cmdNext.PressedBorderColor = System.Drawing.Color.Black;
            this.cmdNext.Size = new System.Drawing.Size(30, 30);
            this.cmdNext.TabIndex = 1;
            // 
            // cmdPrev
            // 
            this.cmdPrev.Dock = System.Windows.Forms.DockStyle.Left;
            this.cmdPrev.Location = new System.Drawing.Point(0, 0);
            this.cmdPrev.Name = "cmdPrev";
            this.cmdPrev.PressedBackColor = System.Drawing.Color.White;
            this.cmdPrev.PressedBorderColor = System.Drawing.Color.Black;
            this.cmdPrev.Size = new System.Drawing.Size(30, 30);
            this.cmdPrev.TabIndex = 0;
            this.cmdPrev.TextAlignment = Resco.Controls.OutlookControls.Alignment.BottomCenter;
            // 
            // panelNav
            // 
            this.panelNav.BackColor = System.Drawing.SystemColors.Control;
            this.panelNav.Controls.Add(this.cmdPokazBledy);
            this.panelNav.Controls.Add(this.cmdKorygujAdres);
            this.panelNav.Controls.Add(this.cmdZapiszSztuki);
            this.panelNav.Controls.Add(this.cmdNext);
            this.panelNav.Controls.Add(this.cmdPrev);
            this.panelNav.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelNav.Location = new System.Drawing.Point(0, 238);
            this.panelNav.Name = "panelNav";
            this.panelNav.Size = new System.Drawing.Size(240, 30);
            this.panelNav.Visible = false;
            // 
            // notifyZapisDB
            // 
            this.notifyZapisDB.BackColor = System.Drawing.SystemColors.Info;
            this.notifyZapisDB.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.notifyZapisDB.Caption = "Zapis do bazy ...";
            this.notifyZapisDB.Location = new System.Drawing.Point(41, 101);
            this.notifyZapisDB.Name = "notifyZapisDB";
            this.notifyZapisDB.Size = new System.Drawing.Size(150, 29);
            this.notifyZapisDB.TabIndex = 5;
            this.notifyZapisDB.Visible = false;
            // 
            // toolTip
            // 
            this.toolTip.ForeColor = System.Drawing.SystemColors.InfoText;
            this.toolTip.GradientBackColor = new Resco.Controls.OutlookControls.GradientColor(System.Drawing.Color.Transparent, System.Drawing.Color.Transparent, Resco.Controls.OutlookControls.FillDirection.Horizontal);
            this.toolTip.Location = new System.Drawing.Point(41, 136);
            this.toolTip.Name = "toolTip";
            this.toolTip.Size = new System.Drawing.Size(150, 24);
            this.toolTip.TabIndex = 7;
            this.toolTip.Text = "toolTip";
            this.toolTip.Visible = false;
            // 
            // panGrid
            // 
            this.panGrid.Controls.Add(this.gridMain);
            this.panGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panGrid.Location = new System.Drawing.Point(0, 0);
            this.panGrid.Name = "panGrid";
            this.panGrid.Size = new System.Drawing.Size(240, 238);
            // 
            // gridMain
            // 
            this.gridMain.AutoScroll = true;
            this.gridMain.BackColor = System.Drawing.Color.White;
            this.gridMain.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.gridMain.ContextMenu = this.mnuGridMenu;
            this.gridMain.DataRows.Clear();
            this.gridMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridMain.HeaderRow = new Resco.Controls.AdvancedList.HeaderRow(0, new string[] { resources.GetString("gridMain.HeaderRow") });
            this.gridMain.Location = new System.Drawing.Point(0, 0);
            this.gridMain.Name = "gridMain";
            this.gridMain.SelectedTemplateIndex = 1;
            this.gridMain.ShowHeader = true;
            this.gridMain.Size = new System.Drawing.Size(240, 238);
            this.gridMain.TabIndex = 0;
            this.gridMain.Templates.Add(this.RowTemplateValid);
            this.gridMain.Templates.Add(this.RowTemplateNotValid);
            this.gridMain.Templates.Add(this.RowTemplateSelectedValid);
            this.gridMain.Templates.Add(this.RowTemplateSelectedNotValid);
            this.gridMain.Templates.Add(this.HeaderRowTemplate);
            this.gridMain.Templates.Add(this.FooterRowTemplate);
            this.gridMain.Templates.Add(this.RowTemplateDBInserted);
            this.gridMain.Templates.Add(this.RowTemplateSelectedDBInserted);
            this.gridMain.ValidateData += new Resco.Controls.AdvancedList.ValidateDataEventHandler(this.gridMain_ValidateData);
            // 
            // RowTemplateValid
            // 
            this.RowTemplateValid.CellTemplates.Add(this.textCell1);
            this.RowTemplateValid.CellTemplates.Add(this.textCell2);
            this.RowTemplateValid.CellTemplates.Add(this.textCell3);
            this.RowTemplateValid.CellTemplates.Add(this.textCell4);
            this.RowTemplateValid.CellTemplates.Add(this.textCell5);
            this.RowTemplateValid.CellTemplates.Add(this.textCell6);
            this.RowTemplateValid.CellTemplates.Add(this.textCell7);
            this.RowTemplateValid.CellTemplates.Add(this.textCell8);
            this.RowTemplateValid.CellTemplates.Add(this.textCell9);
            this.RowTemplateValid.CellTemplates.Add(this.textCell10);
            this.RowTemplateValid.CellTemplates.Add(this.textCell11);
            this.RowTemplateValid.Name = "RowTemplateValid";
            // 
            // textCell1
            // 
            this.textCell1.Alignment = Resco.Controls.AdvancedList.Alignment.MiddleLeft;
            this.textCell1.BackColor = System.Drawing.Color.LightGray;
            this.textCell1.CellSource.ColumnName = "adres_lesny";
            this.textCell1.DesignName = "textCell1";
            this.textCell1.Location = new System.Drawing.Point(0, 0);
            this.textCell1.Name = "Cell_adres_lesny";
            this.textCell1.Size = new System.Drawing.Size(62, 16);
            // 
            // textCell2
            // 
            this.textCell2.Alignment = Resco.Controls.AdvancedList.Alignment.MiddleRight;
            this.textCell2.BackColor = System.Drawing.Color.LightGray;
            this.textCell2.CellSource.ColumnName = "sztuk_S";
            this.textCell2.DesignName = "textCell2";
            this.textCell2.Location = new System.Drawing.Point(85, 0);
            this.textCell2.Name = "Cell_sztuk_S";
            this.textCell2.Size = new System.Drawing.Size(30, 16);
            // 
            // textCell3
            // 
            this.textCell3.Alignment = Resco.Controls.AdvancedList.Alignment.MiddleLeft;
            this.textCell3.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.textCell3.CellSource.ColumnName = "raptularz";
            this.textCell3.DesignName = "textCell3";
            this.textCell3.Location = new System.Drawing.Point(117, 0);
            this.textCell3.Name = "Cell_raptularz";
            this.textCell3.Size = new System.Drawing.Size(16, 16);
            // 
            // textCell4
            // 
            this.textCell4.Alignment = Resco.Controls.AdvancedList.Alignment.MiddleRight;
            this.textCell4.CellSource.ColumnName = "sztuk_B";
            this.textCell4.DesignName = "textCell4";
            this.textCell4.Location = new System.Drawing.Point(135, 0);
            this.textCell4.Name = "Cell_sztuk_B";
            this.textCell4.Size = new System.Drawing.Size(30, 16);
            // 
            // textCell5
            // 
            this.textCell5.Alignment = Resco.Controls.AdvancedList.Alignment.MiddleLeft;
            this.textCell5.CellSource.ColumnName = "gr_czyn";
            this.textCell5.DesignName = "textCell5";
            this.textCell5.Location = new System.Drawing.Point(170, 0);
            this.textCell5.Name = "Cell_gr_czyn";
            this.textCell5.Size = new System.Drawing.Size(-1, 16);
            // 
            // textCell6
            // 
            this.textCell6.CellSource.ColumnName = "bledny";
            this.textCell6.DesignName = "textCell6";
            this.textCell6.Location = new System.Drawing.Point(0, 0);
            this.textCell6.Name = "Cell_bledny";
            this.textCell6.Size = new System.Drawing.Size(0, 0);
            // 
            // textCell7
            // 
            this.textCell7.CellSource.ColumnName = "czynnosc";
            this.textCell7.DesignName = "textCell7";
            this.textCell7.Location = new System.Drawing.Point(0, 0);
            this.textCell7.Name = "Cell_czynnosc";
            this.textCell7.Size = new System.Drawing.Size(0, 0);
            // 
            // textCell8
            // 
            this.textCell8.CellSource.ColumnName = "id_obszaru";
            this.textCell8.DesignName = "textCell8";
            this.textCell8.Location = new System.Drawing.Point(0, 0);
            this.textCell8.Name = "Cell_id_obszaru";
            this.textCell8.Size = new System.Drawing.Size(0, 0);
            // 
            // textCell9
            // 
            this.textCell9.CellSource.ColumnName = "nr_raptularza";
            this.textCell9.DesignName = "textCell9";
            this.textCell9.Location = new System.Drawing.Point(0, 0);
            this.textCell9.Name = "Cell_nr_raptularza";
            this.textCell9.Size = new System.Drawing.Size(0, 0);
            // 
            // textCell10
            // 
            this.textCell10.CellSource.ColumnName = "zapisano";
            this.textCell10.DesignName = "textCell10";
            this.textCell10.Location = new System.Drawing.Point(0, 0);
            this.textCell10.Name = "Cell_zapisano";
            this.textCell10.Size = new System.Drawing.Size(0, 0);
            // 
            // textCell11
            // 
            this.textCell11.Alignment = Resco.Controls.AdvancedList.Alignment.MiddleCenter;
            this.textCell11.BackColor = System.Drawing.Color.LightGray;
            this.textCell11.CellSource.ColumnName = "StatusKlupa";
            this.textCell11.DesignName = "textCell11";
            this.textCell11.Location = new System.Drawing.Point(62, 0);
            this.textCell11.Name = "Cell_statusklupa";
            this.textCell11.Size = new System.Drawing.Size(23, 16);
            // 
            // RowTemplateNotValid
            // 
            this.RowTemplateNotValid.ForeColor = System.Drawing.Color.Red;
            this.RowTemplateNotValid.Name = "RowTemplateNotValid";
            // 
            // RowTemplateSelectedValid
            // 
            this.RowTemplateSelectedValid.BackColor = System.Drawing.Color.LightSteelBlue;
            this.RowTemplateSelectedValid.ForeColor = System.Drawing.Color.Black;
            this.RowTemplateSelectedValid.Name = "RowTemplateSelectedValid";
            // 
            // RowTemplateSelectedNotValid
            // 
            this.RowTemplateSelectedNotValid.BackColor = System.Drawing.Color.LightSteelBlue;
            this.RowTemplateSelectedNotValid.ForeColor = System.Drawing.Color.Red;
            this.RowTemplateSelectedNotValid.Name = "RowTemplateSelectedNotValid";
            // 
            // HeaderRowTemplate
            // 
            this.HeaderRowTemplate.BackColor = System.Drawing.Color.Aquamarine;
            this.HeaderRowTemplate.CellTemplates.Add(this.textCell12);
            this.HeaderRowTemplate.CellTemplates.Add(this.textCell13);
            this.HeaderRowTemplate.CellTemplates.Add(this.textCell14);
            this.HeaderRowTemplate.CellTemplates.Add(this.textCell15);
            this.HeaderRowTemplate.CellTemplates.Add(this.textCell16);
            this.HeaderRowTemplate.CellTemplates.Add(this.textCell17);
            this.HeaderRowTemplate.CellTemplates.Add(this.textCell18);
            this.HeaderRowTemplate.CellTemplates.Add(this.textCell19);
            this.HeaderRowTemplate.CellTemplates.Add(this.imageCell1);
            this.HeaderRowTemplate.CellTemplates.Add(this.textCell20);
            this.HeaderRowTemplate.CellTemplates.Add(this.textCell21);
            this.HeaderRowTemplate.Height = 52;
            this.HeaderRowTemplate.Name = "HeaderRowTemplate";
            // 
            // textCell12
            // 
            this.textCell12.Alignment = Resco.Controls.AdvancedList.Alignment.MiddleLeft;
            this.textCell12.CellSource.ConstantData = "Lista szacunków brakarskich";
            this.textCell12.DesignName = "textCell12";
            this.textCell12.Location = new System.Drawing.Point(25, 0);
            this.textCell12.Name = "Cell_gridTitle";
            this.textCell12.Size = new System.Drawing.Size(147, 20);
            // 
            // textCell13
            // 
            this.textCell13.Alignment = Resco.Controls.AdvancedList.Alignment.BottomCenter;
            this.textCell13.BackColor = System.Drawing.Color.LightGray;
            this.textCell13.CellSource.ConstantData = "Średnicomierz";
            this.textCell13.DesignName = "textCell13";
            this.textCell13.Location = new System.Drawing.Point(0, 20);
            this.textCell13.Name = "Cell_gridSubtitleS";
            this.textCell13.Size = new System.Drawing.Size(115, 16);
            // 
            // textCell14
            // 
            this.textCell14.Alignment = Resco.Controls.AdvancedList.Alignment.BottomCenter;
            this.textCell14.BackColor = System.Drawing.Color.White;
            this.textCell14.CellSource.ConstantData = "Baza";
            this.textCell14.DesignName = "textCell14";
            this.textCell14.Location = new System.Drawing.Point(115, 20);
            this.textCell14.Name = "Cell_gridSubtitleB";
            this.textCell14.Size = new System.Drawing.Size(-1, 16);
            // 
            // textCell15
            // 
            this.textCell15.Alignment = Resco.Controls.AdvancedList.Alignment.BottomCenter;
            this.textCell15.BackColor = System.Drawing.Color.Orange;
            this.textCell15.Border = Resco.Controls.AdvancedList.BorderType.Sunken;
            this.textCell15.CellSource.ConstantData = "O/P/W";
            this.textCell15.DesignName = "textCell15";
            this.textCell15.Location = new System.Drawing.Point(0, 36);
            this.textCell15.Name = "Cell_Adres_lesny";
            this.textCell15.Size = new System.Drawing.Size(65, 16);
            // 
            // textCell16
            // 
            this.textCell16.Alignment = Resco.Controls.AdvancedList.Alignment.BottomRight;
            this.textCell16.BackColor = System.Drawing.Color.Orange;
            this.textCell16.Border = Resco.Controls.AdvancedList.BorderType.Sunken;
            this.textCell16.CellSource.ConstantData = "Szt.";
            this.textCell16.DesignName = "textCell16";
            this.textCell16.Location = new System.Drawing.Point(85, 36);
            this.textCell16.Name = "Cell_SztukS";
            this.textCell16.Size = new System.Drawing.Size(30, 16);
            // 
            // textCell17
            // 
            this.textCell17.Alignment = Resco.Controls.AdvancedList.Alignment.BottomCenter;
            this.textCell17.BackColor = System.Drawing.Color.Orange;
            this.textCell17.Border = Resco.Controls.AdvancedList.BorderType.Sunken;
            this.textCell17.CellSource.ConstantData = "R.";
            this.textCell17.DesignName = "textCell17";
            this.textCell17.Location = new System.Drawing.Point(115, 36);
            this.textCell17.Name = "Cell_R";
            this.textCell17.Size = new System.Drawing.Size(20, 16);
            // 
            // textCell18
            // 
            this.textCell18.Alignment = Resco.Controls.AdvancedList.Alignment.BottomRight;
            this.textCell18.BackColor = System.Drawing.Color.Orange;
            this.textCell18.Border = Resco.Controls.AdvancedList.BorderType.Sunken;
            this.textCell18.CellSource.ConstantData = "Szt.";
            this.textCell18.DesignName = "textCell18";
            this.textCell18.Location = new System.Drawing.Point(135, 36);
            this.textCell18.Name = "Cell_SztukB";
            this.textCell18.Size = new System.Drawing.Size(30, 16);
            // 
            // textCell19
            // 
            this.textCell19.Alignment = Resco.Controls.AdvancedList.Alignment.BottomCenter;
            this.textCell19.BackColor = System.Drawing.Color.Orange;
            this.textCell19.Border = Resco.Controls.AdvancedList.BorderType.Sunken;
            this.textCell19.CellSource.ConstantData = "Gr czyn.";
            this.textCell19.DesignName = "textCell19";
            this.textCell19.Location = new System.Drawing.Point(165, 36);
            this.textCell19.Name = "Cell_Gr_czyn";
            this.textCell19.Size = new System.Drawing.Size(-1, 16);
            // 
            // imageCell1
            // 
            this.imageCell1.Alignment = Resco.Controls.AdvancedList.Alignment.MiddleLeft;
            this.imageCell1.AutoTransparent = true;
            this.imageCell1.BackColor = System.Drawing.Color.Aquamarine;
            this.imageCell1.CellSource.ConstantData = "0";
            this.imageCell1.DesignName = "imageCell1";
            this.imageCell1.ForeColor = System.Drawing.Color.DarkGray;
            this.imageCell1.ImageIndex = 0;
            this.imageCell1.ImageList = this.imageListGrid;
            this.imageCell1.Location = new System.Drawing.Point(3, 2);
            this.imageCell1.Name = "Cell_titleIcon";
            this.imageCell1.Size = new System.Drawing.Size(16, 16);
            this.imageCell1.TransparentColor = System.Drawing.Color.DarkGray;
            // 
            // textCell20
            // 
            this.textCell20.Alignment = Resco.Controls.AdvancedList.Alignment.MiddleLeft;
            this.textCell20.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.textCell20.CellSource.ConstantData = "";
            this.textCell20.DesignName = "textCell20";
            this.textCell20.ForeColor = System.Drawing.Color.White;
            this.textCell20.Location = new System.Drawing.Point(177, 0);
            this.textCell20.Name = "Cell_titleRokRaptularzy";
            this.textCell20.Size = new System.Drawing.Size(-1, 20);
            // 
            // textCell21
            // 
            this.textCell21.Alignment = Resco.Controls.AdvancedList.Alignment.BottomCenter;
            this.textCell21.BackColor = System.Drawing.Color.Orange;
            this.textCell21.Border = Resco.Controls.AdvancedList.BorderType.Sunken;
            this.textCell21.CellSource.ConstantData = "Gr";
            this.textCell21.DesignName = "textCell21";
            this.textCell21.Location = new System.Drawing.Point(64, 36);
            this.textCell21.Name = "Cell_Gr";
            this.textCell21.Size = new System.Drawing.Size(21, 16);
            // 
            // FooterRowTemplate
            // 
            this.FooterRowTemplate.BackColor = System.Drawing.Color.DarkGray;
            this.FooterRowTemplate.CellTemplates.Add(this.textCell22);
            this.FooterRowTemplate.CellTemplates.Add(this.textCell23);
            this.FooterRowTemplate.CellTemplates.Add(this.textCell24);
            this.FooterRowTemplate.CellTemplates.Add(this.textCell25);
            this.FooterRowTemplate.CellTemplates.Add(this.textCell26);
            this.FooterRowTemplate.Name = "FooterRowTemplate";
            // 
            // textCell22
            // 
            this.textCell22.DesignName = "textCell22";
            this.textCell22.Location = new System.Drawing.Point(0, 0);
            this.textCell22.Name = "Cell_footer_obszar";
            this.textCell22.Size = new System.Drawing.Size(115, 16);
            // 
            // textCell23
            // 
            this.textCell23.CellSource.ConstantData = "Gat";
            this.textCell23.DesignName = "textCell23";
            this.textCell23.ForeColor = System.Drawing.Color.Red;
            this.textCell23.Location = new System.Drawing.Point(115, 0);
            this.textCell23.Name = "Cell_footer_gatC";
            this.textCell23.Size = new System.Drawing.Size(30, 16);
            // 
            // textCell24
            // 
            this.textCell24.DesignName = "textCell24";
            this.textCell24.Location = new System.Drawing.Point(145, 0);
            this.textCell24.Name = "Cell_footer_gat";
            this.textCell24.Size = new System.Drawing.Size(30, 16);
            // 
            // textCell25
            // 
            this.textCell25.CellSource.ConstantData = "Piers";
            this.textCell25.DesignName = "textCell25";
            this.textCell25.ForeColor = System.Drawing.Color.Red;
            this.textCell25.Location = new System.Drawing.Point(175, 0);
            this.textCell25.Name = "Cell_footer_piersC";
            this.textCell25.Size = new System.Drawing.Size(30, 16);
            // 
            // textCell26
            // 
            this.textCell26.DesignName = "textCell26";
            this.textCell26.Location = new System.Drawing.Point(205, 0);
            this.textCell26.Name = "Cell_footer_piers";
            this.textCell26.Size = new System.Drawing.Size(-1, 16);
            // 
            // RowTemplateDBInserted
            // 
            this.RowTemplateDBInserted.ForeColor = System.Drawing.Color.DarkGray;
            this.RowTemplateDBInserted.Name = "RowTemplateDBInserted";
            // 
            // RowTemplateSelectedDBInserted
            // 
            this.RowTemplateSelectedDBInserted.BackColor = System.Drawing.Color.LightSteelBlue;
            this.RowTemplateSelectedDBInserted.ForeColor = System.Drawing.Color.DarkGray;
            this.RowTemplateSelectedDBInserted.Name = "RowTemplateSelectedDBInserted";
            // 
            // frmSzacunki
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(240, 268);
            this.Controls.Add(this.panGrid);
            this.Controls.Add(this.toolTip);
            this.Controls.Add(this.notifyZapisDB);
            this.Controls.Add(this.panelNav);
            this.KeyPreview = true;
            this.Menu = this.mainMenu;
            this.Name = "frmSzacunki";
            ((System.ComponentModel.ISupportInitialize)(this.cmdPokazBledy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdKorygujAdres)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdZapiszSztuki)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdNext)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdPrev)).EndInit();
            this.panelNav.ResumeLayout(false);
            this.panGrid.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion


    }
}
