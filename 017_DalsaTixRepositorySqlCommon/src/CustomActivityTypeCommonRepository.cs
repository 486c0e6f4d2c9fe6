/*
 * Stores and reads custom service groups, which are ACTIVITY_TYPE rows with IS_CUSTOM set to 1,
 * and custom services, which are versioned ACTIVITY_TYPE_IMPL rows whose DATA_XML column holds the
 * serialized service data, in a SQL Server database. Each method that runs SQL creates its own
 * DatabaseAccessor on MainDBConnectionString, binds every value as a parameter, and mostly turns
 * database exceptions into user or system exceptions from ExceptionHandler. The import paths call
 * the add methods and then the name checks, and report duplicates as
 * ProcessImportItemValidationData entries instead of throwing. Deleting a service also removes its
 * form references, process map, process notes and, for the latest version, its source control
 * item, through other repositories. Two private helpers build the numbered parameter names and the
 * matching values for IN lists, and must be called with the same collection and prefix.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Repository.SqlCommon.SqlGenerators;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Defines the Repository of CustomServices which is used for core functionalities like Add, Get and Update CustomServices
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:Class Coupling", Justification = "Class need to have more methods")]
    public class CustomActivityTypeCommonRepository :
        BaseRepository, ICustomActivityTypeRepository
    {
        /// <summary>
        /// This is form repository
        /// </summary>
        private IFormRepository formRepository = RepositoryFactory.CreateFormRepository();

        /// <summary>
        /// Add Custom Service Group
        /// </summary>
        /// <param name="customServiceGroup">custom Service Group</param>
        /// <param name="resource">Last modified resource</param>
        /// <param name="isImport">Is package import flag</param>
        /// <returns>custom Service Group</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required as agreed with Arch team")]
        public CustomServiceGroup AddCustomServiceGroup(CustomServiceGroup customServiceGroup, ResourceIdentity resource, bool isImport = false, ProcessImportItemValidationData validationData = null)
        {
            // Inserts one group row and returns a new group built from the stored values. The
            // design time type is one more than the largest custom type, a missing id is
            // generated, and a missing or unknown category is replaced by a fixed fallback id. The
            // Identity and Category objects of the input are changed in place and are shared with
            // the returned group. During import a primary key clash is recorded in validationData
            // and nothing is thrown, and the method then returns the empty group created just
            // below.
            ArgumentValidator.ValidateForNotNull("customServiceGroup", customServiceGroup);
            ArgumentValidator.ValidateForNotNull("resource", resource);
            // Initializing CustomServiceGroup Instance
            CustomServiceGroup result = new CustomServiceGroup();
            // A DbException from any statement in this block reaches the handler below, from the
            // design time type query through to the category name lookup after the insert.
            try
            {
                // Creating object of Database Access
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // Default Value
                int designTimeType = 10001;
                // MAX over no matching rows gives NULL, so the null check below keeps 10001 for
                // the first custom group. With custom types 10001 and 10004 stored, the query
                // returns 10005 and that value is inserted. Only custom rows are counted, unlike
                // GetUpdatedDesignTimeType.
                string sqlQuery = @"SELECT MAX(DESIGN_TIME_TYPE)+1 FROM ACTIVITY_TYPE WHERE IS_CUSTOM=@IsCustom";
                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlQuery);
                database.AddInParameter(databaseCommand, "@IsCustom", DbType.Int32, 1);
                using (DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
                {
                    // An aggregate query always returns one row, so Read alone can't detect an
                    // empty table. The IsDBNull test is what tells "no custom rows yet" apart from
                    // a real maximum.
                    if (databaseReader.Read() && !databaseReader.IsDBNull(0))
                    {
                        // Convert.ToInt32 with the invariant culture accepts whatever numeric type
                        // the provider returns for the MAX expression.
                        designTimeType = Convert.ToInt32(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }

                // IS_CUSTOM is written as 1, so the new row is counted by the next MAX query and
                // is listed by GetCustomServiceGroups and GetCustomServiceGroupsByIdentities.
                sqlQuery = @"INSERT INTO ACTIVITY_TYPE
                                (UNIQUE_ID, NAME, IS_CUSTOM, DESIGN_TIME_TYPE, CATEGORY_ID, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID ) 
                                VALUES (@uniqueId, @name, @isCustom, @designTimeType, @CategoryId, @LastModifiedDate, @LastModifiedResourceId)";
                databaseCommand = database.GetSqlStringCommand(sqlQuery);
                // A null or empty id is replaced by a generated one before binding. Both branches
                // then bind the id as binary, converted from its string form.
                if (string.IsNullOrEmpty(customServiceGroup.Identity.Id))
                {
                    // The generated id is written back onto the caller's Identity before
                    // conversion. The stored row, the returned group and any duplicate report in
                    // the catch below therefore carry the same id.
                    customServiceGroup.Identity.Id = BinaryConverter.GenerateGuid();
                    database.AddInParameter(databaseCommand, "@uniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(customServiceGroup.Identity.Id));
                }
                else
                {
                    database.AddInParameter(databaseCommand, "@uniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(customServiceGroup.Identity.Id));
                }

                // One CategoryCommonRepository serves both the existence check before the insert
                // and the name lookup after it.
                CategoryCommonRepository categoryCommonRepository = new CategoryCommonRepository();
                // The null-or-empty test comes first, so CheckCategoryIdExists is never called
                // with an empty id. Either condition sends the group to the fixed fallback
                // category.
                if (string.IsNullOrEmpty(customServiceGroup.Category.Id) || !categoryCommonRepository.CheckCategoryIdExists(customServiceGroup.Category.Id))
                {
                    // This fixed category id is written into the caller's Category object, so the
                    // caller, the stored row and the returned group all end up with it.
                    customServiceGroup.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                }

                // Local server time is stamped on the input group. The same value is bound below
                // and copied into the result, so what is returned matches what was stored.
                customServiceGroup.LastModifiedDate = DateTime.Now;
                database.AddInParameter(databaseCommand, "@name", DbType.String, customServiceGroup.Identity.Name);
                database.AddInParameter(databaseCommand, "@isCustom", DbType.Int32, 1);
                database.AddInParameter(databaseCommand, "@designTimeType", DbType.Int32, designTimeType);
                database.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(customServiceGroup.Category.Id));
                database.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, customServiceGroup.LastModifiedDate);
                // Only the resource reference itself was validated at the start. A null Id reaches
                // ConvertStringToByte as it is.
                database.AddInParameter(databaseCommand, "@LastModifiedResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));

                // A clash on UNIQUE_ID shows up as a primary key violation, and the catch below
                // treats it as a duplicate only during import. A unique constraint violation is
                // mapped to the group-name-already-exists user error.
                database.ExecuteNonQuery(databaseCommand);

                // The result takes DesignTimeType from the value computed above, which is the
                // value actually inserted.
                result = new CustomServiceGroup
                {
                    Identity = customServiceGroup.Identity,
                    Category = customServiceGroup.Category,
                    LastModifiedDate = customServiceGroup.LastModifiedDate,
                    DesignTimeType = designTimeType,
                    LastModifiedBy = resource
                };

                // The name is looked up after the insert so the returned category has a display
                // name, including when the fallback id was used. Result.Category is the caller's
                // Category object, so the caller's category name changes too. An empty name leaves
                // any name the input already had.
                string categoryName = categoryCommonRepository.GetCategoryName(customServiceGroup.Category.Id);
                if (!string.IsNullOrEmpty(categoryName))
                {
                    result.Category.Name = categoryName;
                }
            }
            catch (DbException dbException)
            {
                // A primary key clash counts as a duplicate item only when isImport is true.
                // Outside import, or for any other database error, the exception is rethrown:
                // unique-constraint errors as the group-name user error, and everything else as
                // DatabaseOperationFailed.
                if (isImport && DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    validationData = validationData ?? new ProcessImportItemValidationData();
                    // The duplicate entry records the id and name that were tried. IsDuplicateName
                    // keeps its default here, which tells an id clash apart from the name clashes
                    // that ImportCustomServiceGroup reports.
                    ProcessImportDuplicateItem processImportDuplicateItem = new ProcessImportDuplicateItem();
                    processImportDuplicateItem.Id = customServiceGroup.Identity.Id;
                    processImportDuplicateItem.Name = customServiceGroup.Identity.Name;
                    validationData.DuplicateData.Add(processImportDuplicateItem);
                }
                else
                {
                    if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.CustomServiceGroupNameAlreadyExist, dbException);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
                    }
                }
            }

            // After a recorded import duplicate this is still the default group created at the
            // start, with no identity or design time type.
            return result;
        }

        /// <summary>
        /// Add Custom Service
        /// </summary>
        /// <param name="customService">Custom Service</param>
        public void AddCustomService(CustomServiceSummary customService, string customServiceData)
        {
            // Writes one version row of a custom service exactly as given. Unlike the group
            // insert, it generates no id, checks no category and sets no timestamp. The group link
            // comes from Identity.Group.Id, and customServiceData is stored as DATA_XML. Nothing
            // is caught here, so a DbException reaches the caller. AddCustomService(CustomService,
            // ...) relies on this to sort primary key and unique constraint errors.
            ArgumentValidator.ValidateForNotNull("customService", customService);
            string sqlQuery = @"INSERT INTO ACTIVITY_TYPE_IMPL (UNIQUE_ID, VERSION, CATEGORY_ID, ACTIVITY_TYPE_ID, NAME, DATA_XML, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID)
                              VALUES (@UniqueId, @Version, @CategoryId, @ActivityTypeId, @Name, @DataXml, @LastModifiedDate, @LastModifiedResourceId)";

            DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlQuery);
            // UNIQUE_ID plus VERSION identify one stored version. The delete, version-list and
            // single-read queries all select by these columns.
            database.AddInParameter(databaseCommand, "@UniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(customService.Identity.Id));
            database.AddInParameter(databaseCommand, "@Version", DbType.Double, customService.Identity.Version);
            database.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(customService.Category.Id));
            database.AddInParameter(databaseCommand, "@ActivityTypeId", DbType.Binary, BinaryConverter.ConvertStringToByte(customService.Identity.Group.Id));
            database.AddInParameter(databaseCommand, "@Name", DbType.String, customService.Identity.Name);
            // The string is bound as an XML parameter, so SQL Server parses it as XML when the
            // command runs. A null string is passed on as it is.
            database.AddInParameter(databaseCommand, "@DataXml", DbType.Xml, customServiceData);
            database.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, customService.LastModifiedDate);
            // LastModifiedBy is dereferenced with no check, so a summary without it fails here
            // before anything is written.
            database.AddInParameter(databaseCommand, "@LastModifiedResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(customService.LastModifiedBy.Id));
            database.ExecuteNonQuery(databaseCommand);
        }

        /// <summary>
        /// Imports Custom Service Group
        /// </summary>
        /// <param name="customServiceGroup">custom Service Group</param>
        /// <param name="resource">Last modified resource</param>
        /// <param name="overwrite">Is over riding flag</param>
        /// <param name="customServiceGroups">Returns input and modified object references for Custom Service Group</param>
        /// <returns>custom Service Group</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "This is required as agreed with Arch team")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is required as agreed with Arch team")]
        public ProcessImportItemValidationData ImportCustomServiceGroup(CustomServiceGroup customServiceGroup, ResourceIdentity resource, ref Dictionary<CustomServiceGroup, CustomServiceGroup> customServiceGroups, bool overwrite = false)
        {
            // Compares an imported group with what is stored, using one lookup on its id and
            // design time type. If both match, the group is updated only when overwrite is set. If
            // the id matches but the type differs, customServiceGroups gets one entry mapping the
            // input to a copy carrying the stored type, and nothing is written. If only the type
            // matches, the entry gets a new type and the group is inserted. If neither matches,
            // the group is simply inserted. If no duplicate was recorded, a clash with another
            // row's name is then reported.
            ArgumentValidator.ValidateForNotNull("customServiceGroup", customServiceGroup);

            // This instance gathers every duplicate for this group. It is also passed into
            // AddCustomServiceGroup, so an id clash found by the insert lands here too.
            ProcessImportItemValidationData validationData = new ProcessImportItemValidationData();

            try
            {
                // An empty id and a type of 0 mean "no matching row". With no match, an input
                // whose DesignTimeType is 0 still satisfies the type-only test below and takes the
                // remap branch.
                string id = string.Empty;
                int designTimeType = 0;
                // Query to Check Whether Unique Id and Id exists in Database
                string sqlQuery = @"SELECT UNIQUE_ID, DESIGN_TIME_TYPE FROM ACTIVITY_TYPE WHERE (UNIQUE_ID = @uniqueId AND DESIGN_TIME_TYPE = @designtimetype) OR (UNIQUE_ID = @uniqueId AND DESIGN_TIME_TYPE != @designtimetype) OR (UNIQUE_ID != @uniqueId AND DESIGN_TIME_TYPE = @designtimetype)";

                // Creating object of Database Access
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The three OR branches together match any row that shares the id, the design time
                // type or both. Several rows can match, for example one by id and another by type,
                // and only the first row the reader returns is used.
                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlQuery);
                database.AddInParameter(databaseCommand, "@uniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(customServiceGroup.Identity.Id));
                // The design time type is sent as a 16-bit integer parameter and the id as binary,
                // in the same form that AddCustomServiceGroup stores.
                database.AddInParameter(databaseCommand, "@designtimetype", DbType.Int16, customServiceGroup.DesignTimeType);

                using (DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
                {
                    // The first row is read only when its UNIQUE_ID is not NULL. Otherwise the "no
                    // match" values set above remain.
                    if (databaseReader.Read() && !databaseReader.IsDBNull(0))
                    {
                        // The stored binary id is turned back into a string so it can be compared
                        // with the input id. The equality test below is an ordinary string
                        // comparison, so the input id must be in the same textual form that
                        // ConvertByteToString produces.
                        id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        designTimeType = Convert.ToInt32(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    }
                }

                // Same id and same type means the group is already present as it is. Without
                // overwrite, nothing is written and only the name check after the catch runs.
                if (id == customServiceGroup.Identity.Id && designTimeType == customServiceGroup.DesignTimeType)
                {
                    // Job custom SERVICE Group already exist
                    if (overwrite)
                    {
                        // The update rewrites name, category, modifier and time and leaves the
                        // design time type alone. Its validation requires a non-empty name, id and
                        // category id.
                        UpdateCustomServiceGroup(customServiceGroup, resource);
                    }
                }
                else
                {
                    // Custom SERVICE Group Unique Id Exist with diff DesignTimeType
                    if (id == customServiceGroup.Identity.Id && designTimeType != customServiceGroup.DesignTimeType)
                    {
                        // The caller's dictionary is replaced, not added to, so any entries passed
                        // in are dropped and exactly one mapping comes back.
                        customServiceGroups = new Dictionary<CustomServiceGroup, CustomServiceGroup>();

                        // The copy shares the input's Identity and Category objects and differs
                        // only in DesignTimeType, which is set to the type already stored for this
                        // id. No insert follows in this branch.
                        CustomServiceGroup duplicatedCustomServiceGroup4 = new CustomServiceGroup();
                        duplicatedCustomServiceGroup4.Identity = customServiceGroup.Identity;
                        duplicatedCustomServiceGroup4.DesignTimeType = designTimeType;
                        duplicatedCustomServiceGroup4.LastModifiedBy = customServiceGroup.LastModifiedBy;
                        duplicatedCustomServiceGroup4.LastModifiedDate = customServiceGroup.LastModifiedDate;
                        duplicatedCustomServiceGroup4.Category = customServiceGroup.Category;
                        customServiceGroups.Add(customServiceGroup, duplicatedCustomServiceGroup4);
                    }
                    else
                    {
                        // Custom SERVICE Group Unique Id Not Exist with same DesignTimeType
                        if (id != customServiceGroup.Identity.Id && designTimeType == customServiceGroup.DesignTimeType)
                        {
                            // Another row already uses this design time type under a different id,
                            // so the mapping gives the imported group a new type before it is
                            // inserted below.
                            customServiceGroups = new Dictionary<CustomServiceGroup, CustomServiceGroup>();

                            CustomServiceGroup duplicatedCustomServiceGroup5 = new CustomServiceGroup();
                            duplicatedCustomServiceGroup5.Identity = customServiceGroup.Identity;
                            // This number is one more than the largest type in the whole table,
                            // custom or not.
                            duplicatedCustomServiceGroup5.DesignTimeType = GetUpdatedDesignTimeType();
                            duplicatedCustomServiceGroup5.LastModifiedBy = customServiceGroup.LastModifiedBy;
                            duplicatedCustomServiceGroup5.LastModifiedDate = customServiceGroup.LastModifiedDate;
                            duplicatedCustomServiceGroup5.Category = customServiceGroup.Category;
                            customServiceGroups.Add(customServiceGroup, duplicatedCustomServiceGroup5);
                        }

                        // Runs for both the type-clash case and the no-match case. IsImport is
                        // true, so a primary key clash during the insert goes into validationData
                        // and is not thrown.
                        AddCustomServiceGroup(customServiceGroup, resource, true, validationData);
                    }
                }
            }
            catch (DbException dbException)
            {
                // This handler covers the lookup query and any primary key violation that escapes
                // the nested calls. It is recorded the same way as in AddCustomServiceGroup, and
                // other errors are rethrown with the group error codes.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    ProcessImportDuplicateItem processImportDuplicateItem = new ProcessImportDuplicateItem();
                    processImportDuplicateItem.Id = customServiceGroup.Identity.Id;
                    processImportDuplicateItem.Name = customServiceGroup.Identity.Name;
                    validationData.DuplicateData.Add(processImportDuplicateItem);
                }
                else
                {
                    if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.CustomServiceGroupNameAlreadyExist, dbException);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
                    }
                }
            }

            // The name check runs only when no id duplicate was recorded, so each group gets at
            // most one entry. It excludes rows with this group's own id, so a row just inserted or
            // updated here never matches itself.
            if (validationData.DuplicateData.Count == 0 && this.IsDuplicateCustomServiceGroupName(customServiceGroup))
            {
                ProcessImportDuplicateItem processImportDuplicateItem = new ProcessImportDuplicateItem();
                processImportDuplicateItem.Id = customServiceGroup.Identity.Id;
                processImportDuplicateItem.Name = customServiceGroup.Identity.Name;
                // IsDuplicateName marks this entry as a name clash with a different group, not an
                // id clash.
                processImportDuplicateItem.IsDuplicateName = true;
                validationData.DuplicateData.Add(processImportDuplicateItem);
            }

            // An empty DuplicateData collection means the group was stored, updated or mapped
            // without any conflict.
            return validationData;
        }

        /// <summary>
        /// Add Custom Service
        /// </summary>
        /// <param name="customService">Custom Service</param>
        /// <param name="resource">Last modified resource</param>
        /// <param name="isImport">Is package import flag</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        public ProcessImportItemValidationData AddCustomService(CustomService customService, ResourceIdentity resource, bool isImport)
        {
            // Puts the service into a fallback category when needed, serializes Data to XML and
            // hands the insert to the summary overload. The resource becomes the modifier, while
            // the service keeps its own LastModifiedDate. Identity.Id is used exactly as supplied,
            // and no id is generated here. The validation data is created before the null check,
            // but it is only filled in the catch or the final name check.
            ProcessImportItemValidationData validationData = new ProcessImportItemValidationData();
            ArgumentValidator.ValidateForNotNull("customService", customService);
            try
            {
                CategoryCommonRepository categoryCommonRepository = new CategoryCommonRepository();
                // This uses the same fallback rule and fixed category id as AddCustomServiceGroup,
                // and it likewise changes the caller's Category in place.
                if (string.IsNullOrEmpty(customService.Category.Id) || !categoryCommonRepository.CheckCategoryIdExists(customService.Category.Id))
                {
                    customService.Category.Id = "201F370CA5164F76ADDD8EEEFF666AF7";
                }

                // GetCustomService and GetCustomServicesByIdentities read DATA_XML back with
                // ConvertFromXml as CustomServiceData, so the type written here must stay
                // compatible with that read.
                string jobXml = XmlConverter.ConvertToXml(customService.Data);
                // Only the fields the insert needs are copied. Identity is shared, so its Group.Id
                // must already name the owning group.
                CustomServiceSummary service = new CustomServiceSummary
                {
                    Identity = customService.Identity,
                    Category = customService.Category,
                    LastModifiedBy = resource,
                    LastModifiedDate = customService.LastModifiedDate,
                };
                this.AddCustomService(service, jobXml);
            }
            catch (DbException dbException)
            {
                // This mirrors the group insert: during import, an id clash becomes a duplicate
                // entry. Otherwise, unique-constraint errors become the service-name user error
                // and any other error becomes DatabaseOperationFailed.
                if (isImport && DatabaseAccessor.IsPrimaryKeyConstraintError(dbException, DatabaseType.SqlServer))
                {
                    ProcessImportDuplicateItem processImportDuplicateItem = new ProcessImportDuplicateItem();
                    processImportDuplicateItem.Id = customService.Identity.Id;
                    processImportDuplicateItem.Name = customService.Identity.Name;
                    validationData.DuplicateData.Add(processImportDuplicateItem);
                }
                else
                {
                    if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.CustomServiceNameAlreadyExist, dbException);
                    }
                    else
                    {
                        throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
                    }
                }
            }

            // Unlike ImportCustomServiceGroup, the name check runs only during import. It looks
            // only at the latest versions of other services in the same category.
            if (isImport && validationData.DuplicateData.Count == 0 && this.IsDuplicateCustomServiceName(customService))
            {
                ProcessImportDuplicateItem processImportDuplicateItem = new ProcessImportDuplicateItem();
                processImportDuplicateItem.Id = customService.Identity.Id;
                processImportDuplicateItem.Name = customService.Identity.Name;
                processImportDuplicateItem.IsDuplicateName = true;
                validationData.DuplicateData.Add(processImportDuplicateItem);
            }

            return validationData;
        }

        /// <summary>
        /// Gets next Design Time Type
        /// </summary>
        /// <returns>Returns design time type</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is required as agreed with Arch team")]
        public int GetUpdatedDesignTimeType()
        {
            // Returns one more than the largest DESIGN_TIME_TYPE over all ACTIVITY_TYPE rows,
            // custom or not. For an empty table MAX is NULL and the result stays 0. For example,
            // stored types 3, 10001 and 10002 give 10003.
            int designTimeType = 0;
            // Creating object of Database Access
            DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
            // Default Value
            string sqlQuery = @"SELECT MAX(DESIGN_TIME_TYPE) FROM ACTIVITY_TYPE";
            DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlQuery);
            database.AddInParameter(databaseCommand, "@IsCustom", DbType.Int32, 1);
            using (DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
            {
                if (databaseReader.Read() && !databaseReader.IsDBNull(0))
                {
                    // Here the +1 is applied in C#, whereas AddCustomServiceGroup adds it inside
                    // its SQL.
                    designTimeType = Convert.ToInt32(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture) + 1;
                }
            }

            return designTimeType;
        }

        /// <summary>
        /// Is duplicate custom service group name
        /// </summary>
        /// <param name="customServiceGroup">custom Service Group</param>
        /// <returns>Returns true if duplicate exist</returns>
        public bool IsDuplicateCustomServiceGroupName(CustomServiceGroup customServiceGroup)
        {
            // Returns true when any ACTIVITY_TYPE row, custom or not, has exactly this name under
            // a different id. The group's own row never counts. The name is compared as given,
            // without the trimming that IsDuplicateCustomServiceName applies.
            ArgumentValidator.ValidateForNotNull("customServiceGroup", customServiceGroup);
            bool isExist = false;
            string sqlQuery = string.Empty;
            try
            {
                // Creating object of Database Access
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                sqlQuery = @"SELECT NAME FROM ACTIVITY_TYPE CG
                                WHERE UNIQUE_ID != @UniqueId AND NAME = @Name";

                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlQuery);
                database.AddInParameter(databaseCommand, "@UniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(customServiceGroup.Identity.Id));
                database.AddInParameter(databaseCommand, "@Name", DbType.String, customServiceGroup.Identity.Name);
                using (DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
                {
                    // One matching row is enough, and the remaining rows are not read.
                    if (databaseReader.Read())
                    {
                        isExist = true;
                    }
                }
            }
            catch (DbException dbException)
            {
                // Any database failure here becomes DatabaseOperationFailed, so callers never
                // receive a false result because of a failed query.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }

            return isExist;
        }

        /// <summary>
        /// Is duplicate custom service name
        /// </summary>
        /// <param name="customService">custom Service</param>
        /// <returns>Returns true if duplicate exist</returns>
        public bool IsDuplicateCustomServiceName(CustomService customService)
        {
            // Returns true when a different service, judged by its latest version only, has the
            // same trimmed name in the same category. The correlated MAX(VERSION) subquery ignores
            // older versions, so a name that another service used only in an earlier version is
            // free. The same name in a different category is allowed.
            ArgumentValidator.ValidateForNotNull("customService", customService);
            bool isExist = false;
            try
            {
                // Creating object of Database Access
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sqlQuery = @"SELECT NAME FROM ACTIVITY_TYPE_IMPL CS
                                WHERE UNIQUE_ID != @UniqueId AND NAME = @Name AND CATEGORY_ID = @CategoryId  AND VERSION = (SELECT MAX(VERSION) FROM ACTIVITY_TYPE_IMPL WHERE UNIQUE_ID = CS.UNIQUE_ID)";

                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlQuery);
                database.AddInParameter(databaseCommand, "@UniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(customService.Identity.Id));
                // Only the parameter value is trimmed, so stored names are compared as stored.
                // Identity.Name must be non-null, or Trim throws before the query runs.
                database.AddInParameter(databaseCommand, "@Name", DbType.String, customService.Identity.Name.Trim());
                database.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(customService.Category.Id));
                using (DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        isExist = true;
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }

            return isExist;
        }

        /// <summary>
        /// delete custom Service Group
        /// </summary>
        /// <param name="customServiceGroupIdentity">custom Service Group Identity to be deleted</param>
        public void DeleteCustomServiceGroup(CustomServiceGroupIdentity customServiceGroupIdentity)
        {
            // Refuses to delete a group while any service version still refers to it, and
            // otherwise deletes its ACTIVITY_TYPE row by id. An id with no row deletes nothing and
            // raises no error.
            ArgumentValidator.ValidateForNotNull("customServiceGroupIdentity", customServiceGroupIdentity);
            try
            {
                if (this.IsCustomServiceGroupInUse(customServiceGroupIdentity))
                {
                    // Raised before the DELETE runs, so a group in use is left untouched.
                    throw ExceptionHandler.CreateUserException(ErrorCode.CustomServiceGroupInUse, new UserException());
                }

                // Creating object of Database Access
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sqlQuery = @"DELETE FROM ACTIVITY_TYPE WHERE UNIQUE_ID = @Id";
                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlQuery);
                database.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(customServiceGroupIdentity.Id));
                // Only the group row is deleted. The check above guarantees that no
                // ACTIVITY_TYPE_IMPL row points at it at that moment.
                database.ExecuteNonQuery(databaseCommand);
            }
            catch (UserException useException)
            {
                // A UserException caught here is rethrown with the in-use error code, whatever
                // raised it. Only SqlException is mapped to the system error, and any other
                // DbException passes out unchanged.
                throw ExceptionHandler.CreateUserException(ErrorCode.CustomServiceGroupInUse, useException);
            }
            catch (SqlException sqlException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, sqlException);
            }
        }

        /// <summary>
        /// Is Custom SERVICE Group assoicated to Activity type
        /// </summary>
        /// <param name="customServiceGroupIdentity">Custom Service Group Identity</param>
        /// <returns>Returns true if custom service group associated to service type</returns>
        public bool IsCustomServiceGroupInUse(CustomServiceGroupIdentity customServiceGroupIdentity)
        {
            // Returns true when at least one ACTIVITY_TYPE_IMPL row, of any version, has this
            // group as its ACTIVITY_TYPE_ID. Older versions count too, unlike in
            // GetCustomServicesGroupAssociations, which looks only at latest versions.
            ArgumentValidator.ValidateForNotNull("customServiceGroupIdentity", customServiceGroupIdentity);
            bool isActivityTypeInUse = false;
            string sqlQuery = string.Empty;
            try
            {
                sqlQuery = @"SELECT ACTIVITY_TYPE_ID from ACTIVITY_TYPE_IMPL WHERE ACTIVITY_TYPE_ID = @GroupId ";

                // Creating object of Database Access
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlQuery);
                database.AddInParameter(databaseCommand, "@GroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(customServiceGroupIdentity.Id));

                using (DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        isActivityTypeInUse = true;
                    }
                    // Returning inside the using block still disposes the reader before the value
                    // reaches the caller.
                    return isActivityTypeInUse;
                }
            }
            catch (SqlException sqlException)
            {
                // Only SqlException is wrapped, and other exception types propagate as they are.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, sqlException);
            }
        }

        /// <summary>
        /// Delete custom Service
        /// </summary>
        /// <param name="customServiceIdentity">Custom Service Identity to be deleted</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <param name="isSolutionRollback">Solution rollback purpose</param>
        /// <returns>Returns true if the item was deleted from source control.</returns> 
        public bool DeleteCustomService(CustomServiceIdentity customServiceIdentity, ResourceIdentity resourceIdentity, bool isSolutionRollback = false, TagIdentityCollection tags = null)
        {
            // Deletes a service version together with its process data. Outside rollback it
            // removes that version and all lower ones, and in rollback only that exact version.
            // The steps run in this order: lock check, form references, job check, read of the
            // latest version, process map, service rows, all process notes for the id, and then
            // source control. The method returns true only outside rollback when the given version
            // was the latest, and in that case it also removes the source control item.
            bool sourceControlItemDelete = false;
            try
            {
                // The argument checks sit inside the try, but they don't raise DbException, so
                // their exceptions pass straight out of the handler below.
                ArgumentValidator.ValidateForNotNull("customServiceIdentity", customServiceIdentity);
                ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

                // Creating object of Database Access
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                ProcessCommonRepository processCommonRepository = new ProcessCommonRepository();

                // The service id and version double as a process identity. GetCustomServices joins
                // BUSINESS_PROCESS on PROCESS_ID = UNIQUE_ID, so a service and its business
                // process share one id.
                ProcessIdentity processIdentity = new ProcessIdentity { Id = customServiceIdentity.Id, Version = customServiceIdentity.Version };

                // A null result means nobody holds the lock. Otherwise it names the resource that
                // holds it.
                ResourceIdentity lockedByResource = processCommonRepository.IsProcessLocked(processIdentity);

                // Check if the job is locked by another resource
                if (lockedByResource != null && resourceIdentity.Id != "7DF43CCDF24611D2804B00104B71BD10" && lockedByResource.Id != resourceIdentity.Id)
                {
                    // This is reached when another resource holds the lock. A lock held by the
                    // caller is allowed, and a fixed resource id skips the check entirely. Nothing
                    // has been deleted at this point.
                    throw ExceptionHandler.CreateUserException(ErrorCode.ProcessLockedByOtherResource, null);
                }

                // Form references are removed only after the lock check has passed.
                FormIdentity formIdentity = new FormIdentity(customServiceIdentity.Id);
                // The form identity uses the service's id and version, so the references removed
                // are those of the version being deleted.
                formIdentity.Version = customServiceIdentity.Version;
                this.formRepository.DeleteFormReferences(formIdentity, false);

                string sqlQuery = @"DELETE FROM ACTIVITY_TYPE_IMPL WHERE UNIQUE_ID = @customerServiceId ";
                // Normal deletion removes every version up to and including the given one, while
                // rollback removes only that version. With versions 1, 2 and 3 stored, deleting
                // version 2 normally removes 1 and 2 and keeps 3, and a rollback of version 2
                // removes only 2.
                if (!isSolutionRollback)
                {
                    sqlQuery += " AND VERSION  <= @Version";
                }
                else
                {
                    sqlQuery += " AND VERSION  = @Version";
                }

                // The command is prepared now, but it runs only after the job check and the map
                // deletion have returned without throwing.
                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlQuery);
                database.AddInParameter(databaseCommand, "@customerServiceId", DbType.Binary, BinaryConverter.ConvertStringToByte(customServiceIdentity.Id));
                database.AddInParameter(databaseCommand, "@Version", DbType.Double, customServiceIdentity.Version);

                JobCommonRepository jobCommonRepository = new JobCommonRepository();
                // Called with the same rollback flag before any process or service row is touched.
                jobCommonRepository.IsMapInvolvedInJobs(processIdentity, isSolutionRollback);

                // The latest version is read before DeleteMap, so it reflects the versions that
                // existed when this call began. This is needed for the source control decision at
                // the end.
                ProcessVersion latestVersion = processCommonRepository.GetProcessLatestVersion(processIdentity);
                // This identity is equal to processIdentity. The rollback flag and the optional
                // tags are passed straight through to the map deletion.
                processCommonRepository.DeleteMap(new ProcessIdentity { Id = customServiceIdentity.Id, Version = customServiceIdentity.Version }, isSolutionRollback, tags);
                // The service rows are removed only after the process map, using the version range
                // chosen above.
                database.ExecuteNonQuery(databaseCommand);

                // Delete process note for process
                sqlQuery = @"Delete from BUSINESS_PROCESS_NOTE where PROCESS_ID = @ProcessId";
                // Notes are deleted for the whole process id, whatever version or rollback flag
                // was given.
                databaseCommand = database.GetSqlStringCommand(sqlQuery);
                database.AddInParameter(databaseCommand, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                database.ExecuteNonQuery(databaseCommand);

                // Suppose version 3 is the latest. Deleting version 3 normally removes versions 1
                // to 3, so the source control item is dropped and true is returned. Deleting
                // version 2 leaves version 3, and false is returned.
                if (!isSolutionRollback && latestVersion.LatestVersion == customServiceIdentity.Version)
                {
                    // The flag is set before the source control call. If that call throws, the
                    // exception propagates and no value is returned.
                    sourceControlItemDelete = true;
                    // Source control item delete
                    ISourceControlRepository sourceControlRepository = RepositoryFactory.CreateSourceControlRepository();
                    SourceControlItemIdentity sourceControlItemIdentity = new SourceControlItemIdentity();
                    sourceControlItemIdentity.Id = customServiceIdentity.Id;
                    sourceControlRepository.DeleteItemFromSourceControl(sourceControlItemIdentity);
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is mapped here. The lock-violation user exception and any
                // exceptions from the other repositories leave unchanged unless they are
                // DbException.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }

            return sourceControlItemDelete;
        }

        /// <summary>
        /// Gets the custom Service Groups of Agility
        /// </summary>
        /// <param name="customServiceGroupFilter">custom Service Group Filter for filtering the result</param>
        /// <param name="resourceIdentity">Resource Identity</param>
        /// <returns>Returns the list of custom Service Group</returns> 
        public CustomServiceGroupCollection GetCustomServiceGroups(CustomServiceGroupFilter customServiceGroupFilter, ResourceIdentity resourceIdentity)
        {
            // Lists custom groups sorted by name. Optional filters narrow them by a name
            // substring, by category, and by the categories that the resource, or any group it
            // belongs to, can access. Each filter clause is spliced into one of the placeholders
            // {0} to {2}, and its parameter is added later under the same test. The clause tests
            // and parameter tests must stay identical, or the command has an unbound name or an
            // unused parameter.
            ArgumentValidator.ValidateForNotNull("customServiceGroupFilter", customServiceGroupFilter);
            CustomServiceGroupCollection customServiceGroups = new CustomServiceGroupCollection();
            try
            {
                // Creating object of Database Access
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // The LEFT JOIN keeps groups without a category row. Both the category and access
                // filters test C.CATEGORY_ID, however, so when either filter is active, groups
                // without a matching category row are left out.
                string sqlQuery = @"SELECT AT.UNIQUE_ID, AT.NAME, AT.DESIGN_TIME_TYPE, AT.CATEGORY_ID, AT.LAST_MODIFIED_DATE, AT.LAST_MODIFIED_RESOURCE_ID, C.NAME FROM ACTIVITY_TYPE AT LEFT OUTER JOIN CATEGORY C ON AT.CATEGORY_ID = C.CATEGORY_ID WHERE AT.IS_CUSTOM = @isCustom  {0} {1} {2} ORDER BY AT.NAME";
                string searchQuery = string.Empty;
                string categiryQuery = string.Empty;
                string accesstokenQuery = string.Empty;

                // for search text filter
                if (!string.IsNullOrEmpty(customServiceGroupFilter.SearchText))
                {
                    // The search text is wrapped in % when it is bound, so it matches anywhere in
                    // the name. Any % or _ typed inside SearchText acts as a LIKE wildcard.
                    searchQuery = " AND AT.NAME LIKE @SearchText ";
                }

                // for category filter
                if (customServiceGroupFilter.Category != null && !string.IsNullOrWhiteSpace(customServiceGroupFilter.Category.Id) && customServiceGroupFilter.Category.Id != "DF6F07856D1D47BBB68F35901162EAD1")
                {
                    // A null, blank or fixed special category id adds no category filter, so it
                    // lists groups of every category.
                    categiryQuery = " AND C.CATEGORY_ID = @CategoryId ";
                }

                // access token for custom service group
                if (resourceIdentity != null && !string.IsNullOrEmpty(resourceIdentity.Id))
                {
                    // A category is visible when it is granted to the resource directly or to a
                    // group the resource is a direct member of. Only one level of GROUP_MEMBERS is
                    // followed.
                    accesstokenQuery =
                        " AND C.CATEGORY_ID IN (SELECT CA.CATEGORY_ID FROM CATEGORY_ACCESS CA WHERE CA.RESOURCE_ID = @ResourceID OR CA.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID FROM GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID))";
                }

                // Unused placeholders become empty strings. The query text contains no other
                // braces, so string.Format only fills in the three clauses.
                sqlQuery = string.Format(CultureInfo.InvariantCulture, sqlQuery, searchQuery, categiryQuery, accesstokenQuery);

                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlQuery);
                database.AddInParameter(databaseCommand, "@isCustom", DbType.Int32, 1);
                if (!string.IsNullOrEmpty(customServiceGroupFilter.SearchText))
                {
                    database.AddInParameter(databaseCommand, "@SearchText", DbType.String, "%" + customServiceGroupFilter.SearchText + "%");
                }

                // This test must match the one that added the category clause above.
                if (customServiceGroupFilter.Category != null && !string.IsNullOrWhiteSpace(customServiceGroupFilter.Category.Id) && customServiceGroupFilter.Category.Id != "DF6F07856D1D47BBB68F35901162EAD1")
                {
                    database.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(customServiceGroupFilter.Category.Id));
                }

                if (resourceIdentity != null && !string.IsNullOrEmpty(resourceIdentity.Id))
                {
                    database.AddInParameter(databaseCommand, "@ResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                }

                using (DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        CustomServiceGroup customServiceGroup = new CustomServiceGroup();
                        customServiceGroup.Identity = new CustomServiceGroupIdentity();
                        customServiceGroup.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        customServiceGroup.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        customServiceGroup.DesignTimeType = Convert.ToInt32(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        // Without a category id the group's Category is left as constructed. With
                        // one, its name comes from the joined CATEGORY row in column 6.
                        if (!databaseReader.IsDBNull(3))
                        {
                            customServiceGroup.Category = new CategoryIdentity();
                            customServiceGroup.Category.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(3));
                            customServiceGroup.Category.Name = Convert.ToString(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        }

                        // The modified date and modifier columns are read with no null guard, so
                        // stored rows must have both filled.
                        customServiceGroup.LastModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        customServiceGroup.LastModifiedBy = new ResourceIdentity();
                        customServiceGroup.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(5));
                        customServiceGroups.Add(customServiceGroup);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }

            return customServiceGroups;
        }

        /// <summary>
        /// Gets the custom Service Group Name
        /// </summary>
        /// <param name="designTimeType">design Time Type of custom service group</param>
        /// <returns>string</returns>
        public string GetCustomServiceGroupName(int designTimeType)
        {
            // Returns the name of the first ACTIVITY_TYPE row with this design time type, custom
            // or not, or an empty string when there is none.
            string customServiceGroupName = string.Empty;
            try
            {
                // Creating object of Database Access
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string sqlQuery = @"SELECT NAME FROM ACTIVITY_TYPE WHERE DESIGN_TIME_TYPE=@designTimeType";

                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlQuery);
                database.AddInParameter(databaseCommand, "@designTimeType", DbType.Int32, designTimeType);
                using (DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        customServiceGroupName = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }

            return customServiceGroupName;
        }

        /// <summary>
        /// Gets the custom Service Groups of Agility
        /// </summary>
        /// <param name="collection">Collection of Custom Service Group Ids</param>
        /// <returns>Returns the list of custom Service Group</returns> 
        public CustomServiceGroupCollection GetCustomServiceGroupsByIdentities(StringCollection collection)
        {
            // Loads the custom groups whose ids are in the collection, sorted by name rather than
            // by input order. Ids that are not found or not custom simply produce no row. At least
            // one id is needed: with an empty collection groupIds stays null, the IN list is
            // empty, and the database rejects the statement, which surfaces as
            // DatabaseOperationFailed.
            ArgumentValidator.ValidateForNotNull("collection", collection);
            CustomServiceGroupCollection customServiceGroups = new CustomServiceGroupCollection();
            string groupIds = null;
            try
            {
                if (collection != null && collection.Count > 0)
                {
                    // For three ids this yields "@GroupId0, @GroupId1, @GroupId2". AddIdParameters
                    // below binds the same names, in the same order.
                    groupIds = GetIdParameterNames(collection, "@GroupId");
                }

                // Creating object of Database Access
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string sqlQuery = @"SELECT UNIQUE_ID, NAME,  DESIGN_TIME_TYPE, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID, CATEGORY_ID FROM ACTIVITY_TYPE WHERE IS_CUSTOM=@isCustom AND UNIQUE_ID IN ( " + groupIds + ") ORDER BY NAME";
                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlQuery);
                database.AddInParameter(databaseCommand, "@isCustom", DbType.Int32, 1);
                // The same collection and prefix as above are used, so each placeholder in the IN
                // list gets exactly one binary value.
                AddIdParameters(database, databaseCommand, collection, "@GroupId");

                using (DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        CustomServiceGroup customServiceGroup = new CustomServiceGroup();
                        customServiceGroup.Identity = new CustomServiceGroupIdentity();
                        customServiceGroup.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        customServiceGroup.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        customServiceGroup.DesignTimeType = Convert.ToInt32(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        customServiceGroup.LastModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        customServiceGroup.LastModifiedBy = new ResourceIdentity();
                        customServiceGroup.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(4));
                        // Unlike GetCustomServiceGroups, only the category id is loaded here, not
                        // its name, and the column is read with no null guard.
                        customServiceGroup.Category = new CategoryIdentity();
                        customServiceGroup.Category.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(5));
                        customServiceGroups.Add(customServiceGroup);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }

            return customServiceGroups;
        }

        /// <summary>
        /// Gets the custom SERVICE Summary
        /// </summary>
        /// <param name="customServiceFilter">filter to get custom services</param>
        /// <returns>Returns collection of custom Service Summary</returns> 
        public CustomServiceSummaryCollection GetCustomServices(CustomServiceFilter customServiceFilter)
        {
            // Lists one summary per custom service: the version matching its business process's
            // latest version, with group, modifier, description, lock holder and source control
            // status, sorted by name. The DT expression joins service rows to processes, source
            // control items and resources, with filter joins appended to the join chain. The outer
            // query groups by every column except item status and takes MAX(ITEM_STATUS),
            // collapsing several source control rows into one row per service version.
            ArgumentValidator.ValidateForNotNull("customServiceFilter", customServiceFilter);
            CustomServiceSummaryCollection customServices = new CustomServiceSummaryCollection();
            try
            {
                // Creating object of Database Access
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                StringBuilder sqlQuery = new StringBuilder();

                // CS.VERSION must equal the highest BUSINESS_PROCESS version for the id, so a
                // service is listed only when its stored version matches that process version. The
                // {0} inside that subquery receives the status condition later.
                sqlQuery.Append(@"WITH DT AS (SELECT DISTINCT CS.UNIQUE_ID AS CS_UNIQUE_ID, CS.NAME AS CS_NAME, CS.VERSION AS CS_VERSION, CG.UNIQUE_ID AS CG_UNIQUE_ID, CG.NAME AS CG_NAME, CS.LAST_MODIFIED_DATE AS LAST_MODIFIED_DATE, CS.LAST_MODIFIED_RESOURCE_ID AS LAST_MODIFIED_RESOURCE_ID, RESOURCE.RESOURCE_NAME AS RESOURCE_NAME, RESOURCE.RESOURCE_TYPE AS RESOURCE_TYPE, BP.DESCRIPTION AS DESCRIPTION, BP.LOCKED_BY AS LOCKED_BY, RESOURCE1.RESOURCE_NAME AS RESOURCE1_RESOURCE_NAME, SC_ITEM.STATUS AS ITEM_STATUS
                             FROM ACTIVITY_TYPE_IMPL CS                             
                             INNER JOIN BUSINESS_PROCESS BP ON BP.PROCESS_ID = CS.UNIQUE_ID  AND BP.VERSION = CS.VERSION
                             AND CS.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=CS.UNIQUE_ID {0})
                             LEFT OUTER JOIN SOURCE_CONTROL_ITEM SC_ITEM ON SC_ITEM.ITEM_ID = CS.UNIQUE_ID 
                             LEFT JOIN AW_RESOURCE RESOURCE ON CS.LAST_MODIFIED_RESOURCE_ID = RESOURCE.RESOURCE_ID
                             LEFT JOIN AW_RESOURCE RESOURCE1 ON BP.LOCKED_BY = RESOURCE1.RESOURCE_ID");
                DatabaseParameterCollection dbParameters = new DatabaseParameterCollection();
                string statusCondition = string.Empty;

                if (customServiceFilter != null)
                {
                    // The inner join drops services whose group row is missing. Group conditions
                    // appended later start with AND, so they extend the ON clause of the last join
                    // appended.
                    sqlQuery.Append(@" INNER JOIN ACTIVITY_TYPE CG ON CS.ACTIVITY_TYPE_ID = CG.UNIQUE_ID");

                    // Check whether to check for Access token
                    if (customServiceFilter.UseAccessToken)
                    {
                        // Matches tokens on the process's latest version with the requested access
                        // type, granted to the resource or to a group it belongs to directly.
                        // Several matching tokens multiply rows, and the DISTINCT in DT removes
                        // those copies.
                        sqlQuery.Append(@" INNER JOIN ACCESS_TOKEN ON ACCESS_TOKEN.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS BP2 WHERE BP2.PROCESS_ID = BP.PROCESS_ID) AND

                                BP.PROCESS_ID = ACCESS_TOKEN.OWNER_ID AND

                                ACCESS_TOKEN.ACCESS_TYPE = @AccessType AND
                                (ACCESS_TOKEN.RESOURCE_ID = @ResourceID

                                OR ACCESS_TOKEN.RESOURCE_ID IN(SELECT GROUP_RESOURCE_ID FROM

                                GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID)) ");
                    }

                    // A group id takes precedence over a group name when both are set. The same
                    // precedence must be used when the parameters are bound below.
                    if (customServiceFilter.CustomServiceGroup != null)
                    {
                        if (!string.IsNullOrEmpty(customServiceFilter.CustomServiceGroup.Id))
                        {
                            // This is appended to an inner join's ON clause, so it works as a
                            // filter. Depending on UseAccessToken, that join is the group join or
                            // the access token join.
                            sqlQuery.Append(@" AND CG.UNIQUE_ID = @GroupId");
                        }
                        else if (!string.IsNullOrEmpty(customServiceFilter.CustomServiceGroup.Name))
                        {
                            sqlQuery.Append(@" AND CG.NAME = @GroupName");
                        }
                    }

                    // Check whether to add where clause to filter by search text and category
                    SearchTextSqlGenerator searchTextSqlGenerator = new SearchTextSqlGenerator();

                    // The generator receives the service's category and name columns. Whatever
                    // clause it builds is appended to the join chain, and its parameters come back
                    // through dbParameters.
                    SearchTextFilter searchTextFilter = new SearchTextFilter
                    {
                        Category = customServiceFilter.Category,
                        SearchText = customServiceFilter.SearchText,
                        Resource = customServiceFilter.ResourceIdentity,
                        CategoryColumn = "CS.CATEGORY_ID",
                        SearchColumn = "CS.NAME"
                    };
                    // The generator runs only when a category id is set. The out argument then
                    // replaces the empty parameter collection created above, and SearchText
                    // reaches the query only through this call.
                    if (searchTextFilter.Category != null && !string.IsNullOrEmpty(customServiceFilter.Category.Id))
                    {
                        sqlQuery.Append(searchTextSqlGenerator.GetCategoryWhereClauseForSearchText(searchTextFilter, out dbParameters));
                    }

                    // Check whether to filter by status

                    if (customServiceFilter.UseStatus)
                    {
                        // The clause goes inside the MAX(VERSION) subquery over BUSINESS_PROCESS.
                        // With UseStatus, "latest" then means the latest version that has this
                        // status.
                        statusCondition = " AND STATUS = @Status";
                    }
                }

                // The replacement runs even when statusCondition is empty, so no literal {0} ever
                // reaches SQL Server.
                sqlQuery.Replace("{0}", statusCondition);

                // This closes DT and adds the grouping query. Its column order fixes the reader
                // indexes used below.
                sqlQuery.Append(@")(SELECT CS_UNIQUE_ID, CS_NAME, CS_VERSION, CG_UNIQUE_ID, CG_NAME, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID, RESOURCE_NAME, RESOURCE_TYPE, DESCRIPTION, LOCKED_BY, RESOURCE1_RESOURCE_NAME, MAX(ITEM_STATUS) AS ITEM_STATUS FROM dt GROUP BY CS_UNIQUE_ID, CS_NAME, CS_VERSION, CG_UNIQUE_ID, CG_NAME, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID, RESOURCE_NAME, RESOURCE_TYPE, DESCRIPTION, LOCKED_BY, RESOURCE1_RESOURCE_NAME) ORDER BY CS_NAME ");

                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlQuery.ToString());

                // These tests mirror the ones that appended @GroupId or @GroupName, so only the
                // parameter actually used in the text is bound.
                if (customServiceFilter != null && customServiceFilter.CustomServiceGroup != null)
                {
                    if (!string.IsNullOrEmpty(customServiceFilter.CustomServiceGroup.Id))
                    {
                        database.AddInParameter(databaseCommand, "@GroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(customServiceFilter.CustomServiceGroup.Id));
                    }
                    else if (!string.IsNullOrEmpty(customServiceFilter.CustomServiceGroup.Name))
                    {
                        database.AddInParameter(databaseCommand, "@GroupName", DbType.String, customServiceFilter.CustomServiceGroup.Name);
                    }
                }

                if (customServiceFilter != null && customServiceFilter.UseStatus)
                {
                    // Status is bound as a 16-bit integer converted from the filter's value.
                    database.AddInParameter(databaseCommand, "@Status", DbType.Int16, Convert.ToInt16(customServiceFilter.Status, CultureInfo.InvariantCulture));
                }

                // Holds whatever parameters the category generator returned. It stays empty when
                // no category id was given.
                if (dbParameters != null && dbParameters.Count > 0)
                {
                    database.AddInParameters(databaseCommand, dbParameters);
                }

                if (customServiceFilter.UseAccessToken)
                {
                    database.AddInParameter(databaseCommand, "@AccessType", DbType.Int16, Convert.ToInt16(customServiceFilter.AccessType, CultureInfo.InvariantCulture));
                    // When UseAccessToken is set, ResourceIdentity must be non-null, because its
                    // Id is read here.
                    database.AddInParameter(databaseCommand, "@ResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(customServiceFilter.ResourceIdentity.Id));
                }

                using (DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        // LastModifiedBy and LockedBy are written into without being created here,
                        // so they must already exist on a newly constructed CustomServiceSummary.
                        CustomServiceSummary customService = new CustomServiceSummary();
                        customService.Identity = new CustomServiceIdentity();
                        customService.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        customService.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        customService.Identity.Version = Convert.ToDouble(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        customService.Identity.Group = new CustomServiceGroupIdentity();
                        customService.Identity.Group.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(3));
                        customService.Identity.Group.Name = Convert.ToString(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        customService.LastModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        customService.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(6));
                        customService.LastModifiedBy.Name = Convert.ToString(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        // Column 8, RESOURCE_TYPE, is selected but not mapped, and Description
                        // comes from column 9.
                        customService.Description = Convert.ToString(databaseReader.GetColumnValue(9), CultureInfo.InvariantCulture);

                        // Column 10 is BP.LOCKED_BY. A NULL there means the service is not locked.
                        if (!databaseReader.IsDBNull(10))
                        {
                            customService.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(10));
                        }

                        if (!databaseReader.IsDBNull(11))
                        {
                            customService.LockedBy.Name = Convert.ToString(databaseReader.GetColumnValue(11), CultureInfo.InvariantCulture);
                        }
                        else if (!databaseReader.IsDBNull(10))
                        {
                            // The service is locked, but the LEFT JOIN found no resource row for
                            // the holder. For example, a LOCKED_BY value with no matching
                            // AW_RESOURCE row gives the name "Unknown".
                            customService.LockedBy.Name = "Unknown";
                        }

                        if (!databaseReader.IsDBNull(12))
                        {
                            // MAX(ITEM_STATUS) is cast straight to the enum. With no source
                            // control row the column is NULL and the status keeps its default.
                            customService.SourceControlStatus = (SourceControlItemStatus)Convert.ToInt16(databaseReader.GetColumnValue(12), CultureInfo.InvariantCulture);
                        }
                        
                        customServices.Add(customService);
                    }
                }

                return customServices;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }
        }

        /// <summary>
        /// Gets the custom SERVICEs of Agility
        /// </summary>
        /// <param name="collection">Collection of Custom Service Ids</param>
        /// <returns>Returns collection of custom Service</returns> 
        public CustomServiceCollection GetCustomServicesByIdentities(StringCollection collection)
        {
            // Returns the latest released version of each listed service, with deserialized Data
            // and category id. An empty collection appends no WHERE and binds no ids, so every
            // service's latest released version is returned, which differs from
            // GetCustomServiceGroupsByIdentities.
            ArgumentValidator.ValidateForNotNull("collection", collection);
            CustomServiceCollection customServices = new CustomServiceCollection();
            string catalogImplIds = null;
            try
            {
                if (collection != null && collection.Count > 0)
                {
                    catalogImplIds = GetIdParameterNames(collection, "@ServiceId");
                }

                // Creating object of Database Access
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                StringBuilder sqlQuery = new StringBuilder();

                // The MAX(VERSION) condition, limited to released process versions, belongs to the
                // group join's ON clause. Service rows whose version is not the latest released
                // one are therefore excluded.
                sqlQuery.Append(@"SELECT CS.UNIQUE_ID, CS.NAME, CS.VERSION, CG.UNIQUE_ID, CG.NAME, CS.LAST_MODIFIED_DATE,
                             CS.LAST_MODIFIED_RESOURCE_ID, RESOURCE.RESOURCE_NAME, RESOURCE.RESOURCE_TYPE, CS.DATA_XML, CS.CATEGORY_ID
                             FROM ACTIVITY_TYPE_IMPL CS                             
                             INNER JOIN BUSINESS_PROCESS BP ON BP.PROCESS_ID = CS.UNIQUE_ID  AND BP.VERSION = CS.VERSION
                             LEFT JOIN AW_RESOURCE RESOURCE ON CS.LAST_MODIFIED_RESOURCE_ID = RESOURCE.RESOURCE_ID
                             LEFT JOIN AW_RESOURCE RESOURCE1 ON BP.LOCKED_BY = RESOURCE1.RESOURCE_ID
                             INNER JOIN ACTIVITY_TYPE CG ON CS.ACTIVITY_TYPE_ID = CG.UNIQUE_ID 
                             AND CS.VERSION = (SELECT MAX(VERSION) FROM BUSINESS_PROCESS WHERE PROCESS_ID=CS.UNIQUE_ID AND STATUS = @released) ");

                if (collection != null && collection.Count > 0)
                {
                    // Placeholders are added only when there are ids. AddIdParameters below binds
                    // one value for each of them.
                    sqlQuery.Append(@" WHERE CS.UNIQUE_ID in (" + catalogImplIds + ")");
                }

                DatabaseParameterCollection dbParameters = new DatabaseParameterCollection();

                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlQuery.ToString());
                // The Released status is converted to Int16, the same type used for @Status in
                // GetCustomServices.
                database.AddInParameter(databaseCommand, "@released", DbType.Int16, Convert.ToInt16(ProcessStatusType.Released, CultureInfo.InvariantCulture));
                AddIdParameters(database, databaseCommand, collection, "@ServiceId");
                if (dbParameters != null && dbParameters.Count > 0)
                {
                    database.AddInParameters(databaseCommand, dbParameters);
                }

                using (DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        CustomService customService = new CustomService();
                        customService.Identity = new CustomServiceIdentity();
                        customService.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        customService.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        customService.Identity.Version = Convert.ToDouble(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        customService.Identity.Group = new CustomServiceGroupIdentity();
                        customService.Identity.Group.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(3));
                        customService.Identity.Group.Name = Convert.ToString(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        customService.LastModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        customService.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(6));
                        customService.LastModifiedBy.Name = Convert.ToString(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture);
                        // DATA_XML in column 9 is deserialized as CustomServiceData, matching the
                        // serialization in AddCustomService. Column 8, RESOURCE_TYPE, is not
                        // mapped.
                        customService.Data = (CustomServiceData)XmlConverter.ConvertFromXml(Convert.ToString(databaseReader.GetColumnValue(9), CultureInfo.InvariantCulture), typeof(CustomServiceData));
                        customService.Category = new CategoryIdentity() { Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(10)) };

                        customServices.Add(customService);
                    }
                }

                return customServices;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }
        }

        /// <summary>
        /// Gets the custom SERVICE version
        /// </summary>
        /// <param name="customServiceIdentity">Custom Service Identity</param>
        /// <returns>Returns collection of custom Service Identity</returns> 
        public CustomServiceIdentityCollection GetCustomServiceVersions(CustomServiceIdentity customServiceIdentity)
        {
            // Lists every stored version of one service id in ascending version order, with names
            // trimmed. The result is empty when the id has no rows.
            ArgumentValidator.ValidateForNotNull("customServiceIdentity", customServiceIdentity);
            CustomServiceIdentityCollection customServiceIdentities = new CustomServiceIdentityCollection();
            try
            {
                // Creating object of Database Access
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                string sqlQuery = @"SELECT DISTINCT 
								CS.UNIQUE_ID,
								CS.NAME,
								CS.VERSION
								FROM ACTIVITY_TYPE_IMPL AS CS 
								WHERE CS.UNIQUE_ID = @UniqueId
                                ORDER BY CS.VERSION ";

                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlQuery);
                database.AddInParameter(databaseCommand, "@UniqueId", DbType.Binary, BinaryConverter.ConvertStringToByte(customServiceIdentity.Id));

                using (DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        CustomServiceIdentity customService = new CustomServiceIdentity();
                        customService.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        customService.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture).Trim();
                        customService.Version = Convert.ToDouble(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        customServiceIdentities.Add(customService);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }

            return customServiceIdentities;
        }

        /// <summary>
        /// Gets the custom service for a given identity
        /// </summary>
        /// <param name="customServiceIdentity">Specify for which service type to get identity</param>
        /// <returns>Returns the custom Service</returns> 
        public CustomService GetCustomService(CustomServiceIdentity customServiceIdentity)
        {
            // Loads one service version together with its group name and deserialized Data. A
            // version of 0 or less selects the highest ACTIVITY_TYPE_IMPL version, and any other
            // value selects that exact version. The inner join to ACTIVITY_TYPE means a service
            // whose group row is missing counts as not found. When no row matches, the method
            // throws rather than returning null.
            ArgumentValidator.ValidateForNotNull("customServiceIdentity", customServiceIdentity);
            CustomService customService = null;
            try
            {
                // Creating object of Database Access
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sqlQuery = "SELECT ATI.UNIQUE_ID, ATI.VERSION, ATI.CATEGORY_ID, ATI.NAME, ATI.ACTIVITY_TYPE_ID, AT.NAME, ATI.DATA_XML, ATI.LAST_MODIFIED_DATE, ATI.LAST_MODIFIED_RESOURCE_ID FROM ACTIVITY_TYPE_IMPL ATI INNER JOIN ACTIVITY_TYPE AT ON ATI.ACTIVITY_TYPE_ID = AT.UNIQUE_ID WHERE ATI.UNIQUE_ID = @CustomServiceId";

                // For example, Version 0 with versions 1 and 2 stored returns version 2, while
                // Version 1 returns version 1. The choice here must match whether @Version is
                // bound below.
                if (customServiceIdentity.Version <= 0)
                {
                    sqlQuery = sqlQuery + " AND ATI.VERSION = (SELECT MAX(VERSION) FROM ACTIVITY_TYPE_IMPL WHERE UNIQUE_ID = @CustomServiceId)";
                }
                else
                {
                    sqlQuery = sqlQuery + " AND ATI.VERSION = @Version";
                }

                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlQuery);
                database.AddInParameter(databaseCommand, "@CustomServiceId", DbType.Binary, BinaryConverter.ConvertStringToByte(customServiceIdentity.Id));
                if (customServiceIdentity.Version > 0)
                {
                    // Bound only in the exact-version case, under the same test as the query text
                    // above.
                    database.AddInParameter(databaseCommand, "@Version", DbType.Decimal, customServiceIdentity.Version);
                }

                using (DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        customService = new CustomService
                        {
                            Category = new CategoryIdentity { Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(2)) },
                            Data = (CustomServiceData)XmlConverter.ConvertFromXml(Convert.ToString(databaseReader.GetColumnValue(6), CultureInfo.InvariantCulture), typeof(CustomServiceData)),
                            Identity = new CustomServiceIdentity
                            {
                                Group = new CustomServiceGroupIdentity
                                {
                                    Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(4)),
                                    Name = Convert.ToString(databaseReader.GetColumnValue(5), CultureInfo.InvariantCulture)
                                },
                                Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0)),
                                Name = Convert.ToString(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture),
                                Version = Convert.ToDouble(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture)
                            },
                            LastModifiedBy = new ResourceIdentity { Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(8)) },
                            LastModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(7), CultureInfo.InvariantCulture)
                        };
                    }
                    else
                    {
                        // No row was found for the id and version. This uses a system error code
                        // rather than returning null.
                        throw ExceptionHandler.CreateSystemException(ErrorCode.CustomServiceIdentityNotPresent, null);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }

            return customService;
        }

        /// <summary>
        /// Get list of custom services used in a process
        /// </summary>
        /// <param name="processId">Process Identity</param>
        /// <returns>Returns list of custom services</returns>
        public CustomServiceCollection GetCustomServicesUsedInProcess(ProcessIdentity processId)
        {
            // Collects, as full services, the custom services referenced by one process version.
            // Each reference is loaded by id alone with version 0, so the latest stored version is
            // returned whatever version the process uses. Repeated references give repeated
            // entries. A reference to a missing service makes GetCustomService throw, which ends
            // the whole call with an exception.
            ArgumentValidator.ValidateForNotNull("processId", processId);
            CustomServiceCollection customServices = new CustomServiceCollection();
            try
            {
                // Creating object of Database Access
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sqlQuery = @"SELECT REFERENCE_ID FROM PROCESS_REFERENCE 
                             WHERE PROCESS_ID = @processId AND VERSION = @version
                            AND REFERENCE_TYPE = @RefType";

                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlQuery);
                database.AddInParameter(databaseCommand, "@processId", DbType.Binary, BinaryConverter.ConvertStringToByte(processId.Id));
                database.AddInParameter(databaseCommand, "@version", DbType.Double, processId.Version);
                // The reference type is filtered to ProcessReferenceType.CustomService, so other
                // kinds of process references are ignored.
                database.AddInParameter(databaseCommand, "@RefType", DbType.Int16, ProcessReferenceType.CustomService);

                using (DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        CustomServiceIdentity customServiceIdentity = new CustomServiceIdentity();
                        customServiceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));

                        // Empty ids are skipped, because GetCustomService would otherwise query
                        // with an empty key.
                        if (!string.IsNullOrEmpty(customServiceIdentity.Id))
                        {
                            CustomService customService = this.GetCustomService(customServiceIdentity);

                            if (customService != null)
                            {
                                customServices.Add(customService);
                            }
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }
            return customServices;
        }

        /// <summary>
        /// Get list of custom services used in a form
        /// </summary>
        /// <param name="formIdentity">Form Identity</param>
        /// <returns>Returns list of custom services</returns>
        public CustomServiceIdentityCollection GetCustomServicesUsedInforms(FormIdentity formIdentity, FormTargetDevice formTargetDevice)
        {
            // Collects the identities of custom services referenced by one form version and target
            // device. Ids are deduplicated first, then each one is resolved to its latest stored
            // version, so the identities carry the name, version and group actually stored.
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            CustomServiceIdentityCollection customServices = new CustomServiceIdentityCollection();
            StringCollection distinctCustomServices = new StringCollection();
            try
            {
                // Creating object of Database Access
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sqlQuery = @"SELECT REF_ID FROM FORM_REFERENCE 
                             WHERE FORM_ID = @formId AND VERSION = @version
                            AND REF_TYPE = @RefType AND FORM_FACTOR = @FormFactor";

                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlQuery);
                database.AddInParameter(databaseCommand, "@formId", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
                database.AddInParameter(databaseCommand, "@version", DbType.Double, formIdentity.Version);
                database.AddInParameter(databaseCommand, "@RefType", DbType.Int16, FormReferenceType.CustomService);
                // The target device is filtered by its integer value in the FORM_FACTOR column.
                database.AddInParameter(databaseCommand, "@FormFactor", DbType.Int16, (int)formTargetDevice);

                using (DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        // AddUniqueString stores each referenced id once, and the reader is
                        // finished before any service is loaded.
                        distinctCustomServices.AddUniqueString(BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0)));
                    }
                }

                foreach (string serviceId in distinctCustomServices)
                {
                    if (!string.IsNullOrEmpty(serviceId))
                    {                       
                        CustomServiceIdentity customServiceIdentity = new CustomServiceIdentity();
                        customServiceIdentity.Id = serviceId;
                        CustomService customService = this.GetCustomService(customServiceIdentity);

                        if (customService != null)
                        {
                            // The loaded identity replaces the id-only one, so the caller gets the
                            // resolved version, name and group.
                            customServiceIdentity = customService.Identity;
                            customServices.Add(customServiceIdentity);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }

            return customServices;
        }

        /// <summary>
        /// Gets the custom SERVICE Group
        /// </summary>
        /// <param name="customServiceGroupIdentity">Express for which custom service group to get the reference</param>
        /// <returns>Returns the custom Service Group</returns> 
        public CustomServiceGroup GetCustomServiceGroup(CustomServiceGroupIdentity customServiceGroupIdentity)
        {
            // Loads one ACTIVITY_TYPE row, custom or not, by id when an id is given and otherwise
            // by exact name. Returns null when no row matches. Category is always created, but its
            // id is filled only when the column is not NULL.
            ArgumentValidator.ValidateForNotNull("customServiceGroupIdentity", customServiceGroupIdentity);
            if (string.IsNullOrEmpty(customServiceGroupIdentity.Id) && string.IsNullOrEmpty(customServiceGroupIdentity.Name))
            {
                // Reached only when both the id and the name are null or empty.
                ArgumentValidator.ValidateForNotNull("Id", customServiceGroupIdentity.Id);
            }

            CustomServiceGroup customServiceGroup = null;
            try
            {
                // Creating object of Database Access
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sqlQuery = string.Empty;

                // The id takes precedence over the name. The same order is repeated when the
                // parameter is bound below.
                if (!string.IsNullOrEmpty(customServiceGroupIdentity.Id))
                {
                    sqlQuery = @"SELECT UNIQUE_ID, NAME, IS_CUSTOM, DESIGN_TIME_TYPE, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID, CATEGORY_ID FROM ACTIVITY_TYPE WHERE UNIQUE_ID = @Id";
                }
                else if (!string.IsNullOrEmpty(customServiceGroupIdentity.Name))
                {
                    // If several rows share the name, the first row the reader returns is used.
                    sqlQuery = @"SELECT UNIQUE_ID, NAME, IS_CUSTOM, DESIGN_TIME_TYPE, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID, CATEGORY_ID FROM ACTIVITY_TYPE WHERE NAME = @Name";
                }

                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlQuery);

                if (!string.IsNullOrEmpty(customServiceGroupIdentity.Id))
                {
                    database.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(customServiceGroupIdentity.Id));
                }
                else if (!string.IsNullOrEmpty(customServiceGroupIdentity.Name))
                {
                    database.AddInParameter(databaseCommand, "@Name", DbType.String, customServiceGroupIdentity.Name);
                }

                using (DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
                {
                    if (databaseReader.Read())
                    {
                        customServiceGroup = new CustomServiceGroup();
                        customServiceGroup.Identity = new CustomServiceGroupIdentity();
                        customServiceGroup.Identity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        customServiceGroup.Identity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        customServiceGroup.DesignTimeType = Convert.ToInt32(databaseReader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        customServiceGroup.LastModifiedDate = Convert.ToDateTime(databaseReader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        customServiceGroup.LastModifiedBy = new ResourceIdentity();
                        customServiceGroup.LastModifiedBy.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(5));
                        customServiceGroup.Category = new CategoryIdentity();
                        if (!databaseReader.IsDBNull(6))
                        {
                            customServiceGroup.Category.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(6));
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }

            return customServiceGroup;
        }

        /// <summary>
        /// Get list of custom services associated to custom service Group
        /// </summary>
        /// <param name="customServiceGroup">Custom Service Group</param>
        /// <returns>Returns list of custom services associated</returns>
        public CustomServiceIdentityCollection GetCustomServicesGroupAssociations(CustomServiceGroup customServiceGroup)
        {
            // Lists the services whose latest version belongs to this group. Each identity gets
            // the input group's identity object and is added with AddUnique. A service whose
            // latest version moved to another group is not listed, even if older versions were in
            // this group.
            ArgumentValidator.ValidateForNotNull("customServiceGroup", customServiceGroup);
            CustomServiceIdentityCollection customServiceIdentities = new CustomServiceIdentityCollection();
            try
            {
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The correlated MAX(VERSION) subquery keeps only each service's newest row before
                // the group test applies.
                string sqlCommand = @"SELECT AT.UNIQUE_ID, AT.NAME, AT.VERSION FROM ACTIVITY_TYPE_IMPL AT WHERE AT.ACTIVITY_TYPE_ID = @customservicegroupId AND AT.VERSION = (SELECT MAX(VERSION) FROM ACTIVITY_TYPE_IMPL WHERE UNIQUE_ID = AT.UNIQUE_ID)";
                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlCommand);
                database.AddInParameter(databaseCommand, "@customservicegroupId", DbType.Binary, BinaryConverter.ConvertStringToByte(customServiceGroup.Identity.Id));
                using (DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        CustomServiceIdentity customServiceIdentity = new CustomServiceIdentity();
                        customServiceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        customServiceIdentity.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        customServiceIdentity.Version = Convert.ToDouble(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        customServiceIdentity.Group = new CustomServiceGroupIdentity();
                        customServiceIdentity.Group = customServiceGroup.Identity;
                        customServiceIdentities.AddUnique(customServiceIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }

            return customServiceIdentities;
        }

        /// <summary>
        /// Get list of custom services in given groups
        /// </summary>
        /// <param name="groupIds">List of group ids for which the services are required</param>
        /// <returns>Returns list of custom services</returns>
        public CustomServiceIdentityCollection GetCustomServicesInGroups(StringCollection groupIds)
        {
            // Returns id and name for every version row of every service in the given groups, so a
            // service with three stored versions appears three times. Version and group are not
            // filled in. An empty collection produces an empty IN list, which the database
            // rejects, and this surfaces as DatabaseOperationFailed.
            ArgumentValidator.ValidateForNotNull("groupIds", groupIds);
            CustomServiceIdentityCollection customServiceIdentities = new CustomServiceIdentityCollection();
            try
            {
                // The names are built from the same collection and prefix that AddIdParameters
                // uses below, which keeps placeholders and values aligned.
                string commaSeperatedGroupIds = GetIdParameterNames(groupIds, "@GroupId");
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sqlCommand = @"SELECT UNIQUE_ID, NAME FROM ACTIVITY_TYPE_IMPL WHERE ACTIVITY_TYPE_ID IN ( " + commaSeperatedGroupIds + ")";
                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlCommand);
                AddIdParameters(database, databaseCommand, groupIds, "@GroupId");
                using (DatabaseReader databaseReader = database.ExecuteReader(databaseCommand))
                {
                    while (databaseReader.Read())
                    {
                        CustomServiceIdentity customServiceIdentity = new CustomServiceIdentity()
                        {
                            Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0)),
                            Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture)
                        };
                        customServiceIdentities.Add(customServiceIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
            }

            return customServiceIdentities;
        }

        /// <summary>
        /// Update custom Service Group
        /// </summary>
        /// <param name="customServiceGroup">custom Service Group</param>
        /// <param name="resource">Last modified resource</param>
        public void UpdateCustomServiceGroup(CustomServiceGroup customServiceGroup, ResourceIdentity resource)
        {
            // Rewrites name, category, modifier and timestamp of the group with this id. Design
            // time type and IS_CUSTOM are left unchanged, and an id with no row updates nothing.
            // The argument checks throw non-database exceptions, which pass through the handler
            // unchanged.
            try
            {
                ArgumentValidator.ValidateForNotNull("customServiceGroup", customServiceGroup);
                ArgumentValidator.ValidateForNotNull("resource", resource);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Name", customServiceGroup.Identity.Name);
                ArgumentValidator.ValidateStringForNotNullOrEmpty("Id", customServiceGroup.Identity.Id);
                // Category must be set and must have an id. Unlike the add path, no fallback
                // category is applied here.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("CategoryId", customServiceGroup.Category.Id);
                // Creating object of Database Access
                DatabaseAccessor database = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                string sqlQuery = @"UPDATE ACTIVITY_TYPE SET NAME= @Name, LAST_MODIFIED_DATE = @LastModifiedDate, LAST_MODIFIED_RESOURCE_ID = @LastModifiedResourceId, CATEGORY_ID=@CategoryId WHERE UNIQUE_ID = @Id";
                DatabaseCommand databaseCommand = database.GetSqlStringCommand(sqlQuery);
                database.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(customServiceGroup.Identity.Id));
                database.AddInParameter(databaseCommand, "@Name", DbType.String, customServiceGroup.Identity.Name);
                // The stored time is taken at the moment of the call, not from the group's
                // LastModifiedDate.
                database.AddInParameter(databaseCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                database.AddInParameter(databaseCommand, "@LastModifiedResourceId", DbType.Binary, BinaryConverter.ConvertStringToByte(resource.Id));
                database.AddInParameter(databaseCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(customServiceGroup.Category.Id));
                database.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException dbException)
            {
                // A unique constraint clash here is reported as the group-name-already-exists user
                // error, the same as on insert.
                if (DatabaseAccessor.IsUniqueConstraintError(dbException, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CustomServiceGroupNameAlreadyExist, dbException);
                }
                else
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseOperationFailed, dbException);
                }
            }
        }

        /// <summary>
        /// Builds a comma separated list of parameter names, one for each id
        /// </summary>
        /// <param name="ids">List of ids</param>
        /// <param name="prefix">Parameter name prefix</param>
        /// <returns>Returns the parameter names</returns>
        private static string GetIdParameterNames(StringCollection ids, string prefix)
        {
            // Builds placeholder names from the prefix and each item's index. For example, prefix
            // "@ServiceId" and two ids give "@ServiceId0, @ServiceId1". A null or empty collection
            // gives an empty string. Only names are produced here, and AddIdParameters supplies
            // the values.
            StringBuilder parameterNames = new StringBuilder();
            if (ids != null)
            {
                for (int index = 0; index < ids.Count; index++)
                {
                    if (index > 0)
                    {
                        parameterNames.Append(", ");
                    }

                    parameterNames.Append(prefix).Append(index.ToString(CultureInfo.InvariantCulture));
                }
            }

            return parameterNames.ToString();
        }

        /// <summary>
        /// Adds one binary parameter for each id
        /// </summary>
        /// <param name="database">Database access</param>
        /// <param name="databaseCommand">Database command</param>
        /// <param name="ids">List of ids</param>
        /// <param name="prefix">Parameter name prefix</param>
        private static void AddIdParameters(DatabaseAccessor database, DatabaseCommand databaseCommand, StringCollection ids, string prefix)
        {
            // Binds one binary parameter for each id, named with the prefix and the same
            // zero-based index that GetIdParameterNames used. A null collection binds nothing.
            if (ids != null)
            {
                for (int index = 0; index < ids.Count; index++)
                {
                    database.AddInParameter(databaseCommand, prefix + index.ToString(CultureInfo.InvariantCulture), DbType.Binary, BinaryConverter.ConvertStringToByte(ids[index]));
                }
            }
        }
    }
}
