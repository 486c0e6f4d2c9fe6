using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Enumerations
{
	/// <summary>
	/// Defines the zoom preference for a viewer.
	/// </summary>
	[DataContract]
	public enum CaptureViewerZoomPreference
	{
		/// <summary>
		/// Last used zoom value
		/// </summary>
		[EnumMember]
		LastUsedZoomValue,
		/// <summary>
		/// BestFit
		/// </summary>
		[EnumMember]
		BestFit,

		/// <summary>
		/// Fit page to width
		/// </summary>
		[EnumMember]
		FitPageToWidth,

		/// <summary>
		/// Fit page to height
		/// </summary>
		[EnumMember]
		FitPageToHeight
	}
}
