namespace DalsaTix.Core.Server
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Transactions;

    using Agility.Common.Validation;
    using Core.Model.Capture.Formatting;
    using Core.Model.Capture.Import;
    using Core.Model.Capture.Validation;
    using Core.Model.Entities;
    using Core.Model.Enumerations;
    using Core.Model.Factories;
    using Core.Model.Interfaces.Repository;
    using Core.Model.Navigation;
    using Core.Model.Resources;
    using Core.Model.Server;
    using Core.Model.Server.TextCodes;
    using Core.Model.Variables;

    using Forms;

    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Database;
    using DalsaTix.Common.ErrorHandling;

    using Variables;


    /// <summary>
    /// Provides functionality to update server objects
    /// </summary>
    public partial class ServerWriter
    {
        #region Methods

        /// <summary>Saves localisation strings.</summary>
        /// <param name="resource">Resource Identity to make sure no duplicate processing occurs.</param>
        /// <param name="localisationIdentity">Localisation Id.</param>
        /// <param name="localisationStrings">Localisation strings to save.</param>
        /// <param name="isImport">Is it a import operation</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisation", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localised", Justification = "Valid Data")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "strings", Justification = "Valid Data")]
        public void SaveLocalisationStrings(ResourceIdentity resource, LocalisationIdentity localisationIdentity, Core.Model.Server.LocalisationStringsCollection localisationStrings, bool isImport)
        {
            // Only the identity is checked here. The resource and the strings are passed on as
            // given, and resource is only used by the lookup-item and text-code branches.
            ArgumentValidator.ValidateForNotNull("localisationIdentity", localisationIdentity);

            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                // These owner types need only the strings stored, with no dependent object to
                // refresh. Every other branch below also saves the strings, then rewrites
                // something that depends on them inside the same transaction, so a failure in that
                // second step rolls the saved strings back too.
                if (localisationIdentity.OwnerType == OwnerType.VerificationForm || localisationIdentity.OwnerType == OwnerType.Variable || localisationIdentity.OwnerType == OwnerType.FieldFormatter || localisationIdentity.OwnerType == OwnerType.InlineFieldFormatter || localisationIdentity.OwnerType == OwnerType.InlineFieldValidator || localisationIdentity.OwnerType == OwnerType.FieldValidator || localisationIdentity.OwnerType == OwnerType.ReleaseAnnotationItem)
                {
                    serverRepository.SaveLocalisationStrings(localisationIdentity, localisationStrings);
                }

                else if (localisationIdentity.OwnerType == OwnerType.VerificationProcess && !isImport)
                {
                    var formIdentity = new Core.Model.Forms.FormIdentity { Id = localisationIdentity.Id };
                    var formWriter = new FormWriter();
                    // The form's last-modified date is stamped before the strings are saved. Both
                    // writes share this transaction, so they commit or roll back together.
                    formWriter.UpdateFormLastModifiedDate(formIdentity);
                    serverRepository.SaveLocalisationStrings(localisationIdentity, localisationStrings);
                    // After the form itself, the shared forms last-modified marker is also bumped.
                    UpdateFormsInternalLastModifiedDate();
                }
                else if (localisationIdentity.OwnerType == OwnerType.DBLookupItem)
                {
                    // The strings are saved first, so the entity definition read next is fetched
                    // within the same transaction after the write.
                    serverRepository.SaveLocalisationStrings(localisationIdentity, localisationStrings);
                    var serverReader = new ServerReader();
                    var sppEntityDefinitionId = new SPPEntityDefinitionIdentity { ID = localisationIdentity.Id };
                    var entityDefinition = serverReader.GetTAEntityDefinition(sppEntityDefinitionId);
                    // The entity definition is rewritten through the normal update path, with the
                    // caller's resource and import flag passed through unchanged.
                    UpdateEntityDefinition(entityDefinition, resource, true, DataFormat.Invalid, isImport);
                }
                else if (localisationIdentity.OwnerType == OwnerType.CustomMenu)
                {
                    serverRepository.SaveLocalisationStrings(localisationIdentity, localisationStrings);
                    var serverReader = new ServerReader();
                    var navigationIdentity = new NavigationMenuIdentity { Id = localisationIdentity.Id };
                    var navigationMenu = serverReader.GetNavigationMenu(navigationIdentity);
                    // The menu is rewritten with an empty string for its second argument and the
                    // caller's import flag.
                    UpdateNavigationMenu(navigationMenu, string.Empty, isImport);
                }
                else if (localisationIdentity.OwnerType == OwnerType.SessionVariable)
                {
                    serverRepository.SaveLocalisationStrings(localisationIdentity, localisationStrings);
                    var variableReader = new VariableReader();
                    var variableWriter = new VariableWriter();
                    // Every localizable session variable is rewritten, not only the one whose Id
                    // was passed. Cost therefore grows with the total number of session variables.
                    foreach (SessionVariable variable in variableReader.GetSessionVariables(null))
                    {
                        // Variables that are not localizable are skipped, because they do not
                        // carry these strings.
                        if (variable.IsLocalizable)
                        {
                            variableWriter.UpdateSessionVariable(variable, isImport);
                        }
                    }
                }
                else if (localisationIdentity.OwnerType == OwnerType.TextCode)
                {
                    serverRepository.SaveLocalisationStrings(localisationIdentity, localisationStrings);

                    var serverReader = new ServerReader();
                    var writer = new ServerWriter();
                    // Every text code is rewritten with the caller's resource, whatever Id the
                    // identity holds. A large text-code table makes this save correspondingly
                    // slower.
                    foreach (TextCode textCode in serverReader.GetTextCodes(null))
                    {
                        writer.UpdateTextCode(textCode, resource, true);
                    }
                }
                else
                {
                    // Any other owner type, such as a work queue definition, an activity or a
                    // verification process on import, has only its strings stored.
                    serverRepository.SaveLocalisationStrings(localisationIdentity, localisationStrings);
                }

                // Complete is reached only if no step threw. If any step throws, disposing the
                // scope without Complete rolls back all writes above, including the saved strings.
                transction.Complete();
            }
        }

        /// <summary>
        /// Deletes the localisation strings.
        /// </summary>
        /// <param name="localisationIdentity">The localisation identity.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "localisation", Justification = "This is valid parameterhere.")]
        public void DeleteLocalizationStrings(LocalisationIdentity localisationIdentity)
        {
            ArgumentValidator.ValidateForNotNull("localisationIdentity", localisationIdentity);

            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                // Deletion is keyed by both Id and Version, so strings stored under another
                // version of the same owner are matched separately.
                serverRepository.DeleteLocalisationStrings(localisationIdentity.Id, localisationIdentity.Version, true);

                transction.Complete();
            }
        }

        /// <summary>
        /// Adds the regular expression.
        /// </summary>
        /// <param name="expressionToAdd">The expression to add.</param>
        /// <param name="isImport">is it an import operation</param>
        /// <param name="overwrite">is an overwrite operation</param>
        /// <returns>Regular Expression With ID.</returns>
        public RegularExpression AddRegularExpression(RegularExpression expressionToAdd, bool isImport, bool overwrite)
        {
            ArgumentValidator.ValidateForNotNull("expressionToAdd", expressionToAdd);
            // This stays null until the repository call returns inside the scope. If that call
            // throws, the exception propagates and nothing is returned.
            RegularExpression insertedExpression = null;
            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                insertedExpression = serverRepository.AddRegularExpression(expressionToAdd, isImport, overwrite);


                transction.Complete();
            }

            return insertedExpression;
        }

        /// <summary>
        /// Adds the regular expressions.
        /// </summary>
        /// <param name="regularExpressions">The regular expressions.</param>
        /// <param name="isImport">is it an import operation</param>
        public void AddRegularExpressions(IEnumerable<RegularExpression> regularExpressions, bool isImport)
        {
            // The name reported on failure is "expressionToAdd", not the parameter's own name.
            ArgumentValidator.ValidateForNotNull("expressionToAdd", regularExpressions);

            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                // The whole collection goes in one transaction. If one expression fails, none of
                // them are kept.
                serverRepository.AddRegularExpressions(regularExpressions, isImport);


                transction.Complete();
            }
        }

        /// <summary>
        /// Updates the regular expression.
        /// </summary>
        /// <param name="expressionToUpdate">The expression to update.</param>
        public void UpdateRegularExpression(RegularExpression expressionToUpdate)
        {
            ArgumentValidator.ValidateForNotNull("expressionToUpdate", expressionToUpdate);

            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                // Updates always go through with both flags false, so this path never acts as an
                // import or an overwrite.
                serverRepository.UpdateRegularExpression(expressionToUpdate, false, false);


                transction.Complete();
            }
        }

        /// <summary>
        /// Deletes the regular expression.
        /// </summary>
        /// <param name="expressionToDelete">The expression to delete.</param>
        public void DeleteRegularExpression(RegularExpressionIdentity expressionToDelete)
        {
            ArgumentValidator.ValidateForNotNull("expressionToDelete", expressionToDelete);

            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                serverRepository.DeleteRegularExpression(expressionToDelete);


                transction.Complete();
            }
        }

        /// <summary>
        /// Adds the field formatter.
        /// </summary>
        /// <param name="formatterToAdd">The formatter to add.</param>
        /// <param name="import">The import.</param>
        /// <param name="overwrite">The overwrite.</param>
        /// <param name="formatterToReturnForRollback">The formatter to return for rollback.</param>
        /// <returns>
        /// Formatter Identity
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "It is reuired to pass FieldFormatter as ref parameter for rollback.")]
        public FormatterIdentity AddFieldFormatter(FieldFormatter formatterToAdd, bool import, bool overwrite, ref FieldFormatter formatterToReturnForRollback)
        {
            ArgumentValidator.ValidateForNotNull("formatterToAdd", formatterToAdd);

            FormatterIdentity formatterIdentity = null;
            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                // The last-modified date is stamped only for interactive adds. Imported formatters
                // keep the date they arrived with.
                if (!import)
                {
                    formatterToAdd.LastModifiedDate = DateTime.Now;
                }

                // The rollback reference is passed straight through, and the repository may
                // replace the caller's variable. The caller must pass a variable it is prepared to
                // have overwritten.
                formatterIdentity = serverRepository.AddFieldFormatter(formatterToAdd, import, overwrite, ref formatterToReturnForRollback);
                transction.Complete();
            }

            return formatterIdentity;
        }

        /// <summary>
        /// Saves the field formatters.
        /// </summary>
        /// <param name="formatterToAdd">The formatter to add.</param>
        /// <param name="isImport">if set to <c>true</c> [is import].</param>
        public void SaveFieldFormatters(FieldFormatterCollection formatterToAdd, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("formatterToAdd", formatterToAdd);

            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                // The collection is saved as one unit, so a failure part-way leaves none of it
                // stored.
                serverRepository.SaveFieldFormatters(formatterToAdd, isImport);

                transction.Complete();
            }
        }

        /// <summary>
        /// Updates the field formatter.
        /// </summary>
        /// <param name="fieldFormatterToUpdate">The field formatter to update.</param>
        /// <param name="lastModifiedResource">The last modified resource.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <param name="isImport">if set to <c>true</c> [is import].</param>
        public void UpdateFieldFormatter(FieldFormatter fieldFormatterToUpdate, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("fieldFormatterToUpdate", fieldFormatterToUpdate);

            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                serverRepository.UpdateFieldFormatter(fieldFormatterToUpdate, lastModifiedResource, overwrite, isImport);
                transction.Complete();
            }
        }

        /// <summary>
        /// Deletes the field formatter.
        /// </summary>
        /// <param name="formatterToDelete">The formatter to delete.</param>
        public void DeleteFieldFormatter(FormatterIdentity formatterToDelete)
        {
            // The name reported on failure is "fieldFormatterToDelete", not the parameter's own
            // name.
            ArgumentValidator.ValidateForNotNull("fieldFormatterToDelete", formatterToDelete);

            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                serverRepository.DeleteFieldFormatter(formatterToDelete);
                transction.Complete();
            }
        }


		/// <summary>
		/// Adds the field validator.
		/// </summary>
		/// <param name="validatorToAdd">The validator to add.</param>
		/// <param name="import">The import.</param>
		/// <param name="overwrite">The overwrite.</param>
		/// <param name="validatorToReturnForRollback">The validator to return for rollback.</param>
		/// <returns>
		/// Validator Identity
		/// </returns>
		[SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "3#", Justification = "It is required to pass field validator as ref parameter for rollback.")]
        public ValidatorIdentity AddFieldValidator(GlobalFieldValidator validatorToAdd, bool import, bool overwrite, ref GlobalFieldValidator validatorToReturnForRollback)
        {
            ArgumentValidator.ValidateForNotNull("validatorToAdd", validatorToAdd);

            ValidatorIdentity validatorIdentity = null;
            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                // As with formatters, only non-import adds get the current local time as their
                // last-modified date.
                if (!import)
                {
                  validatorToAdd.LastModifiedDate = DateTime.Now;
                }

                // The rollback reference may be replaced by the repository, as with
                // AddFieldFormatter.
                validatorIdentity = serverRepository.AddFieldValidator(validatorToAdd, import, overwrite, ref validatorToReturnForRollback);
                transction.Complete();
            }

            return validatorIdentity;
        }

		/// <summary>
		/// Updates the field validator.
		/// </summary>
		/// <param name="fieldValidatorToUpdate">The field validator to update.</param>
		/// <param name="lastModifiedResource">The last modified resource.</param>
		/// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
		/// <param name="isImport">if set to <c>true</c> [is import].</param>
		public void UpdateFieldValidator(GlobalFieldValidator fieldValidatorToUpdate, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("fieldValidatorToUpdate", fieldValidatorToUpdate);

            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                serverRepository.UpdateFieldValidator(fieldValidatorToUpdate, lastModifiedResource, overwrite, isImport);
                transction.Complete();
            }
        }

		/// <summary>
		/// Deletes the field validator.
		/// </summary>
		/// <param name="validatorToDelete">The validator to delete.</param>
		public void DeleteFieldValidator(ValidatorIdentity validatorToDelete)
        {
            ArgumentValidator.ValidateForNotNull("fieldValidatorToDelete", validatorToDelete);

            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                serverRepository.DeleteFieldValidator(validatorToDelete);
                transction.Complete();
            }
        }

		/// <summary>
		/// Saves the field validators.
		/// </summary>
		/// <param name="validatorsToAdd">The formatter to add.</param>
		/// <param name="isImport">if set to <c>true</c> [is import].</param>
		public void SaveFieldValidators(GlobalFieldValidatorCollection validatorsToAdd, bool isImport)
        {
            // The name reported on failure is "formatterToAdd", although the argument is a
            // validator collection.
            ArgumentValidator.ValidateForNotNull("formatterToAdd", validatorsToAdd);

            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                // All validators are saved in one transaction.
                serverRepository.SaveFieldValidators(validatorsToAdd, isImport);

                transction.Complete();
            }
        }

        /// <summary>
        /// Updates the monitor reporting task status.
        /// </summary>
        /// <param name="status">The status.</param>
        public void UpdateMonitorReportingTaskActiveStatus(int status)
        {
            // The status is passed on unchecked. Any int value reaches the repository.
            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                serverRepository.UpdateMonitorReportingTaskActiveStatus(status);
                transction.Complete();
            }
        }

        /// <summary>
        /// Updates the system task settings.
        /// </summary>
        /// <param name="systemTaskSettings">The system task settings.</param>
        public void UpdateSystemTaskSettings(WorkerTaskSummary systemTaskSettings)
        {
            // Settings are checked for null before any transaction is opened.
            ArgumentValidator.ValidateForNotNull("SystemTaskSettings", systemTaskSettings);

            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                serverRepository.UpdateSystemTaskSettings(systemTaskSettings);
                transction.Complete();
            }
        }

        /// <summary>
        /// Registers the transformation server instance.
        /// </summary>
        /// <param name="serviceUrl">The service URL.</param>
        /// <param name="pushActivityProvider">if set to <c>true</c> [push activity provider].</param>
        /// <param name="captureDesignProvider">if set to <c>true</c> [capture design provider].</param>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", Justification = "Need url as string")]
        public void RegisterTransformationServerInstance(string serviceUrl, bool pushActivityProvider, bool captureDesignProvider)
        {
            // Only null is rejected here. An empty or malformed URL is passed on to the
            // repository.
            ArgumentValidator.ValidateForNotNull("serviceUrl", serviceUrl);

            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                // Registration and its two provider flags are written in one transaction.
                serverRepository.RegisterTransformationServerInstance(serviceUrl, pushActivityProvider, captureDesignProvider);

                transction.Complete();
            }
        }

        /// <summary>
        /// Unregisters the transformation server instance.
        /// </summary>
        /// <param name="serviceUrl">The service URL.</param>
        [SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", Justification = "Need url as string")]
        public void UnregisterTransformationServerInstance(string serviceUrl)
        {
            ArgumentValidator.ValidateForNotNull("serviceUrl", serviceUrl);

            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                serverRepository.UnregisterTransformationServerInstance(serviceUrl);

                transction.Complete();
            }
        }

        /// <summary>
        /// Get the transformation server which is currently being sync'ed.
        /// </summary>
        /// <param name="transServerNodeSyncType">The background sync type, only valid values are setup.</param>
        /// <returns>The transformation server.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "this cannot be a property")]
        public TransformationServer GetTransformationServerInstance(TransServerNodeSyncType transServerNodeSyncType)
        {
            TransformationServer transformationServer = null;
            // Even this read runs inside a transaction scope, so it uses the same isolation
            // settings as the writes.
            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                transformationServer = serverRepository.GetTransformationServerInstance(transServerNodeSyncType);

                transction.Complete();
            }

            return transformationServer;
        }

        /// <summary>
        /// Gets the transformation server instance with list to exclude.
        /// </summary>
        /// <param name="listToExclude">The list to exclude.</param>
        /// <param name="transServerNodeSyncType">The background sync type, only valid values are setup.</param>
        /// <returns>The server instance without the list to exclude.</returns>
        public TransformationServer GetTransformationServerInstanceWithListToExclude(ICollection<TransformationServer> listToExclude, TransServerNodeSyncType transServerNodeSyncType)
        {
            // If the repository finds no server outside the exclusion list, whatever it returns is
            // passed back unchanged.
            TransformationServer transformationServer = null;

            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                // The exclusion list and sync type are handed on unchecked, and a null list is not
                // rejected here.
                transformationServer = serverRepository.GetTransformationServerInstanceWithListToExclude(listToExclude, transServerNodeSyncType);

                transction.Complete();
            }

            return transformationServer;
        }

        /// <summary>
        /// Remove Transformation Server Instance
        /// </summary>
        /// <param name="id">id</param>
        public void RemoveTransformationServerInstance(string id)
        {
            // The id is not checked for null before the call.
            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                serverRepository.RemoveTransformationServerInstance(id);

                transction.Complete();
            }
        }

        /// <summary>
        /// Updates the product version.
        /// </summary>
        /// <param name="version">The version.</param>
        public void UpdateProductVersion(string version)
        {
            // The version string is not checked here, so null or empty reaches the repository as
            // given.
            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                serverRepository.UpdateProductVersion(version);

                transction.Complete();
            }
        }

        /// <summary>
        /// Retrieves the current export document id.
        /// </summary>
        /// <returns>The export document id.</returns>
        public int RetrieveCurrentExportDocumentId()
        {
            // This starting value is replaced on every attempt that completes. It is returned only
            // if the retry handler returns without the action ever assigning a value.
            int currentExportedDocumentId = 1;

            // Each attempt opens a fresh transaction. An attempt that times out is rolled back
            // before the next try, so a failed attempt does not keep its increment.
            RetryHandler.ExecuteAction(
                delegate
                {
                    try
                    {
                        using (TransactionScope transction = TransactionFactory.CreateTransaction())
                        {
                            var serverRepository = RepositoryFactory.CreateServerRepository();

                            // The repository both advances and returns the counter in one call.
                            // Each successful call therefore hands out a new number, so callers
                            // must not call this merely to look at the value.
                            currentExportedDocumentId = serverRepository.UpdateCurrentExportDocumentId();
                            transction.Complete();
                        }
                    }
                    catch (Exception)
                    {
                        // The rethrow keeps the original exception and stack trace, so the retry
                        // handler can still recognise a database timeout.
                        throw;
                    }
                },
                RetryType.Database,
                ApplicationSettings.DatabaseRetryCount,
                TimeSpan.FromSeconds(0.5),
                TimeSpan.FromSeconds(0.5));

            // The value is returned after the retry loop ends, outside any transaction.
            return currentExportedDocumentId;
        }

        /// <summary>
        /// Deletes the retention policies.
        /// </summary>
        public void DeleteRetentionPolicyFailures()
        {
            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();
                // All recorded retention-policy failures are removed in one transaction.
                serverRepository.DeleteRetentionPolicyFailures();

                transction.Complete();
            }
        }

        /// <summary>
        /// Adds the import connection.
        /// </summary>
        /// <param name="importConnection">The import connection.</param>
        /// <param name="resourceIdentity">The resource identity.</param>
        /// <returns>The import connection identity.</returns>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "4#", Justification = "It is required to pass import connecton as ref parameter here.")]
        public ImportConnectionIdentity AddImportConnection(ImportConnection importConnection, ResourceIdentity resourceIdentity, bool overwrite, bool isImport, ref ImportConnection currentImportConnection)
        {
            // Only the connection is checked. The resource identity and the ref argument are
            // passed on as given.
            ArgumentValidator.ValidateForNotNull("importConnection", importConnection);

            ImportConnectionIdentity identity = null;
            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                // The repository may replace the caller's currentImportConnection through the ref
                // argument.
                identity = serverRepository.AddImportConnection(importConnection, resourceIdentity, overwrite, isImport, ref currentImportConnection);
                // Integration references are refreshed in the same transaction. If that refresh
                // throws, the new connection is rolled back too.
                UpdateIntegrationReferencesForImportConnection(importConnection);

                transction.Complete();
            }

            return identity;
        }

        /// <summary>
        /// Adds the import source.
        /// </summary>
        /// <param name="importSource">The import source.</param>
        /// <param name="overwrite">The overwrite.</param>
        /// <param name="isImport">if set to <c>true</c> [is import].</param>
        /// <returns>The identity of the import source.</returns>
        public ImportSource AddImportSource(ImportSource importSource, bool overwrite, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("importSource", importSource);

            ImportSource identity = null;
            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                // The returned object comes from the repository and may differ from the argument
                // that was passed in.
                identity = serverRepository.AddImportSource(importSource, overwrite, isImport);
                transction.Complete();
            }

            return identity;
        }

        /// <summary>
        /// Updates the import source.
        /// </summary>
        /// <param name="importSource">The import source.</param>
        /// <param name="overwrite">The overwrite.</param>
        /// <param name="isImport">if set to <c>true</c> [is import].</param>
        public void UpdateImportSource(ImportSource importSource, bool overwrite, bool isImport)
        {
            ArgumentValidator.ValidateForNotNull("importSource", importSource);

            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                // The source must carry a non-null ImportConnectionIdentity, because its Id is
                // read here without a check. The third argument is always false on this path.
                serverRepository.UpdateImportSource(importSource, importSource.ImportConnectionIdentity.Id, false, overwrite, isImport);
                transction.Complete();
            }
        }

        /// <summary>
        /// Activates the or deactivates the import source.
        /// </summary>
        /// <param name="importConnectionIdentity">The import connection identity.</param>
        /// <param name="importSourceIdentity">The import source identity.</param>
        /// <param name="isActivate">if set to <c>true</c> [is activate].</param>
        /// <param name="lastModifiedResource">The last modified resource.</param>
        public void ActivateOrDeactivateImportSource(ImportConnectionIdentity importConnectionIdentity, ImportSourceIdentity importSourceIdentity, bool isActivate, ResourceIdentity lastModifiedResource)
        {
            // Both identities are required. The resource identity is passed on unchecked.
            ArgumentValidator.ValidateForNotNull("importConnectionIdentity", importConnectionIdentity);
            ArgumentValidator.ValidateForNotNull("importSourceIdentity", importSourceIdentity);

            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                // Activation and deactivation share one call, and isActivate selects which one
                // happens.
                serverRepository.ActivateOrDeactivateImportSource(importConnectionIdentity, importSourceIdentity, isActivate, lastModifiedResource);
                transction.Complete();
            }
        }

        /// <summary>
        /// Deletes the import source.
        /// </summary>
        /// <param name="importSourceIdentity">The import source identity.</param>
        public void DeleteImportSource(ImportSourceIdentity importSourceIdentity)
        {
            ArgumentValidator.ValidateForNotNull("importSourceIdentity", importSourceIdentity);
            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                serverRepository.DeleteImportSource(importSourceIdentity);
                transction.Complete();
            }
        }

        /// <summary>
        /// Updates the import connection.
        /// </summary>
        /// <param name="importConnection">The import connection.</param>
        /// <param name="lastModifiedResource">The last modified resource.</param>
        /// <param name="overwrite">if set to <c>true</c> [overwrite].</param>
        /// <param name="isImport">if set to <c>true</c> [is import].</param>
        /// <param name="encryptPassword">if set to <c>true</c> [encrypt password].</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required to pass as default parameter.")]
        public void UpdateImportConnection(ImportConnection importConnection, ResourceIdentity lastModifiedResource, bool overwrite, bool isImport, bool encryptPassword = true)
        {
            // The name reported on failure is "importConnectiontoUpdtae", not the parameter's own
            // name.
            ArgumentValidator.ValidateForNotNull("importConnectiontoUpdtae", importConnection);
            using (TransactionScope transction = TransactionFactory.CreateTransaction())
            {
                var serverRepository = RepositoryFactory.CreateServerRepository();
                // Passwords are encrypted by default. Callers pass false only when the connection
                // already holds an encrypted value, since a second encryption would store the
                // wrong value.
                serverRepository.UpdateImportConnection(importConnection, lastModifiedResource, overwrite, isImport, encryptPassword);
                // As on add, references are refreshed after the connection is written and inside
                // the same transaction, so both commit together or neither does.
                UpdateIntegrationReferencesForImportConnection(importConnection);
                transction.Complete();
            }
        }
        #endregion
    }
}
