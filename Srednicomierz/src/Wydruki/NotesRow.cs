using System.Collections.Generic;

namespace Srednicomierz.Wydruki
{
    /// <summary>
    /// Jeden stopień pierśnicy w drukowanym raptularzu: liczba drzew w grupach i do pięciu
    /// wysokości.
    /// </summary>
    internal class NotesRow
    {
        /// <summary>
        /// Nazwy sortymentów z Piersnica.Sortyment w kolejności drukowanych kolumn: WA, WB/S1,
        /// WC-WD/S234, A, B, C/S.
        /// </summary>
        private static readonly string[] Columns = { "I WA", "II WB,S1", "III WCD, S234", "A", "B", "C/S" };

        private readonly int _stopien;
        private readonly int[] _trees = new int[6];
        private readonly List<int> _lengths = new List<int>();

        public NotesRow(int stopien)
        {
            _stopien = stopien;
        }

        /// <summary>
        /// Zakres pierśnic stopnia: 2 cm do 26 (8 to 7-8), dalej 4 cm (29 to 27-30); stopień 6
        /// zbiera pierśnice poniżej 7.
        /// </summary>
        public string GetExtent()
        {
            if (_stopien < 7)
                return "<7";
            if (_stopien <= 26)
                return string.Format("{0}-{1}", _stopien - 1, _stopien);
            return string.Format("{0}-{1}", _stopien - 2, _stopien + 1);
        }

        /// <summary>
        /// Zapamiętuje pięć pierwszych podanych wysokości; 0 oznacza brak wysokości.
        /// </summary>
        public void AddLength(int wysokosc)
        {
            if (wysokosc != 0 && _lengths.Count < 5)
                _lengths.Add(wysokosc);
        }

        public void AddTree(string sortyment)
        {
            int i = System.Array.IndexOf(Columns, sortyment);
            if (i >= 0)
                _trees[i]++;
        }

        public int[] GetTreesCount()
        {
            return (int[])_trees.Clone();
        }

        public string[] GetLengths()
        {
            var lengths = new string[5];
            for (int i = 0; i < 5; i++)
                lengths[i] = i < _lengths.Count ? _lengths[i].ToString() : "";
            return lengths;
        }
    }
}
