/*
 * Compares the items listed in an import or export package (the left side) with the items the
 * readers return for the same ids (the right side). It does this separately for global variables,
 * forms, form templates, formatters and events. Each method collects the left ids, fetches the
 * matching right items in one reader call, and adds one comparison entry per left item to the
 * matching list of the summary passed in. Each entry starts as MissingInRight and becomes
 * ModifiedInRight or Same when an item with the same id is found. Dates are trimmed to whole
 * milliseconds by BuildDate before they are compared, and the trimmed dates are written back into
 * both the left and right objects.
 */
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.BusinessEvents;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Documents;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Resource;
using DalsaTix.Core.Security;
using DalsaTix.Core.Server;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Variables;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using System.ServiceModel.Activation;
using System.ServiceModel;
using GlobalVariable = DalsaTix.Core.Model.Variables;

namespace DalsaTix.Core.Services {
    /// <summary>
    /// PackageService
    /// </summary>
    public partial class PackageService : DefaultServiceBehavior, IPackageService {


        #region Private Method

        /// <summary>
        /// Handles two left lists: GlobalVariablesCollection carries full session variables and
        /// GlobalVariables carries identities only. Their ids are merged into one lookup, so a
        /// single reader call serves both loops. Entries from GlobalVariablesCollection are added
        /// first, and an identity-only entry is then skipped if an entry with its id is already in
        /// the summary. The summary's GlobalVariablesCollection must already exist, because entries
        /// are added to it without a null check.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Needed")]
        private void PopulateSystemComparisonGlobalVariables(SpaPackageImportExportData leftSpaPackageImportExportData, SpaPackageComparisonSummary comparisonSummary)
        {
            // && binds tighter than ||, so the block runs when either list is non-null and
            // non-empty.
            if (leftSpaPackageImportExportData.GlobalVariables != null && leftSpaPackageImportExportData.GlobalVariables.Count > 0 ||
                leftSpaPackageImportExportData.GlobalVariablesCollection != null && leftSpaPackageImportExportData.GlobalVariablesCollection.Count > 0)
            {
                // Ids from both lists go into one request, full variables first; an id present in
                // both lists is sent twice.
                StringCollection items = new StringCollection();
                if (leftSpaPackageImportExportData.GlobalVariablesCollection != null)
                    items.AddRange(leftSpaPackageImportExportData.GlobalVariablesCollection.Select(i => i.Identity.Identity.Id));
                if (leftSpaPackageImportExportData.GlobalVariables != null)
                    items.AddRange(leftSpaPackageImportExportData.GlobalVariables.Select(i => i.Identity.Id));
                // Starts as an empty collection so the loops below still run and leave every entry
                // as MissingInRight when no lookup is made.
                SessionVariableCollection globalvariablesOnRightPackage = new SessionVariableCollection();
                if (items.Count > 0)
                {
                    VariableReader variableReader = new VariableReader();
                    globalvariablesOnRightPackage = variableReader.GetSessionVariablesByIdentities(items);
                }

                // A null list is replaced by an empty sequence so this loop simply does nothing.
                foreach (ImportExportPackageSummary<SessionVariable> currentItem in leftSpaPackageImportExportData.GlobalVariablesCollection ?? Enumerable.Empty<ImportExportPackageSummary<SessionVariable>>())
                {
                    // LeftItemLastModifiedDate is copied before normalization, and DateTime is a
                    // value type, so the summary keeps the left date with its sub-millisecond
                    // ticks.
                    PackageComparisonSummary<SessionVariable> comparisonItem = new PackageComparisonSummary<SessionVariable>();
                    comparisonItem.LeftItem = currentItem.Identity;
                    comparisonItem.LeftItemLastModifiedDate = currentItem.LastModified;
                    // The default state holds whenever the right side returned nothing or has no
                    // item with this id.
                    comparisonItem.ItemState = PackageItemState.MissingInRight;

                    if (globalvariablesOnRightPackage != null && globalvariablesOnRightPackage.Count > 0)
                    {
                        // Matching is by Id alone; if the right collection holds several items
                        // with this id, only the first is used.
                        SessionVariable foundItemInRightPackage = globalvariablesOnRightPackage.FirstOrDefault(a => a.Identity.Id == currentItem.Identity.Identity.Id);
                        if (foundItemInRightPackage != null)
                        {
                            comparisonItem.RightItem = foundItemInRightPackage;
                            // This copy is also taken before BuildDate runs, so the summary shows
                            // the untrimmed right date while the comparison below uses the trimmed
                            // one.
                            comparisonItem.RightItemLastModifiedDate = foundItemInRightPackage.LastModifiedDateTime;

                            // Both sides are trimmed to whole milliseconds and the trimmed value
                            // is stored back into the left summary item and the fetched right
                            // item. For example, 10:00:00 plus 1,234,567 ticks and 10:00:00 plus
                            // 1,230,000 ticks both become 10:00:00.123, so the item counts as
                            // Same.
                            currentItem.LastModified = BuildDate(currentItem.LastModified);
                            foundItemInRightPackage.LastModifiedDateTime = BuildDate(foundItemInRightPackage.LastModifiedDateTime);

                            // Only the modification dates decide the state; the variables' other
                            // properties are not compared.
                            if (currentItem.LastModified != foundItemInRightPackage.LastModifiedDateTime)
                                comparisonItem.ItemState = PackageItemState.ModifiedInRight;
                            else
                                comparisonItem.ItemState = PackageItemState.Same;
                        }
                    }
                    comparisonSummary.GlobalVariablesCollection.Add(comparisonItem);
                }

                // Identity-only entries get a new SessionVariable wrapped around the identity, so
                // both lists produce the same kind of comparison entry.
                foreach (ImportExportPackageSummary<SessionVariableIdentity> currentItem in leftSpaPackageImportExportData.GlobalVariables ?? Enumerable.Empty<ImportExportPackageSummary<SessionVariableIdentity>>())
                {
                    PackageComparisonSummary<SessionVariable> comparisonItem = new PackageComparisonSummary<SessionVariable>();
                    comparisonItem.LeftItem = new SessionVariable();
                    comparisonItem.LeftItem.Identity = currentItem.Identity;
                    comparisonItem.LeftItemLastModifiedDate = currentItem.LastModified;
                    comparisonItem.ItemState = PackageItemState.MissingInRight;

                    if (globalvariablesOnRightPackage != null && globalvariablesOnRightPackage.Count > 0)
                    {
                        // Same id lookup as the first loop, but against the identity directly
                        // rather than through a nested identity.
                        SessionVariable foundItemInRightPackage = globalvariablesOnRightPackage.FirstOrDefault(a => a.Identity.Id == currentItem.Identity.Id);
                        if (foundItemInRightPackage != null)
                        {
                            comparisonItem.RightItem = foundItemInRightPackage;
                            comparisonItem.RightItemLastModifiedDate = foundItemInRightPackage.LastModifiedDateTime;

                            currentItem.LastModified = BuildDate(currentItem.LastModified);
                            foundItemInRightPackage.LastModifiedDateTime = BuildDate(foundItemInRightPackage.LastModifiedDateTime);

                            if (currentItem.LastModified != foundItemInRightPackage.LastModifiedDateTime)
                                comparisonItem.ItemState = PackageItemState.ModifiedInRight;
                            else
                                comparisonItem.ItemState = PackageItemState.Same;
                        }
                    }
                    // Skips an id already added by the first loop or by an earlier entry of this
                    // loop, so each identity-only id is reported once and a full variable takes
                    // precedence over its identity-only entry.
                    if (comparisonSummary.GlobalVariablesCollection.Find(x => x.LeftItem.Identity.Id == comparisonItem.LeftItem.Identity.Id) == null)
                        comparisonSummary.GlobalVariablesCollection.Add(comparisonItem);
                }

            }
        }

