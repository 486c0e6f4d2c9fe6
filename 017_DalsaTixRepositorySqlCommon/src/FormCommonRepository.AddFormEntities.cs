/*
 * Records what a form depends on as FORM_REFERENCE rows, and inserts sites, form variants and
 * capture control layouts, each through a parameterised DatabaseAccessor command. The reference
 * methods walk a form's actions, navigation menus, capture control, data models and AI settings,
 * and pass each dependency to AddFormReference or AddOrUpdateFormReference. A
 * NameValuePairCollection from the caller is shared across these calls as a dedup set: Name holds
 * the referenced id and Value the form factor name, and a pair is added only after its reference
 * has been written. The insert methods turn database key errors into user exceptions, and on
 * import treat an existing primary key as something to skip or overwrite.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Microsoft.Data.SqlClient;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Forms.Events;
using DalsaTix.Core.Model.Forms.FormVariants;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Repository.SqlCommon
{
    public partial class FormCommonRepository : BaseRepository, IFormRepository
    {
        /// <summary>
        /// Writes references for business-rule and go-to-form actions, navigation menus, the
        /// capture control layout of capture forms, and data models. The method checks no upgrade
        /// flag itself, so the caller decides when it runs; the menu helper reads and extends
        /// nameValuePairs.
        /// </summary>
        private void AddReferencesIfNotUpgrade(Form form, NameValuePairCollection nameValuePairs,
            Common.FormTargetDevice formTarget)
        {
            foreach (FormAction action in form.Actions)
            {
                // Only these two action types are handled here; actions of any other type add no
                // reference in this loop.
                if (action.Identity.ActionType == FormActionType.BusinessRule)
                {
                    AddFormReferenceForBusinessRule(form, nameValuePairs, action, formTarget);
                }
                else if (action.Identity.ActionType == FormActionType.GoToForm)
                {
                    AddReferenceForRedirect(form, nameValuePairs, action, formTarget);
                }
            }
            AddNavigationMenuFormReferences(form, nameValuePairs, formTarget);

            // Only form types this helper accepts get a capture control reference, and a capture
            // control with no layout id is skipped.
            if (Enums.IsCaptureCNJOrActivityForm(form.FormType))
            {
                var captureDataOutputFormatSpecification = form.GetFormCaptureDataFromCaptureControlInForm();
                if (captureDataOutputFormatSpecification.CaptureControlLayoutIdentity != null && !
                       string.IsNullOrEmpty(captureDataOutputFormatSpecification.CaptureControlLayoutIdentity.Id))
                {
                    // With raisePrimaryKeyError true, an insert that fails, for example on an
                    // existing row, becomes a FormReferenceFailed user exception. This write is
                    // not checked against or added to nameValuePairs.
                    AddFormReference(form.FormIdentity, captureDataOutputFormatSpecification.CaptureControlLayoutIdentity.Id,
                        FormReferenceType.CaptureControl, captureDataOutputFormatSpecification.CaptureControlLayoutIdentity.Name,
                        true, "", formTarget);
                }
            }
            // Variable types are compared by their enum name text, not by numeric value.
            List<FormVariable> dataModelVariables = form.FormVariables.FindAll(x => x.VariableType.ToString() == FormVariableType.DataModel.ToString());
            AddDataModelReferences(form.FormIdentity, dataModelVariables, form.FormDataModels, formTarget);
        }
        /// <summary>
        /// Writes the references that are recorded whether or not the form is being upgraded, and
        /// passes isUpgrade on to each helper.
        /// </summary>
        private void AddReferences(Form form, bool isUpgrade, NameValuePairCollection nameValuePairs, Common.FormTargetDevice formTarget)
        {
            List<FormControl> multiCaptureUtilityControls = form.GetFormControlsBasedOnType(FormControlType.CaptureMultipleCNJUtility);
            // CCM control references always use FormTargetDevice.Both, while the next three
            // helpers receive formTarget.
            AddCCMControlReferences(form, nameValuePairs, Common.FormTargetDevice.Both, isUpgrade);
            AddGenAIChatControlReferences(form, isUpgrade, nameValuePairs, formTarget);
            AddCopilotReferences(form, isUpgrade, nameValuePairs, formTarget);
            AddReferencesForFormActions(form, nameValuePairs, isUpgrade, formTarget);
        }

        /// <summary>
        /// Adds a NavigationMenu reference for the form's horizontal menu and for its vertical
        /// menu, deduplicated by the (menu id, form factor) pair. For example, if menu M is used in
        /// both places with factor Both, the horizontal pass adds the pair (M, "Both") and the
        /// vertical pass finds it and writes nothing.
        /// </summary>
        private void AddNavigationMenuFormReferences(Form form, NameValuePairCollection nameValuePairs, Common.FormTargetDevice formFactor)
        {
            // A menu id counts only when it is non-empty and exactly 32 characters long; any other
            // id is skipped without error.
            if (form.HorizontalNavigationMenu != null && !string.IsNullOrEmpty(form.HorizontalNavigationMenu.Id) && form.HorizontalNavigationMenu.Id.Length == 32)
            {
                if (nameValuePairs.FirstOrDefault(item => item.Name == form.HorizontalNavigationMenu.Id && item.Value == formFactor.ToString()) == null)
                {
                    // The empty name is stored as DBNull by AddFormReference, and
                    // raisePrimaryKeyError true makes a failed insert a FormReferenceFailed user
                    // exception.
                    AddFormReference(form.FormIdentity, form.HorizontalNavigationMenu.Id, FormReferenceType.NavigationMenu,
              string.Empty, true, "", formFactor);
                    // The pair is recorded only after the insert returns, so a failed insert
                    // leaves no pair behind.
                    nameValuePairs.Add(new NameValuePair() { Name = form.HorizontalNavigationMenu.Id, Value = formFactor.ToString() });
                }
            }
            if (form.VerticalNavigationMenu != null && !string.IsNullOrEmpty(form.VerticalNavigationMenu.Id) && form.VerticalNavigationMenu.Id.Length == 32)
            {
                if (nameValuePairs.FirstOrDefault(item => item.Name == form.VerticalNavigationMenu.Id && item.Value == formFactor.ToString()) == null)
                {
                    AddFormReference(form.FormIdentity, form.VerticalNavigationMenu.Id, FormReferenceType.NavigationMenu,
                string.Empty, true, "", formFactor);
                    nameValuePairs.Add(new NameValuePair() { Name = form.VerticalNavigationMenu.Id, Value = formFactor.ToString() });
                }
            }
        }
        /// <summary>
        /// Inserts a SITE row and then its languages, and returns the site identity, using a
        /// generated id if none was set. On import, a primary key clash is not an error: with
        /// overwrite the existing site is updated and logged as modified, and without overwrite
        /// nothing happens and the identity is still returned. Outside import, a unique-constraint
        /// error becomes SiteExists and any other SQL error becomes DatabaseQueryFailed.
        /// </summary>
        public SiteIdentity AddSite(Site site, bool import, bool overwrite, ref RollbackLog rollbackLog)
        {
            ArgumentValidator.ValidateForNotNull("Site", site);
            // Rollback tracking follows this server-wide setting. Entries are logged only when the
            // setting is on and the caller passed a log.
            bool isRollbackRequired = GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback;
            try
            {
                string sqlCommand =
@"INSERT INTO SITE (ID, CATEGORY_ID, LAST_MODIFIED_BY_USER, LAST_MODIFIED_DATE_TIME
                                        ,NAME, SETTINGS, LOCKED_BY)
                            VALUES
                                       (@Id, @CategoryId, @LastModifiedByUser,@LastModifiedByDateTime
                                        ,@Name, @Settings, @LockedBy)";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);
                site.SiteIdentity.AutomaticallyPopulate = false;
                // The id is generated before the parameters are bound, so the inserted row and the
                // returned identity hold the same id. The caller's Site object is changed in
                // place.
                if (string.IsNullOrEmpty(site.SiteIdentity.Id))
                {
                    site.SiteIdentity.Id = BinaryConverter.GenerateGuid();
                }
                dbAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(site.SiteIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(site.CategoryIdentity.Id));

                dbAccessor.AddInParameter(dbCommand, "@LastModifiedByUser", DbType.Binary,
                                               BinaryConverter.ConvertStringToByte(site.LastModifiedUser.Id));
                // On import the source timestamp is kept unless it is DateTime.MinValue, which is
                // replaced by the current local time. An ordinary add always stamps the current
                // time.
                if (import)
                {
                    if (site.LastModifiedTime != DateTime.MinValue)
                    {
                        dbAccessor.AddInParameter(dbCommand, "@LastModifiedByDateTime", DbType.DateTime, site.LastModifiedTime);
                    }
                    else
                    {
                        dbAccessor.AddInParameter(dbCommand, "@LastModifiedByDateTime", DbType.DateTime, DateTime.Now);
                    }
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@LastModifiedByDateTime", DbType.DateTime, DateTime.Now);
                }
                dbAccessor.AddInParameter(dbCommand, "@Name", DbType.String, site.SiteIdentity.Name);

                // When Settings is null the @Settings parameter is bound to DBNull, like @LockedBy.
                if (site.Settings != null)
                {
                    string strXML = XmlConverter.ConvertToXml(site.Settings);
                    dbAccessor.AddInParameter(dbCommand, "@Settings", DbType.String, strXML);
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@Settings", DbType.String, DBNull.Value);
                }

                if (site.LockedBy != null)
                {
                    dbAccessor.AddInParameter(dbCommand, "@LockedBy", DbType.Binary,
                                                                     BinaryConverter.ConvertStringToByte(site.LockedBy.Id));

                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@LockedBy", DbType.Binary,
                                                                      DBNull.Value);

                }
                dbAccessor.ExecuteNonQuery(dbCommand);
                // This runs inside the try, so a SqlException raised while saving the languages
                // goes through the same catch handling as a failed insert.
                UpdateSiteLanguages(site, false);

                if (isRollbackRequired && rollbackLog != null)
                {
                    // The new site is logged only after both the insert and the language update
                    // have returned.
                    rollbackLog.InitializeNewItems();
                    rollbackLog.NewItems.AddUniqueSite(site.SiteIdentity);
                }
            }
            catch (SqlException e)
            {
                // Only SqlException is caught here; exceptions of other types pass to the caller
                // unchanged.
                if (import)
                {
                    if (DatabaseAccessor.IsPrimaryKeyConstraintError(e))
                    {
                        // Without overwrite, a duplicate import is swallowed and the method
                        // returns the incoming identity.
                        if (overwrite)
                        {
                            // The site returned by UpdateSite is what gets logged as modified, not
                            // the incoming site object.
                            Site currentVariant = UpdateSite(site, overwrite);
                            if (isRollbackRequired && rollbackLog != null)
                            {
                                rollbackLog.InitializeModifiedItems();
                                rollbackLog.ModifiedItems.AddUniqueSite(currentVariant);
                            }
                        }
                    }
                    else
                    {
                        // A bare throw rethrows the original SqlException with its stack trace.
                        throw;
                    }
                }
                else
                {
                    if (DatabaseAccessor.IsUniqueConstraintError(e))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.SiteExists, e);
                    }
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseQueryFailed, e);
                }
            }
            return site.SiteIdentity;
        }
        /// <summary>
        /// Inserts one FORM_REFERENCE row holding the form id and version, the reference id, name
        /// and type, usedBy and the form factor. When raisePrimaryKeyError is true, any database
        /// error becomes a FormReferenceFailed user exception, not only a key clash. When it is
        /// false, a primary key clash is ignored, so repeating the call does no harm, and any other
        /// error becomes DatabaseQueryFailed.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",
                                            Justification = "required")]
        public void AddFormReference(FormIdentity formIdentity, string referenceId, FormReferenceType referenceType, string referenceName, bool raisePrimaryKeyError, string usedBy = "", Common.FormTargetDevice formFactor = Common.FormTargetDevice.Both)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            try
            {
                const string sqlCommand = @" INSERT INTO FORM_REFERENCE(FORM_ID, REF_ID, REFERENCE_NAME, REF_TYPE, VERSION, USED_BY, FORM_FACTOR)
                                VALUES (@FormId, @RefId, @RefName, @RefType, @Version,@UsedBy, @FormFactor)";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);

                dbAccessor.AddInParameter(dbCommand, FormReferencesTableAttributes.FORM_ID, DbType.Binary,
                                           BinaryConverter.ConvertStringToByte(formIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, FormReferencesTableAttributes.VERSION, DbType.Decimal,
                                          formIdentity.Version);
                dbAccessor.AddInParameter(dbCommand, FormReferencesTableAttributes.REF_ID, DbType.Binary,
                                           BinaryConverter.ConvertStringToByte(referenceId));
                dbAccessor.AddInParameter(dbCommand, FormReferencesTableAttributes.REF_TYPE, DbType.Int16, (short)referenceType);
                // Null and empty names are both stored as DBNull, so the two inputs give the same
                // row.
                if (!string.IsNullOrEmpty(referenceName))
                {
                    dbAccessor.AddInParameter(dbCommand, FormReferencesTableAttributes.REFERENCE_NAME, DbType.String, referenceName);
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, FormReferencesTableAttributes.REFERENCE_NAME, DbType.String, DBNull.Value);
                }
                dbAccessor.AddInParameter(dbCommand, FormReferencesTableAttributes.USED_BY, DbType.String, usedBy);
                // Both enums are stored as their short values.
                dbAccessor.AddInParameter(dbCommand, FormReferencesTableAttributes.FORM_FACTOR, DbType.Int16, (short)formFactor);

                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                if (raisePrimaryKeyError)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.FormReferenceFailed, dbException);
                }

                if (!DatabaseAccessor.IsPrimaryKeyConstraintError(dbException))
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseQueryFailed, dbException);
                }
            }
        }
        /// <summary>
        /// Inserts a FORM_VARIANT row and returns a new VariantIdentity with its id, name and
        /// version. A variant with no id gets a generated one. Duplicates are rejected twice: by
        /// IsFormVariantExists before the insert, and by mapping primary key or unique errors to
        /// FormVariantExists.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok"), ]
        public VariantIdentity SaveFormVariant(FormVariant formVariant, bool isImport = false)
        {
            ArgumentValidator.ValidateForNotNull("formVariant", formVariant);
            VariantIdentity variantIdentity = new VariantIdentity();
            try
            {
                const string sqlCommand = @" INSERT INTO FORM_VARIANT
                                    (UNIQUE_ID, NAME, VERSION, DESCRIPTION, FORM_ID, SETTINGS_XML, LAST_MODIFIED_RESOURCE, LAST_MODIFIED_DATE, LOCKED_BY)
		    		    			        SELECT @Id, @Name, @Version, @description, @FormId, @FormVariantData, @LastModifiedBy, @LastModifiedDate, @LockedBy";

                DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString);
                DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);

                if (string.IsNullOrEmpty(formVariant.VariantIdentity.Id))
                {
                    formVariant.VariantIdentity.Id = DalsaTix.Common.Utilities.BinaryConverter.GenerateGuid();
                }
                // Outside import the version is one above the latest stored one; for example, a
                // latest of 3 gives 4 and a result of 0 (none stored) gives 1. On import the
                // caller's version is kept, and in both cases formVariant is changed in place.
                if (!isImport)
                {
                    //increment version if exists
                    formVariant.VariantIdentity.Version = GetLatestFormVariantVersion(formVariant.VariantIdentity, formVariant.FormIdentity);
                    if (formVariant.VariantIdentity.Version == 0)
                    {
                        formVariant.VariantIdentity.Version = 1;
                    }
                    else
                    {
                        formVariant.VariantIdentity.Version = formVariant.VariantIdentity.Version + 1;
                    }
                }
                // This user exception is not a DbException, so it passes the catch below and
                // reaches the caller as thrown.
                if (IsFormVariantExists(formVariant.VariantIdentity.Id, formVariant.VariantIdentity.Name, formVariant.FormIdentity.Id,
                    formVariant.VariantIdentity.Version))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.FormVariantExists, null);
                }
                dbAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary,
                                                                BinaryConverter.ConvertStringToByte(formVariant.VariantIdentity.Id));
                dbAccessor.AddInParameter(dbCommand, "@Name", DbType.String,
                                          formVariant.VariantIdentity.Name);
                dbAccessor.AddInParameter(dbCommand, "@description", DbType.String, formVariant.Description);
                dbAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal,
                                           formVariant.VariantIdentity.Version);
                dbAccessor.AddInParameter(dbCommand, "@FormId", DbType.Binary,
                                         BinaryConverter.ConvertStringToByte(formVariant.FormIdentity.Id));
                // The form elements are serialised to XML text and stored as the variant's
                // settings.
                string xmlData = XmlConverter.ConvertToXml(formVariant.FormElements);
                dbAccessor.AddInParameter(dbCommand, "@FormVariantData", DbType.String,
                                           xmlData);
                dbAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, DateTime.Now);
                dbAccessor.AddInParameter(dbCommand, "@LastModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(formVariant.LastModifiedByUser));
                // A LockedBy with an empty id is treated the same as no lock and stored as DBNull.
                if (formVariant.LockedBy != null && !string.IsNullOrEmpty(formVariant.LockedBy.Id))
                {
                    dbAccessor.AddInParameter(dbCommand, "@LockedBy", DbType.Binary,
                                                                     BinaryConverter.ConvertStringToByte(formVariant.LockedBy.Id));
                }
                else
                {
                    dbAccessor.AddInParameter(dbCommand, "@LockedBy", DbType.Binary,
                                                DBNull.Value);
                }
                dbAccessor.ExecuteNonQuery(dbCommand);
            }
            catch (DbException dbException)
            {
                if (!DatabaseAccessor.IsPrimaryKeyConstraintError(dbException) &&
                    !DatabaseAccessor.IsUniqueConstraintError(dbException))
                {
                    throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseQueryFailed, dbException);
                }
                else
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.FormVariantExists, dbException);
                }
            }
            // The returned identity is a separate object, so later changes to it do not touch
            // formVariant.VariantIdentity.
            variantIdentity.Id = formVariant.VariantIdentity.Id;
            variantIdentity.Name = formVariant.VariantIdentity.Name;
            variantIdentity.Version = formVariant.VariantIdentity.Version;
            return variantIdentity;
        }
        /// <summary>
        /// Inserts a capture control layout, unless it is flagged default and a default layout
        /// already exists for the same control type. On import, an existing default with the same
        /// id, or a primary key clash, is accepted: a supplied currentCaptureControlLayout gets a
        /// blank LastModifiedResource, and with overwrite the ref is replaced by
        /// UpdateCaptureControlLayout's result. Other clashes raise
        /// DefaultCaptureControlLayoutExists or CaptureControlLayoutExists. No id is generated
        /// here, and the incoming identity is returned.
        /// </summary>
        public CaptureControlLayoutIdentity AddCaptureControlLayout(CaptureControlLayout captureControlLayout,
                                        ResourceIdentity resourceIdentity, bool isImport, bool overwrite, ref CaptureControlLayout currentCaptureControlLayout)
        {
            ArgumentValidator.ValidateForNotNull("captureControlLayout", captureControlLayout);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            try
            {
                CaptureControlLayout result = null;
                // Only default layouts are checked against an existing default; a non-default
                // layout goes straight to the insert.
                if (captureControlLayout.IsDefault)
                {
                    result = GetDefaultCaptureControlLayout(captureControlLayout.CaptureControlType);
                }

                if (result == null)
                {
                    const string sqlCommand = @" INSERT INTO CAPTURE_CONTROL_LAYOUT(ID, NAME, CONTROL_TYPE, IS_DEFAULT, LAYOUT_TYPE, LAYOUT_XML, LAST_MODIFIED_DATE, LAST_MODIFIED_RESOURCE_ID)
                                VALUES (@Id, @Name, @ControlType, @IsDefault, @LayoutType, @LayoutXML, @LastModifiedDate, @LastModifiedBy)";

                    DatabaseAccessor dbAccessor = new DatabaseAccessor(base.MainDBConnectionString);
                    DatabaseCommand dbCommand = dbAccessor.GetSqlStringCommand(sqlCommand);

                    dbAccessor.AddInParameter(dbCommand, FormControlLayoutTableAttributes.ID, DbType.Binary,
                                               BinaryConverter.ConvertStringToByte(captureControlLayout.Identity.Id));
                    dbAccessor.AddInParameter(dbCommand, FormControlLayoutTableAttributes.NAME, DbType.String,
                                               captureControlLayout.Identity.Name);
                    dbAccessor.AddInParameter(dbCommand, FormControlLayoutTableAttributes.CONTROL_TYPE, DbType.Int16, (short)captureControlLayout.CaptureControlType);
                    dbAccessor.AddInParameter(dbCommand, FormControlLayoutTableAttributes.IS_DEFAULT, DbType.Boolean, captureControlLayout.IsDefault);
                    dbAccessor.AddInParameter(dbCommand, FormControlLayoutTableAttributes.LAYOUT_TYPE, DbType.Int16, captureControlLayout.LayoutType);
                    // The layout is serialised and sent as an Xml-typed parameter.
                    dbAccessor.AddInParameter(dbCommand, FormControlLayoutTableAttributes.LAYOUT_XML, DbType.Xml, XmlConverter.ConvertToXml(captureControlLayout.Layout));

                    // Dates follow the same rule as for sites: on import the source date is kept
                    // unless it is DateTime.MinValue.
                    if (isImport)
                    {
                        if (captureControlLayout.LastModifiedDate != DateTime.MinValue)
                        {
                            dbAccessor.AddInParameter(dbCommand, FormControlLayoutTableAttributes.LAST_MODIFIED_DATE, DbType.DateTime, captureControlLayout.LastModifiedDate);
                        }
                        else
                        {
                            dbAccessor.AddInParameter(dbCommand, FormControlLayoutTableAttributes.LAST_MODIFIED_DATE, DbType.DateTime, DateTime.Now);
                        }
                    }
                    else
                    {
                        dbAccessor.AddInParameter(dbCommand, FormControlLayoutTableAttributes.LAST_MODIFIED_DATE, DbType.DateTime, DateTime.Now);
                    }

                    // The modifying resource is taken from resourceIdentity, which was checked for
                    // null above.
                    dbAccessor.AddInParameter(dbCommand, FormControlLayoutTableAttributes.LAST_MODIFIED_RESOURCE_ID, DbType.Binary,
                                                BinaryConverter.ConvertStringToByte(resourceIdentity.Id));
                    dbAccessor.ExecuteNonQuery(dbCommand);
                }
                else
                {
                    bool raiseError = true;
                    if (isImport)
                    {
                        // Only the same default layout coming back through import is accepted. A
                        // default with a different id for this control type raises the error even
                        // on import.
                        if (captureControlLayout.Identity.Id == result.Identity.Id)
                        {
                            raiseError = false;
                            if (currentCaptureControlLayout != null)
                            {
                                // This is cleared before any update, so without overwrite the
                                // caller still sees the blank resource.
                                currentCaptureControlLayout.LastModifiedResource = new ResourceIdentity();
                            }
                            if (overwrite)
                            {
                                // The ref parameter is replaced by the updated layout, even if the
                                // caller passed null.
                                currentCaptureControlLayout = UpdateCaptureControlLayout(captureControlLayout, resourceIdentity, isImport);
                            }
                        }
                    }
                    if (raiseError)
                    {
                        // This is thrown inside the try, but it is not a DbException, so it
                        // reaches the caller directly.
                        throw ExceptionHandler.CreateUserException(ErrorCode.DefaultCaptureControlLayoutExists, null);
                    }

                }
            }
            catch (DbException dbException)
            {
                // On import, a primary key clash is handled like the same-id default case above.
                if (isImport)
                {
                    if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException))
                    {

                        if (currentCaptureControlLayout != null)
                        {
                            currentCaptureControlLayout.LastModifiedResource = new ResourceIdentity();
                        }
                        if (overwrite)
                        {
                            currentCaptureControlLayout = UpdateCaptureControlLayout(captureControlLayout, resourceIdentity, isImport);
                        }
                    }
                    else
                    {
                        // On import, errors other than key clashes rethrow the original
                        // DbException.
                        throw;
                    }
                }
                else
                {
                    if (DatabaseAccessor.IsPrimaryKeyConstraintError(dbException) ||
                        DatabaseAccessor.IsUniqueConstraintError(dbException))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.CaptureControlLayoutExists, dbException);
                    }

                    throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseQueryFailed, dbException);
                }
            }
            return captureControlLayout.Identity;
        }
        /// <summary>
        /// Records an AIIntegration reference for a RAG configuration, with the configuration id as
        /// its name. The integration site is looked up by that name under a fixed add-in id; if the
        /// lookup gives an empty id, a new GUID is used so the reference is still written. The
        /// write goes through AddOrUpdateFormReference with isUpgrade, once per (site id, form
        /// factor) pair.
        /// </summary>
        private void AddAIRagReference(Form form, bool isUpgrade, NameValuePairCollection nameValuePairs, string aIRagConfigurationId, IIntegrationRepository integrationRepository, Common.FormTargetDevice formFactor)
        {
            var siteIdentity = new Core.Model.Integration.IntegrationSiteIdentity();
            siteIdentity.Name = aIRagConfigurationId;
            siteIdentity.AddInId = new Core.Model.Integration.IntegrationAddInIdentity();
            siteIdentity.AddInId.Id = "D4B2CE6ED88743ACBE8AF5992C0082D2";
            // The identity returned by the repository replaces the local one, so the empty-id
            // check below tests the lookup's result.
            siteIdentity = integrationRepository.GetIntegrationSiteIdUsingName(siteIdentity);
            if (string.IsNullOrEmpty(siteIdentity.Id))
            {
                siteIdentity.Id = DalsaTix.Common.Utilities.BinaryConverter.GenerateGuid();
            }
            if (nameValuePairs.FirstOrDefault(item => item.Name == siteIdentity.Id && item.Value == formFactor.ToString()) == null)
            {
                AddOrUpdateFormReference(form.FormIdentity, siteIdentity.Id, FormReferenceType.AIIntegration,
                                       aIRagConfigurationId, true, isUpgrade, formFactor);
                nameValuePairs.Add(new NameValuePair() { Name = siteIdentity.Id, Value = formFactor.ToString() });
            }

        }
        /// <summary>
        /// Records a GenerativeAI reference named after the provider. The provider id comes from
        /// AICommonRepository. When the provider is not found, a new GUID is used so the reference
        /// is still written, while any other user exception is rethrown.
        /// </summary>
        private void AddGenerativeAIProviderReference(Form form, bool isUpgrade, NameValuePairCollection nameValuePairs, string generativeAIProviderName, DalsaTix.Common.FormTargetDevice formFactor)
        {
            var aICommonRepository = new AICommonRepository();
            Core.Model.Integration.GenerativeAI.AIProvider aIProvider = null;
            string providerId = string.Empty;
            try
            {
                aIProvider = aICommonRepository.GetAIProvider(new Core.Model.Integration.GenerativeAI.AIProviderIdentity() { Name = generativeAIProviderName });
                providerId = aIProvider.Summary.Identity.Id;
            }
            catch (Common.ErrorHandling.UserException ex)
            {
                // Only the not-found error code is absorbed. Exceptions that are not UserException
                // are not caught and pass to the caller.
                if (ex.ErrorCode != ErrorCode.AIProviderNotFound)
                {
                    throw;
                }
                else
                {
                    providerId = Common.Utilities.BinaryConverter.GenerateGuid();
                }
            }
            // The (provider id, form factor) pair is checked first and recorded only after the
            // reference call returns.
            if (nameValuePairs.FirstOrDefault(item => item.Name == providerId && item.Value == formFactor.ToString()) == null)
            {
                AddOrUpdateFormReference(form.FormIdentity, providerId, FormReferenceType.GenerativeAI,
                                   generativeAIProviderName, true, isUpgrade, formFactor);
                nameValuePairs.Add(new NameValuePair() { Name = providerId, Value = formFactor.ToString() });
            }
        }
        /// <summary>
        /// Passes every action of the form, of any type, to AddFormReferencesForActions together
        /// with the shared dedup collection and the upgrade flag.
        /// </summary>
        private void AddReferencesForFormActions(Form form, NameValuePairCollection nameValuePairs, bool isUpgrade, Common.FormTargetDevice formTarget)
        {
            foreach (FormAction formAction in form.Actions)
            {
                AddFormReferencesForActions(form, nameValuePairs, formAction, isUpgrade, formTarget);
            }
        }
    }
}

namespace DalsaTix.Repository.SqlCommon
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Server;

    public partial class FormCommonRepository
    {
        /// <summary>
        /// Records the data models a form uses (FORM_REFERENCE rows of type DataModel, read back by
        /// GetDataModelAssociations): each data model of the form once, and the model a data-model
        /// variable names by id when the form's list does not hold it.
        /// </summary>
        private void AddDataModelReferences(FormIdentity formIdentity, List<FormVariable> dataModelVariables,
            DataModelCollection formDataModels, Common.FormTargetDevice formTarget)
        {
            // This local list dedups ids across both loops and does not use nameValuePairs.
            // Because every write below passes raisePrimaryKeyError false, a clash with a row
            // already in the table is ignored.
            List<string> referencedIds = new List<string>();
            // Either list may be null, and a null list is simply skipped.
            if (formDataModels != null)
            {
                foreach (DataModel dataModel in formDataModels)
                {
                    // Data models with no identity or an empty id are skipped.
                    if (dataModel.Identity != null && !string.IsNullOrEmpty(dataModel.Identity.Id) && !referencedIds.Contains(dataModel.Identity.Id))
                    {
                        referencedIds.Add(dataModel.Identity.Id);
                        AddFormReference(formIdentity, dataModel.Identity.Id, FormReferenceType.DataModel, dataModel.Identity.Name, false, "", formTarget);
                    }
                }
            }

            if (dataModelVariables != null)
            {
                foreach (FormVariable variable in dataModelVariables)
                {
                    // The variable's value is read as the data model id in invariant culture; a
                    // null value gives an empty string and is skipped.
                    string dataModelId = Convert.ToString(variable.Value, CultureInfo.InvariantCulture);
                    Guid id;
                    // Values that do not parse as a GUID are ignored. The dedup check compares
                    // text, so one GUID written in two accepted formats counts as two ids.
                    if (!string.IsNullOrEmpty(dataModelId) && Guid.TryParse(dataModelId, out id) && !referencedIds.Contains(dataModelId))
                    {
                        referencedIds.Add(dataModelId);
                        // Models found only through variables have no known name, so
                        // REFERENCE_NAME is stored as DBNull.
                        AddFormReference(formIdentity, dataModelId, FormReferenceType.DataModel, null, false, "", formTarget);
                    }
                }
            }
        }
    }
}
