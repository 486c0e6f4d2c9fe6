/*
 * Serializable collection of job list action items that adds nothing to BaseCollection.
 */
namespace DalsaTix.Core.Model.Forms.Controls
{

	using System.Runtime.Serialization;

	[CollectionDataContract]
	public class JobListActionItemCollection : BaseCollection<JobListActionItem>
	{
	}
}
