/*
 * Runs an operation under DataAccessPolicy, or passes an already-caught exception to that policy.
 * The policy's Handle decides what happens: true means the exception is rethrown, false means it
 * is swallowed.
 */
using System;

namespace Srednicomierz
{
    public static class HandleExceptions
    {
        public static void DataAccess(Action operation)
        {
            Handle(operation, DataAccessPolicy.Instance);
        }

        public static T DataAccess<T>(Func<T> operation)
        {
            return Handle(operation, DataAccessPolicy.Instance);
        }

        public static void DataAccess(Exception exception)
        {
            Handle(exception, DataAccessPolicy.Instance);
        }

        /// <summary>
        /// The lambda stores the result in the captured ret. If the operation throws and the policy
        /// swallows the exception, the caller gets default(T), such as null or 0.
        /// </summary>
        private static T Handle<T>(Func<T> operation, IExceptionHandlingPolicy policy)
        {
            var ret = default(T);
            Handle(() => ret = operation.Invoke(), policy);
            return ret;
        }

        private static void Handle(Action operation, IExceptionHandlingPolicy policy)
        {
            try
            {
                operation.Invoke();
            }
            catch (Exception ex)
            {
                // A bare throw; rethrows the caught exception with its original stack trace.
                if (policy.Handle(ex))
                    throw;
            }
        }

        private static void Handle(Exception exception, IExceptionHandlingPolicy policy)
        {
            if (policy.Handle(exception))
                throw exception;
        }
    }
}
