/*
 * Declares ArrayElementFieldCollection, a data-contract collection of ArrayElementField items that
 * an ArrayElement exposes as its fields.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DotNet
{
	[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "ArrayElement", Justification = "The spelling is correct.")]
	[CollectionDataContract]
	public class ArrayElementFieldCollection : BaseCollection<ArrayElementField>
	{
		public ArrayElementFieldCollection()
		{
		}
	}
}