        /// <summary>
        /// Compares forms by id and also by version. Each entry records who last modified the item
        /// on each side, along with the dates. Entries are appended to the summary's Forms list,
        /// which must already exist.
        /// </summary>
        private void PopulateSystemComparisonForms(SpaPackageImportExportData leftSpaPackageImportExportData, SpaPackageComparisonSummary comparisonSummary)
        {
            if (leftSpaPackageImportExportData.Forms != null && leftSpaPackageImportExportData.Forms.Count > 0)
            {
                StringCollection items = new StringCollection();
                // Each form summary must have a non-null Identity, because its Id is read here
                // without a check.
                items.AddRange(leftSpaPackageImportExportData.Forms.Select(i => i.Identity.Id));
                FormReader formReader = new FormReader();
                // Empty by default, so every form stays MissingInRight if no lookup is made.
                FormCollection formsOnRightPackage = new FormCollection();
                if (items.Count > 0)
                {
                    formsOnRightPackage = formReader.GetFormsByIdentities(items);
                }

                foreach (ImportExportPackageSummary<FormIdentity> currentItem in leftSpaPackageImportExportData.Forms)
                {
                    PackageComparisonSummary<FormIdentity> comparisonItem = new PackageComparisonSummary<FormIdentity>();
                    comparisonItem.LeftItem = currentItem.Identity;
                    comparisonItem.LeftItemLastModifiedDate = currentItem.LastModified;
                    comparisonItem.LeftItemLastModifiedResource = currentItem.LastModifiedBy;

                    comparisonItem.ItemState = PackageItemState.MissingInRight;

                    if (formsOnRightPackage != null && formsOnRightPackage.Count > 0)
                    {
                        // The right form is matched through its FormIdentity, and the first form
                        // with the same Id wins.
                        Form foundItemInRightPackage = formsOnRightPackage.FirstOrDefault(a => a.FormIdentity.Id == currentItem.Identity.Id);
                        if (foundItemInRightPackage != null)
                        {
                            comparisonItem.RightItem = foundItemInRightPackage.FormIdentity;
                            comparisonItem.RightItemLastModifiedDate = foundItemInRightPackage.LastModifiedDateTime;
                            // The right-side form stores its last modifier as separate id and name
                            // fields, so they are joined into a ResourceIdentity here to match the
                            // left side's LastModifiedBy.
                            comparisonItem.RightItemLastModifiedResource = new ResourceIdentity() { Id = foundItemInRightPackage.LastModifiedByUser, Name = foundItemInRightPackage.LastModifiedByUserName };

                            // Normalization happens after RightItemLastModifiedDate was copied, so
                            // the summary keeps the untrimmed date while the fetched form now
                            // holds the trimmed one.
                            foundItemInRightPackage.LastModifiedDateTime = BuildDate(foundItemInRightPackage.LastModifiedDateTime);
                            currentItem.LastModified = BuildDate(currentItem.LastModified);

                            // Either check alone marks the form as modified. For example, version
                            // 3 on the left and version 4 on the right gives ModifiedInRight even
                            // when the two dates trim to the same millisecond.
                            if (currentItem.Identity.Version != foundItemInRightPackage.FormIdentity.Version || currentItem.LastModified != foundItemInRightPackage.LastModifiedDateTime)

                                comparisonItem.ItemState = PackageItemState.ModifiedInRight;
                            else
                                comparisonItem.ItemState = PackageItemState.Same;
                        }
                    }
                    comparisonSummary.Forms.Add(comparisonItem);
                }
            }
        }

