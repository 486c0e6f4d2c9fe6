using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;
using System.Threading;
using System.Xml.Linq;
using Galtarix.CEBPM.BarcodeDetection;
using System.IO;
using Galtarix.CEBPM.CPUServer.Common;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.PdfLibrary;
using Galtarix.CEBPM.ProcessingService.Interfaces;
using Galtarix.CEBPM.ProcessingService.Interfaces.EnhancementProfileDefinitions;
using Galtarix.CEBPM.ProcessingService.Interfaces.ErrorHandling;
using Logger = Galtarix.CEBPM.CPUServer.Common.Diagnostics.Logger;

namespace Galtarix.CEBPM.ProcessingService.Core
{
    /// <summary>
    /// Implements IProcessingService.
    /// </summary>
    /// <description>
    /// Server-side implementation of the IProcessingService contract. This implementation is an abstract class.
    /// </description>
    [SuppressMessage("CQRM.ArchitectureRules", "CQRMR10043:ClassNameMustContainService", Justification = "Cannot be changed")]
    [ServiceBehavior(
        IncludeExceptionDetailInFaults = true,
        ConcurrencyMode = ConcurrencyMode.Single,
        InstanceContextMode = InstanceContextMode.Single)]
    [ErrorHandlingBehavior(
        EnforceFaultContract = false,
        ExceptionToFaultConverter = typeof(ProcessingServiceFaultProvider))]
    public abstract class CSPPService : ICSPPService, IDisposable
    {
        #region Constructor(s)

        /// <summary>
        /// Initializes a new instance of the CSPPService class.
        /// </summary>
        /// <param name="forceProcessQuit">The event raised when the host process of the PS should be closed.</param>
        /// <param name="imagePath">Path for temp image.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:DataflowIssue", Justification = "The validation is provided by overloaded constructor.")]
        protected CSPPService(EventWaitHandle forceProcessQuit, string imagePath)
            : this(forceProcessQuit, new ImageProcessing(imagePath, new ImageProcessor()))
        {
        }

