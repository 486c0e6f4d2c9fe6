/*
 * Serializable collection of NameValuePair entries, built on BaseCollection.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model
{
	[CollectionDataContract]
	public class NameValuePairCollection : BaseCollection<NameValuePair>
	{ 
		public NameValuePairCollection()
		{ }
	}
}
