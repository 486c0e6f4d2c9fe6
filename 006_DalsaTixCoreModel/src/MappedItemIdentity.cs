/*
 * Serializable pairing of a mapped item type with its string id; the two-argument constructor sets
 * both, and the parameterless one leaves their defaults.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace DalsaTix.Core.Model
{
	[DataContract]
	public class MappedItemIdentity
	{
		public MappedItemIdentity()
		{ }

		public MappedItemIdentity(MappedItemType itemType, string value)
		{
			this.MappedItemType = itemType;
			this.MappedItemId = value;
		}

		[DataMember]
		public MappedItemType MappedItemType { get; set; }
		
		[DataMember]
		public string MappedItemId { get; set; }
	}
}
