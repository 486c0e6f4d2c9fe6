/*
 * Reuses the common project repository unchanged, adding only a parameterless base constructor
 * call.
 */
using Galtarix.CEBPM.Server.Repository.SqlCommon;

namespace Galtarix.CEBPM.Server.Repository.SqlAzure
{
	public class ProjectRepository : ProjectCommonRepository
	{
		public ProjectRepository()
			: base()
		{ }
	}
}
