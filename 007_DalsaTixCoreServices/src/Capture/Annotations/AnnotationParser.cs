/*
 * Turns an XML description of annotations into four collections keyed by page: ordinary
 * annotations, sticky notes, masks and permanent redactions. Parse loads the XML and re-encodes it
 * as bytes, then deserializes it with the Atalasoft XMP formatter into one LayerData per page.
 * Each item on a page is routed by its KTARole extra property. Rectangles and notes go through the
 * two private converters, and every other item uses its own data-layer conversion. The results are
 * wrapped in the nested ParsedAnnotations holder, and input with no layers yields the shared Empty
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using DalsaTix.Integration.Common.Xml;
using Atalasoft.Annotate;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.TaldeRo.DocumentServices.Api.Structures;
using Galtarix.CEBPM.DataLayer.Api;

namespace DalsaTix.Core.Services.Capture.Annotations;

/// <summary>
/// This class is a singleton responsible for parsing the xml representation of .NET Annotations and converting them to the data server formats
/// </summary>
internal static class AnnotationParser
{
    #region Public methods

    /// <summary>
    /// Parses the provided annotations into the DataServer representation of Atalasoft .NET annotations.
    /// </summary>
    /// <param name="annotationsXml">The XML representation of the .NET annotations</param>
    /// <returns>The annotations, sticky notes, masks and permanent redactions, each keyed by page index</returns>
    [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Required")]
    public static ParsedAnnotations Parse(string annotationsXml)
    {
        // The document's InnerXml is encoded as UTF-8 bytes so that the formatter can read it from
        // a memory stream.
        var doc = XmlHelper.GetXmlDocument(annotationsXml);
        var annotations = System.Text.Encoding.UTF8.GetBytes(doc.InnerXml);

        var finalAnnotations = new Dictionary<int, IReadOnlyList<IAnnotation>>();
        var finalStickyNotes = new Dictionary<int, IReadOnlyList<StickyNote>>();
        var finalMasks = new Dictionary<int, PageRectangles>();
        var finalPermanentRedactions = new Dictionary<int, PageRectangles>();

        LayerData[] layerDatas;

        using (var ms = new MemoryStream(annotations))
        {
            var xmpFormat = new XmpFormatter();
            // The `as` cast gives null when the deserialized object is not a LayerData array, and
            // the next check treats that the same as empty input.
            layerDatas = xmpFormat.Deserialize(ms) as LayerData[];

            if (layerDatas == null || layerDatas.Length == 0)
            {
                // Returning here still disposes the stream. The caller gets Empty, whose four
                // dictionaries are null rather than empty.
                return ParsedAnnotations.Empty;
            }
        }

        // The page index is the layer's position in the deserialized array, so the first layer is
        // page 0, the second page 1, and so on.
        var pageIndex = 0;
        foreach (var layerData in layerDatas)
        {
            var annotationsForPage = new List<IAnnotation>();
            var tempStickyNotes = new List<StickyNote>();
            var tempMasks = new PageRectangles();
            var tempRedactions = new PageRectangles();

            foreach (AnnotationData layerItem in layerData.Items)
            {
                var allExtraProps = layerItem.GetAllExtraProperties();

                // Items with no extra properties, or with no KTARole key, skip classification and
                // are kept as ordinary annotations.
                if (allExtraProps != null && allExtraProps.ContainsKey("KTARole"))
                {
                    // The role is compared after upper-casing, so "Mask", "mask" and "MASK" all
                    // land in the MASK case. Any role not listed falls to the default case and
                    // stays an ordinary annotation.
                    switch (allExtraProps["KTARole"].ToUpperInvariant())
                    {
                        case "REDACTION":
                            tempRedactions.Add(ConvertToPageRectangle(pageIndex, layerItem));
                            break;
                        case "MASK":
                            tempMasks.Add(ConvertToPageRectangle(pageIndex, layerItem));
                            break;
                        case "STICKYNOTE":
                            tempStickyNotes.Add(ConvertToStickyNote(layerItem));
                            break;
                        default:
                            annotationsForPage.Add(layerItem.ConvertToDataLayer());
                            break;
                    }
                }
                else
                {
                    annotationsForPage.Add(layerItem.ConvertToDataLayer());
                }
            }

            // Every page gets an entry in all four dictionaries, even when its lists are empty, so
            // a page key found in one dictionary is found in the other three.
            finalAnnotations.Add(pageIndex, annotationsForPage);
            finalStickyNotes.Add(pageIndex, tempStickyNotes);
            finalMasks.Add(pageIndex, tempMasks);
            finalPermanentRedactions.Add(pageIndex, tempRedactions);

            ++pageIndex;
        }

        return new ParsedAnnotations(
            finalAnnotations,
            finalStickyNotes,
            finalMasks,
            finalPermanentRedactions);
    }

    private static PageRectangleData ConvertToPageRectangle(int pageIndex, AnnotationData layerItem)
    {
        // A RectangleData item supplies its fill colour. Any other annotation type yields null
        // through the `?.`, and the colour falls back to black.
        var rect = (layerItem as RectangleData)?.Fill.Color ?? Color.Black;
        // Bounds use Math.Round's default to-even rule, so 10.5 becomes 10 and 11.5 becomes 12.
        // Arguments are passed in Top, Left, Height, Width order, and an AnnotationId of 0 is
        // passed as null.
        return new PageRectangleData(
            pageIndex,
            (int)Math.Round(layerItem.Bounds.Top),
            (int)Math.Round(layerItem.Bounds.Left),
            (int)Math.Round(layerItem.Bounds.Height),
            (int)Math.Round(layerItem.Bounds.Width),
            rect,
            layerItem.AnnotationId == 0 ? null : layerItem.AnnotationId);
    }

    private static StickyNote ConvertToStickyNote(AnnotationData annotationData)
    {
        // Author and text come from the item's extra properties, not from fields of the annotation
        // itself.
        var author = annotationData.GetExtraProperty("author");
        var text = annotationData.GetExtraProperty("text");
        var noteText = text;

        // The timestamp is the time of parsing in UTC, not a value read from the XML. The location
        // is rounded like rectangle bounds, and an id of 0 becomes null.
        return new StickyNote(
            author,
            noteText,
            (int)Math.Round(annotationData.Location.X),
            (int)Math.Round(annotationData.Location.Y),
            DateTime.UtcNow,
            annotationData.AnnotationId == 0 ? null : (float?)annotationData.AnnotationId);
    }

    #endregion

    #region Nested Types

    /// <summary>
    /// Holds Parse's four results, each keyed by a zero-based page index and exposed through
    /// get-only properties.
    /// </summary>
    public class ParsedAnnotations
    {
        public ParsedAnnotations(
            IReadOnlyDictionary<int, IReadOnlyList<IAnnotation>> annotations,
            IReadOnlyDictionary<int, IReadOnlyList<StickyNote>> stickyNotes,
            IReadOnlyDictionary<int, PageRectangles> masks,
            Dictionary<int, PageRectangles> permanentRedactions)
        {
            Annotations = annotations;
            StickyNotes = stickyNotes;
            Masks = masks;
            PermanentRedactions = permanentRedactions;
        }

        public IReadOnlyDictionary<int, IReadOnlyList<IAnnotation>> Annotations { get; }

        public IReadOnlyDictionary<int, IReadOnlyList<StickyNote>> StickyNotes { get; }

        public IReadOnlyDictionary<int, PageRectangles> Masks { get; }

        public IReadOnlyDictionary<int, PageRectangles> PermanentRedactions { get; }

        /// <summary>
        /// Shared instance returned for input with no layers. All four properties are null, so
        /// callers must test for null before they enumerate.
        /// </summary>
        public static readonly ParsedAnnotations Empty = new ParsedAnnotations(null, null, null, null);
    }

    #endregion
}
