/*
 * Table edit operations for a capture session, plus a review-validation check for a single
 * document. Each table method takes its field identity, pending changes and row data as objects
 * whose ToString yields JSON, and parses them with Json.NET. It then opens a ScopedCaptureApi
 * whose ThinClientApi is shared by every call inside the using block. The order is: save the
 * caller's pending changes, run the table operation, then save the change container that operation
 * returns. The methods ending in 2 or 3, and CaptureTableAddPopulatedRows, also return
 * post-validation updates; the others return a newly constructed, unfilled
 * ValidationDataContainer.
 */
using System.Collections;
using System.Collections.Generic;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Core.Model.Capture;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using DalsaTix.Core.Model.Capture.Validation;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CommonInfo = DalsaTix.Core.Model.Capture.CommonInfo;
using FieldIdentity = Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity;
using FolderType = DalsaTix.Core.Model.Capture.FolderType;
using FolderValidationSummary = DalsaTix.Core.Model.Capture.Validation.FolderValidationSummary;

namespace DalsaTix.Core.Capture {
    public partial class CaptureRuntimeProcessor : CaptureProcessor {
        /// <summary>
        /// Inserts one table row at rowIndex and returns post-validation updates for document id.
        /// Only coreCommonInfo, changeContainer and fieldIdentity are null-checked;
        /// columnDefinitions may be null.
        /// </summary>
        public ValidationDataContainer CaptureTableInsertRow2(string sessionId, CommonInfo coreCommonInfo, ReportingData reportingData, object fieldIdentity, int rowIndex, string id, object changeContainer, object columnDefinitions) {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);
            ArgumentValidator.ValidateForNotNull("fieldIdentity", fieldIdentity);

