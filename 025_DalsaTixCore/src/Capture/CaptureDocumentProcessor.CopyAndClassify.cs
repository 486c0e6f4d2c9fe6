#region Using Directives

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Transactions;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.CaptureContext;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Reports;
using DalsaTix.Core.Model.Variables;
using Galtarix.TaldeRo.DocumentServices.Api;

#endregion

namespace DalsaTix.Core.Capture
{
	/// <summary>
	///   Definition of processor which processes capture documents.
	/// </summary>
	public partial class CaptureDocumentProcessor : CaptureProcessor
	{
		/// <summary>
		///   Validates the field value.
		/// </summary>
		/// <param name="folderTypeId">The folder type id.</param>
		/// <param name="runtimeFields">The runtime fields.</param>
		/// <param name="folderOutput">The folder output.</param>
		public void ValidateFolderFieldValues(string folderTypeId, RuntimeFieldCollection runtimeFields, PopulateFieldsOutput folderOutput)
		{
			// A null field collection counts as nothing to validate, so this returns before any
			// folder type lookup is done.
			if (runtimeFields == null)
			{
				return;
			}
			if (folderOutput != null && folderOutput.FolderType == null)
			{
				// A folder output without a folder type is filled in here from the given id, so
				// the loop below can find the field definitions to validate against.
				FolderTypeIdentity folderTypeIdentity = new FolderTypeIdentity() { Id = folderTypeId };
				PopulateDocumentFolderTypeDetails(folderOutput, null, folderTypeIdentity);
			}
			// Field types are looked up only when the folder type and at least one field group are
			// known; with no folder type or empty groups, no field is validated.
			foreach (var runtimeField in runtimeFields)
			{
				if (folderOutput != null && folderOutput.FolderType != null && folderOutput.FolderType.FieldGroups != null && folderOutput.FolderType.FieldGroups.Count > 0)
				{
					// Fields are matched by identity id across all field groups, and the first
					// match wins. A runtime field with no matching definition is passed on as
					// null.
					var folderType = folderOutput.FolderType.FieldGroups.SelectMany(fieldGroup => fieldGroup.Fields, (fieldGroup, captureField) => new { fieldGroup, captureField }).Where(a => a.captureField.Identity.Id == runtimeField.Id).Select(a => a.captureField).FirstOrDefault();
					ValidateFieldValueForCreateFolderOrDocument(folderType, runtimeField);
				}
			}
		}

		/// <summary>
		/// Gets the job variable lock status.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="reportingData">A ReportingData object to populate with contextual XML.</param>
		/// <param name="variables">A collection of workflow variables.</param>
		/// <param name="includeHierarchy">[true] to include the hierarchy of locked items</param>
		/// <returns>
		/// Locked Item Collection
		/// </returns>
		public LockedItemCollection GetJobVariableLockStatus(string sessionId, ReportingData reportingData, VariableCollection variables, bool includeHierarchy)
		{
			ArgumentValidator.ValidateForNotNull("variables", variables);
			List<string> jobIds = new List<string>();
			List<string> batchIds = new List<string>();
			foreach (var variable in variables)
			{
				// Variables with a null, empty or whitespace value are skipped, so an unset job or
				// batch variable never reaches the lock query.
				if (variable.Value != null && !string.IsNullOrWhiteSpace(variable.Value.ToString()))
				{
					// Only job and batch variables are collected; variables of any other type are
					// ignored.
					if (variable.VariableType == VariableType.Job)
					{
						jobIds.Add(variable.Value.ToString());
					}
					else if (variable.VariableType == VariableType.Batch)
					{
						batchIds.Add(variable.Value.ToString());
					}
				}
			}

			var commonInfo = PopulateCommonInfo(sessionId, new CommonInfo(), reportingData, true);
			using (ISdkService dsService = GetSdkDocumentServices(commonInfo))
			{
				LockedItemCollection result = new LockedItemCollection();
				// Both id lists may be empty here, for example when no variable holds a value; the
				// lock query is still made.
				var lockedItems = dsService.GetItemsLockStatus(jobIds, batchIds, includeHierarchy);
				// Each document services lock record is mapped to the core LockedItem type so
				// callers never see the document services structure.
				result.AddRange(lockedItems.Select(item => new LockedItem
				{
					Identity = new LockedItemIdentity { ItemId = item.Id, ItemType = item.IsFolder ? LockedItemType.Batch : LockedItemType.Job },
					ItemTypeName = item.IsFolder ? "Batch" : "Job",
					LockedBy = item.LockedBy,
					LockedAt = item.LockedAt,
					TypeName = item.TypeName,
					TypeId = item.TypeId,
					TypeVersion = item.TypeVersion,
					Status = (short)item.Status
				}));
				return result;
			}
		}

