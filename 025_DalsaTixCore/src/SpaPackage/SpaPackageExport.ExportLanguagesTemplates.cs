/*
 * Prepares the pieces of a package export around a shared SpaPackageImportExportData and
 * SpaPackageExportHelper. ExportLanguages builds one localisation identity per exported item and
 * language, records each one in the export data, and writes the server's strings for them into a
 * stream. ExportQueryPackage and ExportFormTemplates add summary entries for queries and form
 * templates whose Id is not listed yet, and return their stream unchanged. The two business rule
 * methods walk the validators of extraction groups and folder types, fetch each referenced rule
 * from the server once per call, and merge the rules into the helper's BusinessRules.
 */
using System.IO;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Server;
using DalsaTix.Core.Model.Entities;

namespace DalsaTix.Core.SpaPackage
{
    public partial class SpaPackageExport
    {
        /// <summary>
        /// Every owner is paired with every language in spaPackageImportExportData.Languages, so
        /// for example 2 forms and 3 languages give 6 form entries. Each hard-coded owner type
        /// below adds one entry per language. Each identity goes both into the local collection
        /// that is sent to the server and, wrapped in import options, into Localisations.
        /// Localisations is appended to without checking for existing entries. With an empty
        /// language list nothing is added, and a null helper leaves the request empty.
        /// </summary>
        public Stream ExportLanguages(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            // The export data must not be null because every loop reads its Languages and writes
            // its Localisations. The helper, by contrast, may be null.
            ArgumentValidator.ValidateForNotNull("spaPackageImportExportData", spaPackageImportExportData);
            // This collects every identity built below, and ServerReader.ExportLocalisationStrings
            // receives it at the end.
            LocalisationIdentityCollection localisationIdentityCollection = new LocalisationIdentityCollection();

            if (spaPackageExportHelper != null)
            {
                foreach (ExportedForm form in spaPackageExportHelper.Forms)
                {
                    foreach (Language language in spaPackageImportExportData.Languages)
                    {
                        LocalisationIdentity localisationIdentity = new LocalisationIdentity();
                        SpaPackageItemImportOptions<LocalisationIdentity> spaPackageItemImportOptions = new SpaPackageItemImportOptions<LocalisationIdentity>();
                        // Form entries carry both the form's Id and its Version.
                        localisationIdentity.Id = form.FormIdentity.Id;
                        localisationIdentity.Version = form.FormIdentity.Version;
                        localisationIdentity.OwnerType = OwnerType.Form;
                        localisationIdentity.Language = language.Name;

                        localisationIdentityCollection.Add(localisationIdentity);

                        spaPackageItemImportOptions.Identity = localisationIdentity;
                        spaPackageImportExportData.Localisations.Add(spaPackageItemImportOptions);
                    }
                }

                foreach (ExportedProcess process in spaPackageExportHelper.Processes)
                {
                    foreach (Language language in spaPackageImportExportData.Languages)
                    {
                        LocalisationIdentity localisationIdentity = new LocalisationIdentity();
                        SpaPackageItemImportOptions<LocalisationIdentity> spaPackageItemImportOptions = new SpaPackageItemImportOptions<LocalisationIdentity>();
                        // Process entries likewise take both Id and Version from the underlying
                        // Process.
                        localisationIdentity.Id = process.Process.Id;
                        localisationIdentity.Version = process.Process.Version;
                        localisationIdentity.OwnerType = OwnerType.Process;
                        localisationIdentity.Language = language.Name;

                        localisationIdentityCollection.Add(localisationIdentity);

                        spaPackageItemImportOptions.Identity = localisationIdentity;
                        spaPackageImportExportData.Localisations.Add(spaPackageItemImportOptions);
                    }
                }

                // Work type entries set only Id, OwnerType and Language, so Version keeps its
                // default value. The same applies to skins, the hard-coded owners, navigations and
                // entities.
                foreach (WorkQueueDefinition workTypDefinition in spaPackageExportHelper.WorkTypes)
                {
                    foreach (Language language in spaPackageImportExportData.Languages)
                    {
                        LocalisationIdentity localisationIdentity = new LocalisationIdentity();
                        SpaPackageItemImportOptions<LocalisationIdentity> spaPackageItemImportOptions = new SpaPackageItemImportOptions<LocalisationIdentity>();
                        localisationIdentity.Id = workTypDefinition.Identity.Id;
                        localisationIdentity.OwnerType = OwnerType.WorkType;
                        localisationIdentity.Language = language.Name;

                        localisationIdentityCollection.Add(localisationIdentity);

                        spaPackageItemImportOptions.Identity = localisationIdentity;
                        spaPackageImportExportData.Localisations.Add(spaPackageItemImportOptions);
                    }
                }

                // Skins are ExportedProcess items, but they are recorded with OwnerType.Skin under
                // the process Id.
                foreach (ExportedProcess skinsProcess in spaPackageExportHelper.Skins)
                {
                    foreach (Language language in spaPackageImportExportData.Languages)
                    {
                        LocalisationIdentity localisationIdentity = new LocalisationIdentity();
                        SpaPackageItemImportOptions<LocalisationIdentity> spaPackageItemImportOptions = new SpaPackageItemImportOptions<LocalisationIdentity>();
                        localisationIdentity.Id = skinsProcess.Process.Id;
                        localisationIdentity.OwnerType = OwnerType.Skin;
                        localisationIdentity.Language = language.Name;

                        localisationIdentityCollection.Add(localisationIdentity);

                        spaPackageItemImportOptions.Identity = localisationIdentity;
                        spaPackageImportExportData.Localisations.Add(spaPackageItemImportOptions);
                    }
                }                

                // The settings-style owners do not depend on any helper collection. They are added
                // for each language whenever the helper is non-null, even if the helper holds no
                // items at all.
                foreach (Language language in spaPackageImportExportData.Languages)
                {
                    LocalisationIdentity localisationIdentity = new LocalisationIdentity();
                    SpaPackageItemImportOptions<LocalisationIdentity> spaPackageItemImportOptions = new SpaPackageItemImportOptions<LocalisationIdentity>();
                    localisationIdentity.Id = "7EEB1BCB082E4BBE87447679A4106897";
                    localisationIdentity.OwnerType = OwnerType.SkinSettings;
                    localisationIdentity.Language = language.Name;

                    localisationIdentityCollection.Add(localisationIdentity);

                    spaPackageItemImportOptions.Identity = localisationIdentity;
                    spaPackageImportExportData.Localisations.Add(spaPackageItemImportOptions);
                }

                foreach (Language language in spaPackageImportExportData.Languages)
                {
                    LocalisationIdentity localisationIdentity = new LocalisationIdentity();
                    SpaPackageItemImportOptions<LocalisationIdentity> spaPackageItemImportOptions = new SpaPackageItemImportOptions<LocalisationIdentity>();
                    localisationIdentity.Id = "A85C727BA2D84AD297F4CF2C5978143D";
                    localisationIdentity.OwnerType = OwnerType.RobotSettings;
                    localisationIdentity.Language = language.Name;

                    localisationIdentityCollection.Add(localisationIdentity);

                    spaPackageItemImportOptions.Identity = localisationIdentity;
                    spaPackageImportExportData.Localisations.Add(spaPackageItemImportOptions);
                }

                foreach (Language language in spaPackageImportExportData.Languages)
                {
                    LocalisationIdentity localisationIdentity = new LocalisationIdentity();
                    SpaPackageItemImportOptions<LocalisationIdentity> spaPackageItemImportOptions = new SpaPackageItemImportOptions<LocalisationIdentity>();
                    localisationIdentity.Id = "CA5133D56D1D47CCC68F358816398AA4";
                    localisationIdentity.OwnerType = OwnerType.SpaImportRobotSettings;
                    localisationIdentity.Language = language.Name;

                    localisationIdentityCollection.Add(localisationIdentity);

                    spaPackageItemImportOptions.Identity = localisationIdentity;
                    spaPackageImportExportData.Localisations.Add(spaPackageItemImportOptions);
                }

                foreach (Language language in spaPackageImportExportData.Languages)
                {
                    LocalisationIdentity localisationIdentity = new LocalisationIdentity();
                    SpaPackageItemImportOptions<LocalisationIdentity> spaPackageItemImportOptions = new SpaPackageItemImportOptions<LocalisationIdentity>();
                    localisationIdentity.Id = "04B74A1314E243AFB80070C9F5ECA43C";
                    localisationIdentity.OwnerType = OwnerType.System;
                    localisationIdentity.Language = language.Name;

                    localisationIdentityCollection.Add(localisationIdentity);

                    spaPackageItemImportOptions.Identity = localisationIdentity;
                    spaPackageImportExportData.Localisations.Add(spaPackageItemImportOptions);
                }

                foreach (Language language in spaPackageImportExportData.Languages)
                {
                    LocalisationIdentity localisationIdentity = new LocalisationIdentity();
                    SpaPackageItemImportOptions<LocalisationIdentity> spaPackageItemImportOptions = new SpaPackageItemImportOptions<LocalisationIdentity>();
                    localisationIdentity.Id = "BF6F07856D1D47CCC68F35901162EAD1";
                    localisationIdentity.OwnerType = OwnerType.MailConnection;
                    localisationIdentity.Language = language.Name;

                    localisationIdentityCollection.Add(localisationIdentity);

                    spaPackageItemImportOptions.Identity = localisationIdentity;
                    spaPackageImportExportData.Localisations.Add(spaPackageItemImportOptions);
                }

                foreach (NavigationMenu navigation in spaPackageExportHelper.Navigations)
                {
                    foreach (Language language in spaPackageImportExportData.Languages)
                    {
                        LocalisationIdentity localisationIdentity = new LocalisationIdentity();
                        SpaPackageItemImportOptions<LocalisationIdentity> spaPackageItemImportOptions = new SpaPackageItemImportOptions<LocalisationIdentity>();
                        localisationIdentity.Id = navigation.Identity.Id;
                        localisationIdentity.OwnerType = OwnerType.Navigation;
                        localisationIdentity.Language = language.Name;

                        localisationIdentityCollection.Add(localisationIdentity);

                        spaPackageItemImportOptions.Identity = localisationIdentity;
                        spaPackageImportExportData.Localisations.Add(spaPackageItemImportOptions);
                    }
                }

                foreach (SPPEntityDefinition entity in spaPackageExportHelper.Entities)
                {
                    foreach (Language language in spaPackageImportExportData.Languages)
                    {
                        LocalisationIdentity localisationIdentity = new LocalisationIdentity();
                        SpaPackageItemImportOptions<LocalisationIdentity> spaPackageItemImportOptions = new SpaPackageItemImportOptions<LocalisationIdentity>();
                        // Entity identities read the Id from Identity.ID.
                        localisationIdentity.Id = entity.Identity.ID;
                        localisationIdentity.OwnerType = OwnerType.Entity;
                        localisationIdentity.Language = language.Name;

                        localisationIdentityCollection.Add(localisationIdentity);

                        spaPackageItemImportOptions.Identity = localisationIdentity;
                        spaPackageImportExportData.Localisations.Add(spaPackageItemImportOptions);
                    }
                }

            }

            // The strings are fetched for the whole collection at once, and then
            // GetLocalisationStringsPackage packages them using memoryStream. The caller receives
            // whichever stream that call returns.
            ServerReader serverReader = new ServerReader();
            ExportedLocalisationStringsCollection localisationStrings = serverReader.ExportLocalisationStrings(localisationIdentityCollection);
            return serverReader.GetLocalisationStringsPackage(localisationStrings, memoryStream);
        }

