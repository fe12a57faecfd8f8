/*
 * Event data carrying two flags, Bledny and BlednyKjw. Both are fixed in the constructor and
 * exposed read-only, with the same names as the flags on RodLista.
 */
using System;

namespace Srednicomierz
{
    public class UpdateEventArgs : EventArgs
    {
        private readonly bool _bledny;
        private readonly bool _blednyKjw;
        public UpdateEventArgs(bool bledny, bool blednyKjw)
        {
            _bledny = bledny;
            _blednyKjw = blednyKjw;
        }

        public bool Bledny
        {
            get { return _bledny; }
        }

        public bool BlednyKjw
        {
            get { return _blednyKjw; }
        }
    }
}
