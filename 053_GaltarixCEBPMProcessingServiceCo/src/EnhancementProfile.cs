/*
 * Builds a read-only set of image enhancement settings from an XML profile element. Load starts
 * from the constructor defaults and, when an element is given, reads each setting from a
 * descendant element through the XmlExtension Read overloads. Those overloads return the supplied
 * default when the element is missing or its text does not convert. The private setters mean only
 * Load assigns values after construction, and ToString writes every setting on one line.
 */
using System.Xml.Linq;

using Galtarix.CEBPM.ProcessingService.Interfaces;

namespace Galtarix.CEBPM.ProcessingService.Core
{
	public class EnhancementProfile : IEnhancementProfile
	{
		// XML settings element tags
		private const string DpiNode = "Resolution";
		private const string ImageBitDepthNode = "ResultPixelType";
		private const string CompressionNode = "TiffCompression";
		private const string CompressionQualityNode = "CompressionQuality";
		private const string PerformImageEnhancementNode = "ImageEnhancementSettings";
		private const string DeskewNode = "Deskew";
		private const string AutoCropNode = "AutoCrop";
		private const string AutoRotateNode = "AutoRotate";
		private const string EvrsSettingsNode = "EvrsSettings";
		private const string BlankPagesDetectionNode = "DiscardBlankPages";
		private const string PageSizeNode = "PaperSize";
		private const string TokenOnlyNode = "EvrsSettingsOnly";
		private const string TreatLowResAsCameraImageNode = "TreatLowResAsCameraImage";

		// Image enhancement default values
		private const int DefaultDpi = 300;
		private const PixelType DefaultImageBitDepth = PixelType.BitonalImage;
		private const string DefaultPageSize = "Default";

		/// <summary>
		/// These values are what Load returns for a null element, so they differ in places from the
		/// defaults Load passes when a single element is absent: CompressionQuality is 0 here but
		/// 100 in Load.
		/// </summary>
		private EnhancementProfile()
		{
			PageSize = DefaultPageSize;
			Dpi = DefaultDpi;
			ImageBitDepth = DefaultImageBitDepth;
			Compression = TiffCompression.NoTiffCompression;
			CompressionQuality = 0;
			DoImageEnhancement = false;
			DoDeskew = false;
			DoAutoCrop = false;
			DoAutoRotate = false;
			DoBlankPagesDetection = false;
			// Load replaces this with null, not an empty string, when the EvrsSettings element is
			// absent, because the string Read overload returns null for a missing element.
			CustomVrsSettings = string.Empty;
			TokenOnly = false;
			TreatLowResAsCameraImage = false;
		}

		public int Dpi { get; private set; }
		public PixelType ImageBitDepth { get; private set; }
		public TiffCompression Compression { get; private set; }
		public int CompressionQuality { get; private set; }
		public bool DoImageEnhancement { get; private set; }
		public bool DoDeskew { get; private set; }
		public bool DoAutoCrop { get; private set; }
		public bool DoAutoRotate { get; private set; }
		public bool DoBlankPagesDetection { get; private set; }
		public string CustomVrsSettings { get; private set; }
		public bool TokenOnly { get; private set; }
		public string PageSize { get; private set; }
		public bool TreatLowResAsCameraImage { get; private set; }

		public static EnhancementProfile Load(XElement xml)
		{
			var p = new EnhancementProfile();

			// A null element skips all reads and returns the constructor defaults unchanged.
			if (xml != null)
			{
				// A missing PaperSize element falls back to DefaultPageSize here, because the
				// string overload has no default.
				p.PageSize = xml.Read(PageSizeNode) ?? DefaultPageSize;
				// Read searches every descendant, not only direct children, so a matching name
				// nested anywhere counts, and two matches make SingleOrDefault throw; malformed
				// text such as "abc" gives 300.
				p.Dpi = xml.Read(DpiNode, DefaultDpi);
				// The enum is parsed with Enum.TryParse, so a name that fails to parse gives
				// BitonalImage.
				p.ImageBitDepth = xml.Read(ImageBitDepthNode, DefaultImageBitDepth);
				// The TiffCompression element is a flag: true selects Compression32946, while
				// false, missing or unparsable text selects no compression.
				p.Compression = xml.Read(CompressionNode, false) ? TiffCompression.Compression32946 : TiffCompression.NoTiffCompression;
				p.CompressionQuality = xml.Read(CompressionQualityNode, 100);
				p.DoImageEnhancement = xml.Read(PerformImageEnhancementNode, false);
				p.DoDeskew = xml.Read(DeskewNode, false);
				p.DoAutoCrop = xml.Read(AutoCropNode, false);
				p.DoAutoRotate = xml.Read(AutoRotateNode, false);
				p.DoBlankPagesDetection = xml.Read(BlankPagesDetectionNode, false);
				p.CustomVrsSettings = xml.Read(EvrsSettingsNode);
				p.TokenOnly = xml.Read(TokenOnlyNode, false);
				p.TreatLowResAsCameraImage = xml.Read(TreatLowResAsCameraImageNode, false);
			}

			return p;
		}

		public override string ToString()
		{
			return $"{nameof(PageSize)} = {PageSize}, DPI = {Dpi}, {nameof(ImageBitDepth)} = {ImageBitDepth}, {nameof(Compression)} = {Compression}, {nameof(CompressionQuality)} = {CompressionQuality}, {nameof(DoImageEnhancement)} = {DoImageEnhancement}, {nameof(DoDeskew)} = {DoDeskew}, {nameof(DoAutoCrop)} = {DoAutoCrop}, {nameof(DoAutoRotate)} = {DoAutoRotate}, {nameof(DoBlankPagesDetection)} = {DoBlankPagesDetection}, {nameof(TreatLowResAsCameraImage)} = {TreatLowResAsCameraImage}, {nameof(TokenOnly)} = {TokenOnly}, {nameof(CustomVrsSettings)} = {CustomVrsSettings}";
		}
	}
}
