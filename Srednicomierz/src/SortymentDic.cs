using Srednicomierz.PomiaryRod;

namespace Srednicomierz
{
    class SortymentDic : LesnikDict
    {
        /// <summary>
        /// Returns null when the proxy finds no assortment with that code.
        /// </summary>
        public override int? Id(string strValue)
        {
            return proxy.GetAssortmentId(strValue);
        }
    }
}
