using Srednicomierz.PomiaryRod;

namespace Srednicomierz
{
    class WUszkodzeniaDic : LesnikDict
    {
        /// <summary>
        /// Returns null when the proxy finds no damage with that code.
        /// </summary>
        public override int? Id(string strValue)
        {
            return proxy.GetDamageId(strValue);
        }
    }
}
