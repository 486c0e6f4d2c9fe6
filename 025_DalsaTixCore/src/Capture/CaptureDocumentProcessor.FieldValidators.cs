/*
 * Formats and validates folder field values, resolves the local and global validators attached to
 * folder and document fields, and wraps the SDK document service for field alternatives, document
 * ordering, text extensions, online learning folders and export file retrieval.
 * ValidateFolderFields resolves the folder type, maps each incoming value to its capture field,
 * formats it, and then runs that field's validators against the whole set of runtime fields. The
 * validator lookups first resolve the folder or document type through the GetFolderType and
 * GetDocumentType overloads, which fetch the folder or document only when no type was passed in.
 * Each SDK call opens a service in a using block, so the service is disposed when the call
 * returns. Some calls run inside a transaction scope created with Suppress, so they do not join an
 * ambient transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Reporting;
using DalsaTix.Core.Server;
using Galtarix.CEBPM.DataLayer.Imaging;
using Galtarix.TaldeRo.DocumentServices.Api;
using GaltarixFolder = Galtarix.CEBPM.ThinClient.DocumentServices.Folder;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using PageExtractionErrorCode = DalsaTix.Common.ErrorHandling.ErrorCode;


namespace DalsaTix.Core.Capture
{
    public partial class CaptureDocumentProcessor : CaptureProcessor
    {
        /// <summary>
        /// Returns one ValidationResult for each entry of fields, in the same order, so callers can
        /// pair results with inputs by index. An unknown field name yields an invalid "Field not
        /// found." result. A known field is formatted first and, only when formatting succeeds, is
        /// run through its validators until the first one fails. Successful formatting writes the
        /// formatted text back into the caller's fields collection.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is OK")]
        public ValidationResultCollection ValidateFolderFields(string sessionId, string folderTypeId, RuntimeFieldValueCollection fields)
        {
            // These are checked up front so that no folder type lookup runs with a missing id or
            // collection.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("folderTypeId", folderTypeId);
            ArgumentValidator.ValidateForNotNull("fields", fields);

            ValidationResultCollection results = new ValidationResultCollection();

            FolderTypeIdentity identity = new FolderTypeIdentity()
            {
                Id = folderTypeId
            };

            // Get the FolderType via CaptureDocumentProcessor's GetFolderType method to include Global Validators.
            FolderType folderType = GetFolderType(identity);
            // runtimeFields holds only the matched fields and is passed to every validator.
            // captureFields and runtimeFieldSlots keep one slot for each input index, null for
            // unknown names, so the second loop can line up with fields by index.
            RuntimeFieldCollection runtimeFields = new RuntimeFieldCollection();
            List<CaptureField> captureFields = new List<CaptureField>(fields.Count);
            List<RuntimeField> runtimeFieldSlots = new List<RuntimeField>(fields.Count);
            // The first pass builds every runtime field before any validation runs, so each
            // validator receives the complete set rather than only the fields handled so far.
            foreach (var field in fields)
            {
                CaptureField captureField = FindFieldInFolderType(folderType, field.Name);
                if (captureField == null)
                {
                    // The null placeholders keep both lists index-aligned with fields. For
                    // example, inputs [A, X, B] with X unknown give captureFields [A, null, B],
                    // while runtimeFields holds only A and B.
                    captureFields.Add(null);
                    runtimeFieldSlots.Add(null);
                }
                else
                {
                    captureFields.Add(captureField);

                    // The runtime field is keyed by the capture field's id but keeps the name that
                    // the caller supplied.
                    RuntimeField runtimeField = new RuntimeField(captureField.Identity.Id);
                    runtimeField.Name = field.Name;
                    runtimeField.Value = field.Value;

                    runtimeFields.Add(runtimeField);
                    runtimeFieldSlots.Add(runtimeField);
                }
            }

            // The second pass formats and validates each input in order, using the index to reach
            // its matching capture field and runtime field slot.
            for (int i = 0; i < fields.Count; ++i)
            {
                var field = fields[i];
                var captureField = captureFields[i];

                if (captureField == null)
                {
                    // This error result has no FormattedValue set, and no formatter or validator
                    // runs for the unknown field.
                    results.Add(new ValidationResult { IsValid = false, ErrorMessage = "Field not found." });
                    continue;
                }

                ValidationResult result = new ValidationResult();

                // Setfield.Value to be a formatted value... ie some may have a trailing % symbol or similar.
                if ((captureField.Formatter != null) && (!string.IsNullOrEmpty(captureField.Formatter.Id)))
                {
                    // The full formatter definition is read from the server each time a field has
                    // a formatter reference with a non-empty id.
                    ServerReader reader = new ServerReader();
                    FieldFormatter fieldFormatter = reader.GetFieldFormatter(captureField.Formatter);

                    BusinessRuleInputCollection businessRuleInputs = null;

                    // This is the only Formatter that needs BusinessRuleInputs.
                    if (fieldFormatter.FormatterType == FieldFormatterType.BusinessRule && captureField.FormatterInputs.Count == 1)
                    {
                        // The single input takes either its stored inline value or, when it is not
                        // inline, the raw field value being validated.
                        businessRuleInputs = new BusinessRuleInputCollection();
                        businessRuleInputs.Add(new BusinessRuleInput()
                        {
                            Name = captureField.FormatterInputs[0].BusinessRuleInputName,
                            Type = SimpleVariableType.String, // Inputs for formatters are always string, back when that was the only type available allowed right away.
                            Value = captureField.FormatterInputs[0].IsInline ? captureField.FormatterInputs[0].Value : field.Value
                        });
                    }

                    // On failure the formatter's error becomes the field's result and the
                    // validators are skipped. On success the formatted text replaces the value
                    // both in the caller's field and in the runtime field that other fields'
                    // validators read.
                    FormattingResult formattingResult = TestFieldFormatter(field.Value, fieldFormatter, businessRuleInputs);
                    if (!formattingResult.IsValid)
                    {
                        result.IsValid = formattingResult.IsValid;
                        result.ErrorMessage = formattingResult.ErrorMessage;
                    }
                    else
                    {
                        // runtimeFieldSlots[i] is non-null here because a capture field was found
                        // for this index. Because formatting happens field by field, a validator
                        // for field i sees formatted values for earlier fields but
                        // still-unformatted values for later ones.
                        field.Value = formattingResult.FormattedText;
                        runtimeFieldSlots[i].Value = formattingResult.FormattedText;
                    }
                }

                // Set FormattedValue.
                result.FormattedValue = field.Value;

                // Validators run only when formatting left the result valid.
                if (result.IsValid)
                {
                    // This collects the full validator definitions that this field uses, drawing
                    // on the folder type's validator list.
                    FieldValidatorCollection validators = GetAllValidatorsUsedInCaptureField(captureField, folderType.FieldValidators);

                    // Validators run in the order the field lists them. An id with no matching
                    // definition is skipped. The first failing validator's result stops the loop,
                    // so at most one error is reported for each field.
                    foreach (ValidatorIdentity validatorIdentity in captureField.Validators)
                    {
                        var validator = validators.Where(val => val.Identity.Id == validatorIdentity.Id).FirstOrDefault();
                        if (validator != null)
                        {
                            // Each call replaces result with the validator's own result object, so
                            // FormattedValue has to be set again on it.
                            result = TestFieldValidator(sessionId, field.Value, runtimeFields, (Validator)validator);
                            result.FormattedValue = field.Value;
                            if (!result.IsValid)
                            {
                                break;
                            }
                        }
                    }
                }
                results.Add(result);
            }

            return results;
        }
        /// <summary>
        /// Fetches alternative values for one document field from the SDK service and returns at
        /// most numberOfRowsToReturn of them, in the service's order. A zero or negative limit
        /// still returns the first alternative, because the count check runs after adding. For
        /// example, a limit of 0 with 3 alternatives gives 1, and a limit of 2 gives 2.
        /// </summary>
        public FieldAlternativeCollection GetDocumentFieldAlternatives(string documentId, FieldIdentity fieldIdentity, int numberOfRowsToReturn)
        {
            FieldAlternativeCollection newColl = new FieldAlternativeCollection();
            using (ISdkService docServices = GetSdkDocumentServices(Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo.Empty))
            {
                // This stays null when fieldIdentity is null, and null is then passed to the
                // service as the field.
                Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity fieldIdForBookmark = null;
                if (fieldIdentity != null)
                {
                    fieldIdForBookmark = new Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity();
                    // The id is used when present; the name is used only when the id is null or
                    // empty.
                    fieldIdForBookmark.FieldId = string.IsNullOrEmpty(fieldIdentity.Id) ? fieldIdentity.Name : fieldIdentity.Id;
                }

                // Runs the read outside any ambient transaction.
                using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
                {
                    IList<Galtarix.CEBPM.ThinClient.DocumentServices.FieldAlternative> result = docServices.GetDocumentFieldAlternatives(documentId, fieldIdForBookmark);
                    // A null or empty service result leaves the returned collection empty.
                    if (result != null && result.Count > 0)
                    {
                        int count = 1;
                        foreach (Galtarix.CEBPM.ThinClient.DocumentServices.FieldAlternative fa in result)
                        {
                            FieldAlternative newFa = new FieldAlternative(fa);
                            newColl.Add(newFa);

                            if (count >= numberOfRowsToReturn)
                            {
                                break;
                            }
                            ++count;
                        }
                    }
                }
            }
            return newColl;
        }

        /// <summary>
        /// These returns include any Global Validators as part of the return.  There may be local validators 
        /// that mirror the Global.  In that case, the latter is ignored.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Validators", Justification = "needed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need multimimensional arrays here")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "temp code change")]
        public ValidatorCollection GetFolderFieldValidators(string sessionId, ReportingData reportingData, string folderId, string runtimeFieldId, FolderType folderType)
        {
            // When folderType is null, it is loaded from the folder identified by folderId. A
            // supplied folder type is used as given, and folderId then plays no part in the
            // lookup.
            CaptureObject captureObject = new CaptureObject { FolderId = folderId };
            folderType = GetFolderType(sessionId, captureObject, folderType);

            ValidatorIdentityCollection folderFieldValidatorAssociations = null;
            ValidatorCollection validators = new ValidatorCollection();
            if (folderType != null && folderType.FieldGroups != null && folderType.FieldGroups.Count > 0)
            {
                // Groups are searched in order, and only the first field whose id equals
                // runtimeFieldId is used. A matching field with a null validator list ends the
                // search with an empty result.
                foreach (FieldGroup fieldGroup in folderType.FieldGroups)
                {
                    CaptureField captureField = fieldGroup.Fields.FirstOrDefault(f => f.Identity.Id == runtimeFieldId);
                    if (captureField != null)
                    {
                        folderFieldValidatorAssociations = captureField.Validators;
                        if (folderFieldValidatorAssociations == null)
                        {
                            break;
                        }

                        foreach (ValidatorIdentity validatorIdentity in folderFieldValidatorAssociations)
                        {
                            // Validators that GetFolderValidator cannot resolve are dropped, so
                            // the result can be shorter than the field's validator list.
                            Validator validator = GetFolderValidator(sessionId, reportingData, folderType, validatorIdentity);
                            if (validator != null)
                            {
                                validators.Add(validator);
                            }
                        }

                        // We found the field.
                        break;
                    }
                }
            }

            // The result is empty when the type cannot be resolved, has no field groups, or has no
            // field with that id.
            return validators;
        }


        /// <summary>
        /// These returns include any Global Validators as part of the return.  There may be local validators 
        /// that mirror the Global.  In that case, the latter is ignored.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "5#", Justification = "Required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "5", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Validators", Justification = "needed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", Justification = "we need multimimensional arrays here")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1119:StatementMustNotUseUnnecessaryParenthesis", Justification = "we need to port Old code as it is, hence not considering performance issues.")]
        public ValidatorCollection GetDocumentFieldValidators(string sessionId, ReportingData reportingData, CaptureObject captureObject, string runtimeFieldId, DocumentType documentType)
        {
            // A supplied document type is used as is; otherwise the type is resolved from the
            // captured document.
            if (documentType == null)
            {
                documentType = this.GetDocumentType(sessionId, reportingData, captureObject, documentType);
            }

            ValidatorCollection validators = new ValidatorCollection();
            GlobalFieldValidatorCollection globalValidators = null;
            // These are the ids of validators that are not defined on the document type. They are
            // fetched together in one server call instead of one at a time.
            StringCollection globalValidatorsNeededIds = new StringCollection();
            if (documentType != null && documentType.FieldGroups != null)
            {
                CaptureField captureField = documentType.FieldGroups.GetCaptureField(new RuntimeField(runtimeFieldId));

                if (captureField != null && captureField.Validators != null)
                {
                    // Find the validators that are not local; those need to be taken from the Global Validators.
                    foreach (ValidatorIdentity vi in captureField.Validators)
                    {
                        // The first pass only detects which ids have no local definition. The
                        // second pass resolves each id locally again.
                        Validator validator = GetDocumentValidator(sessionId, reportingData, documentType, vi);
                        if (validator == null)
                        {
                            globalValidatorsNeededIds.Add(vi.Id);
                        }
                    }

                    // If needed, go get the Global Validators.
                    if (globalValidatorsNeededIds.Count > 0)
                    {
                        ServerReader reader = new ServerReader();
                        globalValidators = reader.GetFieldValidatorsByIdentities(globalValidatorsNeededIds, false);
                    }

                    // Get the full validators based on validator capture from the FieldGroup - either Local or Global.
                    foreach (ValidatorIdentity vi in captureField.Validators)
                    {
                        // The second pass keeps the field's validator order, taking the local
                        // definition when one exists and otherwise the matching global one. For
                        // example, field validators [L1, G1, L2] with G1 only global give [L1,
                        // G1's validator, L2]. An id found in neither place is left out.
                        Validator validator = GetDocumentValidator(sessionId, reportingData, documentType, vi);
                        if (validator != null)
                        {
                            validators.Add(validator);
                        }
                        else if (globalValidators != null && globalValidators.Count > 0)
                        {
                            GlobalFieldValidator globalValidator = globalValidators.Find(x => x.Identity.Id == vi.Id);
                            if (globalValidator != null)
                            {
                                validators.Add(globalValidator.Validator);
                            }
                        }
                    }
                }
            }

            return validators;
        }

        /// <summary>
        /// Builds the service context from the session and returns whatever string the service
        /// produces for the new folder. maxSamples is passed through unchanged.
        /// </summary>
        public string CreateOnlineLearningFolder(string sessionId, int maxSamples)
        {
            using (ISdkService docServices = GetSdkDocumentServices(CaptureDsUtility.BuildContextInfo(sessionId, new CommonInfo(), null, true)))
            {
                return docServices.CreateOnlineLearningFolder(maxSamples);
            }
        }

        /// <summary>
        /// Expects the fieldXNameForSort be field names, not Ids.  But will accept Id in their place.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Ok")]
        public DocumentSortResult GetDocumentsInOrder(string sessionId, string folderId, string field1NameForSort, string field2NameForSort, string field3NameForSort, bool ascending)
        {
            // Returns null when the service returns null. Otherwise it copies each sorted summary
            // in the service's order and keeps the AllFieldsFound flag from the service result.
            DocumentSortResult retVal = null;
            using (ISdkService docServices = GetSdkDocumentServices(this.PopulateCommonInfo(sessionId, new CommonInfo(), null, true)))
            {
                Galtarix.CEBPM.ThinClient.DocumentServices.DocumentSortResult result = docServices.GetDocumentsInOrder(folderId, field1NameForSort, field2NameForSort, field3NameForSort, ascending);
                if (result != null)
                {
                    retVal = new DocumentSortResult();
                    retVal.AllFieldsFound = result.AllFieldsFound;
                    foreach (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentSummary ds in result.SortedDocuments)
                    {
                        // Fields are copied one to one: field1Value becomes Field1Value, and so on
                        // for the other two sort values.
                        DalsaTix.Core.Model.Capture.DocumentSummary newDocSummary = new DalsaTix.Core.Model.Capture.DocumentSummary();
                        newDocSummary.DocumentType = ds.DocumentType;
                        newDocSummary.Field1Value = ds.field1Value;
                        newDocSummary.Field2Value = ds.field2Value;
                        newDocSummary.Field3Value = ds.field3Value;
                        newDocSummary.InstanceId = ds.InstanceID;
                        newDocSummary.Name = ds.Name;
                        newDocSummary.ParentId = ds.ParentID;
                        retVal.SortedDocuments.Add(newDocSummary);
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Loads the document, including its field groups, only when no type was supplied. It
        /// returns null if the document cannot be found, and otherwise the type derived from that
        /// document.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Private method")]
        public DocumentType GetDocumentType(string sessionId, ReportingData reportingData, CaptureObject captureObject, DocumentType documentType)
        {
            if (documentType == null)
            {
                Document document = null;

                // Need to get the Document itself with FieldGroups...
                document = GetDocument(sessionId, reportingData, captureObject);
                if (document != null)
                {
                    documentType = this.GetDocumentType(document);
                }
            }

            return documentType;
        }

        /// <summary>
        /// Wraps the SDK document in the model Document and derives the type from it.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "galtarix", Justification = "needed")]
        public DocumentType GetDocumentType(Galtarix.CEBPM.ThinClient.DocumentServices.Document galtarixDocument)
        {
            Document document = new Document(galtarixDocument);
            return this.GetDocumentType(document);
        }

        /// <summary>
        /// Works like GetDocumentType: the folder is loaded only when no type was supplied, and
        /// null is returned if the folder cannot be found.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Private method")]
        public FolderType GetFolderType(string sessionId, CaptureObject captureObject, FolderType folderType)
        {
            if (folderType == null)
            {
                Folder folder = null;

                // Need to get the Folder itself with FieldGroups...
                folder = GetFolder(sessionId, captureObject);
                if (folder != null)
                {
                    folderType = GetFolderType(folder);
                }
            }

            return folderType;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "galtarix", Justification = "needed")]
        public FolderType GetFolderType(GaltarixFolder galtarixFolder)
        {
            // Wraps the SDK folder in the model Folder before deriving its type.
            Folder folder = new Folder(galtarixFolder, true);
            return GetFolderType(folder);
        }



        /// <summary>
        /// Saves named text on a document outside any ambient transaction. The scope is completed
        /// only after the service has been disposed, so an exception from the save leaves the scope
        /// incomplete.
        /// </summary>
        public void SaveTextExtension(string sessionId, ReportingData reportingData, string documentId, string name, string text)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress))
            {
                using (ISdkService docServices = this.GetSdkDocumentServices(sessionId, reportingData, null, true))
                {
                    docServices.SaveTextExtension(documentId, name, text);
                }
                scope.Complete();
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public string GetTextExtension(string sessionId, ReportingData reportingData, string documentId, string name, bool noThrow = false)
        {
            string result = null;
            using (ISdkService docServices = this.GetSdkDocumentServices(sessionId, reportingData, null, true))
            {
                result = docServices.GetTextExtension(documentId, name);
            }
            if (!noThrow && result == null)
            {
                throw ExceptionHandler.CreateUserException(PageExtractionErrorCode.CannotGetExtension, null, new object[] { name });
            }
            return result;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public StringCollection GetTextExtensions(string sessionId, ReportingData reportingData, string documentId, string[] names, bool noThrow = false)
        {
            IEnumerable<string> result = null;
            using (ISdkService docServices = this.GetSdkDocumentServices(sessionId, reportingData, null, true))
            {
                result = docServices.GetDocumentTextExtensions(documentId, names);
            }

            if (!noThrow)
            {
                if (result == null || result.Count() == 0)
                {
                    throw ExceptionHandler.CreateUserException(PageExtractionErrorCode.CannotGetAnyOfTheExtensions, null, new object[] { String.Join(", ", names) });
                }
            }

            return new StringCollection(result);
        }




        /// <summary>
        /// Copies the caller's export options into a new SDK options object, chooses JPEG or TIFF
        /// compression, and maps the rendition number to its name. It then asks the export service
        /// for the document's files, which are written through streamProvider. options is
        /// dereferenced immediately, so it must not be null.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Needed", MessageId = "3")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Needed")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Needed")]
        public IEnumerable<Galtarix.CEBPM.ThinClient.DocumentServices.DocumentFileData> GetDocumentFilesForExport(string sessionId, string documentId, short renditionNumber, FileRetrievingOptions options, ExportFileProvider streamProvider)
        {
            // make sure that we don't pass some stray references along to the next call
            Galtarix.CEBPM.ThinClient.DocumentServices.FileRetrievingOptions csOptions = new Galtarix.CEBPM.ThinClient.DocumentServices.FileRetrievingOptions
            {
                SkipFirstPage = options.SkipFirstPage,
                CombinePages = options.CombinePages,
                FileType = options.FileType,
                ExportFormats = (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentExportFormats)options.ExportFormats,
                IncludeAnnotations = options.IncludeAnnotations,
                StartPageIndex = options.StartPageIndex,
                PageCount = options.PageCount,
            };

            // The TIFF setting is cast before the branch but used only when the file type is not
            // JPG. The file type comparison ignores case, so "jpg" and "JPG" both select JPEG.
            TiffCompression settings = (TiffCompression)options.TiffCompressionOption;
            if (ExportImageType.Jpg.ToString().Equals(options.FileType, StringComparison.OrdinalIgnoreCase))
            {
                csOptions.TiffCompressionOption = CompressionSettings.Jpeg.WithQuality(75); // Default is 75, so explicitly forcing it to prevent it from being altered.
            }
            else
            {
                csOptions.TiffCompressionOption = CompressionSettings.Tiff.WithCompression(settings);
            }

            // The service takes a rendition name, so the caller's numeric rendition is translated
            // through the configuration constants.
            string rendition = CaptureConfigurationConstants.GetRenditionNameFromNumber(renditionNumber);
            // The service is cast to IExportService, so a service instance that does not implement
            // that interface throws InvalidCastException here.
            using (ISdkService sdkService = GetSdkDocumentServices(this.PopulateCommonInfo(sessionId, new CommonInfo(), null, true)))
            {
                // get all the raw data first
                IList<Galtarix.CEBPM.ThinClient.DocumentServices.DocumentFileData> rawDatas = ((IExportService)sdkService).GetDocumentFilesForExport((Galtarix.CEBPM.ThinClient.DocumentServices.IStreamProvider)streamProvider, documentId, rendition, csOptions);

                foreach (Galtarix.CEBPM.ThinClient.DocumentServices.DocumentFileData item in rawDatas)
                {
                    //Since the CPD84155 fix resets the stream position of the streams which are in CombinePages mode, we will never get any
                    //streams in CombinePages mode after the foreach loop.
                    item.Stream = item.Stream;
                }

                // The list is returned from inside the using block, so the service is disposed as
                // the method exits.
                return rawDatas;
            }
        }

        /// <summary>
        /// Coordinates the validation of a field being created/updated for a Folder or Document.
        /// Both validate the field and convert the field to be treated similar to existing behaviors.
        /// </summary>
        public void ValidateFieldValueForCreateFolderOrDocument(CaptureField fieldToValidate, RuntimeField fieldValue)
        {
            // Only fieldValue is required. A null fieldToValidate or a null value leaves the value
            // untouched; otherwise the value is replaced by what ValidateFieldValue returns for
            // that value and its table column.
            ArgumentValidator.ValidateForNotNull("fieldValue", fieldValue);

            if (fieldValue.Value != null && fieldToValidate != null)
            {
                fieldValue.Value = ValidateFieldValue(fieldToValidate, fieldValue.Value, fieldValue.TableColumn);
            }
        }
    }
}
