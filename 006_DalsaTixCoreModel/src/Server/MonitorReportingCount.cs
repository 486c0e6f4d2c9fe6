/*
 * Serializable snapshot of five record counts, stamped with the local time it was created or
 * deserialized.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
	[DataContract]
	public class MonitorReportingCount
	{
		public MonitorReportingCount()
		{
			Initialize();
		}

		[DataMember]
		public int WsaMessagesCount { get; set; }

		[DataMember]
		public int ObjectAuditFactCount { get; set; }

		[DataMember]
		public int EventDataDimCount { get; set; }

		[DataMember]
		public int DocSessSnapshotFactCount { get; set; }

		[DataMember]
		public int FieldAccumFactCount { get; set; }

		[DataMember]
		public DateTime CreationDate { get; set; }

		private void Initialize()
		{
			this.CreationDate = DateTime.Now;
		}

		/// <summary>
		/// Runs before members are read, so CreationDate is first set to now and then overwritten
		/// by any serialized value.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			Initialize();
		}

	}
}
