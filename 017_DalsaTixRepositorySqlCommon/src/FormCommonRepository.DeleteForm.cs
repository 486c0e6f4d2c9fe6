/*
 * Deletes forms, form templates and the rows tied to them (references, localisation, access
 * tokens, variants), and also capture control layouts, sites with their languages, and
 * site-process links, all in the main SQL Server database; it also registers integration
 * references for AI chat, Copilot and CCM controls. Versioned deletes follow one rule: version 0
 * removes every version, and a non-zero version removes that version and all older ones in normal
 * use but only that exact version during solution rollback. DeleteForm chains the pieces: it
 * clears references and access tokens, reads the latest version, drops tag associations, deletes
 * the FORM rows and, outside rollback, removes the item from source control. DbExceptions from the
 * public methods are rethrown as system exceptions with ErrorCode.DatabaseError.
 */
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Database;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Common;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Integration.Common.Constants;
using DalsaTix.Repository.SqlCommon;
using Microsoft.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

using SourceControl = DalsaTix.Core.Model.SourceControl;

namespace DalsaTix.Repository.SqlCommon
{

    /// <summary>
    /// SqlCommonRepository instance corresponding to the BaseRepository
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This class needs that number of couplings")]
    public partial class FormCommonRepository : BaseRepository, IFormRepository
    {
        #region Private Methods