		/// <summary>
		/// Force unlocks an item
		/// </summary>
		/// <param name="sessionId">The session id representing a user log in session.</param>
		/// <param name="reportingData">ReportingData object</param>
		/// <param name="identity">The identity of the item to unlock</param>
		public void ForceUnlockItem(string sessionId, ReportingData reportingData, LockedItemIdentity identity)
		{
			ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
			ArgumentValidator.ValidateForNotNull("reportingData", reportingData);
			ArgumentValidator.ValidateForNotNull("identity", identity);

			var commonInfo = PopulateCommonInfo(sessionId, new CommonInfo(), reportingData, true);
			using (ISdkService dsService = GetSdkDocumentServices(commonInfo))
			{
				List<string> jobIds = new List<string>();
				List<string> batchIds = new List<string>();

				// Exactly one list gets the id, chosen by item type. For any other item type both
				// lists stay empty and the unlock call receives no ids.
				if (identity.ItemType == LockedItemType.Job)
				{
					jobIds.Add(identity.ItemId);
				}
				else if (identity.ItemType == LockedItemType.Batch)
				{
					batchIds.Add(identity.ItemId);
				}

				dsService.ForceUnlockItems(jobIds, batchIds);
			}
		}

		/// <summary>
		/// Report on the export documents
		/// </summary>
		/// <param name="sessionId">The session id representing a user log in session.</param>
		/// <param name="commonInfo">The common info.</param>
		/// <param name="dataToReport">The data to report.</param>
		/// <param name="completeProcessing">if set to <c>true</c> [complete processing].</param>
		/// <param name="startTime">The start time.</param>
		public void ReportExportDocuments(string sessionId, CommonInfo commonInfo, IList<ReportConnectorData> dataToReport, bool completeProcessing, DateTime startTime)
		{
			ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
			ArgumentValidator.ValidateForNotNull("coreCommonInfo", commonInfo);
			// An empty report list is rejected up front, so the export report call is never made
			// with nothing to report.
			ArgumentValidator.ValidateListForNotNullOrEmpty("dataToReport", dataToReport);

			using (ISdkService dsService = GetSdkDocumentServices(sessionId, null, commonInfo, true))
			{
				List<Galtarix.TaldeRo.DocumentServices.Api.Structures.ReportingExportData> exportReportData = new List<Galtarix.TaldeRo.DocumentServices.Api.Structures.ReportingExportData>();

				foreach (var data in dataToReport)
				{
					// Each connector record is converted to the document services export
					// structure, keeping the input order.
					exportReportData.Add(data.ConvertToDocumentServices());
				}

				dsService.ReportExportDocuments(exportReportData, completeProcessing, startTime);
			}
		}

		/// <summary>
		/// Updates the status of the documents processing completed.
		/// </summary>
		/// <param name="sessionId">The session id representing a user log in session.</param>
		/// <param name="documentIds">The document ids.</param>
		public void UpdateDocumentsProcessingCompleted(string sessionId, StringCollection documentIds)
		{
			var commonInfo = PopulateCommonInfo(sessionId, new CommonInfo(), null, true);
			using (ISdkService dsService = GetSdkDocumentServices(commonInfo))
			{
				dsService.ReportCompleteDocumentProcessing(documentIds);
			}
		}

