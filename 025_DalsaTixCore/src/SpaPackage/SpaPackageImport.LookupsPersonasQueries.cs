/*
 * Imports lookups, entity definitions, thread pools, tags, personas and queries from an SPA
 * package's exported XML, with one method for each artifact kind. Each method turns the exported
 * XML back into model objects with XmlConverter and keeps only items that CanImportItem allows for
 * the package data, child packages and import options. It checks for conflicts such as an existing
 * item or an unknown category, then saves through importExportHelper. A UserException for one item
 * becomes an error entry on the SpaPackageImportResult, and the loop moves on to the next item,
 * while other exception types propagate to the caller.
 */
namespace DalsaTix.Core.SpaPackage
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.Client;
    using DalsaTix.Core.ImportExport;
    using DalsaTix.Core.Integration;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Authentication;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Entities;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Lookups;
    using DalsaTix.Core.Model.Package;
    using DalsaTix.Core.Model.Personas;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Queries;
    using DalsaTix.Core.Model.Reports;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Scripting;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Model.Tags;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Core.Model.WorkQueueDefinitions;
    using DalsaTix.Core.Security;
    using DalsaTix.Core.Server;
    using DalsaTix.Scripting;


    public partial class SpaPackageImport 
    {
        /// <summary>
        /// Imports the lookups from the first exported item. The order of checks for each lookup
        /// is: a name clash with an existing lookup in the same category, then whether the lookup's
        /// category is already in the result's Categories list, then whether that category exists
        /// on the server, and finally the save.
        /// </summary>
        public void InternalImportLookups(ResourceIdentity resource, SpaExportedItemCollection exportedStaticDataLists, SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData, IList<SpaPackageImportExportData> childPackagesToImport)
        {
            // Only the result is validated up front, because the catch blocks below write error
            // entries into it.
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);
            // If the options or package data are null, or there is nothing exported, the method
            // returns with no effect; otherwise only exportedStaticDataLists[0] is read, so any
            // further items in the collection are ignored.
            if (importOptions != null && exportedStaticDataLists != null && exportedStaticDataLists.Count > 0 && spaPackageImportExportData != null)
            {
                // Both readers are created once per call and reused for every lookup in the loop.
                var categoryReader = new DalsaTix.Core.Categories.CategoryReader();
                var serverReader = new DalsaTix.Core.Server.ServerReader();
                foreach (Lookup l in (LookupCollection)XmlConverter.ConvertFromXml(exportedStaticDataLists[0].Xml, typeof(LookupCollection)))
                {
                    // Lookups that CanImportItem rejects are skipped with no entry in the result.
                    if (this.CanImportItem(l.Identity.Id, SpaPackageArtifactType.Lookup, spaPackageImportExportData, childPackagesToImport, importOptions))
                    {
                        string categoryId = l.CategoryIdentity.Id;

                        try
                        {
                            // The clash check takes both the identity and the category id, so the
                            // same lookup name is tested within the lookup's own category.
                            if (serverReader.DoesLookupNameAlreadyExist(l.Identity, categoryId))
                            {
                                throw ExceptionHandler.CreateUserException
                                (
                                    ErrorCode.LookupImportErrorExistingLookupName,
                                    null,
                                    l.Identity.Name
                                );
                            }

                            // If the category id already appears in the result's Categories list,
                            // the whole block is skipped, and the lookup is neither saved nor
                            // recorded as an error.
                            if (spaPackageImportResult.Categories.FindIndex(
                                delegate (SpaPackageItemImportError<CategoryIdentity> x)
                                {
                                    return x.Identity.Id == categoryId;
                                }) == -1)
                            {
                                CategoryIdentity categoryIdentity = new CategoryIdentity();
                                categoryIdentity.Id = categoryId;
                                // A category that exists in neither the package result nor the
                                // server makes the lookup fail with GenericImportFailure, which
                                // the catch below turns into an error entry.
                                if (!categoryReader.CheckCategoryIdExists(categoryIdentity))
                                {
                                    throw ExceptionHandler.CreateUserException
                                    (
                                        ErrorCode.GenericImportFailure,
                                        null
                                    );
                                }

                                // The overwrite flag comes from the import options; the save also
                                // receives the result so it can record what it did.
                                importExportHelper.SaveLookup(l, resource, importOptions.OverwriteNonVersionedItems, true, spaPackageImportResult);

                            }
                        }
                        catch (UserException ex)
                        {
                            // Each failed lookup gets exactly one error entry keyed by its
                            // identity, with the message chosen by the error code below.
                            SpaPackageItemImportError<LookupIdentity> error = new SpaPackageItemImportError<LookupIdentity>();
                            error.Identity = l.Identity;
                            if (ex.ErrorCode == ErrorCode.LookupImportErrorExistingLookupName)
                            {
                                error.Error = new ImportErrorsInfo();
                                // The error string is treated as a format pattern with the lookup
                                // name as its only argument.
                                error.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.LookupImportErrorExistingLookupName), l.Identity.Name));
                                spaPackageImportResult.Lookups.Add(error);
                            }
                            else if (ex.ErrorCode == ErrorCode.GenericImportFailure)
                            {
                                error.Error = new ImportErrorsInfo();
                                // For a missing category the entry holds a fixed message with no
                                // item name in it, formatted with no arguments.
                                error.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.WQImportErrorParentFolderNotEmpty)));
                                spaPackageImportResult.Lookups.Add(error);
                            }
                            else
                            {
                                error.Error = new ImportErrorsInfo();
                                // Any other user error keeps the exception's own message text.
                                error.Error.Errors.Add(ex.Message);
                                spaPackageImportResult.Lookups.Add(error);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the set of entity definitions to import and hands them to CreateOrModifyEntities
        /// in a single call, instead of saving each one here. Unlike the other methods, it does not
        /// validate spaPackageImportResult and does not call CanImportItem itself; both are passed
        /// on.
        /// </summary>
        public void InternalImportEntities(ResourceIdentity resource, SpaExportedItemCollection exportedEntityDefinitions, SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData, ImportExportPackageSummaryCollection<ProcessIdentity> processInAllPackages, IList<SpaPackageImportExportData> childPackagesToImport)
        {
            // The method does nothing when the options or package data are null or no definitions
            // were exported; only the first exported item is deserialized.
            if (importOptions != null && exportedEntityDefinitions != null && exportedEntityDefinitions.Count > 0 && spaPackageImportExportData != null)
            {
                // Entities listed in the package data whose IDs are not among
                // importOptions.Entities are excluded. This is a lazy LINQ query, so it is
                // evaluated again on every Any call below.
                var entitiesToExclude = spaPackageImportExportData.Entities.Where(x => !importOptions.Entities.Exists(y => y.Identity.ID == x.Identity.ID));
                SPPEntityDefinitionCollection source = (SPPEntityDefinitionCollection)XmlConverter.ConvertFromXml(exportedEntityDefinitions[0].Xml, typeof(SPPEntityDefinitionCollection));

                SPPEntityDefinitionCollection destination = new SPPEntityDefinitionCollection();
                foreach (var entity in source)
                {
                    // Definitions whose EntityType flag is true are always kept. For example, if
                    // the package lists entities A and B, the options select only A, and the
                    // source holds A, B and C, then B is dropped and the destination holds A and
                    // C. C stays because only entities listed in the package can be excluded.
                    if (entity.EntityType)
                    {
                        destination.Add(entity);
                    }
                    else if (!entitiesToExclude.Any(y => y.Identity.ID == entity.Identity.ID))
                    {
                        destination.Add(entity);
                    }
                }

                // When every definition is filtered out, CreateOrModifyEntities is not called at
                // all.
                if (destination.Count > 0)
                {
                    this.CreateOrModifyEntities(
                        destination,
                        resource,
                        processInAllPackages,
                        spaPackageImportResult,
                        spaPackageImportExportData,
                        childPackagesToImport,
                        importOptions);
                }
            }
        }

        /// <summary>
        /// Imports the thread pools from the first exported item, one at a time. A pool whose
        /// identity already exists is reported as an error, except for the ids checked below, which
        /// are saved without that check.
        /// </summary>
        public void InternalImportThreadPools(SpaExportedItemCollection exportedThreadPools, SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData, IList<SpaPackageImportExportData> childPackagesToImport)
        {
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);
            if (importOptions != null && exportedThreadPools != null && exportedThreadPools.Count > 0 && spaPackageImportExportData != null)
            {
                foreach (ThreadPool threadPool in (ThreadPoolCollection)XmlConverter.ConvertFromXml(exportedThreadPools[0].Xml, typeof(ThreadPoolCollection)))
                {
                    // Thread pool ids are numeric, so the id is turned into an invariant-culture
                    // string to match the string key that CanImportItem takes.
                    if (this.CanImportItem(Convert.ToString((threadPool.Identity.Id), CultureInfo.InvariantCulture), SpaPackageArtifactType.ThreadPool, spaPackageImportExportData, childPackagesToImport, importOptions))
                    {
                        // A new reader is created for each pool that passes the filter.
                        var threadPoolReader = new DalsaTix.Core.ThreadPools.ThreadPoolReader();
                        try
                        {
                            bool isPropertyThreadPool = false;
                            // Ids -1, 0 and 1 bypass the existence check, so these pools go
                            // straight to SaveThreadPool even when they are already present.
                            if (threadPool.Identity.Id == -1 || threadPool.Identity.Id == 0 || threadPool.Identity.Id == 1)
                            {
                                isPropertyThreadPool = true;
                            }
                            if (!isPropertyThreadPool && threadPoolReader.DoesThreadPoolExist(threadPool.Identity))
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.ThreadPoolImportErrorExistingPool, null, threadPool.Identity.Name);
                            }
                        
                            // Overwriting follows OverwriteNonVersionedItems. The result is passed
                            // so that the save can record its outcome.
                            importExportHelper.SaveThreadPool(threadPool, spaPackageImportResult, importOptions.OverwriteNonVersionedItems);
                        }
                        catch (UserException ex)
                        {
                            // There is one error entry per failed pool. Only the existing-pool
                            // code gets a name-formatted message; every other user error keeps the
                            // exception text.
                            SpaPackageItemImportError<ThreadPoolIdentity> error = new SpaPackageItemImportError<ThreadPoolIdentity>();
                            error.Identity = threadPool.Identity;
                            if (ex.ErrorCode == ErrorCode.ThreadPoolImportErrorExistingPool)
                            {
                                error.Error = new ImportErrorsInfo();
                                error.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ThreadPoolImportErrorExistingPool), threadPool.Identity.Name));
                                spaPackageImportResult.ThreadPools.Add(error);
                            }
                            else
                            {
                                error.Error = new ImportErrorsInfo();
                                error.Error.Errors.Add(ex.Message);
                                spaPackageImportResult.ThreadPools.Add(error);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the tags of every tagged item from the first exported item and returns the
        /// deserialized collection so the caller can use it to apply tags to imported items. It
        /// returns null when nothing was exported.
        /// </summary>
        public TaggedItemCollection InternalImportTags(
            SpaExportedItemCollection exportedTags,
            ResourceIdentity resource,
            SpaPackageImportResult spaPackageImportResult)
        {
            if (exportedTags != null && exportedTags.Count > 0)
            {
                TaggedItemCollection taggedItemCollection = (TaggedItemCollection)XmlConverter.ConvertFromXml(exportedTags[0].Xml, typeof(TaggedItemCollection));

                // The result's rollback log is handed to each SaveTag call by reference, so the
                // saves can record entries that allow the import to be rolled back.
                RollbackLog rollbackLog = spaPackageImportResult.RollbackLog;

                foreach (TaggedItem taggedItem in taggedItemCollection)
                {
                    // Each item's full Tags value is saved. No CanImportItem filter or error
                    // handling is applied here, so a failure in SaveTag propagates to the caller.
                    this.importExportHelper.SaveTag(taggedItem.Tags, resource, ref rollbackLog);
                }

                return taggedItemCollection;
            }

            return null;
        }

        /// <summary>
        /// Imports the personas from the first exported item, with the same order of checks as
        /// lookups: an existing persona, then the category already in the result's Categories list,
        /// then the category on the server, then the save.
        /// </summary>
        public void InternalImportPersonas(ResourceIdentity resource, SpaExportedItemCollection exportedPersonas, SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData, IList<SpaPackageImportExportData> childPackagesToImport)
        {
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);
            if ((importOptions != null) && (exportedPersonas != null) && (exportedPersonas.Count > 0) && (spaPackageImportExportData != null))
            {
                var categoryReader = new DalsaTix.Core.Categories.CategoryReader();
                var personaReader = new DalsaTix.Core.Personas.PersonaReader();
                // The persona type is fully qualified to bind to the model class in
                // DalsaTix.Core.Model.Personas.
                foreach (DalsaTix.Core.Model.Personas.Persona persona in (PersonaCollection)XmlConverter.ConvertFromXml(exportedPersonas[0].Xml, typeof(PersonaCollection)))
                {
                    if (this.CanImportItem(persona.Identity.Id, SpaPackageArtifactType.Persona, spaPackageImportExportData, childPackagesToImport, importOptions))
                    {
                        string categoryId = persona.Category.Id;

                        try
                        {
                            // Existence is tested on the persona identity alone, not on the name
                            // together with the category as it is for lookups.
                            if (personaReader.DoesPersonaExist(persona.Identity))
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.PersonaImportErrorExistingPersonaName, null, persona.Identity.Name);
                            }

                            // A category id already in the result's Categories list makes the
                            // persona be skipped silently, with no save and no error entry.
                            if (spaPackageImportResult.Categories.FindIndex(
                                delegate(SpaPackageItemImportError<CategoryIdentity> x)
                                    {
                                        return x.Identity.Id == categoryId;
                                    }) == -1)
                            {
                                CategoryIdentity categoryIdentity = new CategoryIdentity();
                                categoryIdentity.Id = categoryId;
                                if (!categoryReader.CheckCategoryIdExists(categoryIdentity))
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.GenericImportFailure, null);
                                }

                                // The overwrite behaviour follows OverwriteNonVersionedItems from
                                // the import options.
                                this.importExportHelper.SavePersona(persona, resource, spaPackageImportResult, importOptions.OverwriteNonVersionedItems);
                            }
                        }
                        catch (UserException ex)
                        {
                            // Error entries follow the same three-way split as lookups: an
                            // existing persona gets a message with its name, a missing category
                            // gets a fixed message, and anything else keeps the exception text.
                            SpaPackageItemImportError<PersonaIdentity> error = new SpaPackageItemImportError<PersonaIdentity>();
                            error.Identity = persona.Identity;
                            if (ex.ErrorCode == ErrorCode.PersonaImportErrorExistingPersonaName)
                            {
                                error.Error = new ImportErrorsInfo();
                                error.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.PersonaImportErrorExistingPersonaName), persona.Identity.Name));
                                spaPackageImportResult.Personas.Add(error);
                            }
                            else if (ex.ErrorCode == ErrorCode.GenericImportFailure)
                            {
                                error.Error = new ImportErrorsInfo();
                                error.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.WQImportErrorParentFolderNotEmpty)));
                                spaPackageImportResult.Personas.Add(error);
                            }
                            else
                            {
                                error.Error = new ImportErrorsInfo();
                                error.Error.Errors.Add(ex.Message);
                                spaPackageImportResult.Personas.Add(error);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Imports queries, where each exported item holds one serialized Query, unlike the other
        /// methods, which read a whole collection from the first item. Each query whose category is
        /// not in the result's Categories list is saved if its category exists, and it is then
        /// passed to GetWorkTypeUsedInQuery together with workQueueDefinitionIdentityCollection.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "importOptions", Justification = "Ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "Ok")]
        public void InternalImportQueries(ResourceIdentity resource, SpaExportedItemCollection exportedQueries, SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData, IList<SpaPackageImportExportData> childPackagesToImport, WorkQueueDefinitionIdentityCollection workQueueDefinitionIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);
            // The method does nothing when the options or package data are null or there are no
            // exported queries.
            if ((importOptions != null) && (exportedQueries != null) && (exportedQueries.Count > 0) && (spaPackageImportExportData != null))
            {
                var categoryReader = new DalsaTix.Core.Categories.CategoryReader();
                Query query = new Query();
                foreach (SpaExportedItem item in exportedQueries)
                {
                    // The query variable is replaced for every exported item, so the starting
                    // instance created above is never used to save anything.
                    query = (Query)XmlConverter.ConvertFromXml(item.Xml, typeof(Query));
                    if (this.CanImportItem(query.Identity.Id, SpaPackageArtifactType.Query, spaPackageImportExportData, childPackagesToImport, importOptions))
                    {
                        string categoryId = query.Category.Id;
                        // A query whose category is in the result's Categories list is skipped
                        // entirely, including the call to GetWorkTypeUsedInQuery.
                        if (spaPackageImportResult.Categories.FindIndex(
                            delegate(SpaPackageItemImportError<CategoryIdentity> x)
                                {
                                    return x.Identity.Id == categoryId;
                                }) == -1)
                        {
                            // The try covers only the category check and the save, so a
                            // UserException from either one becomes an error entry and the loop
                            // continues.
                            try
                            {
                                CategoryIdentity categoryIdentity = new CategoryIdentity();
                                categoryIdentity.Id = categoryId;
                                if (!categoryReader.CheckCategoryIdExists(categoryIdentity))
                                {
                                    throw ExceptionHandler.CreateUserException(ErrorCode.GenericImportFailure, null);
                                }

                                this.importExportHelper.SaveQuery(query, resource, spaPackageImportResult, importOptions.OverwriteNonVersionedItems);
                            }
                            catch (UserException ex)
                            {
                                SpaPackageItemImportError<QueryIdentity> error = new SpaPackageItemImportError<QueryIdentity>();
                                // The error entry gets a new QueryIdentity built from only the
                                // query's Id and Name, rather than the query's own identity
                                // object.
                                error.Identity = new QueryIdentity()
                                {
                                    Id = query.Identity.Id,
                                    Name = query.Identity.Name
                                };
                                // A missing category gives a fixed message, and any other user
                                // error keeps the exception text.
                                if (ex.ErrorCode == ErrorCode.GenericImportFailure)
                                {
                                    error.Error = new ImportErrorsInfo();
                                    error.Error.Errors.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.WQImportErrorParentFolderNotEmpty)));
                                    spaPackageImportResult.Queries.Add(error);
                                }
                                else
                                {
                                    error.Error = new ImportErrorsInfo();
                                    error.Error.Errors.Add(ex.Message);
                                    spaPackageImportResult.Queries.Add(error);
                                }
                            }

                            // This call sits outside the try, so it runs whether the save
                            // succeeded or failed, as long as the category was not already in the
                            // result's Categories list.
                            this.GetWorkTypeUsedInQuery(query, workQueueDefinitionIdentityCollection);
                        }
                    }
                }
            }
        }
    }
}
