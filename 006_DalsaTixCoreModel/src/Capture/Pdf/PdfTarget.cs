namespace DalsaTix.Core.Model.Capture.Pdf
{
	/// <summary>
	/// The PDF that an operation such as AddPdfBookmarks applies to: the document's main PDF or
	/// its renditions. The values are the short target codes of the capture document contract.
	/// </summary>
	public enum PdfTarget
	{
		/// <summary>
		/// The main PDF of the document.
		/// </summary>
		Default = 0,

		/// <summary>
		/// The renditions of the document.
		/// </summary>
		Renditions = 1,
	}
}
