/*
 * Serializable collection of job list column definitions that adds nothing to BaseCollection.
 */
namespace DalsaTix.Core.Model.Forms.Controls
{
	
	using System.Runtime.Serialization;

	[CollectionDataContract]
	public class JobListColumnIdentityCollection : BaseCollection<JobListColumnIdentity>
	{
	}
}
