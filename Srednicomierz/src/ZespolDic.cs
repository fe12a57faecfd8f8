/*
 * Resolves a team name to a nullable id through the inherited proxy.
 */
namespace Srednicomierz
{
	class ZespolDic : PomiaryRod.LesnikDict
	{
		public override int? Id(string strValue)
		{
			return proxy.GetTeamId(strValue);
		}
	}
}
