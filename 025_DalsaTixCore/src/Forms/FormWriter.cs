#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Audit;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.FormVariants;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.RecentItems;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Server;
using DalsaTix.Core.Tags;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Forms
{
    /// <summary>
    /// This class provdes functionality for updating capture forms in the database
    /// </summary>
    public class FormWriter
    {
        /// <summary>
        /// Persist a Form definition.
        /// </summary>
        /// <param name="resource">Identity of the user performing the operation</param>
        /// <param name="form">Form to be persisted.</param>
        /// <param name="applyLock">Flag to specify whether a lock should be applied.</param>
        /// <param name="isFormModifiedFromDesigner">Flag to specify whether the save operation is from the web designer to check whether it is required to save the recent item.</param>
        /// <returns>The updated form details</returns>
        public SavedForm SaveForm(ResourceIdentity resource, Form form, bool applyLock, bool isFormModifiedFromDesigner = false)
        {
            // Validation runs before anything else, so a null resource or form fails without
            // opening a transaction or changing the form.
            ArgumentValidator.ValidateForNotNull("resource", resource);
            ArgumentValidator.ValidateForNotNull("form", form);

            SavedForm updatedForm = new SavedForm();

            // The lock owner is set on the form object itself, so the repository save below writes
            // it with the rest of the form.
            if (applyLock)
            {
                form.LockedBy = resource;
            }

            // Token writes, the form save, the recent item, copied translations and copied tags
            // all share this scope. If any of them throws, Complete is never reached and none of
            // them are kept.
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                ISecurityRepository securityRepository = RepositoryFactory.CreateSecurityRepository();
                //add  form resource access tokens
                securityRepository.AddResourceAccessTokens(form.ResourceAccessTokens, form.FormIdentity.Id, form.FormIdentity.Version);
                form.ResourceAccessTokens.Clear();

                //clear out tablet resource access tokens, these are set during form load code not here
                if (form.TabletForm != null && form.TabletForm.ResourceAccessTokens != null)
                {
                    form.TabletForm.ResourceAccessTokens.Clear();
                }
                //clear out mobile resource access tokens, these are set during form load code not here
                if (form.MobileForm != null && form.MobileForm.ResourceAccessTokens != null)
                {
                    form.MobileForm.ResourceAccessTokens.Clear();
                }

                //If ScanVrsProfileIdentity is set then update the variable with ID for Scan Init event
                if (form.TabletForm != null)
                {
                    // The variable is looked up by the exact name "ScanProfile". If no such
                    // variable exists, fv is null and the update below is skipped.
                    FormVariable fv = form.TabletForm.FormVariables.Find(x => x.Identity.Name == "ScanProfile");

                    // Both a scan profile identity and the variable must be present, or the
                    // variable is left as it was.
                    if (form.TabletForm.ScanVrsProfileIdentity != null && fv != null)
                    {
                        //Scan Init event is always there default even for existing form and hence should set id irrespective of id is present or not
                        //Existing forms has an issue since code executed during Image Scan.This is ok coz scan profile is always available with Vrs.
                        fv.Value = !string.IsNullOrEmpty(form.TabletForm.ScanVrsProfileIdentity.Id) ? form.TabletForm.ScanVrsProfileIdentity.Id : "C525FA863EB74348961543C740ED00A0";
                        // The changed variable is written back into the tablet form's variable
                        // collection so that the form save below persists it.
                        form.TabletForm.FormVariables.AddOrUpdateFormVariable(fv);
                    }
                    
                    //For an existing scan form, form type would be MFPFormsMobileApp in DB. So, update it with CaptureScanActivityForm type
                    if (form.PrimaryForm == FormTargetDevice.MFPTabletApp)
                    {
                        // This only runs for tablet forms whose primary device is MFPTabletApp.
                        // The helper changes the type only when the object is a
                        // CaptureScanActivityForm.
                        UpdateBaseFormTypeForMFPScanForm(form as Form);
                    }
                }

                // The database version is read inside the transaction and stamped on the form, so
                // each saved form records the schema version it was written against.
                ServerReader serverReader = new ServerReader();
                string productVersion = serverReader.GetProductDatabaseVersion();

                form.DBVersion = StringHelper.FormatProductDatabaseVersion(productVersion);

                // The modified-by user and time are set just before saving, so both describe this
                // save. The time is server local time, not UTC.
                form.LastModifiedByUser = resource.Id;
                form.LastModifiedDateTime = System.DateTime.Now;
                // The form is saved only after its tokens, variables, type and stamps are set.
                // Anything changed on the form after this line is not persisted by this call.
                form.SaveToRepository();

                // The identity is read after the save, so the result holds whatever identity the
                // repository leaves on the form.
                updatedForm.FormIdentity = form.FormIdentity;
                updatedForm.StringMappingEntityCollection = form.StringMappingsCollection;

                // The mobile and tablet string mappings are returned only when that variant
                // exists. Otherwise those properties keep their default values.
                if (form.MobileForm != null)
                {
                    updatedForm.MobileStringMappingCollection = form.MobileForm.StringMappingsCollection;
                }

                if (form.TabletForm != null)
                {
                    updatedForm.TabletStringMappingCollection = form.TabletForm.StringMappingsCollection;
                }

                //Save Recent Item whenever FORM is modified from web designer
                if (isFormModifiedFromDesigner)
                {
                    RecentItem item = new RecentItem();
                    item.Identity = new RecentItemIdentity();
                    item.Identity.Id = form.FormIdentity.Id;
                    item.Identity.Name = form.FormIdentity.Name;
                    item.RecentItemType = RecentItemType.Capture;

                    ServerWriter serverWriter = new ServerWriter();
                    serverWriter.SaveRecentItem(resource, item);
                }

                // A source identity marks this form as a copy. Translations and tags are then
                // carried over from the source inside the same transaction.
                if (form.SourceFormIdentity != null)
                {
                    //Copy localisations from the source form being copied
                    FormBuilder builder = new FormBuilder();
                    // This uses updatedForm.FormIdentity, which was set after the save, so the
                    // copied translations target the new form's saved identity.
                    builder.CopySourceFormLocalizations(form.SourceFormIdentity, updatedForm.FormIdentity, form.LocalisedStringCollection, resource);

                    //Copy tags from the source form being copied
                    RetrieveAndSaveTagsForCopiedItem(form.SourceFormIdentity.Id, form.FormIdentity.Id, TagItemType.CaptureForm);
                }

                scope.Complete();
            }
            // The result is returned only after the scope is disposed. If the transaction did not
            // complete, an exception is thrown before this line.
            return updatedForm;
        }

        /// <summary>
        /// Creates or updates a FormTemplate.
        /// </summary>
        /// <param name="formTemplate">The FormTemplate to save.</param>
        /// <param name="isImport">If true, the form is being saved as part of an import operation.</param>
        /// <returns>A FormTemplateIdentity.</returns>
        public FormTemplateIdentity SaveFormTemplate(FormTemplate formTemplate, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("formTemplate", formTemplate);

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IFormRepository repository = RepositoryFactory.CreateFormRepository();
                // The isImport flag is passed straight to the repository, and this method does not
                // read it.
                repository.SaveFormTemplate(formTemplate, isImport);

                // A source template identity marks this template as a copy. Its tags are copied
                // under the CaptureFormType tag item type.
                if (formTemplate.SourceFormTemplateIdentity != null)
                {
                    //Copy tags from the source form being copied
                    RetrieveAndSaveTagsForCopiedItem(formTemplate.SourceFormTemplateIdentity.Id, formTemplate.Identity.Id, TagItemType.CaptureFormType);
                }

                scope.Complete();
            }
            // The identity is read from the template after the save, so it reflects any id the
            // repository assigned.
            return formTemplate.Identity;
        }

        /// <summary>
        /// This function marks the capture form as Deleted in the Capture Server database. no audit written if your deleting a previous form version
        /// </summary>
        /// <param name="formIdentity">Form Identity of the Capture Form</param>
        /// <param name="resourceIdentity">Resource Identity of the user who perform deletion</param>
        /// <param name="forceDelete">Flag for forcefully deleting the Capture Form</param>
        /// <param name="isSolutionRollback">Flag for specifying whether form is being deleted as part of a solution rollback</param>
        /// <param name="variantsToDelete">List of variant identities to be deleted. This is required in the case of a solution rollback.</param>
        /// <param name="tags">Tags associated with the form which have to be deleted.</param>
        /// <returns>The delted form identity</returns>
        public FormIdentity DeleteForm(FormIdentity formIdentity, ResourceIdentity resourceIdentity, bool forceDelete = false, bool isSolutionRollback = false, VariantIdentityCollection variantsToDelete = null, TagIdentityCollection tags = null )
        {
            // Only the identity and the user id are checked here. An empty form id reaches the
            // reader and the repository unchecked.
            ArgumentValidator.ValidateForNotNull("FormIdentity", formIdentity);
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);
            // Version 0 stands for "latest". The real version to delete is resolved from the
            // reader before any change is made.
            double formVersionToDelete = 0;
            FormIdentity deletedFormIdentity;
            FormReader formReader = new FormReader();

            //we need to ensure that on delete "latest" version, get deleted, as this determines the Also Known As entry
            //If the form being deleted is the autosaved version - the value should be set back to the latest version.
            double latestFormVersion = formReader.GetLatestFormVersion(formIdentity);
            if (formIdentity.Version == 0)
            {
                formVersionToDelete = latestFormVersion;
            }
            else
            {
                formVersionToDelete = formIdentity.Version;
            }

            // Example: if the latest version is 3 and the caller passes 0 or 3, this is true. If
            // the caller passes 2, it is false, and the variants and Also Known As entry are left
            // alone.
            bool deleteAKAEntry = (formVersionToDelete == latestFormVersion);

            // The lock, the variant deletes, the form delete and the localisation delete all run
            // in one scope. A failure in any of them keeps none of them.
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                bool isLockedIndefinitely = false;
                // A forced delete skips every lock check. The form is deleted even if another user
                // holds its lock.
                if (!forceDelete)
                {
                    ResourceIdentity lockOwner = formReader.IsFormLocked(formIdentity);
                    // No owner, or an owner without an id, counts as unlocked, so the caller takes
                    // the lock before deleting.
                    if ((lockOwner == null) || (lockOwner.Id == null))
                    {
                        this.LockForm(formIdentity, resourceIdentity);
                    }
                    else if (!StringHelper.CompareStrings(lockOwner.Id, resourceIdentity.Id))
                    {
                        try
                        {
                            this.LockForm(formIdentity, resourceIdentity);
                        }
                        catch (UserException ex)
                        {
                            if (ex.ErrorCode.Equals(ErrorCode.ItemInUse))
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.ItemInUseDeleteFail, null);
                            }
                            else
                            {
                                // Any other lock error is rethrown unchanged.
                                throw;
                            }
                        }
                    }
                }

                // delete variants
                if (!isSolutionRollback)
                {
                    // get variants and delete them on a loop
                    if (deleteAKAEntry)
                    {
                        VariantSummaryCollection variants = formReader.GetFormVariants(formIdentity);
                        // A null variant list means there is nothing to delete. Each variant is
                        // deleted with its rollback flag set to false.
                        if (variants != null)
                        {
                            foreach (VariantSummary variant in variants)
                            {
                                this.DeleteFormVariant(variant.VariantIdentity, resourceIdentity, false);
                            }
                        }
                    }
                }
                else
                {
                    // During a rollback, the caller supplies the variants. This loop does not
                    // check the list for null, so a null list throws here.
                    foreach (VariantIdentity variantIdentity in variantsToDelete)
                    {
                        this.DeleteFormVariant(variantIdentity, resourceIdentity, true);
                    }
                }

                IFormRepository formRepository = RepositoryFactory.CreateFormRepository();
                // The rollback flag and the tags to remove are passed through to the repository.
                // The localisations for the same identity are deleted right after.
                deletedFormIdentity = formRepository.DeleteForm(formIdentity, isSolutionRollback, tags);
                formRepository.DeleteFormLocalisation(formIdentity, isSolutionRollback);

                // This block runs only when the local flag is true. It unlocks with force and
                // ignores a not-found error, because the form may already be gone.
                if (isLockedIndefinitely && !isSolutionRollback)
                {
                    try
                    {
                        this.UnLockForm(formIdentity, true, resourceIdentity);
                    }
                    catch (UserException e)
                    {
                        if (!e.ErrorCode.Equals(ErrorCode.ItemNotFound))
                        {
                            throw;
                        }
                    }
                }

                scope.Complete();
            }

            //After successful deletion - we set the latest version for the form to be returns back
            formIdentity.Version = formVersionToDelete;

            //Write to the audit log that form has been deleted.
            AuditExecutor.AddFormAuditLog(AuditEntryType.FormDeleted, formIdentity, resourceIdentity);

            return deletedFormIdentity;
        }

        /// <summary>
        /// Adds connection string to the server.
        /// </summary>
        /// <param name="connectionString">Connection string to add</param>
        public void AddConnectionString(string connectionString)
        {
            // The connection string is passed to the repository without any check here.
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IServerRepository repository = RepositoryFactory.CreateServerRepository();
                repository.AddConnectionString(connectionString);

                scope.Complete();
            }
        }

        /// <summary>
        /// Adds Form to the schema in the CaptureServer database.
        /// </summary>
        /// <param name="form">Form to be added.</param>
        /// <param name="isImport">If the function is being called as part of system import.</param>
        /// <returns>Created Form Identity</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "ok")]
        public FormIdentity AddForm(Form form, bool isImport = false)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                ISecurityRepository securityRepository = RepositoryFactory.CreateSecurityRepository();
                // Tokens are written under the form's id and version before the form is added. The
                // list is then cleared, so the form add does not receive them.
                securityRepository.AddResourceAccessTokens(form.ResourceAccessTokens, form.FormIdentity.Id, form.FormIdentity.Version);
                form.ResourceAccessTokens.Clear();

                IFormRepository formRepository = RepositoryFactory.CreateFormRepository();

                formRepository.AddForm(form, isImport);
                scope.Complete();
            }
            return form.FormIdentity;
        }

        /// <summary>
        /// Deletes the theme for the name and Version passed.
        /// </summary>
        /// <param name="themeIdentity">The identifier of the theme to be deleted.</param>
        public void DeleteTheme(ThemeIdentity themeIdentity)
        {
            ArgumentValidator.ValidateForNotNull("themeIdentity", themeIdentity);
            // Both the identity and its id must be present before the theme delete is attempted.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("themeIdentity Id", themeIdentity.Id);

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IServerRepository repository = RepositoryFactory.CreateServerRepository();
                repository.DeleteTheme(themeIdentity);

                scope.Complete();
            }
        }

        /// <summary>
        /// Updates a pre-existing connection string.
        /// </summary>
        /// <param name="connectionString">New connection string value.</param>
        /// <param name="oldConnectionString">Existing connection string value to update.</param>
        public void UpdateConnectionString(string connectionString, string oldConnectionString)
        {
            // Both the old and the new value must be non-empty. The repository finds the entry by
            // the old value.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("oldConnectionString", oldConnectionString);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("connectionString", connectionString);

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IServerRepository repository = RepositoryFactory.CreateServerRepository();
                repository.UpdateConnectionString(connectionString, oldConnectionString);

                scope.Complete();
            }
        }

        /// <summary>
        /// This function applies a lock to the Capture Form. Lock is applied in the Database as a row in the FormLock Table.
        /// </summary>
        /// <param name="formIdentity">Identity of the Form to be locked</param>
        /// <param name="resourceIdentity">Identity of the user who wants to apply lock</param>
        public void LockForm(FormIdentity formIdentity, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IFormRepository formRepository = RepositoryFactory.CreateFormRepository();
                // The lock is applied inside its own scope. When this is called from another
                // writer method, that method's own scope also surrounds it.
                formRepository.LockForm(formIdentity, resourceIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Create a new Theme Definition.
        /// </summary>
        /// <param name="theme">Theme object which has the Theme data</param>
        /// <param name="import">Flag which mentions whether to create a Theme or import it.  For example, If the Theme File in the server is away and is copied.  This argument will be true.</param>
        /// <param name="overwrite">If true, the theme being imported is overwritten</param>
        /// <param name="rollbackLog">The rollback log contains the rollback scripts to return the database to its original state.</param>
        /// <returns>ProcessImportItemValidationData object which contains import item validation data</returns>
        public ProcessImportItemValidationData NewTheme(Theme theme, bool import, bool overwrite, ref RollbackLog rollbackLog)
        {
            ArgumentValidator.ValidateForNotNull("theme", theme);

            ProcessImportItemValidationData processImportItemValidationData = new ProcessImportItemValidationData();
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // call to repository methods here
                processImportItemValidationData = RepositoryFactory.CreateServerRepository().NewTheme(theme, import, overwrite, ref rollbackLog);
                scope.Complete();
            }

            return processImportItemValidationData;
        } 

        /// <summary>
        /// This function changes the definition of an existing capture form. Behind the scenes, this version is saved as a new form.
        /// </summary>
        /// <param name="solutionId">The solution identifier.</param>
        /// <param name="newForm">New form name and Latest version name</param>
        /// <param name="oldFormIdentity">Current form name and its version.</param>
        /// <param name="lastModifiedUser">User ID of the user who renames the form</param>
        /// <param name="lastModifiedDate">This is the date which is needed to be pass back to service. This has to be displayed on Web Designer.</param>
        /// <returns>The new modified date to be displayed on Web Designer</returns>
        public DateTime RenameForm(string solutionId, Form newForm, FormIdentity oldFormIdentity, ResourceIdentity lastModifiedUser, DateTime lastModifiedDate)
        {
            ArgumentValidator.ValidateForNotNull("resourceIdentity", lastModifiedUser);
            ArgumentValidator.ValidateForNotNull("newForm", newForm);
            ArgumentValidator.ValidateForNotNull("oldFormIdentity", oldFormIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("solutionId", solutionId);

            // The date sent in is handed to the repository. The date returned is the one the
            // repository produces, and that is what the caller gets back.
            DateTime formLastModifiedDate = new DateTime();
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                formLastModifiedDate = RepositoryFactory.CreateFormRepository().RenameForm(solutionId, newForm, oldFormIdentity, lastModifiedUser, lastModifiedDate);
                scope.Complete();
            }

            return formLastModifiedDate;
        }

        /// <summary>
        /// This function manually removes the lock by force on Capture form.
        /// </summary>
        /// <param name="formFilter">Form details such as Form ID, Form Version and Form Name</param>
        /// <param name="formIdentity">Identity of the form</param>
        public void UNLockFormForce(FormFilter formFilter, FormIdentity formIdentity)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // Nothing is validated here. Both the filter and the identity go to the repository
                // as they are.
                RepositoryFactory.CreateFormRepository().UNLockFormForce(formFilter, formIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Updates a pre-existing theme.
        /// </summary>
        /// <param name="theme">Theme to be updated.</param>
        /// <param name="overwrite">Overwrite if theme exists.</param>
        public void UpdateTheme(Theme theme, bool overwrite)
        {
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IFormRepository repository = RepositoryFactory.CreateFormRepository();
                // A new null log is passed on each call, so any rollback entries the repository
                // writes are not returned to the caller.
                RollbackLog rollbackLog = null;
                repository.UpdateTheme(theme, overwrite, ref rollbackLog);
                scope.Complete();
            }
        }

        /// <summary>
        /// Deletes connection string from the server.
        /// </summary>
        /// <param name="connectionString">Connection string to delete.</param>
        public void DeleteConnectionString(string connectionString)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("connectionString", connectionString);

            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IServerRepository repository = RepositoryFactory.CreateServerRepository();
                repository.DeleteConnectionString(connectionString);
                scope.Complete();
            }
        }

        /// <summary>
        /// This function is used to remove lock from the Capture Form
        /// </summary>
        /// <param name="formIdentity">Identity of the Form that has to be un locked</param>
        /// <param name="force">flag stating to force Remove Lock.</param>
        /// <param name="resourceIdentity">Resource Identity of the user who performs the operation</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public void UnLockForm(FormIdentity formIdentity, bool force, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("FormIdentity", formIdentity);
            // Both the form id and the user id must be non-empty, because the unlock is tied to
            // the user who holds the lock.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Form Id", formIdentity.Id);
            ArgumentValidator.ValidateForNotNull("LockedBy", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("LockedBy Id", resourceIdentity.Id);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IFormRepository formRepository = RepositoryFactory.CreateFormRepository();
                formRepository.UnLockForm(formIdentity, force, resourceIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// This function is used to remove lock from the Capture form template.
        /// </summary>
        /// <param name="formTemplateIdentity">Identity of the form template that has to be unlocked</param>
        /// <param name="resourceIdentity">Resource Identity of the user who performs the action</param>
        /// <param name="force">flag stating to force Remove Lock.</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Un", Justification = "Required here")]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "UnLock", Justification = "Required here")]
        public void UnLockFormTemplate(FormTemplateIdentity formTemplateIdentity, ResourceIdentity resourceIdentity, bool force)
        {
            ArgumentValidator.ValidateForNotNull("FormIdentity", formTemplateIdentity);
            // The same checks apply as for forms: a template id and a user id must both be
            // present.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Form Id", formTemplateIdentity.Id);
            ArgumentValidator.ValidateForNotNull("LockedBy", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("LockedBy Id", resourceIdentity.Id);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                IFormRepository formRepository = RepositoryFactory.CreateFormRepository();
                formRepository.UnLockFormTemplate(formTemplateIdentity, resourceIdentity, force);
                scope.Complete();
            }
        }

        /// <summary>
        /// This function is used to update theasspciated file details in the database
        /// </summary>
        /// <param name="liveActivityDetails">Live Activity Object containing the details to be updated</param>
        /// <param name="resource">The user performing the operation.</param>
        public void UpdateAssociatedFile(LiveActivityCollection liveActivityDetails, ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("LiveActivityCollection", liveActivityDetails);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // Make an explicit call to update the associated file on the server.
                RepositoryFactory.CreateProcessRepository().UpdateAssociatedFileForActivities(liveActivityDetails);

                // The audit entry is written from the first activity's details.
                AuditExecutor.AddActivityAssociatedFileUpdatedAuditLog(liveActivityDetails[0].AssociatedFile,
                    liveActivityDetails[0].NodeName, liveActivityDetails[0].ProcessName, resource);

                scope.Complete();
            }
        }

        /// <summary>
        /// This function creates a site definition.
        /// </summary>
        /// <param name="site">Site definition created.</param>
        /// <param name="isImport">Flag set during resource import.</param>
        /// <param name="overwrite">Used to control overwrite of all existing resources during import.</param>
        /// <param name="rollbackLog">Rollback information is stored in log if we are dealing with package import.</param>
        /// <returns>Identity of the newly created site in the database.</returns>
        public SiteIdentity AddSite(Site site, bool isImport, bool overwrite, ref RollbackLog rollbackLog)
        {
            ArgumentValidator.ValidateForNotNull("Site", site);
            SiteIdentity siteId = new SiteIdentity();
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // The rollback log is passed by reference, so entries written during an import
                // reach the caller.
                siteId = RepositoryFactory.CreateFormRepository().AddSite(site, isImport, overwrite, ref rollbackLog);
                scope.Complete();
            }

            return siteId;
        }

        /// <summary>
        /// Updates the site
        /// </summary>
        /// <param name="site">Site to be updated</param>
        /// <param name="overwrite">Overwrite flag to overwrite site</param>
        public void UpdateSite(Site site, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("Site", site);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateFormRepository().UpdateSite(site, overwrite);
                scope.Complete();
            }
        }

        /// <summary>
        /// This function deletes the site definition in the database.
        /// </summary>
        /// <param name="siteIdentity">SiteIdentity object.</param>
        public void DeleteSite(SiteIdentity siteIdentity)
        {
            ArgumentValidator.ValidateForNotNull("SiteIdentity", siteIdentity);
            // The id is checked only for null, not for an empty string.
            ArgumentValidator.ValidateForNotNull("SiteIdentity Id", siteIdentity.Id);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateFormRepository().DeleteSite(siteIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// This function adds from level references based on the resources referenced in the form.
        /// </summary>
        /// <param name="form">Form object.</param>
        public void AddFormReferences(Form form)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // The false flag is passed through unchanged.
                RepositoryFactory.CreateFormRepository().AddFormReferences(form, false);
                scope.Complete();
            }
        }

        /// <summary>
        /// This function adds a new form reference on the specified form.
        /// </summary>
        /// <param name="form">Form object.</param>
        /// <param name="formReference">FormReference object.</param>
        /// <param name="raisePrimaryKeyError">Flag whether to raise a primary key error if a reference already exists or not.</param>
        /// <param name="usedBy">Code which calls this.  This is used to determine whether to age out unused forms, for CE usages</param>
        /// <param name="formFactor">Form factor for the form referecne for Form Factor aware references like Task and Images. Desktop Or Default will reference LatestChecked-In-Version. Tablet or Mobile References specific version</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "required")]
        public void AddFormReference(FormIdentity form, FormReference formReference, bool raisePrimaryKeyError, string usedBy = "", FormTargetDevice formFactor = FormTargetDevice.Default)
        {
            ArgumentValidator.ValidateForNotNull("form", form);
            ArgumentValidator.ValidateForNotNull("formReference", formReference);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // The reference is stored with an empty string in the argument that follows the
                // reference type. The used-by value and the form factor are passed through
                // unchanged.
                RepositoryFactory.CreateFormRepository().AddFormReference(form, formReference.ReferenceId, formReference.ReferenceType, string.Empty, raisePrimaryKeyError, usedBy, formFactor);
                scope.Complete();
            }
        }

        /// <summary>
        /// This function deletes form from level references based on the resources referenced in the form.
        /// </summary>
        /// <param name="formIdentity">Form object.</param>
        public void DeleteFormReferences(FormIdentity formIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // The false flag is passed through unchanged.
                RepositoryFactory.CreateFormRepository().DeleteFormReferences(formIdentity, false);
                scope.Complete();
            }
        }

        /// <summary>
        /// Updates the form's LastModifiedDate to current Date Time when other items which reference the form are modified.
        /// </summary>
        /// <param name="formIdentity">The form identity.</param>
        public void UpdateFormLastModifiedDate(FormIdentity formIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateFormRepository().UpdateFormLastModifiedDate(formIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Updates ilocalised resource StringId references to the new 200 approved StringId for legacy installs post 2012 SP1
        /// </summary>
        public void UpdateFormTitleStringIdForUpgrade()
        {
            // This scope is created with extra arguments that the other methods do not pass.
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, 0))
            {
                RepositoryFactory.CreateFormRepository().UpdateFormTitleStringIdForUpgrade();
                scope.Complete();
            }
        }

        /// <summary>
        /// This function saves a Form Variant to the Server repositiory for Capture Forms
        /// </summary>
        /// <param name="formVariant">Form Variant to Save</param>
        /// <returns>VariantIdentity of the saved Variant</returns>
        public VariantIdentity SaveFormVariant(Core.Model.Forms.FormVariants.FormVariant formVariant)
        {
            VariantIdentity variantIdentity = new VariantIdentity();
            using (TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Required, 0))
            {
                // The variant is not validated here. The false flag is passed through to the
                // repository.
                variantIdentity = RepositoryFactory.CreateFormRepository().SaveFormVariant(formVariant, false);
                scope.Complete();
            }

            return variantIdentity;
        }

        /// <summary>
        /// This function deletes form variant from the database
        /// </summary>
        /// <param name="variantIdentity">Identity of the variant that has to be deleted</param>
        /// <param name="resourceIdentity">resource user who performs the operation</param>
        /// <param name="isSolutionRollback">Specify whether the variant would get deleted during solution rollback</param>
        public void DeleteFormVariant(VariantIdentity variantIdentity, ResourceIdentity resourceIdentity, bool isSolutionRollback = false)
        {
            ArgumentValidator.ValidateForNotNull("VariantIdentity", variantIdentity);
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);
            // Locking and deleting share one scope, so a failed delete also drops the lock taken
            // in the same scope.
            try
            {
                using (TransactionScope scope = TransactionFactory.CreateTransaction())
                {
                    FormReader formReader = new FormReader();
                    ResourceIdentity lockOwner = formReader.IsFormVariantLocked(variantIdentity);
                    // An absent owner, or another owner, leads to a lock attempt before the
                    // delete. When the caller already holds the lock, no lock call is made.
                    if ((lockOwner == null) || (lockOwner.Id == null))
                    {
                        LockFormVariant(variantIdentity, resourceIdentity);
                    }
                    else if (!StringHelper.CompareStrings(lockOwner.Id, resourceIdentity.Id))
                    {
                        LockFormVariant(variantIdentity, resourceIdentity);
                    }

                    RepositoryFactory.CreateFormRepository().DeleteFormVariant(variantIdentity, isSolutionRollback);
                    scope.Complete();
                }
            }
            catch (UserException error)
            {
                // A variant that is already gone is reported as "deleted" instead of "not found".
                if (error.ErrorCode.Equals(ErrorCode.FormVariantNotFound))
                {
                    // If form variant has been deleted during previous session, report it as already deleted.
                    throw ExceptionHandler.CreateUserException(ErrorCode.FormVariantDeleted, null);
                }

                throw;
            }
            catch (System.Exception)
            {
                // This clause handles exceptions that are not UserException, since the clause
                // above catches those first. It releases the caller's lock without force and
                // rethrows the original error.
                if (variantIdentity != null)
                {
                    this.UnlockFormVariant(variantIdentity, false, resourceIdentity);
                }

                throw;
            }
        }

        /// <summary>
        /// This function deletesform template from the database
        /// </summary>
        /// <param name="formTemplateIdentity">Identity of the formtemplate to be deleted</param>
        /// <param name="resourceIdentity">Identity of the user who performs the deletion</param>
        /// <param name="isSolutionRollback">Specify whether the form template would get deleted during solution rollback</param>
        public void DeleteFormTemplate(FormTemplateIdentity formTemplateIdentity, ResourceIdentity resourceIdentity, bool isSolutionRollback)
        {
            ArgumentValidator.ValidateForNotNull("formTemplateIdentity", formTemplateIdentity);
            ArgumentValidator.ValidateForNotNull("ResourceIdentity", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("Resource Id", resourceIdentity.Id);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                FormReader formReader = new FormReader();

                // A rollback deletes the template without any lock check.
                if (!isSolutionRollback)
                {
                    ResourceIdentity lockOwner = formReader.GetFormTemplateLockedByDetails(formTemplateIdentity);
                    // With no owner, the caller takes the lock. If another user holds it, locking
                    // is still attempted, and an in-use error is reported as a failed delete.
                    if ((lockOwner == null) || (lockOwner.Id == null))
                    {
                        LockFormTemplate(formTemplateIdentity, resourceIdentity);
                    }
                    else if (!StringHelper.CompareStrings(lockOwner.Id, resourceIdentity.Id))
                    {
                        try
                        {
                            LockFormTemplate(formTemplateIdentity, resourceIdentity);
                        }
                        catch (UserException error)
                        {
                            if (error.ErrorCode.Equals(ErrorCode.FormTemplateInUse))
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.ItemInUseDeleteFail, null);
                            }
                            else
                            {
                                throw;
                            }
                        }
                    }
                }

                RepositoryFactory.CreateFormRepository().DeleteFormTemplate(formTemplateIdentity, isSolutionRollback);
                // Outside a rollback, the Also Known As entry is removed together with the
                // template's access tokens for this id and version.
                bool deleteAKAEntry = !isSolutionRollback;
                RepositoryFactory.CreateSecurityRepository().DeleteResourceAccessTokens(formTemplateIdentity.Id, formTemplateIdentity.Version, deleteAKAEntry);
                scope.Complete();
            }
        }

        /// <summary>
        /// This function is used to remove lock from the Variant Form.  This will unlock the capture form as they are the same.
        /// </summary>
        /// <param name="variantIdentity">Identity of the Variant that has to be un locked</param>
        /// <param name="force">flag stating to force UnLock</param>
        /// <param name="resourceIdentity">Identity of the user whose trying to unlock this variant</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public void UnlockFormVariant(VariantIdentity variantIdentity, bool force, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("variant Id", variantIdentity.Id);
            ArgumentValidator.ValidateForNotNull("LockedBy", resourceIdentity);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("LockedBy Id", resourceIdentity.Id);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // As the summary says, unlocking a variant also unlocks its capture form.
                RepositoryFactory.CreateFormRepository().UnlockFormVariant(variantIdentity, force, resourceIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// This function applies a lock to the variant. Lock is applied in the Database as a row in the FormLock Table.  This will lock the capturre form as they are the same.
        /// </summary>
        /// <param name="variantIdentity">Identity of the Variant to be locked</param>
        /// <param name="resourceIdentity">Identity of the user who wants to apply lock</param>
        public void LockFormVariant(VariantIdentity variantIdentity, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // As the summary says, locking a variant also locks its capture form.
                RepositoryFactory.CreateFormRepository().LockFormVariant(variantIdentity, resourceIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// This function copies form variant.
        /// </summary>
        /// <param name="variantIdentity">Identity of the Variant</param>
        /// <param name="resource">Resource performing the action</param>
        /// <returns>Form variant object with updated values into it.</returns>
        public Core.Model.Forms.FormVariants.FormVariant CopyFormVariant(VariantIdentity variantIdentity, Core.Model.Resources.ResourceIdentity resource)
        {
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);
            Core.Model.Forms.FormVariants.FormVariant formVariant = null;
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // The resource is not validated here. The repository returns the copied variant.
                formVariant = RepositoryFactory.CreateFormRepository().CopyFormVariant(variantIdentity, resource);
                scope.Complete();
            }

            return formVariant;
        }

        /// <summary>
        /// This function applies a lock to the form template. Lock is applied in the Database as a row in the FormLock Table.
        /// </summary>
        /// <param name="formTemplateIdentity">Identity of the form template to be locked</param>
        /// <param name="resourceIdentity">Identity of the user who wants to apply lock</param>
        public void LockFormTemplate(FormTemplateIdentity formTemplateIdentity, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formTemplateIdentity", formTemplateIdentity);
            ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateFormRepository().LockFormTemplate(formTemplateIdentity, resourceIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// This function is written since we could not Un-Hide the created form by the user
        /// In this form passed as the Parameter we will get modified date from Client Side.
        /// </summary>
        /// <param name="formIdentity">Identity of the form being changed</param>
        public void UpdateFormInternalLastModifiedDate(FormIdentity formIdentity)
        {
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // The modified date comes from the identity passed in, not from the server clock.
                RepositoryFactory.CreateFormRepository().UpdateFormInternalLastModifiedDate(formIdentity);
                scope.Complete();
            }
        }

        /// <summary>
        /// Adds the new layout along with stream.
        /// </summary>
        /// <param name="captureControlLayout">Layout settings</param>
        /// <param name="resourceIdentity">Identity of the user who wants to perfrom the creaation</param>
        /// <param name="isImport">Flag which is used to control overwrite of System Import functionality</param>
        /// <param name="overwrite">Flag to control overwrite during impotr scenario</param>
        /// <param name="currentCaptureControlLayout">current capture control layout</param>
        /// <returns> Returns layout identity </returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "4#", Justification = "It is required to pass control layout as ref parameter for rollback.")]
        public CaptureControlLayoutIdentity AddCaptureControlLayout(CaptureControlLayout captureControlLayout, ResourceIdentity resourceIdentity, bool isImport, bool overwrite, ref CaptureControlLayout currentCaptureControlLayout)
        {
            ArgumentValidator.ValidateForNotNull("captureControlLayout", captureControlLayout);
            CaptureControlLayoutIdentity captureControlLayoutIdentity = null;
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // The current layout is passed by reference, so the repository can hand back the
                // layout it replaced for use in a rollback.
                captureControlLayoutIdentity = RepositoryFactory.CreateFormRepository().AddCaptureControlLayout(captureControlLayout, resourceIdentity, isImport, overwrite, ref currentCaptureControlLayout);
                scope.Complete();
            }

            return captureControlLayoutIdentity;
        }

        /// <summary>
        /// This function updates the layout values with the properties set from the client
        /// </summary>
        /// <param name="captureControlLayout">Capture Control Form Layout</param>
        /// <param name="resourceIdentity">Resource Identity of the user performing the operation</param>
        public void UpdateCaptureControlLayout(CaptureControlLayout captureControlLayout, ResourceIdentity resourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("captureControlLayout", captureControlLayout);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                // The false flag is passed through unchanged.
                RepositoryFactory.CreateFormRepository().UpdateCaptureControlLayout(captureControlLayout, resourceIdentity, false);
                scope.Complete();
            }
        }

        /// <summary>
        /// This function deletes layout from the system
        /// </summary>
        /// <param name="identity">layout identity</param>
        public void DeleteCaptureControlLayout(CaptureControlLayoutIdentity identity)
        {
            ArgumentValidator.ValidateForNotNull("identity", identity);
            using (TransactionScope scope = TransactionFactory.CreateTransaction())
            {
                RepositoryFactory.CreateFormRepository().DeleteCaptureControlLayout(identity);
                scope.Complete();
            }
        }

        /// <summary>
        /// This function checks whether it is required to update base type to CaptureScanActivityForm 
        /// and updates appropriately
        /// </summary>
        /// <param name="form">Form to be updated</param>
        private void UpdateBaseFormTypeForMFPScanForm(Form form)
        {
            //For an existing scan form, form type would be MFPFormsMobileApp in DB. So, update it with CaptureScanActivityForm type 
            if (form is CaptureScanActivityForm)
            {
                form.FormType = FormType.CaptureScanActivityForm;
            }
        }

        /// <summary>
        /// This method retrieves the tags from the existing item (form template or form) and assigns them to the new item (a copy of the form template or form)
        /// </summary>
        /// <param name="existingItemId">Existing item id (includes Variant Id too)</param>
        /// <param name="copiedItemId">New item id (includes Variant Id too)</param>
        /// <param name="tagItemType">Tag item type which denotes whether the item is of Form or FormType.</param>
        private void RetrieveAndSaveTagsForCopiedItem(string existingItemId, string copiedItemId, TagItemType tagItemType)
        {
            TagReader tagReader = new TagReader();
            TagWriter tagWriter = new TagWriter();

            //Retrieve source items tags
            TagItemIdentity existingItemIdentity = new TagItemIdentity();
            existingItemIdentity.Id = existingItemId;
            existingItemIdentity.ItemType = tagItemType;

            // Tags are read by the source id and the item type. The same type is used for the
            // copy, so forms and templates are never mixed.
            TagIdentityCollection existingItemTags = tagReader.GetTagsForItem(existingItemIdentity);

            //If there are tags attached to the source form/formType, then copy it to the new form
            if (existingItemTags.Count > 0)
            {
                TaggedItem copiedItemsTaggedItem = new TaggedItem();
                copiedItemsTaggedItem.ItemIdentity = new TagItemIdentity();
                copiedItemsTaggedItem.ItemIdentity.Id = copiedItemId;
                copiedItemsTaggedItem.ItemIdentity.ItemType = tagItemType;
                // The source's tag collection is given to the copy as it is, so the copy gets
                // exactly the tags the source has.
                copiedItemsTaggedItem.Tags = existingItemTags;

                tagWriter.TagItem(copiedItemsTaggedItem);
            }
        }
    }
}
