/*
 * Pairs an event identity with a short count for data-contract serialization, and declares
 * serializable collections of counts, associations and identities.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Events
{
	[DataContract]
	public class EventCount
	{
		/// <summary>
		/// The constructor gives new instances a non-null EventIdentity. DataContractSerializer
		/// does not run constructors, so after deserialization EventIdentity is only what the data
		/// supplies.
		/// </summary>
		public EventCount()
		{
			this.EventIdentity = new EventIdentity();
		}
		
		[DataMember]
		public EventIdentity EventIdentity { get; set; }

		/// <summary>
		/// The short type limits Count to 32767.
		/// </summary>
		[DataMember]
		public short Count { get; set; }
	}

	[CollectionDataContract]
	public class EventCountCollection : BaseCollection<EventCount> {}

	[CollectionDataContract]
	public class EventAssociationCollection : BaseCollection<EventAssociation> { }

	[CollectionDataContract]
	public class EventIdentityCollection : BaseCollection<EventIdentity> { }
}
