/*
 * Builds a side-by-side comparison of an incoming package's contents (the left side) against the
 * items already stored in the system (the right side), filling one list per item kind on a
 * SpaPackageComparisonSummary. For skins, processes, personas, queries and child packages, each
 * method gathers the left ids, fetches the matching stored items in one reader call, starts every
 * left entry as New, and changes it to Same or Different only when a stored item has the same id.
 * Web services, device settings and export connector properties are listed as New without any
 * lookup. The last two methods also pass values whose names end in ".password" through
 * DecryptDeviceSettingsValue. Several methods write normalized dates or replaced values back into
 * the objects they are given, so the caller's left data is changed after a call.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Web;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Processes;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.References.WebServices;
using ImportExportPackageSummary = DalsaTix.Core.Model.SpaPackages.ImportExportPackageSummary<DalsaTix.Core.Model.Processes.ProcessIdentity>;
using DalsaTix.Core.SpaPackage;

#endregion

namespace DalsaTix.Core.Services
{
	public partial class PackageService : DefaultServiceBehavior, IPackageService
	{
        #region Methods

        #region Private Methods

        /// <summary>
        /// Adds one skin entry per left skin; nothing is added when the left skin list is null or
        /// empty.
        /// </summary>
        private void PopulateSystemComparisonSkins(SpaPackageImportExportData leftSpaPackageImportExportData,
            SpaPackageComparisonSummary comparisonSummary)
        {
            if (leftSpaPackageImportExportData.Skins != null && leftSpaPackageImportExportData.Skins.Count > 0)
            {
                var idList = new StringCollection();
                // Every left skin id goes into a single GetSkins call, so all stored skins are
                // fetched at once rather than per item.
                idList.AddRange(leftSpaPackageImportExportData.Skins.Select(i => i.Identity.Id));

                var rightSkins = new SkinCollection();
                if (idList.Count > 0)
                {
                    var reader = new ProcessReader();
                    rightSkins = reader.GetSkins(idList);
                }

                foreach (var currentItem in leftSpaPackageImportExportData.Skins)
                {
                    // New is the default state; it stays New when the reader returns nothing or no
                    // stored skin has this id.
                    var packageItemDetails = new PackageComparisonSummary<SkinIdentity>
                    {
                        LeftItem = currentItem.Identity,
                        LeftItemLastModifiedDate = currentItem.LastModified,
                        LeftItemLastModifiedResource = currentItem.LastModifiedBy,
                        ItemState = PackageItemState.New
                    };

                    // A null or empty result from the reader counts as "not in the system" for
                    // every left skin.
                    if (rightSkins != null && rightSkins.Count > 0)
                    {
                        // Matches on SkinId; if the system holds duplicate ids, only the first one
                        // is compared.
                        var skin = rightSkins.FirstOrDefault(a => a.SkinId == currentItem.Identity.Id);
                        if (skin != null)
                        {
                            // The stored skin has no identity object of its own, so one is built
                            // from its id, name and version for the right side of the summary.
                            packageItemDetails.RightItem = new SkinIdentity
                            {
                                Id = skin.SkinId,
                                Name = skin.SkinName,
                                Version = skin.Version
                            };

                            packageItemDetails.RightItemLastModifiedDate = skin.LastModifiedDate;
                            // The modifier is built as a ResourceIdentity from the stored skin's
                            // user id and user name.
                            packageItemDetails.RightItemLastModifiedResource = new ResourceIdentity
                            {
                                Id = skin.LastModifiedUser,
                                Name = skin.LastModifiedUserName
                            };

                            // Both dates are passed through BuildDate before comparing. The
                            // right-side date was recorded in the summary just above, so the
                            // summary keeps the value read from the reader, while the skin object
                            // and the left item now hold the normalized dates.
                            skin.LastModifiedDate = BuildDate(skin.LastModifiedDate);
                            currentItem.LastModified = BuildDate(currentItem.LastModified);

                            // A skin is Different if either the version or the normalized modified
                            // date differs; Same needs both to match.
                            if (currentItem.Identity.Version != skin.Version ||
                                currentItem.LastModified != skin.LastModifiedDate)
                            {
                                packageItemDetails.ItemState = PackageItemState.Different;
                            }
                            else
                            {
                                packageItemDetails.ItemState = PackageItemState.Same;
                            }
                        }
                    }
                    // Every left skin gets exactly one entry, whatever its state, in the same
                    // order as the left list.
                    comparisonSummary.Skins.Add(packageItemDetails);
                }
            }
        }

        /// <summary>
        /// Same flow as the skin comparison, using process summaries read by id; the boolean passed
        /// to GetProcesses is given as false here.
        /// </summary>
        private void PopulateSystemComparisonProcesses(SpaPackageImportExportData leftSpaPackageImportExportData,
            SpaPackageComparisonSummary comparisonSummary)
        {
            if (leftSpaPackageImportExportData.Processes != null && leftSpaPackageImportExportData.Processes.Count > 0)
            {
                var idList = new StringCollection();
                idList.AddRange(leftSpaPackageImportExportData.Processes.Select(i => i.Identity.Id));

                var rightProcesses = new ProcessSummaryCollection();
                if (idList.Count > 0)
                {
                    var reader = new ProcessReader();
                    // One GetProcesses call covers every left process id.
                    rightProcesses = reader.GetProcesses(idList, false);
                }

                foreach (var currentItem in leftSpaPackageImportExportData.Processes)
                {
                    var packageItemDetails = new PackageComparisonSummary<ProcessIdentity>
                    {
                        LeftItem = currentItem.Identity,
                        LeftItemLastModifiedDate = currentItem.LastModified,
                        LeftItemLastModifiedResource = currentItem.LastModifiedBy,
                        ItemState = PackageItemState.New
                    };

                    if (rightProcesses != null && rightProcesses.Count > 0)
                    {
                        // Matched on Identity.Id; the first stored process with that id wins.
                        var process = rightProcesses.FirstOrDefault(a => a.Identity.Id == currentItem.Identity.Id);
                        if (process != null)
                        {
                            // The stored process's own identity, date and modifier go straight
                            // onto the right side of the summary.
                            packageItemDetails.RightItem = process.Identity;
                            packageItemDetails.RightItemLastModifiedDate = process.LastModifiedDate;
                            packageItemDetails.RightItemLastModifiedResource = process.LastModified;

                            // Normalization happens after the right-side values are copied into
                            // the summary, so the summary holds the dates as read, while the
                            // process and the left item are changed in place.
                            process.LastModifiedDate = BuildDate(process.LastModifiedDate);
                            currentItem.LastModified = BuildDate(currentItem.LastModified);
                            // After BuildDate, only the left date also has its millisecond part
                            // removed, for example 10:15:30.250 becomes 10:15:30.000, before it is
                            // compared with the stored date.
                            currentItem.LastModified =
                                currentItem.LastModified.AddMilliseconds(-currentItem.LastModified.Millisecond);

                            // As with skins, either a version change or a date change makes the
                            // process Different.
                            if (currentItem.Identity.Version != process.Identity.Version ||
                                currentItem.LastModified != process.LastModifiedDate)
                            {
                                packageItemDetails.ItemState = PackageItemState.Different;
                            }
                            else
                            {
                                packageItemDetails.ItemState = PackageItemState.Same;
                            }
                        }
                    }
                    // Each left process adds one entry, New when there is no stored match.
                    comparisonSummary.Processes.Add(packageItemDetails);
                }
            }
        }

        /// <summary>
        /// Persona comparison follows the same lookup, but the state depends only on the modified
        /// date, not on any version.
        /// </summary>
        private void PopulateSystemComparisonPersonas(SpaPackageImportExportData leftSpaPackageImportExportData,
            SpaPackageComparisonSummary comparisonSummary)
        {
            if (leftSpaPackageImportExportData.Personas != null && leftSpaPackageImportExportData.Personas.Count > 0)
            {
                var idList = new StringCollection();
                idList.AddRange(leftSpaPackageImportExportData.Personas.Select(i => i.Identity.Id));

                var rightPersonas = new PersonaCollection();
                if (idList.Count > 0)
                {
                    var personaReader = new Core.Personas.PersonaReader();
                    // All left persona ids are resolved in one GetPersonasByIdentities call.
                    rightPersonas = personaReader.GetPersonasByIdentities(idList);
                }

                foreach (var currentItem in leftSpaPackageImportExportData.Personas)
                {
                    var packageItemDetails = new PackageComparisonSummary<PersonaIdentity>
                    {
                        LeftItem = currentItem.Identity,
                        ItemState = PackageItemState.New,
                        LeftItemLastModifiedDate = currentItem.LastModified,
                        LeftItemLastModifiedResource = currentItem.LastModifiedBy
                    };

                    if (rightPersonas != null && rightPersonas.Count > 0)
                    {
                        var persona = rightPersonas.FirstOrDefault(a => a.Identity.Id == currentItem.Identity.Id);
                        if (persona != null)
                        {
                            packageItemDetails.RightItem = persona.Identity;
                            packageItemDetails.RightItemLastModifiedDate = persona.LastModifiedDate;
                            packageItemDetails.RightItemLastModifiedResource = persona.LastModifiedBy;

                            // Both dates are normalized and written back to the persona and to the
                            // left item before the equality test.
                            persona.LastModifiedDate = BuildDate(persona.LastModifiedDate);
                            currentItem.LastModified = BuildDate(currentItem.LastModified);

                            // Only the normalized modified dates decide between Different and Same
                            // for personas.
                            if (currentItem.LastModified != persona.LastModifiedDate)
                            {
                                packageItemDetails.ItemState = PackageItemState.Different;
                            }
                            else
                            {
                                packageItemDetails.ItemState = PackageItemState.Same;
                            }
                        }
                    }
                    comparisonSummary.Personas.Add(packageItemDetails);
                }
            }
        }

        /// <summary>
        /// Query comparison; the left query id sits one level deeper, at Identity.Identity.Id, and
        /// the right item is the stored query's QueryInfo.
        /// </summary>
        private void PopulateSystemComparisonQueries(SpaPackageImportExportData leftSpaPackageImportExportData,
            SpaPackageComparisonSummary comparisonSummary)
        {
            if (leftSpaPackageImportExportData.Queries != null && leftSpaPackageImportExportData.Queries.Count > 0)
            {
                var idList = new StringCollection();
                // Ids are taken from the nested identity, so the reader receives the same id form
                // that the match below compares against.
                idList.AddRange(leftSpaPackageImportExportData.Queries.Select(i => i.Identity.Identity.Id));

                var rightQueries = new QueryCollection();
                if (idList.Count > 0)
                {
                    var queryReader = new Core.Queries.QueryReader();
                    rightQueries = queryReader.GetQueriesByIdentities(idList);
                }

                foreach (var currentItem in leftSpaPackageImportExportData.Queries)
                {
                    var packageItemDetails = new PackageComparisonSummary<QueryInfo>
                    {
                        LeftItem = currentItem.Identity,
                        ItemState = PackageItemState.New,
                        LeftItemLastModifiedDate = currentItem.LastModified,
                        LeftItemLastModifiedResource = currentItem.LastModifiedBy
                    };

                    if (rightQueries != null && rightQueries.Count > 0)
                    {
                        // Left nested id is compared with the stored query's Identity.Id.
                        var query = rightQueries.FirstOrDefault(a => a.Identity.Id == currentItem.Identity.Identity.Id);
                        if (query != null)
                        {
                            // Copies the stored query's identity and type onto its QueryInfo
                            // before that object becomes the right item, so the summary shows
                            // them; this modifies the object returned by the reader.
                            query.QueryInfo.Identity = query.Identity;
                            query.QueryInfo.QueryType = query.QueryType;
                            packageItemDetails.RightItem = query.QueryInfo;
                            packageItemDetails.RightItemLastModifiedDate = query.LastModifiedDate;
                            packageItemDetails.RightItemLastModifiedResource = query.LastModifiedBy;

                            query.LastModifiedDate = BuildDate(query.LastModifiedDate);
                            currentItem.LastModified = BuildDate(currentItem.LastModified);

                            // As with personas, only the normalized modified date decides the
                            // state.
                            if (currentItem.LastModified != query.LastModifiedDate)
                            {
                                packageItemDetails.ItemState = PackageItemState.Different;
                            }
                            else
                            {
                                packageItemDetails.ItemState = PackageItemState.Same;
                            }
                        }
                    }
                    comparisonSummary.Queries.Add(packageItemDetails);
                }
            }
        }

        /// <summary>
        /// Child package comparison. Unlike the other kinds, the dates are normalized only inside
        /// the comparison and neither object is modified.
        /// </summary>
        private void PopulateSystemComparisonChildPackages(SpaPackageImportExportData leftSpaPackageImportExportData,
            SpaPackageComparisonSummary comparisonSummary)
        {
            if (leftSpaPackageImportExportData.Packages != null && leftSpaPackageImportExportData.Packages.Count > 0)
            {
                var idList = new StringCollection();
                idList.AddRange(leftSpaPackageImportExportData.Packages.Select(i => i.Identity.Id));

                var spaPackageReader = new SpaPackageReader();
                // The reader is called straight away; a null or empty result leaves every child
                // package New.
                var rightPackages = spaPackageReader.GetPackagesByIdentities(idList);

                foreach (var currentItem in leftSpaPackageImportExportData.Packages)
                {
                    var packageItemDetails = new PackageComparisonSummary<SpaPackageIdentity>
                    {
                        LeftItem = currentItem.Identity,
                        ItemState = PackageItemState.New,
                        LeftItemLastModifiedDate = currentItem.LastModified,
                        LeftItemLastModifiedResource = currentItem.LastModifiedBy
                    };

                    if (rightPackages != null && rightPackages.Count > 0)
                    {
                        // Matched on SpaPackageIdentity.Id; the first stored package with that id
                        // is used.
                        var package = rightPackages.FirstOrDefault(a => a.SpaPackageIdentity.Id == currentItem.Identity.Id);
                        if (package != null)
                        {
                            packageItemDetails.RightItem = package.SpaPackageIdentity;
                            packageItemDetails.RightItemLastModifiedDate = package.LastModifiedDateTime;
                            packageItemDetails.RightItemLastModifiedResource = package.LastModifiedResource;

                            // Both dates pass through BuildDate just for this test; only the date
                            // decides Different versus Same.
                            if (BuildDate(package.LastModifiedDateTime) != BuildDate(currentItem.LastModified))
                            {
                                packageItemDetails.ItemState = PackageItemState.Different;
                            }
                            else
                            {
                                packageItemDetails.ItemState = PackageItemState.Same;
                            }
                        }
                    }
                    comparisonSummary.Packages.Add(packageItemDetails);
                }
            }
        }

        /// <summary>
        /// Web services are never looked up in the system, so every left entry is recorded as New
        /// with no right item.
        /// </summary>
        private void PopulateSystemComparisonWebServices(SpaPackageImportExportData leftSpaPackageImportExportData,
            SpaPackageComparisonSummary comparisonSummary)
        {
            if (leftSpaPackageImportExportData.WebServices != null && leftSpaPackageImportExportData.WebServices.Count > 0)
            {
                foreach (var currentItem in leftSpaPackageImportExportData.WebServices)
                {
                    var packageItemDetails = new PackageComparisonSummary<WebService>
                    {
                        LeftItem = currentItem.Identity,
                        ItemState = PackageItemState.New
                    };
                    comparisonSummary.WebServices.Add(packageItemDetails);
                }
            }
        }

        /// <summary>
        /// Lists every left device setting as New. It also replaces stored password values in two
        /// places: the settings list and the deployment items.
        /// </summary>
        private void PopulateSystemComparisonDeviceOverridableSettings(SpaPackageImportExportData leftSpaPackageImportExportData, SpaPackageComparisonSummary comparisonSummary)
        {
            if (leftSpaPackageImportExportData.DeviceSettings != null && leftSpaPackageImportExportData.DeviceSettings.Count > 0)
            {
                foreach (var currentItem in leftSpaPackageImportExportData.DeviceSettings)
                {
                    var packageItemDetails = new PackageComparisonSummary<Core.Model.Devices.DeviceOverridableSettings>
                    {
                        LeftItem = currentItem.Identity,
                        ItemState = PackageItemState.New
                    };
                    // Names ending in ".password" in any letter case, with a non-empty value, have
                    // the value on LeftItem replaced by DecryptDeviceSettingsValue's result; empty
                    // or null values are left as they are.
                    if(packageItemDetails.LeftItem.Name.EndsWith(".password", StringComparison.OrdinalIgnoreCase) && !string.IsNullOrEmpty(packageItemDetails.LeftItem.Value))
                    {
                        packageItemDetails.LeftItem.Value = DecryptDeviceSettingsValue(packageItemDetails.LeftItem.Value);
                    }
                    comparisonSummary.DeviceOverridableSettings.Add(packageItemDetails);
                }
            }
            // The deployment section is handled even when the DeviceSettings list is empty. Each
            // level is null-checked because any of them may be missing.
            if (leftSpaPackageImportExportData.Deployment != null && leftSpaPackageImportExportData.Deployment.PackageDeploymentItems != null
                && leftSpaPackageImportExportData.Deployment.PackageDeploymentItems.DeviceOverridableSettings != null)
            {
                foreach (var currentDeviceSetting in leftSpaPackageImportExportData.Deployment.PackageDeploymentItems.DeviceOverridableSettings)
                {
                    // Here the ".password" suffix must match exactly, since the comparison is
                    // case-sensitive; null entries are skipped before Name is read.
                    if (currentDeviceSetting != null && currentDeviceSetting.Name.EndsWith(".password", StringComparison.Ordinal)
                        && !string.IsNullOrEmpty(currentDeviceSetting.Value))
                    {
                        currentDeviceSetting.Value = DecryptDeviceSettingsValue(currentDeviceSetting.Value);
                        // Marks the deployment setting whose value was just replaced; settings
                        // without a password value keep their existing flag.
                        currentDeviceSetting.PasswordChanged = true;
                    }
                }
            }
        }

        /// <summary>
        /// Handles export connector properties the same way as device settings: each left property
        /// becomes a New entry, then password-named deployment properties get their values
        /// replaced.
        /// </summary>
        private void PopulateSystemComparisonExportConnectorMappings(SpaPackageImportExportData leftSpaPackageImportExportData, SpaPackageComparisonSummary comparisonSummary)
        {
            if (leftSpaPackageImportExportData.ExportConnectorDeploymentProperties != null && leftSpaPackageImportExportData.ExportConnectorDeploymentProperties.Count > 0)
            {
                foreach (var currentItem in leftSpaPackageImportExportData.ExportConnectorDeploymentProperties)
                {
                    var packageItemDetails = new PackageComparisonSummary<Core.Model.Capture.Export.ConnectorDeploymentProperty>
                    {
                        LeftItem = currentItem.Identity,
                        ItemState = PackageItemState.New
                    };
                    // No system lookup is made, so connector properties never become Same or
                    // Different.
                    comparisonSummary.ExportConnectorDeploymentProperties.Add(packageItemDetails);
                }
            }
            // The deployment pass runs on its own and does not depend on the property list above
            // being present.
            if (leftSpaPackageImportExportData.Deployment != null && leftSpaPackageImportExportData.Deployment.PackageDeploymentItems != null
                && leftSpaPackageImportExportData.Deployment.PackageDeploymentItems.ExportConnectorDeploymentProperties != null)
            {
                foreach (var currentExportConnecProps in leftSpaPackageImportExportData.Deployment.PackageDeploymentItems.ExportConnectorDeploymentProperties)
                {
                    // The suffix test is on Property, not a Name field, and is case-sensitive;
                    // entries with empty values are left alone.
                    if (currentExportConnecProps != null && currentExportConnecProps.Property.EndsWith(".password", StringComparison.Ordinal)
                        && !string.IsNullOrEmpty(currentExportConnecProps.Value))
                    {
                        currentExportConnecProps.Value = DecryptDeviceSettingsValue(currentExportConnecProps.Value);
                        // Flags the deployment property whose value was replaced through
                        // DecryptDeviceSettingsValue.
                        currentExportConnecProps.PasswordChanged = true;
                    }
                }
            }
        }

        #endregion

        #endregion
    }
}