        /// <summary>
        /// Compares form templates by id, version and trimmed modification date, in the same way as
        /// forms. Entries are appended to the summary's FormTemplates list.
        /// </summary>
        private void PopulateSystemComparisonFormTemplates(SpaPackageImportExportData leftSpaPackageImportExportData, SpaPackageComparisonSummary comparisonSummary)
        {
            if (leftSpaPackageImportExportData.FormTemplates != null && leftSpaPackageImportExportData.FormTemplates.Count > 0)
            {
                StringCollection items = new StringCollection();
                items.AddRange(leftSpaPackageImportExportData.FormTemplates.Select(i => i.Identity.Id));
                FormReader formReader = new FormReader();
                // With this default, templates stay MissingInRight when no lookup runs.
                FormTemplateCollection formTemplatesOnRightPackage = new FormTemplateCollection();
                if (items.Count > 0)
                {
                    formTemplatesOnRightPackage = formReader.GetFormTemplatesByIdentities(items);
                }

                foreach (ImportExportPackageSummary<FormTemplateIdentity> currentItem in leftSpaPackageImportExportData.FormTemplates)
                {
                    PackageComparisonSummary<FormTemplateIdentity> comparisonItem = new PackageComparisonSummary<FormTemplateIdentity>();
                    comparisonItem.LeftItem = currentItem.Identity;
                    comparisonItem.LeftItemLastModifiedDate = currentItem.LastModified;
                    comparisonItem.LeftItemLastModifiedResource = currentItem.LastModifiedBy;
                    comparisonItem.ItemState = PackageItemState.MissingInRight;

                    if (formTemplatesOnRightPackage != null && formTemplatesOnRightPackage.Count > 0)
                    {
                        // Only the first template with a matching Id is used.
                        FormTemplate foundItemInRightPackage = formTemplatesOnRightPackage.FirstOrDefault(a => a.Identity.Id == currentItem.Identity.Id);
                        if (foundItemInRightPackage != null)
                        {
                            comparisonItem.RightItem = foundItemInRightPackage.Identity;
                            comparisonItem.RightItemLastModifiedDate = foundItemInRightPackage.LastModifiedDate;
                            // The matched template's LastModifiedBy is read without a null check,
                            // so it must be set for every template the reader returns. Its Id and
                            // Name are copied into a new ResourceIdentity.
                            comparisonItem.RightItemLastModifiedResource = new ResourceIdentity() { Id = foundItemInRightPackage.LastModifiedBy.Id, Name = foundItemInRightPackage.LastModifiedBy.Name };

                            // Trimmed after the untrimmed right date was stored in the summary;
                            // the trimmed value replaces the template's own LastModifiedDate.
                            foundItemInRightPackage.LastModifiedDate = BuildDate(foundItemInRightPackage.LastModifiedDate);
                            currentItem.LastModified = BuildDate(currentItem.LastModified);
                            // A version difference alone is enough for ModifiedInRight; Same
                            // requires both equal versions and equal trimmed dates.
                            if (currentItem.Identity.Version != foundItemInRightPackage.Identity.Version || currentItem.LastModified != foundItemInRightPackage.LastModifiedDate)
                                comparisonItem.ItemState = PackageItemState.ModifiedInRight;
                            else
                                comparisonItem.ItemState = PackageItemState.Same;
                        }
                    }
                    comparisonSummary.FormTemplates.Add(comparisonItem);
                }
            }
        }

