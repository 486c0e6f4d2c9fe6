/*
 * Serializable link between an event and one node of a process, holding the process id and name, a
 * numeric node id, the activity, version, state-event fields and a collection of data mappings.
 * Initialize creates the mapping collection on construction.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.BusinessEvents
{
	[DataContract]
	public class EventProcessNodeMapping
	{
		public EventProcessNodeMapping()
		{
			Initialize();
		}

		[DataMember]
		public string Id { get; set; }

		[DataMember]
		public string ProcessId { get; set; }

		[DataMember]
		public short NodeId { get; set; }

		[DataMember]
		public string ProcessName { get; set; }

		[DataMember]
		public string ActivityName { get; set; }

		[DataMember]
		public double Version { get; set; }

		[DataMember]
		public string StateEventId { get; set; }

		[DataMember]
		public string StateEventIdVar { get; set; }
		
		[DataMember]
		public EventProcessDataMappingCollection DataMappings { get; set; }

		private void Initialize()
		{
			DataMappings = new EventProcessDataMappingCollection();
		}

		/// <summary>
		/// DataContract deserialization skips the constructor, so this gives a payload without
		/// DataMappings an empty collection.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}
	}
}
