using System.Diagnostics;
using System.Windows.Forms;

namespace Srednicomierz
{
    /// <summary>
    /// Trzyma obliczenia jednego uruchomienia i prowadzi od odbioru danych ze średnicomierza do
    /// listy danego rodzaju.
    /// </summary>
    public class MelvavanApplication
    {
        public Obliczenia Oblicz { get; private set; }

        public ObliczeniaRod ObliczRod { get; private set; }

        /// <summary>
        /// Ustawiane przez FrmReceiver po udanym odbiorze.
        /// </summary>
        public bool TransferOk { get; set; }

        public static bool IsDebugMode
        {
            get { return Debugger.IsAttached; }
        }

        /// <summary>
        /// Odbiera dane danego rodzaju, a po udanym odbiorze pokazuje ich listę.
        /// </summary>
        public void ApplicationReStart(RodzajDanych rodzaj)
        {
            TransferOk = false;
            if (rodzaj == RodzajDanych.Szacunki && Oblicz == null)
                Oblicz = new Obliczenia();
            if (rodzaj == RodzajDanych.ROD && ObliczRod == null)
                ObliczRod = new ObliczeniaRod();

            using (var receiver = new FrmReceiver(this, rodzaj, Global.Title))
                receiver.ShowDialog();
            if (!TransferOk)
                return;

            using (Form lista = rodzaj == RodzajDanych.Szacunki ? (Form)new frmSzacunki(this) : new frmRod(this))
                lista.ShowDialog();
        }

        public void ZmienRokRaptularzy(int rok)
        {
            Global.RokRaptularzy = rok;
        }
    }
}
