namespace Galtarix.CEBPM.ThinClient.DocumentServices.Session
{
	/// <summary>
	/// Type definitions a batch is loaded with: the XML of the current document type and of the
	/// folder type.
	/// </summary>
	public class BatchInitializationData
	{
		public string DocumentTypeXml { get; set; }

		public string FolderTypeXml { get; set; }
	}
}