        /// <summary>
        /// Records a reference for each generative AI chat control on the form, chosen by its
        /// search type: a RAG configuration reference for AIRag, or a provider reference for
        /// GenerativeAI. nameValuePairs is passed through so that the helpers share the caller's
        /// record of what has already been added.
        /// </summary>
        private void AddGenAIChatControlReferences(Form form, bool isUpgrade, NameValuePairCollection nameValuePairs, FormTargetDevice formFactor)
        {
            // Returns the form's controls of this type; every entry is cast to
            // GenerativeAIChatControl in the loop below.
            var genAIChatControls = form.GetFormControlsBasedOnType(FormControlType.GenerativeAIChatControl);
            if (genAIChatControls.Count > 0)
            {
                // One integration repository is created only when at least one chat control
                // exists, and it is reused for every RAG lookup in the loop.
                var integrationRepository = RepositoryFactory.CreateIntegrationRepository();
                foreach (GenerativeAIChatControl genAIChatControl in genAIChatControls)
                {
                    // The two search types are checked separately, so a control whose type is
                    // neither adds no reference.
                    if (genAIChatControl.SearchType == AISearchType.AIRag)
                    {
                        // The RAG settings are read only on this branch, so they are needed only
                        // for AIRag controls.
                        AddAIRagReference(form, isUpgrade, nameValuePairs, genAIChatControl.AIRagSettings.AIRagConfigurationId, integrationRepository, formFactor);
                    }
                    if (genAIChatControl.SearchType == AISearchType.GenerativeAI)
                    {
                        // For GenerativeAI, only the provider name is passed; no integration
                        // repository is needed.
                        AddGenerativeAIProviderReference(form, isUpgrade, nameValuePairs, genAIChatControl.ProviderName, formFactor);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the references that the form's Copilot insights depend on: a RAG configuration for
        /// AIRag, or the provider of the dashboard or generative AI insights. Any other insights
        /// type adds nothing.
        /// </summary>
        private void AddCopilotReferences(Form form, bool isUpgrade, NameValuePairCollection nameValuePairs, FormTargetDevice formTarget)
        {
            // CopilotInsights is dereferenced with no null check, so the form must carry a
            // CopilotInsights object before this is called.
            if (form.CopilotInsights.CopilotInsightsType == CopilotInsightsType.AIRag)
            {
                var integrationRepository = RepositoryFactory.CreateIntegrationRepository();
                // The integration repository is created only on this branch because only the RAG
                // reference needs a repository lookup.
                AddAIRagReference(form, isUpgrade, nameValuePairs, form.CopilotInsights.AIRagSettings.AIRagConfigurationId, integrationRepository, formTarget);
            }
            if (form.CopilotInsights.CopilotInsightsType == CopilotInsightsType.Dashboard)
            {
                // The Dashboard and GenerativeAI types both produce a provider reference, but each
                // reads the provider name from its own settings object.
                AddGenerativeAIProviderReference(form, isUpgrade, nameValuePairs, form.CopilotInsights.DashboardInsights.ProviderName, formTarget);
            }
            if (form.CopilotInsights.CopilotInsightsType == CopilotInsightsType.GenerativeAI)
            {
                AddGenerativeAIProviderReference(form, isUpgrade, nameValuePairs, form.CopilotInsights.GenerativeAIInsights.ProviderName, formTarget);
            }
        }

        /// <summary>
        /// For each CCM control, resolves the integration site by server name and records a
        /// SharePointConnectionReference to it for the given form target. nameValuePairs holds
        /// (site id, target) pairs that are already recorded, so repeated controls pointing at the
        /// same site add the reference once per target.
        /// </summary>
        private void AddCCMControlReferences(Form form, NameValuePairCollection nameValuePairs, FormTargetDevice formFactor, bool isUpgrade)
        {
            IIntegrationRepository integrationRepository = RepositoryFactory.CreateIntegrationRepository();

            // Every item returned here is cast to CCMControl in the foreach, so the list must hold
            // only that control type.
            List<FormControl> ccmControls = form.GetFormControlsBasedOnType(FormControlType.CCMControl);

            foreach (CCMControl ccmControl in ccmControls)
            {
                // The lookup identity is keyed by the server name plus a fixed add-in id, and the
                // repository returns the identity it resolves.
                IntegrationSiteIdentity integrationSite = new IntegrationSiteIdentity();
                integrationSite.Name = ccmControl.ServerIdentity.Name;
                integrationSite.AddInId = new IntegrationAddInIdentity();
                integrationSite.AddInId.Id = "6A12292D5B064DF7B498402543EE7D52";
                integrationSite = integrationRepository.GetIntegrationSiteIdUsingName(integrationSite);

                // When no site matches the name, the reference is still written under a newly
                // generated id instead of being skipped.
                if (string.IsNullOrEmpty(integrationSite.Id))
                {
                    integrationSite.Id = BinaryConverter.GenerateGuid();
                }

                // The key is the site id paired with the target name. Example: site "X" first seen
                // for Phone adds a reference; a second control on "X" for Phone finds the pair and
                // is skipped, while "X" for Tablet is added.
                NameValuePair nameValuePair = nameValuePairs.FirstOrDefault(item => { return item.Name == integrationSite.Id && item.Value == formFactor.ToString(); });
                if (nameValuePair == null)
                {
                    // The server name is stored as the reference's display value; the true
                    // argument and isUpgrade are passed straight to AddOrUpdateFormReference.
                    AddOrUpdateFormReference(form.FormIdentity, integrationSite.Id, FormReferenceType.SharePointConnectionReference, ccmControl.ServerIdentity.Name, true, isUpgrade, formFactor);
                    // The pair is recorded only after the reference is written, so later controls
                    // in this call and later callers sharing the collection see it.
                    nameValuePairs.Add(new NameValuePair() { Name = integrationSite.Id, Value = formFactor.ToString() });
                }
            }
        }

        #endregion Private Methods

        /// <summary>
        /// Delete Form. It will delete one specific version of the form. An empty FormIdentity will be returned if such version does not exist.
        /// If the version is not specified (version number = 0) , all version of the form will be deleted.
        /// </summary>
        /// <param name="formIdentity">FormIdentity with version to be deleted. If version is 0, then all versions of that form will be deleted.</param>
        /// <param name="isSolutionRollback">is solution rollback</param>
        /// <param name="tags">Tags that need to be deleted explicitly during solution rollback</param>
        /// <returns>the FormIdentity that identifies the form.</returns>
        public FormIdentity DeleteForm(FormIdentity formIdentity, bool isSolutionRollback = false, TagIdentityCollection tags = null)
        {
            // A null identity fails validation before any database work.
            ArgumentValidator.ValidateForNotNull("FormIdentity", formIdentity);

            // Stays an empty FormIdentity if the DELETE matches no row; callers can detect a
            // missing version by its empty Id.
            FormIdentity result = new FormIdentity();

            try
            {
                // Child rows are removed before the FORM rows, and with the same version rule
                // (cumulative normally, exact on rollback) so that each table loses the same set
                // of versions.
                DeleteFormReferences(formIdentity, isSolutionRollback);
                // Access tokens are cleared before the FORM delete; this helper has no catch of
                // its own, so its DbException reaches the catch below.
                DeleteAccessTokens(formIdentity, isSolutionRollback);
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                //If the current id is of the latest version, delete all tag references of that item
                var latestFormVersion = GetLatestFormVersion(formIdentity);
                // The latest version is read before the FORM delete, since afterwards MAX(VERSION)
                // would no longer include the rows being removed. Example: versions 1 to 5 exist;
                // deleting version 5 or version 0 clears tags, but deleting version 3 keeps them
                // because version 5 remains.
                if (formIdentity.Version == 0 || formIdentity.Version == latestFormVersion)
                {
                    // Normal deletes drop every tag association of the item; during rollback only
                    // the tags passed in are detached, and a null tags collection goes straight to
                    // DeleteTagItemAssociations.
                    if (!isSolutionRollback)
                    {
                        RepositoryFactory.CreateTagRepository().DeleteItemAssociation(formIdentity.Id);
                    }
                    else
                    {
                        RepositoryFactory.CreateTagRepository().DeleteTagItemAssociations(tags, formIdentity.Id);
                    }
                }

                #region Delete record
                // OUTPUT DELETED returns the id, name and version of each removed row, which fills
                // the result without a separate SELECT.
                string deleteStatement = "DELETE FROM FORM OUTPUT DELETED.ID, DELETED.NAME, DELETED.VERSION WHERE ID = @FormId ";

                // Version 0 adds no version filter, so every version with this id is removed.
                if (formIdentity.Version != 0)
                {
                    if (!isSolutionRollback)
                    {
                        // Outside rollback, deleting version 3 also removes versions 1 and 2,
                        // matching the cumulative rule used for references and tokens.
                        deleteStatement += " AND VERSION <= @Version";
                    }
                    else
                    {
                        // Rollback removes only the exact version, leaving earlier versions in
                        // place.
                        deleteStatement += " AND VERSION = @Version";
                    }
                }
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(deleteStatement);
                // The string id is stored as binary, so it is converted to bytes before binding.
                databaseAccessor.AddInParameter(databaseCommand, "@FormId", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
                if (formIdentity.Version != 0)
                {
                    // @Version is bound only when the statement text above contains it; both
                    // checks use the same condition to keep text and parameters in step.
                    databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, formIdentity.Version);
                }

                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Only the first OUTPUT row is read; when several versions are deleted at
                    // once, the result reports just one of them.
                    if (databaseReader.Read())
                    {
                        result.Id = BinaryConverter.ConvertByteToString((byte[])databaseReader.GetColumnValue(0));
                        result.Name = Convert.ToString(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                        // Version is a double, so versions such as 1.5 survive the conversion.
                        result.Version = Convert.ToDouble(databaseReader.GetColumnValue(2), CultureInfo.InvariantCulture);
                    }
                }
                #endregion Delete record

                // Source control is left alone during rollback.
                if (!isSolutionRollback)
                {
                    // The item is removed from source control only when no newer version survives,
                    // using the latest version read before the delete.
                    if (formIdentity.Version == 0 || formIdentity.Version == latestFormVersion)
                    {
                        var sourceRepo = RepositoryFactory.CreateSourceControlRepository();
                        var sourceIdentity = new SourceControlItemIdentity
                        {
                            Id = formIdentity.Id
                        };

                        // Only the form id is set on the source control identity, so the item is
                        // addressed by id alone.
                        sourceRepo.DeleteItemFromSourceControl(sourceIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                // The DbException is wrapped as a DatabaseError system exception; any non-database
                // exception propagates unchanged.
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }

            // Holds the deleted row's id, name and version, or an empty identity if nothing
            // matched.
            return result;
        }

        /// <summary>
        /// Delete Form Template. It will delete one specific version of the FormTemplate.
        /// If the version is not specified (version number = 0) , all version of the FormTemplate will be deleted.
        /// </summary>
        /// <param name="formTemplateIdentity">FormTemplateIdentity with version to be deleted.</param>
        /// <param name="isSolutionRollback">Are we doing this during solution rollback</param>
        public void DeleteFormTemplate(FormTemplateIdentity formTemplateIdentity, bool isSolutionRollback = false)
        {
            // Follows the same steps as DeleteForm, but does not delete access tokens and reads no
            // deleted rows back.
            ArgumentValidator.ValidateForNotNull("FormTemplateIdentity", formTemplateIdentity);
            try
            {
                // clear form references
                FormIdentity formIdentity = new FormIdentity(formTemplateIdentity.Id);
                // The template's id and version are copied into a FormIdentity because
                // FORM_REFERENCE rows are keyed by FORM_ID whether the owner is a form or a
                // template.
                formIdentity.Version = formTemplateIdentity.Version;
                DeleteFormReferences(formIdentity, isSolutionRollback);

                // Read before the delete so that the comparisons below still see the highest
                // existing version; it returns 0 when the template id is empty.
                var latestFormTemplateVersion = GetLatestFormTemplateVersion(formTemplateIdentity);

                // Unlike DeleteForm, rollback does not detach tags from templates at all.
                if (!isSolutionRollback)
                {
                    // delete tag references of that template too
                    if (formIdentity.Version == 0 || formIdentity.Version == latestFormTemplateVersion)
                    {
                        // Only when no newer template version will remain are all tag associations
                        // of the template removed.
                        RepositoryFactory.CreateTagRepository().DeleteItemAssociation(formTemplateIdentity.Id);
                    }
                }

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                #region Delete record

                // Uses the same version rule as DeleteForm: version 0 deletes all versions, normal
                // mode deletes the given and older versions, and rollback deletes only the exact
                // version.
                string statement = "DELETE FROM FORM_TEMPLATE WHERE ID = @FormTemplateId";

                if (formTemplateIdentity.Version != 0)
                {
                    if (!isSolutionRollback)
                    {
                        statement += " AND VERSION <= @Version";
                    }
                    else
                    {
                        statement += " AND VERSION = @Version";
                    }
                }
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(statement);
                databaseAccessor.AddInParameter(databaseCommand, "@FormTemplateId", DbType.Binary, BinaryConverter.ConvertStringToByte(formTemplateIdentity.Id));
                if (formTemplateIdentity.Version != 0)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, formTemplateIdentity.Version);
                }
                // Runs without OUTPUT, so a template that does not exist passes silently.
                databaseAccessor.ExecuteNonQuery(databaseCommand);

                #endregion Delete record
                if (!isSolutionRollback)
                {
                    // Source control removal uses the latest template version read before the
                    // delete, so deleting an older version keeps the item.
                    if (formTemplateIdentity.Version == 0 || formTemplateIdentity.Version == latestFormTemplateVersion)
                    {
                        var sourceRepo = RepositoryFactory.CreateSourceControlRepository();
                        var sourceIdentity = new SourceControlItemIdentity
                        {
                            Id = formIdentity.Id
                        };

                        // The source control identity uses the template id, copied through
                        // formIdentity.
                        sourceRepo.DeleteItemFromSourceControl(sourceIdentity);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// Delete Form Localisation
        /// </summary>
        /// <param name="formIdentity">FormIdentity</param>
        /// <param name="isSolutionRollback">Is this running for rollback?</param>
        public void DeleteFormLocalisation(FormIdentity formIdentity, bool isSolutionRollback)
        {
            // Only the identity object is validated; the id itself is converted to binary
            // unchecked.
            ArgumentValidator.ValidateForNotNull("FormIdentity", formIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                // Localisation rows are keyed by OWNER_ID, the form id, and follow the same
                // version rule as the other versioned deletes.
                string deleteStatement = "DELETE FROM UI_LOCALISATION WHERE OWNER_ID = @FormId";

                // Example: Version 2 outside rollback removes localisation for versions up to 2;
                // during rollback only version 2 is removed.
                if (formIdentity.Version != 0)
                {
                    if (!isSolutionRollback)
                    {
                        deleteStatement += " AND VERSION <= @Version";
                    }
                    else
                    {
                        deleteStatement += " AND VERSION = @Version";
                    }
                }
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(deleteStatement);
                databaseAccessor.AddInParameter(databaseCommand, "@FormId", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
                if (formIdentity.Version != 0)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, formIdentity.Version);
                }
                // Returns nothing, so a call that matches no rows completes with no signal.
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// Delete Site Process Association Data
        /// </summary>
        /// <param name="siteId">SiteId</param>
        /// <param name="processId">ProcessId</param>
        public void DeleteSolutionAssociatedMap(string siteId, string processId)
        {
            // Both ids must be non-empty, so calls reach the combined site-and-process delete.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("siteId", siteId);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("processId", processId);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                if (string.IsNullOrEmpty(processId))
                {
                    string deleteStatement = "Delete from SITE_PROCESS where SITE_ID = @siteId";
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(deleteStatement);
                    databaseAccessor.AddInParameter(databaseCommand, "@siteId", DbType.Binary, BinaryConverter.ConvertStringToByte(siteId));
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
                else if (string.IsNullOrEmpty(siteId))
                {
                    string deleteStatement = "Delete from SITE_PROCESS where PROCESS_ID = @ProcessID";
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(deleteStatement);
                    databaseAccessor.AddInParameter(databaseCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
                else
                {
                    // Removes only the link between this one site and this one process; the site
                    // and process rows stay.
                    string deleteStatement = "Delete from SITE_PROCESS where PROCESS_ID = @ProcessID AND SITE_ID = @siteId";
                    DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(deleteStatement);
                    databaseAccessor.AddInParameter(databaseCommand, "@siteId", DbType.Binary, BinaryConverter.ConvertStringToByte(siteId));
                    databaseAccessor.AddInParameter(databaseCommand, "@ProcessID", DbType.Binary, BinaryConverter.ConvertStringToByte(processId));
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }

            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// Delete Site
        /// </summary>
        /// <param name="siteIdentity">SiteIdentity</param>
        public void DeleteSite(SiteIdentity siteIdentity)
        {
            ArgumentValidator.ValidateForNotNull("SiteIdentity", siteIdentity);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(MainDBConnectionString, DatabaseType.SqlServer);
                // The SITE row is deleted first, then its language rows in a separate command; the
                // two are not wrapped in one transaction here.
                string deleteStatement = "DELETE FROM SITE WHERE ID = @SiteId";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(deleteStatement);
                databaseAccessor.AddInParameter(databaseCommand, "@SiteId", DbType.Binary, BinaryConverter.ConvertStringToByte(siteIdentity.Id));
                databaseAccessor.ExecuteNonQuery(databaseCommand);
                // false skips the OUTPUT clause, so the deleted languages are not read back.
                DeleteSiteLanguages(siteIdentity.Id, false);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// Delete all the Form References. It will delete all the references specific to a version of the form. 
        /// If the version is not specified (version number = 0) , the references of all versions of the form will be deleted.
        /// </summary>
        /// <param name="formIdentity">FormIdentity with version to be deleted. If version is 0, then all the references of all the versions of that form will be deleted.</param>
        /// <param name="isSolutionRollback">is solution rollback</param>
        public void DeleteFormReferences(FormIdentity formIdentity, bool isSolutionRollback = false)
        {
            ArgumentValidator.ValidateForNotNull("FormIdentity", formIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

                #region Delete record
                // Removes every reference the form owns, such as those written by the
                // Add*Reference helpers, using the same version rule as DeleteForm.
                string deleteStatement = "DELETE FROM FORM_REFERENCE WHERE FORM_ID = @FormId";

                // Version 0 leaves the statement unfiltered, so the references of every version
                // are removed.
                if (formIdentity.Version != 0)
                {
                    if (!isSolutionRollback)
                    {
                        deleteStatement += " AND VERSION <= @Version";
                    }
                    else
                    {
                        deleteStatement += " AND VERSION = @Version";
                    }
                }

                // @Version is bound only under the same condition that appended it to the
                // statement.
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(deleteStatement);
                databaseAccessor.AddInParameter(databaseCommand, "@FormId", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
                if (formIdentity.Version != 0)
                {
                    databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, formIdentity.Version);
                }
                databaseAccessor.ExecuteNonQuery(databaseCommand);

                #endregion Delete record
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// Delete form variant. It will delete one specific form variant.
        /// </summary>
        /// <param name="variantIdentity">FormeVariantIdentity</param>
        /// <param name="isSolutionRollback">Is solution rollback</param>
        public void DeleteFormVariant(VariantIdentity variantIdentity, bool isSolutionRollback = false)
        {
            // Deletes by UNIQUE_ID; the version is used only during rollback.
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);

            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string statement = string.Empty;
                if (!string.IsNullOrEmpty(variantIdentity.Id))
                {
                    // The statement is built only when the variant has an id.
                    statement = "DELETE FROM FORM_VARIANT WHERE UNIQUE_ID = @Id";
                }
                // Rollback narrows the delete to the exact version; outside rollback every row
                // with that UNIQUE_ID is removed whatever its version.
                if (isSolutionRollback)
                {
                    statement += " AND VERSION = @Version";
                }
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(statement);
                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(variantIdentity.Id));
                if (isSolutionRollback)
                {
                    // Bound only in rollback mode, matching the clause appended above.
                    databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, variantIdentity.Version);
                }
                databaseAccessor.ExecuteNonQuery(databaseCommand);
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// Delete Capture Control Layout
        /// </summary>
        /// <param name="identity">Identity of the layout</param>
        public void DeleteCaptureControlLayout(CaptureControlLayoutIdentity identity)
        {
            ArgumentValidator.ValidateForNotNull("identity", identity);
            try
            {
                // A layout still referenced by any form is refused before anything is deleted, so
                // forms never point at a missing layout.
                if (IsReferenceUsedInforms(identity.Id, (int)FormReferenceType.CaptureControlLayout))
                {
                    // This user exception is not a DbException, so it passes the catch below
                    // unchanged.
                    throw ExceptionHandler.CreateUserException(ErrorCode.ControlLayoutInUse, null);
                }

                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string statement = "DELETE FROM CAPTURE_CONTROL_LAYOUT WHERE ID = @Id";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(statement);
                databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(identity.Id));
                // The row count tells a missing layout apart from a successful delete.
                int noOfRowsDeleted = databaseAccessor.ExecuteNonQuery(databaseCommand);

                // Zero rows means no layout has this id, which is reported as a user error rather
                // than ignored.
                if (noOfRowsDeleted < 1)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.NoControlLayoutExists, null);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
        }

        /// <summary>
        /// Deletes all language rows of a site. When getRollbackLogData is true, the deleted rows
        /// are captured through OUTPUT and returned; otherwise an empty collection is returned.
        /// </summary>
        private SiteLanguageCollection DeleteSiteLanguages(string siteId, bool getRollbackLogData)
        {
            // Unlike the public deletes, this checks the id string itself, so an empty site id
            // throws before any SQL runs.
            ArgumentValidator.ValidateStringForNotNullOrEmpty("siteId", siteId);
            SiteLanguageCollection siteLanguages = new SiteLanguageCollection();
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string query = "DELETE FROM SITE_LANGUAGE ";
                // The OUTPUT clause must come before WHERE in a SQL Server DELETE, which is why it
                // is appended between the two fragments.
                if (getRollbackLogData)
                {
                    query += @" OUTPUT
                                DELETED.LANGUAGE, DELETED.NEUTRAL ";
                }
                query += " WHERE SITE_ID = @SiteId ";
                DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
                databaseAccessor.AddInParameter(databaseCommand, "@SiteId", DbType.Binary, BinaryConverter.ConvertStringToByte(siteId));
                // OUTPUT rows can be read only through a reader, so the rollback path executes a
                // reader instead of a non-query.
                if (getRollbackLogData)
                {
                    siteLanguages = ExecuteSiteLanguagesCollectionDataReaderForDelete(databaseAccessor, databaseCommand);
                }
                else
                {
                    databaseAccessor.ExecuteNonQuery(databaseCommand);
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            // Empty when no rollback data was requested or when the site had no languages.
            return siteLanguages;
        }

        /// <summary>
        /// Removes the access tokens owned by a form with the shared version rule; it has no catch
        /// of its own and relies on its caller to translate DbException.
        /// </summary>
        private void DeleteAccessTokens(FormIdentity form, bool isSolutionRollback)
        {
            ArgumentValidator.ValidateForNotNull("form", form);

            DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);

            // OWNER_ID holds the form id, and version 0 leaves this unfiltered so tokens of every
            // version go.
            string query = "DELETE FROM ACCESS_TOKEN WHERE OWNER_ID = @FormId";
            if (form.Version != 0)
            {
                if (!isSolutionRollback)
                {
                    query += " AND VERSION <= @Version";
                }
                else
                {
                    query += " AND VERSION = @Version";
                }
            }
            DatabaseCommand databaseCommand = databaseAccessor.GetSqlStringCommand(query);
            databaseAccessor.AddInParameter(databaseCommand, "@FormId", DbType.Binary, BinaryConverter.ConvertStringToByte(form.Id));
            if (form.Version != 0)
            {
                databaseAccessor.AddInParameter(databaseCommand, "@Version", DbType.Double, form.Version);
            }
            databaseAccessor.ExecuteNonQuery(databaseCommand);
        }

        /// <summary>
        /// Turns the LANGUAGE and NEUTRAL columns returned by the OUTPUT clause into SiteLanguage
        /// objects, in the order the reader returns them; the reader is disposed before returning.
        /// </summary>
        private SiteLanguageCollection ExecuteSiteLanguagesCollectionDataReaderForDelete(DatabaseAccessor databaseAccessor, DatabaseCommand databaseCommand)
        {
            SiteLanguageCollection siteLanguages = new SiteLanguageCollection();
            using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
            {
                // Loops over every deleted row; with none, the empty collection is returned.
                while (databaseReader.Read())
                {
                    SiteLanguage siteLanguage = new SiteLanguage();
                    siteLanguage.Language = Convert.ToString(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    // Column 1 is NEUTRAL, converted to a bool.
                    siteLanguage.IsNeutral = Convert.ToBoolean(databaseReader.GetColumnValue(1), CultureInfo.InvariantCulture);
                    siteLanguages.Add(siteLanguage);
                }
            }
            return siteLanguages;
        }

        /// <summary>
        /// Gets the latest version of the form
        /// </summary>
        /// <param name="formIdentity">Form Id</param>
        /// <returns>form version</returns>
        public double GetLatestFormVersion(FormIdentity formIdentity)
        {
            // Returns the highest version stored for the form, or 0 when none exists; DeleteForm
            // compares this with the requested version to decide on tag and source control
            // clean-up.
            ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                // MAX over no rows yields one row holding NULL, which the IsDBNull check below
                // maps to 0.
                string statement = @" SELECT MAX(VERSION)
							    FROM FORM";
                DatabaseCommand databaseCommand = null;
                // Looks up by id unless the id is empty or equals one fixed id compared
                // case-insensitively; in those cases the form is found by Name instead.
                if (!string.IsNullOrEmpty(formIdentity.Id) && !string.Equals(formIdentity.Id, "AD0B6CF4EAE135E24E766D998478E27E", StringComparison.OrdinalIgnoreCase))
                {
                    statement += " WHERE ID = @Id";
                    databaseCommand = databaseAccessor.GetSqlStringCommand(statement);
                    databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(formIdentity.Id));
                }
                else
                {
                    // Name-based lookup takes the maximum across all rows with that name.
                    statement += "  WHERE NAME = @Name";
                    databaseCommand = databaseAccessor.GetSqlStringCommand(statement);
                    databaseAccessor.AddInParameter(databaseCommand, "@Name", DbType.String, formIdentity.Name);
                }
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // Read only if a row exists and is not NULL. Example: versions 1, 2 and 3.5
                    // give 3.5.
                    if (databaseReader.Read() && !(databaseReader.IsDBNull(0)))
                    {
                        return Convert.ToDouble(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            // Reached when no version matched, so a missing form reports 0, the same value that
            // means all versions elsewhere.
            return 0;
        }

        /// <summary>
        /// Gets the latest version of the form template
        /// </summary>
        /// <param name="formTemplateIdentity">FormTemplate Id</param>
        /// <returns>form template version</returns>
        public double GetLatestFormTemplateVersion(FormTemplateIdentity formTemplateIdentity)
        {
            // Template counterpart of GetLatestFormVersion, but with no name fallback.
            ArgumentValidator.ValidateForNotNull("formTemplateIdentity", formTemplateIdentity);
            try
            {
                DatabaseAccessor databaseAccessor = new DatabaseAccessor(this.MainDBConnectionString, DatabaseType.SqlServer);
                string statement = @" SELECT MAX(VERSION)
							    FROM FORM_TEMPLATE";
                DatabaseCommand databaseCommand = null;
                // Without an id there is nothing to look up, so the method returns 0 without
                // querying.
                if (!string.IsNullOrEmpty(formTemplateIdentity.Id))
                {
                    statement += " WHERE ID = @Id";
                    databaseCommand = databaseAccessor.GetSqlStringCommand(statement);
                    databaseAccessor.AddInParameter(databaseCommand, "@Id", DbType.Binary, BinaryConverter.ConvertStringToByte(formTemplateIdentity.Id));
                }
                else
                {
                    // Returning 0 here makes DeleteFormTemplate treat a version-0 delete as the
                    // latest version and clean up tags and source control.
                    return 0;
                }
                using (DatabaseReader databaseReader = databaseAccessor.ExecuteReader(databaseCommand))
                {
                    // A NULL maximum, meaning no rows, falls through to return 0.
                    if (databaseReader.Read() && !(databaseReader.IsDBNull(0)))
                    {
                        return Convert.ToDouble(databaseReader.GetColumnValue(0), CultureInfo.InvariantCulture);
                    }
                }
            }
            catch (DbException dbException)
            {
                throw ExceptionHandler.CreateSystemException(ErrorCode.DatabaseError, dbException);
            }
            return 0;
        }
    }
}
