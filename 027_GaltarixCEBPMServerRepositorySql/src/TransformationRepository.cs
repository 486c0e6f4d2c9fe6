/*
 * SqlServer transformation repository whose behaviour all comes from
 * TransformationCommonRepository; it adds only an empty constructor.
 */
namespace Galtarix.CEBPM.Server.Repository.SqlServer
{
	using Galtarix.CEBPM.Server.Repository.SqlCommon;
	public class TransformationRepository : TransformationCommonRepository
	{
		public TransformationRepository()
		{
		}
	}
}
