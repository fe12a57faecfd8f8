using System;
using System.Collections.Generic;
using Rejestrator;
using Srednicomierz.Bledy;

namespace Srednicomierz.Pomiary
{
    public class Piersnica
    {
        private string _adresLesny;
        private string _sortyment;
        private string _gatunek;

        private Int32? _idGatunek;
        /// <summary>
        ///  Id gatunku.
        /// </summary>
        public Int32? IdGatunek
        {
            get { return _idGatunek; }
            set { _idGatunek = value; }
        }

        private Int32? _idGatRap;
        /// <summary>
        /// Id gatunku raportu.
        /// </summary>
        public Int32? IdGatRap
        {
            get { return _idGatRap; }
            set { _idGatRap = value; }
        }
        
        private Int32? _stopien;
        private Int32 _wysokosc;
        private bool _bledny;
        private enumKodyBledow _kodBledu = enumKodyBledow.PRAWIDLOWY;
        private string _bladOpis = string.Empty;
        private Int32 _oid;

        public string Id { get; set; }
        /// <summary>
        /// Piętro drzewa
        /// </summary>
        public int Pietro { get; private set; }
        /// <summary>
        /// Adres lesny
        /// </summary>
        public string AdresLesny 
        {
            get { return _adresLesny; }
	        set 
	        { 
		        _adresLesny = value;
	        }
        }

        public string Sortyment
        {
            get { return _sortyment; }
        }

        public string Gatunek
        {
            get { return _gatunek; }
        }

        public int Piers13 { get; private set; }

        public int Wysokosc
        {
            get { return _wysokosc; }
        }

        public Int32? Stopien
        {
            get { return _stopien; }
            set { _stopien = value; }
        }

        public bool Bledny
        {
            get { return _bledny; }
        }

        public enumKodyBledow KodBledu
        {
            get { return _kodBledu; }
        }

        public string BladOpis
        {
            get { return _bladOpis; }
        }


        public StandingTreesStatus Status { get; private set; }
        public int Oid
        {
            get { return _oid; }
            set { _oid = value; }
        }

        /// <summary>
        /// Kopiuje zawartość obiektu pomiarowego.
        /// </summary>
        /// <param name="adresLesny"></param>
        /// <param name="sortyment"></param>
        /// <param name="gatunek"></param>
        /// <param name="idGatunek"></param>
        /// <param name="idGatRap"></param>
        /// <param name="piersnica"></param>
        /// <param name="stopien"></param>
        /// <param name="wysokosc"></param>
        /// <param name="bledny"></param>
        /// <param name="kodBledu"></param>
        /// <param name="bladOpis"></param>
        /// <param name="pietro"></param>
        /// <param name="id"></param>
        /// <param name="status"></param>
        /// <param name="oid"></param>
        private void Kopiuj(string adresLesny, string sortyment, string gatunek, Int32? idGatunek, Int32? idGatRap, int piersnica, Int32? stopien, int wysokosc,
            bool bledny, enumKodyBledow kodBledu, string bladOpis, int pietro, string id, StandingTreesStatus status, Int32 oid)
        {
            _adresLesny = adresLesny;
            _sortyment = sortyment;
            _gatunek = gatunek;
            _idGatunek = idGatunek;
            _idGatRap = idGatRap;
            Piers13 = piersnica;
            _stopien = stopien;
            _wysokosc = wysokosc;
            _bledny = bledny;
            _kodBledu = kodBledu;
            _bladOpis = bladOpis;
            Pietro = pietro;
            Id = id;
            Status = status;
            _oid = oid;
        }

        /// <summary>
        /// Tworzy obiekt pomiarowy na podstawie innego obiektu pomiarowego.
        /// Kopiuje wszystkie atrybuty obiektu p do nowego obiektu.
        /// </summary>
        /// <param name="p">Obiekt pomiarowy, który powinien być skopiowany.</param>
        public Piersnica(Piersnica p)
        {
            Kopiuj(p.AdresLesny, p.Sortyment, p.Gatunek, p.IdGatunek, p.IdGatRap, p.Piers13, p.Stopien, p.Wysokosc, p.Bledny,
                p.KodBledu, p.BladOpis, p.Pietro, p.Id, p.Status, p.Oid);
        }

