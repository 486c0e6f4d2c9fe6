/*
 * These helpers serve a capture document service in four ways. They turn text, line, highlight and
 * redaction annotation models into annotation data objects, building a System.Drawing.Color from
 * each AnnotationColor and assembling pens, line caps and fonts by hand. They validate field
 * identities, field properties and runtime fields by throwing ArgumentException with coded error
 * strings. They map exceptions to faults. CreateExportZip validates the session and export path,
 * collects documents from a document id or a folder id (never both), has CaptureSolutionService
 * write documents and then data into one MemoryStream, and either saves it as a unique file under
 * fileLocation or returns its bytes for an integration server.
 */
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using Agility.Sdk.Model.Logging;
using DalsaTix.Common.Configuration;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Annotations;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Server;
using DalsaTix.Core.Users;
using Galtarix.CEBPM.DataLayer.Common;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Annotate;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.ServiceModel.Activation;
using Document = DalsaTix.Core.Model.Capture.Document;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    using ExceptionHandler = DalsaTix.Common.ErrorHandling.ExceptionHandler;
    public partial class CaptureDocumentService : DefaultServiceBehavior, ICaptureDocumentService
    {
        #region Private Methods

        /// <summary>
        /// Creates a text annotation data object form text annotation.
        /// </summary>
        /// <param name="textData">The Text Annotation.</param>
        /// <param name="pageIndex">Document page index.</param>
        /// <returns></returns>
        private TextAnnotationData CreateTextAnnotation(TextAnnotation textData, int pageIndex)
        {
            // Location, size and text come straight from the source model, while the page index
            // comes from the caller, so one model can be placed on whichever page the caller
            // names.
            TextAnnotationData annotation = new TextAnnotationData();
            annotation.PageIndex = pageIndex;
            annotation.Location = textData.Location;
            annotation.Size = textData.Size;
            annotation.Text = textData.Text;

            AnnotationColor fillColor = textData.Fill;
            // Color.FromArgb takes alpha first, then red, green and blue, and throws
            // ArgumentException if any component is outside 0–255.
            annotation.Fill = Color.FromArgb(fillColor.Alpha, fillColor.Red, fillColor.Green, fillColor.Blue);

            // No cap data is read from a text annotation's outline; fresh AnnotationLineCap
            // objects are assigned so the pen still has start and end cap objects.
            AnnotationPen pen = new AnnotationPen();
            AnnotationColor penColor = textData.Outline.Color;
            pen.Color = Color.FromArgb(penColor.Alpha, penColor.Red, penColor.Green, penColor.Blue);
            pen.Width = textData.Outline.Width;
            pen.StartCap = new AnnotationLineCap();
            pen.EndCap = new AnnotationLineCap();
            annotation.Outline = pen;

            // Each font attribute is copied field by field, and the font color is converted in the
            // same way as the fill.
            AnnotationFont font = new AnnotationFont();
            font.Bold = textData.Font.Bold;
            font.Italic = textData.Font.Italic;
            font.Name = textData.Font.Name;
            font.Size = textData.Font.Size;
            AnnotationColor fontColor = textData.Font.Color;
            font.Color = Color.FromArgb(fontColor.Alpha, fontColor.Red, fontColor.Green, fontColor.Blue);
            annotation.Font = font;

            return annotation;
        }

        /// <summary>
        /// Creates a line annotation data object form line annotation.
        /// </summary>
        /// <param name="lineData">The Line Annotation.</param>
        /// <param name="pageIndex">Document page index.</param>
        /// <returns></returns>
        private LineAnnotationData CreateLineAnnotation(LineAnnotation lineData, int pageIndex)
        {
            // A line annotation gets no fill; only its outline pen, caps and endpoints are carried
            // over.
            LineAnnotationData annotation = new LineAnnotationData();
            annotation.PageIndex = pageIndex;
            annotation.Location = lineData.Location;
            annotation.Size = lineData.Size;

            AnnotationPen pen = new AnnotationPen();
            AnnotationColor penColor = lineData.Outline.Color;
            pen.Color = Color.FromArgb(penColor.Alpha, penColor.Red, penColor.Green, penColor.Blue);
            pen.Width = lineData.Outline.Width;
            AnnotationLineCap startCap = new AnnotationLineCap();
            startCap.Size = lineData.Outline.StartCap.Size;
            // Cap size is copied as is, but cap style goes through ConvertLineCapStyle because the
            // source and target use different enum types.
            startCap.Style = ConvertLineCapStyle(lineData.Outline.StartCap.Style);
            pen.StartCap = startCap;
            AnnotationLineCap endCap = new AnnotationLineCap();
            endCap.Size = lineData.Outline.EndCap.Size;
            endCap.Style = ConvertLineCapStyle(lineData.Outline.EndCap.Style);
            pen.EndCap = endCap;
            annotation.Outline = pen;

            // The endpoints are copied separately from Location and Size, so the result keeps both
            // the bounding box and the actual line ends.
            annotation.StartPoint = lineData.StartPoint;
            annotation.EndPoint = lineData.EndPoint;

            return annotation;
        }

        /// <summary>
        /// Creates a highlight annotation data object form highlight annotation.
        /// </summary>
        /// <param name="highlightData">The highlight Annotation.</param>
        /// <param name="pageIndex">Document page index.</param>
        /// <returns></returns>
        private HighlightAnnotationData CreateHighlightAnnotation(RectangleAnnotation highlightData, int pageIndex)
        {
            // A highlight carries only a fill color and no outline pen, although it is read from
            // the same RectangleAnnotation type that CreateRedactionAnnotation uses.
            HighlightAnnotationData annotation = new HighlightAnnotationData();
            annotation.PageIndex = pageIndex;
            annotation.Location = highlightData.Location;
            annotation.Size = highlightData.Size;

            AnnotationColor fillColor = highlightData.Fill;
            annotation.Fill = Color.FromArgb(fillColor.Alpha, fillColor.Red, fillColor.Green, fillColor.Blue);

            return annotation;
        }

        /// <summary>
        /// Creates a redaction annotation data object form redaction annotation.
        /// </summary>
        /// <param name="rectangleData">The rectangle Annotation.</param>
        /// <param name="pageIndex">Document page index.</param>
        /// <returns></returns>
        private RedactionAnnotationData CreateRedactionAnnotation(RectangleAnnotation rectangleData, int pageIndex)
        {
            // A redaction is built from the same rectangle model as a highlight but also gets an
            // outline pen, with empty caps as for text annotations.
            RedactionAnnotationData annotation = new RedactionAnnotationData();
            annotation.PageIndex = pageIndex;
            annotation.Location = rectangleData.Location;
            annotation.Size = rectangleData.Size;

            AnnotationColor fillColor = rectangleData.Fill;
            annotation.Fill = Color.FromArgb(fillColor.Alpha, fillColor.Red, fillColor.Green, fillColor.Blue);

            AnnotationPen pen = new AnnotationPen();
            AnnotationColor penColor = rectangleData.Outline.Color;
            pen.Color = Color.FromArgb(penColor.Alpha, penColor.Red, penColor.Green, penColor.Blue);
            pen.Width = rectangleData.Outline.Width;
            pen.StartCap = new AnnotationLineCap();
            pen.EndCap = new AnnotationLineCap();
            annotation.Outline = pen;

            return annotation;
        }

        /// <summary>
        /// Coverts the line cap style value as per server.
        /// </summary>
        /// <param name="lineCapStyle">The Annotation Line Cap Style.</param>
        /// <returns></returns>
        private DalsaTix.Core.Model.Enumerations.AnnotationLineCapStyle ConvertLineCapStyle(Galtarix.CEBPM.ThinClient.DocumentServices.Annotate.AnnotationLineCapStyle lineCapStyle)
        {
            // Styles are matched member by member rather than cast, so the numeric values of the
            // two enums need not line up. For example, RoundAnchor maps to RoundAnchor, while any
            // value outside the four listed falls through to NoAnchor.
            if (lineCapStyle == Galtarix.CEBPM.ThinClient.DocumentServices.Annotate.AnnotationLineCapStyle.ArrowAnchor)
            {
                return DalsaTix.Core.Model.Enumerations.AnnotationLineCapStyle.ArrowAnchor;
            }
            if (lineCapStyle == Galtarix.CEBPM.ThinClient.DocumentServices.Annotate.AnnotationLineCapStyle.RoundAnchor)
            {
                return DalsaTix.Core.Model.Enumerations.AnnotationLineCapStyle.RoundAnchor;
            }
            if (lineCapStyle == Galtarix.CEBPM.ThinClient.DocumentServices.Annotate.AnnotationLineCapStyle.RectangularAnchor)
            {
                return DalsaTix.Core.Model.Enumerations.AnnotationLineCapStyle.RectangularAnchor;
            }
            if (lineCapStyle == Galtarix.CEBPM.ThinClient.DocumentServices.Annotate.AnnotationLineCapStyle.DiamondAnchor)
            {
                return DalsaTix.Core.Model.Enumerations.AnnotationLineCapStyle.DiamondAnchor;
            }

            return DalsaTix.Core.Model.Enumerations.AnnotationLineCapStyle.NoAnchor;
        }

        /// <summary>
        /// Handles the Document Service Exception.
        /// </summary>
        /// <param name="ex">The Exception.</param>
        /// <returns></returns>
        private Exception HandleCaptureException(Exception ex)
        {
            // For DocumentServicesExceptionEx only, the exception's message is replaced with its
            // UserMessage before processing; any other exception passes on unchanged.
            DocumentServicesExceptionEx dsException = ex as DocumentServicesExceptionEx;
            if (dsException != null)
            {
                dsException.OverrideExceptionMessage(dsException.UserMessage);
            }

            // The processed fault is returned, not thrown, so the caller has to throw it.
            return ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }

        /// <summary>
        /// Checks if the collection of field identities has id or cssname.
        /// </summary>
        /// <param name="argumentName">Name of the argument.</param>
        /// <param name="fieldIdentities">The field identities.</param>
        /// <returns></returns>
        private void ValidateFieldIdentityCollection(string argumentName, [Agility.Common.Validation.ValidatedNotNull]RuntimeFieldIdentityCollection fieldIdentities)
        {
            // A null or empty collection fails here first. Each entry must then pass IsValidField,
            // and the first entry that fails throws with NoFieldIdentityData, naming the whole
            // argument rather than the entry.
            Agility.Common.Validation.ArgumentValidator.ValidateListForNotNullOrEmpty(argumentName, fieldIdentities);
            foreach (RuntimeFieldIdentity runtimeFieldIdentity in fieldIdentities)
            {
                if (!runtimeFieldIdentity.IsValidField())
                {
                    throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.NoFieldIdentityData), argumentName);
                }
            }
        }

        /// <summary>
        /// Checks if the field identity has id or cssname.
        /// </summary>
        /// <param name="argumentName">Name of the argument.</param>
        /// <param name="fieldIdentity">The field identity.</param>
        /// <returns></returns>
        private void ValidateFieldIdentity(string argumentName, [Agility.Common.Validation.ValidatedNotNull]RuntimeFieldIdentity fieldIdentity)
        {
            // The single-identity check reports InvalidFieldIdentityData, a different code from
            // the NoFieldIdentityData used by the collection check.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(argumentName, fieldIdentity);
            if (!fieldIdentity.IsValidField())
            {
                throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.InvalidFieldIdentityData), argumentName);
            }
        }

        /// <summary>
        /// Checks if the collection of field properties have only id or cssname.
        /// <remarks>Note: System Properties are optional</remarks>
        /// </summary>
        /// <param name="argumentName">Name of the argument.</param>
        /// <param name="identityCollection">The field properties identity.</param>
        /// <returns></returns>
        private void ValidateFieldPropertyCollection(string argumentName, [Agility.Common.Validation.ValidatedNotNull]FieldPropertiesIdentityCollection identityCollection)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateListForNotNullOrEmpty(argumentName, identityCollection);
            
            // The index gives each element its own argument name, so with argumentName "props"
            // failures read "props[0]", "props[1]" and so on; the postfix increment uses the
            // current value, then advances it.
            int index = 0;
            
            foreach (FieldPropertiesIdentity identity in identityCollection)
            {
                ValidateFieldProperty(argumentName + "[" + index++ + "]", identity);
            }
        }

        /// <summary>
        /// Validates the field property.
        /// <remarks>Note: system role is optional</remarks>
        /// </summary>
        /// <param name="argumentName">Name of the argument.</param>
        /// <param name="identity">The field properties identity.</param>
        private void ValidateFieldProperty(string argumentName, [Agility.Common.Validation.ValidatedNotNull]FieldPropertiesIdentity identity)
        {
            // Three things must hold: the element is not null, its Identity is not null, and its
            // SystemProperties list is non-null and non-empty. For argumentName "props[2]" the
            // names checked are "props[2]", "props[2].Identity" and "props[2].SystemProperties".
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(argumentName, identity);
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(argumentName + ".Identity", identity.Identity);
            Agility.Common.Validation.ArgumentValidator.ValidateListForNotNullOrEmpty(argumentName + ".SystemProperties", identity.SystemProperties);
        }

        /// <summary>
        /// Checks if the Annotation parameter is a valid.
        /// </summary>
        /// <param name="argumentName">Name of the argument.</param>
        /// <param name="runtimeField">The collection of annotations.</param>
        /// <returns></returns>
        private void ValidateRuntimeField(string argumentName, [Agility.Common.Validation.ValidatedNotNull]RuntimeField runtimeField)
        {
            // The null check runs before IsValid so that a missing field reports an argument error
            // instead of failing on the call.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull(argumentName, runtimeField);

            if (!runtimeField.IsValid())
            {
                throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.InvalidRuntimeFieldData), argumentName);
            }
        }

        #endregion

        /// <summary>
        /// Service to create export zip file from document/ folder <see cref="DalsaTix.Core.Services.CaptureDocumentService"/> class.
        /// </summary>
        /// <param name="sessionId">The session Id.</param>
        /// <param name="folderId">Folder Id.</param>
        /// <param name="documentId">Document Id.</param>
        /// <param name="fileLocation">The zip file path/FolderId.</param>
        /// <param name="fileName">File Name</param>
        /// <param name="isIntegrationServer">Is Integration Server.</param>
        /// <returns>File information</returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope",Justification= "objects are disposed in finally block")]
        [SuppressMessage("Microsoft.Usage", "CA2202:Do not dispose objects multiple times", Justification = "Dispose should be safe to call multiple times, and these are .net classes which adhere to this rule")]
        public ExportZip CreateExportZip(string sessionId, string folderId, string documentId, string fileLocation, string fileName, bool isIntegrationServer)
        {
            // filePath stays empty on the integration-server path, where no file is written.
            string filePath = string.Empty;
            MemoryStream stream = null;
            ExportZip resultFile = new ExportZip();

            // This check sits outside the try block, so a missing fileLocation throws directly and
            // does not go through ProcessExceptionAsFault.
            Agility.Common.Validation.ArgumentValidator.ValidateStringForNotNullOrEmpty("fileLocation", fileLocation);
            try
            {
                // sessionId is passed by ref, so any value the validator writes back is the one
                // used for every later call in this method.
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.NoAccess);
                ////document file location must be in the set of configured Allowed Paths values.
                if (!WhitelistValidator.ValidatePathForRestrictedFolder(fileLocation))
                {
                    //throw error and dont proceed
                    throw ExceptionHandler.CreateUserException(ErrorCode.AccessToPathDeniedDocumentExport);
                }

                // The stream is created before the document lookup, so the finally block still
                // disposes it if a later step throws.
                stream = new MemoryStream();
                CaptureSolutionService captureSolutionService = new CaptureSolutionService();
                ReportingData reportingData = new ReportingData();

                CaptureObject captureObject = new CaptureObject();
                DocumentCollection documentCollection = new DocumentCollection();

                // Exactly one source is accepted. Both ids set is an error, a document id alone
                // exports that one document, a folder id alone exports the folder's documents, and
                // neither set is an error.
                if (!string.IsNullOrEmpty(folderId) && !string.IsNullOrEmpty(documentId))
                {
                    throw ExceptionHandler.CreateUserException(Agility.Common.Strings.GetString(Agility.Common.StringName.ErrorDocumentIdAndFolderIdDefined));
                }
                else if (!string.IsNullOrEmpty(documentId))
                {
                    captureObject.DocumentId = documentId;
                    Document sourceDocument = GetDocument(sessionId, reportingData, captureObject, false);
                    documentCollection.Add(sourceDocument);
                }
                else if (!string.IsNullOrEmpty(folderId))
                {
                    captureObject.FolderId = folderId;
                    // The empty collection created above is replaced by the folder's own Documents
                    // collection.
                    documentCollection = GetFolder(sessionId, reportingData, captureObject).Documents;
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(Agility.Common.Strings.GetString(Agility.Common.StringName.ErrorDocumentIdOrFolderIdRequired));
                }
                // captureObject has only DocumentId or FolderId set here, so without a
                // caller-supplied name the InstanceId the object carries becomes the base of the
                // zip name.
                fileName = GetFileName(fileName, captureObject);
                // Documents are written before data, and each call's return value becomes the
                // stream for the next step and for the reads below.
                stream = captureSolutionService.CreateDocumentsForExportZip(sessionId, documentCollection, stream, false);
                stream = captureSolutionService.CreateDataForExportZip(sessionId, documentCollection, stream);

                // The stream is rewound to the start because the Read call below copies from the
                // current position; ToArray would return all bytes regardless.
                stream.Position = 0;
                stream.Flush();
                if (!isIntegrationServer)
                {
                    // The resolved path is checked again after combining it with fileName, because
                    // the whitelist check covered only fileLocation and a caller-supplied name
                    // could point outside it, for instance with "..".
                    filePath = FileAccessor.GetUniqueFullFilePath(fileLocation, fileName);
                    if (!IsPathInsideFolder(filePath, fileLocation))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.AccessToPathDeniedDocumentExport);
                    }

                    using (FileStream fs = new FileStream(filePath, FileMode.Create, FileAccess.Write))
                   {
                        // The whole stream is buffered into one array sized by its length, and the
                        // int cast bounds this to what an array can hold. The stream is closed
                        // here and disposed again in finally, which is what the CA2202 suppression
                        // covers.
                        Byte[] file = new Byte[stream.Length];
                        stream.Read(file, 0, (int)stream.Length);
                        fs.Write(file, 0, file.Length);
                        stream.Close();
                    }
                    resultFile.FilePath = filePath;
                }
                else
                {
                    // No file is written for an integration server; the zip bytes are returned and
                    // FilePath holds only the bare file name.
                    resultFile.SourceFileAsBytes = stream.ToArray();//In integration, Get bytes
                    resultFile.FilePath = fileName;
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the user exceptions thrown above, is processed into a
                // fault and thrown again.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Dispose();
                }
            }
            return resultFile;
        }

        /// <summary>
        /// The folder is normalised, trailing separators are trimmed and exactly one is added back
        /// before the prefix test. For example, "C:\Exports" becomes "C:\Exports\", so
        /// "C:\Exports\a.zip" passes and "C:\ExportsOld\a.zip" does not; the comparison ignores
        /// case.
        /// </summary>
        private static bool IsPathInsideFolder(string path, string folder)
        {
            string fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(fullFolder, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// ".zip" is always appended without checking for an existing extension, so "report"
        /// becomes "report.zip" and "a.zip" becomes "a.zip.zip"; a null or empty name falls back to
        /// the InstanceId plus ".zip".
        /// </summary>
        private string GetFileName(string fileName, CaptureObject captureObject)
        {
            if (!string.IsNullOrEmpty(fileName))
            {
                fileName = fileName + ".zip";
            }
            else
            {
                fileName = captureObject.InstanceId + ".zip";
            }
            return fileName;
        }
    }
}
