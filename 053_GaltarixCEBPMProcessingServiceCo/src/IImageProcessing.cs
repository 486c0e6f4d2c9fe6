using System.Collections.Generic;
using System.Xml.Linq;

using Galtarix.CEBPM.ProcessingService.Interfaces;

namespace Galtarix.CEBPM.ProcessingService.Core
{
	/// <summary>
	/// The core interface into the Image services library.
	/// </summary>
	public interface IImageProcessing
	{
		/// <summary>
		/// Detect barcodes on the given image.
		/// </summary>
		/// <param name="filePath"></param>
		/// <param name="detectPatchcode"></param>
		/// <param name="barcodeTypes"></param>
		/// <param name="validateBarcodeChecksum"></param>
		/// <param name="horizontalResolution"></param>
		/// <param name="verticalResolution"></param>
		/// <returns></returns>
		BarcodeResult DetectBarcodes(string filePath, bool detectPatchcode, IEnumerable<BarcodeType> barcodeTypes, bool validateBarcodeChecksum, int horizontalResolution = 0, int verticalResolution = 0);

		/// <summary>
		/// Enhance the given image according to the given profile
		/// </summary>
		/// <param name="filePath"></param>
		/// <param name="dataType"></param>
		/// <param name="enhancementType"></param>
		/// <param name="enhancementProfile"></param>
		/// <param name="detectPatchcode"></param>
		/// <param name="barcodeTypes"></param>
		/// <param name="validateBarcodeChecksum"></param>
		/// <param name="horizontalResolution"></param>
		/// <param name="verticalResolution"></param>
		/// <param name="pdfTextExtractionMode"></param>
		/// <param name="pdfTextWordSeparationChars"></param>
		/// <param name="pdfTextExtractionMaxNumberOfPages"></param>
		/// <param name="passwords"></param>
		/// <param name="savePagePdfData"></param>
		/// <returns></returns>
		EnhancementResult EnhanceImage(string filePath,
			ProcessingDataType dataType, ImageEnhancementType enhancementType, XElement enhancementProfile,
			bool detectPatchcode, IEnumerable<BarcodeType> barcodeTypes,
			bool validateBarcodeChecksum,
			int horizontalResolution = 0, int verticalResolution = 0,
			PdfTextExtractionMode pdfTextExtractionMode = PdfTextExtractionMode.Mixed,
			string pdfTextWordSeparationChars = null,
			long pdfTextExtractionMaxNumberOfPages = 0,
			List<string> passwords = null,
			bool savePagePdfData = false);
	}
}
