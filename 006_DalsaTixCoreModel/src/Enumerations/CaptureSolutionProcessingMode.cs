namespace DalsaTix.Core.Model.Enumerations
{
	/// <summary>
	/// Processing mode used in capture
	/// </summary>
	public enum CaptureSolutionProcessingMode
	{
		/// <summary>
		/// Process the scanned images folderwise.
		/// Different processing clients can work on different folders
		/// </summary>
		Folder,
		/// <summary>
		/// Process the scanned images by document.
		/// Different processing clients can work on different documents from the same folder
		/// </summary>
		Document,
		None,
		Select,
		BestMatch,
		CaptureFirstRecognizeLater,
		DocumentOriented,
		Batch,
	}
}
