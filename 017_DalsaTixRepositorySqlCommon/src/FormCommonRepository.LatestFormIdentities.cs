/*
 * Reads form metadata from the main database for the form repository. It covers the latest
 * versions of forms, form type lookups, form references (navigation and other reference types),
 * lists of latest-version forms for capture and MFP form types, and the queries behind form
 * version retention. Every method opens a new DatabaseAccessor on MainDBConnectionString, builds
 * SQL text with bound parameters where shown, and reads rows through a disposed DatabaseReader,
 * turning binary ID columns into strings with BinaryConverter. Each method catches DbException and
 * rethrows it as a system exception carrying ErrorCode.SAVE_ERROR; other exceptions pass through
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;

using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Integration.Model;
using DalsaTix.Repository.SqlCommon.SqlGenerators;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    /// Class providing common implementation of methods needed for services(Web & Windows)
    /// This is a partial class. A class definition for Oracle and Sql server separately has common methods
    /// in this class
    /// </summary>
    public partial class FormCommonRepository : BaseRepository, IFormRepository
    {
        #region GetLatestFormIdentities(StringCollection)

        /// <summary>
        /// Gets the latest form identities for the given set of form ids.
        /// </summary>
        /// <param name="formIds">Input Form Ids for which the corresponding latest version of the form is needed</param>
        /// <returns>Collection of form ids and names with the version set tot latest version of the form</returns>
        /// <exception cref="ArgumentNullException">if formIds is null</exception>
        public FormIdentityCollection GetLatestFormIdentities(StringCollection formIds)
        {
            // A null collection is rejected before any database work. An empty collection is
            // allowed and returns early below.
            ArgumentValidator.ValidateForNotNull(@"FormIds", formIds);

            var resultFormIdentityCollection = new FormIdentityCollection();
            // With no ids the generated IN list would be empty, so the method returns an empty
            // collection without querying.
            if (formIds.Count == 0)
            {
                return resultFormIdentityCollection;
            }

            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                // Grouping is by both ID and NAME, so each distinct ID and NAME pair gives one row
                // with its highest VERSION. The HAVING clause is left open here and is completed
                // with the ID filter below.
                var sqlQuery = @"select ID, NAME, MAX(VERSION) FROM FORM GROUP BY ID, NAME HAVING";

                var sqlParameters = new DatabaseParameterCollection();
                // Each string id is converted to bytes to match the binary ID column. The
                // generator returns the IN clause text and adds one parameter per id to
                // sqlParameters, which are attached to the command once it is built.
                sqlQuery += @" ID " + new CommonSqlGenerator().GenerateSqlForInOperator(formIds.Select(x => BinaryConverter.ConvertStringToByte(x)), DbType.Binary, sqlParameters);

                var command = dbAccessor.GetSqlStringCommand(sqlQuery);
                // Parameters must be added after the command is created from the finished SQL
                // text, because the text already names them.
                dbAccessor.AddInParameters(command, sqlParameters);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(command))
                {
                    // Column 0 is the binary ID, column 1 the NAME and column 2 the grouped
                    // MAX(VERSION), in the order of the select list.
                    while (reader.Read())
                    {
                        var resultFormIdentity = new FormIdentity();
                        resultFormIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        resultFormIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);

                        //The version should be set only if it is not the latest version. This property is used to check for latest version of the form
                        if (resultFormIdentity.Version == 0)
                        {
                            // Version is assigned from the grouped maximum only while it still
                            // reads zero on the freshly created identity.
                            resultFormIdentity.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        }

                        // An id with no rows in FORM adds nothing, so the result can hold fewer
                        // entries than formIds.
                        resultFormIdentityCollection.Add(resultFormIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                // Only DbException is wrapped here. Validation and other exceptions reach the
                // caller as they are.
                throw ExceptionHandler.CreateSystemException(ErrorCode.SAVE_ERROR, dbException);
            }

            return resultFormIdentityCollection;
        }

        #endregion

        #region GetFormType(string)

        /// <summary>
        /// To get form type given a form
        /// </summary>
        /// <param name="formIdentity">Form Identity of input form</param>
        /// <returns>Form type which the input form belongs to</returns>
        /// <exception cref="ArgumentNullException">if formIdentity is null</exception>
        public FormType GetFormType(FormIdentity formIdentity)
        {
            // Only the Name of the identity is used. Its Id and Version play no part in the
            // lookup.
            ArgumentValidator.ValidateForNotNull(@"formIdentity", formIdentity);

            var returnValue = FormType.None;

            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                // The WHERE condition on FORM.NAME removes rows without a matching form, so the
                // LEFT JOIN acts like an inner join. A type is found only if some form carries
                // this name.
                const string sqlQuery = @"SELECT FORM_TYPE 
                                FROM FORM_TYPE 
                                    LEFT JOIN FORM
                                        ON FORM_TYPE.ID = FORM.BASE_FORM_TYPE
                                WHERE FORM.NAME = @FormName";

                var command = dbAccessor.GetSqlStringCommand(sqlQuery);
                dbAccessor.AddInParameter(command, "@FormName", DbType.String, formIdentity.Name);
                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(command))
                {
                    // Only the first row the reader returns is used. If several forms share the
                    // name, any further rows are ignored.
                    if (dbReader.Read())
                    {
                        // FORM_TYPE is read as a 16-bit integer and cast straight to the FormType
                        // enumeration. For example, a stored 3 becomes the enum member whose value
                        // is 3.
                        returnValue = (FormType)Convert.ToInt16(dbReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        // No matching form name is reported as a user error that includes the
                        // name, rather than returning FormType.None.
                        throw ExceptionHandler.CreateUserException(ErrorCode.FormTypeNotFound, null, formIdentity.Name);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SAVE_ERROR, dbException);
            }
            return returnValue;
        }

        #endregion

        #region GetFormTypeIdentity(FormTypeIdentity)

        /// <summary>
        /// Gets the form type identity
        /// </summary>
        /// <param name="formTypeIdentity">Form type to get identity for. Contains form type name.</param>
        /// <returns>Form type identity</returns>
        /// <exception cref="ArgumentNullException">Thrown if the given form type is null.</exception>
        public FormTypeIdentity GetFormTypeIdentity(FormTypeIdentity formTypeIdentity)
        {
            // The passed identity is both the input and the output. Its Name is read, and its Id
            // is overwritten on success.
            ArgumentValidator.ValidateForNotNull(@"FormTypeIdentity", formTypeIdentity);

            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString);

                // The lookup matches on form type NAME only and returns that row's FORM_TYPE
                // value.
                var sqlQuery = @"SELECT FORM_TYPE FROM FORM_TYPE WHERE NAME = @FormTypeName";
                var command = dbAccessor.GetSqlStringCommand(sqlQuery);
                dbAccessor.AddInParameter(command, @"@FormTypeName", DbType.String, formTypeIdentity.Name);

                // ExecuteScalar returns the first column of the first row, or null when the query
                // yields no rows.
                var returnValue = dbAccessor.ExecuteScalar(command);
                // A null result means the name does not exist and leads to the user exception
                // below. Convert.ToInt16 handles both numeric and string forms of the value.
                if (returnValue != null)
                {
                    //Make sure to save cast the result. Cast may fail because ExecuteScalar might not return DBNull even if no values were returned. QA 13553 
                    formTypeIdentity.Id = Convert.ToInt16(returnValue, CultureInfo.InvariantCulture);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.FormTypeNotFound);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SAVE_ERROR, dbException);
            }
            // The same instance that was passed in is returned, now with its Id set.
            return formTypeIdentity;
        }
        #endregion

        #region GetNavigationFormAssociations(NavigationMenuIdentity navigationIdentity)

        /// <summary>
        /// Retrieves forms that are associated to navigation
        /// </summary>
        /// <param name="navigationIdentity">Identity of navigation for which to get associated forms</param>
        /// <returns>Collection of forms that are associated to navigation</returns>
        /// <exception cref="ArgumentNullException">if navigationIdentity is null</exception>
        public FormCollection GetNavigationFormAssociations(NavigationMenuIdentity navigationIdentity)
        {
            // The navigation Id is converted to bytes to match the binary REF_ID column.
            ArgumentValidator.ValidateForNotNull(@"navigationIdentity", navigationIdentity);

            var resultFormCollection = new FormCollection();
            var formIdentityCollection = new FormIdentityCollection();

            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                // Rows are filtered by REF_TYPE set to the Navigation reference type and by REF_ID
                // set to the navigation id. Each row gives a form id and the specific version that
                // is referenced.
                const string sqlQuery = @"SELECT FORM_ID, VERSION
                                FROM FORM_REFERENCE 
                                WHERE REF_TYPE = @RefType 
                                AND REF_ID = @RefId";

                var command = dbAccessor.GetSqlStringCommand(sqlQuery);
                // The enumeration value is bound as a 32-bit integer to match REF_TYPE.
                dbAccessor.AddInParameter(command, @"@RefType", DbType.Int32, (int)FormReferenceType.Navigation);
                dbAccessor.AddInParameter(command, @"@RefId", DbType.Binary, BinaryConverter.ConvertStringToByte(navigationIdentity.Id));

                using (DatabaseReader reader = dbAccessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        var formIdentity = new FormIdentity();
                        formIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        formIdentity.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // Identities are gathered first and turned into forms only after the
                        // reader's using block ends.
                        formIdentityCollection.Add(formIdentity);
                    }
                }
                // By this point the reader has been disposed, so each GetForm call runs after the
                // result set is closed. GetForm receives the exact referenced version, not
                // necessarily the latest one.
                foreach (FormIdentity formIdentity in formIdentityCollection)
                {
                    resultFormCollection.Add(GetForm(formIdentity));
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SAVE_ERROR, dbException);
            }
            // A navigation with no references returns an empty collection.
            return resultFormCollection;
        }

        #endregion

        #region GetFormReferenceIds(FormIdentity, FormReferenceType)

        /// <summary>
        /// For a given form and form reference, get any reference ids associated with the form.
        /// </summary>
        /// <param name="formIdentity">Form Identity</param>
        /// <param name="refType">Reference Type to look for</param>
        /// <returns>List of reference ids</returns>
        public StringCollection GetFormReferenceIds(FormIdentity formIdentity, FormReferenceType refType)
        {
            try
            {
                // Validation runs inside the try block. Its exception is not a DbException here,
                // so it is not wrapped.
                ArgumentValidator.ValidateForNotNull(@"formIdentity", formIdentity);

                var referenceIds = new StringCollection();

                var dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                // The match requires the reference type, the form id and the exact version.
                // References held by other versions of the same form are not returned.
                const string sqlQuery = @"SELECT REF_ID FROM FORM_REFERENCE 
                                WHERE REF_TYPE = @RefType AND FORM_ID = @FormId AND VERSION = @Version";

                var command = dbAccessor.GetSqlStringCommand(sqlQuery);
                dbAccessor.AddInParameter(command, @"@RefType", DbType.Int32, (int)refType);
                dbAccessor.AddInParameter(command, @"@FormId", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
                // The double Version is bound as a Decimal parameter for the comparison against
                // the VERSION column.
                dbAccessor.AddInParameter(command, @"@Version", DbType.Decimal, formIdentity.Version);

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(command))
                {
                    while (dbReader.Read())
                    {
                        // Each binary REF_ID is converted back to its string form. Duplicates are
                        // kept if the table has them.
                        referenceIds.Add(BinaryConverter.ConvertByteToString((Byte[])dbReader.GetColumnValue(0)));
                    }
                }
                return referenceIds;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SAVE_ERROR, dbException);
            }
        }
        #endregion

        #region GetFormIdsUsingReferenceId(Form, FormReferenceType)

        /// <summary>
        /// For a given form reference, get any form ids associated with it.
        /// </summary>
        /// <param name="referenceFormIdentity">Form Identity of reference</param>
        /// <param name="refType">Reference Type to look for</param>
        /// <returns></returns>
        public StringCollection GetFormIdsUsingReferenceId(FormIdentity referenceFormIdentity, FormReferenceType refType)
        {
            try
            {
                // The parameter here is the reference side of the relation. Its Id is matched
                // against REF_ID, not FORM_ID.
                ArgumentValidator.ValidateForNotNull(@"formIdentity", referenceFormIdentity);

                var formIds = new StringCollection();

                var dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                // DISTINCT makes each form id appear once, even when several of its versions hold
                // the same reference.
                const string sqlQuery = @"SELECT DISTINCT FORM_ID FROM FORM_REFERENCE 
                                WHERE REF_TYPE = @RefType AND REF_ID = @RefId";

                var command = dbAccessor.GetSqlStringCommand(sqlQuery);
                dbAccessor.AddInParameter(command, @"@RefType", DbType.Int32, (int)refType);
                dbAccessor.AddInParameter(command, @"@RefId", DbType.Binary, BinaryConverter.ConvertStringToByte(referenceFormIdentity.Id));

                using (DatabaseReader dbReader = dbAccessor.ExecuteReader(command))
                {
                    while (dbReader.Read())
                    {
                        formIds.Add(BinaryConverter.ConvertByteToString((Byte[])dbReader.GetColumnValue(0)));
                    }
                }
                // Only form ids are returned, with no version, so a caller must resolve versions
                // separately.
                return formIds;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SAVE_ERROR, dbException);
            }
        }
        #endregion

        #region GetCaptureFormIdentities()

        /// <summary>
        /// Gets the Multiview capture form identity collection        
        /// </summary>       
        /// <returns></returns>
        public FormIdentityCollection GetCaptureFormIdentities()
        {
            // The result is filled in the order given by ORDER BY Form.NAME.
            var resultIdentityCollection = new FormIdentityCollection();
            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString);

                var sqlQuery = new StringBuilder();
                // The derived table LatestForm holds the highest VERSION per ID, and joining on
                // both ID and version keeps only each form's latest row. The inner join to
                // CATEGORY also drops forms whose CATEGORY_ID has no matching category.
                sqlQuery.Append(@"SELECT 
                                 FORM.ID,
                                 FORM.NAME, 
                                 FORM.VERSION
                               FROM  FORM_TYPE TYPE
                                    INNER JOIN 
                                    FORM FORM
                                          ON FORM.BASE_FORM_TYPE = TYPE.ID
                                    INNER JOIN 
                                      CATEGORY CATEGORY 
                                            ON FORM.CATEGORY_ID = CATEGORY.CATEGORY_ID
                                   INNER JOIN 
                                      (SELECT 
                                            ID,                                             
                                            Max(FORM.VERSION) LatestVersion 
                                       FROM Form 
                                       GROUP BY ID) LatestForm
                                   ON Form.ID = LatestForm.ID
                                   AND Form.Version = LatestForm.LatestVersion
                                   WHERE TYPE.FORM_TYPE IN (@ScanCNJ, @ScanActivity, @MultiviewScanActivity, @DocumentReview, @MultiviewDocumentReview, @Validation, @MultiviewValidation, @Verification, @MultiviewVerification)
                                   ORDER BY Form.NAME");

                // The nine IN-list placeholders are bound one by one below. Adding a form type to
                // the query text requires a matching AddInParameter call.
                var command = dbAccessor.GetSqlStringCommand(sqlQuery.ToString());
                // Each FormType is cast to int so the comparison with TYPE.FORM_TYPE uses its
                // numeric value.
                dbAccessor.AddInParameter(command, @"@ScanCNJ", DbType.Int32, (int)FormType.ScanCNJ);
                dbAccessor.AddInParameter(command, @"@ScanActivity", DbType.Int32, (int)FormType.ScanActivity);
                dbAccessor.AddInParameter(command, @"@MultiviewScanActivity", DbType.Int32, (int)FormType.MultiviewScanActivity);
                dbAccessor.AddInParameter(command, @"@DocumentReview", DbType.Int32, (int)FormType.DocumentReview);
                dbAccessor.AddInParameter(command, @"@MultiviewDocumentReview", DbType.Int32, (int)FormType.MultiviewDocumentReview);
                dbAccessor.AddInParameter(command, @"@Validation", DbType.Int32, (int)FormType.Validation);
                dbAccessor.AddInParameter(command, @"@MultiviewValidation", DbType.Int32, (int)FormType.MultiviewValidation);
                dbAccessor.AddInParameter(command, @"@Verification", DbType.Int32, (int)FormType.Verification);
                dbAccessor.AddInParameter(command, @"@MultiviewVerification", DbType.Int32, (int)FormType.MultiviewVerification);


                using (DatabaseReader reader = dbAccessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        var formIdentity = new FormIdentity();
                        formIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        formIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // Version holds the latest version from the join, so each form id appears
                        // once unless two rows share the same top version.
                        formIdentity.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        resultIdentityCollection.Add(formIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SAVE_ERROR, dbException);
            }
            return resultIdentityCollection;
        }

        #endregion
        #region GetMFPFormIdentities()

        /// <summary>
        /// Gets the MFP form identity collection        
        /// </summary>       
        /// <returns></returns>
        public FormIdentityCollection GetMFPFormIdentities()
        {
            // The method mirrors GetCaptureFormIdentities, with the same latest-version and
            // category joins but a different set of form types.
            var resultIdentityCollection = new FormIdentityCollection();
            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString);

                var sqlQuery = new StringBuilder();
                // The IN list here covers seven MFP and simple form types, again limited to each
                // form's latest version and ordered by name.
                sqlQuery.Append(@"SELECT 
                                 FORM.ID,
                                 FORM.NAME, 
                                 FORM.VERSION
                               FROM  FORM_TYPE TYPE
                                    INNER JOIN 
                                    FORM FORM
                                          ON FORM.BASE_FORM_TYPE = TYPE.ID
                                    INNER JOIN 
                                      CATEGORY CATEGORY 
                                            ON FORM.CATEGORY_ID = CATEGORY.CATEGORY_ID
                                   INNER JOIN 
                                      (SELECT 
                                            ID,                                             
                                            Max(FORM.VERSION) LatestVersion 
                                       FROM Form 
                                       GROUP BY ID) LatestForm
                                   ON Form.ID = LatestForm.ID
                                   AND Form.Version = LatestForm.LatestVersion
                                   WHERE TYPE.FORM_TYPE IN (@MFPScanCNJ, @MFPScanActivity, @MFPWorkQueue, @SimpleMFPForm, @TakeActivityForm, @MFPTakeActivity, @SimpleForm)
                                   ORDER BY Form.NAME");

                var command = dbAccessor.GetSqlStringCommand(sqlQuery.ToString());
                // Each placeholder in the IN list must be bound. A missing one would leave an
                // unbound name in the SQL text.
                dbAccessor.AddInParameter(command, @"@MFPScanCNJ", DbType.Int32, (int)FormType.MFPScanCNJ);
                dbAccessor.AddInParameter(command, @"@MFPScanActivity", DbType.Int32, (int)FormType.MFPScanActivity);
                dbAccessor.AddInParameter(command, @"@MFPWorkQueue", DbType.Int32, (int)FormType.MFPWorkQueue);
                dbAccessor.AddInParameter(command, @"@SimpleMFPForm", DbType.Int32, (int)FormType.SimpleMFPForm);
                dbAccessor.AddInParameter(command, @"@TakeActivityForm", DbType.Int32, FormType.TakeActivityForm);
                dbAccessor.AddInParameter(command, @"@MFPTakeActivity", DbType.Int32, (int)FormType.MFPTakeActivity);
                dbAccessor.AddInParameter(command, @"@SimpleForm", DbType.Int32, (int)FormType.SimpleForm);
                


                using (DatabaseReader reader = dbAccessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        var formIdentity = new FormIdentity();
                        formIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        formIdentity.Name = Convert.ToString(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        formIdentity.Version = Convert.ToDouble(reader.GetColumnValue(2), CultureInfo.InvariantCulture);
                        resultIdentityCollection.Add(formIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SAVE_ERROR, dbException);
            }
            return resultIdentityCollection;
        }

        #endregion

        #region GetFormsToDelete(numberToRetain)

        /// <summary>
        ///  Gets the list of form ids to delete
        /// </summary>  
        /// <param name="numberToRetain">Number of versions Id's needed</param>     
        /// <returns>
        /// Returns Form Ids to delete
        /// </returns>
        /// <exception cref="System.Exception"/>
        public FormIdentityCollection GetFormsToDelete(short numberToRetain)
        {
            // Only Id is set on each returned identity. Name and Version are left for
            // GetFormToDelete to supply per id.
            FormIdentityCollection forms = new FormIdentityCollection();

            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                // Only rows with the Released status are counted. An id is returned when its
                // released version count exceeds the limit. For example, with numberToRetain 3, a
                // form with 5 released versions is returned and one with 3 is not. WITH (NOLOCK)
                // is a SQL Server table hint that reads without taking shared locks.
                const string sqlQuery = @"SELECT ID FROM FORM WITH (NOLOCK) 
                               WHERE STATUS = @Released 
                               GROUP BY ID HAVING COUNT(ID) > @MaxToRetain";

                var command = dbAccessor.GetSqlStringCommand(sqlQuery);

                // FormStatus.Released is converted to Int16 to match the Int16 parameter type.
                dbAccessor.AddInParameter(command, @"@Released", DbType.Int16, Convert.ToInt16(FormStatus.Released, CultureInfo.InvariantCulture));
                // The limit is supplied by the caller here, while GetFormToDelete takes its limit
                // from the server settings.
                dbAccessor.AddInParameter(command, @"@MaxToRetain", DbType.Int16, numberToRetain);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        var formIdentity = new FormIdentity();
                        formIdentity.Id = BinaryConverter.ConvertByteToString((byte[])reader.GetColumnValue(0));
                        forms.Add(formIdentity);
                    }
                }
                return forms;
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SAVE_ERROR, dbException);
            }
        }

        #endregion

        #region GetFormToDelete(formId)

        /// <summary>
        /// Gets the formIdentity to delete
        /// </summary>
        /// <param name="formId">Form Id example "AA2152"		</param>
        /// <returns>
        /// Returns minimum version of Form to delete
        /// </returns>
        /// <exception cref="System.Exception"/>
        public FormIdentity GetFormToDelete(string formId)
        {
            // The identity starts with just the given id. Version is filled from the query and
            // Name from GetFormName afterwards.
            FormIdentity form = new FormIdentity();
            form.Id = formId;

            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString);
                //only the form that has subsequent version need to be deleted
                var sqlQuery = new StringBuilder();
                // The inner query takes the newest MaxToRetain + 1 versions of this form, and MIN
                // picks the oldest of them. For example, with a retention of 2 and versions 1, 2,
                // 3 and 4, the inner query yields 4, 3 and 2, and the result is 2, the newest
                // version outside the retained two. With fewer versions than that, the form's
                // oldest version is returned.
                sqlQuery.Append(@"SELECT MIN(VERSION) FROM FORM  WITH (NOLOCK)
                                      WHERE VERSION IN 
                                     (SELECT TOP (@MaxToRetain + 1) VERSION FROM FORM WITH (NOLOCK) WHERE ID = @FormID
                                        ORDER BY VERSION DESC)");

                var command = dbAccessor.GetSqlStringCommand(sqlQuery.ToString());
                dbAccessor.AddInParameter(command, @"@FormID", DbType.Binary, BinaryConverter.ConvertStringToByte(formId));
                // The retention count is read from the global server settings on each call, not
                // passed in by the caller.
                dbAccessor.AddInParameter(command, @"@MaxToRetain", DbType.Int32, GlobalSettings.ServerSettings.ServerEntity.RetentionPolicyServerSettings.NumberOfFormVersions);

                using (DatabaseReader reader = dbAccessor.ExecuteReader(command))
                {
                    if (reader.Read())
                    {
                        // MIN over no rows yields NULL, for example when the id has no versions.
                        // In that case Version keeps the value it had on creation.
                        if (!reader.IsDBNull(0))
                        {
                            form.Version = Convert.ToDouble(reader.GetColumnValue(0), CultureInfo.InvariantCulture);
                        }
                    }
                }
                // The name is looked up after the reader is disposed, through GetFormName with the
                // same string id.
                form.Name = GetFormName(formId);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SAVE_ERROR, dbException);
            }
            return form;
        }
        #endregion

        #region GetForms2(StringCollection, FormFilter, bool, bool)

        /// <summary>
        /// Gets all the forms from the backing store given the filter. If the filter is null, all forms are retrieved.
        /// </summary>
        /// <param name="ids">Form IDs</param>
        /// <param name="formFilter">Filter object for FormType</param>
        /// <param name="returnAll">if true all the forms are returned.</param>
        /// <param name="returnFormData">flag to indicate whether or not to return the form data.</param>
        /// <returns>Return All forms collection if filter is null.</returns>
        public FormCollection GetForms2(StringCollection ids, FormFilter formFilter, bool returnAll, bool returnFormData)
        {
            // Every returned form is at its latest version, whatever filter is applied.
            var resultForms = new FormCollection();

            try
            {
                var dbAccessor = new DatabaseAccessor(MainDBConnectionString);

                string sqlQuery = string.Empty;
                DatabaseCommand command = null;
                // The correlated subquery keeps only the row whose VERSION equals the highest
                // version for the same ID. @FormData@ is a text token, not a bound parameter, and
                // is replaced below with either the FORM_DATA column or nothing.
                sqlQuery = @"SELECT FORM1.ID, FORM1.VERSION, FORM1.LAST_MODIFIED_BY_USER, FORM1.LAST_MODIFIED_DATE_TIME, FORM1.INTERNAL_MODIFIED_DATE_TIME, 
                        FORM1.NAME, RESOURCE.RESOURCE_NAME ,TYPE.FORM_TYPE @FormData@ 
                         FROM  FORM_TYPE TYPE
                                    INNER JOIN FORM FORM1 ON FORM1.BASE_FORM_TYPE = TYPE.ID
                        LEFT OUTER JOIN AW_RESOURCE RESOURCE ON RESOURCE.RESOURCE_ID = FORM1.LAST_MODIFIED_BY_USER
                        WHERE FORM1.VERSION = (SELECT MAX(FORM2.VERSION) FROM FORM FORM2 WHERE FORM2.ID = FORM1.ID)";

                //QA Defect #8545 (The last version of form is not returned by the service)
                sqlQuery = sqlQuery.Replace(@"@FormData@", (returnFormData) ? @", FORM_DATA" : string.Empty);

                var sqlParameters = new DatabaseParameterCollection();
                // When returnAll is true, ids and formFilter are both ignored.
                if (!returnAll)
                {
                    // A non-empty id list takes precedence over the filter, so the form type
                    // filter is applied only when no ids are given. If neither is set, no
                    // condition is added and all latest forms are returned.
                    if ((ids != null) && (ids.Count > 0))
                    {
                        sqlQuery += @" AND FORM1.ID " + new CommonSqlGenerator().GenerateSqlForInOperator(ids.Select(x => BinaryConverter.ConvertStringToByte(x)), DbType.Binary, sqlParameters) + @" ";
                    }
                    else if ((formFilter != null) && (formFilter.FormTypes != null) && (formFilter.FormTypes.Count > 0))
                    {
                        // Form type Ids are written directly into the SQL text as a
                        // comma-separated list. For example, Ids 3 and 7 give the text "IN ( 3,
                        // 7)".
                        string formTypeIdentityCollection = string.Join(@", ", formFilter.FormTypes.Select(x => x.Id));
                        sqlQuery += @" AND TYPE.FORM_TYPE IN ( " + formTypeIdentityCollection + @") ";
                    }                    
                }
              
                command = dbAccessor.GetSqlStringCommand(sqlQuery);
                // sqlParameters stays empty unless the id branch ran, so this adds nothing in the
                // other cases.
                dbAccessor.AddInParameters(command, sqlParameters);
                using (DatabaseReader reader = dbAccessor.ExecuteReader(command))
                {
                    while (reader.Read())
                    {
                        var form = new Form();

                        // The type is read first because it decides which form class the factory
                        // builds when form data is requested.
                        form.FormType = (FormType)Convert.ToInt16(reader.GetColumnValue(7), CultureInfo.InvariantCulture);

                        if (returnFormData)
                        {
                            // Column 8 exists only when FORM_DATA was added to the select list,
                            // which is why this read depends on the same flag. The placeholder
                            // form created above is replaced by the factory result.
                            form = FormFactory.CreateFormBasedOnTypeAndData(form.FormType, Convert.ToString(reader.GetColumnValue(8), CultureInfo.InvariantCulture));
                        }

                        // Identity and audit fields are set after the factory call so they apply
                        // to whichever instance ends up in the result.
                        form.FormIdentity = new FormIdentity();
                        form.FormIdentity.Id = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(0));
                        form.FormIdentity.Version = Convert.ToDouble(reader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        form.LastModifiedByUser = BinaryConverter.ConvertByteToString((Byte[])reader.GetColumnValue(2));
                        form.LastModifiedDateTime = Convert.ToDateTime(reader.GetColumnValue(3), CultureInfo.InvariantCulture);
                        form.InternalModifiedDate = Convert.ToDateTime(reader.GetColumnValue(4), CultureInfo.InvariantCulture);
                        form.FormIdentity.Name = Convert.ToString(reader.GetColumnValue(5), CultureInfo.InvariantCulture);
                        // The LEFT OUTER JOIN leaves RESOURCE_NAME null when the last modifier has
                        // no AW_RESOURCE row.
                        if (!reader.IsDBNull(6))
                        {
                            form.LastModifiedByUserName = Convert.ToString(reader.GetColumnValue(6), CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            // In that case a localized unknown-user string is used, so
                            // LastModifiedByUserName is always set.
                            form.LastModifiedByUserName = Strings.GetString(StringName.UnknownUserName);
                        }
                        resultForms.Add(form);
                    }
                }
            }

            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.SAVE_ERROR, dbException);
            }

            return resultForms;
        }

        #endregion
    }
}
