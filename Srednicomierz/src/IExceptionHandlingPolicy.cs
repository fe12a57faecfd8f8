/*
 * Contract for policies that take an exception and answer with a bool.
 */
using System;

namespace Srednicomierz
{
    internal interface IExceptionHandlingPolicy
    {
        bool Handle(Exception exc);
    }
}
