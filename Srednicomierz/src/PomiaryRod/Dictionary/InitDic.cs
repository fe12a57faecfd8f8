/*
 * Caches the KJW control flags fetched from RejestratorProxy and answers whether controls and
 * deductions apply. A set bit 0x1 means controls are off, and Potracenia also holds when bit 0x4
 * is set. AktualizujKontrole rewrites bit 0x1 locally without calling the proxy.
 */
using System.Collections.Generic;
using Melvavan.Core;
using Rejestrator;
using Srednicomierz.PomiaryRod;

namespace Srednicomierz.PomiaryRod.Dictionary
{
    public static class InitDic
    {
        private static int? _kontrole_kjw;

        public static bool Kontrole()
        {
            if (_kontrole_kjw == null) {
                var sc = new RejestratorProxy();
                _kontrole_kjw = sc.CheckKJWControls();
            }
            return !((_kontrole_kjw & 0x1) == 0x1);
        }

        public static bool Potracenia()
        {
            // A cached 0 is treated like an unloaded value, so the proxy is asked again.
            if (_kontrole_kjw == null || _kontrole_kjw == 0)
            {
                var sc = new RejestratorProxy();
                _kontrole_kjw = sc.CheckKJWControls();
            }
            return !((_kontrole_kjw & 0x1) == 0x1) || ((_kontrole_kjw & 0x4) == 0x4);
        }

        public static int? IdWykonawcy()
        {
            var rp = new RejestratorProxy();
            return rp.GetDefaultContractorId();
        }

        internal static void AktualizujKontrole(bool kontrole)
        {
            // Shifting right then left clears bit 0x1 and keeps the others, so 5 becomes 4 and
            // then gets 1 added back when kontrole is false.
            var kj = _kontrole_kjw == null ? 0 : (int)_kontrole_kjw;
            kj = kj >> 1;
            kj = kj << 1;
            
            _kontrole_kjw = kj + (kontrole ? 0x0 : 0x1);
        }
    }
}
