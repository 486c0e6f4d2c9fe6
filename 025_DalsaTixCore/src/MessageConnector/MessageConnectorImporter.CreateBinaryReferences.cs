/*
 * Turns a message received from the connector service into document data and passes it to the core
 * job service. Create chooses one of three job-creation calls from the import mapping's
 * CreateJobType. For some types it first takes a case reference from the message with an XSL or
 * regular expression. FindFile and GetMessageFile turn one attachment into document data, using
 * inline text, binary or XML content directly. GetMessageFile hands a binary reference to one of
 * three readers: one gathers the bytes in memory, one stores chunks through the capture document
 * service and merges them, and one streams them to the streaming service. Those readers log, call
 * SetLastError and return null on failure, while Create records the error and rethrows.
 */
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Core.Capture;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.CaseProcesses;
using DalsaTix.Core.Worker.ConnectorService;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.MessageConnector;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Integration.Common;
using DalsaTix.Scripting;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Web.Services.Protocols;
using System.Xml;
using System.Xml.Xsl;
using xsl = System.Xml.Xsl;
using Ref = System.Reflection;
using System.Xml.Schema;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using File = System.IO.File;
using DocumentDataInput = DalsaTix.Core.Model.Capture.DocumentDataInput;
using PageData = DalsaTix.Core.Model.Capture.PageData;

namespace DalsaTix.Core.MessageConnector
{
    public partial class MessageConnectorImporter
    {

        #region Implementation

