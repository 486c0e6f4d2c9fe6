using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;
using DalsaTix.Core.Model.Capture.Projects;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	///     Envelope for exports, imports and validates.
	/// </summary>
	[DataContract]
	[MessageContract]
	public class ProjectData
	{
		/// <summary>
		/// Gets or sets the session id.
		/// </summary>
		/// <value>The session id.</value>
		[DataMember]
		[MessageHeader] 
		public string SessionId { get; set; }

		/// <summary>
		///     Gets or sets the project definition.
		/// </summary>
		/// <value>The project definition.</value>
		[DataMember]
		[MessageHeader]
		public ProjectDefinition ProjectDefinition { get; set; }

		/// <summary>
		///     Gets or sets the status.
		/// </summary>
		/// <value>The status.</value>
		[DataMember]
		[MessageHeader]
		public short Status { get; set; }

		/// <summary>
		/// Gets or sets the project folder zip stream.
		/// </summary>
		/// <value>
		/// The project folder zip stream.
		/// </value>
		[DataMember]
		[MessageBodyMember] 
		public Stream ProjectFolderZipStream { get; set; }
	}
}
