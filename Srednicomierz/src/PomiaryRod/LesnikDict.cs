/*
 * Base for string-to-id dictionary lookups; each instance creates its own RejestratorProxy for
 * subclasses to query.
 */
using System;
using Rejestrator;

namespace Srednicomierz.PomiaryRod
{
    public abstract class LesnikDict
    {
        protected RejestratorProxy proxy;
        public LesnikDict()
        {
            proxy = new RejestratorProxy();
        }

        public abstract Nullable<Int32> Id(string strValue);
    }
}