        /// <summary>
        /// Submits the prepared initialization to the job service and sends nothing when
        /// processIdentity is null. When processIdentity is given,
        /// processWithDocumentsInitialization must not be null, because its InputVariables and
        /// FolderFields are filled with no null check. Each service call is wrapped in
        /// RetryHandler.ExecuteAction with ApplicationSettings.WcfServiceRetryCount attempts. The
        /// returned result is only held in a local.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        private void Create(ViewMessageResponse response, JobVariableCollection jobVariableCollection, RuntimeFieldCollection runtimeFolderFieldCollection, ProcessWithDocumentsInitialization processWithDocumentsInitialization, MessageImportInterior messageImport, XmlElement rootXml, ProcessIdentity processIdentity, string jobId)
        {
            // Declared outside the try block so the finally block can dispose the factory even
            // when creating the channel or a service call throws.
            CoreServiceChannelFactory<IJobService> jobServiceClientChannelFactory = null;
            try
            {
                TraceMessage("Entering Create ...");
                if (processWithDocumentsInitialization != null)
                {
                    // Marks the initialization as coming from an import before any service call
                    // sees it.
                    processWithDocumentsInitialization.FromImport = true;
                    if (!String.IsNullOrEmpty(jobId))
                    {
                        // The job id is only set when one is supplied. Otherwise any JobIdentity
                        // already on the initialization is kept.
                        processWithDocumentsInitialization.JobIdentity = new JobIdentity { Id = jobId };
                    }
                }
                if (processIdentity != null)
                {
                    // A new channel factory is opened per call and disposed in finally, so no
                    // connection outlives this method.
                    jobServiceClientChannelFactory = CoreServicesCommunicator.CreateCoreJobServiceChannelFactory();
                    IJobService jobServiceClientProxy = jobServiceClientChannelFactory.CreateChannel();
                    // Add the jobVariables to the ProcessInitialization object
                    processWithDocumentsInitialization.InputVariables.AddRange(jobVariableCollection);
                    // Add runtime folder fields to the ProcessInitialization object
                    if (runtimeFolderFieldCollection != null && runtimeFolderFieldCollection.Count > 0)
                    {
                        // Folder fields are appended only when there are some. Unlike
                        // InputVariables, the finally block does not clear them, so they stay on
                        // the initialization after the call.
                        processWithDocumentsInitialization.FolderFields.AddRange(runtimeFolderFieldCollection);
                    }

                    object result = null;

                    TraceMessage("WcfServices retries to get values from Core ...");

                    // CreateJobType is stored as a short and compared with the enum cast to short.
                    // A value matching none of the three branches creates nothing, but the factory
                    // is still opened and disposed.
                    if (messageImport.ImportDestinationMappings.CreateJobType == (short)CreateJobType.CreateNewJob)
                    {
                        // Process new or unattached cases
                        RetryHandler.ExecuteAction(() =>
                        {
                            // The lambda assigns the captured local, so after retries result holds
                            // the value from the attempt that returned.
                            result = jobServiceClientProxy.CreateJobWithDocuments(GlobalSettings.SystemSessionId, processIdentity, processWithDocumentsInitialization);
                        }, RetryType.DatabaseOrServiceOperation, ApplicationSettings.WcfServiceRetryCount);
                    }
                    else if (messageImport.ImportDestinationMappings.CreateJobType == (short)CreateJobType.NewStagingJobForExistingCase)
                    {
                        // Process Staging Job for Existing Case
                        CaseIdentity caseIdentity = new CaseIdentity();

                        // The XSL expression is evaluated against rootXml and the regular
                        // expression against the response. When both are configured, the regular
                        // expression runs second and its value replaces the XSL one. When neither
                        // is set, CaseReference keeps the CaseIdentity default.
                        if (!String.IsNullOrEmpty(messageImport.ImportDestinationMappings.CaseRefXSLExpression))
                        {
                            // Check if Refernce Value is XSL Expression
                            caseIdentity.CaseReference = (String)ExtractXslValue(rootXml, messageImport.ImportDestinationMappings.CaseRefXSLExpression);
                        }

                        if (!String.IsNullOrEmpty(messageImport.ImportDestinationMappings.CaseRefRegularExpression))
                        {
                            // Check if Refernce Value is regular Expression
                            caseIdentity.CaseReference = (String)ExtractUsingExpression(response, messageImport.ImportDestinationMappings.CaseRefRegularExpression);
                        }

                        RetryHandler.ExecuteAction(() =>
                        {
                            // The staging job is created in the case named by the reference, with
                            // no check that a reference was found.
                            result = jobServiceClientProxy.CreateJobInCaseWithDocuments(GlobalSettings.SystemSessionId, processIdentity, caseIdentity, processWithDocumentsInitialization);
                        }, RetryType.DatabaseOrServiceOperation, ApplicationSettings.WcfServiceRetryCount);
                    }
                    else if (messageImport.ImportDestinationMappings.CreateJobType == (short)CreateJobType.FindExistingCaseOrCreateNewJob)
                    {
                        // Check if Case Reference value is returned then process this as a case even
                        // if the create job type is New job.
                        String caseReference = null;

                        // The same precedence as the staging branch applies: the XSL value first,
                        // then overwritten by the regular-expression value if that expression is
                        // configured.
                        if (!String.IsNullOrEmpty(messageImport.ImportDestinationMappings.CaseRefXSLExpression))
                        {
                            // Check if Refernce Value is XSL Expression
                            caseReference = (String)ExtractXslValue(rootXml, messageImport.ImportDestinationMappings.CaseRefXSLExpression);
                        }

                        if (!String.IsNullOrEmpty(messageImport.ImportDestinationMappings.CaseRefRegularExpression))
                        {
                            // Check if Refernce Value is regular Expression
                            caseReference = (String)ExtractUsingExpression(response, messageImport.ImportDestinationMappings.CaseRefRegularExpression);
                        }

                        // A null or empty reference falls back to a plain new job. For example, an
                        // XSL expression yielding "" with no regular expression configured leads
                        // to CreateJobWithDocuments rather than CreateCaseWithDocuments.
                        if (String.IsNullOrEmpty(caseReference))
                        {
                            // Process new unattached cases
                            RetryHandler.ExecuteAction(() =>
                            {
                                result = jobServiceClientProxy.CreateJobWithDocuments(GlobalSettings.SystemSessionId, processIdentity, processWithDocumentsInitialization);
                            }, RetryType.DatabaseOrServiceOperation, ApplicationSettings.WcfServiceRetryCount);
                        }
                        else
                        {
                            // process as normal Case
                            RetryHandler.ExecuteAction(() =>
                            {
                                // A non-empty reference is passed as a string here, where the
                                // staging branch wraps it in a CaseIdentity.
                                result = jobServiceClientProxy.CreateCaseWithDocuments(GlobalSettings.SystemSessionId, processIdentity, caseReference, processWithDocumentsInitialization);
                            }, RetryType.DatabaseOrServiceOperation, ApplicationSettings.WcfServiceRetryCount);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Records the message with the true flag and then rethrows with throw, so the
                // caller still gets the original exception and stack trace.
                SetLastError(e.Message, true);
                throw;
            }
            finally
            {
                if (jobServiceClientChannelFactory != null)
                {
                    // Runs on success and on failure, since the factory is created only inside the
                    // processIdentity branch.
                    jobServiceClientChannelFactory.Dispose();
                }
                if (processWithDocumentsInitialization != null)
                {
                    // Removes the job variables added above, so an initialization object used
                    // again does not carry them into the next call.
                    processWithDocumentsInitialization.InputVariables.Clear();
                }
            }
            // Reached only when no exception escaped, because the catch block rethrows.
            TraceMessage("Exiting Create ...");
        }

        /// <summary>
        /// Builds a RuntimeDocument for the attachment whose BinaryFileName equals fileName, or
        /// returns null when none matches. It skips any attachment counted as the message body.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "helper method")]
        private RuntimeDocument FindFile(RecMessageAttachmentType[] attachments, String fileName, MessageEntryType messageEntry, MessageImportInterior messageImport)
        {
            TraceMessage("Entering FindFile ...");
            RuntimeDocument returnMessageFile = null;

            // The loop does not stop at a match, so when several attachments share the file name,
            // the last one processed decides the result.
            for (int i = 0; i < attachments.Length; i++)
            {
                bool isBody = false;
                // An attachment at hierarchical position "0" counts as the body unless the
                // recipient service is FAX, FILE or FOLDER. For example, position "0" with service
                // FILE is treated as an ordinary attachment.
                if (attachments[i].HierarchicalPosition == "0" &&
                    messageEntry.Routing.RecipientService != "FAX" &&
                    messageEntry.Routing.RecipientService != "FILE" &&
                    messageEntry.Routing.RecipientService != "FOLDER")
                {
                    isBody = true;

                    // The body becomes an attachment again only when email or SMTP import settings
                    // ask for it. Other settings types leave a body excluded.
                    if (messageImport.ImportSourceSettings is EmailImportSourceSettings)
                    {
                        if (((EmailImportSourceSettings)messageImport.ImportSourceSettings).TreatBodyAsAttachment)
                        {
                            isBody = false;
                        }
                    }
                    else if (messageImport.ImportSourceSettings is SMTPImportSourceSettings)
                    {
                        if (((SMTPImportSourceSettings)messageImport.ImportSourceSettings).TreatBodyAsAttachment)
                        {
                            isBody = false;
                        }
                    }
                }

                if (!isBody)
                {
                    // Plain string equality, so the match is case-sensitive and exact. A name
                    // differing only in letter case is not found.
                    if (fileName == attachments[i].BinaryFileName)
                    {
                        returnMessageFile = new RuntimeDocument
                        {
                            MimeType = GetMimeType(attachments[i].BinaryFileName)
                        };
                        if (attachments[i].TextContent != null)
                        {
                            // The encoding is chosen from the attachment's content type and text,
                            // and the text is stored as bytes in that encoding.
                            Encoding encoding = GetEncoding(attachments[i].ContentType, attachments[i].TextContent);
                            returnMessageFile.Data = encoding.GetBytes(attachments[i].TextContent);
                        }
                        else if (attachments[i].BinaryContent != null)
                        {
                            returnMessageFile.Data = attachments[i].BinaryContent;
                        }
                        else if (attachments[i].StructuredContent != null)
                        {
                            // XML content becomes a document only when the mapping allows it. The
                            // element's OuterXml is stored as UTF-8.
                            if (messageImport.ImportDestinationMappings.CreateDocumentFromXmlContent)
                            {
                                returnMessageFile.Data = Encoding.UTF8.GetBytes(attachments[i].StructuredContent.OuterXml);
                            }
                            else
                            {
                                // Returning null here also discards an earlier matching
                                // attachment, because the result variable is shared across passes.
                                returnMessageFile = null;
                            }
                        }
                        else
                        {
                            // This branch is reached only when TextContent, BinaryContent and
                            // StructuredContent are all null, so Data ends up null. A
                            // BinaryReference is not read here.
                            returnMessageFile.Data = attachments[i].BinaryContent;
                        }
                    }
                }
            }

            TraceMessage(String.Format(CultureInfo.InvariantCulture, "File name -> {0}", fileName));

            // Null when nothing matched, when the only match was the body, or when the last match
            // was XML that may not be turned into a document.
            return returnMessageFile;
        }

        /// <summary>
        /// Copies a referenced binary from the connector into the capture document service chunk by
        /// chunk and merges the chunks there. It returns the id from MergeBinaryChunks, or null
        /// after logging and SetLastError.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "helper method")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        private String ProcessBinaryReferenceUsingChunks(tsl1Service service, String messageConnectorPassword, String mimeType, BinaryReferenceType binaryReference)
        {
            string uploadedChunksDataId = null;
            long inputFileSize = 0;
            bool sizeConvertSuccess = false;
            string errorMessage = string.Empty, chunkId = string.Empty;
            bool useMessageConnectorPassword = !String.IsNullOrEmpty(messageConnectorPassword);
            CoreServiceChannelFactory<ICaptureDocumentService> captureDocumentServiceChannelFactory = null;
            ICaptureDocumentService captureDocumentService = null;

            // A size that fails to parse leaves inputFileSize at 0, so the single check below
            // refuses both unreadable and non-positive sizes with the same message.
            sizeConvertSuccess = long.TryParse(binaryReference.Size, out inputFileSize);
            if (inputFileSize <= 0 || !sizeConvertSuccess)
            {
                errorMessage = string.Format(CultureInfo.InvariantCulture, "Attachment's BinaryReference size is 0. Rejecting the message.");
                TraceMessage(errorMessage, LogCategory.Error);
                SetLastError(errorMessage);
                return null;
            }

            //Make sure that the file size does not exceed the length limit of the target large type
            if (GlobalSettings.GetBlobStorageType == BlobStorageType.None && 
                inputFileSize >= 2000000000L)
            {
                // The 2,000,000,000-byte limit applies only when no blob storage is configured. A
                // size of 2,000,000,000 is refused, while 1,999,999,999 continues.
                errorMessage = string.Format(CultureInfo.InvariantCulture, "The length of the file exceeds the length limit (2GB) of the target large type . Rejecting the message.");
                TraceMessage(errorMessage, LogCategory.Error);
                SetLastError(errorMessage);
                return null;
            }

            try
            {
                captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();
                captureDocumentService = captureDocumentServiceChannelFactory.CreateChannel();
                var isEndReached = false;
                ReadBinaryContent readBinaryContent = new ReadBinaryContent();
                // One GUID groups every stored chunk, so the merge and delete calls can address
                // them together.
                chunkId = Guid.NewGuid().ToString();
                //Reading via Chunks from Message Connector
                int chunkSize = 1024 * CoreWorkerSettings.ReadBinaryContentSizeInKB;
                // The read offset advances by a full chunk size each pass, whatever length the
                // connector actually returned.
                long position = 0;
                //read the file from messageconnector(binary interface) by chunks, and store each chunk into KTA 
                int chunkIndex = 0;
                // The loop relies on a new ReadBinaryContent starting with CloseReferenceAfterRead
                // equal to DataRead. The loop ends after the pass that switches that flag, or once
                // the connector reports EndReached.
                while (!isEndReached && readBinaryContent.CloseReferenceAfterRead == (byte)ReadBinaryOutputType.DataRead)
                {
                    //Pull Loop calling ReadBinaryContent service each time for next chunk
                    readBinaryContent.Correlation = binaryReference.Correlation;
                    readBinaryContent.Length = chunkSize.ToString(CultureInfo.InvariantCulture);
                    readBinaryContent.Position = position.ToString(CultureInfo.InvariantCulture);
                    // Marks the pass that reaches the declared size as the last one, asking the
                    // connector to close the reference after it. For example, with 100 KB chunks
                    // (102400 bytes) and a size of 256000, positions 0 and 102400 stay DataRead,
                    // and position 204800 gives 307200, which is at least 256000, so the third
                    // read is the final one.
                    if ((position + chunkSize) >= inputFileSize)
                    {
                        readBinaryContent.CloseReferenceAfterRead = (byte)ReadBinaryOutputType.NoMoreData;
                    }
                    //get the chunk from MC
                    if (useMessageConnectorPassword)
                    {
                        // Credentials are rebuilt before every connector call, with the connector
                        // password included only when one is configured.
                        service.credentials = GaltarixLicensing.GetLicenseElement("ReadBinaryContent", "process", messageConnectorPassword);
                    }
                    else
                    {
                        service.credentials = GaltarixLicensing.GetLicenseElement("ReadBinaryContent");
                    }
                    // errorMessage is set before each remote step, so the catch block logs and
                    // records the step that was running when an exception occurred.
                    errorMessage = string.Format(CultureInfo.InvariantCulture, "Failed to read binary content from MC");
                    ReadBinaryContentResponse readBinaryContentResponse = service.ReadBinaryContent(readBinaryContent);
                    if (readBinaryContentResponse == null || readBinaryContentResponse.BinaryContentPart == null)
                    {
                        errorMessage = string.Format(CultureInfo.InvariantCulture, "Empty or null BinaryContent returned in case of BinaryReference");
                        TraceMessage(errorMessage, LogCategory.Error);
                        SetLastError(errorMessage);
                        // Chunks already stored under chunkId are deleted before returning null.
                        // Returning from inside try still runs the finally block that disposes the
                        // factory.
                        captureDocumentService.DeleteBinaryChunks(GlobalSettings.SystemSessionId, chunkId);
                        return null;
                    }
                    //Store the chunk by StoreBinaryChunk API which will initially store the bytes in File System
                    errorMessage = string.Format(CultureInfo.InvariantCulture, "Failed to store binary content to KTA using StoreBinaryChunk API");
                    // Each chunk is stored whole from offset 0 under its running index, and the
                    // index orders the pieces for the merge.
                    captureDocumentService.StoreBinaryChunk(GlobalSettings.SystemSessionId, chunkId, chunkIndex, readBinaryContentResponse.BinaryContentPart, 0, readBinaryContentResponse.BinaryContentPart.Length);
                    //set for the next pass of the loop
                    position += chunkSize;
                    // The connector's end flag can stop the loop before the size-based last pass
                    // is reached.
                    isEndReached = readBinaryContentResponse.EndReached;
                    if (isEndReached && (readBinaryContent.CloseReferenceAfterRead == (byte)ReadBinaryOutputType.DataRead))
                    {
                        // Message connector Close BinaryReference request only when all the following conditions are met:
                        // 1. if binary reference is not closed during read binary process, when CloseReferenceAfterRead property is set to 1 when read max number of bytes.
                        // 2. eof reached for the read binary request
                        var closeReference = new DalsaTix.Core.Worker.ConnectorService.CloseBinaryReference();
                        closeReference.Correlation = binaryReference.Correlation;
                        if (useMessageConnectorPassword)
                        {
                            service.credentials = GaltarixLicensing.GetLicenseElement("CloseBinaryReference", "process", messageConnectorPassword);
                        }
                        else
                        {
                            service.credentials = GaltarixLicensing.GetLicenseElement("CloseBinaryReference");
                        }
                        errorMessage = string.Format(CultureInfo.InvariantCulture, "Failed to close binary reference from MC");
                        // An explicit close is sent only when the end came on a pass that did not
                        // already ask the connector to close the reference.
                        service.CloseBinaryReference(closeReference);
                    }
                    chunkIndex++;
                }
                //Once we have uploaded all chunks, we want now to merge them into a single file
                errorMessage = string.Format(CultureInfo.InvariantCulture, "Failed to merge binary content to KTA using MergeBinaryChunk API");
                // Runs only after the loop finished without an early return. The merged id is the
                // method's result.
                uploadedChunksDataId = captureDocumentService.MergeBinaryChunks(GlobalSettings.SystemSessionId, chunkId, mimeType);
            }
            catch (System.Exception ex)
            {
                //error case of delete the binarychunks from file system which might have been written to file system in case of any error above
                captureDocumentService?.DeleteBinaryChunks(GlobalSettings.SystemSessionId, chunkId);
                // The logged and recorded text is whichever errorMessage was set last before the
                // failure.
                TraceMessage(string.Format(CultureInfo.InvariantCulture, errorMessage, ex.Message), LogCategory.Error);
                SetLastError(errorMessage);
            }
            finally
            {
                // The null-conditional skips disposal when creating the factory itself failed.
                captureDocumentServiceChannelFactory?.Dispose();
            }
            // Null on every failure path, so callers must treat null as a failed copy.
            return uploadedChunksDataId;
        }


        /// <summary>
        /// Sends a referenced binary to the streaming service as one upload. The read happens
        /// through a BinaryContentStream that pulls from the connector while the upload consumes
        /// it. Returns the uploaded BinaryDataId or null. This path has no 2,000,000,000-byte size
        /// limit.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "false positive")]
        private String ProcessBinaryReferenceUsingStream(tsl1Service service, String messageConnectorPassword, String mimeType, BinaryReferenceType binaryReference)
        {
            string uploadedBinaryDataId = null;
            CoreServiceChannelFactory<IStreamingService> streamingServiceChannelFactory = null;
            string errorMessage = string.Empty;
            long inputFileSize = 0;
            bool sizeConvertSuccess = false;

            // Read the information
            sizeConvertSuccess = long.TryParse(binaryReference.Size, out inputFileSize);
            // Same size rule as the chunked reader: an unparsable or non-positive size is refused
            // before any service is contacted.
            if (inputFileSize <= 0 || !sizeConvertSuccess)
            {
                errorMessage = string.Format(CultureInfo.InvariantCulture, "Attachment's BinaryReference size is 0. Rejecting the message.");
                TraceMessage(errorMessage, LogCategory.Error);
                SetLastError(errorMessage);
                return null;
            }

            try
            {
                streamingServiceChannelFactory = CoreServicesCommunicator.CreateCoreStreamingServiceChannelFactory();
                IStreamingService streamingService = streamingServiceChannelFactory.CreateChannel();
                // The stream is given the connector service, password, correlation and declared
                // size, so reading it reads the referenced binary.
                using (BinaryContentStream binaryContentStream = new BinaryContentStream(service, messageConnectorPassword, binaryReference.Correlation, inputFileSize))
                {
                    // A fresh BinaryGroupId is generated for each upload.
                    CaptureBinaryDataDetails details = new CaptureBinaryDataDetails()
                    {
                        BinaryGroupId = Guid.NewGuid().ToString(),
                        Data = binaryContentStream,
                        MimeType = mimeType,
                        SessionId = GlobalSettings.SystemSessionId
                    };
                    try
                    {
                        errorMessage = string.Format(CultureInfo.InvariantCulture, "Failed to upload binarydata to KTA using UploadCaptureBinaryData API");
                        // A null upload result makes the property access throw, and the catch
                        // block below handles that like any other failure.
                        uploadedBinaryDataId = streamingService.UploadCaptureBinaryData(details).BinaryDataId;
                    }
                    finally
                    {
                        ((IDisposable)details)?.Dispose();
                    }
                }
            }
            catch (System.Exception ex)
            {
                // The failure is only logged and recorded. Nothing is deleted on this path, unlike
                // the chunked reader.
                TraceMessage(string.Format(CultureInfo.InvariantCulture, errorMessage, ex.Message), LogCategory.Error);
                SetLastError(errorMessage);
            }
            finally
            {
                // Disposed last, after the details and the stream have been released by the inner
                // finally and the using block.
                streamingServiceChannelFactory?.Dispose();
            }
            return uploadedBinaryDataId;
        }


        /// <summary>
        /// Reads a referenced binary from the connector into one in-memory byte array, using the
        /// same chunk loop, credential handling and close rule as
        /// ProcessBinaryReferenceUsingChunks. The whole file is held in memory.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "helper method")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        private Byte[] ProcessBinaryReference(tsl1Service service, String messageConnectorPassword, String mimeType, BinaryReferenceType binaryReference)
        {
            Byte[] fileBytes = null;
            long inputFileSize = 0;
            bool sizeConvertSuccess = false;
            string errorMessage = string.Empty;
            bool useMessageConnectorPassword = !String.IsNullOrEmpty(messageConnectorPassword);
            CoreServiceChannelFactory<ICaptureDocumentService> captureDocumentServiceChannelFactory = null;

            sizeConvertSuccess = long.TryParse(binaryReference.Size, out inputFileSize);
            if (inputFileSize <= 0 || !sizeConvertSuccess)
            {
                errorMessage = string.Format(CultureInfo.InvariantCulture, "Attachment's BinaryReference size is 0. Rejecting the message.");
                TraceMessage(errorMessage, LogCategory.Error);
                SetLastError(errorMessage);
                return null;
            }
            try
            {
                captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();
                // A capture document channel is opened but none of its operations are called, and
                // the factory is disposed in finally.
                captureDocumentServiceChannelFactory.CreateChannel();
                bool isEndReached = false;
                var readBinaryContent = new ReadBinaryContent();
                string chunkId = Guid.NewGuid().ToString();
                //Reading via Chunks from Message Connector
                int chunkSize = 1024 * CoreWorkerSettings.ReadBinaryContentSizeInKB;
                long position = 0;
                int chunkIndex = 0;
                while (!isEndReached && (readBinaryContent.CloseReferenceAfterRead == (byte)ReadBinaryOutputType.DataRead))
                {
                    readBinaryContent.Correlation = binaryReference.Correlation;
                    readBinaryContent.Length = chunkSize.ToString(CultureInfo.InvariantCulture);
                    readBinaryContent.Position = position.ToString(CultureInfo.InvariantCulture);
                    if ((position + chunkSize) >= inputFileSize)
                    {
                        readBinaryContent.CloseReferenceAfterRead = (byte)ReadBinaryOutputType.NoMoreData;
                    }
                    //get the chunk from MC
                    if (useMessageConnectorPassword)
                    {
                        service.credentials = GaltarixLicensing.GetLicenseElement("ReadBinaryContent", "process", messageConnectorPassword);
                    }
                    else
                    {
                        service.credentials = GaltarixLicensing.GetLicenseElement("ReadBinaryContent");
                    }
                    errorMessage = "Failed to read binary content from MC";
                    ReadBinaryContentResponse readBinaryContentResponse = service.ReadBinaryContent(readBinaryContent);
                    if (readBinaryContentResponse == null || readBinaryContentResponse.BinaryContentPart == null)
                    {
                        errorMessage = string.Format(CultureInfo.InvariantCulture, "Empty or null BinaryContent returned in case of BinaryReference.");
                        TraceMessage(errorMessage, LogCategory.Error);
                        SetLastError(errorMessage);
                        // No chunks were stored anywhere on this path, so returning null leaves
                        // nothing to delete.
                        return null;
                    }
                    // The first chunk is taken as is. Each later chunk is appended by building a
                    // new array, so chunks of 102400, 102400 and 51200 bytes give arrays of
                    // 102400, 204800 and finally 256000 bytes.
                    if (chunkIndex == 0)
                    {
                        fileBytes = readBinaryContentResponse.BinaryContentPart;
                    }
                    else
                    {
                        fileBytes = fileBytes.Concat(readBinaryContentResponse.BinaryContentPart).ToArray();
                    }
                    //set for the next pass of the loop
                    position += chunkSize;
                    isEndReached = readBinaryContentResponse.EndReached;
                    if (isEndReached && (readBinaryContent.CloseReferenceAfterRead == (byte)ReadBinaryOutputType.DataRead
                            ))
                    {
                        // Message connector Close BinaryReference request only when all the following conditions are met:
                        // 1. if binary reference is not closed during read binary process, when CloseReferenceAfterRead property is set to 1 when read max number of bytes.
                        // 2. eof reached for the read binary request
                        var closeReference = new DalsaTix.Core.Worker.ConnectorService.CloseBinaryReference();
                        closeReference.Correlation = binaryReference.Correlation;
                        if (useMessageConnectorPassword)
                        {
                            service.credentials = GaltarixLicensing.GetLicenseElement("CloseBinaryReference", "process", messageConnectorPassword);
                        }
                        else
                        {
                            service.credentials = GaltarixLicensing.GetLicenseElement("CloseBinaryReference");
                        }
                        errorMessage = "Failed to close binary reference from MC";
                        service.CloseBinaryReference(closeReference);
                    }
                    chunkIndex++;
                }
            }
            catch (System.Exception ex)
            {
                // On failure no bytes are returned, and the last error is
                // recorded for the caller.
                fileBytes = null;
                TraceMessage(string.Format(CultureInfo.InvariantCulture, errorMessage, ex.Message), LogCategory.Error);
                SetLastError(errorMessage);
            }
            finally
            {
                captureDocumentServiceChannelFactory?.Dispose();
            }
            // Null when the size check fails, the connector returns no content, or any step
            // throws.
            return fileBytes;
        }


        /// <summary>
        /// Gets the message file.
        /// </summary>
        /// <param name="attachment">The attachment.</param>
        /// <param name="isBody">if set to <c>true</c> [is body].</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "helper method")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        private DocumentDataInput GetMessageFile(tsl1Service service, RecMessageAttachmentType attachment, bool isBody, MessageImportInterior messageImport, bool mergeDocuments = false)
        {
            // Builds the DocumentDataInput for one attachment, or returns null when it is a body
            // that the settings do not treat as an attachment, or XML content that may not become
            // a document. For a binary reference, either Data or SourceFileId is filled, depending
            // on the path taken.
            TraceMessage("Entering GetMessageFile ...");
            DocumentDataInput returnMessageFile = null;

            // A non-body attachment always gets a document. A body gets one only when its source
            // settings ask for it; only this method also honors
            // FileSourceSettings.TreatEmailBodyAsAttachment.
            if (!isBody)
            {
                returnMessageFile = new DocumentDataInput();
            }
            else if (messageImport.ImportSourceSettings is EmailImportSourceSettings)
            {
                if (((EmailImportSourceSettings)messageImport.ImportSourceSettings).TreatBodyAsAttachment)
                {
                    returnMessageFile = new DocumentDataInput();
                }
            }
            else if (messageImport.ImportSourceSettings is SMTPImportSourceSettings)
            {
                if (((SMTPImportSourceSettings)messageImport.ImportSourceSettings).TreatBodyAsAttachment)
                {
                    returnMessageFile = new DocumentDataInput();
                }
            }
            else if (messageImport.ImportSourceSettings is FileSourceSettings)
            {
                if (((FileSourceSettings)messageImport.ImportSourceSettings).TreatEmailBodyAsAttachment)
                {
                    returnMessageFile = new DocumentDataInput();
                }
            }

            // Body excluded by the settings, so no content is read.
            if (returnMessageFile == null)
            {
                return null;
            }

            // The MIME type comes from the attachment's file name and is passed on to whichever
            // binary-reference reader runs.
            returnMessageFile.MimeType = GetMimeType(attachment.BinaryFileName);
            if (attachment.TextContent != null)
            {
                Encoding encoding = GetEncoding(attachment.ContentType, attachment.TextContent);
                returnMessageFile.Data = encoding.GetBytes(attachment.TextContent);
            }
            else if (attachment.BinaryContent != null)
            {
                returnMessageFile.Data = attachment.BinaryContent;
            }
            else if (attachment.BinaryReference != null)
            {
                // Content is taken in this order: text, inline binary, binary reference, XML. A
                // merged import reads the reference into memory. Otherwise the chunk API is used,
                // except with AzureBlobStorageWithDBLocation storage, which uses the streaming
                // upload.
                if (mergeDocuments)
                {
                    // The bytes go into Data. A null result leaves Data null while the document is
                    // still returned, and the error is available from the last error.
                    returnMessageFile.Data = ProcessBinaryReference(service, messageImport.MessageConnectorPassword, returnMessageFile.MimeType, attachment.BinaryReference);
                }
                else if(GlobalSettings.GetBlobStorageType != BlobStorageType.AzureBlobStorageWithDBLocation)
                {
                    //Using LargeType's API to write data to file system (xml and db) and the file system can be Cloud's premium file storage
                    returnMessageFile.SourceFileId = ProcessBinaryReferenceUsingChunks(service, messageImport.MessageConnectorPassword, returnMessageFile.MimeType, attachment.BinaryReference);
                }
                else
                {
                    // The upload id goes into SourceFileId instead of Data. A failed upload leaves
                    // it null while the document is still returned.
                    returnMessageFile.SourceFileId = ProcessBinaryReferenceUsingStream(service, messageImport.MessageConnectorPassword, returnMessageFile.MimeType, attachment.BinaryReference);
                }
            }
            else if (attachment.StructuredContent != null)
            {
                if (messageImport.ImportDestinationMappings.CreateDocumentFromXmlContent)
                {
                    returnMessageFile.Data = Encoding.UTF8.GetBytes(attachment.StructuredContent.OuterXml);
                }
                else
                {
                    // Drops the document even though it was already created above, so the caller
                    // gets null.
                    returnMessageFile = null;
                }
            }
            else
            {
                // Reached only when every content kind is null, so Data stays null.
                returnMessageFile.Data = attachment.BinaryContent;
            }

            // The document object is written through string formatting, so the trace shows its
            // string form, or nothing for null.
            TraceMessage(String.Format(CultureInfo.InvariantCulture, "Message file -> {0}", returnMessageFile));

            return returnMessageFile;
        }

        /// <summary>
        /// Gets the exception page.
        /// </summary>
        /// <returns></returns>
        private PageData GetExceptionPage()
        {
            // Returned unchanged when the file is missing, so callers receive a page with MimeType
            // and Data left at their defaults.
            PageData returnPage = new PageData();

            string fileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase).Substring(6), @"Additional Files\Import\Exception.tif");

            // If the exception page does not exist, return an empty page
            if (!File.Exists(fileName))
            {
                // A missing file is not an error here.
                return returnPage;
            }

            // The MIME type is derived from the file's extension, and the whole file is read into
            // memory.
            returnPage.MimeType = Utils.ToMimeType(Path.GetExtension(fileName));
            returnPage.Data = File.ReadAllBytes(fileName);

            return returnPage;
        }


        #endregion
    }
}