        /// <summary>
        /// PopulateSystemComparisonFormatters
        /// </summary>
        [
            SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails",
                Justification = "ok for now"),
        ]
        private void PopulateSystemComparisonFormatters(
            SpaPackageImportExportData leftSpaPackageImportExportData,
            SpaPackageComparisonSummary comparisonSummary, bool isCompare)
        {
            // A null or empty Formatters list leaves the summary's Formatters list untouched.
            if (null != leftSpaPackageImportExportData.Formatters
                && leftSpaPackageImportExportData.Formatters.Count > 0)
            {
                // Every id is collected, so items is non-empty whenever this block runs and the
                // reader is always called here.
                StringCollection items = new StringCollection();
                items.AddRange(leftSpaPackageImportExportData.Formatters.Select(i => i.Identity.Id));
                FieldFormatterCollection formattersOnRightPackage = new FieldFormatterCollection();
                if (items.Count > 0)
                {
                    var serverReader = new ServerReader();
                    // isCompare is passed straight to the reader and is not used anywhere else in
                    // this method.
                    formattersOnRightPackage = serverReader.GetFieldFormattersByIdentities(items, isCompare);
                }

                foreach (ImportExportPackageSummary<FormatterIdentity> currentItem in leftSpaPackageImportExportData.Formatters)
                {
                    PackageComparisonSummary<FormatterIdentity> comparisonItem = new PackageComparisonSummary<FormatterIdentity>();
                    comparisonItem.LeftItem = currentItem.Identity;
                    comparisonItem.LeftItemLastModifiedDate = currentItem.LastModified;
                    comparisonItem.LeftItemLastModifiedResource = currentItem.LastModifiedBy;
                    comparisonItem.ItemState = PackageItemState.MissingInRight;

                    if (formattersOnRightPackage != null && formattersOnRightPackage.Count > 0)
                    {
                        // Matching is by Id only, and the first matching formatter wins.
                        FieldFormatter foundItemInRightPackage = formattersOnRightPackage.FirstOrDefault(a => a.Identity.Id == currentItem.Identity.Id);
                        if (foundItemInRightPackage != null)
                        {
                            comparisonItem.RightItem = foundItemInRightPackage.Identity;
                            comparisonItem.RightItemLastModifiedDate = foundItemInRightPackage.LastModifiedDate;
                            // The formatter already carries a last-modified user object, so it is
                            // stored as it is rather than rebuilt.
                            comparisonItem.RightItemLastModifiedResource = foundItemInRightPackage.LastModifiedUser;

                            // The trimmed left date is written back into the package summary, and
                            // the trimmed right date into the fetched formatter.
                            currentItem.LastModified = BuildDate(currentItem.LastModified);
                            foundItemInRightPackage.LastModifiedDate = BuildDate(foundItemInRightPackage.LastModifiedDate);

                            // Unlike forms and templates, formatters are compared by date only, so
                            // a version change with equal trimmed dates is reported as Same.
                            if (currentItem.LastModified != foundItemInRightPackage.LastModifiedDate)
                                comparisonItem.ItemState = PackageItemState.ModifiedInRight;
                            else
                                comparisonItem.ItemState = PackageItemState.Same;
                        }
                    }
                    comparisonSummary.Formatters.Add(comparisonItem);
                }
            }
        }

