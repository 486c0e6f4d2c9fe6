/*
 * SqlServer project repository whose behaviour all comes from ProjectCommonRepository; it adds
 * only an empty constructor.
 */
namespace Galtarix.CEBPM.Server.Repository.SqlServer
{
	using Galtarix.CEBPM.Server.Repository.SqlCommon;
	public class ProjectRepository : ProjectCommonRepository
	{
		public ProjectRepository()
		{
		}
	}
}