		/// <summary>
		/// Makes a copy of the given source document, with the specified target document ID.
		/// </summary>
		/// <param name="sessionId">The session id representing a user log in session.</param>
		/// <param name="sourceDocumentId">The source document id.</param>
		/// <param name="targetDocumentId">The target document id.</param>
		/// <param name="fieldNames">The field names.</param>
		/// <param name="copyDocumentOptions">The copy options.</param>
		/// <param name="isCopyValues">if equals to true then copy field values, in all other cases don't copy them.</param>
		/// <returns>
		/// The copy of the document with the new ID.
		/// </returns>
		/// <remarks>
		/// 	<para>
		/// If the security is enabled and:
		/// - If CopyOptions are "DocumentAndFields" or "FieldsOnly", ACL for the Fields selected will be copied to target document. If ACL contains user/group and workflow states, instances remapping will be done. If user does not have modification permissions, ArgumentException is thrown.
		/// - If CopyOptions are "DocumentAndFields" Or "DocumentOnly", ACL for Documents selected in source document type xml will be copied to target document. User/Groups will be remapped. Group name will be replaced with actual group value for Application Users. If user does not have the modification permissions for target document type, ArgumentException is thrown. Workflow state values will be dropped from the ACL. Workflow states names will be shown corresponding to any default workflow if the workflow state has active instances.
		/// 	</para>
		/// 	<para>
		/// If the security is not enabled:
		/// The ACLs will be copied as per the above description except for the listed exceptions:
		/// - Users and Groups will not be remapped and existing value will be retained. Group name will not be remapped for Application Users to value corresponding to document type.
		/// - Workflow state names and instance will not be remapped and existing values will be copied to the target document.
		/// 	</para>
		/// </remarks>
		public string CopyDocument(string sessionId, string sourceDocumentId, string targetDocumentId, StringCollection fieldNames, CopyDocumentOptions copyDocumentOptions, bool isCopyValues)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
			ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceDocumentId", sourceDocumentId);

			CaptureConfigurationReader reader = new CaptureConfigurationReader();
			CaptureObject captureObject = new CaptureObject { DocumentId = sourceDocumentId };
			// A null target id is passed on as an empty string, because the copy call below takes
			// the target as a string and the null is not forwarded.
			string target = targetDocumentId ?? string.Empty;
			// FieldsOnly is the fallback when the option matches none of the cases below.
			Galtarix.CEBPM.ThinClient.DocumentServices.CopyOptions dsOptions = Galtarix.CEBPM.ThinClient.DocumentServices.CopyOptions.FieldsOnly;

			switch (copyDocumentOptions)
			{
				case CopyDocumentOptions.DocumentOnly:
					dsOptions = Galtarix.CEBPM.ThinClient.DocumentServices.CopyOptions.DocumentOnly;
					break;

				case CopyDocumentOptions.DocumentAndFields:
					dsOptions = Galtarix.CEBPM.ThinClient.DocumentServices.CopyOptions.DocumentAndFields;
					break;

				case CopyDocumentOptions.FieldsOnly:
					dsOptions = Galtarix.CEBPM.ThinClient.DocumentServices.CopyOptions.FieldsOnly;
					break;
			}

			Document document = null;
			DocumentType documentTypes = null;
			// Caller-supplied field names are used as given. When there are none, every field of
			// the source document type is copied instead.
			IEnumerable<string> fieldNameList = fieldNames;

			// To get fields of source document if not available
			if (fieldNameList == null || fieldNameList.Count() == 0)
			{
				// Get DocumentType of source document, which will help us get list of field names to be copied
				document = GetDocument(sessionId, new ReportingData(), captureObject);
				// The source document and its type are loaded at most once. The later blocks check
				// for null before loading them again, so whichever step needs them first fetches
				// them.
				documentTypes = reader.GetDocumentType(document.DocumentType.Identity);
				// This flattens all field groups into one sequence of field names, in group order.
				fieldNameList = documentTypes.FieldGroups.SelectMany(fieldGroup => fieldGroup.Fields, (fieldGroup, captureField) => captureField.Name);
			}

