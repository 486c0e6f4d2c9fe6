/*
 * Reuses the common transformation repository unchanged; its constructor only calls the
 * parameterless base.
 */
using Galtarix.CEBPM.Server.Repository.SqlCommon;

namespace Galtarix.CEBPM.Server.Repository.SqlAzure
{
	public class TransformationRepository : TransformationCommonRepository
	{
		public TransformationRepository()
			: base() { }
	}
}
