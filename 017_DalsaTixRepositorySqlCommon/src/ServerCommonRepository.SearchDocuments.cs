/*
 * Searches several kinds of server configuration items and appends one SearchItemResult per match
 * to a caller-supplied collection, plus a few query and parsing helpers. Data models are filtered
 * in SQL against the main database, keeping only the highest version of each item owned by this
 * server. Document groups, document variants, folder types and classification groups are loaded in
 * full from other repositories and filtered in memory by name and lock state. The lock filters
 * share one rule: a specific locking resource, when given, takes precedence over the general
 * locked or unlocked status. Database exceptions raised inside the search methods are rethrown as
 * system errors with a database error code.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Linq;

using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Repository;
using IntegrationModel = DalsaTix.Core.Model.Integration;
using CaptureModel = DalsaTix.Core.Model.Capture;
using EntityModel = DalsaTix.Core.Model.Entities;
using CategoryModel = DalsaTix.Core.Model.Categories;
using VariantModel = DalsaTix.Core.Model.Capture.Variant;

using IntegrationCommon = DalsaTix.Integration.Common;
using DalsaTix.Common.Database;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;

namespace DalsaTix.Repository.SqlCommon {
    public partial class ServerCommonRepository : BaseRepository, IServerRepository {

        #region Search Methods

        /// <summary>
        /// Builds one SQL query whose extra WHERE clauses depend on the search item, runs it, and
        /// maps each row to a data model result. A null searchItem adds no name or lock clauses, so
        /// every latest-version data model owned by this server is returned.
        /// </summary>
        private void SearchDataModels(SearchItem searchItem, SearchItemResultCollection searchItemResults) {
            // Only DbException is translated below; any other exception, such as a failed cast
            // while reading a row, reaches the caller unchanged.
            try {

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(base.MainDBConnectionString, DatabaseType.SqlServer);
                System.Text.StringBuilder comandText = new System.Text.StringBuilder();

                // The subquery keeps a row only when its VERSION is the maximum for its UNIQUE_ID,
                // so each data model appears once, at its newest version. CATEGORY is joined
                // through the WHERE clause, which drops data models with no matching category. The
                // LEFT OUTER JOIN keeps unlocked rows and leaves RESOURCE_NAME null for them. The
                // column order here fixes the reader indexes 0 to 6 used below.
                comandText.Append(@"SELECT DATAMODEL.UNIQUE_ID, 
									DATAMODEL.VERSION, 
									DATAMODEL.NAME,
									DATAMODEL.CATEGORY_ID, 
									CATEGORY.NAME,
									DATAMODEL.LOCKED_BY,
									AW_RESOURCE.RESOURCE_NAME FROM DATA_MODEL  DATAMODEL
									LEFT OUTER JOIN AW_RESOURCE ON 
									DATAMODEL.LOCKED_BY = AW_RESOURCE.RESOURCE_ID,
									CATEGORY   
									WHERE DATAMODEL.CATEGORY_ID = 
									CATEGORY.CATEGORY_ID AND DATAMODEL.VERSION IN (SELECT MAX(VERSION) FROM DATA_MODEL DATAMODEL1 WHERE DATAMODEL1.UNIQUE_ID=DATAMODEL.UNIQUE_ID)
                                    AND DATAMODEL.OWNER_ID= @OwnerId");

                // Each flag records that a placeholder was appended to the SQL, so that the
                // matching parameter is added later; a placeholder without its parameter would
                // make the command fail.
                bool datamodelName = false;
                if (searchItem != null && !string.IsNullOrEmpty(searchItem.Name)) {
                    comandText.Append(" AND DATAMODEL.NAME LIKE @dataModelSearchText ");
                    datamodelName = true;
                }

                bool lockedByResource = false;
                // A specific locking resource wins over LockedStatus, so the status is ignored
                // whenever LockedByResource is set.
                if (searchItem != null && searchItem.LockedByResource != null) {
                    comandText.Append(" AND DATAMODEL.LOCKED_BY = @LockedBy ");
                    lockedByResource = true;
                }
                else if (searchItem != null && searchItem.LockedStatus == SearchLockedStatus.LockedByAnyResource) {
                    comandText.Append(" AND DATAMODEL.LOCKED_BY IS NOT NULL ");
                }
                else if (searchItem != null && searchItem.LockedStatus == SearchLockedStatus.Unlocked) {
                    comandText.Append(" AND DATAMODEL.LOCKED_BY IS NULL ");
                }

                // Names sort ascending; the version sort only matters for rows with equal names.
                comandText.Append(" ORDER BY DATAMODEL.NAME ASC, DATAMODEL.VERSION DESC ");

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(comandText.ToString());
                if (datamodelName) {
                    // The name is wrapped in wildcards for a contains match, e.g. "inv" becomes
                    // "%inv%" and matches "Invoice Model". Any % or _ inside the name still acts
                    // as a LIKE wildcard.
                    databaseAccessor.AddInParameter(sqlCommand, "@dataModelSearchText", System.Data.DbType.String, "%" + searchItem.Name + "%");
                }

                if (lockedByResource) {
                    // The resource id is a string converted to bytes for the binary LOCKED_BY
                    // column; an empty id is sent as DBNull instead.
                    databaseAccessor.AddInParameter(sqlCommand, "@LockedBy", System.Data.DbType.Binary, string.IsNullOrEmpty(searchItem.LockedByResource.Id) ? (object)DBNull.Value : BinaryConverter.ConvertStringToByte(searchItem.LockedByResource.Id));
                }

                // The owner filter is always applied, so only data models belonging to the current
                // server id are searched.
                databaseAccessor.AddInParameter(sqlCommand, "@OwnerId", System.Data.DbType.Binary, BinaryConverter.ConvertStringToByte(Core.Model.GlobalSettings.ServerId));

                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(sqlCommand)) {

                    while (dataReader.Read()) {
                        SearchItemResult searchItemResult = new SearchItemResult();
                        searchItemResult.ItemType = SearchItemType.DataModel;
                        searchItemResult.DataModel = new DataModelSummary();
                        // Columns 0 to 4 are read without null checks, so UNIQUE_ID, VERSION,
                        // NAME, CATEGORY_ID and the category NAME must be non-null for every
                        // returned row. Binary ids are turned back into strings by the same
                        // converter used for the parameters.
                        searchItemResult.DataModel.Identity.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));
                        // The version is read as a double using invariant culture, so the result
                        // does not depend on the server's locale.
                        searchItemResult.DataModel.Identity.Version = Convert.ToDouble(dataReader.GetColumnValue(1), System.Globalization.CultureInfo.InvariantCulture);
                        searchItemResult.DataModel.Identity.Name = Convert.ToString(dataReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture).Trim();
                        searchItemResult.Name = searchItemResult.DataModel.Identity.Name;

                        searchItemResult.DataModel.Category = new CategoryModel.CategoryIdentity();
                        searchItemResult.DataModel.Category.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(3));
                        searchItemResult.DataModel.Category.Name = Convert.ToString(dataReader.GetColumnValue(4), System.Globalization.CultureInfo.InvariantCulture).Trim();

                        // LockedBy stays null for unlocked models. When a lock exists but no
                        // AW_RESOURCE row matched, the id is set and the name is left empty.
                        if (!dataReader.IsDBNull(5)) {
                            searchItemResult.DataModel.LockedBy = new ResourceIdentity();
                            searchItemResult.DataModel.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(5));
                            if (!dataReader.IsDBNull(6)) {
                                searchItemResult.DataModel.LockedBy.Name = Convert.ToString(dataReader.GetColumnValue(6), System.Globalization.CultureInfo.InvariantCulture).Trim();
                            }                            
                        }

                        searchItemResults.Add(searchItemResult);
                    }
                }
            }
            catch (System.Data.Common.DbException wex) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, wex);
            }

        }

       
        /// <summary>
        /// Formats the entity definition ids as a comma-separated list of 0x-prefixed values
        /// </summary>
        private string GetEntityDefinitionsListString(EntityModel.SPPEntityDefinitionIdentityCollection entityDefinitionIdentities) {
            StringBuilder entityDefinitionsListString = new StringBuilder();
            // The variable holds each whole appended fragment, not just the separator. It is empty
            // only before the first item, and every later fragment gets the " , " prefix.
            string separator = string.Empty;
            if (entityDefinitionIdentities != null && entityDefinitionIdentities.Count > 0) {

                foreach (EntityModel.SPPEntityDefinitionIdentity entityDefinition in entityDefinitionIdentities) {
                    if (string.IsNullOrEmpty(separator))
                        separator = "0x" + entityDefinition.ID;
                    else
                        separator = " , 0x" + entityDefinition.ID;
                    entityDefinitionsListString.Append(separator);
                }
            }
            return entityDefinitionsListString.ToString();
        }

        /// <summary>
        /// Reads the name/value pairs under parameters/param and returns a Sharepoint object only
        /// when all four keys are present; otherwise it returns null.
        /// </summary>
        private IntegrationModel.Sharepoint ParseSharePointData(string paramsXml) {
            IntegrationModel.Sharepoint sharepoint = null;
            XmlDocument doc = IntegrationCommon.Xml.XmlHelper.GetXmlDocument(paramsXml);
            XmlNodeList nodeParamList;
            nodeParamList = doc.SelectNodes("parameters/param");
            Hashtable paramHash = new Hashtable(nodeParamList.Count);

            // Every param node must carry both a name and a value attribute. A repeated name makes
            // Hashtable.Add throw, so names have to be unique within the XML.
            foreach (XmlNode paramNode in nodeParamList) {
                paramHash.Add(paramNode.Attributes["name"].Value, paramNode.Attributes["value"].Value);
            }
            // The Hashtable indexer yields null for a missing key, so one absent parameter is
            // enough to leave the result null. Key lookup is case-sensitive, so "webUrl" would not
            // satisfy "WebUrl".
            if (paramHash.Count > 0 && paramHash["SPPWebserviceURL"] != null && paramHash["serverURL"] != null &&
                paramHash["WebUrl"] != null && paramHash["template"] != null) {
                sharepoint = new IntegrationModel.Sharepoint();
                sharepoint.WebServiceUrl = paramHash["SPPWebserviceURL"] as string;
                sharepoint.Site = paramHash["serverURL"] as string;
                sharepoint.WebUrl = paramHash["WebUrl"] as string;
                sharepoint.Template = paramHash["template"] as string;
            }

            return sharepoint;
        }

        /// <summary>
        /// Returns categories whose parent id does not exist in the CATEGORY table, using the
        /// caller's accessor and connection settings.
        /// </summary>
        private CategoryModel.CategoryParentageCollection GetInvalidParentCategories(DatabaseAccessor databaseAccessor) {
            CategoryModel.CategoryParentageCollection parentCategories = new CategoryModel.CategoryParentageCollection();
            try {

                // Under SQL NOT IN semantics, rows whose PARENT_CATEGORY_ID is NULL are not
                // returned while the subquery has rows, so top-level categories with no parent are
                // not reported.
                string commandText = @"SELECT CATEGORY.PARENT_CATEGORY_ID, CATEGORY.CATEGORY_ID,CATEGORY.NAME FROM CATEGORY
                             WHERE CATEGORY.PARENT_CATEGORY_ID NOT IN (SELECT CATEGORY_ID FROM CATEGORY )";

                DatabaseCommand sqlCommand = databaseAccessor.GetSqlStringCommand(commandText);
                using (DatabaseReader dataReader = databaseAccessor.ExecuteReader(sqlCommand)) {

                    while (dataReader.Read()) {
                        CategoryModel.CategoryParentage categoryParentageItem = new CategoryModel.CategoryParentage();
                        if (!dataReader.IsDBNull(0))
                            categoryParentageItem.ParentCategoryId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(0));

                        if (!dataReader.IsDBNull(2))
                            categoryParentageItem.CategoryName = Convert.ToString(dataReader.GetColumnValue(2), System.Globalization.CultureInfo.InvariantCulture).Trim();

                        // A row is added only when it has a category id; the parent id and name
                        // may stay unset.
                        if (!dataReader.IsDBNull(1)) {
                            categoryParentageItem.CategoryId = BinaryConverter.ConvertByteToString((byte[])dataReader.GetColumnValue(1));
                            parentCategories.Add(categoryParentageItem);
                        }
                    }
                }
            }
            catch (System.Data.Common.DbException wex) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, wex);
            }

            return parentCategories;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.StartsWith(System.String)", Justification = "Required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.EndsWith(System.String)", Justification = "Required")]
        private void SearchDocumentGroups(SearchItem searchItem, SearchItemResultCollection searchItemResults) {
            try {

                if (searchItem != null) {
                    ITransConfigRepository transConfigRepo = RepositoryFactory.CreateCaptureConfigurationRepository();

                    // An empty filter object is passed, so all document groups are fetched and the
                    // name and lock filtering happens only in this method.
                    CaptureModel.DocumentGroupSummaryCollection documentGroups = transConfigRepo.GetDocumentGroups(new CaptureModel.DocumentGroupFilter());

                    if (documentGroups != null && documentGroups.Count > 0) {

                        // The filters are lazy LINQ queries, so no filtering runs until the
                        // foreach below enumerates them.
                        IEnumerable<CaptureModel.DocumentGroupSummary> filteredDocumentGroups = FilterDocumentGroupByName(searchItem.Name, documentGroups);

                        // When LockedByResource is set, even with an empty Id, only groups locked
                        // by a resource with exactly that id are kept. LockedStatus is used only
                        // when no resource is given, and any other status adds no lock filter.
                        if (searchItem.LockedByResource == null) {
                            if (searchItem.LockedStatus == SearchLockedStatus.LockedByAnyResource) {
                                filteredDocumentGroups = filteredDocumentGroups.Where(c => c.LockedBy != null);
                            }
                            else if (searchItem.LockedStatus == SearchLockedStatus.Unlocked) {
                                filteredDocumentGroups = filteredDocumentGroups.Where(c => c.LockedBy == null);
                            }
                        }
                        else {
                            filteredDocumentGroups = filteredDocumentGroups.Where(f => f.LockedBy != null && f.LockedBy.Id == searchItem.LockedByResource.Id);
                        }

                        foreach (CaptureModel.DocumentGroupSummary documentGroup in filteredDocumentGroups) {
                            SearchItemResult searchItemResult = new SearchItemResult();
                            // Each match triggers one further repository call to load the complete
                            // group, so the cost grows with the number of matches. The result name
                            // comes from the full group, not from the summary.
                            CaptureModel.DocumentGroup completeDocumentGroup = transConfigRepo.GetDocumentGroup(documentGroup.Identity);
                            searchItemResult.DocumentGroup = completeDocumentGroup;
                            searchItemResult.ItemType = SearchItemType.DocumentGroup;
                            searchItemResult.Name = completeDocumentGroup.Name;
                            searchItemResults.Add(searchItemResult);
                        }
                    }
                }
            }
            catch (System.Data.Common.DbException wex) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, wex);
            }
        }

        /// <summary>
        /// Searches document type variants. It returns nothing when either argument is null, and it
        /// adds the summaries themselves to the results without loading full variants.
        /// </summary>
        private void SearchDocumentVariants(SearchItem searchItem, SearchItemResultCollection searchItemResults) {
            try {

                if (searchItem != null && searchItemResults != null) {

                    // Every variant is fetched and filtered in memory. Unlike the other in-memory
                    // searches, there is no check here for an empty or null list before filtering.
                    VariantModel.VariantSummaryCollection documentVariants = RepositoryFactory.CreateDocumentTypeVariantRepository().GetAllDocumentTypeVariants();
                    IEnumerable<VariantModel.VariantSummary> filteredDocumentVariants = FilterDocumentVariantsByName(searchItem, documentVariants);

                    // Lock filtering follows the same rule as document groups: a given resource
                    // means an exact id match, and otherwise LockedStatus decides.
                    if (searchItem.LockedByResource == null) {
                        if (searchItem.LockedStatus == SearchLockedStatus.LockedByAnyResource) {
                            filteredDocumentVariants = filteredDocumentVariants.Where(c => c.LockedBy != null);
                        }
                        else if (searchItem.LockedStatus == SearchLockedStatus.Unlocked) {
                            filteredDocumentVariants = filteredDocumentVariants.Where(c => c.LockedBy == null);
                        }
                    }
                    else {
                        filteredDocumentVariants = filteredDocumentVariants.Where(f => f.LockedBy != null && f.LockedBy.Id == searchItem.LockedByResource.Id);
                    }

                    foreach (VariantModel.VariantSummary documentVariant in filteredDocumentVariants) {
                        SearchItemResult searchItemResult = new SearchItemResult();
                        searchItemResult.DocumentTypeVariant = documentVariant;
                        searchItemResult.ItemType = SearchItemType.Variant;
                        searchItemResult.Name = documentVariant.VariantIdentity.Name;
                        searchItemResults.Add(searchItemResult);
                    }
                }
            }
            catch (System.Data.Common.DbException wex) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, wex);
            }
        }

        /// <summary>
        /// Treats % at either end of the name as a wildcard; all comparisons ignore case. An empty
        /// name returns the variants unfiltered.
        /// </summary>
        private IEnumerable<VariantModel.VariantSummary> FilterDocumentVariantsByName(SearchItem searchItem, VariantModel.VariantSummaryCollection variants) {
            IEnumerable<VariantModel.VariantSummary> filteredDocumentVariants = variants;

            if (!string.IsNullOrEmpty(searchItem.Name)) {
                // With % at both ends this becomes a contains match; e.g. "%inv%" becomes "INV"
                // and matches "Invoice". Trim removes every leading and trailing %, so "%%a%"
                // becomes "a". A name of just "%" trims to an empty string, which every name
                // contains, so all variants match.
                if (searchItem.Name.StartsWith("%", StringComparison.OrdinalIgnoreCase) && searchItem.Name.EndsWith("%", StringComparison.OrdinalIgnoreCase)) {
                    string searchText = searchItem.Name.Trim('%').ToUpperInvariant();
                    filteredDocumentVariants = filteredDocumentVariants.Where(f =>
                        f.VariantIdentity.Name.ToUpperInvariant().Contains(searchText)
                    );
                }
                else if (searchItem.Name.StartsWith("%", StringComparison.OrdinalIgnoreCase)) {
                    // With only a leading %, this becomes a suffix match; e.g. "%Form" matches
                    // "TaxForm".
                    string searchText = searchItem.Name.TrimStart('%');
                    filteredDocumentVariants = filteredDocumentVariants.Where(f =>
                        f.VariantIdentity.Name.EndsWith(searchText, StringComparison.OrdinalIgnoreCase)
                    );
                }
                else if (searchItem.Name.EndsWith("%", StringComparison.OrdinalIgnoreCase)) {
                    // With only a trailing %, this becomes a prefix match; e.g. "Tax%" matches
                    // "TaxForm".
                    string searchText = searchItem.Name.TrimEnd('%');
                    filteredDocumentVariants = filteredDocumentVariants.Where(f =>
                        f.VariantIdentity.Name.StartsWith(searchText, StringComparison.OrdinalIgnoreCase)
                    );
                }
                else {
                    // Without an edge %, a % inside the text is compared literally, so "a%b"
                    // matches only a name equal to "a%b". This lambda reads searchItem.Name when
                    // the query is enumerated, not when it is built.
                    filteredDocumentVariants = filteredDocumentVariants.Where(f =>
                        f.VariantIdentity.Name.Equals(searchItem.Name, StringComparison.OrdinalIgnoreCase)
                    );
                }
            }

            return filteredDocumentVariants;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.StartsWith(System.String)", Justification = "This is required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.EndsWith(System.String)", Justification = "This is required")]
        private void SearchFolderTypes(SearchItem searchItem, SearchItemResultCollection searchItemResults) {
            try {
                if (searchItem != null) {
                    ITransConfigRepository captureRepo = RepositoryFactory.CreateCaptureConfigurationRepository();
                    CaptureModel.FolderTypeSummaryCollection folderTypes = captureRepo.GetFolderTypes(new CaptureModel.FolderTypeFilter());
                    if (folderTypes != null && folderTypes.Count > 0) {
                        IEnumerable<CaptureModel.FolderTypeSummary> filteredFolderTypes = FilterFolderTypeByName(searchItem.Name, folderTypes);

                        // Here a resource with a null or empty Id counts as no resource, so
                        // LockedStatus applies instead. The document group, variant and
                        // classification group searches treat such a resource as an exact-id
                        // filter.
                        if (searchItem.LockedByResource == null || string.IsNullOrEmpty(searchItem.LockedByResource.Id)) {
                            if (searchItem.LockedStatus == SearchLockedStatus.LockedByAnyResource) {
                                filteredFolderTypes = filteredFolderTypes.Where(c=>c.LockedBy != null);
                            }
                            else if (searchItem.LockedStatus == SearchLockedStatus.Unlocked) {
                                filteredFolderTypes = filteredFolderTypes.Where(c => c.LockedBy == null);
                            }
                        }
                        else {
                          filteredFolderTypes = filteredFolderTypes.Where(f => f.LockedBy != null && f.LockedBy.Id == searchItem.LockedByResource.Id);
                        }
                       
                          
                        foreach (CaptureModel.FolderTypeSummary folderype in filteredFolderTypes) {
                            SearchItemResult searchItemResult = new SearchItemResult();
                            // Each matching summary is expanded into the complete folder type with
                            // one repository call, and its Name becomes the result name.
                            CaptureModel.FolderType completedfolderType = captureRepo.GetFolderType(folderype.Identity);
                            searchItemResult.FolderType = completedfolderType;
                            searchItemResult.ItemType = SearchItemType.FolderType;
                            searchItemResult.Name = completedfolderType.Name;
                            searchItemResults.Add(searchItemResult);
                        }
                    }
                }

            }
            catch (System.Data.Common.DbException wex) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, wex);
            }
        }


        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.StartsWith(System.String)", Justification = "This is required")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.EndsWith(System.String)", Justification = "This is required")]
        private void SearchClassificationGroups(SearchItem searchItem, SearchItemResultCollection searchItemResults) {
            try {

                if (searchItem != null) {
                    ITransConfigRepository transConfigRepo = RepositoryFactory.CreateCaptureConfigurationRepository();

                    CaptureModel.ClassificationGroupSummaryCollection classificationGroups = transConfigRepo.GetClassificationGroups(new CaptureModel.ClassificationGroupFilter());

                    if (classificationGroups != null && classificationGroups.Count > 0) {

                        IEnumerable<CaptureModel.ClassificationGroupSummary> filteredClasificationGroups = FilterClassificationGroupByName(searchItem.Name, classificationGroups);

                        // A set LockedByResource, even one with an empty Id, selects the exact-id
                        // branch; otherwise LockedStatus picks locked, unlocked or no lock filter.
                        if (searchItem.LockedByResource == null) {
                            if (searchItem.LockedStatus == SearchLockedStatus.LockedByAnyResource) {
                                filteredClasificationGroups = filteredClasificationGroups.Where(c => c.LockedBy != null);
                            }
                            else if (searchItem.LockedStatus == SearchLockedStatus.Unlocked) {
                                filteredClasificationGroups = filteredClasificationGroups.Where(c => c.LockedBy == null);
                            }
                        }
                        else {
                            filteredClasificationGroups = filteredClasificationGroups.Where(f => f.LockedBy != null && f.LockedBy.Id == searchItem.LockedByResource.Id);
                        }                     

                        foreach (CaptureModel.ClassificationGroupSummary classificationGroup in filteredClasificationGroups) {
                            SearchItemResult searchItemResult = new SearchItemResult();                            
                            // One extra repository call runs per match to load the full
                            // classification group that is stored in the result.
                            CaptureModel.ClassificationGroup completeClassificationGroup = transConfigRepo.GetClassificationGroup(classificationGroup.Identity);
                            searchItemResult.ClassificationGroup = completeClassificationGroup;
                            searchItemResult.ItemType = SearchItemType.ClassificationGroup;
                            searchItemResult.Name = completeClassificationGroup.Name;
                            searchItemResults.Add(searchItemResult);
                        }
                    }
                }
            }
            catch (System.Data.Common.DbException wex) {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, wex);
            }
        }
        #endregion

        /// <summary>
        /// Builds a process initialization that holds only the input variables of the given process
        /// version. initializationOptions must not be null because its flags are read directly.
        /// </summary>
        private Core.Model.Processes.ProcessInitialization InternalGetProcessInitialization(Core.Model.Processes.ProcessIdentity processIdentity, Core.Model.Processes.ProcessInitializationOptions initializationOptions) {
            Core.Model.Processes.ProcessInitialization initialization = new Core.Model.Processes.ProcessInitialization();

            ProcessCommonRepository processCommonRepository = new ProcessCommonRepository();

            // Version 0 means "latest": it is replaced by the latest realtime map version. This
            // write changes the caller's processIdentity object, not a copy. A null identity skips
            // the lookup and is passed on to the variable query as is.
            if (processIdentity != null && processIdentity.Version == 0) {
                Core.Model.Processes.ProcessVersion latestVersion = processCommonRepository.GetLatestMapVersion(processIdentity, Core.Model.Enumerations.ProcessStatusType.Realtime, false);
                processIdentity.Version = latestVersion.LatestVersion;
            }

            // XML output variables are always excluded from the initialization variables.
            bool includeXmlOutputVariables = false;

            VariableCommonRepository variableCommonRepository = new VariableCommonRepository();
            var variableOutput = variableCommonRepository.GetInitializationVariables(processIdentity, initializationOptions.EvaluateXmlVariables, initializationOptions.EvaluateXmlExpressions, includeXmlOutputVariables, false, initializationOptions.EvaluateJsonExpressions);


            Core.Model.Variables.VariableCollection variables = null;
            // When the variable query returns null, the collection below is built from a null
            // variable list.
            if (variableOutput != null)
                variables = variableOutput.Variables;

            initialization.InputVariables = new Core.Model.Variables.JobVariableCollection(variables);
            return initialization;
        }
    }
}
