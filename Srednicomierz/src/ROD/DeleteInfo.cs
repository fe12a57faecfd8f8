namespace Srednicomierz.ROD
{
    using System.Collections.Generic;
    using System.Windows.Forms;

    using Resco.Controls.AdvancedList;

    /// <summary>
    /// Klasa reprezentująca id w liście rekordów do usunięcia
    /// </summary>
    class DeleteInfo : IEqualityComparer<DeleteInfo>
    {
        /// <summary>
        /// Status rekordu RP
        /// </summary>
        public int StatusRP
        { get; set; }

        /// <summary>
        /// Status rekordu Stosu
        /// </summary>
        public int SztukaStos
        { get; set; }

        ///     <summary>
        /// Standardowa wymagana przez .Net metoda sprawdzająca, czy obiekty są sobie równe
        /// </summary>
        /// <param name="x">pierwszy z obiektów do sprawdzenia</param>
        /// <param name="y">drugi z obiektów do sprawdzenia</param>
        /// <returns>true jeżeli obiekty są takie same</returns>
        public bool Equals(DeleteInfo x, DeleteInfo y)
        {
            // Two records are equal only when address, RP status and stack status all match. A
            // null argument or a null Adres on x throws, because no null check is made.
            return x.Adres == y.Adres && x.StatusRP == y.StatusRP && x.SztukaStos == y.SztukaStos;
        }

        /// <summary>
        /// Standardowa wymagana przez .Net metoda generująca identyfikator
        /// Unikatowość identyfikatora nie jest sprawdzana
        /// </summary>
        /// <param name="obj">obiekt do przetestowania</param>
        /// <returns>identyfikator</returns>
        public int GetHashCode(DeleteInfo obj)
        {
            // This must stay consistent with Equals and hash the same three fields. XOR lets
            // different records collide, which only costs lookup speed. A null Adres throws here.
            return obj.Adres.GetHashCode() ^ obj.StatusRP.GetHashCode() ^ obj.SztukaStos.GetHashCode();
        }

        /// <summary>
        /// Adres rekordu do usunięcia
        /// </summary>
        public string Adres
        { get; set; }
    }
}