        /// <summary>
        /// Only spaPackageImportExportData.Queries is changed, and streamData is returned as given.
        /// Nothing is added when either argument is null or the helper holds no queries.
        /// </summary>
        public Stream ExportQueryPackage(Stream streamData, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageImportExportData != null && spaPackageExportHelper != null && spaPackageExportHelper.Queries.Count > 0)
            {
                foreach (Query query in spaPackageExportHelper.Queries)
                {
                    // Entries are skipped if their Id is already in Queries, whether it was there
                    // before the call or was added earlier in this loop. Two helper queries with
                    // the same Id therefore produce one summary.
                    if (spaPackageImportExportData.Queries.Find(x => x.Identity.Identity.Id == query.Identity.Id) == null)
                    {
                        ImportExportPackageSummary<QueryInfo> queryInfoSummary = new ImportExportPackageSummary<QueryInfo>();
                        // This writes Identity and QueryType onto the query's own QueryInfo
                        // object, so the summary's Identity carries them. The helper's query
                        // therefore keeps these values after the call.
                        query.QueryInfo.Identity = query.Identity;
                        query.QueryInfo.QueryType = query.QueryType;
                        queryInfoSummary.Identity = query.QueryInfo;
                        queryInfoSummary.LastModified = query.LastModifiedDate;
                        queryInfoSummary.LastModifiedBy = query.LastModifiedBy;
                        spaPackageImportExportData.Queries.Add(queryInfoSummary);
                    }
                }
            }
            return streamData;
        }

