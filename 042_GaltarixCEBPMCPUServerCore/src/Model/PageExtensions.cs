/*
 * Keeps page and document processing state as named text and binary extensions: split and delete
 * flags, folder and document-type targets, reject reasons, timings, barcode types, a source-page
 * reference and a thumbnail. Flags are written as "True" and removed when false, so an absent flag
 * reads as false. Barcode types are cached as newline-separated text that the getter builds from
 * the page's barcodes on first read. Rotation decodes and rotates every rendition before storing
 * any of them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Galtarix.CEBPM.CPUServer.Common;
using PerformanceExecutor = Galtarix.CEBPM.CPUServer.Common.Diagnostics.PerformanceExecutor;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Implementation.Data;
using Galtarix.CEBPM.DataLayer.Imaging;
using iPAs = Galtarix.CEBPM.ProcessingService.Interfaces;

namespace Galtarix.CEBPM.CPUServer.Core.Model
{
  public static class PageExtensions
  {
    private const string ThumbnailIdentifier = "ThumbnailId";
    /// <summary>
    /// Target size passed for thumbnails: 88 wide by 114 high.
    /// </summary>
    private const int DefaultThumbanailWidth = 88;
    private const int DefaultThumbanailHeight = 114;

    public static bool IsMarkedToDocumentSplit(this IExtendedData page)
    {
      return IsTrue(page.GetTextExtension("Galtarix.CEBPM.DataLayer.Extensions.Converter.SplitPage"));
    }

    public static void MarkDocumentSplit(this IExtendedData page, bool value)
    {
      SetBooleanExtension(page, value, "Galtarix.CEBPM.DataLayer.Extensions.Converter.SplitPage");
    }

    public static void SetTimeInSeparation(this IExtendedData document, int timeInSeparation)
    {
      document.SetTextExtension("TS.TimeInSeparation", timeInSeparation.ToString(CultureInfo.InvariantCulture));
    }

    public static void SetPdfTextRepresentationName(this IDocument document)
    {
      document.SetTextExtension("Galtarix.CEBPM.DataLayer.Extensions.Converter.TextRepresentationName", "PDFTEXT");
    }

    public static int GetTimeInSeparation(this IExtendedData document)
    {
      int k = 0;
      string stringValue = document.GetTextExtension("TS.TimeInSeparation");
      // An absent value, or one that int.TryParse rejects, yields 0, so 0 also means "never
      // recorded". GetTimeInOcr behaves the same way.
      if (!string.IsNullOrEmpty(stringValue) && !int.TryParse(stringValue, out k))
      {
        k = 0;
      }
      return k;
    }

    public static void SetTimeInOcr(this IExtendedData document, int timeInOcr)
    {
      document.SetTextExtension("TS.TimeInOcr", timeInOcr.ToString(CultureInfo.InvariantCulture));
    }

    public static int GetTimeInOcr(this IExtendedData document)
    {
      int k = 0;
      string stringValue = document.GetTextExtension("TS.TimeInOcr");
      if (!string.IsNullOrEmpty(stringValue) && !int.TryParse(stringValue, out k))
      {
        k = 0;
      }
      return k;
    }

    public static void SetProcessingStartedAt(this IExtendedData document, DateTime processingStartedAt)
    {
      // Stored as raw ticks in invariant form. DateTime.Kind is not kept, so the value read back
      // has Unspecified kind.
      document.SetTextExtension("TS.ProcessingStartedAt", processingStartedAt.Ticks.ToString(CultureInfo.InvariantCulture));
    }

    public static DateTime? GetProcessingStartedAt(this IExtendedData document)
    {
      long ticks = 0;
      string stringValue = document.GetTextExtension("TS.ProcessingStartedAt");
      if (!string.IsNullOrEmpty(stringValue) && !long.TryParse(stringValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks))
      {
        ticks = 0;
      }
      // Zero ticks, whether stored, missing or unparseable, is returned as null.
      return ticks != 0 ? new DateTime(ticks) : (DateTime?) null;
    }

    public static void ClearPerformanceExtensions(this IExtendedData document)
    {
      document.DeleteExtension("TS.ProcessingStartedAt");
      document.DeleteExtension("TS.TimeInSeparation");
      document.DeleteExtension("TS.TimeInOcr");
    }

    public static void SetTextLinesFromPdf(this IPage page, IEnumerable<iPAs.TextLine> pdfTextLines)
    {
      try
      {
        // The input is turned into an array once, so it can be both projected and tested with Any
        // without enumerating the caller's sequence twice.
        var textLinesArray = pdfTextLines as iPAs.TextLine[] ?? pdfTextLines.ToArray();
        // Select is lazy, so lines and words are built while SetTextLines enumerates them, and
        // mapping errors surface inside this try block. Each word gets its line's zero-based
        // index, so words on the third line carry LineIndex 2.
        IEnumerable<ITextLine> textLines = textLinesArray.Select((line, index) =>
        {
          var words = line.Words.Select(w => new Word { Width = w.Width, Height = w.Height, Left = w.Left, Top = w.Top, Text = w.Text, LineIndex = index }).ToList();
          var textLine = new TextLine { Width = line.Width, Height = line.Height, Left = line.Left, Top = line.Top };
          textLine.SetWords(words);
          return textLine;
        });
        page.SetTextLines(textLines);
        // The PDFTEXT representation name is set only when at least one line was supplied.
        if (textLinesArray.Any())
        {
          page.Document.SetPdfTextRepresentationName();
        }
      }
      catch (Exception e)
      {
        // Any failure, including a null input, is wrapped in CPUServerException with the original
        // as the inner exception.
        throw new CPUServerException("Failed to extract text lines from CSPS page lines", e);
      }
    }

    public static void SetImageEnhanced(this IExtendedData page, bool value)
    {
      SetBooleanExtension(page, value, "Galtarix.CEBPM.Page.VrsProcessed");
    }

    public static void SaveSourcePageReference(this IPage page, int absoluteIndex)
    {
      // Document id and absolute index joined by a comma: document "D7" with index 4 gives "D7,4".
      string sourcePageRef = String.Format("{0},{1}", page.Document.Id, absoluteIndex);
      page.SetTextExtension("Galtarix.TaldeRo.SourcePageReference", sourcePageRef);
    }

    public static bool IsMarkedToFolderSplit(this IExtendedData page)
    {
      return IsTrue(page.GetTextExtension("FolderSplit"));
    }

    public static void MarkFolderSplit(this IExtendedData page, bool value)
    {
      SetBooleanExtension(page, value, "FolderSplit");
    }

    public static bool IsMarkedToDelete(this IExtendedData page)
    {
      return IsTrue(page.GetTextExtension("Delete"));
    }

    public static void MarkToDelete(this IExtendedData page, bool value)
    {
      SetBooleanExtension(page, value, "Delete");
    }

    public static string GetFolderNameToBePlaced(this IExtendedData page)
    {
      return page.GetTextExtension("Folder");
    }

    public static void SetFolderNameToBePlaced(this IExtendedData page, string folderName)
    {
      // A null or empty name removes an existing extension, so an empty string is never stored.
      // The DocumentType and RejectDocumentReason setters below follow the same pattern.
      if (String.IsNullOrEmpty(folderName) && page.GetTextExtension("Folder") != null)
      {
        page.DeleteExtension("Folder");
      }
      else if (!String.IsNullOrEmpty(folderName))
      {
        page.SetTextExtension("Folder", folderName);
      }
    }

    public static string GetDocumentTypeToBeUsed(this IExtendedData page)
    {
      return page.GetTextExtension("DocumentType");
    }

    public static void SetDocumentTypeToBeUsed(this IExtendedData page, string docTypeXml)
    {
      if (!String.IsNullOrEmpty(docTypeXml))
      {
        page.SetTextExtension("DocumentType", docTypeXml);
      }
      else if (page.GetTextExtension("DocumentType") != null)
      {
        page.DeleteExtension("DocumentType");
      }
    }

    public static string GetDocumentRejectedReason(this IPage page)
    {
      return page.GetTextExtension("RejectDocumentReason");
    }

    public static void SetDocumentRejectedReason(this IPage page, string reason)
    {
      if (!String.IsNullOrEmpty(reason))
      {
        page.SetTextExtension("RejectDocumentReason", reason);
      }
      else if (page.GetTextExtension("RejectDocumentReason") != null)
      {
        page.DeleteExtension("RejectDocumentReason");
      }
    }

    public static IList<BarcodeType> GetScannedBarcodesAndPatchcodesTypes(this IPage page)
    {
      IList<BarcodeType> scannedBarcodesAndPatchcodesTypes = new List<BarcodeType>();
      // The text holds type names, each followed by Environment.NewLine. RemoveEmptyEntries drops
      // the empty piece left after the final separator.
      string barcodes = page.GetTextExtension("ScannedBarcodesAndPatchcodesTypes");
      if (!string.IsNullOrEmpty(barcodes))
      {
        var arrayBarcode = barcodes.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string barcode in arrayBarcode)
        {
          scannedBarcodesAndPatchcodesTypes.Add((BarcodeType)Enum.Parse(typeof(BarcodeType), barcode));
        }
      }
      else
      {
        // With nothing cached, the types come from page.Barcodes, and that call writes the cache
        // back when any were found, so this getter can change the page.
        scannedBarcodesAndPatchcodesTypes = page.UpdateScannedBarcodeAndPatchcodeTypesFromBarcodeList();
      }
      return scannedBarcodesAndPatchcodesTypes;
    }

    public static void AddScannedBarcodesAndPatchcodesTypes(this IPage page, IList<BarcodeType> scannedBarcodeType)
    {
      // Existing types keep their order and new ones are appended once each. The check runs
      // against the growing list, so existing [A] plus input [B, A, B] gives [A, B].
      var existingBarcodeTypeString = new List<BarcodeType>(page.GetScannedBarcodesAndPatchcodesTypes());
      foreach (var barcodeType in scannedBarcodeType)
      {
        bool exist = existingBarcodeTypeString.Any(existingBarcode => existingBarcode == barcodeType);
        if (!exist)
        {
          existingBarcodeTypeString.Add(barcodeType);
        }
      }
      page.AddFinalBarcodeList(existingBarcodeTypeString);
    }

    public static void CreateAndSaveThumbnail(this IExtendedData page, IRepository repository, Stream original)
    {
      // The thumbnail is stored as PNG whatever the source format, then disposed.
      using (var thumbnail = CreateThumbnail(original))
      {
        var thumbnailBinaryData = repository.BinaryStorage.Store(thumbnail.ToStream(RepositoryImageFormat.Png), MimeType.Png.ContentType);
        page.SetBinaryExtension(ThumbnailIdentifier, thumbnailBinaryData);
      }
    }

    public static void DeleteThumbnail(this IExtendedData page)
    {
      IBinaryData thumbnail = page.GetBinaryDataExtension(ThumbnailIdentifier);
      if (thumbnail != null)
      {
        page.DeleteExtension(ThumbnailIdentifier);
      }
    }

    public static void UpdateThumbnail(this IExtendedData page, IRepository repository, Stream stream)
    {
      using (new PerformanceExecutor("Thumbnail generation"))
      {
        // Deleting first means the thumbnail extension is replaced, not left stale.
        // CreateThumbnail rewinds the stream, so a stream the caller has already read still works.
        DeleteThumbnail(page);
        CreateAndSaveThumbnail(page, repository, stream);
      }
    }

    public static void KeepOriginalImage(this IPage page, string renditionName)
    {
      // The source file moves into the named rendition at most once; if the rendition exists or
      // there is no source file, nothing changes. Afterwards the image is reachable only through
      // the rendition.
      if (page.SourceFile != null && !page.Renditions.ContainsKey(renditionName))
      {
        var sourceFile = page.SourceFile;
        page.SourceFile = null;
        page.SetRendition(renditionName, sourceFile, page.Size, page.HorizontalResolution, page.VerticalResolution);
      }
    }

    public static void RotateRenditions(this IExtendedData extendedData, IRepository repository, RotationType rotation)
    {
      // NoRotation and None both mean no work. Returning here also keeps None away from
      // ConvertRotation, which would throw for it.
      if (rotation == RotationType.NoRotation || rotation == RotationType.None)
      {
        return;
      }

      using (new PerformanceExecutor("Rendition rotation"))
      {
        // Decoded source and rotated images are kept until the end because the rotated images are
        // built from them; the finally block disposes them even when storing fails.
        var cachedImageFiles = new List<ImageFile>();
        try
        {
          var page = extendedData as IPage;
          var rotatedRenditions = new Dictionary<string, Tuple<RepositoryImageFormat, ImageFile>>();
          // The first pass only decodes and rotates, leaving the page untouched, so a rendition
          // that fails to decode leaves every rendition as it was.
          foreach (var rendition in page.Renditions)
          {
            using (var stream = rendition.Value.Data.Download())
            {
              var imageInfo = ImageFile.GetImageInfo(stream);
              // GetImageInfo reads from the stream, so it is rewound before the image is decoded
              // from the same stream.
              stream.Position = 0;
              var imageFile = new ImageFile(stream);
              cachedImageFiles.Add(imageFile);
              var rotatedImage = imageFile.Rotate(ConvertRotation(rotation));
              cachedImageFiles.Add(rotatedImage);
              // The original format is kept so the rotated image is stored with that same format
              // and MIME type.
              rotatedRenditions.Add(rendition.Key, new Tuple<RepositoryImageFormat, ImageFile>(imageInfo.ImageFormat, rotatedImage));
            }
          }

          // Renditions are replaced only after the loop over page.Renditions is done. If storing
          // fails partway, some renditions may already be rotated.
          foreach (var kvp in rotatedRenditions)
          {
            var imageFormat = kvp.Value.Item1;
            var rotatedImageFile = kvp.Value.Item2;
            var storedBinaryData = repository.BinaryStorage.Store(rotatedImageFile.ToStream(imageFormat), MimeType.FromImageFormat(imageFormat).ContentType);
            page.DeleteRendition(kvp.Key);
            page.SetRendition(kvp.Key, storedBinaryData, rotatedImageFile.Size, rotatedImageFile.HorizontalResolution, rotatedImageFile.VerticalResolution);
          }
        }
        finally
        {
          foreach (var imageFile in cachedImageFiles)
          {
            imageFile.Dispose();
          }
        }
      }
    }

    private static ImageFile CreateThumbnail(Stream original)
    {
      // Rewinds so decoding starts at the first byte even if the stream was read before.
      original.Seek(0, SeekOrigin.Begin);
      using (var sourceImageFile = new ImageFile(original))
      {
        var thumb = sourceImageFile.CreateThumbnail(new Size(DefaultThumbanailWidth, DefaultThumbanailHeight));
        return thumb;
      }
    }

    private static IList<BarcodeType> UpdateScannedBarcodeAndPatchcodeTypesFromBarcodeList(this IPage page)
    {
      if (page.Barcodes == null)
      {
        return new List<BarcodeType>();
      }

      var barcodesTypes = new List<BarcodeType>();
      // Distinct types are kept in first-seen order, so barcodes of types A, B, A give [A, B].
      foreach (var barcode in page.Barcodes)
      {
        if (!barcodesTypes.Contains(barcode.BarcodeType))
        {
          barcodesTypes.Add(barcode.BarcodeType);
        }
      }

      if (barcodesTypes.Count != 0)
      {
        page.AddFinalBarcodeList(barcodesTypes);
      }

      return barcodesTypes;
    }

    private static void AddFinalBarcodeList(this IPage page, IList<BarcodeType> finalList)
    {
      var barcodesTypeString = string.Empty;
      foreach (var barcode in finalList)
      {
        // Each name is followed by Environment.NewLine, so [A, B] is saved as "A", newline, "B",
        // newline. An empty list writes an empty string.
        barcodesTypeString = barcodesTypeString + barcode + Environment.NewLine;
      }
      page.SetTextExtension("ScannedBarcodesAndPatchcodesTypes", barcodesTypeString);
    }

    private static void SetBooleanExtension(this IExtendedData page, bool value, string extensionName)
    {
      // False removes the extension only when it holds text. True writes bool.ToString(), which is
      // "True".
      if (!value && !string.IsNullOrEmpty(page.GetTextExtension(extensionName)))
      {
        page.DeleteExtension(extensionName);
      }
      else if (value)
      {
        page.SetTextExtension(extensionName, value.ToString());
      }
    }

    private static bool IsTrue(string val)
    {
      bool b;
      // Boolean.TryParse ignores case and fails on null, so a missing extension reads as false.
      if (Boolean.TryParse(val, out b))
      {
        return b;
      }
      return false;
    }

    private static ImageRotation ConvertRotation(RotationType rotation)
    {
      // Rotate90 maps to Left90 and Rotate270 to Right90. Any other value, RotationType.None
      // included, throws ArgumentOutOfRangeException.
      switch (rotation)
      {
        case RotationType.NoRotation:
          return ImageRotation.None;
        case RotationType.Rotate90:
          return ImageRotation.Left90;
        case RotationType.Rotate180:
          return ImageRotation.Rotate180;
        case RotationType.Rotate270:
          return ImageRotation.Right90;
        default:
          throw new ArgumentOutOfRangeException("rotation");
      }
    }
  }
}
