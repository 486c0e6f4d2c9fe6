namespace DalsaTix.Core.Model.Capture.Projects
{
	using System.Runtime.Serialization;

	/// <summary>
	/// The type of Capture Project
	/// </summary>
	[DataContract]
	public enum ProjectType
	{
		/// <summary>
		/// Shared projects
		/// </summary>
		[EnumMember]
		Shared,

		/// <summary>
		/// Projects related to classification groups
		/// </summary>
		[EnumMember]
		ClassificationGroup,

		/// <summary>
		/// Projects related to document groups
		/// </summary>
		[EnumMember]
		DocumentGroup,
		// Members the repositories (017, 037, 054) name.
		[EnumMember]
		Classification,
		[EnumMember]
		ClassificationAndExtraction,
		[EnumMember]
		ClassificationSingleDocType,
		[EnumMember]
		Dependent,
		[EnumMember]
		Distribution,
		[EnumMember]
		Extraction,
		[EnumMember]
		Group,
		[EnumMember]
		Interactive,
		[EnumMember]
		Unknown,
		[EnumMember]
		Union,
		[EnumMember]
		Capture,
		[EnumMember]
		CaptureForParallelProcessing,
		[EnumMember]
		ProjectTypeDocumentProcessing,
		[EnumMember]
		ProjectTypeFullCapture,
		[EnumMember]
		ProjectTypeKTA75Capture,
	}
}
