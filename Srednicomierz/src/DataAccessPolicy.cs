/*
 * Logs each exception passed to Handle at error level through log4net and returns true. One shared
 * instance is exposed through Instance and is built by the nested holder class on first access.
 */
using System;
using System.Runtime.Remoting;
using log4net;

namespace Srednicomierz
{
	public class DataAccessPolicy : IExceptionHandlingPolicy
	{
		private readonly ILog _log = LogManager.GetLogger(typeof(DataAccessPolicy));

		public static DataAccessPolicy Instance
		{
			get { return Nested.instance; }
		}

		

		#region IExceptionHandlingPolicy Members

		public bool Handle(Exception exc)
		{
			_log.Error(exc);
			return true;
		}

		#endregion

		class Nested
		{
			// Explicit static constructor to tell C# compiler
			// not to mark type as beforefieldinit
			static Nested()
			{
			}
			internal static readonly DataAccessPolicy instance = new DataAccessPolicy();
		}

		/// <summary>
		/// The private constructor means Nested.instance is the only instance.
		/// </summary>
		DataAccessPolicy()
		{
		}
		static class Policies
		{
			public const string BusinessLogic = "BLL Policy";
			public const string DataAccess = "Data Access Policy";
		}
	}

}
