/*
 * Event data carrying one integer oid, fixed at construction in a readonly field and exposed only
 * through a getter, so handlers cannot change it.
 */
using System;

namespace Srednicomierz
{
    public class UpdatePiersnicaRodEventArgs:EventArgs
    {
        #region fields
        private readonly int _oid;
        #endregion
        #region constructor
        public UpdatePiersnicaRodEventArgs(int oid)
        {
            _oid = oid;
        }
        #endregion
        #region properties
        public int Oid
        {
            get { return _oid; }
        }
        #endregion
    }
}
