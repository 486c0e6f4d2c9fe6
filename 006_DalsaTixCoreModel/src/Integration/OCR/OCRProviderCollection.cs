using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.OCR
{
	/// <summary>
	/// OCRProvider Collection
	/// </summary>	
	[CollectionDataContract]
	public class OCRProviderCollection : BaseCollection<OCRProvider>
	{		
	}
}
