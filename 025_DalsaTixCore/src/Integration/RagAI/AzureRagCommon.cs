/*
 * Validates retrieval (RAG) search filters against a configured Azure AI Search index and turns
 * them into an Azure Search OData filter string. Callers pick between two failure styles: when
 * isFromChatControl is true, problems come back as a localized message string, and otherwise they
 * are thrown as user exceptions. An empty string means success. ValidateAIRagIndexFieldValues
 * rewrites each filter's IndexFieldValue in place into a typed or normalized form.
 * GetFilterExpression then reads those rewritten values, so value validation is expected to run
 * first.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration.RagAI;
using DalsaTix.Core.Model.Integration.RagAI.JsonClasses;

namespace DalsaTix.Core.Integration.RagAI
{
    public static partial class AzureRagCommon
    {
        /// <summary>
        /// Validate Index existence.
        /// </summary>
        /// <param name="integrationSettings"></param>
        /// <param name="indexName"></param>
        /// <returns></returns>
        public static bool ValidateAIRagIndex(AIRagIntegrationSettings integrationSettings, string indexName,
             bool throwException = true)
        {
            // The result can only be false when throwException is false, because a missing index
            // otherwise throws before the return.
            var validationResult = true;
            ArgumentValidator.ValidateForNotNull(nameof(integrationSettings), integrationSettings);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(indexName), indexName);
            // Index names are matched without regard to case by upper-casing both sides with the
            // invariant culture, so "Docs" matches a configured "DOCS".
            if (integrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.Indexes.
                 FindIndex(index => index.Name.ToUpperInvariant() == indexName.ToUpperInvariant()) == -1)
            {
                validationResult = false;
                if (throwException)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.RagSearchIndexDoesNotExist, null,indexName);
                }
            }
            return validationResult;
        }

        /// <summary>
        /// Validate search index field and filter field existence.
        /// </summary>
        /// <param name="integrationSettings"></param>
        /// <param name="indexName"></param>
        /// <param name="ragFilters"></param>
        /// <param name="isFromChatControl"></param>
        public static string ValidateAIRagIndexFields(AIRagIntegrationSettings integrationSettings,
            string indexName, RagFilterCollection ragFilters, bool isFromChatControl)
        {
            ArgumentValidator.ValidateForNotNull(nameof(integrationSettings), integrationSettings);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(indexName), indexName);
            ArgumentValidator.ValidateForNotNull(nameof(ragFilters), ragFilters);

            string validationMessage = string.Empty;
            // Unlike ValidateAIRagIndex, this lookup compares names exactly, so an index that
            // differs only in case counts as missing here.
            var currentIndex = integrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.Indexes.Find(i => i.Name == indexName);

            if (currentIndex != null)
            {
                // Check if all filter fields has a corresponding in Index.
                foreach (var ragFilter in ragFilters)
                {
                    // Field IDs are upper-cased once per filter so both checks below compare in
                    // upper case.
                    string fieldId = ragFilter.IndexFieldId.ToUpperInvariant();

                    // check if field is system field
                    // if yes, skip validation
                    if (!RagSearchIndexConstants.IsSystemField(fieldId)
                        && !currentIndex.IndexFields.Any(i => i.Id.ToUpperInvariant() == fieldId))
                    {
                        // In chat mode the first unknown field ends validation with its message,
                        // and any later filters are not examined.
                        if (isFromChatControl)
                        {
                            validationMessage = ErrorStrings.GetErrorString(ErrorCode.RagFieldNotExistsOnIndex, fieldId);
                            return validationMessage;
                        }
                        else
                            throw ExceptionHandler.CreateUserException(ErrorCode.RagFieldNotExistsOnIndex, null, fieldId);
                    }
                }
            }
            else
            {
                if (isFromChatControl)
                {
                    validationMessage = ErrorStrings.GetErrorString(ErrorCode.RagSearchIndexDoesNotExist, indexName);
                    return validationMessage;
                }
                else
                    throw ExceptionHandler.CreateUserException(ErrorCode.RagSearchIndexDoesNotExist, null, indexName);
            }

            // Get Index Schema from RAG Storage.
            var ragStorageAccessor = RagStorageAccessorFactory.CreateRagStorageAccessor(integrationSettings.RagConfigurationSettings.AIRagStorageType);
            RagSearchIndex ragSearchIndex = null;
            // The second check reads the index schema from the storage service itself. The
            // accessor is built for the configured storage type, so the fields the service reports
            // may differ from the locally configured ones.
            var ragSearchIndexJsonResponse = ragStorageAccessor.GetIndex(integrationSettings, indexName);

            // Only HTTP 200 is parsed. Any other status leaves ragSearchIndex null, so the schema
            // check below is skipped.
            if (ragSearchIndexJsonResponse.StatusCode == System.Net.HttpStatusCode.OK)
                ragSearchIndex = JsonConverter.ConvertFromJson<RagSearchIndex>(ragSearchIndexJsonResponse.ResponseText, false, false, false);
            else
            {
                // In chat mode the service error text is returned as it is, even when it is empty.
                // In other modes an exception is thrown only when that text is not blank, and
                // otherwise validation falls through and returns empty.
                if (isFromChatControl)
                    return ragSearchIndexJsonResponse.ErrorMessage;
                else if (!string.IsNullOrWhiteSpace(ragSearchIndexJsonResponse.ErrorMessage))
                    throw ExceptionHandler.CreateUserException(ragSearchIndexJsonResponse.ErrorMessage);
            }

            // Check if all filter fields has a corresponding field in rag index.
            if (ragSearchIndex != null && ragSearchIndex.Fields.Count > 0)
            {
                foreach (var ragFilter in ragFilters)
                {
                    // Service field names are compared with the upper-cased filter ID, so this
                    // check only matches schema names stored in upper case.
                    if (!ragSearchIndex.Fields.Any(i => i.Name == ragFilter.IndexFieldId.ToUpperInvariant()))
                    {
                        // The name shown to the user has the RAG field prefix removed by
                        // RemoveRagAIFieldPrefix, while the comparison above used the full ID.
                        string fieldId = RagSearchIndexConstants.RemoveRagAIFieldPrefix(ragFilter.IndexFieldId);

                        if (isFromChatControl)
                        {
                            validationMessage = ErrorStrings.GetErrorString(ErrorCode.RagFieldNotExistsOnIndex, fieldId);
                            return validationMessage;
                        }
                        else
                            throw ExceptionHandler.CreateUserException(ErrorCode.RagFieldNotExistsOnIndex, null, fieldId);
                    }
                }
            }

            // The string is still empty here, which callers read as success.
            return validationMessage;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Required")]
        public static string ValidateAIRagIndexFieldValues(AIRagIntegrationSettings integrationSettings,
            string indexName, RagFilterCollection ragFilters, bool isAddDoc, bool isFromChatControl)
        {
            ArgumentValidator.ValidateForNotNull(nameof(integrationSettings), integrationSettings);
            ArgumentValidator.ValidateStringForNotNullOrEmpty(nameof(indexName), indexName);
            ArgumentValidator.ValidateForNotNull(nameof(ragFilters), ragFilters);

            string validationMessage = string.Empty;
            // The pattern match requires the configured entry to be an AzureAISearchIndex. An
            // entry of another type, or no match by exact name, takes the index-does-not-exist
            // branch.
            if (integrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.Indexes.
                FirstOrDefault(i => i.Name == indexName) is AzureAISearchIndex index)
            {
                foreach (var ragFilter in ragFilters)
                {
                    string fieldId = ragFilter.IndexFieldId.ToUpperInvariant();

                    // Filters whose field ID ends in "_VECTORS" get no value check and no
                    // conversion.
                    if (fieldId.EndsWith("_VECTORS"))
                        continue;

                    var hasEnrichmentSettings = false;
                    // Enrichment counts as present only when a process or a custom service is set
                    // with a non-empty Id. An empty settings object does not count.
                    if (ragFilter.EnrichmentSettings is { } enrichmentSettings &&
                        ((enrichmentSettings.Process is not null
                        && !string.IsNullOrEmpty(enrichmentSettings.Process.Id))
                        ||
                        (enrichmentSettings.CustomService is not null
                        && !string.IsNullOrEmpty(enrichmentSettings.CustomService.Id))))
                    {
                        hasEnrichmentSettings = true;
                    }

                    // The value is checked for being set only when searching and when there is no
                    // enrichment. Equals and NotEquals are exempt, so a null value can still
                    // produce an "eq null" comparison. Any and AntiSearch fail only when the value
                    // is null. The other operators also fail on blank text, so a value of "   "
                    // with GreaterThan is rejected.
                    if (!isAddDoc
                        && !hasEnrichmentSettings
                        && ragFilter.IndexFieldOperator != IndexFieldOperatorType.Equals
                        && ragFilter.IndexFieldOperator != IndexFieldOperatorType.NotEquals
                        && (
                        (ragFilter.IndexFieldOperator == IndexFieldOperatorType.Any
                        || ragFilter.IndexFieldOperator == IndexFieldOperatorType.AntiSearch) ?
                        ragFilter.IndexFieldValue == null
                        : (ragFilter.IndexFieldValue == null || string.IsNullOrWhiteSpace(ragFilter.IndexFieldValue.ToString()))
                        ))
                    {
                        if (isFromChatControl)
                        {
                            validationMessage = ErrorStrings.GetErrorString(ErrorCode.RagIndexFieldValueNotSetOnField, ragFilter.IndexFieldId);
                            return validationMessage;
                        }
                        else
                            throw ExceptionHandler.CreateUserException(ErrorCode.RagIndexFieldValueNotSetOnField, null, ragFilter.IndexFieldId);
                    }

                    // A field not found among the configured index fields is treated as String.
                    // Its value is then only turned into text.
                    var indexField = index.IndexFields.FirstOrDefault(i => i.Id.ToUpperInvariant() == fieldId);
                    var indexFieldType = indexField?.Type ?? IndexFieldType.String;

                    // This throws even in chat mode, because a string collection cannot be added
                    // to a document without a value.
                    if (isAddDoc && indexFieldType == IndexFieldType.StringCollection && ragFilter.IndexFieldValue == null)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.RagIndexFieldValueNotSetOnField, null, ragFilter.IndexFieldId);
                    }

                    // A null value is not converted and stays null, which GetFilterExpression
                    // later writes as "null".
                    if (ragFilter.IndexFieldValue != null)
                    {
                        // System field values become strings first, and then the switch converts
                        // them again by the field's configured type.
                        if (RagSearchIndexConstants.IsSystemField(fieldId))
                            ragFilter.IndexFieldValue = ragFilter.IndexFieldValue.ToString();

                        // Conversion replaces IndexFieldValue with the parsed object, so callers
                        // see the converted value afterwards. A value that fails mid-way keeps
                        // whatever was last assigned before the failure.
                        try
                        {
                            switch (indexFieldType)
                            {
                                case IndexFieldType.String:
                                    ragFilter.IndexFieldValue = ragFilter.IndexFieldValue.ToString();
                                    break;
                                case IndexFieldType.Bool:
                                    ragFilter.IndexFieldValue = Boolean.Parse(ragFilter.IndexFieldValue.ToString());
                                    break;
                                case IndexFieldType.Int32:
                                    // Numbers are parsed with the invariant culture, so "1.5"
                                    // parses as a Double in every locale. Text like "99999999999"
                                    // overflows Int32, and that failure lands in the catch below.
                                    ragFilter.IndexFieldValue = Int32.Parse(ragFilter.IndexFieldValue.ToString(), CultureInfo.InvariantCulture);
                                    break;
                                case IndexFieldType.Int64:
                                    ragFilter.IndexFieldValue = Int64.Parse(ragFilter.IndexFieldValue.ToString(), CultureInfo.InvariantCulture);
                                    break;
                                case IndexFieldType.Double:
                                    ragFilter.IndexFieldValue = Double.Parse(ragFilter.IndexFieldValue.ToString(), CultureInfo.InvariantCulture);
                                    break;
                                case IndexFieldType.Date:
                                    // Values that are already a DateTime skip parsing. Every date
                                    // value then goes through DateHelper's conversion, so the
                                    // stored value is whatever that call returns.
                                    if (!(ragFilter.IndexFieldValue is DateTime))
                                        ragFilter.IndexFieldValue = DateTime.Parse(ragFilter.IndexFieldValue.ToString(), CultureInfo.InvariantCulture);
                                    ragFilter.IndexFieldValue = DateHelper.ConvertToISODateTimeFormat(ragFilter.IndexFieldValue);
                                    break;
                                // A string collection is normalized by
                                // HandleStringCollectionField, which writes a list when adding a
                                // document and a pipe-joined string when searching.
                                case IndexFieldType.StringCollection:
                                    HandleStringCollectionField(ragFilter, isAddDoc);
                                    break;
                            }
                        }
                        catch (System.Exception)
                        {
                            // Every failure during conversion is reported as the value-not-set
                            // error for that field. This includes format errors, overflow and a
                            // value that cannot be enumerated.
                            if (isFromChatControl)
                            {
                                validationMessage = ErrorStrings.GetErrorString(ErrorCode.RagIndexFieldValueNotSetOnField, ragFilter.IndexFieldId);
                                return validationMessage;
                            }
                            else
                                throw ExceptionHandler.CreateUserException(ErrorCode.RagIndexFieldValueNotSetOnField, null, ragFilter.IndexFieldId);
                        }
                    }
                }
            }
            else
            {
                // In this branch no filter is examined, because the index itself was not found.
                if (isFromChatControl)
                {
                    validationMessage = ErrorStrings.GetErrorString(ErrorCode.RagSearchIndexDoesNotExist, indexName);
                    return validationMessage;
                }
                else
                    throw ExceptionHandler.CreateUserException(ErrorCode.RagSearchIndexDoesNotExist, null, indexName);
            }

            return validationMessage;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase",
            Justification = "All bool values should be in lower case in azure search")]
        public static string GetFilterExpression(AzureAISearchIndex currentIndex, RagSearchSettings ragSearchSettings,
            bool isFromChatControl)
        {
            ArgumentValidator.ValidateForNotNull(nameof(currentIndex), currentIndex);
            ArgumentValidator.ValidateForNotNull(nameof(ragSearchSettings), ragSearchSettings);

            string filterExpression = string.Empty;
            // The counter holds how many filters have been written so far. The joiner check after
            // each filter compares against it.
            int i = 0;
            string fieldId = string.Empty;
            IndexFieldType fieldType = IndexFieldType.String;

            foreach (var rf in ragSearchSettings.RagFilters)
            {
                fieldId = rf.IndexFieldId.ToUpperInvariant();

                // Filters whose ID is "NONE" produce no text.
                if (fieldId == "NONE")
                    continue;

                var currentIndexField = currentIndex.IndexFields.FirstOrDefault(field => field.Id.ToUpperInvariant() == fieldId);
                // Fields missing from the index are formatted as strings, matching the default
                // used during value validation.
                fieldType = currentIndexField?.Type ?? IndexFieldType.String;

                object indexFieldValue = null;
                // In chat mode the filter value is passed through
                // SecureGlobalVariableAccessor.DecryptSecureSessionVariable before use. In other
                // modes it is used as stored.
                if (isFromChatControl)
                {
                    indexFieldValue = SecureGlobalVariableAccessor.DecryptSecureSessionVariable(rf.IndexFieldValue);
                }
                else
                {
                    indexFieldValue = rf.IndexFieldValue;
                }

                // The operator text is appended directly to the field ID. For example, Any on TAGS
                // gives "TAGS/any(t:t eq '{0}')", which is a format pattern rather than a finished
                // comparison.
                string indexFieldOperation = fieldId + GetIndexFieldOperatorSymbol(rf, indexFieldValue);

                if (indexFieldValue == null)
                {
                    // A null value gives, for example, "AGE eq null". For Any or AntiSearch this
                    // line is only reached after the operator lookup has already read the value.
                    filterExpression = filterExpression + indexFieldOperation + " null";
                }
                else
                {
                    switch (fieldType)
                    {
                        // String values are quoted with single quotes, and any embedded quotes are
                        // doubled by EscapeFilterValue.
                        case IndexFieldType.String:
                            filterExpression += string.Format(CultureInfo.InvariantCulture, "{0} '{1}'", indexFieldOperation, EscapeFilterValue(indexFieldValue.ToString()));
                            break;
                        case IndexFieldType.StringCollection:
                            // Here the operator text is itself the format pattern. For Any with
                            // "a|b" the result is "TAGS/any(k: search.in(k, 'a|b','|'))".
                            // Operators without a "{0}" placeholder drop the value.
                            filterExpression += string.Format(CultureInfo.InvariantCulture, indexFieldOperation, EscapeFilterValue(indexFieldValue.ToString()));
                            break;
                        case IndexFieldType.Bool:
                            // Bool values are lower-cased because the filter syntax expects "true"
                            // or "false" rather than the "True" or "False" that ToString yields.
                            string boolVal = (indexFieldValue.ToString()).ToLower(CultureInfo.InvariantCulture);
                            filterExpression = filterExpression + indexFieldOperation + " " + boolVal;
                            break;
                        default:
                            // Numbers and dates are written unquoted with the invariant culture.
                            // DateTime values arrive here as the ISO text made during value
                            // validation.
                            filterExpression += string.Format(CultureInfo.InvariantCulture, "{0} {1}", indexFieldOperation, indexFieldValue);
                            break;
                    }
                }
                // With three filters and the And operator, the output has the form "A ... and B
                // ... and C ...". The count in the check below is taken again on every pass.
                i++;
                // The joiner is added only between filters, so N filters get N-1 joiners. Filters
                // skipped as "NONE" are counted on neither side, so no joiner is left trailing.
                if (ragSearchSettings.RagFilters.Count(f => f.IndexFieldId.ToUpperInvariant() != "NONE") > i)
                {
                    filterExpression += (ragSearchSettings.FilterOperator == LogicalOperatorType.And ? " and " : " or ");
                }
            }

            return filterExpression;
        }

        private static string EscapeFilterValue(string input)
        {
            // Null and empty input are returned unchanged. Otherwise a value such as O'Hare
            // becomes O''Hare.
            if (string.IsNullOrEmpty(input))
                return input;

            // Double single quotes to escape them in string literals
            return input.Replace("'", "''");
        }

        #region Helper Methods
        private static string GetIndexFieldOperatorSymbol(RagFilter ragFilter, object indexFieldValue)
        {
            // The initial " eq " is also the result for any operator value that no case below
            // handles.
            string filterOperationSymbol = " eq ";
            switch (ragFilter.IndexFieldOperator)
            {
                case IndexFieldOperatorType.Equals:
                    filterOperationSymbol = " eq ";
                    break;
                case IndexFieldOperatorType.NotEquals:
                    filterOperationSymbol = " ne ";
                    break;
                case IndexFieldOperatorType.GreaterThan:
                    filterOperationSymbol = " gt ";
                    break;
                case IndexFieldOperatorType.GreaterThanOrEqual:
                    filterOperationSymbol = " ge ";
                    break;
                case IndexFieldOperatorType.LessThan:
                    filterOperationSymbol = " lt ";
                    break;
                case IndexFieldOperatorType.LessThanOrEqual:
                    filterOperationSymbol = " le ";
                    break;
                case IndexFieldOperatorType.AntiSearch:
                    // AntiSearch and Any read the value passed in, which GetFilterExpression may
                    // have decrypted. A null here throws NullReferenceException, since the value
                    // is null-checked only after this call.
                    if (indexFieldValue.ToString().Contains('|'))
                        filterOperationSymbol = "/all(k: not search.in(k, '{0}','|'))";
                    else
                        filterOperationSymbol = "/all(t:t ne '{0}')";
                    break;
                case IndexFieldOperatorType.Any:
                    // A value containing '|' uses search.in with '|' as the delimiter, so "a|b"
                    // matches either part. A value without '|' becomes a single equality test
                    // inside any().
                    if (indexFieldValue.ToString().Contains('|'))
                        filterOperationSymbol = "/any(k: search.in(k, '{0}','|'))";
                    else
                        filterOperationSymbol = "/any(t:t eq '{0}')";
                    break;
            }

            return filterOperationSymbol;
        }

        /// <summary>
        /// A string collection value is searched as "a|b" text and added to a document as a list of its parts.
        /// </summary>
        private static void HandleStringCollectionField(RagFilter ragFilter, bool isAddDoc)
        {
            // String input is split on '|', so "x|y" becomes ["x","y"]. Any other value is cast to
            // IEnumerable and each element is turned into text, with null elements kept as null. A
            // value that is neither throws InvalidCastException, which the caller's catch reports.
            string[] values = ragFilter.IndexFieldValue is string text ? text.Split('|')
                : ((System.Collections.IEnumerable)ragFilter.IndexFieldValue).Cast<object>().Select(value => value?.ToString()).ToArray();
            // Searching keeps the collection as one pipe-joined string, which is the form the Any
            // and AntiSearch operators test with '|'.
            ragFilter.IndexFieldValue = isAddDoc ? values.ToList() : string.Join("|", values);
        }
        #endregion
    }
}
