/*
 * Exposes document conversion, archive and email extraction, and PDF concatenation as a WCF
 * service by handing each request to a document converter that is loaded at runtime from its
 * installation folder. The DocumentConverter property creates the converter the first time it is
 * used. To do so it finds the install folder, loads the assembly, creates the converter type and
 * starts it. Each operation moves the converter's output into the task's output folder, replacing
 * any file with the same name. ExitHostProcess and Dispose both shut the converter down and clear
 * it, and ExitHostProcess also signals the wait handle given to the constructor. Errors are logged
 * along with their inner-exception chain and then rethrown.
 */
using System;
using Galtarix.DocumentConverter.Interfaces;
using System.ServiceModel;
using Galtarix.CEBPM.DocumentConversionService.Interfaces;
using Galtarix.CEBPM.CPUServer.Common.Diagnostics;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Collections.Generic;
using Galtarix.CEBPM.ProcessingService.Interfaces.ErrorHandling;
using System.Diagnostics;
using Galtarix.CEBPM.CPUServer.Common;
using System.Threading;

namespace Galtarix.CEBPM.DocumentConversionService.Core
{
    /// <summary>
    /// With a single instance and single concurrency, one object serves every call, one call at a
    /// time, so the lazily created converter field is never reached by two requests at once.
    /// </summary>
    [ServiceBehavior(IncludeExceptionDetailInFaults = false, ConcurrencyMode = ConcurrencyMode.Single, InstanceContextMode = InstanceContextMode.Single)]
    [ErrorHandlingBehavior(EnforceFaultContract = false, ExceptionToFaultConverter = typeof(DocumentConversionServiceFaultProvider))]
    public class DocConvService : IDocConvService, IDisposable
    {
        /// <summary>
        /// Supplied by the caller, signaled by ExitHostProcess, and disposed by this service in
        /// Dispose.
        /// </summary>
        private readonly EventWaitHandle _forceProcessQuit;
        /// <summary>
        /// Null until DocumentConverter is first read, and set back to null after a shutdown so
        /// that the next read loads and starts a new converter.
        /// </summary>
        private IDocumentConverter _documentConverter;
        private bool _disposed;

        private readonly OldLogger _logger = OldLogger.GetAssemblyLogger<DocConvService>();

        public DocConvService(EventWaitHandle waitProcessExit)
        {
            _forceProcessQuit = waitProcessExit;
        }

        /// <summary>
        /// If LoadDocumentConverter throws, the field stays null and the next read retries the
        /// whole load.
        /// </summary>
        public IDocumentConverter DocumentConverter => _documentConverter ?? (_documentConverter = LoadDocumentConverter());

        /// <summary>
        /// The null-conditional call makes this a no-op for the converter if none was ever loaded.
        /// The event is set only after the field is cleared.
        /// </summary>
        public void ExitHostProcess()
        {
            using (_logger.StartNewActivity("Shutting down document converter and exiting service process."))
            {
                _documentConverter?.Shutdown(1000);
                _documentConverter = null;
                _forceProcessQuit.Set();
            }
        }

