/*
 * Helpers for the capture document processor that convert between the core capture model and the
 * document services SDK types, and that back validation and field-level security. The validation
 * helpers bind a CaptureValidationHelper to one data layer object, compute merged or updated field
 * results, and save them through the SDK validation service. The conversion helpers map variants,
 * page data, field values and property values in both directions. Lookup helpers resolve runtime
 * field identities and validators against document or folder type definitions. The access helpers
 * decide whether a security check applies and whether a resource or one of its associated groups
 * is listed in a field group's ACL.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Constants;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Users;
using DalsaTix.Integration.Common.ErrorHandling;

#region "Document services using statements"

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.TaldeRo.DocumentServices.Api;
using Galtarix.TaldeRo.DocumentServices.Api.Structures;
using VariantInfo = Galtarix.TaldeRo.DocumentServices.Api.Structures.VariantInfo;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using CommonInfo = Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo;
using FolderType = DalsaTix.Core.Model.Capture.FolderType;

#endregion

namespace DalsaTix.Core.Capture
{
    /// <summary>
    /// Provides functionality to access information about capture definitions and create validation services
    /// </summary>    
    public partial class CaptureDocumentProcessor : CaptureProcessor
    {
        /// <summary>
        /// This method is used for sync validation results after fields modification.
        /// </summary>
        /// <param name="ds">Document services SDK reference.</param>
        /// <param name="changedFieldsId">The change fields identifier.</param>
        /// <param name="dataObject">Instance of document or folder data object.</param>
        /// <param name="fields">List of field objects.</param>
        private static void SyncValidationResultsAfterFieldChange(ISdkService ds,
            ICollection<RuntimeFieldIdentity> changedFieldsId,
            IExtendedData dataObject,
            IEnumerable<IField> fields)
        {
            // The helper must be bound to dataObject by InitializeForDataLayerObject before the
            // merge call. The last merge argument tells it whether the object is a document rather
            // than a folder.
            var validationHelper = new CaptureValidationHelper(ds, true, false, string.Empty);
            validationHelper.InitializeForDataLayerObject(dataObject);
            var mergeValidationResults = validationHelper.MergeValidationResultsAfterFieldStatusChange(fields, changedFieldsId, dataObject is IDocument);
            // The using block disposes the merged ValidationResults once they have been saved.
            // TextValidationResults is passed along with them but is not disposed here.
            using (mergeValidationResults.ValidationResults)
            {
                (ds as ISdkValidationService).SaveFieldValidationResults(
                    dataObject,
                    mergeValidationResults.ValidationResults,
                    mergeValidationResults.TextValidationResults);
            }
        }

        /// <summary>
        /// This method is used to update the validation results after the field value change.
        /// </summary>
        /// <param name="ds">Document Services SDK reference.</param>
        /// <param name="dataObject">IExtendedData object.</param>
        /// <param name="fieldChangeProps">The prop of fields.</param>
        private static void UpdateValidationResultsAfterFieldChange(ISdkService ds, IExtendedData dataObject, ICollection<RuntimeFieldIdentity> fieldChangeProps)
        {
            var validationHelper = new CaptureValidationHelper(ds, true, false, string.Empty);
            validationHelper.InitializeForDataLayerObject(dataObject);
            // Only the value-change results are saved; null is passed in place of text validation
            // results, and the returned data is disposed after saving.
            using (var validationData = validationHelper.UpdateValidationResultsAfterFieldsValueChange(fieldChangeProps))
            {
                (ds as ISdkValidationService).SaveFieldValidationResults(dataObject, validationData, null);
            }
        }

        /// <summary>
        /// Filter validation results to input values
        /// </summary>        
        private static List<FieldValidationDataItem> FilterValidationResults(IList<FieldValidationDataItem> validationResult,
            RuntimeFieldDataCollection inputFieldsWithData)
        {
            // An item is kept when some input field has the same field id and, for table cells
            // only, also the same column and row. For example, an item for field F at row 2,
            // column 1 survives only if the input holds F with TableRow 2 and TableColumn 1, while
            // a non-cell item of F matches on id alone. Output keeps the order of
            // validationResult, and duplicate inputs never duplicate an item because Any stops at
            // the first match.
            var filteredResults = new List<FieldValidationDataItem>();
            foreach (var dataItem in validationResult)
            {
                if (
                    inputFieldsWithData.Any(
                        field => field.Id == dataItem.FieldIdentity.FieldId
                                 && (!dataItem.FieldIdentity.IsTableCell()
                                     || (field.TableColumn == dataItem.FieldIdentity.TableColumn && field.TableRow == dataItem.FieldIdentity.TableRow))))
                {
                    filteredResults.Add(dataItem);
                }
            }

            return filteredResults;
        }

        /// <summary>
        /// Returns variant in format acceptable for document services
        /// </summary>        
        private static VariantInfo GetDocumentServicesVariant(VariantIdentity variantId)
        {
            // A null identity gives a null VariantInfo, so callers can pass a missing variant
            // straight through to the SDK.
            VariantInfo variantInfo = null;
            if (variantId != null)
            {
                variantInfo = new VariantInfo { Id = variantId.Id, Name = variantId.Name, Version = variantId.Version };
            }

            return variantInfo;
        }

        /// <summary>
        /// One entry is produced for every matching pair of field and identity: matching is by Id
        /// when the identity has one, otherwise by Name. Row and column come from the identity, not
        /// from the source field, so two identities naming cells of the same field yield two
        /// entries. Output follows the order of allFields, then of runtimeFields.
        /// </summary>
        private static RuntimeFieldDataCollection GetDataFromRuntimeFields(RuntimeFieldDataCollection allFields,
            RuntimeFieldIdentityCollection runtimeFields)
        {
            var runtimeFieldData = new RuntimeFieldDataCollection();
            foreach (var runtimeField in allFields)
            {
                foreach (var runtimeFieldIdentity in runtimeFields)
                {
                    if ((!string.IsNullOrEmpty(runtimeFieldIdentity.Id) && runtimeField.Id == runtimeFieldIdentity.Id) ||
                        (string.IsNullOrEmpty(runtimeFieldIdentity.Id) && runtimeField.Name == runtimeFieldIdentity.Name))
                    {
                        var data = new RuntimeFieldData(runtimeField)
                        {
                            TableColumn = runtimeFieldIdentity.TableColumn,
                            TableRow = runtimeFieldIdentity.TableRow
                        };

                        runtimeFieldData.Add(data);
                    }
                }
            }

            return runtimeFieldData;
        }

        /// <summary>
        /// ToArray copies the whole content of the memory stream into a new byte array.
        /// </summary>
        private static byte[] ConvertStreamToArray(Stream stream)
        {
            MemoryStream memoryStream = ConvertStreamToMemoryStream(stream);
            return memoryStream.ToArray();
        }

        /// <summary>
        /// The path is stored as given, without any check that it exists.
        /// </summary>
        private static Galtarix.CEBPM.ThinClient.DocumentServices.FilePathData CreateFromFilePath(string filePath)
        {
            var filePathData = new Galtarix.CEBPM.ThinClient.DocumentServices.FilePathData();
            filePathData.FilePath = filePath;
            return filePathData;
        }

        /// <summary>
        /// Converts the thin client object to core model object.
        /// </summary>
        /// <param name="thinClientValue">Returned thin client value that is to be converted</param>
        private static object ConvertTcToCoreModelObject(object thinClientValue)
        {
            // Used by the property value readers below to turn SDK results into core model
            // objects.
            return CaptureModelHelper.ConvertFromThinClientModel(thinClientValue);
        }

        private static void PopulateFieldIds(RuntimeFieldIdentityCollection fields, DocumentType docType)
        {
            // Flattens the fields of every group in group order. The query is lazy, so each
            // FirstOrDefault below walks the groups again.
            var docTypeFields = docType.FieldGroups.SelectMany(fieldGroup => fieldGroup.Fields, (fieldGroup, field) => field);

            // An empty collection is filled with every field of the document type, each carrying
            // its id and name.
            if (fields.Count == 0)
            {
                // Autopopulate field ids...
                docTypeFields.ToList().ForEach(x =>
                    {
                        fields.Add(new RuntimeFieldIdentity(x.Identity.Id)
                        {
                            Name = x.Name
                        });
                    }
                );

                return;
            }

            // If every identity already has an Id, the collection is left as is and those ids are
            // not checked against the document type. If at least one lacks an Id, every entry is
            // resolved: by name when its Id is empty, otherwise by Id.
            RuntimeFieldIdentity nullField = fields.FirstOrDefault(x => string.IsNullOrEmpty(x.Id));
            if (nullField != null) // we need only update ids
            {
                foreach (RuntimeFieldIdentity rtf in fields)
                {
                    RuntimeFieldIdentity tmpField = rtf;
                    CaptureField field = docTypeFields.FirstOrDefault(
                        x => string.IsNullOrEmpty(tmpField.Id) ? x.Name == tmpField.Name : x.Identity.Id == tmpField.Id);

                    if (field == null)
                    {
                        // The message names the field by its Name when one was given, otherwise by
                        // its Id.
                        throw ExceptionHandler.CreateUserExceptionWithErrorMessage(
                            ErrorCode.FIELD_ID_SPECIFIED_CANNOT_BE_FOUND,
                            null,
                            string.Format(
                                CultureInfo.CurrentCulture,
                                ErrorStringResources.SpecifiedFieldWithNameOrIdCannotBeFound,
                                string.IsNullOrEmpty(tmpField.Name) ? tmpField.Id : tmpField.Name));
                    }

                    // Both Id and Name are overwritten with the definition's values, so a
                    // name-only entry leaves with its id filled in.
                    tmpField.Id = field.Identity.Id;
                    tmpField.Name = field.Name;
                }
            }
        }

        /// <summary>
        /// Check that source document type equals to target document type.
        /// </summary>
        /// <param name="source">Source document type.</param>
        /// <param name="target">Target document type.</param>
        /// <returns>Returns true, if source equals target.</returns>
        private static bool CheckSourceDocumentTypeEqualsTargetDocumentType(DocumentTypeIdentity source, DocumentTypeIdentity target)
        {
            // Id, name and version must all be equal; a difference in version alone gives false.
            return source.Id == target.Id && source.Name == target.Name && source.Version == target.Version;
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "ok")]
        private static List<Galtarix.CEBPM.ThinClient.DocumentServices.PageData> GetPageDataInformationToCreateDocument(PageDataCollection pageDataList, string sessionId, bool decrementLicense = true)
        {
            // One SDK page is built for each input page, in the same order. Each created
            // MemoryStream is handed to the returned page and not disposed here, which is why
            // CA2000 is suppressed.
            var outPageData = new List<Galtarix.CEBPM.ThinClient.DocumentServices.PageData>();
            foreach (var pageData in pageDataList)
            {
                // The decrementLicense flag, true by default, is copied onto every page.
                var outPage = new Galtarix.CEBPM.ThinClient.DocumentServices.PageData
                              {
                                  DecrementImageVolumeForPages = decrementLicense
                              };
                var properties = new List<FieldIdentityValuePair>();
                // Pages without runtime fields still get an empty property list rather than null.
                if (pageData.RuntimeFields != null)
                {
                    foreach (var rtf in pageData.RuntimeFields)
                    {
                        // Each runtime field becomes an SDK identity of id, row and column, with
                        // its value converted to the SDK form.
                        var galtarixFieldIdentity = new Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity(rtf.Id, rtf.TableRow, rtf.TableColumn);
                        object value = ConvertValueToDocumentServicesValue(rtf.Value);
                        var runtimeFieldIdentityValuePair = new FieldIdentityValuePair(galtarixFieldIdentity, value, null);
                        properties.Add(runtimeFieldIdentityValuePair);
                    }
                }

                outPage.Properties = properties;
                outPage.MimeType = pageData.MimeType;
                outPage.OcrData = pageData.OCRData;
                // Pages with no data get no stream.
                if (pageData.Data != null)
                {
                    outPage.Stream = new MemoryStream(pageData.Data);
                }

                // Runs once the page is fully populated, using sessionId.
                DecryptImageIds(outPage, sessionId);

                outPageData.Add(outPage);
            }

            return outPageData;
        }

        /// <summary>
        /// Barcode, word and annotation collections are converted item by item into lists of the
        /// matching SDK types; annotations become sticky notes. Any other value, null included, is
        /// returned unchanged.
        /// </summary>
        private static object ConvertValueToDocumentServicesValue(object value)
        {
            if (value is BarcodeCollection barcode)
            {
                var docServicesBarcodes = new List<Galtarix.CEBPM.ThinClient.DocumentServices.Barcode>();
                barcode.ForEach(x => docServicesBarcodes.Add(x.ConvertToDocumentServicesBarcode()));
                return docServicesBarcodes;
            }

            if (value is WordCollection word)
            {
                var docServicesWords = new List<Galtarix.CEBPM.ThinClient.DocumentServices.Word>();
                word.ForEach(x => docServicesWords.Add(x.ConvertToDocumentServicesWord()));
                return docServicesWords;
            }

            if (value is CaptureAnnotationCollection annotation)
            {
                var docServicesAnnotations = new List<Galtarix.CEBPM.ThinClient.DocumentServices.StickyNote>();
                annotation.ForEach(x =>
                    {
                        docServicesAnnotations.Add(x.ConvertToDocumentServicesStickyNote());
                    }
                );
                return docServicesAnnotations;
            }

            return value;
        }

        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily", Justification = "Can be ignored")]
		private static DalsaTix.Core.Model.Capture.Validation.Validator GetFolderOrDocumentValidator(FieldValidatorCollection fieldValidators, ValidatorIdentity validatorIdentity)
        {
			// Validators are matched on identity id only; when none matches, null is returned.
			var foundValidator = fieldValidators.FirstOrDefault(v => v.Identity.Id == validatorIdentity.Id);
			if (foundValidator == null)
				return foundValidator;

            // The exact type check means subclasses of RegularExpressionValidator are returned as
            // they are. A regular expression validator is returned as a new instance holding its
            // error message, id, name, expressions, empty-field flag and uncertain-result flag;
            // every other validator is returned as the same instance.
            if (foundValidator.GetType() == typeof (RegularExpressionValidator))
                return new RegularExpressionValidator()
                       {
                           ErrorMessage = foundValidator.ErrorMessage,
                           Identity = new ValidatorIdentity()
                                      {
                                          Id = foundValidator.Identity.Id,
                                          Name = foundValidator.Identity.Name,
                                      },
                           Expressions = (foundValidator as RegularExpressionValidator).Expressions,
                           AllowEmptyField = (foundValidator as RegularExpressionValidator).AllowEmptyField,
                           CanValidationRuleMakeUncertainExtractionResultsValid =
                               foundValidator.CanValidationRuleMakeUncertainExtractionResultsValid
                       };

            return foundValidator;
        }

        private static CaptureField FindFieldInDocumentType(DocumentType documentType, string fieldName)
        {
            // Returns the first field, searching groups in order, whose name equals fieldName
            // exactly, or null when there is none.
            var foundField = (from fieldGroup in documentType.FieldGroups
                              from field in fieldGroup.Fields
                              where field.Name == fieldName
                              select field).FirstOrDefault();
            return foundField;
        }

        private static CaptureField FindFieldInFolderType(FolderType folderType, string fieldName)
        {
            // Same search as for document types, over the folder type's groups.
            var foundField = (from fieldGroup in folderType.FieldGroups
                              from field in fieldGroup.Fields
                              where field.Name == fieldName
                              select field).FirstOrDefault();
            return foundField;
        }

        /// <summary>
        /// Checks the runtime user has permissions for the field.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Ok")]
        private static bool CheckAccessForField(FieldGroupCollection fieldGroups, string fieldId, ResourceIdentity resource, ResourceSummaryCollection associatedResourceGroups)
        {
            // system fields to be ignored
            if (CaptureConfigurationConstants.IsSystemField(fieldId))
            {
                return true;
            }

            // Call to populate the associated resources
            var groups = associatedResourceGroups;
            // When no groups are supplied, or the collection is empty, the runtime groups
            // associated with the resource are read through ResourceReader.
            if (groups == null || groups.Count == 0)
            {
                groups = new ResourceReader().GetRuntimeAssociatedGroups(resource);
            }

            // Finds the first group containing a field with this id; groups whose Fields is null
            // are skipped.
            FieldGroup fieldGroup = fieldGroups.Find(
                delegate(FieldGroup x) { return x.Fields != null && x.Fields.Find(delegate(CaptureField y) { return y.Identity.Id == fieldId; }) != null; });

            if (fieldGroup != null)
            {
                // A direct listing of the resource in the group's ACL grants access before any
                // associated group is checked.
                if (fieldGroup.ResourceACL.Find(delegate(ResourceIdentity x) { return x.Id == resource.Id; }) != null)
                {
                    return true;
                }

                // Access is granted if any associated group appears in the ACL; if none does, the
                // method falls through to false.
                foreach (var associatedGroup in groups)
                {
                    ResourceSummary summary = associatedGroup;
                    if (fieldGroup.ResourceACL.Find(delegate(ResourceIdentity x) { return x.Id == summary.Identity.Id; }) != null)
                    {
                        return true;
                    }
                }
            }
            else
            {
                // An id not found in any group raises an exception instead of returning false.
                throw new System.Exception(string.Format(CultureInfo.CurrentCulture, ErrorStringResources.SpecifiedFieldWithNameOrIdCannotBeFound, fieldId));
            }

            return false;
        }

        private static bool IsSecurityCheckRequired(string sessionId, ResourceIdentity resourceIdentity, string fieldId)
        {
            // No check is needed for system fields, or for a system session whose resource is
            // null, has an empty id, or equals the fixed id compared without regard to case. Every
            // other case requires a check.
            if (CaptureConfigurationConstants.IsSystemField(fieldId) ||
                (SessionValidator.IsSystemSession(sessionId) && (resourceIdentity == null || string.IsNullOrEmpty(resourceIdentity.Id) ||
                                                                 string.Compare(resourceIdentity.Id, "7DF43CCDF24611D2804B00104B71BD10", StringComparison.OrdinalIgnoreCase) == 0)))
            {
                return false;
            }

            return true;
        }

        private static DocumentFieldValue InternalGetDocumentPropertyValue(CaptureObject captureObject,
                                                                           CommonInfo commonInfo,
                                                                           Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity galtarixFieldIdentity)
        {
            // A document services instance is opened for this one read and disposed before the
            // value is converted.
            var value = new DocumentFieldValue();

            using (ISdkService documentServices = GetSdkDocumentServices(commonInfo))
            {
                value.Value = documentServices.GetDocumentPropertyValue(captureObject.DocumentId,
                                                                               galtarixFieldIdentity);
            }

            // convert value to runtime field data wrapper
            value.Value = ConvertTcToCoreModelObject(value.Value);

            return value;
        }

        private static object[] InternalGetDocumentPropertyValues(CaptureObject captureObject,
                                                                  CommonInfo commonInfo,
                                                                  List<Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity> fields)
        {
            object[] values = null;

            // The service is disposed as soon as the values have been read.
            using (ISdkService documentServices = GetSdkDocumentServices(commonInfo))
            {
                values = documentServices.GetDocumentPropertyValues(captureObject.DocumentId, fields);
            }

            // A null result is returned as null; otherwise each element is converted into a new
            // array of the same length and order.
            if (values != null)
            {
                var tmp = new object[values.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    // Convert value to runtime field data wrapper
                    tmp[i] = ConvertTcToCoreModelObject(values[i]);
                }

                values = tmp;
            }

            return values;
        }
    }
}
