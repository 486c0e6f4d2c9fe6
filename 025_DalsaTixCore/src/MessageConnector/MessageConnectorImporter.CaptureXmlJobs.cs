/*
 * Turns the capture XML carried by an imported message into jobs. CreateFromCaptureXml
 * deserializes the XML into an ImportSession and builds documents or folders from each batch's
 * pages, folders and documents. It then creates one job for each created object, or one job with
 * no attached object when nothing was created. Message files the XML never referenced are passed
 * to CreateJobsForAnyFileNotInCaptureXml, which creates one job per file for a document process or
 * a single job for a folder process. Both methods rely on GetJobVariable, which appends the
 * process's transfer variable to the caller's input collection and returns that same object, so
 * setting its Value later changes what Create receives.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel.Configuration;
using System.Text;
using System.Web.Services;
using System.Xml;
using DalsaTix.Common.CaptureContext;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.MessageConnector;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Worker.ConnectorService;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Integration.Model;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Capture.Import;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Factories;
using System.IO.Compression;
using DalsaTix.Common;
using System.Web.Configuration;
using DalsaTix.Core;
using System.Net.Http;
using System.Net.Http.Headers;
using DalsaTix.Core.Model.Capture.Export;

namespace DalsaTix.Core.MessageConnector
{
	public partial class MessageConnectorImporter
	{
        #region methodes fillng variables in capture xml

        /// <summary>
        /// Builds jobs from the capture XML in xmlData. The containsError field decides both the
        /// import status passed to PopulateJobVariables and which configured process is used. Any
        /// exception is logged with its full text, wrapped in a UserException, handed to
        /// ExceptionHandler.ProcessException and rethrown, so callers only ever see a
        /// UserException. Job ids are appended to jobIdList in creation order.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "for Port")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "needed")]
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "needed")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "porting as it is")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")] 
		private void CreateFromCaptureXml(tsl1Service service, ViewMessageResponse response, MessageImportInterior messageImport, XmlElement rootXml, XmlData xmlData, List<RecMessageAttachmentType> documentsToImportOrderedList, List<string> jobIdList)
		{
			// Declared outside the try so the finally block can dispose them.
			CoreServiceChannelFactory<ICaptureDocumentService> captureDocumentService = null;
            MemoryStream memoryStream = null;
			try
			{
				TraceMessage("Creating Job from capture XML", LogCategory.Information);
                captureDocumentService = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();

				// Passed to the batch processing methods and read afterwards to decide which
				// message files still need jobs of their own.
				StringCollection processedFiles = new StringCollection();

				var processWithDocuments = new ProcessWithDocumentsInitialization();
				processWithDocuments.Documents = new RuntimeDocumentCollection();

				ImportVariableMappingCollection documentImportVariableMappings = new ImportVariableMappingCollection();
				ImportVariableMappingCollection folderImportVariableMappings = new ImportVariableMappingCollection();

				TraceMessage("Populating input variables", LogCategory.Information);
				JobVariableCollection jobVariableCollection;
				// here we are checking the import status 
				if(containsError == true)
				{
					// Partial status needs the whole chain of partial-import mappings to be
					// non-null and a process id to be set; if any link is missing, the status
					// falls back to Successful, the same as when there is no error.
					if(messageImport.ImportDestinationMappings != null && messageImport.ImportDestinationMappings.PartialImportAssociatedAction != null &&  
						messageImport.ImportDestinationMappings.PartialImportAssociatedAction.CreateJobProcess != null && !string.IsNullOrEmpty(messageImport.ImportDestinationMappings.PartialImportAssociatedAction.CreateJobProcess.Id))
					{
						jobVariableCollection = PopulateJobVariables(response,
																					messageImport,
																					rootXml,
																					ref documentImportVariableMappings,
																					ref folderImportVariableMappings, MessageConnectorImporter.ImportStatus.Partial);
					}
					else
					{
						jobVariableCollection = PopulateJobVariables(response,
																					messageImport,
																					rootXml,
																					ref documentImportVariableMappings,
																					ref folderImportVariableMappings, MessageConnectorImporter.ImportStatus.Successful);
					}
                }
                // if no error in npffound that means setting status to successful
				else
				{
					jobVariableCollection = PopulateJobVariables(response,
																				messageImport,
																				rootXml,
																				ref documentImportVariableMappings,
																				ref folderImportVariableMappings, MessageConnectorImporter.ImportStatus.Successful);
				}

				JobVariableCollection jobVariableCollectionFromProcessXML = new JobVariableCollection();
				// These runtime fields come from the mappings that PopulateJobVariables filled
				// through its ref parameters, so this must run after that call; they are not
				// rebuilt when a batch later resets the mappings.
				RuntimeFieldCollection runtimeDocumentFieldCollection = PopulateDocumentFields(documentImportVariableMappings);
				RuntimeFieldCollection runtimeFolderFieldCollection = PopulateFolderFields(folderImportVariableMappings);

				List<ImportCaptureObject> docsAndFoldersCreated = new List<ImportCaptureObject>();

				// Process choice, in order: the partial-import process when containsError is set
				// and it has both an id and a name; otherwise the configured create-job process
				// with both an id and a name; otherwise an empty identity. A process named in a
				// batch overrides any of these below.
				ProcessIdentity processIdentity = new ProcessIdentity();
				if (containsError && messageImport.ImportDestinationMappings != null && messageImport.ImportDestinationMappings.PartialImportAssociatedAction != null && messageImport.ImportDestinationMappings.PartialImportAssociatedAction.CreateJobProcess != null &&
					!string.IsNullOrEmpty(messageImport.ImportDestinationMappings.PartialImportAssociatedAction.CreateJobProcess.Id) && !string.IsNullOrEmpty(messageImport.ImportDestinationMappings.PartialImportAssociatedAction.CreateJobProcess.Name))
				{
					processIdentity = GetProcessIdentity(messageImport.ImportDestinationMappings.PartialImportAssociatedAction.CreateJobProcess.Id, messageImport.ImportDestinationMappings.PartialImportAssociatedAction.CreateJobProcess.Name);
				}
				else if (messageImport.ImportDestinationMappings != null && messageImport.ImportDestinationMappings.CreateJobProcess != null &&
					!string.IsNullOrEmpty(messageImport.ImportDestinationMappings.CreateJobProcess.Id) && !string.IsNullOrEmpty(messageImport.ImportDestinationMappings.CreateJobProcess.Name))
				{
					processIdentity = GetProcessIdentity(messageImport.ImportDestinationMappings.CreateJobProcess.Id, messageImport.ImportDestinationMappings.CreateJobProcess.Name);
				}

				var importSession = new ImportSession();

				XmlNode xmlNode = null;
				// The node is written out as its outer XML text and read back through
				// XmlSerializer as an ImportSession; the stream holds the UTF-8 bytes of that text
				// and is disposed in finally.
				xmlNode=  ((IHasXmlNode)xmlData.XmlNode).GetNode();
				string node = xmlNode.OuterXml.ToString();
				
				//Create a new instance of the XmlSerializer class.
				System.Xml.Serialization.XmlSerializer xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(ImportSession));


                
                memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(node.ToCharArray()));

                // Deserialize the XML code  into memory.
                importSession = (ImportSession)xmlSerializer.Deserialize(memoryStream); 
				DumpMessage(typeof(ImportSession), importSession, true);
	

				foreach (Batch batch in importSession.Batches)
				{
					// The default import mode is "Multiple documents in job"  similar to DWS
					var galtarixImportMode = GetGaltarixXmlImportMode(messageImport);
					var importBatch = new ImportBatch(batch, galtarixImportMode);
					if (importBatch.ProcessIdentity != null)
					{
						processIdentity = importBatch.ProcessIdentity;
						// When the batch names a process other than the configured create-job
						// process, the variables and mappings built for the configured process no
						// longer apply, so they are replaced with empty collections; a batch
						// naming the configured process keeps them.
						if (messageImport.ImportDestinationMappings.CreateJobProcess == null || processIdentity.Id != messageImport.ImportDestinationMappings.CreateJobProcess.Id)
						{
							jobVariableCollection = new JobVariableCollection();
							folderImportVariableMappings = new ImportVariableMappingCollection();
							documentImportVariableMappings = new ImportVariableMappingCollection();
						}
					}
					// A mapping failure only logs its message at Information level;
					// jobVariableCollectionFromProcessXML then keeps the value from the previous
					// batch, or stays empty for the first batch.
					try
					{
						// Filling the variable that i need to store the bacth information like 
						// folder fields at the batch level , pages's fields at the page level and , pages's attachments
						jobVariableCollectionFromProcessXML = importBatch.GetProcessFields(processIdentity);
					}
					catch (XmlMappingException ex)
					{
						Logger.LogMessage(ex.Message, LogCategory.Information);
					}

					// Getting the information about the job 
					JobVariable processJobVariable = GetJobVariable(GlobalSettings.SystemSessionId, processIdentity, processWithDocuments.InputVariables);
					
					// The process variable fetched just above decides how results are collected:
					// for a folder process only one entry per folder is kept, while for a document
					// process every created document gets its own entry and later its own job.
					if (batch.Pages != null )
					{
						List<ImportCaptureObject> processResult = ProcessXMLBatchPageTags(service, batch.Pages, documentsToImportOrderedList, messageImport, messageImport.ImportDestinationMappings.GaltarixXmlPageTagProcessingLevel, processedFiles, processJobVariable);
						if (processResult != null && processResult.Count > 0)
						{
						    // For a folder process only the last page result is kept, so the pages
						    // yield a single job.
						    if (processJobVariable.VariableType == JobVariables.TransferFolder)
						    {
						        docsAndFoldersCreated.Add(processResult.LastOrDefault());
						    }
						    else if (processJobVariable.VariableType == JobVariables.TransferDocument)
						    {
						        docsAndFoldersCreated.AddRange(processResult);
						    }
						}
					}

					if (batch.Folders != null)
					{
						Dictionary<int, string> folderIdPagesList = new Dictionary<int, string>();
						// Passing the field at the batch level

						var processResult = ProcessXMLFolders(service, 0, null, null, batch.Folders, documentsToImportOrderedList, messageImport, processJobVariable, messageImport.ImportDestinationMappings.GaltarixXmlPageTagProcessingLevel, runtimeFolderFieldCollection, runtimeDocumentFieldCollection, processedFiles, folderIdPagesList);
						if (processResult != null && processResult.Count > 0)
						{
						    if (processJobVariable.VariableType == JobVariables.TransferFolder)
						    {
						        // Only consecutive results with the same FolderId are collapsed:
						        // FolderIds A, A, B, A add A, B, A. Results must therefore arrive
						        // grouped by folder to give one entry per folder.
						        string prevFolderId = string.Empty;
						        foreach(ImportCaptureObject obj in processResult)
						        {
						            if(obj.FolderId != prevFolderId)
						            {
						                docsAndFoldersCreated.Add(obj);
						            }
						            prevFolderId = obj.FolderId;
						    }
						    }
						    else if (processJobVariable.VariableType == JobVariables.TransferDocument)
						    {
						        docsAndFoldersCreated.AddRange(processResult);
						    }
						}
					}

					if (batch.Documents != null)
					{
						// For a folder process, the folder type is read from the variable's XML
						// value and passed to ProcessXMLDocuments; for a document process it stays
						// null.
						string folderTypeId = null;
						List<ImportCaptureObject> processResult;
						if (processJobVariable.VariableType == JobVariables.TransferFolder)
						{
							FolderVariableValue folderVariable = (FolderVariableValue)XmlConverter.ConvertFromXml(processJobVariable.Value.ToString(), typeof(FolderVariableValue));
							if (folderVariable != null)
							{
								folderTypeId = folderVariable.FolderType;
							}
						}
						processResult = ProcessXMLDocuments(service, null, batch.Documents, folderTypeId, runtimeFolderFieldCollection, documentsToImportOrderedList, messageImport, processJobVariable, messageImport.ImportDestinationMappings.GaltarixXmlPageTagProcessingLevel, runtimeDocumentFieldCollection, processedFiles);
						if (processResult != null && processResult.Count > 0)
						{
						    if (processJobVariable.VariableType == JobVariables.TransferFolder)
						    {
						        docsAndFoldersCreated.Add(processResult.LastOrDefault());
						    }
						    else if (processJobVariable.VariableType == JobVariables.TransferDocument)
						    {
						        docsAndFoldersCreated.AddRange(processResult);
						    }
						}
					}

					// docsAndFoldersCreated is declared before the batch loop, so it also holds
					// entries from earlier batches. Each time this branch runs, this batch's
					// process XML variables are appended to jobVariableCollection.
					if (docsAndFoldersCreated != null && docsAndFoldersCreated.Count > 0)
					{
						jobVariableCollection.AddRange(jobVariableCollectionFromProcessXML);

						foreach (ImportCaptureObject docsOrFolder in docsAndFoldersCreated)
						{
							// Each job gets a fresh initialization. GetJobVariable fills its
							// InputVariables with the process's transfer variables, and the loop
							// below sets them to the created document id or folder id before
							// Create runs.
							processWithDocuments = new ProcessWithDocumentsInitialization();
							processJobVariable = GetJobVariable(GlobalSettings.SystemSessionId, processIdentity, processWithDocuments.InputVariables);
							if (processJobVariable == null)
							{
								// This throw is caught by the outer catch and reaches the caller
								// rewrapped as a new UserException.
								throw new UserException("Cannot create job for files referenced in XML because document or folder process variable is not defined.");
							}

							if (processWithDocuments != null && processWithDocuments.InputVariables != null)
							{
								foreach (JobVariable jobVariable in processWithDocuments.InputVariables)
								{
									if (jobVariable.VariableType == JobVariables.TransferDocument)
									{
										jobVariable.Value = docsOrFolder.CreatedDoc.DocumentId;
									}
									else if (jobVariable.VariableType == JobVariables.TransferFolder)
									{
										jobVariable.Value = docsOrFolder.FolderId;
									}
								}
							}
							// Create receives the object's own JobId, and the same id is recorded
							// in jobIdList.
							Create(response, jobVariableCollection, runtimeFolderFieldCollection, processWithDocuments, messageImport, rootXml, processIdentity, docsOrFolder.JobId);
							jobIdList.Add(docsOrFolder.JobId);
						}
					}
					else
					{
						// Removing because the system varible not need to be send to CreateDocuments
						processWithDocuments.InputVariables.Remove(processJobVariable);
						// A new GUID is used for the reporting activity and for jobIdList, while
						// Create itself receives an empty job id.
						string jobId = BinaryConverter.GenerateGuid();
                        CaptureContextData.Current.BeginActivityExecution(new TaldeRoActivityContextBase() { ActivityType = ReportingActivityType.JobCreation, JobId = jobId.ToString()});
						Create(response, jobVariableCollection, runtimeFolderFieldCollection, processWithDocuments, messageImport, rootXml, processIdentity, "");
						jobIdList.Add(jobId);
					}

				}

				// InputVariables is cleared so that GetJobVariable in the next method starts from
				// an empty collection. It then adds one fresh transfer variable instead of a
				// second entry with the same Id.
				processWithDocuments.InputVariables = new JobVariableCollection();
				CreateJobsForAnyFileNotInCaptureXml(service, processedFiles, response, jobVariableCollection, runtimeFolderFieldCollection, runtimeDocumentFieldCollection, processWithDocuments, messageImport, rootXml, processIdentity, ref jobIdList);
			}
			catch (System.Exception ex)
			{
                StringBuilder stringBuilder = new StringBuilder("Exception Occured in creating job: ");
                stringBuilder.Append(ex.ToString());
                Logger.LogMessage(stringBuilder.ToString(), LogCategory.Error);
                // The new UserException carries only the original message; the full text,
                // including the stack trace, appears only in the log.
                UserException userException = ExceptionHandler.CreateUserException(ex.Message);
                ExceptionHandler.ProcessException(true, userException);
                throw userException;
			}
			finally
			{
				captureDocumentService.Dispose();
				if (memoryStream != null)
				{

					memoryStream.Dispose();

				}
			}
		}

        #endregion
        #region methods for creating jobs for messages
        /// <summary>
        /// Creates jobs for message files whose BinaryFileName does not appear in processedFiles.
        /// Each such file is read through GetMessageFile and receives the document runtime fields
        /// (when there are any), the VRS profile and the normalize/split settings. A file whose
        /// last attempt failed is marked rejected, gets an exception page and is recorded in
        /// failedDSFList for CreateDocumentsStandard. The method returns without creating a job
        /// when no file is left, and throws a UserException when files remain but the process has
        /// no transfer variable.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "This method is called")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "for Port")]
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        private void CreateJobsForAnyFileNotInCaptureXml(tsl1Service service, StringCollection processedFiles, ViewMessageResponse response, JobVariableCollection jobVariableCollection, RuntimeFieldCollection runtimeFolderFieldCollection, RuntimeFieldCollection runtimeDocumentFieldCollection,
													 ProcessWithDocumentsInitialization processWithDocumentsInitialization, MessageImportInterior messageImport, XmlElement rootXml, ProcessIdentity processIdentity, ref List<string> jobIdList)
        {
            TraceMessage("Entering CreateJobsForAnyFileNotInCaptureXml", LogCategory.Information);

            DocumentDataInputCollection documentDataInputCollection = new DocumentDataInputCollection();
            // Keys are indexes into response.SelectedContent, not positions in
            // documentDataInputCollection. For example, with three files where only the first is
            // already processed, a rejected third file is stored under key 2 while it is the
            // second input.
            Dictionary<int, DocumentSourceFile> failedDSFList = new Dictionary<int, DocumentSourceFile>();

			for (int i = 0; i < response.SelectedContent.Length; i++)
			{
				DocumentDataInput dataInput = GetMessageFile(service, response.SelectedContent[i], IsEmailBody(response.SelectedContent[i]), messageImport, false);
				if (dataInput != null)
				{
					if (runtimeDocumentFieldCollection != null && runtimeDocumentFieldCollection.Count > 0)
					{
						dataInput.RuntimeFields = runtimeDocumentFieldCollection;
					}

					// Found stays true unless the file's BinaryFileName equals an entry in
					// processedFiles; the comparison is exact and case-sensitive.
					bool Found = true;
					foreach (string fileId in processedFiles)        // while importing batches from xml to create jobs it contains the files that have to be present in job.
					{
						if (response.SelectedContent[i].BinaryFileName == fileId)
						{
							Found = false;
							break;
						}
					}

					if (Found)
					{
						AddVRSProfileSetting(messageImport, dataInput);
						ApplyNormalizeAndSplitImagesSetting(messageImport, dataInput);
						documentDataInputCollection.Add(dataInput);

						// if this file is previosuly rejected then again add exception page and reject this file
						if (CheckAndSetLastError(response.SelectedContent[i]))
						{
							SetDocumentRejected(dataInput);
							AddExceptionPage(messageImport, dataInput);
							DocumentSourceFile dsf = CreateDsfForUpdate(dataInput);
							failedDSFList.Add(i, dsf);
						}
					}
				}
			}

			// Called before the empty check, so the process service is queried even when no file
			// remains. The returned object is the entry added to
			// processWithDocumentsInitialization.InputVariables, so assigning its Value below sets
			// the variable that Create sends.
			var processJobVariable = GetJobVariable(GlobalSettings.SystemSessionId, processIdentity, processWithDocumentsInitialization.InputVariables);

			if (documentDataInputCollection == null || documentDataInputCollection.Count == 0)
            {
                return;
            }
			else if (processJobVariable == null)
			{
				throw new UserException("Cannot create job for files not referenced in XML because document or folder process variable is not defined.");
			}

			CoreServiceChannelFactory<ICaptureDocumentService> captureDocumentServiceChannelFactory = null;
            try
            {
				captureDocumentServiceChannelFactory = CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory();
				ICaptureDocumentService captureDocumentService = captureDocumentServiceChannelFactory.CreateChannel();

				SetFolderReviewValid(runtimeFolderFieldCollection);

				// If this is a document process create a document for each file and a job for each document
				if (JobVariables.TransferDocument == processJobVariable.VariableType)
				{
					// Each file is wrapped in its own collection and gets its own GUID, and that
					// id goes to CreateDocumentsStandard, to Create and to jobIdList. The single
					// transfer variable is overwritten on each pass, so each Create sees only its
					// own document id.
					foreach (var dataInput in documentDataInputCollection)
					{
						DocumentDataInputCollection individualCollection = new DocumentDataInputCollection();
						individualCollection.Add(dataInput);
						string jobId = BinaryConverter.GenerateGuid();
						var documentIdentties = CreateDocumentsStandard(runtimeFolderFieldCollection, null, individualCollection, false, failedDSFList, jobId, captureDocumentService);
												
						processJobVariable.Value = documentIdentties[0].DocumentId;
						Create(response, jobVariableCollection, runtimeFolderFieldCollection, processWithDocumentsInitialization, messageImport, rootXml, processIdentity, jobId);
						jobIdList.Add(jobId);
					}
				}
				// else create a job and add all the files to it.
				else
				{
					// All files share one GUID and one folder; the folder id is read from the
					// first returned identity.
					string jobId = BinaryConverter.GenerateGuid();
					var documentIdentties = CreateDocumentsStandard(runtimeFolderFieldCollection, null, documentDataInputCollection, false, failedDSFList, jobId, captureDocumentService);

					processJobVariable.Value = documentIdentties.FirstOrDefault().FolderId;
					Create(response, jobVariableCollection, runtimeFolderFieldCollection, processWithDocumentsInitialization, messageImport, rootXml, processIdentity, jobId);
					jobIdList.Add(jobId);
				}
			}
			finally
			{
				captureDocumentServiceChannelFactory?.Dispose();
			}
		}

		/// <summary>
		/// Gets the variable of a specific process initialization..
		/// </summary>
		/// <param name="sessionId">The session id</param>
		/// <param name="processIdentity">The process identity</param>
		/// <param name="inputVariables">The job variable collection</param>
		/// <returns>The required job variable.</returns>
		[SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Predefined Names or values")]
        private JobVariable GetJobVariable(string sessionId, ProcessIdentity processIdentity, JobVariableCollection inputVariables)
		{
			TraceMessage("Entering GetJobVariable ...", LogCategory.Information);

			// A null collection is replaced by a local one, so the lookup still runs and the
			// variable is still returned, but the caller's reference stays null and sees none of
			// the additions.
			if (inputVariables == null)
			{
				inputVariables = new JobVariableCollection();
			}

			JobVariable jobVariable = null;
			CoreServiceChannelFactory<IProcessService> coreServiceChannelFactory = null;
			try
			{
			    coreServiceChannelFactory = CoreServicesCommunicator.CreateCoreProcessServiceChannelFactory();
				// Only the transfer-document and transfer-folder variables of the process
				// initialization are considered. If both kinds are present, both are added and the
				// one later in the service's order is returned; if neither is present, null is
				// returned.
				foreach (JobVariable jobVar in coreServiceChannelFactory.CreateChannel().GetProcessInitialization(sessionId, processIdentity, DataFormat.Unspecified).InputVariables.Where(initVariable => initVariable.VariableType == JobVariables.TransferDocument || initVariable.VariableType == JobVariables.TransferFolder))
				{

					if (jobVar.VariableType == JobVariables.TransferDocument)
					{
						// The value of an existing entry with the same Id is copied onto the fresh
						// variable, which is then added beside it; the old entry is not removed. A
						// later call on the same collection would find two matches, and
						// SingleOrDefault rejects that with an InvalidOperationException.
						JobVariable job1 = inputVariables.SingleOrDefault(var => var.Id == jobVar.Id);
						if (job1 != null)
						{
							jobVar.Value = job1.Value;
						}
						inputVariables.Add(jobVar);
						jobVariable = jobVar;
					}
					else if (jobVar.VariableType == JobVariables.TransferFolder)
					{
						// Same copy-then-add as the document branch, applied to the folder
						// variable.
						JobVariable job2 = inputVariables.SingleOrDefault(var => var.Id == jobVar.Id);
						if (job2 != null)
						{
							jobVar.Value = job2.Value;
						}
						inputVariables.Add(jobVar);
						jobVariable = jobVar;
					}

					TraceMessage(String.Format(CultureInfo.InvariantCulture, "Job variable type : {0}", jobVar.VariableType), LogCategory.Information);
				}
			}
			finally
			{
				// The channel factory is disposed even when the service call throws; the exception
				// itself still propagates to the caller.
				coreServiceChannelFactory?.Dispose();
			}
			return jobVariable;
		}
		#endregion
	}
}
