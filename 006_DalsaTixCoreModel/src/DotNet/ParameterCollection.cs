/*
 * Declares ParameterCollection, the data-contract collection of Parameter items.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DotNet
{
	[CollectionDataContract]
	public class ParameterCollection : BaseCollection<Parameter>
	{
		public ParameterCollection()
		{ }
	}
}