        /// <summary>
        /// Tworzy obiekt pomiarowy na podstawie przekazanych danych. Jeżeli podawana jest wysokość, ona takżę
        /// jest sprawdzana i wyliczany jest stopień. W przypadku niekompletnych danych, powstają także przypisane
        /// do nich błędy, jeżeli one wystąpią.
        /// </summary>
        /// <param name="obszar">Obszar, z którego pochodzi adres leśny.</param>
        /// <param name="sortyment">Sortyment, do którego kwalifikuje się biomiar (litera)</param>
        /// <param name="gatunek">Gatunek</param>
        /// <param name="piersnica">Pierśnica [cm]</param>
        /// <param name="wysokosc">Wysokość [0.1m]</param>
        /// <param name="pietro">Piętro drzewostanu</param>
        /// <param name="lstBlad">Lista błędów, do której będą dołączone ewentualne nowe błędy.</param>
        /// <param name="id"></param>
        /// <param name="status"></param>
        /// <param name="oid"></param>
        public Piersnica(ref Obszar obszar, string sortyment, string gatunek, decimal piersnica, decimal wysokosc, int pietro, 
            ref List<BladBase> lstBlad, string id, StandingTreesStatus status, Int32 oid)
        {
            string minMax = string.Empty;
            Gatunek g = new Gatunek();

            Id = id;
            _adresLesny = obszar.AdresLesny;
            _gatunek = gatunek;
            _idGatunek = g.Id_Gatunek(gatunek); 
            Pietro = pietro;
            // Truncates toward zero, so 34.9 is stored as 34, while the range checks below still
            // use the decimal value.
            Piers13 = (int)piersnica;
            _sortyment = Srednicomierz.Sortyment.SortymentDb(sortyment);
            Status = status;
            _oid = oid;

            // A null result means the diameter is outside 7..186 cm; no class midpoint exists, so
            // nothing after this can be checked.
            Int32? stopien = DajStopien(piersnica);

            // Sprawdzenie, czy piersnica miesci sie w przedziale. W innym przypadku
            // nie ma szans na wyznaczenie stopnia pomiaru.
            if (stopien.HasValue)
            {
                _stopien = stopien;
            }
            else
            {
                // Only this error and the class-range error mark the whole area as faulty; a
                // height error leaves obszar.Bledny unchanged.
                _bledny = true;
                _kodBledu = enumKodyBledow.BLAD_WYZNACZANIA_SRODKA_KLASY_DLA_PIERSNICY;
                // The description is a pipe-separated header row followed by semicolon-separated
                // values, e.g. "Pierśnica poza zakresem;|Gat.;Pierśnica;Klasa;|SO;5;A;|".
                _bladOpis = "Pierśnica poza zakresem;|Gat.;Pierśnica;Klasa;|" + gatunek + ";" + piersnica.ToString() +
                    ";" + _sortyment + ";|";
                obszar.Bledny = true;
                
                BladPiersnicaZakres blad = new BladPiersnicaZakres(_adresLesny, gatunek, piersnica, _sortyment, Id, Status);
                lstBlad.Add(blad);
                // Returns early, so height and class are never checked and _wysokosc stays 0.
                return;
            }

            // Sprawdzenie, czy wysokość, jeżeli podana, jest w normie.
            _wysokosc = (int)wysokosc;
            // Runs only after _stopien has been set, because the allowed height band is looked up
            // per diameter class.
            if (!PrawidlowaWysokosc(_stopien, wysokosc, ref minMax))
            {
                // Each later failure overwrites _kodBledu and _bladOpis, so only the last error
                // survives on the object, while lstBlad keeps all of them.
                _bledny = true;
                _kodBledu = enumKodyBledow.WYSOKOSC_POZA_ZAKRESEM;
                _bladOpis = "Wysokość poza zakresem;|Gat.;Pierśnica;Rodzaj przekroczenia;|" + gatunek + ";" + 
                    piersnica.ToString() + ";" + minMax + ";|";

                BladWysokoscZakres blad = new BladWysokoscZakres(_adresLesny, gatunek, piersnica, 
                    minMax, _wysokosc, Id, Status);
                lstBlad.Add(blad);

                // Cleared after the error is built, so the error still carries the rejected height
                // while the measurement stores it as not given.
                _wysokosc = 0;
            }

            // Sprawdzenie, czy piersnica miesci sie w przedziale klasy, do ktorej ma byc przypisany pomiar.
            if (!PrawidlowaPiersnica(piersnica, _sortyment))
            {
                _bledny = true;
                _kodBledu = enumKodyBledow.BLEDNA_PIERSNICA_DLA_SORTYMENTU;
                _bladOpis = "Zły stopień pierśnicy w klasie;|Gat.;Pierśnica;Klasa;|" + gatunek + ";" + 
                    piersnica.ToString() + ";" + _sortyment + ";|";
                obszar.Bledny = true;

                BladPiersnicaKlasa blad = new BladPiersnicaKlasa(_adresLesny, gatunek, piersnica, _sortyment, Id, Status);
                lstBlad.Add(blad);
            }
        }

