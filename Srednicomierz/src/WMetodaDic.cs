/*
 * Resolves a method text to a nullable id through the proxy inherited from LesnikDict.
 */
using Srednicomierz.PomiaryRod;

namespace Srednicomierz
{
    class WMetodaDic:LesnikDict 
    {
        public override int? Id(string strValue)
        {
            return proxy.GetMethodId(strValue);
        }
    }
}
