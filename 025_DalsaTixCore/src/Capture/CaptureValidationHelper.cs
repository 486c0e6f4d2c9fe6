/*
 * Holds the validation context for one capture folder or document, runs field validation over it
 * and writes the results back through an SDK service. The context is its type definition, system
 * fields, runtime fields and previous rule results. A constructor or an Initialize overload fills
 * that context, and it must be filled before the validation methods are called. The AllFields
 * setter derives which fields get processed: inherited fields are left out for folders. The
 * validation entry points set validateAllFields and then call ValidateFields, and
 * ValidateAndUpdateSpecifiedFields also saves the result through UpdateFieldValidationData.
 * ProcessFoldersForValidation overwrites the folder context for each folder it visits, so
 * afterwards the instance holds the data of the last folder validated.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Capture.Extensions;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Xml;
using ProtoBuf;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.TaldeRo.DocumentServices.Api;
using Galtarix.CEBPM.DataLayer;
using FieldIdentity = Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using FolderType = DalsaTix.Core.Model.Capture.FolderType;
using FolderValidationSummary = DalsaTix.Core.Model.Capture.Validation.FolderValidationSummary;
using DocumentValidationSummary = DalsaTix.Core.Model.Capture.Validation.DocumentValidationSummary;

namespace DalsaTix.Core.Capture
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
    public partial class CaptureValidationHelper
    {
        /// <summary>
        /// Service used for every summary read and validation-data write; each constructor assigns
        /// it.
        /// </summary>
        private ISdkService documentServices;
        /// <summary>
        /// Read once from Logger.IsLogConfigured when the instance is created, so later changes to
        /// the logger configuration are not seen by this instance.
        /// </summary>
        private bool isLogConfigured = Logger.IsLogConfigured;
        private readonly bool getDocumentOrFolderTypesFromCache = true;

        /// <summary>
        /// Stays Validation only when the last constructor receives a null service; every other
        /// constructor overwrites it with the service's activity type.
        /// </summary>
        private ActivityType activityType = ActivityType.Validation;
        /// <summary>
        /// Decides which of folderType or documentType, and which of dataLayerFolder or
        /// dataLayerDocument, is meaningful for the current object.
        /// </summary>
        private bool isFolder;
        private FolderType folderType;
        private DocumentType documentType;
        /// <summary>
        /// Toggled by ValidateAllFields, ValidateSpecifiedFields and
        /// ValidateAndUpdateSpecifiedFields; GetValidationSummary inverts it to decide whether
        /// check failures are requested.
        /// </summary>
        private bool validateAllFields;
        /// <summary>
        /// Looked up by field id in GetFieldsBeingUsedByDocFolValidators, where a match takes
        /// priority over any runtime field with the same id.
        /// </summary>
        private Dictionary<string, RuntimeField> documentOrFolderSystemFields;
        /// <summary>
        /// Derived only by the AllFields setter; assigning allFields directly would leave this
        /// pointing at the old field set.
        /// </summary>
        private IEnumerable<RuntimeFieldData> fieldsToBeProcessedForValidation;
        private RuntimeFieldDataCollection allFields;
        /// <summary>
        /// Starts as an empty dictionary rather than null.
        /// </summary>
        private RuleResultDictionary previousRuleResults = new RuleResultDictionary();
        /// <summary>
        /// Id of the current folder or document; ValidateAndUpdateSpecifiedFields passes it as the
        /// folder id or the document id depending on isFolder.
        /// </summary>
        private string docFolId;
        /// <summary>
        /// Inverted by GetValidationSummary into the flag that requests low-confidence entries.
        /// </summary>
        private bool isFieldValidation;
        /// <summary>
        /// When set, GetValidationSummary passes this object to the service instead of the folder
        /// id.
        /// </summary>
        private IFolder dataLayerFolder = null;
        private IDocument dataLayerDocument = null;
        /// <summary>
        /// In the code here it is assigned only by the last constructor, and only when the document
        /// summary carries a data layer document.
        /// </summary>
        private DocumentTypeVariant documentTypeVariant = null;
        private string currentActivityVariant = "";

        [SuppressMessage("Microsoft.Design", "CA1062", Justification = "sdkService cannot be null here")]
        [SuppressMessage("Microsoft.Design", "CA1729", Justification = "currentActivityVariant is optional parameter")]
        [SuppressMessage("Microsoft.Design", "CA1026", Justification = "constructor with all default arguments in not needed")]
        public CaptureValidationHelper(ISdkService sdkService, bool isFieldValidation, bool validateAllFields, string currentActivityVariant = "")
        {
            documentServices = sdkService;
            // The service is dereferenced here, so a null sdkService throws NullReferenceException
            // in this constructor.
            activityType = sdkService.GetActivityType();
            this.isFieldValidation = isFieldValidation;
            this.validateAllFields = validateAllFields;
            this.currentActivityVariant = currentActivityVariant;
        }

/// <summary>
        /// A helper for validating whole objects (not single fields) of the service.
        /// </summary>
        public CaptureValidationHelper(ISdkService sdkService, bool validateAllFields)
            : this(sdkService, false, validateAllFields)
        {
        }

        /// <summary>
        /// Binds to a known id and loads its data at once; PopulateDocumentOrFolderData is called
        /// last, so isFolder, docFolId and both flags are already set when it runs.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062", Justification = "sdkService cannot be null here")]
        public CaptureValidationHelper(ISdkService sdkService, string documentOrFolderId, bool isFolder, bool isFieldValidation, bool validateAllFields)
        {
            documentServices = sdkService;
            activityType = sdkService.GetActivityType();
            this.isFolder = isFolder;
            this.docFolId = documentOrFolderId;
            this.validateAllFields = validateAllFields;
            this.isFieldValidation = isFieldValidation;
            PopulateDocumentOrFolderData();
        }

        /// <summary>
        /// Builds the context from summaries the caller already has, through Initialize, instead of
        /// loading it by id.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062", Justification = "sdkService cannot be null here")]
        public CaptureValidationHelper(ISdkService sdkService, string documentOrFolderId, bool isFolder,
                                       FolderValidationSummary folderValidationSummary, DocumentValidationSummary documentValidationSummary,
                                       bool isFieldValidation, bool validateAllFields)
        {
            documentServices = sdkService;
            activityType = sdkService.GetActivityType();
            this.isFolder = isFolder;
            this.docFolId = documentOrFolderId;
            this.validateAllFields = validateAllFields;
            this.isFieldValidation = isFieldValidation;
            Initialize(folderValidationSummary, documentValidationSummary);
        }

        /// <summary>
        /// Accepts the type definitions directly and falls back to the configuration cache when
        /// they are null. Only the summary matching isFolder is dereferenced, so the other may be
        /// null. A null sdkService is tolerated here, unlike in the other constructors.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "either of folder/document can be null, this depends upon isFolder param")]
        public CaptureValidationHelper(ISdkService sdkService, string documentOrFolderId, bool isFolder, FolderType folderType, DocumentType documentType, 
            FolderValidationSummary folderValidationSummary, DocumentValidationSummary documentValidationSummary = null, bool isFieldValidation = false, bool validateAllFields = false)
        {
            documentServices = sdkService;

            if (sdkService != null)
            {
                activityType = sdkService.GetActivityType();
            }

            this.isFolder = isFolder;
            this.docFolId = documentOrFolderId;
            this.validateAllFields = validateAllFields;
            this.isFieldValidation = isFieldValidation;
            if (this.isFolder)
            {
                this.folderType = folderType;
                // A null folder type is resolved from the cache using the type named in the folder
                // summary.
                if (this.folderType == null)
                {
                    var captureConfigReader = new CaptureConfigurationReader();
                    this.folderType = captureConfigReader.GetFolderTypeFromCache(folderValidationSummary.FolderType);
                }
                this.documentOrFolderSystemFields = ConvertSystemFieldsCollectionToDictionary(folderValidationSummary.SystemFields);
                // Assigned through the property so that fieldsToBeProcessedForValidation is
                // rebuilt; isFolder is set above because the setter reads it.
                this.AllFields = folderValidationSummary.Fields;
            }
            else
            {
                this.documentType = documentType;
                if (this.documentType == null)
                {
                    var captureConfigReader = new CaptureConfigurationReader();
                    this.documentType = captureConfigReader.GetDocumentTypeFromCache(documentValidationSummary.DocumentType.Identity, true);
                }
                this.documentOrFolderSystemFields = ConvertSystemFieldsCollectionToDictionary(documentValidationSummary.SystemFields);
                this.AllFields = documentValidationSummary.Fields;
                // Without a data layer document in the summary, documentTypeVariant stays null.
                if (documentValidationSummary.DataLayerDocument != null)
                {
                    this.documentTypeVariant = GetDocumentTypeVariant(documentValidationSummary.DataLayerDocument.DocumentTypeVariantIdentity);
                }
            }

            // Runs after the type, system fields and AllFields are set, so it sees the final field
            // set.
            PopulateAlwaysValidForFields();
        }

        #region properties
        public DocumentType DocumentType { get { return this.documentType; } }

        public FolderType FolderType { get { return this.folderType; } }

        public RuntimeFieldDataCollection AllFields
        {
            get { return allFields; }
            private set
            {
                allFields = value;
                // The folder filter is a deferred query over the collection assigned here. It
                // reflects later changes to that collection's contents, but not a later
                // reassignment of allFields. A null value throws ArgumentNullException for folders
                // but is passed through unchanged for documents.
                fieldsToBeProcessedForValidation = isFolder ? (from x in allFields where !(x.Inherited) select x)
                                                            : (IEnumerable<RuntimeFieldData>)allFields;
            }
        }

        /// <summary>
        /// True only for documents whose activity is not OCRCorrection; folders never take the
        /// extraction-confidence check.
        /// </summary>
        private bool IsCheckForExtractionConfident { get { return !isFolder && (this.activityType != ActivityType.OCRCorrection); } }

        #endregion

        /// <summary>
        /// Reads previous rule results from one of three formats. If textValidationResults is not
        /// null, it is read as XML and the stream is ignored. Otherwise a non-empty stream is read
        /// as protobuf first and then, if that fails, as a DataContract RuleResultCollection. Null
        /// text together with a null or empty stream gives an empty dictionary. The stream must be
        /// seekable and start at position 0 for the fallback to work.
        /// </summary>
        public static RuleResultDictionary DeserializePreviousRuleResults(Stream validationResults, string textValidationResults)
        {
            var previousRuleResults = new RuleResultDictionary();
            if (textValidationResults != null)
            {
                // A null conversion result is replaced by an empty collection, so a null XML
                // payload yields an empty dictionary.
                foreach (var ruleResult in (RuleResultCollection)(XmlConverter.ConvertFromXml(textValidationResults, typeof(RuleResultCollection)) ?? new RuleResultCollection()))
                {
                    previousRuleResults.AddOrUpdate(ruleResult);
                }
            }
            else if (validationResults != null && validationResults.Length > 0)
            {
                var deserializeSucceeded = true;
                try
                {
                    previousRuleResults = Serializer.Deserialize<RuleResultDictionary>(validationResults);
                    // A dictionary that decodes without error but is empty also counts as a
                    // failure. For example, a stream written by DataContractSerializer may parse
                    // as an empty protobuf message and still reach the fallback.
                    deserializeSucceeded = previousRuleResults != null && previousRuleResults.Count > 0;
                }
                catch (ProtoException)
                {
                    deserializeSucceeded = false;
                }

                if (!deserializeSucceeded)
                {
                    // Rewinds because the protobuf attempt has already advanced the stream.
                    validationResults.Position = 0;

                    var dataContractSerializer = new DataContractSerializer(typeof(RuleResultCollection));
                    var results = (RuleResultCollection)dataContractSerializer.ReadObject(validationResults);
                    if (results == null)
                    {
                        results = new RuleResultCollection();
                    }

                    // Guards against a null from the protobuf deserializer before merging the
                    // fallback results into the dictionary.
                    previousRuleResults = previousRuleResults ?? new RuleResultDictionary();
                    foreach (var result in results)
                    {
                        previousRuleResults.AddOrUpdate(result);
                    }
                }
            }
            return previousRuleResults;
        }

        /// <summary>
        /// Validates a folder tree bottom-up and adds at most one review entry per visited folder
        /// to foldersReviewValidationData, children before their parent. Children that are null or
        /// already ReviewForceValid are skipped. The list must not be null whenever an entry is
        /// produced.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3", Justification = "ok")]
        public ReviewValidationResult ProcessFoldersForValidation(string sessionId, FolderValidationSummary folderValidationSummary, FolderType rootFolderType, List<FolderReviewValidationData> foldersReviewValidationData)
        {
            ArgumentValidator.ValidateForNotNull("folderValidationSummary", folderValidationSummary);
            var errDesc = ErrorStrings.GetErrorString(ErrorCode.CaptureFolderValidationSubFoldersFailed);

            ReviewValidationResult reviewValidationResult = new ReviewValidationResult { ReviewValid = true };
            FolderReviewValidationData folderReviewValidationData = null;
            if (folderValidationSummary.FolderValidationSummaries.Count > 0)
            {
                // if folder is ForceValid then still we need to process subfolders for validation.. as we do in case when folder is valid
                foreach (var childFolderValidationSummary in folderValidationSummary.FolderValidationSummaries)
                {
                    // The recursive call is evaluated before the ReviewValid check, so every child
                    // is still visited after one fails; only the first failure sets the error
                    // description.
                    if (childFolderValidationSummary != null &&
                        !childFolderValidationSummary.ReviewForceValid &&
                        !ProcessFoldersForValidation(sessionId, childFolderValidationSummary, rootFolderType, foldersReviewValidationData).ReviewValid &&
                        reviewValidationResult.ReviewValid)
                    {
                        reviewValidationResult.ReviewValid = false;
                        reviewValidationResult.ErrorDescription = errDesc;
                    }
                }
            }

            if (reviewValidationResult.ReviewValid)
            {
                if (!folderValidationSummary.ReviewForceValid)
                {
                    // The instance context is overwritten only after the recursion, so the
                    // children's overwrites do not affect this folder's own Validate call.
                    FolderType folderTypeDetails = GetFolderTypeDetails(rootFolderType, folderValidationSummary.FolderType);
                    folderType = folderTypeDetails;
                    documentOrFolderSystemFields = ConvertSystemFieldsCollectionToDictionary(folderValidationSummary.SystemFields);
                    AllFields = folderValidationSummary.Fields;
                    docFolId = folderValidationSummary.Id;

                    // GetFieldsBeingUsedByDocFolValidators reads the system fields and AllFields
                    // assigned just above, so those assignments must come first.
                    reviewValidationResult = folderTypeDetails.Validate(folderValidationSummary, GetFieldsBeingUsedByDocFolValidators(), folderTypeDetails.ProcessSubfoldersForValidation);
                    if (reviewValidationResult.ReviewValid)
                    {
                        // notify if any child folder is forcevalid then this folder should also be forcevalid
                        bool isChildFolderForceValid = false;
                        foreach (FolderValidationSummary child in folderValidationSummary.FolderValidationSummaries)
                        {
                            if (child.ReviewForceValid)
                            {
                                isChildFolderForceValid = true;
                                break;
                            }
                        }

                        // If this folder passes its own validators but any child is
                        // ReviewForceValid, the summary itself is mutated to force-valid and the
                        // folder is reported as ForceValid rather than CommitFolder.
                        if (isChildFolderForceValid)
                        {
                            folderValidationSummary.ReviewForceValid = true;
                            folderReviewValidationData = new FolderReviewValidationData { FolderId = folderValidationSummary.Id, Action = FolderReviewAction.ForceValid };
                        }
                        else
                        {
                            folderReviewValidationData = new FolderReviewValidationData { FolderId = folderValidationSummary.Id, Action = FolderReviewAction.CommitFolder };
                        }
                    }
                    else
                    {
                        folderReviewValidationData = new FolderReviewValidationData
                        {
                            FolderId = folderValidationSummary.Id,
                            Action = FolderReviewAction.InvalidFolder,
                            ErrorDescription = reviewValidationResult.ErrorDescription
                        };
                    }
                }
            }
            else
            {
                // A failed subfolder makes the parent invalid with the subfolder error, and the
                // parent's own validators never run.
                folderReviewValidationData = new FolderReviewValidationData
                {
                    FolderId = folderValidationSummary.Id,
                    Action = FolderReviewAction.InvalidFolder,
                    ErrorDescription = errDesc
                };
            }

            // Stays null when this folder is ReviewForceValid and all its children passed, so no
            // entry is added for it.
            if (folderReviewValidationData != null)
            {
                foldersReviewValidationData.Add(folderReviewValidationData);
            }
            return reviewValidationResult;
        }

        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "needed")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", Justification = "needed")]
        public RuntimeFieldCollection GetFieldsBeingUsedByDocFolValidators()
        {
            var validators = isFolder ? folderType.FolderValidatorCollection.ConvertToValidatorCollection()
                                        : (documentType.DocumentTypeValidator != null ? documentType.DocumentTypeValidator.DocumentValidators.ConvertToValidatorCollection()
                                                                                      : new ValidatorCollection());
            var fieldsBeingUsedByValidators = GetFieldIdsBeingUsedByValidators(validators);

            // get the field values of the system fields used by validators and replace the fields being used by them...
            foreach (var fieldBeingUsedByValidators in fieldsBeingUsedByValidators)
            {
                RuntimeField sysField = documentOrFolderSystemFields.GetValue(fieldBeingUsedByValidators.Id);
                if (sysField != null)
                {
                    fieldBeingUsedByValidators.Value = sysField.Value;
                }
                else if (CheckIfFieldBeingUsedIsSystemPropertyOfField(fieldBeingUsedByValidators.Id))
                {
                    // Only the first two parts are used: "F1_P" gives field "F1" and property "P",
                    // and "A_B_C" gives field "A" and property "B".
                    string[] idArr = fieldBeingUsedByValidators.Id.Split('_');
                    string propertyName = idArr[1];
                    string fieldId = idArr[0];
                    RuntimeFieldData rfd = allFields.FirstOrDefault(x => x.Id == fieldId);
                    fieldBeingUsedByValidators.Value = rfd.GetSystemPropertyValue(propertyName);
                }
                else
                {
                    var rfd = allFields.FirstOrDefault(x => x.Id == fieldBeingUsedByValidators.Id);
                    // A referenced id that matches no runtime field keeps whatever value it
                    // already had.
                    if (rfd != null)
                    {
                        // Document fields with FieldType 4 are converted through
                        // PopulateTableFieldValueAsObjectArray; folder fields always use the plain
                        // property value.
                        if (!isFolder && rfd.FieldType == 4)
                        {
                            fieldBeingUsedByValidators.Value = PopulateTableFieldValueAsObjectArray(rfd);
                        }
                        else
                        {
                            fieldBeingUsedByValidators.Value = GetRuntimeFieldPropertyValue(rfd);
                        }
                    }
                }
            }
            return fieldsBeingUsedByValidators;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "isFolder",
            Justification = "needed")]
        public ValidationSummary GetValidationSummary(bool getFolderAndDocumentValidationSummary, bool isFolder, string folderId, string documentId)
        {
            ValidationSummary validationSummary = new ValidationSummary(null, null);

            bool includeCheckFailures = !validateAllFields;
            bool includeLowConfidences = !isFieldValidation;

            if (getFolderAndDocumentValidationSummary)
            {
                // The combined call passes each include flag twice, once for the document side and
                // once for the folder side.
                validationSummary = documentServices.GetValidationSummary(documentId, folderId, includeLowConfidences, includeLowConfidences, includeCheckFailures, includeCheckFailures);
            }
            else if (isFolder)
            {
                // A data layer folder set through SetDataLayerObjects or
                // InitializeForDataLayerObject is used in preference to the folder id.
                if(dataLayerFolder != null)
                    validationSummary.FolderValidationSummary = documentServices.GetFolderValidationSummary(dataLayerFolder, includeLowConfidences, includeLowConfidences, includeCheckFailures);
                else
                    validationSummary.FolderValidationSummary = documentServices.GetFolderValidationSummary(folderId, includeLowConfidences, includeLowConfidences, includeCheckFailures);
            }
            else
            {
                if(dataLayerDocument != null)
                    validationSummary.DocumentValidationSummary = documentServices.GetDocumentValidationSummary(dataLayerDocument, includeCheckFailures);
                else
                    validationSummary.DocumentValidationSummary = documentServices.GetDocumentValidationSummary(documentId, includeCheckFailures);
            }
            return validationSummary;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "isFolder", Justification = "needed")]
        public void Initialize(bool isFolder, string id)
        {
            this.isFolder = isFolder;
            docFolId = id;
            PopulateDocumentOrFolderData();
        }

        /// <summary>
        /// Any object that is not an IFolder is treated as a document, so the IDocument cast throws
        /// InvalidCastException for other types. The object must also implement
        /// IRepositoryObjectInfo. Only the matching data layer field is replaced; the other keeps
        /// any earlier value.
        /// </summary>
        public void InitializeForDataLayerObject(IExtendedData dataObject)
        {
            IFolder dataLyrFolder = dataObject as IFolder;
            isFolder = dataLyrFolder != null;
            docFolId = ((IRepositoryObjectInfo)dataObject).Id;

            if(isFolder)
            {
                dataLayerFolder = dataLyrFolder;
            }
            else
            {
                dataLayerDocument = (IDocument)dataObject;
            }

            PopulateDocumentOrFolderData();
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", MessageId = "isFolder", Justification = "needed")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "needed")]
        public void Initialize(bool isFolder, string id, ValidationSummary validationSummary)
        {
            this.isFolder = isFolder;
            docFolId = id;
            if (this.isFolder)
            {
                var folderValidationSummary = new FolderValidationSummary(validationSummary.FolderValidationSummary, true);
                Initialize(folderValidationSummary, null);
            }
            else
            {
                var documentValidationSummary = new DocumentValidationSummary(validationSummary.DocumentValidationSummary);
                Initialize(null, documentValidationSummary);
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1500:VariableNamesShouldNotMatchFieldNames", Justification = "needed")]
        public void SetDataLayerObjects(IDocument dataLayerDocument, IFolder dataLayerFolder)
        {
            this.dataLayerDocument = dataLayerDocument;
            this.dataLayerFolder = dataLayerFolder;
        }

        /// <summary>
        /// Maps the model validation data to the service type and saves it. When both inputs are
        /// present it makes one combined call; otherwise it makes a folder-only or document-only
        /// call, and nothing is sent when both are null. Text results are always cleared and the
        /// rule results are sent as a serialized stream. Only the document data carries the
        /// activity-variant states and FieldsVerified.
        /// </summary>
        public void UpdateFieldValidationData(string folderId, string documentId, FieldValidationData folderFieldValidationData, FieldValidationData documentFieldValidationData)
        {
            Galtarix.CEBPM.ThinClient.DocumentServices.FieldValidationData folderFieldValidation = null;
            Galtarix.CEBPM.ThinClient.DocumentServices.FieldValidationData docFieldValidation = null;
            if (folderFieldValidationData != null && documentFieldValidationData != null)
            {
                folderFieldValidation = new Galtarix.CEBPM.ThinClient.DocumentServices.FieldValidationData();
                folderFieldValidation.FieldValidationDataItems = folderFieldValidationData.FieldValidationDataItems;
                folderFieldValidation.TextValidationResults = null;

                docFieldValidation = new Galtarix.CEBPM.ThinClient.DocumentServices.FieldValidationData();
                docFieldValidation.FieldValidationDataItems = documentFieldValidationData.FieldValidationDataItems;
                docFieldValidation.TextValidationResults = null;
                docFieldValidation.ActivityVariantValidityStates = documentFieldValidationData.ActivityVariantValidityStates;
                docFieldValidation.ActivityVariantVerificationStates = documentFieldValidationData.ActivityVariantVerificationStates;
                docFieldValidation.FieldsVerified = documentFieldValidationData.FieldsVerified;

                // The streams are disposed as soon as the service call returns, so the service has
                // to consume them during the call.
                using (var folderMemoryStream = SerializeValidationResults(folderFieldValidationData.ValidationResults))
                using (var docMemoryStream = SerializeValidationResults(documentFieldValidationData.ValidationResults))
                {
                    folderFieldValidation.ValidationResults = folderMemoryStream;
                    docFieldValidation.ValidationResults = docMemoryStream;
                    // The service expects the document id and document data before the folder
                    // ones, the reverse of this method's parameter order.
                    documentServices.UpdateFieldValidationData(documentId, folderId, docFieldValidation, folderFieldValidation);
                }
            }
            else if (folderFieldValidationData != null)
            {
                folderFieldValidation = new Galtarix.CEBPM.ThinClient.DocumentServices.FieldValidationData();
                folderFieldValidation.FieldValidationDataItems = folderFieldValidationData.FieldValidationDataItems;
                folderFieldValidation.TextValidationResults = null;
                using (var folderMemoryStream = SerializeValidationResults(folderFieldValidationData.ValidationResults))
                {
                    folderFieldValidation.ValidationResults = folderMemoryStream;
                    documentServices.UpdateFolderFieldValidationData(folderId, folderFieldValidation);
                }
            }
            else if (documentFieldValidationData != null)
            {
                docFieldValidation = new Galtarix.CEBPM.ThinClient.DocumentServices.FieldValidationData();
                docFieldValidation.FieldValidationDataItems = documentFieldValidationData.FieldValidationDataItems;
                docFieldValidation.TextValidationResults = null;
                docFieldValidation.ActivityVariantValidityStates = documentFieldValidationData.ActivityVariantValidityStates;
                docFieldValidation.ActivityVariantVerificationStates = documentFieldValidationData.ActivityVariantVerificationStates;
                docFieldValidation.FieldsVerified = documentFieldValidationData.FieldsVerified;

                using (var docMemoryStream = SerializeValidationResults(documentFieldValidationData.ValidationResults))
                {
                    docFieldValidation.ValidationResults = docMemoryStream;
                    documentServices.UpdateDocumentFieldValidationData(documentId, docFieldValidation);
                }
            }
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Core.Capture.CaptureValidationHelper.LogMessage(System.String)",
            Justification = "needed")]
        public FieldValidationData ApplyForceValidValidation(string sessionId, FieldIdentity forcedField, RuntimeFieldDataCollection changedFields)
        {
            FieldValidationData fieldValidationData = null;
            if (forcedField != null)
            {
                LogMessage("***********************Start: ForceValidField Validation  ******************************");
                string logMessage = string.Format(CultureInfo.CurrentCulture, "Field ID: {0}, Row: {1}, Column: {2}, Field Name: {3}", forcedField.FieldId, forcedField.TableRow, forcedField.TableColumn, GetFieldName(forcedField, isFolder));
                LogMessage(logMessage);
                // Runs before ValidateSpecifiedFields, so the validation run that follows works
                // with the updated previous results.
                SetPreviousResultsToRulePassed(new RuntimeFieldIdentity(forcedField.FieldId,forcedField.TableRow, forcedField.TableColumn));
                fieldValidationData = ValidateSpecifiedFields(sessionId, changedFields);
                LogMessage("***********************End: ForceValidField Validation  ******************************");
            }
            return fieldValidationData;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Core.Capture.CaptureValidationHelper.LogMessage(System.String)",
            Justification = "needed")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "ConfirmField", Justification="needed")]
        public FieldValidationData ApplyConfirmFieldValidation(string sessionId, FieldIdentity confirmedField, BaseField baseField, RuntimeFieldDataCollection changedFields)
        {
            FieldValidationData fieldValidationData = null;
            if (confirmedField != null)
            {
                LogMessage("***********************Start: ConfirmField Validation ******************************");
                string logMessage = string.Format(CultureInfo.CurrentCulture, "Field ID: {0}, Row: {1}, Column: {2}, Field Name: {3}", confirmedField.FieldId, confirmedField.TableRow, confirmedField.TableColumn, GetFieldName(confirmedField, isFolder));
                LogMessage(logMessage);
                if (confirmedField != null)
                {
                    AddFieldToFieldsToBeValidated(true, confirmedField, baseField, changedFields);
                    fieldValidationData = ValidateSpecifiedFields(sessionId, changedFields);
                }
                LogMessage("***********************End: ConfirmField Validation  ******************************");
            }
            return fieldValidationData;
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "needed")]
        public FieldValidationData ValidateAndUpdateAllFields(string sessionId)
        {
            return ValidateAndUpdateSpecifiedFields(sessionId, null);
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", Justification = "needed")]
        public FieldValidationData ValidateAndUpdateSpecifiedFields(string sessionId, RuntimeFieldDataCollection fieldsToBeValidated)
        {
            validateAllFields = (fieldsToBeValidated == null);
            string logMessage = string.Format(CultureInfo.CurrentCulture, "***********************Start: Validate{0} ******************************", isFolder ? "Folder" : "Document");
            LogMessage(logMessage);
            FieldValidationData fieldValidationData = (fieldsToBeValidated == null) ? ValidateFields(sessionId, fieldsToBeProcessedForValidation) : ValidateSpecifiedFields(sessionId, fieldsToBeValidated);
            if (isFolder)
            {
                UpdateFieldValidationData(docFolId, null, fieldValidationData, null);
            }
            else
            {
                UpdateFieldValidationData(null, docFolId, null, fieldValidationData);
            }

            logMessage = string.Format(CultureInfo.CurrentCulture, "***********************End: Validate{0} ******************************", isFolder ? "Folder" : "Document");
            LogMessage(logMessage);

            return fieldValidationData;
        }

        /// <summary>
        /// Returns the validation data without saving it; ValidateAndUpdateAllFields is the variant
        /// that also saves.
        /// </summary>
        public FieldValidationData ValidateAllFields(string sessionId)
        {
            this.validateAllFields = true;
            return ValidateFields(sessionId, this.fieldsToBeProcessedForValidation);
        }

        /// <summary>
        /// Sets validateAllFields to false before validating, so a later GetValidationSummary call
        /// asks for check failures.
        /// </summary>
        public FieldValidationData ValidateSpecifiedFields(string sessionId, RuntimeFieldDataCollection fieldsToBeValidated)
        {
            this.validateAllFields = false;
            return ValidateFields(sessionId, fieldsToBeValidated);
        }
    }
}
