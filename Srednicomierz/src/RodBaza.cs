using System;

namespace Srednicomierz
{
    /// <summary>
    /// Pozycja planu z bazy z jej adresem leśnym i statusem ramki (RP).
    /// </summary>
    public class RodBaza
    {
        public string NrPozPlanu { get; private set; }
        public string AdresLesny { get; private set; }
        public string GrCzyn { get; private set; }
        public StandingTreesStatus Status { get; private set; }
        public string StTrudnosci { get; private set; }
        public string WsplZwieksz { get; private set; }
        public string KierPrzychodu { get; private set; }

        public RodBaza(string nrPozPlanu, string adresLesny, string grCzyn, string statusRP, string stTrudnosci, string wsplZwieksz, string kierPrzychodu)
        {
            NrPozPlanu = nrPozPlanu;
            AdresLesny = adresLesny;
            GrCzyn = grCzyn;
            // The status comes as its name ("R") or its number ("10").
            Status = (StandingTreesStatus)Enum.Parse(typeof(StandingTreesStatus), statusRP, true);
            StTrudnosci = stTrudnosci;
            WsplZwieksz = wsplZwieksz;
            KierPrzychodu = kierPrzychodu;
        }
    }
}