        /// <summary>
        /// Initializes a new instance of the CSPPService class.
        /// </summary>
        /// <param name="forceProcessQuit">The event raised when the host process of the PS should be closed.</param>
        /// <param name="imageProcessingObject"><see cref="IImageProcessing"/> object.</param>
        protected CSPPService(EventWaitHandle forceProcessQuit, IImageProcessing imageProcessingObject)
        {
            // Only the quit handle is validated; imageProcessingObject is stored as given.
            if (forceProcessQuit == null)
                throw new ArgumentNullException("forceProcessQuit");

            _forceProcessQuit = forceProcessQuit;
            // With InstanceContextMode.Single one instance serves the whole host lifetime, so eVRS
            // is initialized once here and deinitialized only in Dispose. ConcurrencyMode.Single
            // also serializes calls, so jobs never run concurrently on this instance.
            eVRSWrapper.eVRS.Initialize();
            // _logger comes from a field initializer, so it is ready before this body runs.
            _logger.LogInfo("eVRS version: {0}", eVRSWrapper.eVRS.GetVersion());

            this.imageProcessing = imageProcessingObject;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Implementation of the IProcessingService.DetectBarcode.
        /// </summary>
        /// <param name = "task">Represents barcode detection task.</param>
        /// <returns>List of the DetectedBarcode.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exceptions are converted by error handling behaivour")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Exception handlers require high level of complexity.")]
        public BarcodeResult DetectBarcode(BarcodeDetectionTask task)
        {
            // The activity spans the whole call, so the error entry below is recorded inside this
            // task's activity.
            using (_logger.StartNewActivity("Detecting barcodes/patchcodes. Task: {0}", task.ToString()))
            {
                try
                {
                    return this.imageProcessing.DetectBarcodes(task.Data, task.DetectPatchcode, task.BarcodeTypes, task.ValidateBarcodeChecksum, task.InputPageHorizontalResolution, task.InputPageVerticalResolution);
                }
                catch (Exception ex)
                {
                    _logger.LogError("Failed to detect barcodes. Error: {0}", ex.ToString());
                    // A bare throw keeps the stack trace. The error handling behavior then turns
                    // the exception into a fault through ProcessingServiceFaultProvider.
                    throw;
                }
            }
        }

        /// <summary>
        /// Implementation of the IProcessingService.ProcessImage.
        /// </summary>
        /// <returns>Byte array of the processed image file.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Exceptions are converted by error handling behaivour")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Exception handlers require high level of complexity.")]
        public EnhancementResult ProcessImage(EnhanceImageTask task)
        {
            using (_logger.StartNewActivity("Perform image enhancement. Task: {0}", task.ToString()))
            {
                try
                {
                    // A null profile is passed on as null. Malformed XML throws XmlException here,
                    // and the fault provider maps no fault detail for that type.
                    var ep = task.EnhancementProfile == null ? null : XDocument.Parse(task.EnhancementProfile).Root;

                    return
                        this.imageProcessing.EnhanceImage(
                            task.Data,
                            task.DataType,
                            task.EnhancementType,
                            ep,
                            task.DetectPatchcode,
                            task.BarcodeTypes,
                            task.ValidateBarcodeChecksum,
                            task.InputPageHorizontalResolution,
                            task.InputPageVerticalResolution,
                            task.PdfTextExtractionMode);
                }
                catch (Exception ex)
                {
                    // ex.ToString() records inner exceptions and the stack trace, not only the
                    // message.
                    _logger.LogError("Failed to process image. Error: {0}", ex.ToString());
                    throw;
                }
            }
        }

        /// <summary>
        /// Signals the host of the PS to exit.
        /// </summary>
        public void ExitHostProcess()
        {
            using (_logger.StartNewActivity("Exiting service process."))
            {
                // This only signals the handle. The call returns at once, and shutting the host
                // down is left to whatever waits on the handle.
                _forceProcessQuit.Set();
            }
        }

        /// <summary>
        /// Releases allocated resources.
        /// </summary>
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) below.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases allocated resources.
        /// </summary>
        /// <param name="disposing">If true, it is safe to dispose managed resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing, so eVRS is deinitialized at most once.
            if (!_disposed)
            {
                if (disposing)
                {
                    // This is skipped when disposing is false. No finalizer is declared here, so
                    // that path is reached only through a subclass.
                    eVRSWrapper.eVRS.Deinitialize();
                }

                // There are no unmanaged resources to release, but
                // if we add them, they need to be released here.
                _disposed = true;
            }
        }
        #endregion

        #region Nested types

        /// <summary>
        /// Class for providing exceptions to be thrown as faults.
        /// </summary>
        protected class ProcessingServiceFaultProvider : IExceptionToFaultConverter
        {
            /// <summary>
            /// The checks run in order and the first match wins. Any other exception type yields
            /// null.
            /// </summary>
            public object ConvertExceptionToFaultDetail(Exception exception)
            {
                var invalidDataTypeException = exception as InvalidDataTypeException;
                if (invalidDataTypeException != null)
                    return new InvalidDataTypeFault(invalidDataTypeException);

                var invalidOperationException = exception as InvalidOperationException;
                if (invalidOperationException != null)
                    return new ProcessingServiceFault(invalidOperationException);

                var eVRSException = exception as EVRSException;
                if (eVRSException != null)
                    return new ProcessingServiceFault(eVRSException);

                var pdfLibraryException = exception as PdfLibraryException;
                return pdfLibraryException == null ? null : new ProcessingServiceFault(pdfLibraryException);
            }
        }
        #endregion

        #region Private fields

        private readonly Logger _logger = Logger.GetAssemblyLogger<CSPPService>();
        private readonly EventWaitHandle _forceProcessQuit;
        private readonly IImageProcessing imageProcessing;
        private bool _disposed;
        #endregion
    }
}