        /// <summary>
        /// Sprawdza prawidłowość wysokości dla przekazanego stopnia. W przypadku niezgodności zwraca w parametrze
        /// "minMax" rodzaj przekroczenia ("min" lub "max").
        /// </summary>
        /// <param name="stopien">Stopień, z którym ma być porównana wysokość.</param>
        /// <param name="wysokosc">Wysokość, którą ma być sprawdzona.</param>
        /// <param name="minMax">Rodzaj przekroczenia, ustawiany w razie wykrycia niezgodności.</param>
        /// <returns>True - prawidłowa wysokość, false - wysokość poza zakresem.</returns>
        private static bool PrawidlowaWysokosc(Nullable<Int32> stopien, decimal wysokosc, ref string minMax) 
        {
            // Jeżeli nie podano wysokości, to jest nie ma sprawdzać.
            if (wysokosc == 0)
            {
                return true;
            }

            int min;
            int max;
            RejestratorProxy proxy = new RejestratorProxy();

            proxy.GetMinMaxHeight(stopien, out min, out max);
            // Both bounds are inclusive.
            if (wysokosc <= max && wysokosc >= min)
            {
                return true;
            }
            else if (wysokosc < min)
            {
                minMax = "min";
                return false;
            }
            else if (wysokosc > max)
            {
                minMax = "max";
                return false;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Sprawdza, czy pierśnica mieści się w przedziale dopuszczalnym dla danego sortymentu.
        /// </summary>
        /// <param name="piersnica">Pierśnica dla pomiaru.</param>
        /// <param name="sortymentDb">Sortyment dla pomiaru.</param>
        /// <returns>True - pierśnica prawidłowa dla danego sortymentu.</returns>
        private static bool PrawidlowaPiersnica(decimal piersnica, string sortymentDb)
        {
            // Matches exact strings as returned by SortymentDb, including spaces and commas; any
            // other value, or null, fails.
            switch (sortymentDb)
            {
                case "I WA":
                    // Every class shares the upper limit of 185 cm and differs only in its lower
                    // limit.
                    if (piersnica >= 35 && piersnica <= 185)
                    {
                        return true;
                    }
                    break;
                case "II WB,S1":
                    if (piersnica >= 15 && piersnica <= 185)
                    {
                        return true;
                    }
                    break;
                case "III WCD, S234":
                    if (piersnica >= 7 && piersnica <= 185)
                    {
                        return true;
                    }
                    break;
                case "A":
                    if (piersnica >= 35 && piersnica <= 185)
                    {
                        return true;
                    }
                    break;
                case "B":
                    if (piersnica >= 25 && piersnica <= 185)
                    {
                        return true;
                    }
                    break;
                case "C/S":
                    if (piersnica >= 17 && piersnica <= 185)
                    {
                        return true;
                    }
                    break;
                default:
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Wylicza stopień dla pomiaru, jako środek klasy, w której znajduje się pomiar, na podstawie pierśnicy.
        /// </summary>
        /// <param name="piersnica"></param>
        /// <returns>Nullable. Null znaczy, że niemożna wyliczyć stopnia, bo pierśnica jest poza zakresem.</returns>
        private static Int32? DajStopien(decimal piersnica)
        {
            Int32? stopien = null;
            // Truncates first, so 26.9 falls into the 2 cm band and 27.0 into the 4 cm band.
            int piers = (int)piersnica;

            if (piers > 6 && piers < 27)
            {
                // Rounds up to an even number in 2 cm steps, e.g. 7 and 8 both give 8, and 25 and
                // 26 give 26.
                stopien = ((piers + 1) / 2) * 2;//zaokr do podziałki X2
            }
            else if (piers >= 27 && piers < 187)
            {
                // 4 cm classes with odd midpoints, e.g. 27..30 give 29, 31..34 give 33, and
                // 183..186 give 185.
                stopien = ((piers + 1) / 4) * 4 + 1;//zaokr do podziałki X4 i powiększ o 1
            }

            return stopien;
        }
    }
}
