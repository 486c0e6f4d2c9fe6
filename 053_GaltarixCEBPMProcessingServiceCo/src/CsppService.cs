/*
 * Exposes image enhancement, barcode detection, image quality analysis and PDF split, merge and
 * create operations as a WCF service. Because the service runs as one instance with single
 * concurrency, calls are handled one at a time. Each operation opens a logging activity, hands the
 * work to the injected image-processing object, PdfUtils or a fresh quality analyzer, and logs
 * then rethrows any exception, so the error-handling behavior can turn it into a fault through the
 * nested fault provider. The constructor initializes eVRS and Dispose deinitializes it, so the
 * library is ready before the first call and is released only once.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Threading;
using System.Xml.Linq;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.CPUServer.Common.Exceptions;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Imaging;
using Galtarix.CEBPM.DataLayer.Imaging.PDF;
using Galtarix.CEBPM.eVRSWrapper;
using Galtarix.CEBPM.ProcessingService.Interfaces;
using Galtarix.CEBPM.ProcessingService.Interfaces.ErrorHandling;
using Galtarix.CEBPM.PdfSupport;
using Galtarix.Windows.ImageQualityAnalyzer;

namespace Galtarix.CEBPM.ProcessingService.Core
{
    /// <summary>
    /// One object serves every client and requests are queued one at a time, so the fields and the
    /// eVRS library are never used by two calls at once and need no locking.
    /// </summary>
    [ServiceBehavior(IncludeExceptionDetailInFaults = false, ConcurrencyMode = ConcurrencyMode.Single,
        InstanceContextMode = InstanceContextMode.Single)]
    [ErrorHandlingBehavior(EnforceFaultContract = false, ExceptionToFaultConverter = typeof(ProcessingServiceFaultProvider))]
    public class CsppService : ICSPPService, IDisposable
    {
        /// <summary>
        /// Owned by the host; setting it is how a client asks the hosting process to quit.
        /// </summary>
        private readonly EventWaitHandle _forceProcessQuit;
        private readonly IImageProcessing _imageProcessing;
        /// <summary>
        /// Guards Dispose so eVRS.Deinitialize runs at most once, however often Dispose is called.
        /// </summary>
        private bool _disposed;

        private static readonly OldLogger Logger = OldLogger.GetAssemblyLogger<CsppService>();

        /// <summary>
        /// Builds the default ImageProcessing over imagePath; the protected overload lets a
        /// subclass pass its own IImageProcessing instead.
        /// </summary>
        public CsppService(EventWaitHandle forceProcessQuit, string imagePath)
            : this(forceProcessQuit, new ImageProcessing(imagePath, new ImageProcessor()))
        {
        }

        protected CsppService(EventWaitHandle forceProcessQuit, IImageProcessing imageProcessingObject)
        {
            // The check comes before eVRS.Initialize, so a null handle fails without leaving the
            // library initialized.
            _forceProcessQuit = forceProcessQuit ?? throw new ArgumentNullException(nameof(forceProcessQuit));

            eVRS.Initialize();
            Logger.LogInfo("eVRS version: {0}", eVRS.GetVersion());

            // Unlike the wait handle, this argument is stored without a null check, so a null
            // shows up only when DetectBarcode or ProcessImage runs.
            _imageProcessing = imageProcessingObject;
        }

        public BarcodeResult DetectBarcode(BarcodeDetectionTask task)
        {
            // task.ToString runs before the activity opens, so a null task throws a
            // NullReferenceException that this method's LogError never records.
            using (Logger.StartNewActivity("Detecting bar codes and patch codes. Task: {0}",
                task.ToString()))
            {
                try
                {
                    return _imageProcessing.DetectBarcodes(task.FilePath, task.DetectPatchcode,
                        task.BarcodeTypes, task.ValidateBarcodeChecksum, task.InputPageHorizontalResolution, task.InputPageVerticalResolution);
                }
                catch (Exception ex)
                {
                    Logger.LogError("Failed to detect bar codes. Error: {0}", ex.ToString());
                    // A bare throw keeps the original exception and stack, so the fault provider
                    // can still match it by type.
                    throw;
                }
            }
        }

        public EnhancementResult ProcessImage(EnhanceImageTask task)
        {
            using (Logger.StartNewActivity("Perform image enhancement. Task: {0}",
                task.ToString()))
            {
                // The CPU server's document executions send the document itself in Data, with no
                // path: it goes to a temporary file for the call.
                string dataFile = task.FilePath == null && task.Data != null ? Path.GetTempFileName() : null;
                try
                {
                    // The temporary file already exists as an empty file, and File.Create
                    // overwrites it with the stream, copied from the stream's current position.
                    if (dataFile != null)
                        using (var file = File.Create(dataFile))
                            task.Data.CopyTo(file);

                    // A profile that is not well-formed XML throws here; the error is logged and
                    // rethrown, and the finally block still removes any temporary file.
                    XElement enhancement = task.EnhancementProfile == null ? null : XDocument.Parse(task.EnhancementProfile).Root;
                    // If both FilePath and Data are null, no temporary file is made and a null
                    // path is passed on.
                    return _imageProcessing.EnhanceImage(dataFile ?? task.FilePath,
                        task.DataType, task.EnhancementType, enhancement, task.DetectPatchcode,
                        task.BarcodeTypes, task.ValidateBarcodeChecksum, task.InputPageHorizontalResolution, task.InputPageVerticalResolution,
                        task.PdfTextExtractionMode, task.PdfTextWordSeparationChars, task.PdfTextExtractionMaxNumberOfPages, task.Passwords, task.SavePagePdfData);
                }
                catch (Exception ex)
                {
                    Logger.LogError("Failed to process image. Error: {0}", ex.ToString());
                    throw;
                }
                finally
                {
                    // Runs on success and on failure, and receives null when no temporary file was
                    // created.
                    Utilities.RemoveFile(dataFile);
                }
            }
        }

        public ImageQualityResult AnalyseImageQuality(ImageQualityTask imageQualityTask)
        {
            // Reading the settings six times here means a null
            // ImageQualityAnalysisActivitySettings throws before the activity opens and outside
            // the try.
            using (Logger.StartNewActivity("Analyze Image Quality ({0}, {1}, {2}, {3}, {4}, {5})",
                imageQualityTask.ImageQualityAnalysisActivitySettings.BlurThreshold,
                imageQualityTask.ImageQualityAnalysisActivitySettings.BlurPercentThreshold,
                imageQualityTask.ImageQualityAnalysisActivitySettings.UnderSaturationThreshold,
                imageQualityTask.ImageQualityAnalysisActivitySettings.UnderSaturationPercentThreshold,
                imageQualityTask.ImageQualityAnalysisActivitySettings.OversaturationThreshold,
                imageQualityTask.ImageQualityAnalysisActivitySettings.OversaturationPercentThreshold))
            {
                Logger.LogVerbose("Image file: {0}", imageQualityTask.Filepath);
                try
                {
                    // Copies the six thresholds one to one from the task settings and supplies a
                    // logger adapter for the analyzer.
                    var config = new IQAnalyzerConfig
                    {
                        BlurThreshold = imageQualityTask.ImageQualityAnalysisActivitySettings.BlurThreshold,
                        BlurPercentThreshold = imageQualityTask.ImageQualityAnalysisActivitySettings.BlurPercentThreshold,
                        UndersaturationThreshold = imageQualityTask.ImageQualityAnalysisActivitySettings.UnderSaturationThreshold,
                        UndersaturationPercentThreshold = imageQualityTask.ImageQualityAnalysisActivitySettings.UnderSaturationPercentThreshold,
                        OversaturationThreshold = imageQualityTask.ImageQualityAnalysisActivitySettings.OversaturationThreshold,
                        OversaturationPercentThreshold = imageQualityTask.ImageQualityAnalysisActivitySettings.OversaturationPercentThreshold,
                        Logger = new ImageQualityAnalyserLogger()
                    };

                    // A new analyzer per call means no analyzer state carries over between
                    // requests.
                    var analyser = new ImageQualityAnalyzer(config);
                    var analysisResult = analyser.CheckImageQuality(imageQualityTask.Filepath);

                    Logger.LogInfo("Image Quality Analysis results: {0}; {1}",
                        analysisResult.ErrorCode, analysisResult.ErrorDescription);

                    // The enum code is cast to int, so the result carries a plain number.
                    return new ImageQualityResult
                    {
                        ErrorCode = (int)analysisResult.ErrorCode,
                        ErrorDescription = analysisResult.ErrorDescription
                    };
                }
                catch (Exception ex)
                {
                    Logger.LogError("Error during image quality analysis. Error: {0}", ex.ToString());
                    throw;
                }
            }
        }

        public List<PdfSplitPage> SplitPdf(string inputFile, string pageFolder, List<string> passwords)
        {
            using (Logger.StartNewActivity("SplitPdf input: " + inputFile + "; storage folder: " + pageFolder))
            {
                try
                {
                    return PdfUtils.Split(inputFile, pageFolder, passwords);
                }
                catch (Exception ex)
                {
                    Logger.LogError("Error during split pdf. Error: {0}", ex.ToString());
                    throw;
                }
            }
        }

        public void MergePdfs((string, ImageRotation)[] pageFiles, string outputFile, PdfMetadata metaData)
        {
            // pageFiles.Length is read while building the message, so a null array throws before
            // the try and is not logged by LogError.
            using (Logger.StartNewActivity($"MergePdfs input: {pageFiles.Length} pages; output file: {outputFile}"))
            {
                try
                {
                    PdfUtils.Merge(pageFiles, outputFile, metaData);
                }
                catch (Exception ex)
                {
                    Logger.LogError("Error during merge pdfs. Error: {0}", ex.ToString());
                    throw;
                }
            }
        }

        public void PdfCreate((string, string)[] pages, string outputFile, int version, int compliance,
            OptimizationSettings optimizationSettings, bool autoTag, PdfMetadata metaData, List<string> embeddedFiles)
        {
            // As in MergePdfs, a null pages array fails here, outside the try.
            using (Logger.StartNewActivity($"PdfCreate input: {pages.Length} pages; output file: {outputFile}"))
            {
                try
                {
                    PdfUtils.Create(pages, outputFile, version, compliance, optimizationSettings, autoTag,
                        metaData, embeddedFiles);
                }
                catch (Exception ex)
                {
                    Logger.LogError("Error during PDF creation. Error: {0}", ex.ToString());
                    throw;
                }
            }
        }

        public void ExitHostProcess()
        {
            using (Logger.StartNewActivity("Exiting service process."))
            {
                // Only signals the handle and returns at once; shutting down is left to whoever
                // waits on it.
                _forceProcessQuit.Set();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Standard dispose pattern: cleanup has already run, so finalization is skipped.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // eVRS is deinitialized only on an explicit Dispose; on the finalizer path the
                // flag is still set, but the library is left alone.
                if (disposing)
                {
                    eVRS.Deinitialize();
                }

                _disposed = true;
            }
        }

        /// <summary>
        /// Processing service fault provider class.
        /// </summary>
        protected class ProcessingServiceFaultProvider : IExceptionToFaultConverter
        {
            /// <summary>
            /// Converts exception to the fault detail.
            /// </summary>
            /// <param name="exception">Exception to convert.</param>
            /// <returns>Fault detail.</returns>
            public object ConvertExceptionToFaultDetail(Exception exception)
            {
                // The checks run in order and the first matching type wins, so a more specific
                // exception type must stay above any broader one it derives from.
                if (exception is InvalidDataTypeException invalidDataTypeException)
                {
                    return new InvalidDataTypeFault(invalidDataTypeException);
                }

                if (exception is InvalidOperationException invalidOperationException)
                {
                    return new ProcessingServiceFault(invalidOperationException);
                }

                if (exception is EvrsException evrsException)
                {
                    return new ProcessingServiceFault(evrsException);
                }

                if (exception is PdfLibraryException pdfLibraryException)
                {
                    return new ProcessingServiceFault(pdfLibraryException);
                }

                // Any other exception becomes an ExceptionDetail, while a null exception gives a
                // null detail.
                return exception == null ? null : new ExceptionDetail(exception);
            }
        }
    }
}
