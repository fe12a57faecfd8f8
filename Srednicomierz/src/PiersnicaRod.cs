using System.Collections.Generic;
using System.Collections.ObjectModel;
using Srednicomierz.Bledy;
using Srednicomierz.Bledy.BledyRod;
using Srednicomierz.ROD;

namespace Srednicomierz
{
    /// <summary>
    /// Jedna sztuka (stos) pozyskanego drewna ze średnicomierza. Bledny i BlednyKjw idą za jej
    /// listą błędów: każda zmiana tej listy jest zgłaszana przez Changed z Oid sztuki.
    /// </summary>
    public class PiersnicaRod
    {
        /// <summary>
        /// Raised only after the error list changes, with just the Oid. Listeners find the piece by
        /// that Oid.
        /// </summary>
        public event RodLista.UpdateHandledPiersnica Changed;

        public int Oid { get; set; }
        public int Id { get; private set; }
        public string AdresLesny { get; set; }
        public string Sortyment { get; private set; }
        public string Gatunek { get; private set; }
        public int Dlugosc { get; private set; }
        public int Wysokosc { get; private set; }
        public int Szerokosc { get; private set; }
        public string RodzajSrednicy { get; private set; }
        public StandingTreesStatus StatusRp { get; private set; }
        public string Uszkodzenia { get; private set; }
        public int Bark { get; private set; }
        public int Ilosc { get; private set; }
        public string Uwaga { get; private set; }
        public int? IdWykonawcy { get; private set; }
        public bool Zapisano { get; set; }
        public Artykul WybranyArtykul { get; set; }
        public BledyRod Bledy { get; private set; }
        public bool Bledny { get; private set; }
        public bool BlednyKjw { get; private set; }

        /// <summary>
        /// Numer sztuki z cyfrą kontrolną po kresce, np. 1234 daje "123/4".
        /// </summary>
        public string FormattedId
        {
            // Single-digit numbers get a leading zero part, so 7 gives "0/7".
            get { return string.Format("{0}/{1}", Id / 10, Id % 10); }
        }

        /// <summary>
        /// The forest address comes from the area, not from a separate argument.
        /// </summary>
        public PiersnicaRod(ref ObszarRod obszarRod, string sortyment, string gatunek, int dlugosc, int wysokosc, int szerokosc, string rodzajSrednicy,
                            List<BladBase> bledy, int id, StandingTreesStatus status, int oid, string uszkodzenia, int bark, int ilosc, string uwaga,
                            int? idWykonawcy, bool zapisano, List<Artykul> artykuly, Artykul wybranyArtykul)
        {
            AdresLesny = obszarRod.AdresLesny;
            Sortyment = sortyment;
            Gatunek = gatunek;
            Dlugosc = dlugosc;
            Wysokosc = wysokosc;
            Szerokosc = szerokosc;
            RodzajSrednicy = rodzajSrednicy;
            Id = id;
            StatusRp = status;
            Oid = oid;
            Uszkodzenia = uszkodzenia;
            Bark = bark;
            Ilosc = ilosc;
            Uwaga = uwaga;
            IdWykonawcy = idWykonawcy;
            Zapisano = zapisano;
            WybranyArtykul = wybranyArtykul;

            Bledy = new BledyRod();
            // Subscribing before the copy loop lets each Add set Bledny and BlednyKjw for the
            // starting errors. Changed has no subscribers yet, so nothing is raised outside the
            // constructor.
            Bledy.UpdateChanged += Bledy_UpdateChanged;
            // The caller clears its list afterwards, so the errors are copied.
            foreach (BladBase blad in bledy)
                Bledy.Add(blad);
        }

        /// <summary>
        /// The flags are taken from the event arguments, not recomputed, so they always match the
        /// last report from Bledy.
        /// </summary>
        private void Bledy_UpdateChanged(object sender, UpdateEventArgs e)
        {
            Bledny = e.Bledny;
            BlednyKjw = e.BlednyKjw;
            if (Changed != null)
                Changed(this, new UpdatePiersnicaRodEventArgs(Oid));
        }
    }

    /// <summary>
    /// Lista sztuk; zmiana błędów którejkolwiek z nich podnosi UpdateHadleChanged z jej Oid.
    /// </summary>
    public class LstRodPiersnica : Collection<PiersnicaRod>
    {
        public event RodLista.UpdateHandledPiersnica UpdateHadleChanged;

        /// <summary>
        /// Each piece is hooked when added and unhooked when removed or cleared, so pieces that
        /// have left the list no longer raise UpdateHadleChanged.
        /// </summary>
        protected override void InsertItem(int index, PiersnicaRod item)
        {
            item.Changed += Item_Changed;
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Changed -= Item_Changed;
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            // Items are unhooked before base.ClearItems, while they can still be enumerated.
            foreach (PiersnicaRod item in this)
                item.Changed -= Item_Changed;
            base.ClearItems();
        }

        private void Item_Changed(object sender, UpdatePiersnicaRodEventArgs e)
        {
            // Forwarded with the list as sender and the piece's arguments unchanged.
            if (UpdateHadleChanged != null)
                UpdateHadleChanged(this, e);
        }
    }
}
