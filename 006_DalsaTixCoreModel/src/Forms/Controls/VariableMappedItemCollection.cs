using DalsaTix.Core.Model.Variables;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
	/// <summary>
	/// A collection of variable mapped items.
	/// </summary>
	[CollectionDataContract]
	public class VariableMappedItemCollection : BaseCollection<VariableMappedItem>
	{
	}
}
