namespace DalsaTix.Core.Model.Capture.Pdf
{
	/// <summary>
	/// Where PDF bookmarks are added.
	/// </summary>
	public enum PdfBookmarkTargetType
	{
		/// <summary>
		/// The PDF document itself.
		/// </summary>
		Pdf = 0,

		/// <summary>
		/// The folder XML document.
		/// </summary>
		XmlDocument = 1,
	}
}
