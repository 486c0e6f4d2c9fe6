/*
 * Builds identity records from job summaries. It copies each summary's Id and SubJobId into a new
 * JobIdentity, in enumeration order.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Jobs
{
	#region Using References

	#endregion

	[CollectionDataContract]
	public class JobSummaryCollection : BaseCollection<JobSummary>
	{
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
		public JobIdentityCollection GetJobIdentityCollection()
		{
			// An empty collection yields an empty result rather than null.
			JobIdentityCollection result = new JobIdentityCollection();
			foreach (JobSummary n in this)
			{
				JobIdentity i = new JobIdentity();
				i.Id = n.Id;
				i.SubJobId = n.SubJobId;
				result.Add(i);
			}
			return result;
		}
	}
}
