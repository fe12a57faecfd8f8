/*
 * Both methods delegate to the inherited proxy's GetIncomeDir overloads: given a string, one
 * resolves a nullable id, and without one it returns a bindable value list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Srednicomierz.PomiaryRod;

namespace Srednicomierz
{
    class WKierPrzychodDic : LesnikDict
    {
        public override Nullable<Int32> Id(string strValue)
        {
            return proxy.GetIncomeDir(strValue);
        }

        public BindingList<String> List()
        {
            return proxy.GetIncomeDir();
        }
    }
}
