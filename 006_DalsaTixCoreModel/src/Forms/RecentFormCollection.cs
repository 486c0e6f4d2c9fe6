/*
 * A data-contract collection of RecentForm items; Add and Find come from BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
	[CollectionDataContract]
	public class RecentFormCollection : BaseCollection<RecentForm>
	{
	}
}
