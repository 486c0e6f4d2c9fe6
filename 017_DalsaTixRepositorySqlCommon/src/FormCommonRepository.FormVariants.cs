/*
 * Reads and updates form variant records, and the objects that one form version references for one
 * target device, through SQL against the main database. Most methods open a DatabaseAccessor on
 * MainDBConnectionString and bind their parameters: string ids become byte arrays, versions are
 * bound as decimals and enum values as Int16. They then read the rows into model collections, and
 * every public method wraps a DbException in a system exception carrying DALGenericError. The
 * private helpers filter FORM_REFERENCE by form id, exact form version, reference type and form
 * factor. GetAssociatedIntegrationsOfForm merges custom services, web services, AI RAG connectors
 * and AI providers into one collection. The variant queries treat the row with the highest VERSION
 * for each UNIQUE_ID as the current one.
 */
#region Using Directives

using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Search;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Interfaces.Repository;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Data.Common;
using System.Data;
using System.Globalization;
using Agility.Common.Validation;
using System.Linq;
using DalsaTix.Core.Model.Security;
using System.Text;
using DalsaTix.Repository.SqlCommon.SqlGenerators;

#endregion
namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Class used to define Form common related methods
    /// </summary>
    public partial class FormCommonRepository : BaseRepository, IFormRepository
    {
        #region FormRepository members

        #region Private Methods
        /// <summary>
        /// Private method used to get queries association for the given form
        /// </summary>
        /// <param name="formIdentity">FormIdentity</param>
        /// <param name="formTargetDevice"></param>
        /// <returns>QueryAssociationCollection</returns>
        private QueryAssociationCollection GetFormQueryAssociations(FormIdentity formIdentity, FormTargetDevice formTargetDevice)
        {
            // Stays empty when no reference row matches, so the caller gets an empty collection
            // rather than null.
            var queryAssociations = new QueryAssociationCollection();

            DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.DefaultDatabase);
            // Only reference rows of the Query type that match the form id, the exact form version
            // and the form factor are joined to their query; USED_BY is carried through as the
            // association info.
            const string getFormQueryAssociationsSql = @"SELECT Q.Name, FR.USED_BY FROM QUERY Q 
                                JOIN FORM_REFERENCE FR ON FR.REF_ID = Q.QUERY_ID
                                WHERE  FR.REF_TYPE = @ReferenceType and FORM_ID = @Id AND FR.VERSION = @Version AND FR.FORM_FACTOR = @FormFactor";

            var dbcmd = dba.GetSqlStringCommand(getFormQueryAssociationsSql);
            // FORM_ID is stored as binary, so the string id is converted to bytes before binding.
            dba.AddInParameter(dbcmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
            dba.AddInParameter(dbcmd, "@Version", DbType.Decimal, formIdentity.Version);
            // Enum values are cast to short to match the Int16 binding used for REF_TYPE and
            // FORM_FACTOR.
            dba.AddInParameter(dbcmd, "@ReferenceType", DbType.Int16, (short)FormReferenceType.Query);
            dba.AddInParameter(dbcmd, "@FormFactor", DbType.Int16, (short)formTargetDevice);

            // There is no catch block here, so a DbException from this reader reaches the caller
            // unwrapped.
            using (var dr = dba.ExecuteReader(dbcmd))
            {
                while (dr.Read())
                {
                    var queryAssociation = new QueryAssociation();

                    // Only the query name is filled in; the identity carries no id or version.
                    queryAssociation.QueryIdentity = new QueryIdentity { Name = Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture) };
                    queryAssociation.AssociationInfo = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture);

                    queryAssociations.Add(queryAssociation);
                }

            }

            return queryAssociations;

        }

        /// <summary>
        /// Private method used to get global variable association for the given form
        /// </summary>
        /// <param name="formIdentity">FormIdentity</param>
        /// <param name="formTargetDevice"></param>
        /// <returns>SessionVariableAssociationCollection</returns>
        private SessionVariableAssociationCollection GetFormGlobalVariableAssociations(FormIdentity formIdentity, FormTargetDevice formTargetDevice)
        {
            var sessionVariableAssociations = new SessionVariableAssociationCollection();

            DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.DefaultDatabase);
            // Has the same shape as the query lookup, but joins SESSION_VARIABLE on UNIQUE_ID,
            // filters on the SessionVariable reference type and returns the variable's ID column.
            const string getFormSessionVariableAssociationsSql = @"SELECT S.ID, FR.USED_BY FROM SESSION_VARIABLE S 
           JOIN FORM_REFERENCE FR ON FR.REF_ID = S.UNIQUE_ID WHERE  
		   FR.REF_TYPE = @ReferenceType and FORM_ID = @FormId AND FR.VERSION = @Version AND FR.FORM_FACTOR = @FormFactor";

            var dbcmd = dba.GetSqlStringCommand(getFormSessionVariableAssociationsSql);
            dba.AddInParameter(dbcmd, "@FormId", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
            dba.AddInParameter(dbcmd, "@Version", DbType.Decimal, formIdentity.Version);
            dba.AddInParameter(dbcmd, "@ReferenceType", DbType.Int16, (short)FormReferenceType.SessionVariable);
            dba.AddInParameter(dbcmd, "@FormFactor", DbType.Int16, (short)formTargetDevice);

            using (var dr = dba.ExecuteReader(dbcmd))
            {
                while (dr.Read())
                {
                    var sessionVariableAssociation = new SessionVariableAssociation();

                    // Column 0 is S.ID, which becomes the association id; column 1 is the USED_BY
                    // text.
                    sessionVariableAssociation.Id = Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
                    sessionVariableAssociation.AssociationInfo = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture);

                    sessionVariableAssociations.Add(sessionVariableAssociation);

                }

            }

            return sessionVariableAssociations;

        }

        /// <summary>
        /// Private method used to get file name of a process
        /// </summary>
        /// <param name="processIdentity">ProcessIdentity</param>
        /// <param name="nodeId">short</param>
        /// <returns>The associated file name</returns>
        private string GetAssociatedFileNameBasedonProcessIdentityandNodeId(ProcessIdentity processIdentity, short nodeId)
        {

            // The identity must be non-null because its Id is dereferenced when the parameters are
            // bound.
            ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
            // Stays empty when no activity row matches or its ASSOCIATED_FILE is NULL, so the
            // method never returns null.
            var fileName = string.Empty;

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.DefaultDatabase);
                // The subquery picks the highest VERSION of the process in BUSINESS_PROCESS, so
                // the activity is read from the newest process version for that node.
                const string getAssociatedFileNameSql = @"SELECT ASSOCIATED_FILE FROM ACTIVITY WHERE PROCESS_ID = @ProcessId AND NODE_ID = @NodeId AND  VERSION in (select max(version) from BUSINESS_PROCESS BUSINESS_PROCESS2 where BUSINESS_PROCESS2.PROCESS_ID =@ProcessId)";

                var dbcmd = dba.GetSqlStringCommand(getAssociatedFileNameSql);
                dba.AddInParameter(dbcmd, "@ProcessId", DbType.Binary, BinaryConverter.ConvertStringToByte(processIdentity.Id));
                dba.AddInParameter(dbcmd, "@Version", DbType.Decimal, processIdentity.Version);
                dba.AddInParameter(dbcmd, "@NodeId", DbType.Int16, nodeId);

                using (var dr = dba.ExecuteReader(dbcmd))
                {
                    // Only the first row is read; any further rows for the same process, node and
                    // version are ignored.
                    if (dr.Read())
                    {
                        if (!dr.IsDBNull(0))
                        {
                            fileName = Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                // Database failures are turned into a system exception with DALGenericError; other
                // exceptions pass through as they are.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DALGenericError, dbException);
            }

            return fileName;
        }

        /// <summary>
        /// Private method used to get associated process Ids
        /// </summary>
        /// <param name="formIdentity">FormIdentity</param>
        /// <param name="formTargetDevice"></param>
        /// <returns>A Collection of Process Identities</returns>
        private ProcessIdentityCollection GetFormProcessAssociations(FormIdentity formIdentity, FormTargetDevice formTargetDevice)
        {
            var processIdentities = new ProcessIdentityCollection();

            DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.DefaultDatabase);
            // Filters on the Layout reference type, and the correlated subquery keeps only the
            // latest BUSINESS_PROCESS row for each process, so older process versions add no
            // duplicate rows.
            const string getProcessIdentitiesSql = @"SELECT BP.PROCESS_NAME ,BP.PROCESS_ID FROM BUSINESS_PROCESS BP 
                                JOIN FORM_REFERENCE FR ON FR.REF_ID = BP.PROCESS_ID
                                WHERE  FR.REF_TYPE = @ReferenceType and FORM_ID = @Id AND FR.VERSION = @Version AND FR.FORM_FACTOR = @FormFactor
                                AND BP.VERSION = (select MAX(VERSION) from BUSINESS_PROCESS where PROCESS_ID=BP.PROCESS_ID)";

            var dbcmd = dba.GetSqlStringCommand(getProcessIdentitiesSql);
            dba.AddInParameter(dbcmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
            dba.AddInParameter(dbcmd, "@Version", DbType.Decimal, formIdentity.Version);
            dba.AddInParameter(dbcmd, "@ReferenceType", DbType.Int16, (short)FormReferenceType.Layout);
            dba.AddInParameter(dbcmd, "@FormFactor", DbType.Int16, (short)formTargetDevice);

            using (var dr = dba.ExecuteReader(dbcmd))
            {
                while (dr.Read())
                {
                    var pi = new ProcessIdentity();
                    pi = new ProcessIdentity { Name = Convert.ToString(dr.GetColumnValue(0), CultureInfo.InvariantCulture) };
                    // PROCESS_ID comes back as a byte array and is converted back to the string id
                    // form used by the model.
                    pi.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(1));
                    processIdentities.AddUnique(pi);
                }
            }

            return processIdentities;
        }

        /// <summary>
        /// Private method used to get data model associations for the form
        /// </summary>
        /// <param name="formIdentity">FormIdentity</param>
        /// <param name="formTargetDevice"></param>
        /// <returns>DataModelAssociationCollection</returns>
        private DataModelAssociationCollection GetDataModelAssociations(FormIdentity formIdentity, FormTargetDevice formTargetDevice)
        {
            var dataModelAssociations = new DataModelAssociationCollection();

            DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.DefaultDatabase);
            // Joins DATA_MODEL on UNIQUE_ID and keeps only the highest VERSION of each data model,
            // so the name returned is the current one.
            const string getProcessIdentitiesSql = @"SELECT FR.REF_ID, DM.NAME FROM DATA_MODEL DM 
                           JOIN FORM_REFERENCE FR ON FR.REF_ID = DM.UNIQUE_ID
                            WHERE FR.FORM_ID = @Id AND FR.VERSION = @version
                             AND FR.REF_TYPE = @RefType AND FR.FORM_FACTOR = @FormFactor
                            AND DM.VERSION = (select MAX(VERSION) from DATA_MODEL where UNIQUE_ID=DM.UNIQUE_ID)";

            var dbcmd = dba.GetSqlStringCommand(getProcessIdentitiesSql);
            dba.AddInParameter(dbcmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
            dba.AddInParameter(dbcmd, "@Version", DbType.Decimal, formIdentity.Version);
            dba.AddInParameter(dbcmd, "@RefType", DbType.Int16, (short)FormReferenceType.DataModel);
            dba.AddInParameter(dbcmd, "@FormFactor", DbType.Int16, (short)formTargetDevice);

            using (var dr = dba.ExecuteReader(dbcmd))
            {
                while (dr.Read())
                {
                    var dma = new DataModelAssociation();
                    // REF_ID is binary and is converted back to a string id; column 1 is the data
                    // model name.
                    dma.ReferenceId = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                    dma.ReferenceName = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture);
                    // Every row is tagged as a Form association, because it was found through this
                    // form's references.
                    dma.ReferenceType = DataModelAssociationType.Form;
                    dataModelAssociations.Add(dma);
                }
            }

            return dataModelAssociations;

        }
        /// <summary>
        /// Takes the form identity as the parameter and returns all the integrations associated with it
        /// Integration includes custom services, web services, AI RAG connectors and AI providers
        /// </summary>
        /// <param name="formIdentity"></param>
        /// <param name="formTargetDevice"></param>
        /// <returns></returns>
        private IntegrationSiteIdentityCollection GetAssociatedIntegrationsOfForm(FormIdentity formIdentity, FormTargetDevice formTargetDevice)
        {
            // Validated here because formIdentity is passed on to each of the integration lookups
            // below.
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            var integrations = new IntegrationSiteIdentityCollection();
            try
            {
                //obtain the custom services used
                var customSerives = RepositoryFactory.CreateCustomActivityTypeRepository().GetCustomServicesUsedInforms(formIdentity, formTargetDevice);

                //add the custom services used to the collection
                foreach (var integration in customSerives)
                {
                    var identity = new IntegrationSiteIdentity();

                    // Each custom service becomes an identity of type Eam whose name is that
                    // service's group name.
                    identity.IntegrationType = ProcessReferenceType.Eam;
                    identity.Name = integration.Group.Name;

                    integrations.Add(identity);
                }

                //obtain the webservices used and add them to the collection
                integrations.AddRange(this.GetWebServicesUsedInForm(formIdentity, formTargetDevice));

                //obtain the airag connectors used
                integrations.AddRange(this.GetAIRagIntegrationsUsedInForm(formIdentity, formTargetDevice));

                //obtain the ai providers used
                integrations.AddRange(GetAIProvidersUsedInForm(formIdentity, formTargetDevice));

            }
            catch (DbException dbException)
            {
                // Only DbException is wrapped; any other exception from the lookups reaches the
                // caller unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DALGenericError, dbException);
            }

            return integrations;
        }
        #endregion

        #region IFormRepository Members

        /// <summary>
        /// Method returns form variants
        /// </summary>
        /// <param name="formIdentity">FormIdentity</param>
        /// <returns>VariantSummaryCollection</returns>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Keeping logic together")]
        public VariantSummaryCollection GetFormVariants(FormIdentity formIdentity)
        {
            // A null identity is rejected before any connection is opened.
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

            VariantSummaryCollection variantSummaries = new VariantSummaryCollection();

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.DefaultDatabase);
                // The LEFT JOIN keeps unlocked variants, whose LOCKED_BY is NULL, with NULL
                // resource columns. The correlated subquery keeps only the highest version of each
                // variant of the form, and the rows come back sorted by variant name.
                const string getVariantsSql = @"SELECT V.UNIQUE_ID, V.NAME, V.VERSION, V.LOCKED_BY, V.LAST_MODIFIED_RESOURCE, V.LAST_MODIFIED_DATE, R.RESOURCE_NAME, R.RESOURCE_TYPE FROM FORM_VARIANT V LEFT JOIN AW_RESOURCE R ON V.LOCKED_BY = R.RESOURCE_ID
                                WHERE V.VERSION = (SELECT MAX(VERSION) FROM FORM_VARIANT WHERE UNIQUE_ID = V.UNIQUE_ID)
                                AND V.FORM_ID = @Id ORDER BY V.NAME ASC";

                var dbcmd = dba.GetSqlStringCommand(getVariantsSql);

                dba.AddInParameter(dbcmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));

                using (var dr = dba.ExecuteReader(dbcmd))
                {
                    while (dr.Read())
                    {
                        VariantSummary variantSummary = new VariantSummary();

                        // Column 0 is the binary UNIQUE_ID, converted to its string form; VERSION
                        // is read as a double.
                        variantSummary.VariantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                        variantSummary.VariantIdentity.Name = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture);
                        variantSummary.VariantIdentity.Version = Convert.ToDouble(dr.GetColumnValue(2), CultureInfo.InvariantCulture);

                        //see if variant is locked
                        if (!dr.IsDBNull(3))
                        {
                            // LockedBy is created only when LOCKED_BY is not NULL; for unlocked
                            // variants it keeps whatever default VariantSummary gives it.
                            variantSummary.LockedBy = new ResourceIdentity();
                            variantSummary.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(3));
                            // RESOURCE_NAME comes from the left-joined AW_RESOURCE row, the lock
                            // holder's name.
                            variantSummary.LockedBy.Name = Convert.ToString(dr.GetColumnValue(6), CultureInfo.InvariantCulture);

                            // ResourceType is left unset when RESOURCE_TYPE is NULL, for example
                            // when no AW_RESOURCE row matches the lock holder.
                            if (!dr.IsDBNull(7))
                            {
                                variantSummary.LockedBy.ResourceType = (ResourceType)Convert.ToInt16(dr.GetColumnValue(7), CultureInfo.InvariantCulture);
                            }
                        }
                        variantSummaries.Add(variantSummary);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DALGenericError, dbException);
            }

            return variantSummaries;
        }


        /// <summary>
        /// Returns the latest version of each variant whose name contains the filter's search text.
        /// It is limited to forms at their latest version and to the filter's category, and for any
        /// resource other than one fixed id, to forms carrying a matching access token. Each
        /// result's Description is built as "file name - variant name".
        /// </summary>
        public VariantSummaryCollection SearchFormVariants(FormFilter formFilter)
        {
            ArgumentValidator.ValidateForNotNull("formFilter", formFilter);

            VariantSummaryCollection variantSummaries = new VariantSummaryCollection();

            try
            {
                var dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.DefaultDatabase);
                var sqlBuilder = new StringBuilder();

                // The derived table LatestForm keeps only the highest version of each form, and
                // the inner join to CATEGORY drops forms whose category row is missing.
                sqlBuilder.Append($@"SELECT FV.UNIQUE_ID, FV.NAME, FV.VERSION, FV.LOCKED_BY, F.FILE_NAME FROM FORM_VARIANT FV 
                                JOIN FORM F ON FV.FORM_ID = F.ID 
                                JOIN CATEGORY CATEGORY ON F.CATEGORY_ID = CATEGORY.CATEGORY_ID
                                JOIN 
                                      (SELECT 
                                            ID,
                                            Max(FORM.VERSION) LatestVersion 
                                       FROM Form 
                                       GROUP BY ID) LatestForm
                                ON F.ID = LatestForm.ID
                                AND F.Version = LatestForm.LatestVersion");

                var dbParameterCollection = new DatabaseParameterCollection();

                // For every resource id except this fixed value, an ACCESS_TOKEN join is added;
                // for the fixed value, no access join and no access parameters are used.
                if (formFilter.ResourceIdentity.Id != "7DF43CCDF24611D2804B00104B71BD10")
                {
                    // With IgnoreMaintenanceAccess the join becomes LEFT OUTER, so forms without a
                    // matching token are still returned.
                    if (formFilter.IgnoreMaintenanceAccess)
                        sqlBuilder.Append(@" LEFT OUTER ");

                    sqlBuilder.Append($" JOIN ACCESS_TOKEN ACCESS ON ACCESS.OWNER_ID = F.ID AND ACCESS.VERSION = F.VERSION AND ACCESS.ACCESS_TYPE = @AccessType");

                    // When ApplyRuntimeSecurity is false, the token must belong to the resource
                    // itself or to a group it is a member of. When it is true, any ExecuteOrRead
                    // token on that form version satisfies the join.
                    if (!formFilter.ApplyRuntimeSecurity)
                        sqlBuilder.Append($" AND (ACCESS.RESOURCE_ID = @ResourceID OR ACCESS.RESOURCE_ID IN (SELECT GROUP_RESOURCE_ID from GROUP_MEMBERS WHERE MEMBER_RESOURCE_ID = @ResourceID))");
                }

                var searchTextSqlGenerator = new SearchTextSqlGenerator();
                // SearchText and SearchColumn are empty, so the generator supplies only the
                // category condition on F.CATEGORY_ID; the name match is appended separately
                // below.
                var searchTextFilter = new SearchTextFilter
                {
                    Category = formFilter.CategoryIdentity,
                    SearchText = string.Empty,
                    Resource = formFilter.ResourceIdentity,
                    CategoryColumn = "F.CATEGORY_ID",
                    SearchColumn = string.Empty
                };

                // The clause text comes back together with its parameters through the out
                // argument. The fragments appended next start with AND, so this clause has to
                // supply the WHERE keyword.
                sqlBuilder.Append(searchTextSqlGenerator.GetCategoryWhereClauseForSearchText(searchTextFilter, out dbParameterCollection));
                // Keeps only the highest version of each variant, as GetFormVariants does.
                sqlBuilder.Append(" AND FV.VERSION = (SELECT MAX(VERSION) FROM FORM_VARIANT WHERE UNIQUE_ID = FV.UNIQUE_ID)");

                sqlBuilder.Append(" AND FV.NAME LIKE @SearchText ORDER BY FV.NAME ASC");

                var dbcmd = dba.GetSqlStringCommand(sqlBuilder.ToString());

                // This must mirror the condition that added the access join, so @AccessType and
                // @ResourceID are bound exactly when the SQL refers to them.
                if (formFilter.ResourceIdentity.Id != "7DF43CCDF24611D2804B00104B71BD10")
                {
                    dba.AddInParameter(dbcmd, "@AccessType", DbType.Int16, AccessType.ExecuteOrRead);
                    dba.AddInParameter(dbcmd, "@ResourceID", DbType.Binary, BinaryConverter.ConvertStringToByte(formFilter.ResourceIdentity.Id));
                }

                // The text is wrapped in percent signs so LIKE matches it anywhere in the name.
                // For example, "tab" becomes "%tab%"; a null SearchText concatenates as empty,
                // giving "%%", which matches every non-null name.
                dba.AddInParameter(dbcmd, "@SearchText", DbType.String, "%" + formFilter.SearchText + "%");

                // The generator may return null or an empty collection when no category condition
                // applies.
                if (dbParameterCollection != null && dbParameterCollection.Count > 0)
                {
                    dba.AddInParameters(dbcmd, dbParameterCollection);
                }


                using (var dr = dba.ExecuteReader(dbcmd))
                {
                    while (dr.Read())
                    {
                        VariantSummary variantSummary = new VariantSummary();

                        variantSummary.VariantIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                        variantSummary.VariantIdentity.Name = Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture);
                        variantSummary.VariantIdentity.Version = Convert.ToDouble(dr.GetColumnValue(2), CultureInfo.InvariantCulture);

                        //see if variant is locked
                        if (!dr.IsDBNull(3))
                        {
                            variantSummary.LockedBy = new ResourceIdentity();
                            // Only the lock holder's id is filled in; unlike GetFormVariants, this
                            // query does not join AW_RESOURCE, so no name or type is set.
                            variantSummary.LockedBy.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(3));
                        }

                        // Combines the form's FILE_NAME with the variant name; for example, file
                        // "Orders" and variant "Mobile" give "Orders - Mobile".
                        variantSummary.Description = $"{Convert.ToString(dr.GetColumnValue(4), CultureInfo.InvariantCulture)} - {Convert.ToString(dr.GetColumnValue(1), CultureInfo.InvariantCulture)}";

                        variantSummaries.Add(variantSummary);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DALGenericError, dbException);
            }

            return variantSummaries;
        }

        /// <summary>
        /// Method returns latest variant version
        /// </summary>
        /// <param name="variantIdentity">FormVariantIdentity</param>
        /// <param name="formIdentity">FormIdentity</param>
        /// <returns>Double</returns>
        public double GetLatestFormVariantVersion(VariantIdentity variantIdentity, FormIdentity formIdentity)
        {
            // Both identities must be non-null, although formIdentity is used only when the
            // variant has no id.
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.DefaultDatabase);
                // The WHERE clause is appended in one of two forms, depending on whether the
                // variant id is known.
                const string getVersionSql = @" SELECT MAX(VERSION)
							    FROM FORM_VARIANT";

                DatabaseCommand dbcmd = null;
                // With an id, the result is the highest version of that variant, whatever form it
                // belongs to.
                if (!string.IsNullOrEmpty(variantIdentity.Id))
                {
                    dbcmd = dba.GetSqlStringCommand(getVersionSql + " WHERE UNIQUE_ID = @Id");
                    dba.AddInParameter(dbcmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(variantIdentity.Id));
                }
                else
                {
                    // Without an id, the variant is found by name within the form, and the outer
                    // query returns the maximum version of that variant's UNIQUE_ID.
                    dbcmd = dba.GetSqlStringCommand(getVersionSql + "  WHERE NAME = @Name AND FORM_ID = @FormId AND VERSION = (SELECT MAX(VERSION) FROM FORM_VARIANT WHERE UNIQUE_ID = (SELECT DISTINCT UNIQUE_ID FROM  FORM_VARIANT WHERE NAME = @Name AND FORM_ID = @FormId))");
                    dba.AddInParameter(dbcmd, "@Name", DbType.String, variantIdentity.Name);
                    dba.AddInParameter(dbcmd, "@FormId", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
                }

                using (var dr = dba.ExecuteReader(dbcmd))
                {
                    if (dr.Read())
                    {
                        // MAX yields a single NULL row when nothing matches, which falls through
                        // to the zero return.
                        if (!dr.IsDBNull(0))
                        {
                            return Convert.ToDouble(dr.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DALGenericError, dbException);
            }

            // 0 signals that no matching variant row exists.
            return 0;
        }


        /// <summary>
        /// Method checks whether variant already exists
        /// </summary>
        /// <param name="variantId">variantId</param>
        /// <param name="variantName">VariantName</param>
        /// <param name="formId">FormId</param>
        /// <param name="version">Version</param>
        /// <returns>Boolean</returns>
        public bool IsFormVariantExists(string variantId, string variantName, string formId, double version)
        {
            // Only the name is validated; variantId and formId may be null or empty.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("variantName", variantName);

            try
            {
                //Get the latest form versions from the database.
                var variantIdentities = GetLatestFormVariants(formId);

                if (variantIdentities.Count > 0)
                {
                    foreach (var variantIdentity in variantIdentities)
                    {
                        //Flag indicating whether the Name is same or not
                        var isNameEqual = string.Equals(variantIdentity.Name.ToLower(CultureInfo.CurrentCulture), variantName.ToLower(CultureInfo.CurrentCulture), StringComparison.OrdinalIgnoreCase);

                        if (isNameEqual)
                        {
                            //Flag indicating whether the id are same or not
                            var isIdEqual = string.Equals(variantIdentity.Id, variantId, StringComparison.OrdinalIgnoreCase);

                            // The same name on a different id means another variant already uses
                            // the name, so it exists.
                            if (!isIdEqual)
                            {
                                return true;
                            }

                            // For the same variant, it counts as existing only if the stored
                            // version is newer. For example, stored 2 against version 2 continues
                            // the loop, while stored 3 against version 2 returns true.
                            if (variantIdentity.Version <= version)
                            {
                                continue;
                            }

                            return true;
                        }
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DALGenericError, dbException);
            }

            // Reached when no name matches, or only the same variant at the given or a lower
            // version.
            return false;
        }

        /// <summary>
        /// Method returns resource identity by which form variant is locked
        /// </summary>
        /// <param name="variantIdentity">FormVariantIdentity</param>
        /// <returns>ResourceIdentity</returns>
        public ResourceIdentity IsFormVariantLocked(VariantIdentity variantIdentity)
        {
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
            // The id is required because it is bound as the binary @Id parameter.
            ArgumentValidator.ValidateForNotNull("variantIdentity ID", variantIdentity.Id);

            // The returned object is never null; when the variant is not locked, its Id keeps the
            // ResourceIdentity default, so callers inspect Id rather than test for null.
            ResourceIdentity resourceIdentity = new ResourceIdentity();

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.DefaultDatabase);
                // Looks only at the latest version of the variant, and the LOCKED_BY IS NOT NULL
                // filter yields no row when that version is unlocked.
                const string getLockedSql = @"SELECT LOCKED_BY FROM FORM_VARIANT WHERE 
							UNIQUE_ID = @Id
                            AND VERSION = (SELECT MAX(VERSION) FROM FORM_VARIANT WHERE UNIQUE_ID = @Id)
							AND LOCKED_BY IS NOT NULL ";

                var dbcmd = dba.GetSqlStringCommand(getLockedSql);

                dba.AddInParameter(dbcmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(variantIdentity.Id));


                using (var dr = dba.ExecuteReader(dbcmd))
                {
                    while (dr.Read())
                    {
                        // If several rows came back, the last one read would decide the Id.
                        resourceIdentity.Id = BinaryConverter.ConvertByteToString((byte[])dr.GetColumnValue(0));
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DALGenericError, dbException);
            }

            return resourceIdentity;
        }

        /// <summary>
        /// Method updates form internal last updated date
        /// </summary>
        /// <param name="formIdentity">FormIdentity</param>
        public void UpdateFormInternalLastModifiedDate(FormIdentity formIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

            try
            {
                DatabaseAccessor dba = new DatabaseAccessor(MainDBConnectionString, DatabaseType.DefaultDatabase);
                var updateCommandText = @"UPDATE FORM SET INTERNAL_MODIFIED_DATE_TIME = @InternalModifiedDate
                               WHERE ID = @Id AND VERSION = @Version";

                // A version of zero or less means the latest version: the @Version placeholder is
                // replaced by a MAX subquery, so Version 0 updates the row with the highest
                // VERSION for that id.
                if (formIdentity.Version <= 0)
                {
                    updateCommandText = updateCommandText.Replace("@Version", "(SELECT MAX(VERSION) FROM FORM WHERE ID = @Id)");
                }

                var dbcmd = dba.GetSqlStringCommand(updateCommandText);

                dba.AddInParameter(dbcmd, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
                // The timestamp is the application server's local time, not the database clock.
                dba.AddInParameter(dbcmd, "@InternalModifiedDate", DbType.DateTime, DateTime.Now);

                // @Version is bound only when the placeholder is still in the SQL, which matches
                // the replacement done above.
                if (formIdentity.Version > 0)
                {
                    dba.AddInParameter(dbcmd, "@Version", DbType.Decimal, formIdentity.Version);
                }

                // The number of affected rows is not checked, so a form id with no matching row
                // completes without error.
                dba.ExecuteNonQuery(dbcmd);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DALGenericError, dbException);
            }
        }
        #endregion

        #endregion
    }
}
