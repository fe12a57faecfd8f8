/*
 * Maps a comment text to its code by creating a fresh RejestratorProxy on every Id call.
 */
using Rejestrator;

namespace Srednicomierz
{
    class UwagaDic
    {
        public string Id(string strValue)
        {
            RejestratorProxy proxy = new RejestratorProxy();
            return proxy.GetCommentCode(strValue);
        }
    }
}