        public SingleFileResult Convert(ConvertDocumentTask task)
        {
            using (_logger.StartNewActivity($"Convert document to {task.ConvertTo}"))
            {
                try
                {
                    _logger.LogInfo("MaxWaitingTime {0}", task.MaxWaitingTime);
                    _logger.LogInfo("OutputFolder {0}", task.OutputFolder);
                    _logger.LogInfo("SourceFilename {0}", task.SourceFilename);
                    _logger.LogInfo("Original Filename {0}", task.OriginalFilename);
                    _logger.LogInfo("XmlConversionRequest {0}", task.XmlConversionRequest);

                    // Any task value other than Html maps to Pdf, so an undefined enum value
                    // produces a PDF.
                    var convertTo = task.ConvertTo == Interfaces.ConvertTo.Html ? Galtarix.DocumentConverter.Interfaces.ConvertTo.Html : Galtarix.DocumentConverter.Interfaces.ConvertTo.Pdf;

                    // The result is disposed only after its file has been moved out, when the
                    // using block exits.
                    using(var result = DocumentConverter.Convert(convertTo, task.MaxWaitingTime, task.XmlConversionRequest, task.SourceFilename, task.OriginalFilename))
                    {
                        _logger.LogVerbose("File output from docconv {0}", result.FilePath);

                        // The name comes from the converter's result, not from the source; for
                        // example, OutputFolder C:\out and FileName a.pdf give C:\out\a.pdf.
                        var outputFilename = Path.Combine(task.OutputFolder, result.FileName);

                        // File.Move throws when the destination exists, so any old copy is removed
                        // first; File.Delete does nothing if the file is absent.
                        File.Delete(outputFilename);
                        File.Move(result.FilePath, outputFilename);

                        // Returns only the file name, while ConcatPdfs returns the full path.
                        return new SingleFileResult { ResultFilename = result.FileName };
                    }
                }
                catch (Exception e)
                {
                    _logger.LogError("Error during document conversion: " + e.Message);
                    // Logs every nested message; the bare throw then rethrows the original
                    // exception with its stack trace intact.
                    for (var inner = e.InnerException; inner != null; inner = inner.InnerException)
                    {
                        _logger.LogError("Inner exception: " + inner.Message);
                    }
                    throw;
                }
            }
        }

        public MultiFileResult Extract(ExtractArchiveTask task)
        {
            using (_logger.StartNewActivity("Extract archive {0}", task.SourceFilename))
            {
                try
                {
                    IBlobFile[] extractedFiles;

                    // The extension is lowercased, so ".EML" or ".Msg" also take the email branch.
                    var extension = Path.GetExtension(task.SourceFilename).ToLowerInvariant();

                    if (extension == ".eml" || extension == ".msg")
                    {
                        BodyWithMessageHeader withHeader;
                        // Any value other than WithHeader or WithoutHeader, including an undefined
                        // one, maps to Both.
                        switch (task.MessageHeader)
                        {
                            case MessageHeader.WithHeader:
                                withHeader = BodyWithMessageHeader.WithHeader;
                                break;
                            case MessageHeader.WithoutHeader:
                                withHeader = BodyWithMessageHeader.WithoutHeader;
                                break;
                            default:
                                withHeader = BodyWithMessageHeader.Both;
                                break;
                        }

                        // The sequence is turned into an array so its length can size the result
                        // list below.
                        extractedFiles = DocumentConverter.ConvertEmail(ConvertEmailTo.Mimedoc, 0, task.SourceFilename, "", false, withHeader).ToArray();
                    }
                    else
                    {
                        // All other files, PDFs included, are unpacked; the catch below treats a
                        // NotPDFPortfolioException from here as a normal outcome.
                        extractedFiles = DocumentConverter.Unpack(task.SourceFilename);
                    }

                    var results = new List<FileResult>(extractedFiles.Length);

                    foreach (var extractedFile in extractedFiles)
                    {
                        _logger.LogInfo("Extracted file: {0}", extractedFile.FileName);
                        // Uses the on-disk name of the temporary file rather than the internal
                        // name, and falls back to a new GUID plus the internal name's extension
                        // when GetFileName yields null.
                        var extractedFileName = Path.GetFileName(extractedFile.FilePath) ?? Guid.NewGuid() + Path.GetExtension(extractedFile.FileName);
                        var outputFileName = Path.Combine(task.OutputFolder, extractedFileName);
                        // A failed delete is only logged; if the file is still there, File.Move
                        // then throws and the whole extraction fails.
                        try
                        {
                            File.Delete(outputFileName);
                        }
                        catch (Exception e)
                        {
                            _logger.LogWarning("Exception while pre deleting {0}: {1}", outputFileName, e.Message);
                        }
                        File.Move(extractedFile.FilePath, outputFileName);
                        // InternalFileName keeps the name the file had inside the archive or
                        // message.
                        results.Add(new FileResult { FileName = extractedFileName, InternalFileName = extractedFile.FileName });

                        // Each file is disposed right after it has been moved and recorded.
                        extractedFile.Dispose();
                    }

                    return new MultiFileResult { FileResults = results.ToArray() };
                }
                catch (NotPDFPortfolioException) when (!task.IsZip)
                {
                    _logger.LogInfo("This pdf is not a portfolio");

                    // Carries no file results, only the flag.
                    return new MultiFileResult { NotPdfPortfolio = true };
                }
                catch (Exception e)
                {
                    _logger.LogWarning("Error during extraction: {0}", e.Message);
                    for (var inner = e.InnerException; inner != null; inner = inner.InnerException)
                    {
                        _logger.LogWarning("Inner exception: " + inner.Message);
                    }
                    throw;
                }
            }
        }

