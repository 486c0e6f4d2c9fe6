/*
 * Converts document services (Kapi) values into the model's capture collections. Each Get method
 * returns the value unchanged if it already is the model collection, builds a new model collection
 * from a matching service sequence otherwise, and returns null for anything else.
 * ConvertFromThinClientModel chains all of them so the first non-null result wins, and a value
 * that matches none passes through untouched.
 */
using System.Collections.Generic;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Variables;
using System.Linq;
using Kapi = Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture
{
	/// <summary>
	/// Implements methods for the handling of Capture objects.
	/// </summary>
	public static class CaptureModelHelper
	{
		/// <summary>
		/// A document services value as the model value: a list of service sticky notes, barcodes,
		/// patch codes, classification results, alternatives, pages, text lines or words becomes the
		/// model collection; any other value is returned as it is.
		/// </summary>
		public static object ConvertFromThinClientModel(object value)
		{
			// A null value fails every cast, so each Get method returns null and the final
			// fallback returns the null value itself.
			return (object)GetCaptureAnnotations(value) ?? (object)GetBarcodes(value) ?? (object)GetPatchcodes(value)
				?? (object)GetClassificationResults(value) ?? (object)GetFieldAlternatives(value) ?? (object)GetPages(value)
				?? (object)GetTextLines(value) ?? (object)GetWords(value) ?? value;
		}

		public static CaptureAnnotationCollection GetCaptureAnnotations(object value)
		{
			var captureAnnotations = value as CaptureAnnotationCollection;
			if (captureAnnotations == null)
			{
				// Each sticky note becomes one CaptureAnnotation; an empty list still yields an
				// empty collection, not null, so it ends the chain in ConvertFromThinClientModel.
				var annotations = value as IList<Kapi.StickyNote>;
				if (annotations != null)
				{
					captureAnnotations = new CaptureAnnotationCollection();
					captureAnnotations.AddRange(annotations.Select(tcAnnotation => new CaptureAnnotation(tcAnnotation)));
				}
			}
			return captureAnnotations;
		}

		public static BarcodeCollection GetBarcodes(object value)
		{
			var barcodes = value as BarcodeCollection;
			if (barcodes == null)
			{
				// Only an IList of service barcodes matches: an array or List qualifies, but a
				// lazy sequence does not and is left to the later checks.
				var tcBarcodes = value as IList<Kapi.Barcode>;
				if (tcBarcodes != null)
				{
					barcodes = new BarcodeCollection();
					barcodes.AddRange(tcBarcodes.Select(tcBarCode => new Barcode(tcBarCode)));
				}
			}
			return barcodes;
		}

		public static PatchcodeCollection GetPatchcodes(object value)
		{
			var patchcodes = value as PatchcodeCollection;
			if (patchcodes == null)
			{
				var tcPatchcodes = value as IList<Kapi.PatchCode>;
				if (tcPatchcodes != null)
				{
					patchcodes = new PatchcodeCollection();
					patchcodes.AddRange(tcPatchcodes.Select(p => new Patchcode(p)));
				}
			}
			return patchcodes;
		}

		public static ClassificationResultCollection GetClassificationResults(object value)
		{
			var classificationResults = value as ClassificationResultCollection;
			if (classificationResults == null)
			{
				// Unlike the IList-based methods, classification results, alternatives and pages
				// accept any IEnumerable and hand it to the model collection's constructor for
				// conversion.
				var kapiClassificationResults = value as IEnumerable<Kapi.ClassificationResult>;
				if (kapiClassificationResults != null)
				{
					classificationResults = new ClassificationResultCollection(kapiClassificationResults);
				}
			}
			return classificationResults;
		}
		
		public static FieldAlternativeCollection GetFieldAlternatives(object value)
		{
			var alternatives = value as FieldAlternativeCollection;
			if (alternatives == null)
			{
				var kapiAlternatives = value as IEnumerable<Kapi.FieldAlternative>;
				if (kapiAlternatives != null)
				{
					alternatives = new FieldAlternativeCollection(kapiAlternatives);
				}
			}
			return alternatives;
		}

		public static PageCollection GetPages(object value)
		{
			var pages = value as PageCollection;
			if (pages == null)
			{
				var kapiPages = value as IEnumerable<Kapi.Page>;
				if (kapiPages != null)
				{
					pages = new PageCollection(kapiPages);
				}
			}
			return pages;
		}

		public static TextLineCollection GetTextLines(object value)
		{
			var textLines = value as TextLineCollection;
			if (textLines == null)
			{
				var tcTextLines = value as IList<Kapi.TextLine>;
				if (tcTextLines != null)
				{
					textLines = new TextLineCollection();
					textLines.AddRange(tcTextLines.Select(tcLine => new TextLine(tcLine)));
				}
			}
			return textLines;
		}

		public static WordCollection GetWords(object value)
		{
			var words = value as WordCollection;
			if (words == null)
			{
				var tcWords = value as IList<Kapi.Word>;
				if (tcWords != null)
				{
					words = new WordCollection();
					words.AddRange(tcWords.Select(tcWord => new Word(tcWord)));
				}
			}
			return words;
		}
	}
}
