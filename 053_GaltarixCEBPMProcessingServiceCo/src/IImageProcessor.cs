using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

using Galtarix.CEBPM.BarcodeDetection;
using Galtarix.CEBPM.eVRSWrapper;
using Galtarix.CEBPM.PdfSupport;
using Galtarix.CEBPM.ProcessingService.Interfaces;

namespace Galtarix.CEBPM.ProcessingService.Core
{
	/// <summary>
	/// The interface for low level image (document) processing
	/// </summary>
	public interface IImageProcessor
	{
		/// <summary>
		/// Extract barcodes (long bar codes) from the given image.
		/// </summary>
		/// <param name="image"></param>
		/// <param name="settings"></param>
		/// <returns></returns>
		IEnumerable<BarcodeInfo> ExtractBarcodes(Bitmap image, DecoderSettings settings);
		/// <summary>
		/// Extract patchcodes from the given image.
		/// </summary>
		/// <param name="image"></param>
		/// <returns></returns>
		PatchcodeProcessingResult ExtractPatchcodes(EVRSImage image);

		/// <summary>
		/// Enhance the given image según the given profile.
		/// </summary>
		/// <param name="image"></param>
		/// <param name="profile"></param>
		/// <returns></returns>
		ProcessingResult EnhanceImage(EVRSImage image, IEnhancementProfile profile);

		/// <summary>
		/// Enhance the given PDF document, performing the given seperation on its images.
		/// </summary>
		/// <param name="image"></param>
		/// <param name="colorFormat"></param>
		/// <param name="resolution"></param>
		/// <param name="pdfTextExtractionMode"></param>
		/// <param name="pdfTextWordSeparationChars"></param>
		/// <param name="pdfTextExtractionMaxNumberOfPages"></param>
		/// <param name="passwords"></param>
		/// <param name="enhancePageDelegate"></param>
		void EnhancePdfDocument(Stream image, ColorFormat colorFormat, int resolution,
			PdfTextExtractionMode pdfTextExtractionMode, string pdfTextWordSeparationChars, long pdfTextExtractionMaxNumberOfPages, List<string> passwords,
			Action<EVRSImage, IEnumerable<TextLine>> enhancePageDelegate);

		/// <summary>
		/// Save an enhanced image file according to the given profile.
		/// </summary>
		/// <param name="image"></param>
		/// <param name="fileName"></param>
		/// <param name="profile"></param>
		/// <returns></returns>
		ImageInfo SaveImageFile(EVRSImage image, string fileName, IEnhancementProfile profile);
	}
}
