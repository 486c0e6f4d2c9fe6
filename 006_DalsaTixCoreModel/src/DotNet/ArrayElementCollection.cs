/*
 * Declares ArrayElementCollection, a data-contract collection of ArrayElement items that a
 * Parameter exposes as its array elements.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DotNet
{
	[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ArrayElement", Justification = "The spelling is correct.")]
	[CollectionDataContract]
	public class ArrayElementCollection : BaseCollection<ArrayElement>
	{
		public ArrayElementCollection()
		{
		}
	}
}
