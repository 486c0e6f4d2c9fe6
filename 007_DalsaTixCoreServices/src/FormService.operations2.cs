/*
 * Validates the caller's session, then hands each form or form template write to a FormWriter, a
 * FormImporterExporter or a FormReader, passing the ResourceIdentity that Validate returns as the
 * acting resource. Every public method wraps its body in the same try/catch, so any exception
 * reaches the caller as the fault built by ExceptionHandler.ProcessExceptionAsFault.
 * RevertFormTemplate chains other members of the class: it checks who holds the template's lock,
 * reads the requested version, gives it the latest version number and saves it through
 * SaveFormTemplate.
 */
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Forms;
using DalsaTix.Core.ImportExport;
using DalsaTix.Core.Model.CaptureSolutions;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Users;

namespace DalsaTix.Core.Services
{
    /// <summary>
    /// The form operations of the contract whose writer or importer method takes the session's
    /// resource.
    /// </summary>
    public partial class FormService
    {
        public SavedForm SaveForm(string sessionId, Form form, SaveArtefactOptions options)
        {
            try
            {
                // Validate gets the Forms ACL with the Create permission; sessionId is passed by
                // ref, so any value Validate writes back is what later calls see.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Create);
                // A form saved from the designer stays locked by its author.
                return new FormWriter().SaveForm(resourceIdentity, form, true, true);
            }
            catch (System.Exception exception)
            {
                // The returned fault object is what gets thrown, replacing the original exception
                // for the caller; every operation in this class ends the same way.
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public FormIdentity DeleteForm(string sessionId, FormIdentity formIdentity, bool forceDelete, DeleteArtefactOptions options)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Create);
                // FormWriter.DeleteForm takes the identity first and the resource second, the
                // reverse of SaveForm; forceDelete is passed through unchanged.
                return new FormWriter().DeleteForm(formIdentity, resourceIdentity, forceDelete);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public ExportedFormInfo ExportForms(string sessionId, FormIdentityCollection forms, FormExportOptions formExportOptions, bool isFormTemplateExport = false, bool isSourceControlExport = false, SourceControlItemSummaryCollection sourceControlItemsNotCheckedOut = null)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Read);
                // Exporting needs only the Read permission; the exporter is bound to the caller's
                // resource in its constructor and gets the forms, the options and the template
                // flag.
                return new FormImporterExporter(resourceIdentity).ExportForms(forms, formExportOptions, isFormTemplateExport);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public FormImportErrorCollection ImportForms(string sessionId, ExportedFormInfo exportedFormInfo, FormImportOptions formImportOptions)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Create);
                // ImportForms takes the log by ref, so each request builds a fresh RollbackLog;
                // the log is not returned, only the collection of import errors.
                RollbackLog rollbackLog = new RollbackLog();
                return new FormImporterExporter(resourceIdentity).ImportForms(exportedFormInfo, resourceIdentity, formImportOptions, false, null, false, ref rollbackLog);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public void UnlockFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity, bool force)
        {
            try
            {
                // Validated with no ACL or permission arguments, unlike the other writes here;
                // force goes to FormWriter.UnLockFormTemplate as given.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId);
                new FormWriter().UnLockFormTemplate(formTemplateIdentity, resourceIdentity, force);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        public void RevertFormTemplate(string sessionId, FormTemplateIdentity formTemplateIdentity)
        {
            try
            {
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Forms, PermissionType.Create);

                // The lock owner is read before anything changes; an empty owner Id means the
                // template is not locked, and the revert goes ahead.
                ResourceIdentity lockOwner = this.GetFormTemplateLockedByDetails(sessionId, formTemplateIdentity);
                // Example: an owner Id equal to the caller's Id lets the revert proceed; any other
                // non-empty owner Id raises FormTemplateIsLocked, which the catch turns into a
                // fault.
                if (!string.IsNullOrEmpty(lockOwner.Id) && lockOwner.Id != resourceIdentity.Id)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.FormTemplateIsLocked);
                }

                // The requested older version is read and saved again as the newest version.
                FormTemplate formTemplate = this.GetFormTemplate(sessionId, formTemplateIdentity);
                // Example: reverting version 2 while the latest is 5 sets the identity to 5 before
                // saving, so the save starts from the newest number and not the old one.
                formTemplate.Identity.Version = this.GetLatestFormTemplateVersion(sessionId, formTemplateIdentity);
                this.SaveFormTemplate(sessionId, formTemplate);
            }
            catch (System.Exception exception)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(exception, true);
            }
        }

        /// <summary>
        /// Validates the session on its own before reading, so it does not depend on its caller
        /// having done so.
        /// </summary>
        private double GetLatestFormTemplateVersion(string sessionId, FormTemplateIdentity formTemplateIdentity)
        {
            SessionValidator.Validate(ref sessionId);
            return new FormReader().GetLatestFormTemplateVersion(formTemplateIdentity);
        }

        /// <summary>
        /// Like the method above, validates the session itself and returns the lock holder as
        /// FormReader reports it.
        /// </summary>
        private ResourceIdentity GetFormTemplateLockedByDetails(string sessionId, FormTemplateIdentity formTemplateIdentity)
        {
            SessionValidator.Validate(ref sessionId);
            return new FormReader().GetFormTemplateLockedByDetails(formTemplateIdentity);
        }
    }
}
