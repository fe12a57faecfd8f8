/*
 * Defines an error entry for a missing diameter kind, and BledyRod, a list of error entries that
 * tells a listener after each change. Every mutating member delegates to an inner List and then
 * calls CheckList. CheckList scans every entry and reports two flags: one for BladSortyment
 * entries and one for any other kind. Clear skips the scan and reports both flags false directly.
 * Reads such as the indexer get, Contains, IndexOf, CopyTo and enumeration pass straight through
 * and raise nothing.
 */
using System;
using System.Collections.Generic;
using Srednicomierz.Bledy.BledyRod;

namespace Srednicomierz.Bledy.BledyRod
{
    /// <summary>
    /// Unlike the header, the caption here is shorter, and ToString returns the caption.
    /// </summary>
    class BladBrakRodzajuSrednicy : BladBase
    {
        private const string HEADER = "Błąd braku rodzaju średnicy";
        private const string CAPTION = "Brak rodzaju średnicy";

        public BladBrakRodzajuSrednicy(string adresLesny, string gatunek, string id_sztuki, StandingTreesStatus status)
            : base(adresLesny, gatunek, HEADER, CAPTION, id_sztuki, status)
        {
        }

        public override string ToString()
        {
            return CAPTION;
        }
    }
}


namespace Srednicomierz.Bledy.BledyRod
{
    /// <summary>
    /// List of timber record errors that raises UpdateChanged after every change (Add, Insert,
    /// the indexer, Remove, RemoveAt and Clear), reporting whether any assortment errors and any other errors remain.
    /// </summary>
    public class BledyRod : IList<BladBase>
    {
        public delegate void UpdateHandled(object sender, UpdateEventArgs e);
        /// <summary>
        /// Raised synchronously on the thread that changed the list. It is null when nobody
        /// subscribes, which is checked before each raise.
        /// </summary>
        public event UpdateHandled UpdateChanged;
        private readonly List<BladBase> _lstBledy;

        public BledyRod()
        {
            _lstBledy = new List<BladBase>();
        }

        #region IList<BladBase> Members

        public IEnumerator<BladBase> GetEnumerator()
        {
            return _lstBledy.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region ICollection<BladBase> Members

        public void Add(BladBase item)
        {
            _lstBledy.Add(item);
            CheckList();
        }

        public void Clear()
        {
            _lstBledy.Clear();
            if (UpdateChanged != null)
            {
                UpdateEventArgs ea = new UpdateEventArgs(false, false);
                UpdateChanged(this, ea);
            }
        }

        public bool Contains(BladBase item)
        {
            return _lstBledy.Contains(item);
        }

        public void CopyTo(BladBase[] array, int arrayIndex)
        {
            _lstBledy.CopyTo(array, arrayIndex);
        }

        public bool Remove(BladBase item)
        {
            // CheckList runs even when the item was not found, so a Remove that returns false
            // still raises UpdateChanged with unchanged flags.
            bool result = _lstBledy.Remove(item);
            CheckList();
            return result;
        }

        public int Count
        {
            get { return _lstBledy.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        #endregion

        #region IList<BladBase> Members

        public int IndexOf(BladBase item)
        {
            return _lstBledy.IndexOf(item);
        }

        public void Insert(int index, BladBase item)
        {
            // An out-of-range index makes the inner List throw before CheckList, so no event is
            // raised; RemoveAt behaves the same.
            _lstBledy.Insert(index, item);
            CheckList();
        }

        public void RemoveAt(int index)
        {
            _lstBledy.RemoveAt(index);
            CheckList();
        }

        public BladBase this[int index]
        {
            get
            {
                return _lstBledy[index];
            }
            set
            {
                // Replacing an entry can move it between the two categories, so the flags are
                // recomputed.
                _lstBledy[index] = value;
                CheckList();
            }
        }
        #endregion

        /// <summary>
        /// Example: a list holding one BladSortymentKOKP and one BladBrakRodzajuSrednicy gives
        /// rodBledy true and sortBledy true. An empty list gives both false, the same as Clear.
        /// </summary>
        private void CheckList()
        {
            bool rodBledy = false;
            bool sortBledy = false;

            foreach (BladBase blad in _lstBledy)
            {
                // Subclasses of BladSortyment also match here, so every assortment check type sets
                // sortBledy rather than rodBledy.
                if (blad is BladSortyment)
                {
                    sortBledy = true;
                }
                else
                {
                    rodBledy = true;
                }
            }

            if(UpdateChanged != null)
            {
                UpdateEventArgs ea = new UpdateEventArgs(rodBledy, sortBledy);
                UpdateChanged(this, ea);
            }
        }
    }
}
