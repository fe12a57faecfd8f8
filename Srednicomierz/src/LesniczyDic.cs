/*
 * Forester lookup for LesnikDict that delegates the id query to the proxy.
 */
#region Using Directives


#endregion

namespace Srednicomierz
{
	using PomiaryRod;

	public class LesniczyDic : LesnikDict
	{
		public override int? Id(string strValue)
		{
			return proxy.GetForesterId(strValue);
		}

	}
}