        public SingleFileResult ConcatPdfs(ConcatPdfsTask task)
        {
            using (_logger.StartNewActivity("Concatenate PDFs"))
            {
                try
                {
                    _logger.LogInfo("MaxWaitingTime {0}", task.MaxWaitingTime);
                    _logger.LogInfo("OutputFolder {0}", task.OutputFolder);
                    _logger.LogInfo("InputFolder {0}", task.InputFolder);

                    // Source names are relative to InputFolder and are combined into full paths
                    // before they are passed to the converter.
                    var inputFilenames = new List<string>(task.SourceFilenames.Length);

                    foreach (var sourceFilename in task.SourceFilenames)
                    {
                        _logger.LogVerbose("Input filename: {0}", sourceFilename);
                        inputFilenames.Add(Path.Combine(task.InputFolder, sourceFilename));
                    }

                    // The target is always PDF, whatever the request contains.
                    using (var result = DocumentConverter.Combine(Galtarix.DocumentConverter.Interfaces.ConvertTo.Pdf, task.MaxWaitingTime, task.XmlConversionRequest, inputFilenames.ToArray()))
                    {
                        // An empty path, or a path to a missing file, counts as failure; the
                        // thrown exception is logged again by the catch below.
                        if (string.IsNullOrEmpty(result.FilePath) || !File.Exists(result.FilePath))
                        {
                            _logger.LogError("No output from Concatenate operation");
                            throw new Exception(DocConvResources.DocConvService_ConcatPdfs_Concatenate_Pdf_operation_failed_);
                        }

                        _logger.LogVerbose("Concatenated output from docconv {0}", result.FilePath);

                        var outputFilename = Path.Combine(task.OutputFolder, result.FileName);
                        File.Delete(outputFilename);
                        File.Move(result.FilePath, outputFilename);

                        // Returns the full output path, unlike Convert.
                        return new SingleFileResult { ResultFilename = outputFilename };
                    }
                }
                catch (Exception e)
                {
                    _logger.LogError("Error during PDF concatenation: {0}", e.Message);
                    for (var inner = e.InnerException; inner != null; inner = inner.InnerException)
                    {
                        _logger.LogError("Inner exception: " + inner.Message);
                    }
                    throw;
                }
            }
        }

        /// <summary>
        /// Standard dispose pattern; GC.SuppressFinalize skips finalization for this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag makes repeated calls no-ops. When disposing is true, the wait handle is
        /// released and the converter is shut down with 10, a smaller value than the 1000 used in
        /// ExitHostProcess.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _forceProcessQuit?.Dispose();

                    if (_documentConverter != null)
                    {
                        _documentConverter.Shutdown(10);
                        _documentConverter = null;
                    }
                }

