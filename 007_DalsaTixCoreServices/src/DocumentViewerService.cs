/*
 * Produces TIFF or PDF files, in the folder of this assembly, from a document on disk.
 * BurnAnnotations decodes each frame, converts it to 24-bit BGR, draws the matching annotation
 * layer from an .xmp file with the same base name, and appends the frame to a multi-page TIFF.
 * PrintDocument runs that first and encodes the result as a self-printing PDF. CleanUp instead
 * applies threshold, speck removal and deskew to each TIFF frame. Each public method returns the
 * path of a new GUID-named file, and none of the shown code deletes these files.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Activation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Interfaces.Services;
using Atalasoft.Annotate;
using Atalasoft.Annotate.Renderer;
using Atalasoft.Imaging;
using Atalasoft.Imaging.Codec;
using Atalasoft.Imaging.Codec.Tiff;
using Atalasoft.Imaging.ImageProcessing;
using Atalasoft.Imaging.ImageProcessing.Document;

namespace DalsaTix.Core.Services;
using Exception = System.Exception;

[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
public class DocumentViewerService : DefaultServiceBehavior, IDocumentViewerService
{
    /// <summary>
    /// Layer i of the annotation file is drawn onto frame i. Frames with no layer, a null layer or
    /// an empty layer are written unchanged apart from the pixel format. For example, a three-page
    /// document with two layers gets annotations on pages one and two only.
    /// </summary>
    public string BurnAnnotations(string sessionId, string documentPath, string annotationsPath)
    {
        try
        {
            var outFileName = NewTempFileName(".tif");

            // The annotation file is found in annotationsPath by the document's base name, so
            // report.tif maps to report.xmp.
            var xmpPath = Path.Combine(annotationsPath, Path.GetFileNameWithoutExtension(documentPath) + ".xmp");
            {
                using Stream inStream = File.OpenRead(documentPath);
                using Stream outStream = File.Create(outFileName);
                using var controller = new AnnotationController();
                using var layers = new LayerCollection();
                using var viewer = new AnnotateViewer();

                // Null when no .xmp file exists, which leaves the layer collection empty.
                var layersData = LoadAnnotationData(xmpPath);

                var factories = new AnnotationUIFactoryCollection();

                //This will create a layer creation from an existing data file
                if (layersData != null)
                {
                    foreach (var layerDt in layersData)
                    {
                        // Data that is not a layer casts to null and is still added. This keeps
                        // layer positions aligned with frame indexes, and the null check below
                        // skips that entry.
                        var layer = factories.GetAnnotationFromData(layerDt) as LayerAnnotation;
                        layers.Add(layer);
                    }
                }

                controller.Layers = layers;

                var encoder = new TiffEncoder();
                // Append starts false so the first frame creates the TIFF. It is set true after
                // each save so later frames are added as extra pages.
                encoder.Append = false;
                var frames = RegisteredDecoders.GetImageInfo(inStream).FrameCount;
                for (var i = 0; i < frames; ++i)
                {
                    // The input is rewound so frame i can be decoded from the start of the stream.
                    inStream.Position = 0;
                    outStream.Position = 0;
                    var image = new AtalaImage(inStream, i, null);

                    // Frames are converted to 24-bit BGR before drawing. The original is disposed
                    // once the converted copy replaces it.
                    if (image.PixelFormat != PixelFormat.Pixel24bppBgr)
                    {
                        var converted = image.GetChangedPixelFormat(PixelFormat.Pixel24bppBgr);
                        image.Dispose();
                        image = converted;
                    }

                    if ((controller.Layers.Count > i) && (controller.Layers[i] != null) &&
                        (controller.Layers[i].Items.Count > 0))
                    {
                        using var graphics = image.GetGraphics();
                        viewer.Annotations.RenderAnnotations(RenderDevice.Display, graphics,
                            controller.Layers[i]);
                    }

                    image.Save(outStream, encoder, null);
                    image.Dispose();
                    encoder.Append = true;
                }
            }

            return outFileName;
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }
    }

    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",
        Justification = "Dispose")]
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
        Justification = "Requires Exception")]
    public string CleanUp(string sessionId, string documentPath)
    {
        // Each frame runs through dynamic threshold, speck removal and auto-deskew in that order.
        // Each command's output replaces and disposes the previous image. All frames are then
        // saved as one TIFF.
        var outFileName = NewTempFileName(".tif");

        try
        {
            using var stream = new FileStream(documentPath, FileMode.Open, FileAccess.Read, FileShare.Read);
            var asDocCommands = new List<ImageCommand>();

            asDocCommands.Add(new DynamicThresholdCommand());
            asDocCommands.Add(new SpeckRemovalCommand());
            asDocCommands.Add(new AutoDeskewCommand());

            var decoder1 = new TiffDecoder();
            var file1 = new TiffFile();
            using Stream stream1 = new MemoryStream(File.ReadAllBytes(documentPath));
            var processedImages = new List<AtalaImage>();
            var frames = decoder1.GetFrameCount(stream1);
            for (var i = 0; i < frames; ++i)
            {
                var image = decoder1.Read(stream1, i, null);
                foreach (var command in asDocCommands)
                {
                    var resultImage = command.Apply(image);
                    image.Dispose();
                    image = resultImage.Image;
                }

                // Processed images are kept until after file1.Save and disposed only then.
                processedImages.Add(image);
                var directory = new TiffDirectory(image);
                file1.Images.Add(directory);
            }

            file1.Save(outFileName);
            foreach (var processedImage in processedImages)
            {
                processedImage.Dispose();
            }
        }
        catch (FileMapIOException fmex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(fmex, true);
        }

        return outFileName;
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
        Justification = "Requires Exception")]
    public string PrintDocument(string sessionId, string documentPath, string annotationsPath)
    {
        // The PDF path is picked before burning. The burnt TIFF from BurnAnnotations becomes the
        // source for the encoder.
        var tempFile = NewTempFileName(".pdf");
        string burntDocumentPath = null;
        try
        {
            burntDocumentPath = BurnAnnotations(sessionId, documentPath, annotationsPath);
        }
        catch (Exception burnException)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(burnException, true);
        }

        try
        {
            using var stream0 = File.Create(tempFile);
            Stream stream = stream0;
            using var source = new FileSystemImageSource(burntDocumentPath, true);
            var encoder = new PdfEncoder();

            // Marks the PDF as self-printing. Every frame of the burnt TIFF is read through the
            // file-system image source.
            encoder.CreateSelfPrintingPdf = true;
            encoder.Save(stream, source, null);
        }
        catch (Exception ex)
        {
            throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }

        return tempFile;
    }

    /// <summary>
    /// Returns null when the file is absent. Returns an empty list when the file exists but does
    /// not deserialize to a LayerData array. BurnAnnotations treats both cases as no annotations.
    /// </summary>
    private List<LayerData> LoadAnnotationData(string xmpPath)
    {
        if (File.Exists(xmpPath))
        {
            using var stream = new FileStream(xmpPath, FileMode.Open, FileAccess.Read, FileShare.Read);
            if (stream != null)
            {
                var formatter = new XmpFormatter();
                var layersData = formatter.Deserialize(stream) as LayerData[];
                var layerList = new List<LayerData>();
                if (layersData != null)
                {
                    foreach (var layerDta in layersData)
                    {
                        layerList.Add(layerDta);
                    }
                }

                return layerList;
            }
        }

        return null;
    }

    /// <summary>
    /// Builds a GUID-named path in the folder of the calling assembly, whose CodeBase URI is turned
    /// into a local path. ext is appended as given, so it must include the dot.
    /// </summary>
    private string NewTempFileName(string ext = "")
    {
        var path = Assembly.GetCallingAssembly().CodeBase;
        var uri = new Uri(path);
        var filePath = Path.GetDirectoryName(uri.LocalPath);

        return Path.Combine(filePath, Guid.NewGuid() + ext);
    }
}
