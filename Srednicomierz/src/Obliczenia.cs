/*
 * Turns standing-tree measurements into per-area tree counts and compares them with the estimates
 * held in the database. Trees are read from a Caliper device or from semicolon-separated CSV
 * files, each tree is tied to an area (Obszar) by address and status, and validation errors are
 * sorted into typed lists. DajSzacunkiLista is the entry point: it resets state through Init,
 * loads or reuses data according to the operation, and joins caliper counts with database
 * estimates by address. An OdbieranieDanych call must come first, because the other operations
 * reuse the tree, area and caliper-estimate lists it builds. KorygujAdresLesny moves trees between
 * addresses, and DodajSztuki writes one diary back inside a proxy transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Srednicomierz.Bledy;
using Srednicomierz.Pomiary;
using Melvavan.Core;

namespace Srednicomierz
{
  /// <summary>
  /// Holds all loaded state in private lists that the methods below share and rebuild; the public
  /// list properties hand out these same list objects, not copies.
  /// </summary>
  public class Obliczenia
  {
    #region Private fields
    /// <summary>
    /// Count of areas or CSV files in the current read; together with the index and address below
    /// it lets a caller follow read progress.
    /// </summary>
    private int _liczbaAdresowLesnych;
    private string _adresLesnyProcessing = string.Empty;
    /// <summary>
    /// Zero-based index of the area being read; DajSzacunkiLista resets it and the address to empty
    /// and 0 after a successful OdbieranieDanych load.
    /// </summary>
    private int _adresLesnyProcessingIndex;
    /// <summary>
    /// During loading ObszarExists keeps this to one area per address and status; each area has an
    /// Oid that trees and estimates use to refer to it.
    /// </summary>
    private List<Obszar> _lstObszar;
    /// <summary>
    /// Every measured tree; each one points to its area through Oid, and the join in
    /// DajSzacunkiKlupa drops any tree whose Oid matches no area.
    /// </summary>
    private List<Piersnica> _lstPiersnica;
    private List<SzacunekKlupa> _lstSzacunekKlupa;
    private List<SzacunekBaza> _lstSzacunekBaza;
    private List<SzacunekLista> _lstSzacunekLista;
    private List<BladPiersnicaKlasa> _lstBladPiersnicaKlasa;
    private List<BladPiersnicaZakres> _lstBladPiersnicaZakres;
    private List<BladWysokoscGatunek> _lstBladWysokoscGatunek;
    private List<BladWysokoscZakres> _lstBladWysokoscZakres;
    private List<BladRaptularzStatusTransfer> _lstBladRaptularzStatusTransfer;
    /// <summary>
    /// Keys of diaries; DajSzacunkiLista marks an estimate row as saved when its Klucz is found
    /// here.
    /// </summary>
    private List<string> _lstZapisaneRaptularze;
    #endregion

    #region Public propertes
    public int LiczbaAdresowLesnych { get { return _liczbaAdresowLesnych; } }
    public string AdresLesnyProcessing { get { return _adresLesnyProcessing; } }
    public int AdresLesnyProcessingIndex { get { return _adresLesnyProcessingIndex; } }
    public List<string> ListaZapisanychRaptularzy { get { return _lstZapisaneRaptularze; } }
    public List<Obszar> ListaObszarow { get { return _lstObszar; } }
    public List<Piersnica> ListaPiersnic { get { return _lstPiersnica; } }
    public List<SzacunekLista> ListaSzacunkowBrakarskich { get { return _lstSzacunekLista; } }
    /// <summary>
    /// When false, Init returns at once, so every list, including the status-transfer error list
    /// that DajSzacunkiLista appends to, carries over from the previous call.
    /// </summary>
    public bool ClearData { get; set; }

    #endregion

    #region Constructors and destructors
    /// <summary>
    /// ClearData is set before Init so that the first Init builds every list; Caliper and the proxy
    /// are created once here and reused by every later call.
    /// </summary>
    public Obliczenia()
    {
      ClearData = true;
      SrednicomierzCaliper = new Caliper();
      proxy = new Rejestrator.RejestratorProxy();

      Init(enumOperacja.OdbieranieDanych);
    }
    /// <summary>
    /// Rebuilds lists according to the operation: the three estimate lists on every call, all lists
    /// for OdbieranieDanych, and only species-height errors and caliper estimates for
    /// KorygowanieAdresuLesnego; ZmianaRokuRaptularzy and any other value keep the tree and area
    /// data.
    /// </summary>
    private void Init(enumOperacja operacja)
    {
      if (!ClearData) return;

      Clear(operacja);

      _lstSzacunekLista = new List<SzacunekLista>();
      _lstBladRaptularzStatusTransfer = new List<BladRaptularzStatusTransfer>();
      _lstSzacunekBaza = new List<SzacunekBaza>();

      switch (operacja)
      {
        case enumOperacja.OdbieranieDanych:
          _lstObszar = new List<Obszar>();
          _lstPiersnica = new List<Piersnica>();
          _lstBladPiersnicaKlasa = new List<BladPiersnicaKlasa>();
          _lstBladPiersnicaZakres = new List<BladPiersnicaZakres>();
          _lstBladWysokoscZakres = new List<BladWysokoscZakres>();
          _lstBladWysokoscGatunek = new List<BladWysokoscGatunek>();
          _lstSzacunekKlupa = new List<SzacunekKlupa>();
          _lstZapisaneRaptularze = new List<string>();
          break;
        case enumOperacja.ZmianaRokuRaptularzy:
          break;
        case enumOperacja.KorygowanieAdresuLesnego:
          // Species-height errors are rebuilt by UstawBladWysokoscGatunek during the next
          // DajSzacunkiKlupa call, so the old list is dropped here and old entries are not counted
          // twice.
          _lstBladWysokoscGatunek = new List<BladWysokoscGatunek>();
          _lstSzacunekKlupa = new List<SzacunekKlupa>();
          break;
        default:
          break;
      }
    }
    /// <summary>
    /// List.Clear empties each list in place before its field is nulled, so a caller still holding
    /// a list from a property such as ListaSzacunkowBrakarskich will find it empty.
    /// </summary>
    private void Clear(enumOperacja operacja)
    {
      if (_lstSzacunekLista != null) _lstSzacunekLista.Clear();
      _lstSzacunekLista = null;
      if (_lstBladRaptularzStatusTransfer != null) _lstBladRaptularzStatusTransfer.Clear();
      _lstBladRaptularzStatusTransfer = null;
      if (_lstSzacunekBaza != null) _lstSzacunekBaza.Clear();
      _lstSzacunekBaza = null;

      switch (operacja)
      {
        case enumOperacja.OdbieranieDanych:
          if (_lstObszar != null) _lstObszar.Clear();
          if (_lstPiersnica != null) _lstPiersnica.Clear();
          if (_lstBladPiersnicaKlasa != null) _lstBladPiersnicaKlasa.Clear();
          if (_lstBladPiersnicaZakres != null) _lstBladPiersnicaZakres.Clear();
          if (_lstBladWysokoscZakres != null) _lstBladWysokoscZakres.Clear();
          if (_lstBladWysokoscGatunek != null) _lstBladWysokoscGatunek.Clear();
          if (_lstSzacunekKlupa != null) _lstSzacunekKlupa.Clear();
          if (_lstZapisaneRaptularze != null) _lstZapisaneRaptularze.Clear();
          _lstPiersnica = null;
          _lstObszar = null;
          _lstBladPiersnicaKlasa = null;
          _lstBladPiersnicaZakres = null;
          _lstBladWysokoscZakres = null;
          _lstBladWysokoscGatunek = null;
          _lstSzacunekKlupa = null;
          _lstZapisaneRaptularze = null;
          break;
        case enumOperacja.ZmianaRokuRaptularzy:
          break;
        case enumOperacja.KorygowanieAdresuLesnego:
          if (_lstBladWysokoscGatunek != null) _lstBladWysokoscGatunek.Clear();
          if (_lstSzacunekKlupa != null) _lstSzacunekKlupa.Clear();
          _lstBladWysokoscGatunek = null;
          _lstSzacunekKlupa = null;
          break;
        default:
          break;
      }
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Exact string match on address together with status; obszar is overwritten only when a match
    /// exists, otherwise it keeps whatever value the caller passed in.
    /// </summary>
    public bool ObszarExists(string adresLesny, ref Obszar obszar, StandingTreesStatus status)
    {
      var list = _lstObszar.Where(f => f.AdresLesny == adresLesny && f.RP == status).ToList();
      if (list.Count > 0) obszar = list[0];
      return list.Count > 0;
    }

    /// <summary>
    /// Clears every list as for a full reload and then disposes the Caliper instance.
    /// </summary>
    public void Dispose()
    {
      Clear(enumOperacja.OdbieranieDanych);
      this.SrednicomierzCaliper.Dispose();
    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Metoda wczytuje dane z Kaliber2008 z Caliper.dll
    /// </summary>
    private void GetCaliperData()
    {
      string adres_lesny = null;

      // Progress restarts at 0 for each read.
      _adresLesnyProcessingIndex = 0;

      List<AreaStanding> lstAreaStanding = SrednicomierzCaliper.GetStandingAreaList();
      _liczbaAdresowLesnych = lstAreaStanding.Count;

      foreach (AreaStanding areaStanding in lstAreaStanding)
      {
        adres_lesny = areaStanding.Name;
        if (adres_lesny != null)
        {
          // The area name is cut into fixed columns 0-5, 6-9 and 10-11, trimmed, and joined with
          // dashes; the first two parts are padded back to width. For example "12345 0001ab" gives
          // "12345 -0001-ab". A name shorter than 12 characters throws
          // ArgumentOutOfRangeException, and a null name stays null.
          adres_lesny = adres_lesny.Substring(0, 6).Trim().PadRight(6, ' ') +
                                     "-" + adres_lesny.Substring(6, 4).Trim().PadRight(4, ' ') +
                                     "-" + adres_lesny.Substring(10, 2).Trim();
        }

        _adresLesnyProcessing = adres_lesny;

        // Reads every record for this area id and adds its trees and errors to the shared lists.
        GetCaliperDataByStandingArea(adres_lesny, SrednicomierzCaliper, areaStanding.Id);

        _adresLesnyProcessingIndex++;
      }
      lstAreaStanding.Clear();
      lstAreaStanding = null;
    }

    /// <summary>
    /// Reads areas from CSV files instead of the device. The directory is created when it is
    /// missing, so a missing directory yields zero files rather than an exception.
    /// </summary>
    private void GetCaliperData(string directoryPath)
    {
      string adres_lesny = null;
      _adresLesnyProcessingIndex = 0;

      if (!Directory.Exists(directoryPath)) Directory.CreateDirectory(directoryPath);
      string[] csvFiles = Directory.GetFiles(directoryPath, "*.CSV");


      _liczbaAdresowLesnych = csvFiles.Length;
      StreamReader streamReader;
      foreach (string file in csvFiles)
      {
        streamReader = new StreamReader(file);
        try
        {
          adres_lesny = Path.GetFileNameWithoutExtension(file);
          // The file name without extension is cut into columns 0-3, 4-5 and 6-7; for example
          // "12340506.CSV" gives "1234-05-06". A name shorter than 8 characters throws, and the
          // files after it are not read.
          adres_lesny = adres_lesny.Substring(0, 4).Trim() +
                                     "-" + adres_lesny.Substring(4, 2).Trim() +
                                     "-" + adres_lesny.Substring(6, 2).Trim();

          _adresLesnyProcessing = adres_lesny;
          GetCaliperDataByStandingArea(adres_lesny, streamReader.BaseStream);
          _adresLesnyProcessingIndex++;
          streamReader.Close();
          System.Threading.Thread.Sleep(100);
        }
        finally
        {
          // The reader is disposed even when parsing throws; the exception still leaves the loop.
          if (streamReader != null) streamReader.Dispose();
        }
      }
    }
    /// <summary>
    /// Metoda wczytuje dane z pliku SQL z Caliper.dll na podstawie adresu lesnego
    /// </summary>
    /// <param name="adresLesny"></param>
    /// <param name="caliper"></param>
    /// <param name="id"></param>
    private void GetCaliperDataByStandingArea(string adresLesny, Caliper caliper, uint id)
    {
      Obszar obszar = null;

      string assortment = null;
      string species = null;
      try
      {
        List<RecordStanding> lstRS = caliper.GetStandingRecords(id);
        foreach (RecordStanding record in lstRS)
        {
          assortment = record.Assortment;
          species = record.Species;
          // The raw values are scaled by division: for example Diameter1 352 gives 35.2 and Height
          // 2350 gives 23.5.
          decimal diameter = System.Convert.ToDecimal(record.Diameter1 / 10.0);
          decimal height = System.Convert.ToDecimal(record.Height / 100.0);
          int floor = DecodeCaliperFloor(record.Pietrowy);
          // Status text is parsed case-insensitively; a value that is not a StandingTreesStatus
          // name throws ArgumentException, which the catch below rethrows.
          StandingTreesStatus status = (StandingTreesStatus)Enum.Parse(typeof(StandingTreesStatus), record.Status.ToString(), ignoreCase: true);

          // obszar keeps the area from the previous record, so it is replaced only when a matching
          // area exists; otherwise a new area is created and registered.
          if (!ObszarExists(adresLesny, ref obszar, status))
          {
            obszar = new Obszar(adresLesny, status);
            obszar.RP = status;
            _lstObszar.Add(obszar);
          }

          string id_pomiaru = record.Id.ToString();
          List<BladBase> lstError = new List<BladBase>();
          // Errors left in lstError after the tree is constructed are routed by type into the
          // shared error lists.
          Piersnica piersnica = new Piersnica(ref obszar, assortment, species, diameter, height, floor, ref lstError, id_pomiaru, status, obszar.Oid);
          foreach (BladBase item in lstError)
          {
            this.HandleError(item);
          }
          this._lstPiersnica.Add(piersnica);
          piersnica = null;
          lstError.Clear();
          lstError = null;

        }
        obszar = null;
        lstRS.Clear();
        lstRS = null;
      }
      catch (Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// Each line holds assortment, species, diameter, height and status separated by semicolons.
    /// Reading stops at the first empty line or at end of file, so rows after a blank line are
    /// ignored. A line with fewer than five fields throws IndexOutOfRangeException.
    /// </summary>
    private void GetCaliperDataByStandingArea(string adres_lesny, Stream stream)
    {
      Piersnica piersnica = null;
      Obszar obszar = null;
      string sLine = null;
      string[] array = null;
      string assortment = null;
      string species = null;
      // CSV rows carry no floor, so every tree read here gets floor 0 and an empty measurement id.
      int floor = 0;
      StandingTreesStatus status;
      string diameter;
      string height;


      // A null or non-seekable stream is skipped without reading; seeking to 0 makes the read
      // start at the first line.
      if (stream == null || !stream.CanSeek) return;
      stream.Seek(0, SeekOrigin.Begin);

      StreamReader streamReader = new StreamReader(stream);
      try
      {
        sLine = streamReader.ReadLine();
        while (!string.IsNullOrEmpty(sLine))
        {
          array = sLine.Split(";".ToCharArray());
          assortment = array[0];
          species = array[1];
          diameter = array[2];
          height = array[3];
          status = (StandingTreesStatus)Enum.Parse(typeof(StandingTreesStatus), array[4], ignoreCase: true);

          if (!ObszarExists(adres_lesny, ref obszar, status))
          {
            obszar = new Obszar(adres_lesny, status);
            _lstObszar.Add(obszar);
          }

          string id_pomiaru = "";
          List<BladBase> lstError = new List<BladBase>();
          piersnica = new Piersnica(ref obszar, assortment, species, Utilities.ToDecimal(diameter), Utilities.ToDecimal(height), floor, ref lstError, id_pomiaru, status, obszar.Oid);
          foreach (BladBase item in lstError)
          {
            this.HandleError(item);
          }

          this._lstPiersnica.Add(piersnica);
          sLine = streamReader.ReadLine();
        }
        streamReader.Close();
      }
      finally
      {
        if (streamReader != null) streamReader.Dispose();
      }
    }

    /// <summary>
    /// Metoda dodaje odpowiedni błąd do odpowiedniej listy błędów.
    /// </summary>
    /// <param name="blad"></param>
    private void HandleError(BladBase blad)
    {
      if (blad is BladPiersnicaKlasa)
      {
        BladPiersnicaKlasa bladPK = (BladPiersnicaKlasa)blad;
        this._lstBladPiersnicaKlasa.Add(bladPK);
      }
      else if (blad is BladPiersnicaZakres)
      {
        BladPiersnicaZakres bladPZ = (BladPiersnicaZakres)blad;
        this._lstBladPiersnicaZakres.Add(bladPZ);
      }
      else if (blad is BladWysokoscGatunek)
      {
        BladWysokoscGatunek bladWG = (BladWysokoscGatunek)blad;
        this._lstBladWysokoscGatunek.Add(bladWG);
      }
      else if (blad is BladWysokoscZakres)
      {
        BladWysokoscZakres bladWZ = (BladWysokoscZakres)blad;
        this._lstBladWysokoscZakres.Add(bladWZ);
      }
    }

    /// <summary>
    /// Refreshes the areas' error flags and species-height errors, then builds one caliper estimate
    /// per group of trees that share area fields, tree address and status, with the tree count as
    /// Sztuk.
    /// </summary>
    private List<SzacunekKlupa> DajSzacunkiKlupa(enumOperacja wybor)
    {
      List<SzacunekKlupa> lst = new List<SzacunekKlupa>();

      var lstTMP =
          from o in _lstObszar
          where o.Bledny
          select o;

      // ToList runs before the call, so the method receives the areas that were flagged before
      // this pass, not after it.
      UstawBladWysokoscGatunek(wybor, lstTMP.ToList());

      var lstTMP2 =
        from o in _lstPiersnica
        join f in _lstObszar on o.Oid equals f.Oid
        group o by new { f.IdObszaru, o.AdresLesny, f.Raptularz, f.Bledny, o.Status, f.RP, f.Oid } into _grp
        select new SzacunekKlupa(_grp.Key.IdObszaru, _grp.Key.AdresLesny, _grp.Count(), _grp.Key.Raptularz, _grp.Key.Bledny, _grp.Key.Status, _grp.Key.Oid);
      lst = lstTMP2.ToList();
      // The result is also kept in the field so that OdswiezDaneZBazy and ZmianaRokuRaptularzy can
      // reuse it without rereading the trees.
      _lstSzacunekKlupa = lst;

      return _lstSzacunekKlupa;
    }

    /// <summary>
    /// Builds the same grouping as DajSzacunkiKlupa, then for each group resets the area's error
    /// flag and checks that each species and floor has at least one tree with a height.
    /// </summary>
    private void UstawBladWysokoscGatunek(enumOperacja wybor, List<Obszar> obszars)
    {
      List<SzacunekKlupa> lstk =
          (from k in _lstPiersnica
           join o in _lstObszar on k.Oid equals o.Oid
           group k by new { o.IdObszaru, k.AdresLesny, o.Raptularz, o.Bledny, k.Status, o.Oid } into _grp
           select new SzacunekKlupa(_grp.Key.IdObszaru, _grp.Key.AdresLesny, _grp.Count(), _grp.Key.Raptularz, _grp.Key.Bledny, _grp.Key.Status, _grp.Key.Oid)
          ).ToList();

      foreach (SzacunekKlupa o in lstk)
      {
        // Without diameter-class or diameter-range errors the area's flag is cleared; with such
        // errors the flag is left as it was.
        if (!BledyPiersnic(o.Adres_lesny, o.Status))
        {
          UstawObszar(o.Oid, false);
        }
        // During a correction, areas that were flagged before this pass are flagged again, so
        // recomputing does not wipe their state.
        if (wybor == enumOperacja.KorygowanieAdresuLesnego && this.ExistOnKorLst(obszars, o.Oid))
          UstawObszar(o.Oid, true);
        // Groups the trees of this address and status by species, floor and species id, in order
        // of first occurrence in the tree list.
        var grupaPierwsza =
            from gp in _lstPiersnica.Where(gp => gp.AdresLesny == o.Adres_lesny && gp.Status == o.Status)
            group gp by new { gp.Gatunek, gp.Pietro, gp.IdGatunek, gp.Status } into grupa
            select new { grupa.Key.IdGatunek, grupa.Key.Gatunek, grupa.Key.Pietro, SumaDrzew = grupa.Count(), grupa.Key.Status };

        foreach (var gp in grupaPierwsza.ToArray())
        {
          //Obliczenia
          int iloscDrzewZeWysokoscia = _lstPiersnica.Where(gpw => gpw.AdresLesny == o.Adres_lesny && gpw.Status == o.Status && gpw.Gatunek == gp.Gatunek && gpw.Pietro == gp.Pietro && gpw.Wysokosc != 0).Count();
          // Example: species Db on floor 0 with heights 0 and 0 gives a count of 0 and adds an
          // error, while species Bk on floor 0 with one height of 23.5 passes. The break means
          // that each group records at most one such error, for the first species found without
          // heights, and HEIGHT_CONTROLS decides whether that error also flags the area.
          if (iloscDrzewZeWysokoscia == 0)
          {
            if (Melvavan.Core.Settings.HEIGHT_CONTROLS)
              UstawObszar(o.Oid, true);
            BladWysokoscGatunek bl = new BladWysokoscGatunek(o.Adres_lesny, gp.Gatunek, gp.IdGatunek.ToString(), gp.Status);
            _lstBladWysokoscGatunek.Add(bl);
            break;
          }
        }
      }
    }

    private bool ExistOnKorLst(List<Obszar> obszars, int oid)
    {
      return obszars.Any(obszar => obszar.Oid == oid);
    }

    /// <summary>
    /// Sets the flag on every area with this Oid, not only on the first one.
    /// </summary>
    private void UstawObszar(int oid, bool bledny)
    {
      foreach (Obszar o in _lstObszar.Where(obszar => obszar.Oid == oid))
      {
        o.Bledny = bledny;
      }
    }

    /// <summary>
    /// Reads the database estimates for each area marked Raptularz, querying each IdObszaru only
    /// once; the ArrayList records the ids already queried. Areas that are not marked get a
    /// placeholder with a count of 0 and null fields so that the address join in DajSzacunkiLista
    /// still produces a row for them.
    /// </summary>
    private List<SzacunekBaza> DajSzacunkiBaza(int rok_raptularzy, SzacunekBaza wyklucz)
    {
      List<SzacunekBaza> lst = new List<SzacunekBaza>();
      SzacunekBaza s = null;

      // The previous list is emptied in place, so any reference to it that was handed out earlier
      // becomes empty.
      if (_lstSzacunekBaza != null) _lstSzacunekBaza.Clear();
      _lstSzacunekBaza = null;


      ArrayList al = new ArrayList();
      foreach (Obszar o in _lstObszar)
      {
        if (o.Raptularz)
        {
          if (!al.Contains(o.IdObszaru))
          {
            DataTable dt = this.proxy.GetEstimationData(rok_raptularzy, o.IdObszaru);
            al.Add(o.IdObszaru);
            foreach (DataRow row in dt.Rows)
            {
              // Numeric columns go through ToString and int.Parse, so a non-numeric value throws
              // FormatException; a gr_czyn that is not a string fails the cast.
              s = new SzacunekBaza(o.AdresLesny,
                                                o.IdObszaru,
                                                int.Parse(row["Nr_raptularza"].ToString()),
                                                int.Parse(row["sztuk"].ToString()),
                                                (string)row["gr_czyn"],
                                                int.Parse(row["Status"].ToString()));
              lst.Add(s);
              s = null;
            }
          }
        }
        else
        {
          s=new SzacunekBaza(o.AdresLesny,null, null, 0, null,null);
          lst.Add(s);
        }
      }
      _lstSzacunekBaza = lst;

      #region Wyklucznie konkretnych raptularzy dla których jeden z nich jest raczej zapisany w bazie.

      // Only the first estimate that matches both the address and gr_czyn of wyklucz is removed,
      // and nothing is removed when wyklucz or its gr_czyn is null.
      if (wyklucz != null && wyklucz.Gr_czyn != null)
      {
        var tmp = _lstSzacunekBaza.Where(b => b.Adres_lesny == wyklucz.Adres_lesny && b.Gr_czyn == wyklucz.Gr_czyn).FirstOrDefault();
        if (tmp != null)
          _lstSzacunekBaza.Remove(tmp);
      }
      #endregion

      return _lstSzacunekBaza;
    }

    /// <summary>
    /// Main entry point. It resets state, loads or reuses caliper and database estimates according
    /// to the operation, pairs them by address, filters the pairs by status and activity group, and
    /// stores the result in the field.
    /// </summary>
    public List<SzacunekLista> DajSzacunkiLista(enumOperacja operacja, SzacunekBaza wyklucz)
    {
      List<SzacunekLista> lstSzacunek = new List<SzacunekLista>();
      int rokRaptularzow = Global.RokRaptularzy;
      string pathXML = Settings.DEVICE_IMPORT_DIRECTORY;
      List<SzacunekKlupa> lstKlupa = null;
      List<SzacunekBaza> lstBaza = null;
      Init(operacja);

      switch (operacja)
      {
        case enumOperacja.OdbieranieDanych:

          try
          {
            this.GetCaliperData();
            lstKlupa = DajSzacunkiKlupa(enumOperacja.OdbieranieDanych);
            lstBaza = DajSzacunkiBaza(rokRaptularzow, null);

            _adresLesnyProcessing = string.Empty;
            _adresLesnyProcessingIndex = 0;
          }
          catch
          {
            throw;
          }
          break;
        // This operation and the next reuse the caliper estimates from an earlier call; if none
        // was made, lstKlupa is null and the join below throws.
        case enumOperacja.OdswiezDaneZBazy:
          lstKlupa = _lstSzacunekKlupa;
          lstBaza = DajSzacunkiBaza(rokRaptularzow, null);
          break;
        case enumOperacja.ZmianaRokuRaptularzy:
          // Areas re-read their Raptularz flag first, because the year just changed, and the
          // cached caliper estimates are updated to match before the database is queried for the
          // new year.
          OdswierzRaptularzeWObszarach();

          lstKlupa = _lstSzacunekKlupa;
          lstBaza = DajSzacunkiBaza(rokRaptularzow, null);
          break;
        case enumOperacja.KorygowanieAdresuLesnego:
          // After KorygujAdresLesny has moved trees, the caliper estimates are rebuilt and the
          // estimate passed in is left out of the database side.
          lstKlupa = DajSzacunkiKlupa(enumOperacja.KorygowanieAdresuLesnego);
          lstBaza = DajSzacunkiBaza(rokRaptularzow, wyklucz);
          break;
      }

      // Each caliper row is paired with every database row of its address; for example, an area
      // with 40 trees and two database rows X and Y gives two rows that both show 40. Rows without
      // errors sort first (false before true), then rows with diaries. A row is erroneous when its
      // database status is 1 or its area is flagged.
      lstSzacunek =
        (from k in lstKlupa
         join b in lstBaza on k.Adres_lesny equals b.Adres_lesny
         orderby k.Bledny, k.Raptularz descending, k.Adres_lesny, b.Gr_czyn, k.Status
         select new SzacunekLista(k.IdObszaru,
                                                   k.Adres_lesny,
                                                   k.Sztuk,
                                                   k.Raptularz,
                                                   (b.Status == 1 || k.Bledny),
                                                   b.Sztuk,
                                                   b.Gr_czyn,
                                                   b.Nr_raptularza,
                                                   b.Status,
                                                   false,
                                                   k.Status,
                                                   k.Oid)).
        ToList();

      // Keeps a row when its trimmed gr_czyn is in Rebne for status R, in Przedrebne for status P,
      // or in Pozostale for either status, or when gr_czyn is null and the status is P or R. Any
      // other status is dropped, and every kept row is copied with the same values.
      lstSzacunek =
        (from s in lstSzacunek
         where (s.gr_czyn != null && s.StatusKlupa == StandingTreesStatus.R && Global.Rebne.Contains(s.gr_czyn.Trim())) ||
                 (s.gr_czyn != null && s.StatusKlupa == StandingTreesStatus.P && Global.Przedrebne.Contains(s.gr_czyn.Trim())) ||
                 (s.gr_czyn != null && ((s.StatusKlupa == StandingTreesStatus.P || s.StatusKlupa == StandingTreesStatus.R) && Global.Pozostale.Contains(s.gr_czyn.Trim()))) ||
                 ((s.StatusKlupa == StandingTreesStatus.P || s.StatusKlupa == StandingTreesStatus.R) && (s.gr_czyn == null))
         select new SzacunekLista(s.id_obszaru, s.adres_lesny, s.sztuk_S, s.raptularz, s.bledny, s.sztuk_B, s.gr_czyn, s.nr_raptularza, s.status, s.zapisano, s.StatusKlupa, s.Oid)
        ).ToList();

      foreach (SzacunekLista item in lstSzacunek)
      {
        // A row is marked saved only when it has a diary number and its key appears in the list of
        // saved diaries.
        if ((item.nr_raptularza != null) && _lstZapisaneRaptularze.Contains(item.Klucz))
        {
          item.zapisano = true;
        }
        // A database status of 1 adds a status-transfer error for this address, year and gr_czyn,
        // which then shows up in the HTML error report.
        if ((item.status == 1) && (item.status != null))
        {
          var er = new BladRaptularzStatusTransfer(item.adres_lesny, rokRaptularzow, item.gr_czyn, "");
          _lstBladRaptularzStatusTransfer.Add(er);
        }
      }
      _lstSzacunekLista = lstSzacunek;
      return _lstSzacunekLista;
    }

    /// <summary>
    /// Asks each area to reset its Raptularz flag, then copies that flag onto every cached caliper
    /// estimate with the same address.
    /// </summary>
    private void OdswierzRaptularzeWObszarach()
    {
      foreach (var o in _lstObszar)
      {
        o.SetRaptularz();

        var _lst = _lstSzacunekKlupa.Where(q => q.Adres_lesny == o.AdresLesny).ToArray();
        if (_lst != null)
        {
          foreach (SzacunekKlupa sk in _lst)
          {
            sk.RefreshRaptularz(o.Raptularz);
          }
        }
      }
    }

    /// <summary>
    /// This moves the trees of one address and status to a new address. An old address that has no
    /// area for this status makes adOld null, which is then removed as a no-op; the errors are
    /// found by the old address itself.
    /// </summary>
    public void KorygujAdresLesny(string adresOld, string grCzyn, string adresNew, StandingTreesStatus status)
    {
      bool inneSzacunki = false;

      // When the new address equals the old one, nothing changes.
      if (adresNew != adresOld)
      {

        //szukanie starego obszaru i nowego
        Obszar adOld = _lstObszar.Where(o => o.AdresLesny == adresOld && o.RP == status).FirstOrDefault();
        Obszar adNew = _lstObszar.Where(o => o.AdresLesny == adresNew && o.RP == status).FirstOrDefault();

        #region Próba wyłapania niestandardowych gatunków
        //Ponieważ algorytmy degradują tylko te raptularze które są błędnie wczytane nie trzeba sprawdzać
        //Wystarczy sprawdzić czy istnieją inne pozycje na liście szacunków które mają po prostu inny gatunek w samym szacunku i podojnym adresie lesnym
        //Np: ktoś ma na raptularzu gatunek Bk a na przedrebnym Db
        if (grCzyn != null)
        {
          // Requires a previous DajSzacunkiLista call. When other estimate rows for the old
          // address carry a different gr_czyn, the old area stays and its trees are copied rather
          // than moved. For example, correcting X on an address that also has a row Y copies the
          // trees. This check looks at the address only and ignores status.
          inneSzacunki = _lstSzacunekLista.Where(s => s.adres_lesny == adresOld && s.gr_czyn != grCzyn).Count() > 0;
          if (!inneSzacunki) _lstObszar.Remove(adOld);
        }
        else
          _lstObszar.Remove(adOld);

        #endregion

        if (adNew == null)
        {
          adNew = new Obszar(adresNew, status);
          _lstObszar.Add(adNew);
        }

        // Diameter errors on the old address make the new area erroneous too; an existing new area
        // is never unflagged here.
        if (BledyPiersnic(adresOld, status))
          adNew.Bledny = true;

        // ToArray takes a snapshot before the loop, because the copy branch adds to _lstPiersnica,
        // and changing the list during enumeration would throw InvalidOperationException.
        var tmpObszaryPiesrnice = _lstPiersnica.Where(p => p.AdresLesny == adresOld && p.Status == status).ToArray();

        if (inneSzacunki)
        {
          foreach (Piersnica p in tmpObszaryPiesrnice)
          {
            // The copy gets the new address and the new area's Oid, while the original tree stays
            // with the old area.
            Piersnica p1 = new Piersnica(p) { AdresLesny = adresNew, Oid = adNew.Oid };
            _lstPiersnica.Add(p1);
          }
        }
        else
        {
          foreach (Piersnica p in tmpObszaryPiesrnice)
          {
            p.AdresLesny = adresNew;
            p.Oid = adNew.Oid;
          }
        }
        //Podmiana starych adresów lesnych błedów
        PodmienAdresNaListachBledow(adresOld, adNew, inneSzacunki);
      }
    }

    /// <summary>
    /// True when the address and status have any diameter-class or diameter-range error; height
    /// errors are not counted.
    /// </summary>
    private bool BledyPiersnic(string adresLesny, StandingTreesStatus status)
    {
      int count1 = _lstBladPiersnicaKlasa.Where(err => err.adres_lesny == adresLesny && err.Status == status).Count();
      int count2 = _lstBladPiersnicaZakres.Where(err => err.adres_lesny == adresLesny && err.Status == status).Count();

      if (count1 > 0 || count2 > 0) return true;
      return false;
    }
    /// <summary>
    /// Only the diameter-class, diameter-range and height-range errors are re-addressed. Errors are
    /// matched by the old address and the new area's status, the status of the trees moved.
    /// Species-height errors are rebuilt by the next estimate pass.
    /// </summary>
    private void PodmienAdresNaListachBledow(string adresOld, Obszar adresNew, bool inneSzacunki)
    {
      List<BladPiersnicaKlasa> bpkTMP =
           _lstBladPiersnicaKlasa.Where(err => err.adres_lesny == adresOld && err.Status == adresNew.RP).ToList();

      // Mirrors the handling of the trees: with other estimates the errors are copied so that both
      // addresses keep them, otherwise they are renamed in place.
      if (inneSzacunki)
      {
        foreach (BladPiersnicaKlasa bpk in bpkTMP)
        {
          // The copy is built from the old address, and the initializer then overwrites it with
          // the new one.
          var bpk1 = new BladPiersnicaKlasa(bpk.adres_lesny, bpk.gatunek, bpk.piersnica, bpk.sortyment, bpk.Id, bpk.Status) { adres_lesny = adresNew.AdresLesny };
          _lstBladPiersnicaKlasa.Add(bpk1);
        }
      }
      else
      {
        foreach (BladPiersnicaKlasa bpk in bpkTMP)
        {
          bpk.adres_lesny = adresNew.AdresLesny;
        }
      }

      List<BladPiersnicaZakres> bpzTMP =
          _lstBladPiersnicaZakres.Where(err => err.adres_lesny == adresOld && err.Status == adresNew.RP).ToList();
      if (inneSzacunki)
      {
        foreach (BladPiersnicaZakres bpz in bpzTMP)
        {
          var bpz1 = new BladPiersnicaZakres(bpz.adres_lesny, bpz.gatunek, bpz.piersnica, bpz.sortyment, bpz.Id, bpz.Status) { adres_lesny = adresNew.AdresLesny };
          _lstBladPiersnicaZakres.Add(bpz1);
        }
      }
      else
      {
        foreach (BladPiersnicaZakres bpz in bpzTMP)
        {
          bpz.adres_lesny = adresNew.AdresLesny;
        }
      }
      List<BladWysokoscZakres> bwzTMP =
          _lstBladWysokoscZakres.Where(err => err.adres_lesny == adresOld && err.Status == adresNew.RP).ToList();
      if (inneSzacunki)
      {
        foreach (BladWysokoscZakres bwz in bwzTMP)
        {
          var bwz1 = new BladWysokoscZakres(bwz.adres_lesny, bwz.gatunek, bwz.piersnica, bwz.przekroczenie, bwz.wysokosc, bwz.Id, bwz.Status) { adres_lesny = adresNew.AdresLesny };
          _lstBladWysokoscZakres.Add(bwz1);
        }
      }
      else
      {
        foreach (BladWysokoscZakres bwz in bwzTMP)
        {
          bwz.adres_lesny = adresNew.AdresLesny;
        }
      }
    }

    /// <summary>
    /// Collects HTML fragments from all five error lists for the given address and gr_czyn into one
    /// page and writes it to a temporary .html file. It returns the file path, or null when no
    /// fragment was produced.
    /// </summary>
    public string UtworzPlikHTMLBledow(string adres_lesny, string gr_czyn)
    {
      string path = null;
      StringBuilder sb = new System.Text.StringBuilder();
      StringBuilder page = new System.Text.StringBuilder();

      // ConvertAll builds a new list, so the Clear calls below empty only that copy and leave the
      // error list intact.
      List<BladBase> lstBlad = this._lstBladPiersnicaKlasa.ConvertAll<BladBase>(b => b);

      BladBase.DodajDoPlikuHTMLBledow(lstBlad, adres_lesny, gr_czyn, ref sb);
      if (lstBlad != null) { lstBlad.Clear(); lstBlad = null; }

      lstBlad = this._lstBladPiersnicaZakres.ConvertAll<BladBase>(b => b);
      BladBase.DodajDoPlikuHTMLBledow(lstBlad, adres_lesny, gr_czyn, ref sb);
      if (lstBlad != null) { lstBlad.Clear(); lstBlad = null; }

      lstBlad = this._lstBladWysokoscGatunek.ConvertAll<BladBase>(b => b);
      BladBase.DodajDoPlikuHTMLBledow(lstBlad, adres_lesny, gr_czyn, ref sb);
      if (lstBlad != null) { lstBlad.Clear(); lstBlad = null; }

      lstBlad = this._lstBladWysokoscZakres.ConvertAll<BladBase>(b => b);
      BladBase.DodajDoPlikuHTMLBledow(lstBlad, adres_lesny, gr_czyn, ref sb);
      if (lstBlad != null) { lstBlad.Clear(); lstBlad = null; }

      lstBlad = this._lstBladRaptularzStatusTransfer.ConvertAll<BladBase>(b => b);
      BladBase.DodajDoPlikuHTMLBledow(lstBlad, adres_lesny, gr_czyn, ref sb);
      if (lstBlad != null) { lstBlad.Clear(); lstBlad = null; }

      if (sb.Length > 0)
      {
        page.Append("<html>");
        page.Append("<head><title>Błędy pomiarów ze średnicomierza</title></head>");
        page.Append("<body>");
        page.Append(string.Format("Błędy dla adresu: <B>{0}<B><BR><BR>", adres_lesny));
        page.Append(sb.ToString());
        page.Append("</body>");
        page.Append("</html>");

        // GetTempFileName creates an empty .tmp file; it is deleted and the name is reused with an
        // .html extension, and the page is then written as UTF-8.
        path = Path.GetTempFileName();
        File.Delete(path);
        path = path.Replace(".tmp", ".html");

        sb = null;
        using (StreamWriter sw = new StreamWriter(path, false, Encoding.UTF8))
        {
          sw.Write(page.ToString());
          sw.Close();
        }
      }

      page = null;

      return path;
    }

    /// <summary>
    /// Inside one proxy transaction this saves species that lack ids, removes the old diary rows,
    /// saves a species-floor entry for each tree of this address and status, and writes the
    /// per-degree counts. It returns true once the work is committed; a failure rolls back and is
    /// rethrown rather than returned as false.
    /// </summary>
    public bool DodajSztuki(int nr_raptularza, string adres_lesny, StandingTreesStatus rebny_przedrebny)
    {
      bool result = false;
      Gatunek gat = null;
      try
      {
        proxy.BeginTransaction();
        gat = new Gatunek();
        //wpisanie wszystkich niewpisanych gatunków
        var lstg = _lstPiersnica.Where(p => p.IdGatunek == null && p.AdresLesny == adres_lesny).ToList();
        int idGatunek;
        foreach (Piersnica p in lstg)
        {
          idGatunek = gat.ZapiszGatunek(p.Gatunek);
          p.IdGatunek = idGatunek;
        }

        // The old rows of this diary are deleted before the new ones are inserted, so the call
        // replaces the diary rather than adding to it.
        proxy.DeleteFromDiary(nr_raptularza);
        proxy.DeleteFromDiarySpecies(nr_raptularza);
        var lstd = _lstPiersnica.Where(p => p.AdresLesny == adres_lesny && p.Status == rebny_przedrebny).ToList();
        int idGatRap;
        foreach (Piersnica p in lstd)
        {
          // Trees still without a species id get no species-floor id, so they are grouped under a
          // null IdGatRap when the counts are written.
          if (p.IdGatunek != null)
          {
            idGatRap = gat.ZapiszRaptularzGatunek(nr_raptularza, p.Pietro, (int)p.IdGatunek);
            p.IdGatRap = idGatRap;
          }
        }
        this.ZapiszRaptularzPiersnica(adres_lesny, rebny_przedrebny);
        proxy.CommitTransaction();
        result = true;
      }
      catch (Exception ex)
      {
        result = false;
        if (proxy.InTransaction()) proxy.RollbackTransaction();
        throw ex;
      }
      finally
      {
        gat = null;
      }

      return result;
    }

    /// <summary>
    /// Fills up to five non-zero heights for an address, degree and species-diary id, in tree-list
    /// order. Outputs without a matching tree keep the values the caller passed, which
    /// ZapiszRaptularzPiersnica sets to 0. Status is not filtered.
    /// </summary>
    private void DajWysokoscRaptularzPiersnica(string Adres_lesny, int? Stopien, int? Id_gat_rap, ref int Wysokosc_1, ref int Wysokosc_2, ref int Wysokosc_3, ref int Wysokosc_4, ref int Wysokosc_5)
    {
      var l =
        (from p in _lstPiersnica
         where p.AdresLesny == Adres_lesny && p.Stopien == Stopien && p.IdGatRap == Id_gat_rap && p.Wysokosc != 0
         select p.Wysokosc).Take(5).ToList();

      if (l.Count > 0) Wysokosc_1 = l[0];
      if (l.Count > 1) Wysokosc_2 = l[1];
      if (l.Count > 2) Wysokosc_3 = l[2];
      if (l.Count > 3) Wysokosc_4 = l[3];
      if (l.Count > 4) Wysokosc_5 = l[4];
    }

    /// <summary>
    /// Groups the trees of the address and status by degree and species-diary id, and inserts one
    /// diary row per group with six assortment counts and up to five heights.
    /// </summary>
    private void ZapiszRaptularzPiersnica(string adresLesny, StandingTreesStatus status)
    {
      int w1, w2, w3, w4, w5;
      var lstTMP =
          (from p in _lstPiersnica
           where p.AdresLesny == adresLesny && p.Status == status
           group p by new { p.Stopien, p.IdGatRap } into grupa
           select new Raptularz_piersnica(
             adresLesny,
             grupa.Key.Stopien,
             grupa.Key.IdGatRap,
             _lstPiersnica.Where(pk1 => pk1.AdresLesny == adresLesny && pk1.Sortyment == "I WA" && pk1.Stopien == grupa.Key.Stopien && pk1.IdGatRap == grupa.Key.IdGatRap).Count(),
             _lstPiersnica.Where(pk1 => pk1.AdresLesny == adresLesny && pk1.Sortyment == "II WB,S1" && pk1.Stopien == grupa.Key.Stopien && pk1.IdGatRap == grupa.Key.IdGatRap).Count(),
             _lstPiersnica.Where(pk1 => pk1.AdresLesny == adresLesny && pk1.Sortyment == "III WCD, S234" && pk1.Stopien == grupa.Key.Stopien && pk1.IdGatRap == grupa.Key.IdGatRap).Count(),
             _lstPiersnica.Where(pk1 => pk1.AdresLesny == adresLesny && pk1.Sortyment == "A" && pk1.Stopien == grupa.Key.Stopien && pk1.IdGatRap == grupa.Key.IdGatRap).Count(),
             _lstPiersnica.Where(pk1 => pk1.AdresLesny == adresLesny && pk1.Sortyment == "B" && pk1.Stopien == grupa.Key.Stopien && pk1.IdGatRap == grupa.Key.IdGatRap).Count(),
             _lstPiersnica.Where(pk1 => pk1.AdresLesny == adresLesny && pk1.Sortyment == "C/S" && pk1.Stopien == grupa.Key.Stopien && pk1.IdGatRap == grupa.Key.IdGatRap).Count(),
             0, 0, 0, 0, 0)
          ).ToList();
      foreach (Raptularz_piersnica rap_pier in lstTMP)
      {
        // Heights are reset to 0 for each group, so that values left over from the previous group
        // are not inserted.
        w1 = 0; w2 = 0; w3 = 0; w4 = 0; w5 = 0;
        DajWysokoscRaptularzPiersnica(rap_pier.Adres_lesny, rap_pier.Stopien, rap_pier.Id_gat_rap, ref w1, ref w2, ref w3, ref w4, ref w5);
        proxy.InsertIntoDiaryBHD(rap_pier.Stopien, rap_pier.Id_gat_rap, rap_pier.Klasa_1, rap_pier.Klasa_2, rap_pier.Klasa_3, rap_pier.Klasa_A, rap_pier.Klasa_B, rap_pier.Klasa_C, w1, w2, w3, w4, w5);
      }
      lstTMP.Clear();
    }

    /// <summary>
    /// Device floor code 2 becomes 1; codes 0 and 1, and any other value, become 0.
    /// </summary>
    private int DecodeCaliperFloor(int floor)
    {
      switch (floor)
      {
        case 0:
        case 1:
          return 0;
        case 2:
          return 1;
        default: return 0;
      }
    }

    #endregion

    #region Internal Methods
    /// <summary>
    /// Recomputes the error flag of every estimate row from the trees sharing its Oid. A row is
    /// erroneous when any of its trees has a diameter or height-range error, or when it has a
    /// species-height error while HEIGHT_CONTROLS is on. This replaces the flag from
    /// DajSzacunkiLista, so the database status no longer counts, and AktualizujCzynnosc is then
    /// called on the row.
    /// </summary>
    internal void AktualizujBledyWysokosci()
    {
      bool ubw = Melvavan.Core.Settings.HEIGHT_CONTROLS;
      for (int i = 0; i < _lstSzacunekLista.Count; i++)
      {
        SzacunekLista sl = _lstSzacunekLista[i];
        int id = sl.Oid;
        List<Piersnica> lstPiersnice = new List<Piersnica>();
        foreach (Piersnica p in _lstPiersnica)
        {
          if (p.Oid == id) lstPiersnice.Add(p);
        }

        bool hasHeightError = false;
        bool hasOtherError = false;
        foreach (Piersnica piersnica in lstPiersnice)
        {
          if (!hasHeightError) hasHeightError = ContainsHeightError(piersnica.Id, piersnica.AdresLesny);
          if (!hasOtherError) hasOtherError = ContainsOtherError(piersnica.Id, piersnica.AdresLesny);
          // The scan stops as soon as both kinds of error have been found, because neither flag
          // can change after that.
          if (hasHeightError && hasOtherError) break;
        }

        _lstSzacunekLista[i].bledny = hasOtherError || (hasHeightError && ubw);
        //nowa aktualizacja czynności
        _lstSzacunekLista[i].AktualizujCzynnosc();
      }
    }

    /// <summary>
    /// Tree ids are compared exactly, case included, while addresses are compared after trimming.
    /// </summary>
    private bool ContainsOtherError(string id, string adres_lesny)
    {
      foreach (BladPiersnicaKlasa pk in _lstBladPiersnicaKlasa)
      {
        if (pk.Id == id && pk.adres_lesny.Trim() == adres_lesny.Trim()) return true;
      }
      foreach (BladPiersnicaZakres pz in _lstBladPiersnicaZakres)
      {
        if (pz.Id == id && pz.adres_lesny.Trim() == adres_lesny.Trim()) return true;
      }
      foreach (BladWysokoscZakres wz in _lstBladWysokoscZakres)
      {
        if (wz.Id == id && wz.adres_lesny.Trim() == adres_lesny.Trim()) return true;
      }
      return false;
    }

    /// <summary>
    /// Ids are compared after trimming and lower-casing, so " ab" and "AB" match; addresses are
    /// compared after trimming only.
    /// </summary>
    private bool ContainsHeightError(string id, string adres_lesny)
    {
      foreach (BladWysokoscGatunek bl in _lstBladWysokoscGatunek)
      {
        if (bl.Id.Trim().ToLower().Equals(id.Trim().ToLower()) && bl.adres_lesny.Trim() == adres_lesny.Trim()) return true;
      }
      return false;
    }

    #region Caliper and proxy
    /// <summary>
    /// Created in the constructor and disposed in Dispose; GetCaliperData reads areas and records
    /// from it.
    /// </summary>
    public readonly Caliper SrednicomierzCaliper;
    /// <summary>
    /// Database access: the estimate queries in DajSzacunkiBaza and the transaction and diary
    /// writes in DodajSztuki all go through this instance.
    /// </summary>
    private Rejestrator.RejestratorProxy proxy;

    #endregion
    #endregion
  }
}
