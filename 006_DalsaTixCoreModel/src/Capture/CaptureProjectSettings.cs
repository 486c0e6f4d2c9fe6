/*
 * Data contract pairing a project identity and a short project type with that project's settings
 * collection.
 */
using System.Runtime.Serialization;

using DalsaTix.Core.Model.Capture.Projects;
using DalsaTix.Core.Model.Capture;

namespace DalsaTix.Core.Model.Capture
{
	[DataContract]
	public class CaptureProjectSettings
	{
		[DataMember]
		public ProjectIdentity ProjectIdentity { get; set; }

		[DataMember]
		public short ProjectType { get; set; }

		[DataMember]
		public CaptureProjectSettingCollection CaptureProjectSettingCollection { get; set; }
	}
}
