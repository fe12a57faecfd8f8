using Srednicomierz.PomiaryRod;

namespace Srednicomierz
{
    class WRodzajSrednicyDic : LesnikDict
    {
        /// <summary>
        /// Returns null when the proxy finds no diameter kind with that code.
        /// </summary>
        public override int? Id(string strValue)
        {
            return proxy.GetDiameterKindId(strValue);
        }
    }
}