        /// <summary>
        /// The method works in two passes. It first adds a summary for each template Id not yet
        /// listed and gathers the Ids. It then fetches those templates through FormReader and
        /// copies their last-modified data onto the matching summaries. streamData is returned
        /// unchanged.
        /// </summary>
        public Stream ExportFormTemplates(Stream streamData, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageImportExportData != null && spaPackageExportHelper != null && spaPackageExportHelper.FormTemplates.Count > 0)
            {
                FormReader formReader = new FormReader();
                StringCollection exportedFormTemplatesIds = new StringCollection();

                foreach (ExportedForm exportedFormTemplate in spaPackageExportHelper.FormTemplates)
                {
                    // The Id is gathered even when a summary for it already exists. As a result,
                    // summaries that were present before the call also get their last-modified
                    // data refreshed in the second pass.
                    exportedFormTemplatesIds.AddUniqueString(exportedFormTemplate.FormIdentity.Id);

                    // New summaries copy Id, Name and Version into a fresh FormTemplateIdentity,
                    // rather than reusing the exported form's identity object.
                    if (spaPackageImportExportData.FormTemplates.Find(x => x.Identity.Id == exportedFormTemplate.FormIdentity.Id) == null)
                    {
                        ImportExportPackageSummary<FormTemplateIdentity> formTemplateIdentitySummary = new ImportExportPackageSummary<FormTemplateIdentity>();
                        formTemplateIdentitySummary.Identity = new FormTemplateIdentity();
                        formTemplateIdentitySummary.Identity.Id = exportedFormTemplate.FormIdentity.Id;
                        formTemplateIdentitySummary.Identity.Name = exportedFormTemplate.FormIdentity.Name;
                        formTemplateIdentitySummary.Identity.Version = exportedFormTemplate.FormIdentity.Version;
                        spaPackageImportExportData.FormTemplates.Add(formTemplateIdentitySummary);
                    }
                }

                // A null or empty result skips the second pass, which leaves LastModified and
                // LastModifiedBy at their defaults.
                FormTemplateCollection allFormTemplates = formReader.GetFormTemplatesByIdentities(exportedFormTemplatesIds);

                if (allFormTemplates != null && allFormTemplates.Count > 0)
                {
                    // This loop covers every summary in FormTemplates, not only the ones added
                    // above. A summary whose Id was not fetched is left as it is.
                    foreach (ImportExportPackageSummary<FormTemplateIdentity> formTemplateIdentitySummary in spaPackageImportExportData.FormTemplates)
                    {
                        FormTemplate formTemplate = allFormTemplates.FirstOrDefault(x => x.Identity.Id == formTemplateIdentitySummary.Identity.Id);
                        if (formTemplate == null)
                        {
                            continue;
                        }
                        
                        formTemplateIdentitySummary.LastModified = formTemplate.LastModifiedDate;
                        // The modifier is copied into a new ResourceIdentity that holds only Id
                        // and Name, with AutomaticallyPopulate turned off.
                        formTemplateIdentitySummary.LastModifiedBy = new Model.Resources.ResourceIdentity() { Id = formTemplate.LastModifiedBy.Id,  AutomaticallyPopulate = false, Name = formTemplate.LastModifiedBy.Name };
                    }
                }
            }