            var output = new ValidationDataContainer();
            var commonInfo = PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true);
            using (ScopedCaptureApi scopedTc = ScopedCaptureApi.CreateOrAttachThinClientService(commonInfo, "CaptureTableInsertRow2")) {
                // Malformed JSON in fieldIdentity or changeContainer throws from Json.NET before
                // any change is saved.
                var fieldId = JsonConvert.DeserializeObject<FieldIdentity>(fieldIdentity.ToString());
                var changes = JsonConvert.DeserializeObject<ChangeContainer>(changeContainer.ToString());
                List<Galtarix.TaldeRo.DocumentServices.Api.Structures.ColumnDefinition> colDefs = null;

                // When columnDefinitions is null, colDefs stays null; when it is not an object[],
                // colDefs becomes an empty list instead. Each array element is parsed separately
                // from its ToString JSON.
                if (columnDefinitions != null) {
                    colDefs = new List<Galtarix.TaldeRo.DocumentServices.Api.Structures.ColumnDefinition>();
                    object[] defs = columnDefinitions as object[];
                    if (defs != null) {
                        foreach (var def in defs) {
                            colDefs.Add(JsonConvert.DeserializeObject<Galtarix.TaldeRo.DocumentServices.Api.Structures.ColumnDefinition>(def.ToString()));
                        }
                    }
                }

                // If there were changes from other fields that need to be applied, do that first
                SaveChanges(sessionId, coreCommonInfo, changeContainer, scopedTc.ThinClientApi);

                Galtarix.TaldeRo.DocumentServices.Api.Structures.DocumentSdkHandler handlerAfterChange = null;
                // A rowIndex of -1 builds no after-change handler, so the rules rebuild is skipped
                // for that insert. Otherwise the lambda passes the single inserted index, e.g.
                // rowIndex 3 gives new int[] { 3 } with the added flag set. The lambda captures
                // scopedTc, so it only works while the using block is open.
                if (rowIndex != -1) {
                    handlerAfterChange = new Galtarix.TaldeRo.DocumentServices.Api.Structures.DocumentSdkHandler {
                        AfterChangeHandler = doc => {
                            // Need to do this hack to force rules to be rebuilt
                            RebuildRulesCacheAfterRowAddRemove(doc, scopedTc.ThinClientApi, fieldId, new int[] { rowIndex }, true /*added*/);
                        }
                    };
                }


                var container = scopedTc.ThinClientApi.InsertTableRow(id, fieldId, rowIndex, null, true /*fireDocumentUpdates*/, handlerAfterChange, colDefs);
                // The container returned by the insert is saved through the same ThinClientApi, so
                // those edits are stored before the post-validation query runs.
                SaveChanges(sessionId, coreCommonInfo, container, scopedTc.ThinClientApi);
                // The updates are computed against the changes parsed at the start, not against
                // the container the insert returned.
                output = scopedTc.ThinClientApi.GetPostValidationUpdates(false, id, changes);

            }
            return output;
        }

        /// <summary>
        /// Inserts a row pre-filled from data, saves the results and returns the new, unfilled
        /// ValidationDataContainer; no post-validation updates are gathered here.
        /// </summary>
        public ValidationDataContainer CaptureTableInsertPopulatedRow(string sessionId, CommonInfo coreCommonInfo, ReportingData reportingData, string documentId, object fieldIdentity, object data, object changeContainer) {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);
            ArgumentValidator.ValidateForNotNull("fieldIdentity", fieldIdentity);
            ArgumentValidator.ValidateForNotNull("data", data);

            var output = new ValidationDataContainer();

            var commonInfo = PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true);
            using (ScopedCaptureApi scopedTc = ScopedCaptureApi.CreateOrAttachThinClientService(commonInfo, "CaptureTableInsertPopulatedRow")) {
                var fieldId = JsonConvert.DeserializeObject<FieldIdentity>(fieldIdentity.ToString());
                // data must be a JSON object; its property names become the dictionary keys handed
                // to InsertTableRow.
                var dict = JsonConvert.DeserializeObject<Dictionary<string, object>>(data.ToString());

                SaveChanges(sessionId, coreCommonInfo, changeContainer, scopedTc.ThinClientApi);

                // The row index is -1, no handler is given, and false goes where
                // CaptureTableInsertRow2 passes true for fireDocumentUpdates.
                var container = scopedTc.ThinClientApi.InsertTableRow(documentId, fieldId, -1, dict, false, null);
                SaveChanges(sessionId, coreCommonInfo, container, scopedTc.ThinClientApi);
            }

            return output;
        }

        /// <summary>
        /// Same insert as CaptureTableInsertPopulatedRow, but it also returns post-validation
        /// updates for documentId.
        /// </summary>
        public ValidationDataContainer CaptureTableInsertPopulatedRow2(string sessionId, CommonInfo coreCommonInfo, ReportingData reportingData, string documentId, object fieldIdentity, object data, object changeContainer) {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);
            ArgumentValidator.ValidateForNotNull("fieldIdentity", fieldIdentity);
            ArgumentValidator.ValidateForNotNull("data", data);

            var output = new ValidationDataContainer();

            var commonInfo = PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true);
            using (ScopedCaptureApi scopedTc = ScopedCaptureApi.CreateOrAttachThinClientService(commonInfo, "CaptureTableInsertPopulatedRow2")) {
                var fieldId = JsonConvert.DeserializeObject<FieldIdentity>(fieldIdentity.ToString());
                var dict = JsonConvert.DeserializeObject<Dictionary<string, object>>(data.ToString());
                // changes is kept only for the final GetPostValidationUpdates call; SaveChanges
                // still receives the raw changeContainer object.
                var changes = JsonConvert.DeserializeObject<ChangeContainer>(changeContainer.ToString());

                SaveChanges(sessionId, coreCommonInfo, changeContainer, scopedTc.ThinClientApi);

                var container = scopedTc.ThinClientApi.InsertTableRow(documentId, fieldId, -1, dict, false, null);
                SaveChanges(sessionId, coreCommonInfo, container, scopedTc.ThinClientApi);
                output = scopedTc.ThinClientApi.GetPostValidationUpdates(false, documentId, changes);
            }

            return output;
        }

        /// <summary>
        /// Appends or replaces table rows from a column-name list and a grid of values, then
        /// returns post-validation updates.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "reportingData", Justification = "This is required for method signature")]
        public ValidationDataContainer CaptureTableAddPopulatedRows(string sessionId, CommonInfo coreCommonInfo, ReportingData reportingData, string documentId, object fieldIdentity, object data, bool replace, object changeContainer) {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);
            ArgumentValidator.ValidateForNotNull("fieldIdentity", fieldIdentity);
            ArgumentValidator.ValidateForNotNull("data", data);

            var output = new ValidationDataContainer();

            var commonInfo = PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true);
            using (ScopedCaptureApi scopedTc = ScopedCaptureApi.CreateOrAttachThinClientService(commonInfo, "CaptureTableAddPopulatedRows")) {
                var fieldId = JsonConvert.DeserializeObject<FieldIdentity>(fieldIdentity.ToString());
                var changes = JsonConvert.DeserializeObject<ChangeContainer>(changeContainer.ToString());
                // data is expected to look like {"fieldNames":["A","B"],"values":[[1,2],[3,4]]},
                // which gives flds ["A","B"] and two rows [1,2] and [3,4]. If either property is
                // missing, the JArray is null and the Count access below throws.
                dynamic d = JsonConvert.DeserializeObject(data.ToString());
                JArray fieldNames = d.fieldNames;
                JArray values = d.values;

                List<string> flds = new List<string>();
                List<IList<object>> rows = new List<IList<object>>();
                // Each name is cast from its JToken to string, and the list keeps the order of the
                // JSON array.
                for (int i = 0; i < fieldNames.Count; i++) {
                    flds.Add((string)fieldNames[i]);
                }

                // Row cells are added as the JToken objects themselves, not converted to CLR
                // values. Row lengths are not checked against the number of field names.
                for (int i = 0; i < values.Count; i++) {
                    JArray align = d.values[i];
                    List<object> row = new List<object>();
                    for (int j = 0; j < align.Count; j++) {
                        row.Add(align[j]);
                    }
                    rows.Add(row);

                }

                var api = scopedTc.ThinClientApi;
                SaveChanges(sessionId, coreCommonInfo, changeContainer, api);
                // replace is inverted before the call, so replace == false passes true.
                var container = api.AddPopulatedTableRows(documentId, fieldId, flds, rows, !replace);
                SaveChanges(sessionId, coreCommonInfo, container, api);
                output = api.GetPostValidationUpdates(false, documentId, changes);
            }

            return output;
        }
        /// <summary>
        /// Delegates to DeleteTableRow with false as the last argument; reportingData is not
        /// forwarded.
        /// </summary>
        public ValidationDataContainer CaptureTableDeleteRow(string sessionId, CommonInfo coreCommonInfo, ReportingData reportingData, object fieldIdentity, string id, object rows, object changeContainer) {
            return DeleteTableRow(sessionId, coreCommonInfo, fieldIdentity, id, rows, changeContainer, false);
        }

        /// <summary>
        /// The same as CaptureTableDeleteRow except that it passes true as the last argument to
        /// DeleteTableRow.
        /// </summary>
        public ValidationDataContainer CaptureTableDeleteRow2(string sessionId, CommonInfo coreCommonInfo, ReportingData reportingData, object fieldIdentity, string id, object rows, object changeContainer) {
            return DeleteTableRow(sessionId, coreCommonInfo, fieldIdentity, id, rows, changeContainer, true);
        }

        /// <summary>
        /// Runs interpolation from rowIndex with -1 as the end row and saves the results, but
        /// returns the new, unfilled container without post-validation updates.
        /// </summary>
        public ValidationDataContainer CaptureTableInterpolate(string sessionId, CommonInfo coreCommonInfo, ReportingData reportingData, object fieldIdentity, int rowIndex, string id, object changeContainer) {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);
            ArgumentValidator.ValidateForNotNull("fieldIdentity", fieldIdentity);

            var output = new ValidationDataContainer();

            var commonInfo = PopulateCommonInfo(sessionId, coreCommonInfo, reportingData, true);
            using (ScopedCaptureApi scopedTc = ScopedCaptureApi.CreateOrAttachThinClientService(commonInfo, "CaptureTableInterpolate")) {
                var fieldId = JsonConvert.DeserializeObject<FieldIdentity>(fieldIdentity.ToString());

                SaveChanges(sessionId, coreCommonInfo, changeContainer, scopedTc.ThinClientApi);

                // The after-change handler comes from GetDocumentSdkHandlerForTableInterpolation,
                // built for rowIndex and this field inside the current scope.
                var handlerAfterChange = GetDocumentSdkHandlerForTableInterpolation(rowIndex, fieldId, scopedTc);

                var container = scopedTc.ThinClientApi.Interpolate(id, fieldId, rowIndex, -1, handlerAfterChange);
                SaveChanges(sessionId, coreCommonInfo, container, scopedTc.ThinClientApi);
            }

            return output;
        }

        public ValidationDataContainer CaptureTableInterpolate2(string sessionId, CommonInfo coreCommonInfo, ReportingData reportingData, object fieldIdentity, int rowIndex, string id, object changeContainer) {
            // Forwards to CaptureTableInterpolate3 with -1 as endRow, which matches the end row
            // CaptureTableInterpolate uses. reportingData is dropped along the way.
            return CaptureTableInterpolate3(sessionId, coreCommonInfo, fieldIdentity, rowIndex, -1, id, changeContainer);
        }

        public ValidationDataContainer CaptureTableInterpolate3(string sessionId, CommonInfo coreCommonInfo, object fieldIdentity, int rowIndex, int endRow, string id, object changeContainer) {
            ArgumentValidator.ValidateForNotNull("coreCommonInfo", coreCommonInfo);
            ArgumentValidator.ValidateForNotNull("changeContainer", changeContainer);
            ArgumentValidator.ValidateForNotNull("fieldIdentity", fieldIdentity);

            var output = new ValidationDataContainer();

            // reportingData is passed as null here because this overload has no such parameter.
            var commonInfo = PopulateCommonInfo(sessionId, coreCommonInfo, null, true);
            using (ScopedCaptureApi scopedTc = ScopedCaptureApi.CreateOrAttachThinClientService(commonInfo, "CaptureTableInterpolate3")) {
                var fieldId = JsonConvert.DeserializeObject<FieldIdentity>(fieldIdentity.ToString());
                var changes = JsonConvert.DeserializeObject<ChangeContainer>(changeContainer.ToString());

                SaveChanges(sessionId, coreCommonInfo, changeContainer, scopedTc.ThinClientApi);

                var handlerAfterChange = GetDocumentSdkHandlerForTableInterpolation(rowIndex, fieldId, scopedTc);

                // Unlike CaptureTableInterpolate, the caller-supplied endRow reaches Interpolate,
                // and post-validation updates are returned afterwards.
                var container = scopedTc.ThinClientApi.Interpolate(id, fieldId, rowIndex, endRow, handlerAfterChange);
                SaveChanges(sessionId, coreCommonInfo, container, scopedTc.ThinClientApi);
                output = scopedTc.ThinClientApi.GetPostValidationUpdates(false, id, changes);
            }

            return output;
        }

        /// <summary>
        /// Runs document-type validation for review and records the outcome on the document through
        /// the SDK service built from tc. sessionId and documentId must be non-empty; tc is not
        /// checked here.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "tc", Justification = "tc stands for ThinClient")]
        public ReviewValidationResult ValidateDocumentForReview(string sessionId, string documentId, Galtarix.TaldeRo.DocumentServices.Api.IThinClientService tc) {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("sessionId", sessionId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

            ReviewValidationResult result = new ReviewValidationResult();

            var sdk = Galtarix.TaldeRo.DocumentServices.Api.DocumentServicesFactory.GetSdkDocumentService(tc);
            // The summary is read once and wrapped into a new DocumentValidationSummary twice
            // below, once for the helper and once for Validate.
            var summary = sdk.GetDocumentValidationSummary(documentId, false);

            // A force-valid document skips validation entirely and gets back the default
            // ReviewValidationResult, with no review state written.
            if (!summary.ReviewForceValid) {
                // An unconfident classification also returns the default result early, without
                // setting the document valid or invalid.
                if (summary.ClassificationUnconfident) {
                    return result;
                }

                //create a capture validation helper and get the document type for this document
                CaptureValidationHelper captureValidationHelper = new CaptureValidationHelper(sdk, documentId, false, (FolderType)null, (DocumentType)null, (FolderValidationSummary)null, new DalsaTix.Core.Model.Capture.Validation.DocumentValidationSummary(summary), false, false);

                // Only the fields used by document and folder validators are collected and passed
                // to Validate.
                RuntimeFieldCollection usedFields = captureValidationHelper.GetFieldsBeingUsedByDocFolValidators();

                result = captureValidationHelper.DocumentType.Validate(new DalsaTix.Core.Model.Capture.Validation.DocumentValidationSummary(summary), usedFields);

                // Exactly one of the two SDK calls runs; the invalid path also stores the result's
                // ErrorDescription on the document.
                if (result.ReviewValid) {
                    sdk.SetDocumentAsReviewValid(documentId);
                } else {
                    sdk.SetDocumentAsReviewInvalid(documentId, result.ErrorDescription);
                }
            }

            return result;
        }
    }
}
