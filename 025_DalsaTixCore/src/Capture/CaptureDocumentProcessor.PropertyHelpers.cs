/*
 * Reads document, folder, page and field data through a document service handle and turns it into
 * the core capture model. Document and folder property reads go through CaptureDocumentCache,
 * keyed by the calling method's name and the object id. Their loaders call GetDocumentServiceData,
 * which either reuses a cached service from GetCachedSdkService when the current capture context
 * has an activity cache id, or opens and disposes a temporary one. Other helpers turn positional
 * page arrays into PageSummary objects, build fuzzy search queries, merge validation data into
 * per-field and per-table results, rebuild runtime tables from loose cells, and package page
 * images for adding. Every member is static and keeps nothing between calls except what
 * CaptureDocumentCache holds.
 */
namespace DalsaTix.Core.Capture
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Caching;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Core.Integration;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Formatting;
    using DalsaTix.Core.Model.Capture.Validation;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Forms.Events;
    using DalsaTix.Core.Model.Scripting;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Scripting;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.Users;
    using DalsaTix.Integration.Common;
    using Microsoft.Data.SqlClient;
    using TSMS.Interface.Client;
    using TSMS.Interface.Common;
    using DalsaTix.Common.CaptureContext;
    using FolderType = DalsaTix.Core.Model.Capture.FolderType;
    using Galtarix.TaldeRo.DocumentServices.Api;
    using Galtarix.CEBPM.ThinClient.DocumentServices;
    using System.Text.RegularExpressions;
    using FieldIdentity = Galtarix.CEBPM.ThinClient.DocumentServices.FieldIdentity;
    using CommonInfo = Galtarix.CEBPM.ThinClient.DocumentServices.CommonInfo;
    using PropertyData = Galtarix.CEBPM.ThinClient.DocumentServices.PropertyData;
    using DocumentDataInput = Galtarix.CEBPM.ThinClient.DocumentServices.DocumentDataInput;
    using ActivityType = Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType;
    using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
    using PageData = Galtarix.CEBPM.ThinClient.DocumentServices.PageData;
    using FieldProperties = Galtarix.CEBPM.ThinClient.DocumentServices.FieldProperties;
    using TableField = DalsaTix.Core.Model.Capture.TableField;

    /// <summary>
    /// Provides interface functionality that is needed by the capture 
    /// document service
    /// </summary>
    public partial class CaptureDocumentProcessor : CaptureProcessor
    {
        /// <summary>
        /// Gets the field property.
        /// </summary>
        /// <param name="commonInfo">The common info.</param>
        /// <param name="captureObject">The capture object.</param>
        /// <param name="isFolder">if set to <c>true</c> [is folder].</param>
        /// <param name="fieldIdentity">The field identity.</param>
        /// <param name="fieldProperty">The field property.</param>
        /// <returns></returns>
        private static object InternalGetFieldPropertyValue(CommonInfo commonInfo, CaptureObject captureObject, bool isFolder, FieldIdentity fieldIdentity, FieldIdentity fieldProperty)
        {
            // Stays null when the service returns no entry or an entry with no properties, so
            // callers must accept a null result.
            object result = null;

            // A fresh service handle is opened for this one lookup and disposed when the using
            // block ends, whatever branch is taken.
            using (var ds = GetSdkDocumentServices(commonInfo))
            {
                // The request names one field and asks for one property of it; the pair carries a
                // null value because only the property identity matters for the lookup.
                var tcFieldProp = new FieldProperties
                {
                    FieldIdentity = fieldIdentity,
                    Properties = new FieldIdentitySystemPropertyPair[]
                    {
                            new FieldIdentitySystemPropertyPair(fieldProperty, null)
                    }
                };

                FieldProperties ret = tcFieldProp;
                // Folder fields are looked up by the capture object's FolderId and document fields
                // by its DocumentId, so the flag must match which id is populated.
                if (isFolder)
                {
                    ret = ds.GetFolderFieldProperties(captureObject.FolderId, new[]
                    {
                        tcFieldProp
                    }).FirstOrDefault();

                }
                else
                {
                    ret = ds.GetDocumentFieldProperties(captureObject.DocumentId, new[]
                    {
                        tcFieldProp
                    }).FirstOrDefault();
                }

                // Only the first property of the first returned entry is used, matching the single
                // property requested above.
                if (ret != null && ret.Properties.Any())
                {
                    result = ConvertTcToCoreModelObject(ret.Properties.First().Value);
                }
            }

            return ConvertTcToCoreModelObject(result); // this will convert the class of type object[] to ValidationProperty[]
        }

        /// <summary>
        /// Gets the page summary.
        /// </summary>
        /// <param name="pageValues">The page values.</param>
        /// <returns></returns>
        private static PageSummary InternalGetPageSummary(object[] pageValues)
        {
            // Guards only against a null array; a shorter array than ten entries still throws
            // IndexOutOfRangeException below.
            ArgumentValidator.ValidateForNotNull("pageValues", pageValues);

            // Values are read strictly by position, so the producer must keep this exact order of
            // index, sheet id, side, rotation, barcodes, resolutions, mime type, height and width.
            // The Convert calls turn null entries into zero, false or an empty string, but the two
            // float casts are unboxing casts. They throw on null and on any boxed type other than
            // float, for example a boxed double.
            var pageSummary = new PageSummary
            {
                Index = Convert.ToInt32(pageValues[0], CultureInfo.InvariantCulture),
                SheetId = Convert.ToString(pageValues[1], CultureInfo.InvariantCulture),
                IsFront = Convert.ToBoolean(pageValues[2], CultureInfo.InvariantCulture),
                RotationType = Convert.ToInt16(pageValues[3], CultureInfo.InvariantCulture),
                Barcodes = CaptureModelHelper.GetBarcodes(pageValues[4]),
                VerticalResolution = (float)pageValues[5],
                HorizontalResolution = (float)pageValues[6],
                MimeType = Convert.ToString(pageValues[7], CultureInfo.InvariantCulture),
                Height = Convert.ToInt32(pageValues[8], CultureInfo.InvariantCulture),
                Width = Convert.ToInt32(pageValues[9], CultureInfo.InvariantCulture),
            };

            return pageSummary;
        }

        /// <summary>Internals the get field identities.</summary>
        /// <returns>A <see cref="List{FieldIdentity}"/>.</returns>
        private static List<FieldIdentity> InternalGetFieldIdentities()
        {
            // Returns the same ten identities, each built with -1 for both numeric arguments, in a
            // new list on every call so callers may change it freely. Several of these ids are the
            // same strings used as page properties in InternalAddPages.
            return new List<FieldIdentity>
            {
                new FieldIdentity("57958466808145E0BD47603B0606B0E4", -1, -1),
                new FieldIdentity("9290D05F7D0F4F2786DA3DE0BBCBF891", -1, -1),
                new FieldIdentity("01FBA6D5EE40411FA435644376D8C316", -1, -1),
                new FieldIdentity("D4E9F5534C484840A56CC20F0730AA92", -1, -1),
                new FieldIdentity("C7091EE3F1764D9B830A2DCCDDE3BC66", -1, -1),
                new FieldIdentity("D101F18AF1FC4E848E0F08B8384066DC", -1, -1),
                new FieldIdentity("05D0FE805F6A4D53A7538816084C2A9E", -1, -1),
                new FieldIdentity("EDDA201B9E9C46BD8121F24B2E72A1CE", -1, -1),
                new FieldIdentity("0D5434EA13E643D19E84881202A74271", -1, -1),
                new FieldIdentity("57491C9612194E639DBF85ECD794ECB2", -1, -1),
            };
        }

        /// <summary>
        /// Set the Formatter property on the FieldFormatter.  Currently this isn't being set on Capture Web.asmx methods
        /// because it is quite heavy to diff retrieve and store the formatter.  This method needs to be called
        /// by Capture Web.asmx methods that are doing persistence to the databases so that the formatter is retained
        /// however it should be called as a last resort (i.e. after the formatter definitely should have been there)
        /// so the heavy handed retrieval only occurs when it is really needed.
        /// </summary>
        private static void PopulateFieldFormatterFromIdentityDetails(FieldFormatter fieldFormatter)
        {
            // Does nothing when the formatter is already present or when there is no identity to
            // look it up by, so repeated calls cost only this check.
            if (fieldFormatter.Identity != null && fieldFormatter.Formatter == null)
            {
                // A new ServerReader is created per call, so each lookup that gets this far
                // reaches the server.
                ServerReader serverReader = new ServerReader();
                FieldFormatter serverFieldFormatter = serverReader.GetFieldFormatter(fieldFormatter.Identity);
                if (serverFieldFormatter != null)
                {
                    fieldFormatter.Formatter = serverFieldFormatter.Formatter;
                }
                else
                {
                    // An identity that the server cannot resolve is treated as a user error rather
                    // than leaving the formatter empty.
                    throw ExceptionHandler.CreateUserException(ErrorCode.FieldFormatterIdentityIsInvalid, null);
                }
            }
        }

        /// <summary>Gets the search query for remote fuzzy database.</summary>
        /// <param name="databaseName">The name of the database.</param>
        /// <param name="clientProxy">The client proxy.</param>
        /// <param name="query">The query.</param>
        /// <returns>A <see cref="TSMS.Interface.Client.SearchQuery"/>.</returns>
        private static TSMS.Interface.Client.SearchQuery GetSearchQueryForRemoteFuzzyDatabase(string databaseName, ClientProxy clientProxy, DalsaTix.Core.Model.Forms.Events.SearchQuery query)
        {
            // The remote database's own settings drive how the search words are split and cleaned,
            // so the same query text can yield different words for different databases.
            var databaseProperties = clientProxy.GetDatabaseProperties(databaseName);
            var substitutionPairs = new List<Model.Forms.Events.SubstitutionPair>();
            // This relies on SubstitutionPairs being a List, since ForEach is a List method; each
            // pair is copied into the core model type.
            databaseProperties.SubstitutionPairs.ForEach(
                item => substitutionPairs.Add(new Model.Forms.Events.SubstitutionPair(item.SearchText, item.ReplaceText)));
            var fuzzyDatabase = new Model.Forms.Events.FuzzyDatabase
            {
                DelimiterCharacters = databaseProperties.FieldDelimiter,
                SubfieldDelimiterCharacters = databaseProperties.SubFieldDelimiter,
                IgnoreCase = databaseProperties.IgnoreCase,
                RemovedCharacters = databaseProperties.IgnoreCharacters,
                SubstitutionPairs = substitutionPairs
            };

            // Build the search words
            var fuzzyDatabaseHelper = new FuzzySearchStringHelper();
            // UpdateSearchWords works on the query object, and the words are then read back from
            // query.SearchWords.
            fuzzyDatabaseHelper.UpdateSearchWords(fuzzyDatabase, query);
            var searchWords = query.SearchWords;

            // Convert.ToUInt32 throws OverflowException if NumberOfRowsToReturn is negative. The
            // fixed options ask for boolean phrase, fuzzy matching with a 0.01 minimum threshold,
            // the cached map and high priority.
            var searchQuery = new TSMS.Interface.Client.SearchQuery
            {
                SearchMode = SearchMode.BooleanPhrase,
                MaximumResults = Convert.ToUInt32(query.NumberOfRowsToReturn),
                MinimumThreshold = 0.01,
                MatchingType = MatchingType.Fuzzy,
                MapType = SearchMap.Cache,
                HighPriorityRequest = true,
            };

            // Blank or whitespace-only words are skipped, so a query whose words are all blank
            // adds no words at all.
            foreach (var word in searchWords)
            {
                if (!string.IsNullOrWhiteSpace(word))
                {
                    searchQuery.AddWord(word);
                }
            }

            // With no filters on the query, FilteringItems is left untouched. Otherwise it is
            // replaced with a new list sized to the filter count.
            if (query.FuzzySearchFilters != null)
            {
                searchQuery.FilteringItems = new List<FilterItem>(query.FuzzySearchFilters.Count);
                foreach (var filterItem in query.FuzzySearchFilters)
                {
                    // A filter is copied only if both its field name and its text are non-blank.
                    // For example, three filters where one has an empty text give a list of two
                    // items.
                    if (!string.IsNullOrWhiteSpace(filterItem.FieldName)
                        && !string.IsNullOrWhiteSpace(filterItem.FilterText))
                    {
                        var item = new FilterItem
                        {
                            FieldName = filterItem.FieldName,
                            FilterText = filterItem.FilterText,
                        };
                        searchQuery.FilteringItems.Add(item);
                    }
                }
            }

            return searchQuery;
        }

        /// <summary>Gets the type of the document.</summary>
        /// <param name="captureObject">The capture object.</param>
        /// <param name="commonInfo">The common information.</param>
        /// <returns>A <see cref="DocumentType"/>.</returns>
        private static DocumentType GetDocumentType(CaptureObject captureObject, CommonInfo commonInfo)
        {
            // The two identities are looked up together, and the first and second returned values
            // are used as the type id and version.
            var fieldIdentities = new List<FieldIdentity>
            {
                    new FieldIdentity
                    {
                            FieldId = "9573A20A21AB4B3CB21137F139966C72"
                    },
                    new FieldIdentity
                    {
                            FieldId = "5EDE5526336A438C9B1B521BC603F57D"
                    }
            };
            // The first value is cast to string and the second to double. A value of another boxed
            // type throws InvalidCastException, and fewer than two values throws an index error.
            var values = InternalGetDocumentPropertyValues(captureObject, commonInfo, fieldIdentities);

            var dictonary = new CaptureConfigurationReader();
            // The document type definition is read from configuration using the id and version
            // pair, so a document keeps the version it was created with.
            var documentType = dictonary.GetDocumentType(new DocumentTypeIdentity
            {
                Id = (string)values[0],
                Version = (double)values[1]
            });

            return documentType;
        }

        /// <summary>Gets the field validation results from field validation result2.</summary>
        /// <param name="fieldValidationDataItems">The field validation data items.</param>
        /// <param name="captureFields">The capture fields.</param>
        /// <returns>A list of <see cref="FieldValidationResult2Collection"/>.</returns>
        private static FieldValidationResult2Collection GetFieldValidationResult2CollectionFromFieldValidationData(List<FieldValidationDataItem> fieldValidationDataItems, IEnumerable<CaptureField> captureFields)
        {
            // Non-table fields are added first, then one combined result per table, in the order
            // the tables first appear among the cells.
            var fieldValidationResult2 = new FieldValidationResult2Collection();

            // Each item that is not a table cell maps to one result. First throws
            // InvalidOperationException if no capture field has the item's field id.
            foreach (var fieldValidationDataItem in fieldValidationDataItems.Where(x => !x.FieldIdentity.IsTableCell()))
            {
                var fieldValidationResult = new FieldValidationResult2(fieldValidationDataItem.FieldIdentity.FieldId)
                {
                    FieldName = captureFields.First(x => x.Identity.Id == fieldValidationDataItem.FieldIdentity.FieldId).Name,
                    IsValid = fieldValidationDataItem.IsValid,
                    ErrorMessage = fieldValidationDataItem.ErrorDescription,
                    FormattedValue = fieldValidationDataItem.FieldTextValue
                };

                fieldValidationResult2.Add(fieldValidationResult);
            }

            // Process Table cell fields
            foreach (var cellResultsGroupedByTable in fieldValidationDataItems.Where(x => x.FieldIdentity.IsTableCell()).GroupBy(x => x.FieldIdentity.FieldId))
            {
                // Cells are grouped by FieldId, which here is the id of the owning table, so the
                // table definition is found by that id among the table-type fields.
                var tableField = captureFields.First(x => x.FieldType == CaptureFieldType.Table && x.Identity.Id == cellResultsGroupedByTable.Key) as TableField;
                var tableFieldValidationResult = new FieldValidationResult2(cellResultsGroupedByTable.Key)
                {
                    FieldName = tableField.Name
                };
                // The table counts as valid only when none of its cells is invalid. For example,
                // cells valid, invalid, valid give IsValid false, with the error message taken
                // from the second cell.
                tableFieldValidationResult.IsValid = cellResultsGroupedByTable.FirstOrDefault(x => !x.IsValid) == null;
                tableFieldValidationResult.ErrorMessage = tableFieldValidationResult.IsValid ? string.Empty : cellResultsGroupedByTable.First(x => !x.IsValid).ErrorDescription;
                tableFieldValidationResult.TableCellValidationResults = new TableCellValidationResultCollection();
                // Each cell keeps its own result. Its TableColumn is used as an index into the
                // table's FieldColumns to get the column id and name, so an out-of-range column
                // index throws.
                foreach (var fieldValidationDataItem in cellResultsGroupedByTable)
                {
                    tableFieldValidationResult.TableCellValidationResults.Add(new TableCellValidationResult()
                    {
                        IsValid = fieldValidationDataItem.IsValid,
                        ErrorMessage = fieldValidationDataItem.ErrorDescription,
                        FormattedValue = fieldValidationDataItem.FieldTextValue,
                        Row = fieldValidationDataItem.FieldIdentity.TableRow,
                        ColumnId = tableField.FieldColumns[fieldValidationDataItem.FieldIdentity.TableColumn].Identity.Id,
                        ColumnName = tableField.FieldColumns[fieldValidationDataItem.FieldIdentity.TableColumn].Name,
                    });
                }

                fieldValidationResult2.Add(tableFieldValidationResult);
            }

            return fieldValidationResult2;
        }

        /// <summary>
        /// Generate a RuntimeTableField object containing rows based on a collection of RuntimeTableCell2 objects
        /// The intention is to provide a method where legacy cell info with row/column indexes is converted to
        /// RuntimeTableCell objects that store the table data by row IDs and column IDs
        /// </summary>
        /// <param name="tableField">The table definition for the runtime table</param>
        /// <param name="runtimeTableCells">The runtime table cell values </param>
        /// <returns></returns>
        private static RuntimeTableField GetRuntimeTableFieldForRuntimeTableCell2Collection(TableField tableField, RuntimeTableCell2Collection runtimeTableCells)
        {
            // Rows and ChangedCells start as empty collections, and ChangedCells is never filled
            // here, so callers always get non-null collections.
            RuntimeTableField runtimeTable = new RuntimeTableField();
            runtimeTable.Rows = new RuntimeTableRowCollection();
            runtimeTable.ChangedCells = new RuntimeTableCellCollection();

            // A null cell collection yields a table with no rows rather than an error.
            if (runtimeTableCells == null)
                return runtimeTable;

            // One output row is made per distinct Row value among the cells, in order of first
            // appearance, and the Row value becomes the row's Id.
            foreach (var runtimeTableCellsByRow in runtimeTableCells.GroupBy(x => x.Row))
            {
                RuntimeTableRow runtimeRow = new RuntimeTableRow();
                runtimeRow.Id = runtimeTableCellsByRow.Key;
                runtimeRow.Cells = new RuntimeTableCellCollection();

                foreach (CaptureField column in tableField.FieldColumns)
                {
                    // A cell is matched to a column by ColumnId when it has one. Otherwise it is
                    // matched by ColumnName when that is set, and otherwise by its Column index
                    // against the column's position. FirstOrDefault takes the first match if
                    // several cells claim the same column.
                    var cell = runtimeTableCellsByRow.FirstOrDefault(x =>
                        string.IsNullOrEmpty(x.ColumnId) ? !string.IsNullOrEmpty(x.ColumnName) ? column.Name == x.ColumnName
                            : tableField.FieldColumns.IndexOf(column) == x.Column : column.Identity.Id == x.ColumnId);

                    // Columns with no matching cell get a new cell holding the column's default
                    // value, so every output row has exactly one cell per column. The cast assumes
                    // every column is a SimpleField.
                    if (cell == null)
                        cell = new RuntimeTableCell2 { Row = runtimeTableCellsByRow.Key, Value = ((SimpleField)column).DefaultValue };

                    // Column is recomputed from the column's position in the definition, so cells
                    // matched by id or name get the correct index. For example, a cell matched by
                    // name to the third column gets Column 2.
                    RuntimeTableCell runtimeCell = new RuntimeTableCell
                    {
                        Row = cell.Row,
                        Column = tableField.FieldColumns.IndexOf(column),
                        Confidence = cell.SystemProperties.Confidence,
                        ErrorDescription = cell.SystemProperties.ErrorDescription,
                        ExtractionConfident = cell.SystemProperties.ExtractionConfident,
                        Verified = cell.SystemProperties.Verified,
                        Valid = cell.SystemProperties.Valid,
                        Value = cell.Value,
                    };

                    runtimeRow.Cells.Add(runtimeCell);
                }
                runtimeTable.Rows.Add(runtimeRow);
            }

            return runtimeTable;
        }

        /// <summary>Internals the get document properties.</summary>
        /// <param name="captureObject">The capture object.</param>
        /// <param name="commonInfo">The common information.</param>
        /// <param name="fieldIdentities">The field identities.</param>
        /// <returns>An array of <see cref="CaptureProperty"/>.</returns>
        private static PropertyData[] InternalGetDocumentProperties(CaptureObject captureObject, CommonInfo commonInfo, List<FieldIdentity> fieldIdentities)
        {
            // The cache key is made from this method's name and the document id; the field
            // identity list is used only inside the loader.
            return CaptureDocumentCache.GetCaptureDocumentData(MethodBase.GetCurrentMethod().Name, captureObject.DocumentId, delegate
            {
                return GetDocumentServiceData(commonInfo, (ds) => ds.GetDocumentProperties(captureObject.DocumentId, fieldIdentities));
            });
        }

        /// <summary>Internals the get document properties.</summary>
        /// <param name="captureObject">The capture object.</param>
        /// <param name="commonInfo">The common information.</param>
        /// <param name="fieldIdentities">The field identities.</param>
        /// <returns>An array of <see cref="CaptureProperty"/>.</returns>
        private static PropertyData[] InternalGetDocumentTypeProperties(CaptureObject captureObject, CommonInfo commonInfo, List<FieldIdentity> fieldIdentities)
        {
            // The body matches InternalGetDocumentProperties, but the different method name gives
            // it a separate cache entry for the same document.
            return CaptureDocumentCache.GetCaptureDocumentData(MethodBase.GetCurrentMethod().Name, captureObject.DocumentId, delegate
            {
                return GetDocumentServiceData(commonInfo, (ds) => ds.GetDocumentProperties(captureObject.DocumentId, fieldIdentities));
            });
        }

        /// <summary>Internals the add pages.</summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="activityType">Type of the activity.</param>
        /// <param name="pageImages">The page images.</param>
        /// <param name="batchId">The batch identifier.</param>
        /// <returns>A <see cref="DocumentDataInput"/>.</returns>
        private static DocumentDataInput InternalAddPages(string sessionId, ActivityType activityType, PageImageDataCollection pageImages, ref string batchId)
        {
            // Returns null, not an empty input, when there are no page images, and batchId is then
            // left unchanged.
            DocumentDataInput result = null;
            List<PageData> pageDataList = new List<PageData>();
            // Each image becomes one page that carries its image id, both resolutions, width and
            // height as identity–value pairs.
            if (pageImages != null && pageImages.Count > 0)
            {
                result = new DocumentDataInput();
                foreach (PageImageData pageImage in pageImages)
                {
                    // batchId is overwritten on every loop pass, so the caller ends up with the
                    // batch id of the last page image.
                    batchId = pageImage.BatchId;
                    // The image volume is decremented for pages only during classification
                    // activity.
                    var page = new PageData
                    {
                        DecrementImageVolumeForPages = activityType == ActivityType.ActivityClassification,
                        Properties = new FieldIdentityValuePair[]
                        {
                            new FieldIdentityValuePair("D576DDE6FE3649CEB32DFD28845487C3", pageImage.ImageId, null),
                            new FieldIdentityValuePair("05D0FE805F6A4D53A7538816084C2A9E", pageImage.HorizontalResolution, null),
                            new FieldIdentityValuePair("D101F18AF1FC4E848E0F08B8384066DC", pageImage.VerticalResolution, null),
                            new FieldIdentityValuePair("57491C9612194E639DBF85ECD794ECB2", pageImage.Width, null),
                            new FieldIdentityValuePair("0D5434EA13E643D19E84881202A74271", pageImage.Height, null)
                        }
                    };

                    // Each page and the session id are passed to DecryptImageIds before the page
                    // is added to the list.
                    DecryptImageIds(page, sessionId);

                    pageDataList.Add(page);
                }

                // Pages keep the order of the input collection.
                result.PageDataList = pageDataList;
            }

            return result;
        }

        /// <summary>Internals the get folder properties.</summary>
        /// <param name="captureObject">The capture object.</param>
        /// <param name="commonInfo">The common information.</param>
        /// <param name="fieldIdentities">The field identities.</param>
        /// <returns>An array of <see cref="CaptureProperty"/>.</returns>
        private static PropertyData[] InternalGetFolderProperties(CaptureObject captureObject, CommonInfo commonInfo, List<FieldIdentity> fieldIdentities)
        {
            // The cache key is this method's name and the folder id, so calls for other folders
            // load separately.
            return CaptureDocumentCache.GetCaptureDocumentData(MethodBase.GetCurrentMethod().Name, captureObject.FolderId, delegate
            {
                return GetDocumentServiceData(commonInfo, (ds) => ds.GetFolderProperties(captureObject.FolderId, fieldIdentities));
            });
        }

        /// <summary>Internals the get folder type properties.</summary>
        /// <param name="captureObject">The capture object.</param>
        /// <param name="commonInfo">The common information.</param>
        /// <param name="fieldIdentities">The field identities.</param>
        /// <returns>An array of <see cref="CaptureProperty"/>.</returns>
        private static PropertyData[] InternalGetFolderTypeProperties(CaptureObject captureObject, CommonInfo commonInfo, List<FieldIdentity> fieldIdentities)
        {
            // The body matches InternalGetFolderProperties, but the distinct method name keeps a
            // separate cache entry for the same folder.
            return CaptureDocumentCache.GetCaptureDocumentData(MethodBase.GetCurrentMethod().Name, captureObject.FolderId, delegate
            {
                return GetDocumentServiceData(commonInfo, (ds) => ds.GetFolderProperties(captureObject.FolderId, fieldIdentities));
            });
        }

        /// <summary>
        /// Returns document service data. The current or a temporary ISdkService document services handle will be used to 
        /// to retrieve data from the delegate invocation.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="commonInfo"></param>
        /// <param name="getDataFunc"></param>
        /// <returns></returns>
        private static T GetDocumentServiceData<T>(CommonInfo commonInfo, Func<ISdkService, T> getDataFunc)
        {
            T result;
            // Inside an activity with a cache id, the shared cached service is used and is
            // deliberately not disposed, since later calls reuse it.
            if (CaptureContextData.Current != null && CaptureContextData.Current.ActivityCacheId != null)
            {
                var ds = GetCachedSdkService();
                return getDataFunc.Invoke(ds);
            }
            // Outside such an activity, a temporary service is opened only for this call and
            // disposed once the delegate returns.
            using (var ds = GetSdkDocumentServices(commonInfo))
            {
                result = getDataFunc.Invoke(ds);
            }

            return result;
        }

        private static ISdkService GetCachedSdkService()
        {
            // The system session id is validated, and may be updated through the ref argument,
            // before it is used as the cache key.
            var sessionId = GlobalSettings.SystemSessionId;
            SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
            // The service is created at most once per cache entry for this method name and session
            // id, and later calls reuse it.
            return CaptureDocumentCache.GetCaptureDocumentData(MethodBase.GetCurrentMethod().Name, sessionId, () =>
            {
                // Create document service
                ReportingData reportingData = new ReportingData();
                // The reporting data used to build the common info has only its station set before
                // the service is created.
                reportingData.Station = "TaldeRo";
                CommonInfo commonInfo = PopulateCommonInfo(sessionId, reportingData);
                return CaptureDsUtility.GetSdkDocumentServices(commonInfo, false);
            });
        }
    }
    
}
