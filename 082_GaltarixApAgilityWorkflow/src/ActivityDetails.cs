/*
 * Serializable data contract holding a job activity's node id, name and embedded process count,
 * plus the first resource usable on it.
 */
using System.Runtime.Serialization;

namespace Galtarix.ApAgility.Workflow
{
	[DataContract]
	public class ActivityDetails
	{
		[DataMember]
		public short NodeId { get; set; }

		[DataMember]
		public string ActivityName { get; set; }

		[DataMember]
		public string OriginalResourceId { get; set; }

		[DataMember]
		public string OriginalResourceName { get; set; }

		[DataMember]
		public short EmbeddedProcessCount { get; set; }
	}
}