        /// <summary>
        /// Compares event definitions by id and trimmed modification date, without looking at the
        /// version. One entry per left event is appended to the summary's Events list.
        /// </summary>
        private void PopulateSystemComparisonEvents(SpaPackageImportExportData leftSpaPackageImportExportData, SpaPackageComparisonSummary comparisonSummary)
        {
            if (leftSpaPackageImportExportData.Events != null && leftSpaPackageImportExportData.Events.Count > 0)
            {
                StringCollection items = new StringCollection();
                items.AddRange(leftSpaPackageImportExportData.Events.Select(i => i.Identity.Id));
                // With an empty default, an event whose id is not found stays MissingInRight.
                EventDefinitionCollection eventsOnRightPackage = new EventDefinitionCollection();
                if (items.Count > 0)
                {
                    BusinessEventReader businessEventReader = new BusinessEventReader();
                    eventsOnRightPackage = businessEventReader.GetEventDefinitionsByIdentities(items);
                }

                foreach (ImportExportPackageSummary<EventDefinitionIdentity> currentItem in leftSpaPackageImportExportData.Events)
                {
                    PackageComparisonSummary<EventDefinitionIdentity> comparisonItem = new PackageComparisonSummary<EventDefinitionIdentity>();
                    comparisonItem.LeftItem = currentItem.Identity;
                    comparisonItem.LeftItemLastModifiedDate = currentItem.LastModified;
                    comparisonItem.LeftItemLastModifiedResource = currentItem.LastModifiedBy;
                    comparisonItem.ItemState = PackageItemState.MissingInRight;

                    if (eventsOnRightPackage != null && eventsOnRightPackage.Count > 0)
                    {
                        // Only the first event definition with the same Id is used.
                        EventDefinition foundItemInRightPackage = eventsOnRightPackage.FirstOrDefault(a => a.Identity.Id == currentItem.Identity.Id);
                        if (foundItemInRightPackage != null)
                        {
                            comparisonItem.RightItem = foundItemInRightPackage.Identity;
                            comparisonItem.RightItemLastModifiedDate = foundItemInRightPackage.LastModifiedDate;
                            comparisonItem.RightItemLastModifiedResource = foundItemInRightPackage.LastModifiedBy;

                            // Both trimmed dates are stored back into the objects, and the summary
                            // keeps the untrimmed ones copied just above.
                            currentItem.LastModified = BuildDate(currentItem.LastModified);
                            foundItemInRightPackage.LastModifiedDate = BuildDate(foundItemInRightPackage.LastModifiedDate);

                            // Only the dates decide the state; two definitions with equal trimmed
                            // dates are reported as Same whatever else differs.
                            if (currentItem.LastModified != foundItemInRightPackage.LastModifiedDate)
                                comparisonItem.ItemState = PackageItemState.ModifiedInRight;
                            else
                                comparisonItem.ItemState = PackageItemState.Same;
                        }
                    }
                    comparisonSummary.Events.Add(comparisonItem);
                }
            }
        }

        /// <summary>
        /// Rebuilds a date from its parts down to the millisecond, so that dates read from a
        /// package and from the server compare in one form: the kind and the ticks below a
        /// millisecond are dropped.
        /// </summary>
        private static DateTime BuildDate(DateTime date)
        {
            // The constructor rebuilds the value from its calendar parts, so whole milliseconds
            // are kept and the remaining ticks are dropped. For example, a time of 10:15:30 plus
            // 4,567,891 ticks keeps millisecond 456 and loses the other 7,891 ticks, so it then
            // equals any value at 10:15:30.456.
            return new DateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second, date.Millisecond);
        }



        #endregion



    }
}
