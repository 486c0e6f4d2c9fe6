/*
 * Data contract reporting the outcome of importing one capture object: result type, object type,
 * id, version, name and a message.
 */
using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Capture
{
	[DataContract]
	public class CaptureImportResult
	{
		public CaptureImportResult()
		{
			// Text fields start empty rather than null; Version and both enum fields keep their
			// zero defaults.
			Id = String.Empty;
			Name = String.Empty;
			Message = String.Empty;
		}

		[DataMember]
		public ImportResultType ResultType { get; set; }

		[DataMember]
		public CaptureObjectType ObjectType { get; set; }

		[DataMember]
		public String Id { get; set; }

		[DataMember]
		public double Version { get; set; }

		[DataMember]
		public String Name { get; set; }

		[DataMember]
		public String Message { get; set; }
	}
}
