/*
 * Data contract returned when a batch session is opened, serialized with lower-camel-case member
 * names.
 */
using System.Runtime.Serialization;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Session
{
	[DataContract]
	public class SessionInitResult
	{
		[DataMember(Name = "batchId")]
		public string BatchId { get; set; }
		[DataMember(Name = "sessionId")]
		public string SessionId
		{
			// SessionId reads and writes BatchId, so the output carries both names with the same
			// value, and setting either changes both.
			get { return this.BatchId; }
			set { this.BatchId = value; }
		}
		[DataMember(Name = "isSingleDocument")]
		public bool IsSingleDocument { get; set; }
		[DataMember(Name = "folder")]
		public Folder Folder { get; set; }
		[DataMember(Name = "document")]
		public Document Document { get; set; }
		[DataMember(Name = "outOfRecurringVolume")]
		public bool OutOfRecurringVolume { get; set; }
		[DataMember(Name = "outOfAllVolume")]
		public bool OutOfAllVolume { get; set; }
		[DataMember(Name = "useOptimizedLoadPage")]
		public bool UseOptimizedLoadPage { get; internal set; }
	    
        [DataMember( Name = "defaultDocumentType" )]
        public string DefaultDocumentType { get; set; }

        [DataMember(Name = "processName")]
        public string ProcessName { get; set; }

        [DataMember(Name = "useBackgroundDocumentLoading")]
        public bool UseBackgroundDocumentLoading { get; set; }
	}
}
