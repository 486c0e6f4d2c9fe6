/*
 * Saves forms, form templates, copied form variants, new solutions and batches of imported forms
 * to SQL Server, using parameterised INSERT ... SELECT statements run through DatabaseAccessor.
 * Identifiers are kept as GUID strings in the model and converted to binary by BinaryConverter
 * when they are bound as parameters. AddForm and AddForms insert the FORM row first and then write
 * localisation and references. AddForm also saves the form's variants, reloads them, rewrites the
 * form data and fixes up renamed versions, navigation menus and activity file associations.
 * AddFormReferences feeds one shared form-part collection through the desktop, phone and tablet
 * passes. Database errors come back as user exceptions for key or unique conflicts and as system
 * exceptions for anything else.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Constants;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Http;
using DalsaTix.Common.Utilities;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.FormVariants;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Repository.SqlCommon
{
    /// <summary>
    ///   Class representing methods common to Microsoft SQL Server and Oracle access
    /// </summary>
    [SuppressMessageAttribute("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
       Justification = "This class needs that number of couplings")]
    public partial class FormCommonRepository : BaseRepository, IFormRepository
    {
        #region IFormRepository

        // FORM Level

        #region Form CRUD

        /// <summary>
        ///   Saves the presentation form
        /// </summary>
        /// <param name="form">Form</param>
        /// <param name="isImport">a value indicating whether the call has originated from Import</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
        public FormIdentity AddForm(Form form, bool isImport = false)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateForNotNull("FormIdentity", form.FormIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Form Name", form.FormIdentity.Name);

            try
            {
                form.FormIdentity.AutomaticallyPopulate = false;

                // The arguments were validated above, so this runs for any form that already has
                // an Id and refreshes its locked-by settings before anything else is written.
                if (form.FormIdentity != null && !String.IsNullOrEmpty(form.FormIdentity.Id))
                {
                    UpdateFormLockedBySettings(form.FormIdentity);
                }

                // The name is trimmed before it is checked again, so a name of only spaces passes
                // the earlier validation but fails here. For example "   " trims to "" and raises
                // FormNameNotSpecific.
                form.FormIdentity.Name = form.FormIdentity.Name.Trim();

                if (string.IsNullOrEmpty(form.FormIdentity.Name))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.FormNameNotSpecific, null);
                }

                // FILE_NAME is given the same trimmed form name as NAME. BASE_FORM_TYPE is looked
                // up from FORM_TYPE by the numeric form type instead of being bound directly.
                // CONVERT(XML, @FormData, 1) keeps the whitespace of the serialized form.
                const string strInsertQuery =
                @" INSERT INTO FORM 
                                    (ID, CATEGORY_ID, NAME, VERSION, FILE_NAME, BASE_FORM_TYPE, 
                                    LAST_MODIFIED_DATE_TIME, INTERNAL_MODIFIED_DATE_TIME, LAST_MODIFIED_BY_USER, TITLE_STRING_ID, FORM_DATA, USE_HEADER, STATUS, LOCKED_BY, CAPTURE_REF_ID, COMMENTS)
		    		    			        SELECT @Id, @CategoryId, @Name, @Version, @FileName, (SELECT ID FROM FORM_TYPE WHERE FORM_TYPE=@BaseFormType), 
                                    @LastModifiedDate, @InternalModifiedDate, @LastModifiedBy, @TitleStringId, CONVERT(XML,@FormData,1), @UseHeader, @Status, @LockedBy, @CaptureRefId, @Comments";

                // Commands here are built for SQL Server, and the same database type is passed to
                // the constraint checks in the catch block.
                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                var dbCommand = databaseAccessor.GetSqlStringCommand(strInsertQuery);

                // This runs before the Id is generated and before the form is serialized, so any
                // changes it makes end up in FORM_DATA.
                UpgradeLoadBatch(form);

                // A new GUID is generated only when the form has no Id yet. A form that already
                // has one keeps it, and the row is told apart by the VERSION column.
                if (string.IsNullOrEmpty(form.FormIdentity.Id))
                {
                    form.FormIdentity.Id = BinaryConverter.GenerateGuid();
                }

                // Imports skip this existence check. Interactive saves fail with
                // SaveFormFailedDueToConflicts when the identity is already present.
                if (!isImport && DoesFormExists(form.FormIdentity))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SaveFormFailedDueToConflicts, null, form.FormIdentity.Name);
                }

                // A custom JavaScript file with the same name as the form also blocks the save,
                // using the same conflict error.
                if (HttpUtilities.IsCustomJavaScriptFileExists(FormConstants.GetCustomJSFilesLocation, form.FormIdentity.Name))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SaveFormFailedDueToConflicts, null, form.FormIdentity.Name);
                }

                // This must run before the title mapping is read and before the form is
                // serialized, because both depend on the field ids and string mappings it ensures.
                form.EnsureFieldIdsAndStringMappings(FormTargetDevice.Desktop);

                // Binary ids come from the string GUIDs. LastModifiedDate comes from the form,
                // while InternalModifiedDate is the local server clock at the time of the save.
                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(form.FormIdentity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Name", DbType.String, form.FormIdentity.Name.Trim());
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, form.FormIdentity.Version);
                databaseAccessor.AddInParameter(dbCommand, "@FileName", DbType.String, form.FormIdentity.Name.Trim());
                databaseAccessor.AddInParameter(dbCommand, "@BaseFormType", DbType.Int16, Convert.ToInt16(form.FormType, CultureInfo.InvariantCulture));
                databaseAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, form.LastModifiedDateTime);
                databaseAccessor.AddInParameter(dbCommand, "@InternalModifiedDate", DbType.DateTime, DateTime.Now);
                databaseAccessor.AddInParameter(dbCommand, "@LastModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(form.LastModifiedByUser));

                // First throws InvalidOperationException when no mapping has the property
                // "formtitle". That exception is not a DbException, so the catch block below does
                // not translate it.
                var stringMappingEntity = form.StringMappingsCollection.First(x => x.Property == "formtitle");

                databaseAccessor.AddInParameter(dbCommand, "@TitleStringId", DbType.Binary, BinaryConverter.ConvertStringToByte(stringMappingEntity.StringId));

                // Legacy single-value cell borders are turned into a four-sided BorderMargin
                // before serialization. For example, Border 2 becomes Left, Top, Right and Bottom
                // margins of 2, and Border is reset to 0. Cells with Border 0 or less are left
                // unchanged.
                foreach (var cell in form.GetAllCellControlsInForm())
                {
                    if (cell.Border > 0)
                    {
                        cell.BorderMargin = new Margin();
                        cell.BorderMargin.Left = cell.Border;
                        cell.BorderMargin.Top = cell.Border;
                        cell.BorderMargin.Right = cell.Border;
                        cell.BorderMargin.Bottom = cell.Border;
                        cell.Border = 0;
                    }
                }

                // The XML is produced only after the border changes above, so it holds
                // BorderMargin rather than Border.
                databaseAccessor.AddInParameter(dbCommand, "@FormData", DbType.String, FormFactory.ConvertFormToXml(form));


                databaseAccessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(form.CategoryId));

                // An unset UseHeader is stored as -1, which keeps it distinct from the 0 and 1
                // that Convert.ToInt16 gives for false and true.
                if (!form.UseHeader.HasValue)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@UseHeader", DbType.Int16, -1);
                }
                else
                {
                    databaseAccessor.AddInParameter(dbCommand, "@UseHeader", DbType.Int16, Convert.ToInt16(form.UseHeader));
                }

                // The enum's integer value is stored as STATUS.
                databaseAccessor.AddInParameter(dbCommand, "@Status", DbType.Int16, (int)form.Status);

                // A form with no lock, or one that is not a CaptureForm, stores DBNull for
                // LOCKED_BY or CAPTURE_REF_ID.
                if (form.LockedBy != null)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@LockedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(form.LockedBy.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(dbCommand, "@LockedBy", DbType.Binary, DBNull.Value);
                }

                var captureForm = form as CaptureForm;

                if (captureForm != null)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@CaptureRefId", DbType.Binary, BinaryConverter.ConvertStringToByte(captureForm.CaptureReferenceId));
                }
                else
                {
                    databaseAccessor.AddInParameter(dbCommand, "@CaptureRefId", DbType.Binary, DBNull.Value);
                }

                databaseAccessor.AddInParameter(dbCommand, "@Comments", DbType.String, form.Comments);

                // The old name is read only when Version is above 1, because only then can an
                // earlier row exist. It is read before the new row is inserted, and it stays empty
                // for first versions, which turns off both rename blocks below.
                var oldFormName = string.Empty;

                if (form.FormIdentity.Version > 1)
                {
                    // Get Old Form Name //
                    oldFormName = GetFormName(form.FormIdentity.Id);
                }

                // Everything after this point works against the inserted row: renaming,
                // localisation, security, references and the variant saves all assume the FORM row
                // exists.
                databaseAccessor.ExecuteNonQuery(dbCommand);

                // Ensure that all other versions of this form have same file name.
                if (!String.IsNullOrEmpty(oldFormName) && String.Compare(form.FormIdentity.Name, oldFormName, StringComparison.Ordinal) != 0)
                {
                    // This runs only when the stored name differs by an ordinal comparison. For
                    // example, renaming "Leave" to "Leave2" renames the earlier versions, while a
                    // change of case alone also counts as a rename.
                    RenameAllPreviousVersionsOfForm(form.FormIdentity);
                }

                // Localisation, security data and references are written in that order. References
                // are added with isUpgrade false, so the full reference set, including process
                // links, is produced.
                AddFormLocalisation(form);

                AddFormSecurityData(form);

                AddFormReferences(form, false);

                // The form's current elements are collected per device, desktop always and tablet
                // and phone only when those layouts exist, so each variant can be compared with
                // them below.
                var formVariantElements = new FormElements2();
                formVariantElements.DesktopFormElements = form.GetFormElements();

                if (form.TabletForm != null)
                {
                    formVariantElements.TabletFormElements = form.TabletForm.GetFormElements();
                }

                if (form.MobileForm != null)
                {
                    formVariantElements.PhoneFormElements = form.MobileForm.GetFormElements();
                }

                foreach (var variant in form.FormVariants)
                {
                    // A variant whose form Id differs from this form's Id, compared without regard
                    // to case, clears the whole collection and ends the loop. Variants saved in
                    // earlier iterations stay saved.
                    if (!String.Equals(form.FormIdentity.Id, variant.FormIdentity.Id, StringComparison.OrdinalIgnoreCase))
                    {
                        form.FormVariants = new FormVariantCollection();
                        break;
                    }

                    if (formVariantElements != null)
                    {
                        // For each device where both the form and the variant have elements, the
                        // variant's list is replaced by the result of GetElementsToDelete, called
                        // with the variant's elements and the form's current elements.
                        if (formVariantElements.DesktopFormElements != null && variant.FormElements.DesktopFormElements != null)
                        {
                            var desktopFormVariantDeletedElements = this.GetElementsToDelete(variant.FormElements.DesktopFormElements, formVariantElements.DesktopFormElements);
                            variant.FormElements.DesktopFormElements = desktopFormVariantDeletedElements;
                        }

                        if (formVariantElements.TabletFormElements != null && variant.FormElements.TabletFormElements != null)
                        {
                            var tabletFormVariantDeletedElements = this.GetElementsToDelete(variant.FormElements.TabletFormElements, formVariantElements.TabletFormElements);
                            variant.FormElements.TabletFormElements = tabletFormVariantDeletedElements;
                        }

                        if (formVariantElements.PhoneFormElements != null && variant.FormElements.PhoneFormElements != null)
                        {
                            var phoneFormVariantDeletedElements = this.GetElementsToDelete(variant.FormElements.PhoneFormElements, formVariantElements.PhoneFormElements);
                            variant.FormElements.PhoneFormElements = phoneFormVariantDeletedElements;
                        }
                    }

                    // Each saved variant is stamped with the same last-modified user as the form
                    // and saved with the same import flag.
                    variant.LastModifiedByUser = form.LastModifiedByUser;

                    SaveFormVariant(variant, isImport);
                }

                // The collection is rebuilt from the database, so the form that is returned
                // carries the variants as stored. A null summary list leaves it empty, and
                // summaries whose variant cannot be loaded are skipped.
                form.FormVariants = new FormVariantCollection();

                var variantSummaries = GetFormVariants(form.FormIdentity);

                if (variantSummaries != null)
                {
                    foreach (var variantSummary in variantSummaries)
                    {
                        var variant = GetFormVariant(variantSummary.VariantIdentity);

                        if (variant != null)
                        {
                            form.FormVariants.Add(variant);
                        }
                    }
                }

                // Form actions are updated and the form data is written again only after the
                // variants are reloaded, so this second write sees the refreshed variant
                // collection.
                form.UpdateFormActions();

                UpdateFormData(form);

                // Ensure that all other navmenu last modified dates reflect the changes
                if (!String.IsNullOrEmpty(oldFormName) && String.Compare(form.FormIdentity.Name, oldFormName, StringComparison.Ordinal) != 0)
                {
                    UpdateNavMenuLastModifiedDates(form.FormIdentity);
                    UpdateRedirectFormLastModifiedDates(form.FormIdentity);
                }

                // Imports never touch activity associations. Only activity-type forms whose
                // generation settings carry a node identity are considered.
                if (!isImport)
                {
                    //Update AssociatedFile for Activity nodes to which this Form is assigned

                    if (Enums.IsActivityForm(form.FormType) && form.FormGenerationSettings != null && form.FormGenerationSettings.NodeIdentity != null)
                    {
                        //For activity forms, there are instances when FormGenerationSettings are not set at all(Eg: Forms created from FormDesigner, CorrespondenceMerge etc.) 

                        string strAssociatedFile = GetAssociatedFileNameBasedonProcessIdentityandNodeId(form.FormGenerationSettings.Identity,
                            form.FormGenerationSettings.NodeIdentity.Id);

                        // The activity's file is updated only when it still points at the form's
                        // previous name. For example, old name "Leave" and associated file
                        // "Leave.form" match, and the file becomes the new name plus ".form". For
                        // a first version the old name is empty, so only an associated file of
                        // exactly ".form" would match.
                        if (string.Compare(oldFormName + ".form", strAssociatedFile, StringComparison.Ordinal) == 0)
                        {
                            //if the old filename(formname) is same as associatedfile , we know that the forms associated to this draft is saved

                            //to this draft's activity.Hence update the associatedfile with the new formname(changed name or unchanged formname)

                            //so that next time when the process is duplicated, associatedfile is same as filename for the duplicated draft activity(even for changed formname)

                            if (form.FormGenerationSettings != null && form.FormGenerationSettings.NodeIdentity != null &&
                                form.FormGenerationSettings.NodeIdentity.Id != 0)
                            {
                                //Check for NodeId, since upgraded forms have NodeId as 0.

                                var activities = new LiveActivityCollection();
                                // One activity is built from the process identity and node id in
                                // the generation settings. Its associated file is the current form
                                // name with the ".form" extension.
                                var activity = new LiveActivity();
                                activity.ProcessId = form.FormGenerationSettings.Identity.Id;
                                activity.ProcessName = form.FormGenerationSettings.Identity.Name;
                                activity.Version = form.FormGenerationSettings.Identity.Version;
                                activity.Identity.NodeId = form.FormGenerationSettings.NodeIdentity.Id;
                                activity.AssociatedFile = form.FormIdentity.Name + ".form";

                                activities.Add(activity);

                                // The association change is handed to the process repository and
                                // is not written through this class's accessor.
                                var processRepository = RepositoryFactory.CreateProcessRepository();
                                processRepository.UpdateAssociatedFileForActivities(activities);
                            }
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                // Primary key and unique constraint violations become a user-facing duplication
                // error. Every other database error becomes a system exception wrapping the
                // original.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer) || DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SaveFormFailedDueToDuplicationWithDeletedItems, ex);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseLayerProcessingFailure, ex);
            }

            // The identity returned may have changed during the save: it holds any newly generated
            // Id and the trimmed name.
            return form.FormIdentity;
        }
        #endregion

        #region Form Template CRUD

        /// <summary>
        ///   Save Form Template
        /// </summary>
        /// <param name="formTemplate">Form Template</param>
        /// <param name="isImport">Value indicating whether the save has originated from Import</param>
        /// <returns>Form Template Identity</returns>
        public FormTemplateIdentity SaveFormTemplate(FormTemplate formTemplate, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("form", formTemplate);
            ArgumentValidator.ValidateForNotNull("FormIdentity", formTemplate.Identity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Form Name", formTemplate.Identity.Name);

            try
            {
                // An existing template refreshes its locked-by settings first, in the same way
                // forms do.
                if (formTemplate.Identity != null && !String.IsNullOrEmpty(formTemplate.Identity.Id))
                {
                    UpdateFormTemplateLockedBySettings(formTemplate.Identity);
                }

                // CONVERT(XML, @FormData, 1) keeps the whitespace of the serialized template form.
                // There is no BASE_FORM_TYPE lookup here, unlike the form insert.
                const string strInsertQuery = @" INSERT INTO FORM_TEMPLATE 
                                    (ID, CATEGORY_ID, NAME, VERSION, TOUCH_ENABLED,
                                    LAST_MODIFIED_DATE_TIME, LAST_MODIFIED_BY_USER, FORM_DATA, LOCKED_BY)
		    		    			        SELECT @Id, @CategoryId, @Name, @Version, @TouchEnabled,
                                    @LastModifiedDate, @LastModifiedBy, CONVERT(XML,@FormData,1), @LockedBy";

                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                var dbCommand = databaseAccessor.GetSqlStringCommand(strInsertQuery);

                // In both branches the embedded form data receives the template's Id, so the
                // serialized XML and the row share one Id whether it was generated or supplied.
                if (string.IsNullOrEmpty(formTemplate.Identity.Id))
                {
                    formTemplate.Identity.Id = BinaryConverter.GenerateGuid();
                    formTemplate.FormData.FormIdentity.Id = formTemplate.Identity.Id;
                }
                else
                {
                    formTemplate.FormData.FormIdentity.Id = formTemplate.Identity.Id;
                }

                // Outside import, the version is one past the latest stored version, with 1 for a
                // template that has none. For example, a latest version of 3 gives 4, and both the
                // template and its form data are set to 4. Imports keep the supplied version.
                if (!isImport)
                {
                    formTemplate.Identity.Version = GetLatestFormTemplateVersion(formTemplate.Identity);

                    if (formTemplate.Identity.Version == 0)
                    {
                        formTemplate.FormData.FormIdentity.Version = 1;
                        formTemplate.Identity.Version = 1;
                    }
                    else
                    {
                        formTemplate.FormData.FormIdentity.Version = formTemplate.Identity.Version + 1;
                        formTemplate.Identity.Version = formTemplate.Identity.Version + 1;
                    }
                }

                // The existence check runs after the Id and version are settled, so it is given
                // the values that will be inserted.
                if (DoesFormTemplateExists(formTemplate))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CouldNotSaveFormTemplateAsItAlreadyExists, null);
                }

                databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(formTemplate.Identity.Id));
                databaseAccessor.AddInParameter(dbCommand, "@Name", DbType.String, formTemplate.Identity.Name.Trim());
                databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, formTemplate.Identity.Version);
                // TouchEnabled is bound as a single byte.
                databaseAccessor.AddInParameter(dbCommand, "@TouchEnabled", DbType.Byte, formTemplate.TouchEnabled);
                databaseAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, formTemplate.LastModifiedDate);
                // LastModifiedBy, Category and FormData are read without null checks here, so the
                // template must carry all of them.
                databaseAccessor.AddInParameter(dbCommand, "@LastModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(formTemplate.LastModifiedBy.Id));
                databaseAccessor.AddInParameter(dbCommand, "@FormData", DbType.String, FormFactory.ConvertFormToXml(formTemplate.FormData));
                databaseAccessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(formTemplate.Category.Id));

                if (formTemplate.LockedBy != null)
                {
                    databaseAccessor.AddInParameter(dbCommand, "@LockedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(formTemplate.LockedBy.Id));
                }
                else
                {
                    databaseAccessor.AddInParameter(dbCommand, "@LockedBy", DbType.Binary, DBNull.Value);
                }

                var oldFormName = string.Empty;

                // As with forms, the old name is read only for versions above 1 and before the
                // insert.
                if (formTemplate.Identity.Version > 1)
                {
                    // Get Old Form Name //
                    oldFormName = GetFormTemplateName(formTemplate.Identity.Id);
                }

                databaseAccessor.ExecuteNonQuery(dbCommand);

                // Resource access tokens are stored under the template's Id and version. The list
                // is cleared only after both the tokens and the references have been written from
                // the form data.
                AddResourceAccessTokens(formTemplate.FormData.ResourceAccessTokens, formTemplate.Identity.Id, formTemplate.Identity.Version);

                AddFormReferences(formTemplate.FormData, false);

                formTemplate.FormData.ResourceAccessTokens.Clear();

                // Ensure that all other versions of this form have same file name.
                if (!String.IsNullOrEmpty(oldFormName) && String.Compare(formTemplate.Identity.Name, oldFormName, StringComparison.Ordinal) != 0)
                {
                    // This runs only when the stored name differs by an ordinal comparison from
                    // the previous name.
                    RenameAllPreviousVersionsOfFormTemplate(formTemplate.Identity);
                }
            }
            catch (DbException ex)
            {
                // Key or unique violations are reported as a similar-name conflict, and any other
                // database error becomes a system exception.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer) || DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CouldNotSaveFormTemplateAsSimilarFormNameExists, ex);
                }

                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseLayerProcessingFailure, ex);
            }

            return formTemplate.Identity;
        }

        #endregion

        // FORM VARIANT Level

        #region CopyVariant


        /// <summary>
        /// Duplicates the form variant and returns the duplicated form variant
        /// </summary>
        /// <param name="variantIdentity">original variant identity</param>
        /// <param name="resource">particular resource</param>
        /// <returns>Duplicated form variant</returns>
        public FormVariant CopyFormVariant(VariantIdentity variantIdentity, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
            ArgumentValidator.ValidateForNotNull("resource", resource);

            FormVariant formVariant = null;
            FormVariant originalVariant = null;

            try
            {
                // The loaded variant itself becomes the copy: it is re-stamped with the copying
                // resource as last modifier and lock holder, and the current local time.
                originalVariant = GetFormVariant(variantIdentity);
                originalVariant.LastModifiedByUser = resource.Id;
                originalVariant.LastModifiedDateTime = System.DateTime.Now;
                originalVariant.LockedBy = resource;

                short variantDuplicationCount = 1;

                // The Id is cleared and the version reset to 0 before the copy name is chosen, so
                // the loaded object no longer carries the source variant's identity.
                originalVariant.VariantIdentity.Id = null;
                originalVariant.VariantIdentity.Version = 0;
                // The unique copy name is asked for with a starting count of 1 and the form's Id.
                originalVariant.VariantIdentity.Name = GetUniqueFormVariantCopyName(originalVariant.VariantIdentity.Name,
                    originalVariant.VariantIdentity.Id, originalVariant.FormIdentity.Id, 1);

                // The source name is taken from the variantIdentity argument, because the loaded
                // variant's name has already been replaced. The post-increment passes 1.
                formVariant = SaveCopyOfVariant(originalVariant, variantIdentity.Name, variantDuplicationCount++);
            }
            catch (DbException ex)
            {
                // Primary key violations map to SaveVariantFailed and unique violations to
                // SaveVariantFailedDueToConflicts. Any other database error becomes a system
                // exception.
                if (DatabaseAccessor.IsPrimaryKeyConstraintError(ex, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SaveVariantFailed, ex);
                }
                if (DatabaseAccessor.IsUniqueConstraintError(ex, DatabaseType.SqlServer))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.SaveVariantFailedDueToConflicts, ex);
                }
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseLayerProcessingFailure, ex);
            }
            return formVariant;
        }

        #endregion

        #region NewSolution
        /// <summary>
        /// Creates a new solution in AgilityDB
        /// </summary>
        /// <param name="solutionEntity">Solution entity.</param>
        /// <returns>Newly created solution entity.</returns>
        public SolutionEntity NewSolution(SolutionEntity solutionEntity)
        {
            ArgumentValidator.ValidateForNotNull("solutionEntity", solutionEntity);
            // CreateSolution returns the new integer id. That id is written back onto the same
            // entity, which is then returned.
            int solutionIdentity = CreateSolution(solutionEntity);
            solutionEntity.SolutionId = solutionIdentity;
            return solutionEntity;
        }

        #endregion

        #region Import/Export

        /// <summary>
        /// Method to add forms to database.
        /// </summary>
        /// <param name="formCollection">Collection of forms to be added</param>
        public void AddForms(FormCollection formCollection)
        {
            ArgumentValidator.ValidateForNotNull("formCollection", formCollection);

            try
            {
                // The import insert has no LOCKED_BY, CAPTURE_REF_ID or COMMENTS columns, and
                // FormData is bound as plain text without the XML CONVERT used by AddForm.
                const string strInsertQuery =
                @" INSERT INTO FORM 
                                    (ID, CATEGORY_ID, NAME, VERSION, FILE_NAME, BASE_FORM_TYPE, 
                                    LAST_MODIFIED_DATE_TIME, INTERNAL_MODIFIED_DATE_TIME, LAST_MODIFIED_BY_USER, TITLE_STRING_ID, FORM_DATA, USE_HEADER, STATUS)
		    		    			        SELECT @Id, @CategoryId, @Name, @Version, @FileName, (SELECT ID FROM FORM_TYPE WHERE FORM_TYPE=@BaseFormType), 
                                    @LastModifiedDate, @InternalModifiedDate, @LastModifiedBy, @TitleStringId, @FormData, @UseHeader, @Status";

                var databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);

                // Each form gets its own command. Unlike AddForm, there is no existence or
                // name-conflict check and no trimmed-empty-name check.
                foreach (Form form in formCollection)
                {
                    DatabaseCommand dbCommand = databaseAccessor.GetSqlStringCommand(strInsertQuery);

                    form.FormIdentity.AutomaticallyPopulate = false;

                    UpgradeLoadBatch(form);

                    // Every imported form receives a freshly generated Id, replacing any Id it
                    // arrived with.
                    form.FormIdentity.Id = BinaryConverter.GenerateGuid();

                    databaseAccessor.AddInParameter(dbCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(form.FormIdentity.Id));
                    databaseAccessor.AddInParameter(dbCommand, "@Name", DbType.String, form.FormIdentity.Name.Trim());
                    databaseAccessor.AddInParameter(dbCommand, "@Version", DbType.Decimal, form.FormIdentity.Version);
                    databaseAccessor.AddInParameter(dbCommand, "@FileName", DbType.String, form.FormIdentity.Name.Trim());
                    databaseAccessor.AddInParameter(dbCommand, "@BaseFormType", DbType.Int16, Convert.ToInt16(form.FormType, CultureInfo.InvariantCulture));
                    databaseAccessor.AddInParameter(dbCommand, "@LastModifiedDate", DbType.DateTime, form.LastModifiedDateTime);
                    databaseAccessor.AddInParameter(dbCommand, "@InternalModifiedDate", DbType.DateTime, DateTime.Now);
                    databaseAccessor.AddInParameter(dbCommand, "@LastModifiedBy", DbType.Binary, BinaryConverter.ConvertStringToByte(form.LastModifiedByUser));

                    // As in AddForm, First throws when the form has no "formtitle" string mapping.
                    StringMappingEntity stringMappingEntity = form.StringMappingsCollection.First(x => x.Property == "formtitle");

                    databaseAccessor.AddInParameter(dbCommand, "@TitleStringId", DbType.Binary, BinaryConverter.ConvertStringToByte(stringMappingEntity.StringId));
                    databaseAccessor.AddInParameter(dbCommand, "@FormData", DbType.String, XmlConverter.ConvertToXml(form));
                    databaseAccessor.AddInParameter(dbCommand, "@CategoryId", DbType.Binary, BinaryConverter.ConvertStringToByte(form.CategoryId));

                    // An unset UseHeader is stored as -1, the same encoding AddForm uses.
                    if (!form.UseHeader.HasValue)
                    {
                        databaseAccessor.AddInParameter(dbCommand, "@UseHeader", DbType.Int16, -1);
                    }
                    else
                    {
                        databaseAccessor.AddInParameter(dbCommand, "@UseHeader", DbType.Int16, Convert.ToInt16(form.UseHeader));
                    }

                    databaseAccessor.AddInParameter(dbCommand, "@Status", DbType.Int16, (int)form.Status);

                    databaseAccessor.ExecuteNonQuery(dbCommand);
                    object obj = form.FormIdentity.Id;
                    // References are added only when the form has an Id. They are attached
                    // to a new form that carries just that Id and the actions.
                    if (obj != null)
                    {
                        //add references.
                        var formWithActions = new Form();
                        // The stand-alone form has no MobileForm or TabletForm, so
                        // AddFormReferences runs only its desktop passes for it, driven by the
                        // copied actions.
                        formWithActions.FormIdentity = new FormIdentity();
                        formWithActions.FormIdentity.Id = (string)obj;
                        formWithActions.Actions = form.Actions;
                        AddFormReferences(formWithActions, false);
                    }
                    // Localisation is written from the full imported form, after its references.
                    AddFormLocalisation(form);
                }
            }
            catch (DbException ex)
            {
                // Every database error during import becomes a system exception. Forms inserted in
                // earlier iterations are not removed here.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseLayerProcessingFailure, ex);
            }
        }

        #endregion



        #region Form References

        /// <summary>
        /// Adds all the form part references for each form element.
        /// </summary>        
        /// <param name="form">Form</param>
        /// <param name="isUpgrade">a value indicating whether the call has originated during Form Upgrade</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to ignore any file related IO errors.")]
        public void AddFormReferences(Form form, bool isUpgrade)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            try
            {
                // One collection is shared by every pass, desktop first and then phone and tablet,
                // so later passes receive the parts gathered by earlier ones.
                NameValuePairCollection formParts = new NameValuePairCollection();

                // The desktop pass always runs. Phone and tablet passes run only when those
                // layouts exist.
                AddReferences(form, isUpgrade, formParts, FormTargetDevice.Desktop);

                if (form.MobileForm != null)
                {
                    AddReferences(form.MobileForm, isUpgrade, formParts, FormTargetDevice.Phone);
                }

                if (form.TabletForm != null)
                {
                    AddReferences(form.TabletForm, isUpgrade, formParts, FormTargetDevice.Tablet);
                }

                // During an upgrade only the passes above run. The second set of passes and the
                // global variable, query and process references are skipped.
                if (!isUpgrade)
                {
                    //Get all the references which will actually fetch live configured output(except last modified datetime).

                    AddReferencesIfNotUpgrade(form, formParts, FormTargetDevice.Desktop);

                    if (form.MobileForm != null)
                    {
                        AddReferencesIfNotUpgrade(form.MobileForm, formParts, FormTargetDevice.Phone);
                    }

                    if (form.TabletForm != null)
                    {
                        AddReferencesIfNotUpgrade(form.TabletForm, formParts, FormTargetDevice.Tablet);
                    }

                    AddGlobalVariableFormReferences(form);
                    AddQueryFormReference(form);

                    // A form with no source identity gets a process reference added. A regenerated
                    // form first has its old process link removed through the generation settings'
                    // process Id, which must therefore be set, and then gets a new one. A form
                    // with a source identity that is not regenerated leaves its process reference
                    // unchanged.
                    if (form.SourceFormIdentity == null)
                    {
                        AddProcessReference(form);
                    }
                    else if (form.SourceFormIdentity != null && form.IsRegenerateForm)
                    {
                        DeleteProcessFormReferenceForRegeneratedForm(form.SourceFormIdentity, form.FormGenerationSettings.Identity.Id, FormReferenceType.LinkedToProcess);
                        AddProcessReference(form);
                    }
                }
            }
            catch (DbException ex)
            {
                // Database errors while adding references become system exceptions. Callers such
                // as AddForm and AddForms run this after their insert, so the FORM row already
                // exists when this is thrown.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseLayerProcessingFailure, ex);
            }
        }

        #endregion

        #endregion
    }
}
