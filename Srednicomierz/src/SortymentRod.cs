/*
 * Holds an assortment code and two flags that the constructor fetches once through a new
 * RejestratorProxy.
 */
namespace Srednicomierz
{
    class SortymentRod
    {
        public SortymentRod(string kod)
        {
            Kod = kod;
            Rejestrator.RejestratorProxy rejestrator = new Rejestrator.RejestratorProxy();
            bool w, z;
            // A single lookup by code fills both out flags.
            rejestrator.GetAssortmentByCode(kod, out w, out z);
            Wielkowymiarowe = w;
            Zerdzie = z;
        }

        public bool Wielkowymiarowe { get; set; }

        public bool Zerdzie { get; set; }

        public string Kod { get; set; }
    }
}