                _disposed = true;
            }
        }

        private IDocumentConverter LoadDocumentConverter()
        {
            try
            {
                // The registry value is tried first; an empty or missing value falls back to
                // Galtarix\Document Converter under Program Files (x86).
                var docConvServerLocation = Utilities.ReadRegistry(@"SOFTWARE\Wow6432Node\Galtarix\Document Converter\", "Location");
                if (String.IsNullOrEmpty(docConvServerLocation))
                {
                    docConvServerLocation = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "Galtarix", "Document Converter");
                }

                // If that folder is missing, DocConvServer and then Document Converter beside the
                // executing assembly are tried; the error message names the first location, not
                // the alternates.
                if (!Directory.Exists(docConvServerLocation))
                {
                    var currentDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? ".";
                    var alternateLocation = Path.Combine(currentDirectory, "DocConvServer");

                    if (!Directory.Exists(alternateLocation))
                    {
                        // Fallback alternate location the installer places it.
                        alternateLocation = Path.Combine(currentDirectory, "Document Converter");
                    }

                    if (!Directory.Exists(alternateLocation))
                    {
                        throw new DirectoryNotFoundException(string.Format(
                            DocConvResources.DocConvService_LoadDocumentConverter_Unable_to_find_the_document_converter_installation_at__0_, docConvServerLocation));
                    }

                    docConvServerLocation = alternateLocation;
                }

                // The install folder is expected to hold bin\tna_doc_conv.dll and
                // config\InternalConfig.xml.
                var docConvBinPath = Path.Combine(docConvServerLocation, "bin");
                var docConvConfigPath = Path.Combine(docConvServerLocation, "config", "InternalConfig.xml");
                var docConvAssemblyPath = Path.Combine(docConvBinPath, "tna_doc_conv.dll");

                IDocumentConverter converter;

                using (_logger.StartNewActivity("Loading document converter assembly: {0}", docConvAssemblyPath))
                {
                    // Make the doc conv the current directory to workaround that dll search in some scenarios ignores the PATH and users %PATH
                    // Working directory is not changed during AppDomain AssemblyResolve, thus it is passed to the service by svchost.exe
                    Environment.CurrentDirectory = docConvBinPath;

                    // Would've been prefered to use LoadFrom and avoid LoadFile but doc conv assembly fails to be resolved by executable config.
                    // http://support.microsoft.com/kb/2018838
                    var docConvAssembly = Assembly.LoadFile(docConvAssemblyPath);

                    // The product version is read from the file that was actually loaded and
                    // written to the log.
                    var docConvFileVersion = FileVersionInfo.GetVersionInfo(docConvAssembly.Location);
                    _logger.LogInfo("Document converter product version: {0}", docConvFileVersion.ProductVersion);

                    // If the type name is not found, GetType returns null and CreateInstance
                    // throws; the cast throws if the type does not implement IDocumentConverter.
                    var type = docConvAssembly.GetType("galtarix.tna.DocConvDotNet");
                    converter = (IDocumentConverter) Activator.CreateInstance(type);
                }

                using (_logger.StartNewActivity("Starting up the document converter"))
                {
                    // The configuration is passed as the text of the file, not its path. A false
                    // return becomes an exception, so the property never caches a converter that
                    // failed to start.
                    var success = converter.Start(docConvServerLocation, File.ReadAllText(docConvConfigPath), null, null);

                    if (!success)
                    {
                        throw new Exception("Unknown error starting the document converter!");
                    }
                }

                return converter;
            }
            catch (Exception e)
            {
                // The error is logged and rethrown, and because the field was never assigned, a
                // later access tries again.
                _logger.LogError("Failed to load or start document converter: {0}", e.Message);
                throw;
            }
        }

        /// <summary>
        /// Named in the ErrorHandlingBehavior attribute; it wraps every exception it receives in a
        /// DocumentConversionServiceFault.
        /// </summary>
        protected class DocumentConversionServiceFaultProvider : IExceptionToFaultConverter
        {
            public object ConvertExceptionToFaultDetail(Exception exception)
            {
                return new DocumentConversionServiceFault(exception);
            }
        }
    }
}
