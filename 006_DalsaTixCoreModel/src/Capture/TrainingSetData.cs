using System.IO;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture.Projects;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Training set data
	/// </summary>
	[DataContract]
	[MessageContract]
	public class TrainingSetData
	{
		/// <summary>
		/// Session Id
		/// </summary>
		[DataMember]
		[MessageHeader]
		public string SessionId { get; set; }

		/// <summary>
		/// Project identity
		/// </summary>
		[DataMember]
		[MessageHeader]
		public ProjectIdentity ProjectIdentity { get; set; }

		/// <summary>
		/// Zip stream
		/// </summary>
		[DataMember]
		[MessageBodyMember]
		public Stream TrainingSetZip { get; set; }
	}
}