			// To Get Target Document
			Document targetDoc = null;
			// Copying values requires the target document to exist with the same document type as
			// the source. A mismatch throws a user error before anything is copied.
			if (isCopyValues)
			{
				if (document == null)
				{
					document = GetDocument(sessionId, new ReportingData(), captureObject);
					documentTypes = reader.GetDocumentType(document.DocumentType.Identity);
				}

				// This uses the raw target id, not the empty-string form, so the target document
				// is loaded by the id exactly as the caller passed it.
				var targetCaptureObject = new CaptureObject { DocumentId = targetDocumentId };
				targetDoc = GetDocument(sessionId, null, targetCaptureObject);

				if (!CheckSourceDocumentTypeEqualsTargetDocumentType(document.DocumentType.Identity, targetDoc.DocumentType.Identity))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.CaptureDocumentTypeChangeRequired, null);
				}
			}

			var commonInfo = PopulateCommonInfo(sessionId, new CommonInfo(), null, true);
			// Document-level copies need the source document type as XML in the common info, keyed
			// by the type name. A fields-only copy skips this step.
			if (copyDocumentOptions == CopyDocumentOptions.DocumentAndFields || copyDocumentOptions == CopyDocumentOptions.DocumentOnly)
			{
				commonInfo.DocumentTypeXmlMap = new Dictionary<string, string>();
				if (document == null)
				{
					document = GetDocument(sessionId, new ReportingData(), captureObject);
					documentTypes = reader.GetDocumentType(document.DocumentType.Identity);
				}

				string xml = DalsaTix.Common.Xml.XmlConverter.ConvertToXml(documentTypes);

				// Choice field default values are filled into the XML before it is handed to the
				// document services.
				xml = PopulateDocumentChoiceFieldsDefaultValue(xml);

				// Copy "DocumentTypeXmlMap" to common info. Available in web service methods
				commonInfo.DocumentTypeXmlMap.Add(document.DocumentType.Identity.Name, xml);
			}

			using (var dsService = GetSdkDocumentServices(commonInfo))
			{
				return dsService.CopyDocument(sourceDocumentId, target, fieldNameList, dsOptions);
			}
		}

		/// <summary>
		/// Updates the type of the document.
		/// </summary>
		/// <param name="sessionId">The session id representing a user log in session.</param>
		/// <param name="reportingData">ReportingData object</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="documentTypeIdentity">The document type identity.</param>
		/// <param name="classificationGroupIdentity">The classification group identity.</param>
		/// <param name="variantId">The variant id.</param>
		/// <remarks>
		/// Updates the type of the document.
		/// Equates to calling SetValueForDocumentType(TaldeRo.DocumentServices.DocumentType) on an IDocument instance.
		/// </remarks>
		public void UpdateDocumentType(
			string sessionId,
			ReportingData reportingData,
			string documentId,
			DocumentTypeIdentity documentTypeIdentity,
			ClassificationGroupIdentity classificationGroupIdentity,
			Model.Capture.Variant.VariantIdentity variantId)
		{
			// The plain update passes a confidence of 0.00 and marks the classification as
			// confident.
			UpdateDocumentTypeWithConfidence(sessionId, reportingData, documentId, documentTypeIdentity, classificationGroupIdentity, variantId, 0.00, true);
		}

		/// <summary>
		/// Updates the type of the document.
		/// </summary>
		/// <param name="sessionId">The session id representing a user log in session.</param>
		/// <param name="reportingData">ReportingData object</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="documentTypeIdentity">The document type identity.</param>
		/// <param name="classificationGroupIdentity">The classification group identity.</param>
		/// <param name="variantId">The variant id.</param>
		/// <param name="confidenceLevel">The confidence level.</param>
		/// <param name="classificationConfident">True if classification confident.</param>
		/// <remarks>
		/// Updates the type of the document.
		/// Equates to calling SetValueForDocumentType(TaldeRo.DocumentServices.DocumentType) on an IDocument instance.
		/// </remarks>
		public void UpdateDocumentTypeWithConfidence(
			string sessionId,
			ReportingData reportingData,
			string documentId,
			DocumentTypeIdentity documentTypeIdentity,
			ClassificationGroupIdentity classificationGroupIdentity,
			Model.Capture.Variant.VariantIdentity variantId,
			double confidenceLevel,
			bool classificationConfident)
		{
			ArgumentValidator.ValidateForNotNull("sessionId", sessionId);
			ArgumentValidator.ValidateForNotNull("documentId", documentId);
			ArgumentValidator.ValidateForNotNull("documentTypeIdentity", documentTypeIdentity);

			CaptureConfigurationReader cr = new CaptureConfigurationReader();

			// The type XML is read before any context is changed, so an unknown type identity
			// fails before the activity context is touched.
			string xml = cr.GetDocumentTypeAsXml(documentTypeIdentity);

			// If we are changing the classification group, add it to the Activity context
			// for when the documentTypeChange script is run.
			if (classificationGroupIdentity != null)
			{
				// The classification group is stored on the current activity context so the
				// document type change script can read it during the update.
				TaldeRoActivityContext activityContext = CaptureContextData.Current.ActivityContext;
				ClassificationGroup classificationGroup = cr.GetClassificationGroup(classificationGroupIdentity);

				activityContext.ClassificationGroup = new ClassificationGroupContext
				{
					Id = classificationGroup.Identity.Id,
					CategoryId = classificationGroup.Category.Id,
					CategoryName = classificationGroup.Category.Name,
					Name = classificationGroup.Name,
					Version = classificationGroup.Identity.Version
				};
			}

			var commonInfo = PopulateCommonInfo(sessionId, new CommonInfo(), reportingData, true);

			// Do not populate if default document type is used.
			if (string.Compare(DefaultDocTypeId, documentTypeIdentity.Id, StringComparison.OrdinalIgnoreCase) != 0)
			{
				// Get the document type group for this document type
				DocumentTypeIdentityCollection documentTypeIdentities = new DocumentTypeIdentityCollection
				{ documentTypeIdentity };
				DocumentTypeGroupCollection documentTypeGroups = cr.GetDocumentGroupsForDocumentTypes(documentTypeIdentities);

				// Copy document group to common info. Available in web service methods
				commonInfo.DocumentTypes = CaptureRuntimeProcessor.PopulateDocumentGroups(documentTypeGroups);
			}

			// Calls with no reporting data, or flagged as system changes, run in system reporting
			// mode for the duration of the update.
			using (new ReportingCallModeScope(reportingData == null || reportingData.IsSystemChange))
			{
				using (ISdkService dsService = GetSdkDocumentServices(commonInfo))
				{
					dsService.UpdateDocumentType(documentId, xml, GetDocumentServicesVariant(variantId), confidenceLevel, classificationConfident);
				}
			}
		}

		/// <summary>
		/// Gets the document property.
		/// </summary>
		/// <param name="captureObject">The capture object.</param>
		/// <param name="fieldIdentity">The field identity.</param>
		/// <returns>A DocumentFieldValue</returns>
		public DocumentFieldValue GetDocumentFieldValue(CaptureObject captureObject, RuntimeFieldIdentity fieldIdentity)
		{
			DocumentFieldValue result = null;

			// When the object, its document id or the field identity is missing, the method
			// returns null rather than throwing.
			if (captureObject != null && captureObject.DocumentId != null && fieldIdentity != null)
			{
				// The read runs with the ambient transaction suppressed, so it does not enlist in
				// any transaction the caller has open.
				using (TransactionScope transaction = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
				{
					CommonInfo commonInfo = new CommonInfo();
					// This common info is built from an empty byte array instead of a session id.
					var commonInfoDs = PopulateCommonInfo(commonInfo, new byte[0]);
					// The field is addressed by id only. The two -1 values are passed to the field
					// identity constructor as they stand.
					Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity fieldIdentityDs = new Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity(fieldIdentity.Id, -1, -1);
					result = InternalGetDocumentPropertyValue(captureObject, commonInfoDs, fieldIdentityDs);
				}
			}

			return result;
		}

		/// <summary>
		/// Gets the folder property.
		/// </summary>
		/// <param name="sessionId">The session id representing a user log in session.</param>
		/// <param name="captureObject">The capture object.</param>
		/// <param name="fieldIdentity">The field identity.</param>
		/// <returns>A FolderFieldValue</returns>
		public FolderFieldValue GetFolderFieldValue(string sessionId, CaptureObject captureObject, RuntimeFieldIdentity fieldIdentity)
		{
			return InternalGetFolderFieldValue(sessionId, null, captureObject, fieldIdentity);
		}

		/// <summary>
		/// Merge two or more documents, converting them into a composite document.
		/// Attempts to merge document types that differ in page specs (colour versus monochrome) will throw a validation error.
		/// </summary>
		/// <param name="sessionId">The session id representing a user log in session.</param>
		/// <param name="documentIds">A path to a directory containing the data set.</param>
		/// <remarks>
		/// 	<para>
		/// If the security is enabled:
		/// - In case of Design Mode, ArgumentException is thrown if user does not have the manage permissions on the ACL of the workflow object where the input variables are defined, otherwise variables are copied to the document.
		/// - In case of production mode, ArgumentException is thrown if user does not have the modify permissions on any of the source/target documents or input variables.
		/// 	</para>
		/// 	<para>If security is not enabled, variables are copied to document in production mode or design mode.</para>
		/// </remarks>
		public void MergeDocuments(string sessionId, StringCollection documentIds)
		{
			using (ISdkService dsService = GetSdkDocumentServices(sessionId, null, null, true))
			{
				dsService.MergeDocuments(documentIds);
			}
		}

		/// <summary>
		/// Rejects the document.
		/// </summary>
		/// <param name="sessionId">The session id representing a user log in session.</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="reason">The reason.</param>
		/// <remarks>
		/// In the Production mode, if IgnoreRejectedDocuments for the user is set to false and the document has been rejected,
		/// then ArgumentException is thrown stating that rejected document cannot be accessed.
		/// Else, proceeds normally.
		/// </remarks>
		public void RejectDocument(string sessionId, string documentId, string reason)
		{
			// The reason is passed on unchecked and may be null or empty; only the document id is
			// required.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
			var commonInfo = new CommonInfo();

			using (ISdkService dsService = GetSdkDocumentServices(PopulateCommonInfo(sessionId, commonInfo, null, true)))
			{
				dsService.RejectDocument(documentId, reason);
			}
		}

		/// <summary>
		/// Rejects the documents.
		/// </summary>
		/// <param name="sessionId">The session id representing a user log in session.</param>
		/// <param name="reportingData">ReportingData object</param>
		/// <param name="documentIds">The document ids.</param>
		/// <param name="reason">The reason.</param>
		public void RejectDocuments(string sessionId, ReportingData reportingData, StringCollection documentIds, string reason)
		{
			ArgumentValidator.ValidateListForNotNullOrEmpty("documentIds", documentIds);
			var commonInfo = new CommonInfo();

			using (ISdkService dsService = GetSdkDocumentServices(PopulateCommonInfo(sessionId, commonInfo, reportingData, true)))
			{
				dsService.RejectDocuments(documentIds, reason);
			}
		}

		/// <summary>
		/// Unrejects the documents.
		/// </summary>
		/// <param name="sessionId">The session id representing a user log in session.</param>
		/// <param name="reportingData">A ReportingData object to populate with contextual XML.</param>
		/// <param name="documentIds">The document ids.</param>
		public void UnrejectDocuments(string sessionId, ReportingData reportingData, StringCollection documentIds)
		{
			ArgumentValidator.ValidateListForNotNullOrEmpty("documentIds", documentIds);
			var commonInfo = new CommonInfo();

			using (var dsService = GetSdkDocumentServices(PopulateCommonInfo(sessionId, commonInfo, reportingData, true)))
			{
				dsService.UnrejectDocuments(documentIds);
			}
		}

		/// <summary>
		/// Splits the document and classify.
		/// </summary>
		/// <param name="sessionId">The session id representing a user log in session.</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="splitDocumentInfoCollection">The split document info collection.</param>
		/// <param name="reportingData">ReportingData object</param>
		/// <returns>A collection of document ids.</returns>
		/// <remarks>
		/// 	<para>
		/// If the security is enabled:
		/// - Split after/before key page defined in document process definition will be respected and the document type for the split is verified against the security matrix.
		/// - In design mode, ArgumentException is thrown if user does not have the manage permissions for variables defined in the input variables category of all the workflow states.
		/// - In production mode, ArgumentException is thrown when:
		///  - The split document type is in review and user does not have acquire or manage permissions.
		///  - A document with no document type is in classified state and user does not not have create or manage permissions.
		///  - A document has a split record with the document type in review with which its being split and user does not have manage permission for that document type and with its existing document type.
		///  - A document has a split record with the document type in review with which its being split and the user has manage permission on document type in review, but does not have the acquire permission, and user tries to shift the page between the split parts.
		/// 	</para>
		/// 	<para>If security is not enabled, the document is split as per the specification.</para>
		/// </remarks>
		/// <exception cref="ArgumentException"/>
		public Core.Model.Capture.DocumentIdentityCollection SplitDocumentAndClassify(string sessionId, string documentId, SplitDocumentInfoCollection splitDocumentInfoCollection, ReportingData reportingData)
		{
			DocumentIdentityCollection result = new DocumentIdentityCollection();
			var coreCommonInfo = new CommonInfo();
			Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo DSCommonInfo = PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true);
			List<Galtarix.CEBPM.ThinClient.DocumentServices.SplitDocumentInfo> splittedList = new List<Galtarix.CEBPM.ThinClient.DocumentServices.SplitDocumentInfo>();
			DocumentTypeIdentityCollection documentTypeIdentities = new DocumentTypeIdentityCollection();
			// The variant name of the source document is read before splitting, so every new
			// document is given the same variant.
			string documentVariantName = GetDocumentVariantName(sessionId, documentId);

			// Populate Variant map for new documents with the same variant as splitted document.
			DSCommonInfo.DocumentTypeVariantMap = new Dictionary<System.Tuple<string, string>, Galtarix.CEBPM.ThinClient.DocumentServices.VariantInfo>();
			DSCommonInfo.DocumentTypeXmlMap = new Dictionary<string, string>();
			if (splitDocumentInfoCollection != null)
			{
				foreach (SplitDocumentInfo splittedRecord in splitDocumentInfoCollection)
				{
					// A split record without a document type is sent with null XML and adds
					// nothing to the type map.
					string docTypeXml = null;
					if (splittedRecord.DocumentTypeIdentity != null)
					{
						// Since the InternalSplitDocument method accepts an xml representation of the document type, we have to get it. 
						docTypeXml = new CaptureConfigurationReader().GetDocumentTypeAsXml(splittedRecord.DocumentTypeIdentity);
						// The XML map is keyed by type name with indexer assignment, so several
						// records of the same type overwrite each other instead of throwing on a
						// duplicate key.
						DSCommonInfo.DocumentTypeXmlMap[splittedRecord.DocumentTypeIdentity.Name] = docTypeXml;
						// The default type is kept out of the variant lookup, and AddUnique keeps
						// each type in that lookup only once.
						if (splittedRecord.DocumentTypeIdentity.Id != DefaultDocTypeId)
						{
							documentTypeIdentities.AddUnique(splittedRecord.DocumentTypeIdentity);
						}
					}

					splittedList.Add(new Galtarix.CEBPM.ThinClient.DocumentServices.SplitDocumentInfo(
																	splittedRecord.SplitIndex,
																	docTypeXml,
																	splittedRecord.ClassificationConfident,
																	splittedRecord.ConfidenceLevel,
																	splittedRecord.ReviewValid
					));
				}

				// The variant map is populated only when split records were supplied. A null
				// collection sends an empty split list with empty maps.
				CaptureRuntimeProcessor.PopulateDocumentTypeVariantMap(new List<string>() { documentVariantName }, documentTypeIdentities, DSCommonInfo.DocumentTypeVariantMap);
			}

			using (new ReportingCallModeScope(reportingData == null || reportingData.IsSystemChange))
			{
				using (ISdkService dsService = GetSdkDocumentServices(DSCommonInfo))
				{
					// The ids of the new documents are returned in the order the document services
					// report the split results.
					foreach (string newDocumentId in dsService.SplitDocumentAndClassify(documentId, splittedList).Select(batchResult => batchResult.DestinationResult.Document.Id))
					{
						result.Add(new DocumentIdentity() { DocumentId = newDocumentId });
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Saves page rendition.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="pageId">The page Id.</param>
		/// <param name="renditionNumber">The rendition number.</param>
		/// <param name="mimeType">The mime type.</param>
		/// <param name="imageStream">The image stream.</param>
		public void SavePageRendition(string sessionId, string documentId, string pageId, short renditionNumber, string mimeType, byte[] imageStream)
		{
			// Rendition ids are formed as "RENDITION_" plus the number. For example, rendition 2
			// is stored as "RENDITION_2". The get and delete methods build the same form, so they
			// find what this method saves.
			string renditionId = "RENDITION_" + renditionNumber.ToString();
			using (ISdkService dsService = GetSdkDocumentServices(sessionId, null, null, true))
			{
				// The byte array is wrapped in a stream only for the duration of the save call.
				using (MemoryStream ms = new MemoryStream(imageStream))
				{
					Galtarix.TaldeRo.DocumentServices.Api.Structures.BinaryData renditionData = new Galtarix.TaldeRo.DocumentServices.Api.Structures.BinaryData { Data = ms, MimeType = mimeType };
					dsService.SavePageRendition(documentId, pageId, renditionId, renditionData);
				}
			}
		}

		/// <summary>
		/// Gets the page rendition.
		/// </summary>
		/// <param name="sessionId">The session id representing a user log in session.</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="pageId">The page id.</param>
		/// <param name="renditionNumber">The rendition number.</param>
		/// <returns>
		/// Stream of data for the rendition
		/// </returns>
		public byte[] GetPageRendition(string sessionId, string documentId, string pageId, short renditionNumber)
		{
			byte[] result = null;
			string renditionId = "RENDITION_" + renditionNumber.ToString();
			using (ISdkService dsService = GetSdkDocumentServices(sessionId, null, null, true))
			{
				var renditionData = dsService.GetPageRendition(documentId, pageId, renditionId);
				// A missing rendition yields null instead of an empty array. The returned data
				// stream is disposed after it has been copied.
				if (renditionData != null)
				{
					using (renditionData.Data)
					{
						result = ConvertStreamToArray(renditionData.Data);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Deletes the page rendition.
		/// </summary>
		/// <param name="sessionId">The session id representing a user log in session.</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="pageId">The page id.</param>
		/// <param name="renditionNumber">The rendition number.</param>
		public void DeletePageRendition(string sessionId, string documentId, string pageId, short renditionNumber)
		{
			string renditionId = "RENDITION_" + renditionNumber.ToString();
			using (ISdkService dsService = GetSdkDocumentServices(sessionId, null, null, true))
			{
				dsService.DeletePageRendition(documentId, pageId, renditionId);
			}
		}

		/// <summary>
		/// Adds the page mask for field.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="pageIndex">Index of the page.</param>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="color">The color.</param>
		/// <returns></returns>
		public bool AddPageMaskForField(string sessionId, string documentId, int pageIndex, string fieldName, int color)
		{
			var reportingData = new ReportingData();
			// Each mask call builds its context from a fresh, empty ReportingData.
			using (ISdkService dsService = GetSdkDocumentServices(CaptureDsUtility.BuildContextInfo(sessionId, new CommonInfo(), reportingData, true)))
			{
				// The integer color code is converted to a document services color before the
				// call.
				return dsService.AddPageMaskForField(documentId, pageIndex, fieldName, PageMask.CodeToColor(color));
			}
		}

		/// <summary>
		/// Adds the page mask for region.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="pageIndex">Index of the page.</param>
		/// <param name="left">The left.</param>
		/// <param name="top">The top.</param>
		/// <param name="right">The right.</param>
		/// <param name="bottom">The bottom.</param>
		/// <param name="color">The color.</param>
		/// <returns></returns>
		public bool AddPageMaskForRegion(string sessionId, string documentId, int pageIndex, int left, int top, int right, int bottom, int color)
		{
			var reportingData = new ReportingData();
			using (ISdkService dsService = GetSdkDocumentServices(CaptureDsUtility.BuildContextInfo(sessionId, new CommonInfo(), reportingData, true)))
			{
				return dsService.AddPageMaskForRegion(documentId, pageIndex, left, top, right, bottom, PageMask.CodeToColor(color));
			}
		}

		/// <summary>
		/// Removes the page masks.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="pageIndex">Index of the page.</param>
		/// <param name="left">The left.</param>
		/// <param name="top">The top.</param>
		/// <param name="right">The right.</param>
		/// <param name="bottom">The bottom.</param>
		/// <returns></returns>
		public int RemovePageMasks(string sessionId, string documentId, int pageIndex, int left, int top, int right, int bottom)
		{
			var reportingData = new ReportingData();
			using (ISdkService dsService = GetSdkDocumentServices(CaptureDsUtility.BuildContextInfo(sessionId, new CommonInfo(), reportingData, true)))
			{
				// The returned count comes straight from the document services.
				return dsService.RemovePageMasks(documentId, pageIndex, left, top, right, bottom);
			}
		}

		/// <summary>
		/// Removes all page masks.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="pageIndex">Index of the page.</param>
		/// <returns></returns>
		public bool RemoveAllPageMasks(string sessionId, string documentId, int pageIndex)
		{
			var reportingData = new ReportingData();
			using (ISdkService dsService = GetSdkDocumentServices(CaptureDsUtility.BuildContextInfo(sessionId, new CommonInfo(), reportingData, true)))
			{
				return dsService.RemoveAllPageMasks(documentId, pageIndex);
			}
		}
	}
}
