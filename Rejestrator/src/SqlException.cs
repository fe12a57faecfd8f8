namespace Rejestrator
{
    using System;

    public class SqlException : Exception
    {
        private string _sql;

        public SqlException(string message) : base(message)
        {
        }

        public SqlException(string message, string sql) : base(message)
        {
            this._sql = sql;
        }

        /// <summary>
        /// With the one-argument constructor _sql is null, so the text still ends with "SQL: " and
        /// nothing after it.
        /// </summary>
        public override string Message
        {
            get
            {
                return string.Format("{0} SQL: {1}", base.Message, this._sql);
            }
        }
    }
}
