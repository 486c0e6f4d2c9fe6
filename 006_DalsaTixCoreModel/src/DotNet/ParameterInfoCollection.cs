/*
 * Declares ParameterInfoCollection, the data-contract collection of ParameterInfo items.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.DotNet
{
	[CollectionDataContract]
	public class ParameterInfoCollection : BaseCollection<ParameterInfo>
	{
		public ParameterInfoCollection()
		{
		}
	}
}
