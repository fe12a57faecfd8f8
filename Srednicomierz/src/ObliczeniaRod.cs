/*
 * Turns caliper measurements of harvested timber into rows matched against plan positions from the
 * database, checks each measured piece for errors, and saves chosen rows back as database records.
 * DajRodLista is the entry point: Init resets the shared lists, GetCaliperData reads areas and
 * records from the Caliper into areas and pieces with their error lists, DajRodKlupa groups the
 * pieces per area, DajRodBaza loads plan rows, and three matching passes join the two. Change
 * events on pieces and rows keep the error flags of rows and areas in step. KorygujAdresLesny
 * moves pieces to another address, UtworzPlikHTMLBledow writes their errors to an HTML file, and
 * DodajSztuki writes the pieces of one area inside a transaction, computes their volume with the
 * Masa methods, then removes them from the caliper and the lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using System.Windows.Forms;
using Resco.Controls.AdvancedList;
using Resco.Controls.OutlookControls;
using log4net;
using Rejestrator;
using Srednicomierz.Bledy.BledyRod;
using Srednicomierz.Bledy;
using Srednicomierz.ROD;

namespace Srednicomierz
{
    /// <summary>
    /// Holds all lists as instance state, so every public method works on what the latest
    /// DajRodLista call built; the lists stay null until DajRodLista runs.
    /// </summary>
    public class ObliczeniaRod
    {
        private readonly ILog _log = LogManager.GetLogger(typeof(DataAccessPolicy));
        /// <summary>
        /// Areas, one per address and status pair, each with its own Oid; pieces and rows point to
        /// an area through that Oid.
        /// </summary>
        private List<ObszarRod> _lstRodObszar;
        /// <summary>
        /// Measured pieces; its change event feeds the error flags of rows and areas.
        /// </summary>
        private LstRodPiersnica _lstRodPiersnica;
        /// <summary>
        /// Pieces grouped per area by DajRodKlupa, with their count.
        /// </summary>
        private List<RodKlupa> _lstRodKlupa;
        /// <summary>
        /// Plan positions read from the database by DajRodBaza.
        /// </summary>
        private List<RodBaza> _lstRodBaza;
        /// <summary>
        /// Result rows of DajRodLista: grouped pieces joined with plan positions.
        /// </summary>
        private List<RodLista> _lstRodLista;
        /// <summary>
        /// In the shown code this list is only created and cleared.
        /// </summary>
        private List<string> _lstZapisanePozycjePlanu;
        public Caliper SrednicomierzCaliper;
        /// <summary>
        /// Replaced by a new proxy at the start of each DodajSztuki call, so the transaction always
        /// runs on a fresh proxy.
        /// </summary>
        private RejestratorProxy proxy;
        /// <summary>
        /// When false, Init resets nothing and every list keeps the content of the previous call.
        /// </summary>
        public bool ClearData { get; set; }

        public ObliczeniaRod()
        {
            // Defaults to a full reset on each DajRodLista call.
            ClearData = true;
            proxy = new RejestratorProxy();
            SrednicomierzCaliper = new Caliper();
        }


        #region Publiczne Metody
        public List<RodLista> ListaRod
        {
            get { return _lstRodLista; }
        }

        public LstRodPiersnica ListaPiersnic
        {
            get { return _lstRodPiersnica; }
        }

        #endregion

        #region Prywatne Metody

        /// <summary>
        /// Resets the lists an operation rebuilds. Result and plan lists are renewed for every
        /// operation; areas, pieces and saved positions only for OdbieranieDanych, and the grouped
        /// list also for KorygowanieAdresuLesnego. OdswiezDaneZBazy keeps areas, pieces and the
        /// grouped list, so it relies on an earlier OdbieranieDanych call having built them.
        /// </summary>
        private void Init(enumOperacjaRod operacja)
        {
            if (!ClearData) return;

            Clear(operacja);

            _lstRodLista = new List<RodLista>();
            _lstRodBaza = new List<RodBaza>();

            switch (operacja)
            {
                case enumOperacjaRod.OdbieranieDanych:
                    _lstRodObszar = new List<ObszarRod>();
                    _lstRodPiersnica = new LstRodPiersnica();
                    // Subscribed on the fresh list only; the old list was dropped by Clear, so
                    // handlers never stack up on one list.
                    _lstRodPiersnica.UpdateHadleChanged += _lstRodPiersnica_UpdateHadleChanged;
                    _lstRodKlupa = new List<RodKlupa>();
                    _lstZapisanePozycjePlanu = new List<string>();
                    break;
                case enumOperacjaRod.KorygowanieAdresuLesnego:
                    _lstRodKlupa = new List<RodKlupa>();
                    break;
            }
        }

        /// <summary>
        /// Recomputes the flags of one Oid from scratch: a flag is set if any piece of that Oid has
        /// it. Example: pieces with (Bledny false, BlednyKjw true) and (true, false) give both
        /// flags true on every row of the Oid, and the area is marked faulty because either flag is
        /// set.
        /// </summary>
        private void _lstRodPiersnica_UpdateHadleChanged(object sender, UpdatePiersnicaRodEventArgs updatePiersnicaRodEventArgs)
        {
            bool bledy = false;
            bool bledyKjw = false;
            int oid = updatePiersnicaRodEventArgs.Oid;
            List<RodLista> lst = _lstRodLista.Where(p => p.Oid == oid).ToList();
            List<PiersnicaRod> pierList = _lstRodPiersnica.Where(p => p.Oid == oid).ToList();

            foreach (PiersnicaRod wp in pierList)
            {
                bledy = bledy || wp.Bledny;
                bledyKjw = bledyKjw || wp.BlednyKjw;
            }

            foreach (RodLista ob in lst)
            {
                ob.Bledny = bledy;
                ob.BlednyKjw = bledyKjw;
            }

            {
                var lstObszar = _lstRodObszar.Where(o => o.Oid == oid).ToList();
                foreach (var obszar in lstObszar)
                {
                    obszar.Bledny = bledy || bledyKjw;
                }
            }
        }

        /// <summary>
        /// A row with a direction of income takes that error off the pieces of its Oid; their
        /// change handler then sets the flags of the rows and the area.
        /// </summary>
        private void RodLista_UpdateHadleChanged(object sender, UpdatePiersnicaRodEventArgs updatePiersnicaRodEventArgs)
        {
            // The sender must be a RodLista, or the cast throws. A row with no direction leaves
            // the errors as they are.
            if (string.IsNullOrEmpty(((RodLista)sender).KierPrzychodu))
                return;

            foreach (PiersnicaRod piersnicaRod in _lstRodPiersnica.Where(p => p.Oid == updatePiersnicaRodEventArgs.Oid).ToList())
            {
                // Removes only the first direction error of each piece;
                // GetCaliperDataByHarvestedArea adds exactly one per piece.
                BladBase blad = piersnicaRod.Bledy.FirstOrDefault(b => b is BladKierunekPrzychodu);
                if (blad != null)
                    piersnicaRod.Bledy.Remove(blad);
            }
        }

        /// <summary>
        /// Empties and drops the lists of the given operation, in the same split as Init. Lists are
        /// cleared before being dropped, so any other holder of the same list object sees it empty
        /// too.
        /// </summary>
        private void Clear(enumOperacjaRod operacja)
        {
            if (_lstRodLista != null)
                _lstRodLista.Clear();
            _lstRodLista = null;
            if (_lstRodBaza != null)
                _lstRodBaza.Clear();
            _lstRodBaza = null;

            switch (operacja)
            {
                case enumOperacjaRod.OdbieranieDanych:
                    if (_lstRodObszar != null)
                    {
                        _lstRodObszar.Clear();
                        _lstRodObszar = null;
                    }
                    if (_lstRodPiersnica != null)
                    {
                        _lstRodPiersnica.Clear();
                        _lstRodPiersnica = null;
                    }
                    if (_lstRodKlupa != null)
                    {
                        _lstRodKlupa.Clear();
                        _lstRodKlupa = null;
                    }
                    if (_lstZapisanePozycjePlanu != null)
                    {
                        _lstZapisanePozycjePlanu.Clear();
                        _lstZapisanePozycjePlanu = null;
                    }
                    break;
                case enumOperacjaRod.KorygowanieAdresuLesnego:
                    if (_lstRodKlupa != null)
                    {
                        _lstRodKlupa.Clear();
                        _lstRodKlupa = null;
                    }
                    break;
            }

        }

        /// <summary>
        /// Finds the first area with the given address and status. When there is none, the ref
        /// argument keeps the value it came in with, so callers must not read it unless the method
        /// returned true.
        /// </summary>
        private bool ObszarExists(string adresLesny,ref ObszarRod obszar,StandingTreesStatus status)
        {
            List<ObszarRod> lstObszar = _lstRodObszar.Where(f => f.AdresLesny == adresLesny && f.RP == status).ToList();

            if (lstObszar.Count>0)
            {
                obszar = lstObszar[0];
            }

            return lstObszar.Count > 0;
        }

        private void GetCaliperData()
        {
            string adresLesny = null;

            // Each harvested area from the caliper becomes a call to
            // GetCaliperDataByHarvestedArea. The article table is read once and shared by all of
            // them.
            var lst = SrednicomierzCaliper.GetHarvestedAreaList();
            List<Artykul> lstArtykuly = PobierzArtykuly();

            foreach (AreaHarvested area in lst)
            {
                adresLesny = area.Name;
                if (adresLesny != null)
                {
                    // Splits the caliper name by fixed positions into the database address form: 6
                    // characters, dash, 4 characters, dash, the rest. Example: "12    a   01"
                    // becomes "12    -a   -01". A name shorter than 12 characters makes Substring
                    // throw.
                    adresLesny = adresLesny.Substring(0, 6).Trim().PadRight(6, ' ') + "-" + adresLesny.Substring(6, 4).Trim().PadRight(4, ' ') + "-" + adresLesny.Substring(10, 2).Trim();
                }
                GetCaliperDataByHarvestedArea(adresLesny, SrednicomierzCaliper, area.Id,lstArtykuly);
            }

            lst.Clear();
            lst = null;
        }

        /// <summary>
        /// Converts each row of the article table with Artykul.FromDataRow. An empty table gives an
        /// empty list, and then no piece gets an article.
        /// </summary>
        private List<Artykul> PobierzArtykuly()
        {
            DataTable tbl = proxy.GetArticlesTable();
            List<Artykul> lst = new List<Artykul>();

            foreach (DataRow row in tbl.Rows)
            {
                lst.Add(Artykul.FromDataRow(row));
            }

            return lst;
        }

        /// <summary>
        /// Builds one piece per caliper record with the list of errors found for it, and finds or
        /// creates its area. Areas are keyed by address and status, so records of one address with
        /// different statuses land in separate areas.
        /// </summary>
        private void GetCaliperDataByHarvestedArea(string adresLesny, Caliper caliper, uint id,List<Artykul> lstArtykuly)
        {
            ObszarRod obszarRod = null;
            // Read once per area. A null value means there is no default performer, and every
            // piece then gets BladBrakDomyslnegoWykonawcy.
            var set = PomiaryRod.Dictionary.InitDic.IdWykonawcy();
            StandingTreesStatus status;
            var lstRecords = caliper.GetHarvestedRecords(id);


            foreach (RecordHarvested record in lstRecords)
            {
                string rdznas = record.Assortment;
                string gatunek = record.Species;
                int dlugoscF = record.Len;
                int wysokosc = record.Diameter1;
                int szerokosc = record.Diameter2;
                string dia = record.Dia;
                string damage = record.Damage;
                int bark = record.Bark;
                int quantity = record.Quantity;
                string comment = record.Comment;
                int oid = record.Id;

                // The status travels as a number or name and is matched to the enum by name,
                // ignoring case. An unknown value throws and stops the whole area, because this
                // line is outside the try.
                status = (StandingTreesStatus)Enum.Parse(typeof(StandingTreesStatus), record.Status.ToString(), true);

                var lstBledy = new List<BladBase>();
                var s = rdznas.Trim().ToLower();
                BladBrakRodzajuSrednicy brs = new BladBrakRodzajuSrednicy(adresLesny, gatunek, oid.ToString(), status);

                // A missing diameter kind is an error only for W assortments and S3B, S10 and S11.
                // For these the kind decides how the diameter is read later.
                if (dia == string.Empty)
                {
                    if (s.StartsWith("w") || s == "s3b" || s == "s10" || s =="s11")
                    {
                        lstBledy.Add(brs);
                    }
                }

                List<Artykul> lstAtr = new List<Artykul>();
                

                // Any exception from the checks is only shown to the user. The piece is still
                // stored with the errors collected up to that point, and with no article if
                // DajArtykul did not run.
                try
                {
                    //sortymenty
                    BladSortyment bsort;
                    BladAdres badres;

                    bsort = SprawdzSortyment(record, adresLesny, status);

                    if (bsort != null)
                    {
                        lstBledy.Add(bsort);
                    }


                    badres = SprawdzAdres(record, adresLesny, status);

                    if (badres != null)
                    {
                        lstBledy.Add(badres);
                    }

                    // Every piece starts with a direction-of-income error.
                    // RodLista_UpdateHadleChanged removes it once its row has a direction.
                    BladKierunekPrzychodu bkpr = new BladKierunekPrzychodu(adresLesny, gatunek, Convert.ToString(oid),status);

                    lstBledy.Add(bkpr);

                    // A damage code is required only for PTP, PTW and PR statuses; the value
                    // "brak" counts as missing.
                    if (status == StandingTreesStatus.PTP || status == StandingTreesStatus.PTW || status == StandingTreesStatus.PR)
                    {
                        if (damage.ToLower() == "brak")
                        {
                            BladKodUszkodzenia bud = new BladKodUszkodzenia(adresLesny, gatunek, Convert.ToString(oid), status);

                            lstBledy.Add(bud);
                        }
                    }

                    if (set == null)
                    {
                        BladBrakDomyslnegoWykonawcy byw;
                        byw = new BladBrakDomyslnegoWykonawcy(adresLesny,gatunek,Convert.ToString(oid),status);
                        lstBledy.Add(byw);
                    }

                    lstAtr = DajArtykul(record, lstArtykuly);

                    // Several matching articles are an error. Exactly one is chosen below, and
                    // none leaves the article empty with no error.
                    if (lstAtr.Count > 1)
                    {
                        lstBledy.Add(new BladArtykul(adresLesny,record.Species,record.Id.ToString(),status));   
                    }

                }
                catch (Exception ex)
                {
                    Resco.Controls.MessageBox.MessageBoxEx.Show("Wystąpił błąd przy próbie sprawdzenia poprawności rekordu. " + ex.Message);
                }

                if (!ObszarExists(adresLesny, ref obszarRod,status))
                {
                    obszarRod = new ObszarRod(adresLesny, status);
                    _lstRodObszar.Add(obszarRod);
                }
                // Set per record, so the last record of an area decides the flag. Unless the
                // checks throw before it, the list holds at least the direction error, so a new
                // area starts out as faulty.
                obszarRod.Bledny = lstBledy.Count != 0;

                Artykul artykul = null;

                if (lstAtr.Count == 1)
                {
                    artykul = lstAtr[0];
                }

                var piersnicaRod = new PiersnicaRod(ref obszarRod, rdznas, gatunek, dlugoscF, wysokosc, szerokosc, dia, lstBledy, oid, status, obszarRod.Oid, damage, bark, quantity, comment, set, false, lstAtr, artykul);

                _lstRodPiersnica.Add(piersnicaRod);
                
                lstBledy.Clear();
                lstBledy = null;
            }
            lstRecords.Clear();
        }

        /// <summary>
        /// An article matches when its species, assortment name and bark value equal the record's,
        /// and the record length lies within DlugoscMin and DlugoscMax, both bounds included.
        /// </summary>
        private List<Artykul> DajArtykul(RecordHarvested record , List<Artykul> lstArtykuly)
        {
            List<Artykul> lst = new List<Artykul>();

            for (int i = 0; i < lstArtykuly.Count; i++)
            {
                Artykul artykul = lstArtykuly[i];

                if (artykul.KodGatunku == record.Species  && artykul.SortymentNazwa == record.Assortment && artykul.Korowanie == record.Bark && record.Len <= artykul.DlugoscMax && record.Len >= artykul.DlugoscMin)
                {
                    lst.Add(artykul);
                }
            }

            return lst;
        }

        /// <summary>
        /// Returns the assortment error only when one of its checks fails, otherwise null.
        /// Assortment codes not handled by UtworzBlad are not checked at all. A diameter kind that
        /// is not an enum name makes Enum.Parse throw, and the caller catches that.
        /// </summary>
        private BladSortyment SprawdzSortyment(RecordHarvested record,string adresLesny,StandingTreesStatus status)
        {
            RodzajSrednicy rodzajSrednicy;
            
            if (record.Dia.Trim() == string.Empty)
            {
                rodzajSrednicy = RodzajSrednicy.BRAK;
            }
            else
            {
                rodzajSrednicy = (RodzajSrednicy)Enum.Parse(typeof(RodzajSrednicy), record.Dia.Trim(), true);
            }

            BladSortyment bladSortyment = UtworzBlad(record,adresLesny,status, rodzajSrednicy);

            if (bladSortyment == null)
            {
                return null;
            }
            
            int wysokoscCzyLewa = record.Diameter2;
            
            // For W assortments, S10 and S3B the height check reads Diameter1, the same value as
            // the width check; other assortments use Diameter2.
            if (record.Assortment.ToLower().StartsWith("w") || record.Assortment.ToLower()== "s10"  || record.Assortment.ToLower() == "s3b")
            {
                wysokoscCzyLewa = record.Diameter1;
            }


            if (!bladSortyment.SprawdzDlugosc(record.Len) ||!bladSortyment.SprawdzSzerokosc(record.Diameter1) || !bladSortyment.SprawdzWysokoscSrednica(wysokoscCzyLewa) || !bladSortyment.SprawdzRodzajSrednicy(rodzajSrednicy))
            {
                return bladSortyment;
            }

            return null;
        }

        /// <summary>
        /// Returns the address error only when its own check fails, otherwise null.
        /// </summary>
        private BladAdres SprawdzAdres(RecordHarvested record, string adresLesny, StandingTreesStatus status)
        {
            BladAdres ba = new BladAdres(adresLesny, record.Species, record.Id.ToString(), status);

            if (!ba.SprawdzAdres())
            {
                return ba;
            }

            return null;
        }

        /// <summary>
        /// Picks the assortment error class by exact, case-sensitive code; unknown codes give null.
        /// The species kind 0 counts as coniferous for the W classes, and S10 and S3B also get the
        /// diameter kind.
        /// </summary>
        private BladSortyment UtworzBlad(RecordHarvested record, string adresLesny,StandingTreesStatus status,RodzajSrednicy rd)
        {
            string id = record.Id.ToString();

            bool iglasty = false;

            GatunekDic gd = new GatunekDic();

            gd.Id(record.Species);

            if (gd.Rodzaj == 0)
            {
                iglasty = true;
            }

            gd = null;

            switch (record.Assortment)
            {
                case "KO/KP":
                    return new BladSortymentKOKP(adresLesny,record.Species,id,status);
                case "M1":
                    return new BladSortymentM1(adresLesny, record.Species, id, status);
                case "M2":
                    return new BladSortymentM2(adresLesny, record.Species, id, status);
                case "S10":
                    return new BladSortymentS10(adresLesny, record.Species, id, status,rd);
                case "S11":
                    return new BladSortymentS11(adresLesny, record.Species, id, status);
                case "S2A":
                    return new BladSortymentS2a(adresLesny, record.Species, id, status);
                case "S2B":
                    return new BladSortymentS2b(adresLesny, record.Species, id, status);
                case "S3A":
                    return new BladSortymentS3a(adresLesny, record.Species, id, status);
                case "S3B":
                    return new BladSortymentS3b(adresLesny, record.Species, id, status,rd);
                case "S4":
                    return new BladSortymentS4(adresLesny, record.Species, id, status);
                // WA0, WB0, WC0 and WD share one check, and WA1 and WB1 share another.
                case "WA0":
                    return new BladSortymentW0(adresLesny, record.Species, id, status, record.Len,iglasty);
                case "WB0":
                    return new BladSortymentW0(adresLesny, record.Species, id, status, record.Len, iglasty);
                case "WC0":
                    return new BladSortymentW0(adresLesny, record.Species, id, status, record.Len, iglasty);
                case "WD":
                    return new BladSortymentW0(adresLesny, record.Species, id, status, record.Len, iglasty);
                case "WA1":
                    return new BladSortymentW1(adresLesny, record.Species, id, status, record.Len,iglasty);
                case "WB1":
                    return new BladSortymentW1(adresLesny, record.Species, id, status, record.Len,iglasty);
                case "Z0/ZP":
                    return new BladSortymentZOZP(adresLesny, record.Species, id, status);
                case "PM":
                    return new BladSortymentPM(adresLesny, record.Species, id, status);
                case "PW":
                    return new BladSortymentPW(adresLesny, record.Species, id, status);
                case "PP":
                    return new BladSortymentPP(adresLesny, record.Species, id, status);
                case "OW":
                    return new BladSortymentOW(adresLesny, record.Species, id, status);
                case "OS":
                    return new BladSortymentOS(adresLesny, record.Species, id, status);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Empties and drops every list and disposes the caliper. After this call the object cannot
        /// be used again, since any further call reaches a null list or caliper.
        /// </summary>
        public void Dispose()
        {
            if (_lstRodObszar != null)
                _lstRodObszar.Clear();
            if (_lstRodPiersnica != null)
                _lstRodPiersnica.Clear();
            if (_lstRodKlupa != null)
                _lstRodKlupa.Clear();
            if (_lstRodBaza != null)
                _lstRodBaza.Clear();
            if (_lstRodLista != null)
                _lstRodLista.Clear();
            if (_lstZapisanePozycjePlanu != null)
                _lstZapisanePozycjePlanu.Clear();
            _lstRodObszar = null;
            _lstRodPiersnica = null;
            _lstRodKlupa = null;
            _lstRodBaza = null;
            _lstRodLista = null;
            _lstZapisanePozycjePlanu = null;

            SrednicomierzCaliper.Dispose();
            SrednicomierzCaliper = null;
        }


        private bool ExistOnKorLst(List<ObszarRod> obszars, int oid)
        {
            return obszars.Any(obszar => obszar.Oid == oid);
        }

        /// <summary>
        /// Sets the error flag on every area with the given Oid.
        /// </summary>
        private void UstawObszar(int oid,bool bledny)
        {
            foreach (var obszar in _lstRodObszar.Where(obszar => obszar.Oid == oid))
            {
                obszar.Bledny = bledny;
            }
        }

        /// <summary>
        /// Joins pieces with their areas on Oid and counts pieces per key: address, area error
        /// flag, piece status, area status, Oid and saved flag. Pieces that differ in any of these
        /// fall into separate groups. The argument does not change the result.
        /// </summary>
        private List<RodKlupa> DajRodKlupa(enumOperacjaRod wybor)
        {
           var lstKlupa1 = _lstRodPiersnica.Join(_lstRodObszar, p => p.Oid, o => o.Oid, (p, o) => new { p, o }).GroupBy(b => new { b.p.AdresLesny, b.o.Bledny, b.p.StatusRp, b.o.RP, b.o.Oid, b.p.Zapisano}, (b => b.p)) .Select(g => new RodKlupa( g.Key.AdresLesny, g.Count(), g.Key.Bledny , g.Key.StatusRp, g.Key.Oid, g.Key.Zapisano)).ToList();

            _lstRodKlupa = lstKlupa1;

            return lstKlupa1;
        }

        /// <summary>
        /// Builds each plan row's address like GetCaliperData: the division is padded to 6
        /// characters and the subdivision to 4, and a section "0" becomes "00". Example: division
        /// "12", subdivision "a", section "0" give "12    -a   -00". The Gr_czynnosci column is
        /// cast straight to string, so a null value there makes the cast throw.
        /// </summary>
        private List<RodBaza> DajRodBaza(RodBaza wyklucz)
        {
            List<RodBaza> rodLista = new List<RodBaza>();
            RejestratorProxy rej = new RejestratorProxy();
            DataTable tbl = rej.GetRodTable();

            foreach (DataRow row in tbl.Rows)
            {
                string wyd = row["Wydzielenie"].ToString().Trim();

                if (wyd.Length == 1)
                {
                    if (wyd == "0")
                    {
                        wyd = wyd + "0";
                    }
                }
                string adresL = (row["Oddzial"].ToString().Trim()).PadRight(6, ' ') + "-" + (row["Pododdzial"].ToString().Trim()).PadRight(4, ' ') + "-" + wyd;

                RodBaza rod = new RodBaza(
                    row["Nr_poz_planu"].ToString(),
                    adresL,
                    (string)row["Gr_czynnosci"],
                    row["StatusRP"].ToString(),
                    row["St_trudnosci"].ToString(),
                    row["Wspl_zwieksz"].ToString(),
                    row["Kier_przychodu"].ToString()
                );
                rodLista.Add(rod);
            }
            return rodLista;
        }

        /// <summary>
        /// Builds the row list for the chosen operation. Plan rows with a real address are matched
        /// to grouped pieces by address and status. Plan rows whose address is blank ("      -
        /// -00", as built by DajRodBaza) are matched by status only, to pieces that stayed
        /// unmatched. All grouped pieces that are still unmatched also get a row with no plan
        /// position.
        /// </summary>
        public List<RodLista> DajRodLista(enumOperacjaRod operacja, RodBaza wyklucz)
        {
            Init(operacja);

            switch (operacja)
            {
                case enumOperacjaRod.OdbieranieDanych:
                    GetCaliperData();
                    _lstRodKlupa = DajRodKlupa(enumOperacjaRod.OdbieranieDanych);
                    _lstRodBaza = DajRodBaza(null);
                    break;
                case enumOperacjaRod.OdswiezDaneZBazy:
                    _lstRodBaza = DajRodBaza(null);
                    break;
                case enumOperacjaRod.KorygowanieAdresuLesnego:
                    _lstRodKlupa = DajRodKlupa(enumOperacjaRod.KorygowanieAdresuLesnego);
                    _lstRodBaza = DajRodBaza(wyklucz);
                    break;
            }

            // One setting for controls, copied into every row.
            bool kontrola = PomiaryRod.Dictionary.InitDic.Kontrole();

            var lstRodBaza1 = _lstRodBaza.Where(s => s.AdresLesny != "      -    -00").ToList();
            var lstRodBaza0 = _lstRodBaza.Where(s => s.AdresLesny == "      -    -00").ToList();
            // A copy, because DajListaPolaczonychAdresGrupa removes matched pieces from it.
            // _lstRodKlupa itself stays whole.
            var klupaCopy = new List<RodKlupa>(_lstRodKlupa);

            // The order matters: pieces matched here are gone from klupaCopy before the next two
            // passes run.
            List<RodLista> lstRodListaPolaczoneAdresGrupa = DajListaPolaczonychAdresGrupa(lstRodBaza1, ref klupaCopy,kontrola);
            List<RodLista> lstRodListaPolaczonaGrupa = DajListaPolaczonychGrupa(lstRodBaza0, ref klupaCopy,kontrola);
            List<RodLista> lstRodListaNiepolaczone = DajListaNiepolaczonych(lstRodBaza1, ref klupaCopy,kontrola);

            List<RodLista> wynik = new List<RodLista>();

            wynik.AddRange(lstRodListaPolaczoneAdresGrupa);
            wynik.AddRange(lstRodListaPolaczonaGrupa);
            wynik.AddRange(lstRodListaNiepolaczone); 

            // Grouping on all fields drops identical rows. The filter keeps rows whose statuses
            // agree or that have no plan status. Sorting puts rows without errors first, because
            // false sorts before true, then orders by address, activity group and status.
            var lst1 = wynik.GroupBy(s => new { s.Oid, s.NrPozPlanu, s.AdresLesny, s.Sztuk, s.Bledny, s.GrCzyn, s.StatusKlupa, s.Kontrole, s.StTrudnosci, s.WsplZwieksz, s.KierPrzychodu, s.StatusBaza, s.Zapisano }).Where(g => g.Key.StatusKlupa == g.Key.StatusBaza || string.IsNullOrEmpty(g.Key.StatusBaza)).OrderBy(news => news.Key.Bledny).ThenBy(news => news.Key.AdresLesny).ThenBy(news => news.Key.GrCzyn).ThenBy(news => news.Key.StatusKlupa).Select(g => new RodLista( g.Key.Oid,g.Key.NrPozPlanu, g.Key.AdresLesny, g.Key.Sztuk, g.Key.Bledny, g.Key.GrCzyn, g.Key.StatusKlupa,g.Key.Zapisano, g.Key.Kontrole, g.Key.StTrudnosci, g.Key.WsplZwieksz, g.Key.KierPrzychodu, g.Key.StatusBaza)).ToList();

            wynik = lst1;

            switch (operacja)
            {
                case enumOperacjaRod.OdbieranieDanych:
                    break;
                case enumOperacjaRod.OdswiezDaneZBazy:
                    break;
                case enumOperacjaRod.KorygowanieAdresuLesnego:
                    // Carries user settings from the previous rows onto the rebuilt rows before
                    // _lstRodLista is replaced below.
                    CopyParameters(ref wynik);
                    break;
            }

            _lstRodLista = wynik;

            // A direction that a row already has, from its plan position, counts at once.
            foreach (RodLista rodLista in _lstRodLista)
            {
                rodLista.UpdateHadleChanged += RodLista_UpdateHadleChanged;
                RodLista_UpdateHadleChanged(rodLista, new UpdatePiersnicaRodEventArgs(rodLista.Oid));
            }

            return _lstRodLista;
        }

        /// <summary>
        /// Pairs every piece group with every blank-address plan row of equal status, so one group
        /// can give several rows, one per matching plan position.
        /// </summary>
        private List<RodLista> DajListaPolaczonychGrupa(List<RodBaza> baza, ref List<RodKlupa> klupa,bool kontrola)
        {
            var wynik = new List<RodLista>();

            foreach (RodKlupa klupaO in klupa)
            {
                foreach (RodBaza rodBaza in baza)
                {
                    if (klupaO.Status == rodBaza.Status)
                    {
                        wynik.Add(new RodLista(klupaO.Oid, rodBaza.NrPozPlanu, klupaO.AdresLesny, klupaO.Sztuk, klupaO.Bledny, rodBaza.GrCzyn, Convert.ToString(klupaO.Status), klupaO.Zapisano, kontrola, rodBaza.StTrudnosci, rodBaza.WsplZwieksz, rodBaza.KierPrzychodu, Convert.ToString(rodBaza.Status)));
                    }
                }
            }

            return wynik;
        }

        /// <summary>
        /// Gives each remaining group one row with no plan position or plan status. Difficulty,
        /// factor and direction are copied from the first plan row with the same address, or left
        /// empty.
        /// </summary>
        private List<RodLista> DajListaNiepolaczonych(List<RodBaza> baza, ref List<RodKlupa> klupa, bool kontrola)
        {
            var wynik = new List<RodLista>();

            foreach (RodKlupa rodKlupa in klupa)
            {
                RodBaza bazaInfo = null;

                foreach (RodBaza rodBaza in baza)
                {
                    if (rodBaza.AdresLesny == rodKlupa.AdresLesny)
                    {
                        bazaInfo = rodBaza;
                        break;
                    }
                }
                wynik.Add(new RodLista(rodKlupa.Oid, string.Empty, rodKlupa.AdresLesny, rodKlupa.Sztuk, rodKlupa.Bledny, string.Empty, Convert.ToString(rodKlupa.Status), rodKlupa.Zapisano, kontrola, bazaInfo == null ? string.Empty : bazaInfo.StTrudnosci, bazaInfo == null ? string.Empty : bazaInfo.WsplZwieksz, bazaInfo == null ? string.Empty : bazaInfo.KierPrzychodu, string.Empty));
            }
            return wynik;
        }

        /// <summary>
        /// Gives one row for each plan row with the same address and status as a group. Matched
        /// groups are removed from the list afterwards, not during the loop, because removing an
        /// item inside foreach would break the enumeration.
        /// </summary>
        private List<RodLista> DajListaPolaczonychAdresGrupa(List<RodBaza> baza, ref List<RodKlupa> klupa, bool kontrola)
        {
            var wynik = new List<RodLista>();

            var rodKlupasDoUsuniecia = new List<RodKlupa>();

            foreach (RodKlupa rodKlupa in klupa)
            {
                RodBaza bazaInfo = null;

                foreach (RodBaza rodBaza in baza)
                {
                    if (rodKlupa.AdresLesny == rodBaza.AdresLesny && rodKlupa.Status == rodBaza.Status)
                    {
                        bazaInfo = rodBaza;
                        wynik.Add(new RodLista(rodKlupa.Oid, bazaInfo.NrPozPlanu, rodKlupa.AdresLesny, rodKlupa.Sztuk, rodKlupa.Bledny, bazaInfo.GrCzyn, Convert.ToString(rodKlupa.Status), rodKlupa.Zapisano, kontrola, bazaInfo.StTrudnosci, bazaInfo.WsplZwieksz, bazaInfo.KierPrzychodu, Convert.ToString(bazaInfo.Status)));
                        rodKlupasDoUsuniecia.Add(rodKlupa);
                    }
                }
            }

            foreach (RodKlupa rodKlupa in rodKlupasDoUsuniecia)
            {
                klupa.Remove(rodKlupa);
            }
            rodKlupasDoUsuniecia.Clear();
            return wynik;
        }

        /// <summary>
        /// For each old row, copies activity, error flags, direction, controls, difficulty and
        /// factor onto every new row with the same address, plan position and piece status.
        /// </summary>
        private void CopyParameters(ref List<RodLista> lstRod)
        {
            foreach (RodLista rodListaO in _lstRodLista)
            {
                var lstRD = lstRod.Where(p => p.AdresLesny == rodListaO.AdresLesny && p.NrPozPlanu == rodListaO.NrPozPlanu && p.StatusKlupa == rodListaO.StatusKlupa).ToList();
                foreach (var ro in lstRD)
                {
                    ro.Aktywny = rodListaO.Aktywny;
                    ro.Bledny = rodListaO.Bledny;
                    ro.BlednyKjw = rodListaO.BlednyKjw;
                    ro.KierPrzychodu = rodListaO.KierPrzychodu;
                    ro.Kontrole = rodListaO.Kontrole;
                    ro.StTrudnosci = rodListaO.StTrudnosci;
                    ro.WsplZwieksz = rodListaO.WsplZwieksz;
                    ro.Zapisano = ro.Zapisano;
                }
            }
        }

        #endregion

        #region Korygowanie Ads

        /// <summary>
        /// Moves the pieces of one area to a new address. An existing area with the new address and
        /// status is reused, unless its active row is already saved; then a new area is made. The
        /// new area takes over the old area's error flag, the old area is dropped, and each moved
        /// piece loses its address error.
        /// </summary>
        public void KorygujAdresLesny(int oidOld,string adresOld,string adresNew,StandingTreesStatus status,string grCzyn)
        {
            if (adresNew != adresOld)
            {
                int rOid = 0;
                
                var oOld = _lstRodObszar.Where(o => o.Oid == oidOld).FirstOrDefault();


                var oNew = _lstRodObszar.Where(o => o.AdresLesny == adresNew && o.RP == status).FirstOrDefault();

                if (oNew!=null)
                {
                    // Only the first active row of the target area is checked for the saved flag.
                    var lstCop = _lstRodLista.Where(r => r.Oid == oNew.Oid && r.Aktywny).FirstOrDefault();
                    
                    if (lstCop != null)
                    {
                        if (lstCop.Zapisano)
                        {
                            oNew = null;
                        }
                    }
                }
                
                if (oNew != null)
                {
                    rOid = oNew.Oid;
                }

                if (oNew == null)
                {
                    oNew = new ObszarRod(adresNew, status);

                    _lstRodObszar.Add(oNew);
                    rOid = oNew.Oid;
                }

                if (oOld != null)
                {
                    oNew.Bledny = oOld.Bledny;
                }

                // When no old area was found, oOld is null and nothing is removed.
                _lstRodObszar.Remove(oOld);

                PiersnicaRod[] wp = _lstRodPiersnica.Where(p => p.Oid == oidOld).ToArray();

                foreach (PiersnicaRod piersnicaRod in wp)
                {
                    piersnicaRod.AdresLesny = adresNew;
                    piersnicaRod.Oid = rOid;
                    // Only the first address error is removed. The break is needed because
                    // removing from Bledy inside its own foreach would invalidate the enumerator.
                    foreach (BladBase blad in piersnicaRod.Bledy)
                    {
                        if (blad is BladAdres)
                        {
                            piersnicaRod.Bledy.Remove(blad);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the errors of the given areas to a temporary HTML file in UTF-8 and returns its
        /// path, or null when nothing was collected, for example for an empty list. Each Oid must
        /// have an area, or First throws.
        /// </summary>
        public string UtworzPlikHTMLBledow(List<int> oid)
        {
            string fileName = null;

            StringBuilder sbLes = new StringBuilder();
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < oid.Count(); i++)
            {
                var obPier = _lstRodObszar.Where(o => o.Oid == oid[i]).First();
                var piers = _lstRodPiersnica.Where(p => p.Oid == oid[i]).ToList();

                BladBase.DodajDoPlikuHTMLAdresROD(obPier.AdresLesny, ref sbLes);

                foreach (PiersnicaRod piersnicaRod in piers)
                {
                    if (piersnicaRod.Bledy.Count>0)
                    {
                        // Faulty pieces get a header and then one entry per error; pieces without
                        // errors are left out.
                        BladBase.DodajDoPlikuHTMLnaglowekROD(piersnicaRod, ref sbLes);
                        foreach (BladBase blad in piersnicaRod.Bledy)
                        {
                            BladBase.DodajDoPlikuHTMLBledyROD(blad, ref sbLes);
                        }
                    }
                }
                BladBase.DodajDoPlikuHTMLBledyROD(null, ref sbLes);
            }

            if (sbLes.Length > 0)
            {
                sb.Append("<html>");
                sb.Append("<head><title>Błędy pomiarów ze średnicomierza</title></head>");
                sb.Append("<body>");
                sb.Append(sbLes.ToString());
                sb.Append("</body>");
                sb.Append("</html>");

                // GetTempFileName creates an empty .tmp file. It is deleted, and the name is
                // reused with an .html extension for the file actually written.
                fileName = Path.GetTempFileName();
                File.Delete(fileName);
                fileName = fileName.Replace(".tmp", ".html");
                sbLes = null;

                using (StreamWriter sw = new StreamWriter(fileName, false,Encoding.UTF8))
                {
                    sw.Write(sb.ToString());
                    sw.Close();
                }
            }
            sb = null;
            return fileName;
        }

        #endregion

        #region ZapiszSztukiBazy
        
        /// <summary>
        /// Reverses the address form built by DajRodBaza: splits at dashes, trims each part and
        /// turns section "00" back into "0". The address must contain at least two dashes, or the
        /// array indexing throws.
        /// </summary>
        private void ParseAdresLes(string adresLes, out string o, out string p, out string w)
        {
            string[] tab = adresLes.Split('-');
            o = tab[0].Trim();
            p = tab[1].Trim();
            w = tab[2].Trim();

            if (w == "00")
            {
                w = "0";
            }
        }

        /// <summary>
        /// Saves the pieces of one area as a database record inside one transaction: headers first,
        /// then one item per piece, then the total volume. Returns true only when at least one
        /// piece was written. If every piece is skipped, or the area has none, the header is still
        /// committed but the result is false.
        /// </summary>
        public bool DodajSztuki(int oid, string nrPozPlan, bool usunAdres)
        {

            bool akcja = false;

            try
            {
                proxy = new RejestratorProxy();
                proxy.BeginTransaction();

                string o = string.Empty;
                string p = string.Empty;
                string w = string.Empty;

                GatunekDic gDic = new GatunekDic();
                LesniczyDic lDic = new LesniczyDic();
                SortymentDic sDic = new SortymentDic();
                UwagaDic uDic = new UwagaDic();
                WKierPrzychodDic kpDic = new WKierPrzychodDic();
                WMetodaDic mDic = new WMetodaDic();
                
                WRodzajSrednicyDic rdDic = new WRodzajSrednicyDic();
                WUszkodzeniaDic usDic = new WUszkodzeniaDic();

                var lstP = _lstRodPiersnica.Where(f => f.Oid == oid).ToList();
                // Only active rows of the area get a header. With no active row, no header is
                // written and uid stays 0 for the items.
                var lstSrednicomierzListaRod = _lstRodLista.Where(c => c.Oid == oid && c.Aktywny).ToList();

                string stT = string.Empty;
                string wspl = string.Empty;
                string kierp = string.Empty;
                int? uid = 0;

                // Date as month-day-year, for example 03-07-2024 style text, passed to the header
                // and to the range table.
                string tod = string.Format("{0:MM-dd-yyyy}", DateTime.Now);

                foreach (RodLista rodLista in lstSrednicomierzListaRod)
                {
                    stT = rodLista.StTrudnosci;
                    wspl = rodLista.WsplZwieksz;
                    kierp = rodLista.KierPrzychodu;
                    // A refused save rolls back its transaction, with any header an earlier pass
                    // wrote, so that later saves do not run inside it.
                    if (stT == string.Empty)
                    {
                        proxy.RollbackTransaction();
                        Resco.Controls.MessageBox.MessageBoxEx.Show("Brak wartości dla stopnia trudności");
                        return false;
                    }
                    if (rodLista.NrPozPlanu == string.Empty)
                    {
                        proxy.RollbackTransaction();
                        Resco.Controls.MessageBox.MessageBoxEx.Show("Brak wartości dla pozycji planu");
                        return false;
                    }
                    proxy.UpdatePlanDiffDeg(stT, rodLista.NrPozPlanu);
                    // A new number for each row. When there are several active rows, the items
                    // below use the number of the last one.
                    uid = NumeryDic.Id();
                    int? idlesnictwa = lDic.Id(Global.CurrentUser);
                    // The header count is the number of all pieces of the area, including any
                    // skipped later.
                    int count = lstP.Count;

                    ParseAdresLes(rodLista.AdresLesny, out o, out p, out w);

                    proxy.InsertRodHead(idlesnictwa, uid.ToString(), tod, rodLista.NrPozPlanu, kpDic.Id(kierp).ToString(), mDic.Id("Posztuczna").ToString(), 0, 0, count, 0, 8, wspl);
                    proxy.UpdateRodNumber(uid);
                }

                int masaMain = 0;
                bool akcjaService = false;
                var lstPominiete = new List<PiersnicaRod>();

                foreach (PiersnicaRod piersnicaRod in lstP)
                {
                    // If the number is already used in a range, the user is asked, and "No" skips
                    // only this piece. The piece still counts toward the header count, but it stays
                    // on the caliper and in the list below.
                    if (BZakresDic.NrExist(uid, piersnicaRod.Id))
                    {
                        var msg = BZakresDic.ManyNumbersMessage(uid, piersnicaRod.Id);

                        if (!string.IsNullOrEmpty(msg))
                        {
                            DialogResult res = Resco.Controls.MessageBox.MessageBoxEx.Show(msg, "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                            if (res == DialogResult.No)
                            {
                                lstPominiete.Add(piersnicaRod);
                                continue;
                            }
                        }
                    }

                    SortymentRod sortRod = new SortymentRod(piersnicaRod.Sortyment);
                    double dlugosc = piersnicaRod.Dlugosc;
                    // The flag is stored the other way round from the piece: Bark 0 gives 1, and
                    // any other value gives 0.
                    int kora = piersnicaRod.Bark == 0 ? 1 : 0;
                    bool potracenia = PomiaryRod.Dictionary.InitDic.Potracenia();
                    // With deductions on, the length of large-size pieces drops by 1% and is
                    // rounded down to whole tens. Example: 2050 gives 205, then 202.95, then 202,
                    // then 2020.
                    if (potracenia)
                    {
                        if (sortRod.Wielkowymiarowe)
                        {
                            dlugosc = dlugosc / 10;
                            dlugosc = dlugosc * 0.99;
                            dlugosc = Math.Floor(dlugosc) * 10;
                        }
                    }
                    var dlugoscFinal = Convert.ToInt32(dlugosc);
                    var szerokosc1 = Convert.ToInt32(piersnicaRod.Szerokosc);
                    var wysokosc1 = Convert.ToInt32(piersnicaRod.Wysokosc);

                    if (sortRod.Wielkowymiarowe)
                    {
                        // Integer division: 255 becomes 25.
                        szerokosc1 = Convert.ToInt32(piersnicaRod.Szerokosc) / 10;
                        wysokosc1 = Convert.ToInt32(piersnicaRod.Wysokosc) / 10;
                    }
                    else if (sortRod.Kod.ToLower() == "s10" || sortRod.Kod.ToLower() == "s11")
                    {
                        szerokosc1 = Convert.ToInt32(piersnicaRod.Szerokosc) / 10;

                    }
                    else if (sortRod.Kod.ToLower() == "s3b")
                    {
                        // For S3B the height used for the volume is the piece count Ilosc.
                        wysokosc1 = Convert.ToInt32(piersnicaRod.Ilosc);
                    }

                    // The lookup sets gDic's species and kind, which the volume of this piece reads.
                    int? gatunek = gDic.Id(piersnicaRod.Gatunek);
                    int masa = Masa(dlugoscFinal, szerokosc1, wysokosc1, piersnicaRod.RodzajSrednicy, sortRod, gDic);
                    masaMain = masaMain + masa;

                    // Large-size pieces store their diameter in the height column, and the width
                    // becomes 0.
                    if (sortRod.Wielkowymiarowe)
                    {
                        wysokosc1 = szerokosc1;
                        szerokosc1 = 0;
                    }

                    if (gatunek == null)
                    {
                        gatunek = proxy.SaveNewForestSpecies(piersnicaRod.Gatunek);
                    }

                    // Missing ids are passed as the text null, and the remark is quoted unless it
                    // is null, so the proxy receives ready-made SQL literals.
                    string sGatunek = gatunek == null ? "null" : gatunek.ToString();
                    int? sortyment = sDic.Id(piersnicaRod.Sortyment);
                    string sSortyment = sortyment == null ? "null" : sortyment.ToString();
                    int nr = piersnicaRod.Id;
                    string uuwaga = uDic.Id(piersnicaRod.Uwaga);
                    string sUWaga = uuwaga.ToLower() == "null" ? "null" : "'" + uuwaga + "'";

                    int? rdFin; 

                    // Only large-size pieces, S10, S11 and S3B store a diameter kind id; all
                    // others store 0.
                    if (sortRod.Wielkowymiarowe || piersnicaRod.Sortyment.ToLower() == "s10" || piersnicaRod.Sortyment.ToLower() == "s11" || piersnicaRod.Sortyment.ToLower() == "s3b")
                    {
                        rdFin = rdDic.Id(piersnicaRod.RodzajSrednicy);
                    }
                    else
                    {
                        rdFin = 0;
                    }

                    // For S3B the stored values are rearranged after the volume is computed:
                    // length 0, height one tenth of the width, cut down, and width the piece
                    // count. Example: width 240 and Ilosc 5 store width 5 and height 24.
                    if (piersnicaRod.Sortyment.ToLower() == "s3b")
                    {
                        dlugoscFinal = 0;
                        wysokosc1 = (int)(szerokosc1 * 0.1);
                        szerokosc1 = piersnicaRod.Ilosc;
                    }

                    if (piersnicaRod.Sortyment.ToLower() == "s10" || piersnicaRod.Sortyment.ToLower() == "s11")
                    {
                        wysokosc1 = szerokosc1;
                        szerokosc1 = 0;
                    }

                    // The chosen article id, or 0 when DajArtykul found none or several.
                    int uart = piersnicaRod.WybranyArtykul == null ? 0 : piersnicaRod.WybranyArtykul.Id;

                    proxy.InsertRodItem(uid, nr, 0, o, p, w, sGatunek, sSortyment, dlugoscFinal, szerokosc1, wysokosc1, rdFin, piersnicaRod.IdWykonawcy, usDic.Id(piersnicaRod.Uszkodzenia), kora, sUWaga, masa, 0, uart, 0);
                    proxy.UpdateRodItemNumber(nr);

                    // The range number is the record number padded to five digits, for example uid
                    // 42 gives R00042.
                    string no = "R" + String.Format("{0:00000}", uid);

                    proxy.UpdateRangeTable(uid, no, nr, 0, o, p, w, sGatunek, sSortyment, tod, wysokosc1);

                    akcjaService = true;
                }
                proxy.UpdateRodHeadQuantity(uid, masaMain);

                // Committed before anything leaves the caliper, so a failed save loses no piece.
                proxy.CommitTransaction();

                var lstUsuniecia = new List<DeleteInfo>();

                // Removal from the caliper is done once per distinct (address, status, piece or
                // stack) key. The piece leaves the in-memory list whether or not the caliper
                // removal succeeds. Skipped pieces come first: their key is kept off the caliper
                // removal, since it would take them too, and they stay in the list.
                foreach (PiersnicaRod piersnicaRod in lstPominiete.Concat(lstP.Except(lstPominiete)))
                {
                    DeleteInfo di = new DeleteInfo();

                    di.Adres = piersnicaRod.AdresLesny;

                    di.StatusRP = (int)piersnicaRod.StatusRp;

                    // Same assortment set as the diameter-kind check at load: W assortments, S3B,
                    // S11 and S10 use 0, and all others use 1.
                    if (piersnicaRod.Sortyment.ToLower().StartsWith("w") || piersnicaRod.Sortyment.ToLower() == "s3b" || piersnicaRod.Sortyment.ToLower() == "s11" || piersnicaRod.Sortyment.ToLower() == "s10")
                    {
                        di.SztukaStos = 0;
                    }
                    else
                    {
                        di.SztukaStos = 1;
                    }

                    if (lstPominiete.Contains(piersnicaRod))
                    {
                        lstUsuniecia.Add(di);
                        continue;
                    }

                    // The DeleteInfo itself serves as the equality comparer, so keys are compared
                    // by value.
                    if (!lstUsuniecia.Contains(di, di))
                    {
                        if (SrednicomierzCaliper.RemoveHarvested(di.Adres, di.StatusRP, di.SztukaStos))
                        {
                            lstUsuniecia.Add(di);
                            // The whole area is removed from the caliper after the first
                            // successful removal per key, when the caller asks for it.
                            if (usunAdres)
                            {
                                SrednicomierzCaliper.RemoveHarvestedArea(di.Adres);
                            }
                        }
                    }
                    _lstRodPiersnica.Remove(piersnicaRod);
                }
                
                // Every active row of the area leaves the list, including the ones whose pieces
                // were skipped.
                foreach (RodLista rodLista in lstSrednicomierzListaRod)
                {
                    _lstRodLista.Remove(rodLista);
                }

                akcja = akcjaService;
            }
            catch (Exception ex)
            {
                akcja = false;

                // Database writes are rolled back on failure. The caliper and in-memory removals
                // come only after the commit, so a removal that fails leaves the saved pieces.
                if (proxy.InTransaction())
                {
                    proxy.RollbackTransaction();
                }

                _log.Error(ex);
                Resco.Controls.MessageBox.MessageBoxEx.Show(ex.ToString());
            }
            return akcja;
        }

        /// <summary>
        /// Chooses the volume formula. Large-size pieces with diameter kind "bk" or "wk", and any
        /// S10 or S11, use the round-log formula. Pole assortments use the rate table, and all
        /// others use length times width times height.
        /// </summary>
        private int Masa(int dlugosc, int szerokosc, int wysokosc, string rodzajSrednicy, SortymentRod sortymentRod, GatunekDic gatunekDic)
        {
            int wynik = 0;

            // && binds tighter than ||, so S10 and S11 take this branch whatever their diameter
            // kind.
            if ((rodzajSrednicy == "bk" || rodzajSrednicy == "wk") && sortymentRod.Wielkowymiarowe || (sortymentRod.Kod.ToLower() == "s10" || sortymentRod.Kod.ToLower() == "s11"))
            {
                wynik = Masa1(dlugosc, szerokosc);
            }
            else if (sortymentRod.Zerdzie)
            {
                // The arguments cross over: the height goes in as Masa3's s, and a tenth of the
                // width as its h, the value that picks the rate.
                wynik = Masa3(gatunekDic.Gatunek, gatunekDic.Rodzaj, wysokosc, szerokosc / 10);
            }
            else
            {
                wynik = Masa2(dlugosc, wysokosc, szerokosc);
            }

            return wynik;
        }

        /// <summary>
        /// Area of a circle with diameter s times length dk, divided by 10000 and rounded. Example:
        /// dk 400 and s 30 give π·15·15·400/10000 = 28.27, rounded to 28.
        /// </summary>
        private int Masa1(object od, object os)
        {
            int dk = Convert.ToInt32(od);
            int s = Convert.ToInt32(os);

            double s1 = (Math.PI * (s * 0.5) * (s * 0.5) * dk) / 10000;

            return (int)Math.Round(s1);
        }

        /// <summary>
        /// Product of the three sizes divided by 10000 and rounded. Example: 100·200·150/10000 =
        /// 300.
        /// </summary>
        private int Masa2(object ol, object oh, object os)
        {
            int l = Convert.ToInt32(ol);
            int h = Convert.ToInt32(oh);
            int s = Convert.ToInt32(os);

            return (int)Math.Round((double)l * s * h / 10000);
        }

        /// <summary>
        /// A rate chosen by species group and h band (below 10, 10 to 11, 12 and up) times s,
        /// divided by 10 and rounded. SO and MD have their own rates, species kind 0 a second set,
        /// and all other species a third. Example: SO with h 11 takes rate 36, and s 25 gives
        /// 36·25/10 = 90.
        /// </summary>
        private int Masa3(string gat, object rodzaj, object os, object oh)
        {
            int h = Convert.ToInt32(oh);
            int s = Convert.ToInt32(os);
            int rd = Convert.ToInt32(rodzaj);

            int stawka;

            if (gat == "SO" || gat == "MD")
            {
                if (h < 10)
                {
                    stawka = 16;
                }
                else if (h < 12)
                {
                    stawka = 36;
                }
                else
                {
                    stawka = 60;
                }
            }
            else if (rd == 0)
            {
                if (h < 10)
                {
                    stawka = 22;
                }
                else if (h < 12)
                {
                    stawka = 44;
                }
                else
                {
                    stawka = 68;
                }
            }
            else
            {
                if (h < 10)
                {
                    stawka = 15;
                }
                else if (h < 12)
                {
                    stawka = 35;
                }
                else
                {
                    stawka = 57;
                }
            }

            return (int)Math.Round((double)stawka * s / 10);
        }

        #endregion
    }
}