            return streamData;
        }

        /// <summary>
        /// For each document type in each extraction group, the method gathers the business rules
        /// referenced by its field validators and its document validators. Each rule Id is fetched
        /// from the server at most once per call, and the result is merged into the helper's
        /// BusinessRules. A null helper or no extraction groups does nothing.
        /// </summary>
        public void GetDocumentGroupBusinessRules(SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null && spaPackageExportHelper.ExtractionGroups.Count > 0)
            {
                ServerReader serverReader = new ServerReader();
                BusinessRuleCollection exportableBusinessRules = new BusinessRuleCollection();

                foreach (DocumentGroup documentGroup in spaPackageExportHelper.ExtractionGroups)
                {
                    foreach (DocumentType documentType in documentGroup.DocumentTypes)
                    {
                        // The foreach casts each filtered validator to BusinessRuleFieldValidator.
                        // It therefore relies on every validator whose type is BusinessRule being
                        // of that class, because any other class throws InvalidCastException.
                        foreach (BusinessRuleFieldValidator fieldValidator in documentType.FieldValidators.FindAll(x => x.FieldValidatorType == FieldValidatorType.BusinessRule))
                        {
                            // The rule reference on the helper's own validator is set to Version 0
                            // before the lookup. Both the exported validator and the request sent
                            // to GetBusinessRule then carry version 0.
                            fieldValidator.BusinessRule.Version = 0;

                            // The duplicate check comes before the fetch, so a rule that several
                            // validators share is read from the server only once.
                            if (exportableBusinessRules.FindBusinessRule(fieldValidator.BusinessRule.Id) == null)
                            {
                                BusinessRule businessRule = serverReader.GetBusinessRule(fieldValidator.BusinessRule);
                                exportableBusinessRules.Add(businessRule);
                            }
                        }

                        // Document-level validators are only examined when the document type has a
                        // DocumentTypeValidator.
                        if (documentType.DocumentTypeValidator != null)
                        {
                            // Filtering on the runtime type means the foreach cast matches every
                            // item it receives.
                            foreach (BusinessRuleDocumentValidator documentValidator in documentType.DocumentTypeValidator.DocumentValidators.FindAll(x => x is BusinessRuleDocumentValidator))
                            {
                                documentValidator.BusinessRule.Version = 0;

                                if (exportableBusinessRules.FindBusinessRule(documentValidator.BusinessRule.Id) == null)
                                {
                                    BusinessRule businessRule = serverReader.GetBusinessRule(documentValidator.BusinessRule);
                                    exportableBusinessRules.Add(businessRule);
                                }
                            }
                        }
                    }
                }

                if (exportableBusinessRules.Count > 0)
                {
                    // AddUniqueRange merges these rules into BusinessRules, which may already hold
                    // rules gathered by other calls.
                    spaPackageExportHelper.BusinessRules.AddUniqueRange(exportableBusinessRules);
                }
            }
        }

        /// <summary>
        /// The method collects business rules from the top-level folder types and their direct
        /// children, through both field validators and folder validators. It zeroes each referenced
        /// rule's Version as the document group method does, and then merges the rules into the
        /// helper's BusinessRules.
        /// </summary>
        public void GetFolderTypesBusinessRules(SpaPackageExportHelper spaPackageExportHelper)
        {
            if (spaPackageExportHelper != null && spaPackageExportHelper.FolderTypes.Count > 0)
            {
                ServerReader serverReader = new ServerReader();
                BusinessRuleCollection exportableBusinessRules = new BusinessRuleCollection();
                FolderTypeCollection folderTypeCollection = new FolderTypeCollection();

                // The top-level types go in first. Children are then added one level deep only, so
                // grandchildren are included only if they also appear at top level. The unique
                // adds keep a child that is also listed at top level from appearing twice.
                folderTypeCollection.AddUniqueRange(spaPackageExportHelper.FolderTypes);
                foreach (FolderType folderType in spaPackageExportHelper.FolderTypes)
                {
                    if (folderType.ChildFolderTypes.Count > 0)
                    {
                        foreach (FolderType childFolderType in folderType.ChildFolderTypes)
                        {
                            folderTypeCollection.AddUniqueFolderType(childFolderType);
                        }
                    }
                }

                foreach (FolderType folderType in folderTypeCollection)
                {
                    foreach (BusinessRuleFieldValidator fieldValidator in folderType.FieldValidators.FindAll(x => x.FieldValidatorType == FieldValidatorType.BusinessRule))
                    {
                        fieldValidator.BusinessRule.Version = 0;

                        // Field-validator rules are fetched before the duplicate check, so a
                        // shared rule is read once per validator. The check then compares the
                        // returned rule's Identity.Id, and a null result is dropped.
                        BusinessRule businessRule = serverReader.GetBusinessRule(fieldValidator.BusinessRule);

                        if (businessRule != null && exportableBusinessRules.FindBusinessRule(businessRule.Identity.Id) == null)
                        {
                            exportableBusinessRules.Add(businessRule);
                        }
                    }

                    // Folder validators are filtered by FolderValidatorType before the foreach
                    // cast to BusinessRuleFolderValidator.
                    foreach (BusinessRuleFolderValidator folderValidator in folderType.FolderValidatorCollection.FindAll(x => x.FolderValidatorType == FolderValidatorType.BusinessRule))
                    {
                        folderValidator.BusinessRule.Version = 0;

                        // This check works like the document group method: it checks the
                        // referenced Id first, so each folder-validator rule is fetched only if it
                        // has not been collected yet.
                        if (exportableBusinessRules.FindBusinessRule(folderValidator.BusinessRule.Id) == null)
                        {
                            BusinessRule businessRule = serverReader.GetBusinessRule(folderValidator.BusinessRule);
                            exportableBusinessRules.Add(businessRule);
                        }
                    }
                }

                if (exportableBusinessRules.Count > 0)
                {
                    // The merge happens only when at least one rule was found. Otherwise the
                    // helper's BusinessRules is left untouched.
                    spaPackageExportHelper.BusinessRules.AddUniqueRange(exportableBusinessRules);
                }
            }
        }
    }
}
