/*
 * Turns a parsed package into an import selection that picks every item the package contains. The
 * single method clears the options' earlier selections, then walks each category list on the
 * package data in turn and appends one item-options entry per summary, carrying that summary's
 * identity. Most categories are appended blindly, while five lists (global variables collection,
 * web service references, OAuth servers, server variables collection, device settings) skip
 * entries whose key is already present. Device settings whose name ends in ".password" have their
 * value passed through DecryptDeviceSettingsValue before the entry is added.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Interfaces.Services;
using System.Web;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.Devices;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Security;
using DalsaTix.Common;
using System.ServiceModel.Activation;

namespace DalsaTix.Core.Services
{
	public partial class PackageService : DefaultServiceBehavior, IPackageService
    {

		/// <summary>
		/// Results land only in the options object's lists, since the method returns nothing. Every
		/// collection on the package data is enumerated without a null check, so each one must be
		/// non-null or its foreach throws.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
		[SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "ok")]
		[SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification = "ok")]
		private void SelectAllItemsInImportOptions( SpaPackageImportExportData spaPackageImportExportData, SpaPackageImportOptions spaPackageImportOptions )
		{
			// Only the package data is required. A null here stops the method before any earlier
			// selection is cleared.
			ArgumentValidator.ValidateForNotNull("spaPackageImportExportData", spaPackageImportExportData);

			// A null options argument is swapped for a new instance so the clearing and Add calls
			// below do not dereference null. The parameter is passed by value, so a replacement
			// made here is visible only inside this call.
			spaPackageImportOptions = spaPackageImportOptions ?? new SpaPackageImportOptions();
			
			//Clear old selections
			spaPackageImportOptions.ClearSelectedItems();

			// then select all items
			foreach ( ImportExportPackageSummary<ProcessIdentity> item in spaPackageImportExportData.Processes )
			{
				// Most loops follow this shape. Each summary gets one new entry whose Identity
				// ends up as the summary's Identity, and the entry is appended with no other
				// property set. Nothing checks for duplicates, so a summary listed twice yields
				// two entries, and a package holding three processes adds exactly three entries to
				// Processes.
				SpaPackageItemImportOptions<ProcessIdentity> options = new SpaPackageItemImportOptions<ProcessIdentity>();
				options.Identity = new ProcessIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.Processes.Add(options);
        }

            foreach ( ImportExportPackageSummary<FormIdentity> item in spaPackageImportExportData.Forms )
			{
				SpaPackageItemImportOptions<FormIdentity> options = new SpaPackageItemImportOptions<FormIdentity>();
				options.Identity = new FormIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.Forms.Add(options);
            }
            
            // Form templates go to their own FormTemplates list, apart from Forms, even though
            // both are filled the same way.
            foreach ( ImportExportPackageSummary<FormTemplateIdentity> item in spaPackageImportExportData.FormTemplates )
			{
				SpaPackageItemImportOptions<FormTemplateIdentity> options = new SpaPackageItemImportOptions<FormTemplateIdentity>();
				options.Identity = new FormTemplateIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.FormTemplates.Add( options );
            }
            
            // Each .NET reference summary maps one-to-one onto a DotNetReferences entry.
            foreach ( ImportExportPackageSummary<DotNetReferenceIdentity> item in spaPackageImportExportData.DotNetReferences )
			{
				SpaPackageItemImportOptions<DotNetReferenceIdentity> options = new SpaPackageItemImportOptions<DotNetReferenceIdentity>();
				options.Identity = new DotNetReferenceIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.DotNetReferences.Add( options );
            }

            foreach ( ImportExportPackageSummary<SkinIdentity> item in spaPackageImportExportData.Skins )
			{
				SpaPackageItemImportOptions<SkinIdentity> options = new SpaPackageItemImportOptions<SkinIdentity>();
				options.Identity = new SkinIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.Skins.Add( options );
            }

            foreach ( ImportExportPackageSummary<CategoryIdentity> item in spaPackageImportExportData.Categories )
			{
				SpaPackageItemImportOptions<CategoryIdentity> options = new SpaPackageItemImportOptions<CategoryIdentity>();
				options.Identity = new CategoryIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.Categories.Add( options );
            }

            foreach ( ImportExportPackageSummary<WorkAllocationRuleIdentity> item in spaPackageImportExportData.WorkAllocationRules )
			{
				SpaPackageItemImportOptions<WorkAllocationRuleIdentity> options = new SpaPackageItemImportOptions<WorkAllocationRuleIdentity>();
				options.Identity = new WorkAllocationRuleIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.WorkAllocationRules.Add( options );
            }

            foreach ( ImportExportPackageSummary<BusinessRuleIdentity> item in spaPackageImportExportData.BusinessRules )
			{
				SpaPackageItemImportOptions<BusinessRuleIdentity> options = new SpaPackageItemImportOptions<BusinessRuleIdentity>();
				options.Identity = new BusinessRuleIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.BusinessRules.Add( options );
            }
            
            // Custom service groups are selected before custom services. Every list is filled in
            // full, so this order does not change which items end up selected.
            foreach ( ImportExportPackageSummary<CustomServiceGroupIdentity> item in spaPackageImportExportData.CustomServiceGroups )
			{
				SpaPackageItemImportOptions<CustomServiceGroupIdentity> options = new SpaPackageItemImportOptions<CustomServiceGroupIdentity>();
				options.Identity = new CustomServiceGroupIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.CustomServiceGroups.Add( options );
            }

            foreach ( ImportExportPackageSummary<CustomServiceIdentity> item in spaPackageImportExportData.CustomServices )
			{
				SpaPackageItemImportOptions<CustomServiceIdentity> options = new SpaPackageItemImportOptions<CustomServiceIdentity>();
				options.Identity = new CustomServiceIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.CustomServices.Add( options );
            } 

            // Asset summaries fill Assets. The MiscellaneousFiles loop further down uses the same
            // AssetIdentity type with a separate source and target list, so an asset is selected
            // into whichever list the package data put it in.
            foreach ( ImportExportPackageSummary<AssetIdentity> item in spaPackageImportExportData.Assets )
			{
				SpaPackageItemImportOptions<AssetIdentity> options = new SpaPackageItemImportOptions<AssetIdentity>();
				options.Identity = new AssetIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.Assets.Add( options );
            }

            foreach ( ImportExportPackageSummary<NavigationMenuIdentity> item in spaPackageImportExportData.Navigations )
			{
				SpaPackageItemImportOptions<NavigationMenuIdentity> options = new SpaPackageItemImportOptions<NavigationMenuIdentity>();
				options.Identity = new NavigationMenuIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.Navigations.Add( options );
            }

            foreach ( ImportExportPackageSummary<LookupIdentity> item in spaPackageImportExportData.Lookups )
			{
				SpaPackageItemImportOptions<LookupIdentity> options = new SpaPackageItemImportOptions<LookupIdentity>();
				options.Identity = new LookupIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.Lookups.Add( options );
            }

            foreach ( ImportExportPackageSummary<AlertDefinitionIdentity> item in spaPackageImportExportData.Alerts )
			{
				SpaPackageItemImportOptions<AlertDefinitionIdentity> options = new SpaPackageItemImportOptions<AlertDefinitionIdentity>();
				options.Identity = new AlertDefinitionIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.Alerts.Add( options );
            }

            foreach ( ImportExportPackageSummary<ChecklistItemIdentity> item in spaPackageImportExportData.ChecklistItems )
			{
				SpaPackageItemImportOptions<ChecklistItemIdentity> options = new SpaPackageItemImportOptions<ChecklistItemIdentity>();
				options.Identity = new ChecklistItemIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.ChecklistItems.Add( options );
            }

            // The source property Checklists fills the target property CheckLists, whose names
            // differ only in casing. Both must be kept as written when editing this loop.
            foreach ( ImportExportPackageSummary<ChecklistTemplateIdentity> item in spaPackageImportExportData.Checklists )
			{
				SpaPackageItemImportOptions<ChecklistTemplateIdentity> options = new SpaPackageItemImportOptions<ChecklistTemplateIdentity>();
				options.Identity = new ChecklistTemplateIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.CheckLists.Add( options );
            }

            foreach ( ImportExportPackageSummary<ClassificationGroupIdentity> item in spaPackageImportExportData.ClassificationGroups )
			{
				SpaPackageItemImportOptions<ClassificationGroupIdentity> options = new SpaPackageItemImportOptions<ClassificationGroupIdentity>();
				options.Identity = new ClassificationGroupIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.ClassificationGroups.Add( options );
            }

            // Entity summaries carry SPPEntityDefinitionIdentity values and fill Entities.
            foreach ( ImportExportPackageSummary<SPPEntityDefinitionIdentity> item in spaPackageImportExportData.Entities )
			{
				SpaPackageItemImportOptions<SPPEntityDefinitionIdentity> options = new SpaPackageItemImportOptions<SPPEntityDefinitionIdentity>();
				options.Identity = new SPPEntityDefinitionIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.Entities.Add( options );
            }

            foreach ( ImportExportPackageSummary<EventDefinitionIdentity> item in spaPackageImportExportData.Events )
			{
				SpaPackageItemImportOptions<EventDefinitionIdentity> options = new SpaPackageItemImportOptions<EventDefinitionIdentity>();
				options.Identity = new EventDefinitionIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.Events.Add( options );
            }

            // ExtractionGroups summaries are typed DocumentGroupIdentity. The source and target
            // list names match even though the identity type name differs.
            foreach ( ImportExportPackageSummary<DocumentGroupIdentity> item in spaPackageImportExportData.ExtractionGroups )
			{
				SpaPackageItemImportOptions<DocumentGroupIdentity> options = new SpaPackageItemImportOptions<DocumentGroupIdentity>();
				options.Identity = new DocumentGroupIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.ExtractionGroups.Add( options );
            }

            foreach ( ImportExportPackageSummary<FolderTypeIdentity> item in spaPackageImportExportData.Folders )
			{
				SpaPackageItemImportOptions<FolderTypeIdentity> options = new SpaPackageItemImportOptions<FolderTypeIdentity>();
				options.Identity = new FolderTypeIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.Folders.Add( options );
            }

            foreach ( ImportExportPackageSummary<FormatterIdentity> item in spaPackageImportExportData.Formatters )
			{
				SpaPackageItemImportOptions<FormatterIdentity> options = new SpaPackageItemImportOptions<FormatterIdentity>();
				options.Identity = new FormatterIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.Formatters.Add( options );
            }

            // FieldValidators holds ValidatorIdentity entries, one per validator summary.
            foreach ( ImportExportPackageSummary<ValidatorIdentity> item in spaPackageImportExportData.FieldValidators )
			{
				SpaPackageItemImportOptions<ValidatorIdentity> options = new SpaPackageItemImportOptions<ValidatorIdentity>();
				options.Identity = new ValidatorIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.FieldValidators.Add( options );
			}
		
			// GlobalVariables receives identities only, with no duplicate check. The full
			// SessionVariable objects go into GlobalVariablesCollection in the next loop, so a
			// package listing a variable in both places gets an entry in each list.
			foreach( ImportExportPackageSummary<SessionVariableIdentity> item in spaPackageImportExportData.GlobalVariables )
			{
				SpaPackageItemImportOptions<SessionVariableIdentity> options = new SpaPackageItemImportOptions<SessionVariableIdentity>();
				options.Identity = new SessionVariableIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.GlobalVariables.Add(options);
			}
			
			// Unlike the identity-only lists, this loop works with whole SessionVariable objects
			// and skips any whose Identity.Id is already present in GlobalVariablesCollection.
			foreach( ImportExportPackageSummary<SessionVariable> item in spaPackageImportExportData.GlobalVariablesCollection )
			{
				SpaPackageItemImportOptions<SessionVariable> options = new SpaPackageItemImportOptions<SessionVariable>();
				options.Identity = new SessionVariable();
				options.Identity = item.Identity;

				// Find returns null when no existing entry matches, and only then is the entry
				// appended. For example, summaries with Ids A, B, A add two entries, A and B, and
				// the second A is dropped. The Id is read through Identity.Identity, so both
				// levels must be non-null for every variable.
				if (spaPackageImportOptions.GlobalVariablesCollection.Find((existing) => existing.Identity.Identity.Id == options.Identity.Identity.Id) == null)
				{
					spaPackageImportOptions.GlobalVariablesCollection.Add(options);
                }
			}
			
			// Web service summaries feed WebServiceReferences, whose name differs from the source
			// list WebServices.
			foreach ( ImportExportPackageSummary<WebService> item in spaPackageImportExportData.WebServices )
			{
				SpaPackageItemImportOptions<WebService> webServiceItem = new SpaPackageItemImportOptions<WebService>();
				webServiceItem.Identity = new WebService();
				webServiceItem.Identity = item.Identity;

				// Duplicates are judged by WebServiceIdentity.Id. Two web service summaries
				// sharing that Id produce one reference, and the first one enumerated is the one
				// kept.
				if (spaPackageImportOptions.WebServiceReferences.Find((existing) => existing.Identity.WebServiceIdentity.Id == webServiceItem.Identity.WebServiceIdentity.Id) == null)
				{
					spaPackageImportOptions.WebServiceReferences.Add( webServiceItem );
				}
			}

            foreach ( ImportExportPackageSummary<JobScheduleIdentity> item in spaPackageImportExportData.JobSchedules )
			{
				SpaPackageItemImportOptions<JobScheduleIdentity> options = new SpaPackageItemImportOptions<JobScheduleIdentity>();
				options.Identity = new JobScheduleIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.JobSchedules.Add( options );
            }

            // MiscellaneousFiles reuses AssetIdentity but is kept apart from Assets on both the
            // data side and the options side.
            foreach ( ImportExportPackageSummary<AssetIdentity> item in spaPackageImportExportData.MiscellaneousFiles )
			{
				SpaPackageItemImportOptions<AssetIdentity> options = new SpaPackageItemImportOptions<AssetIdentity>();
				options.Identity = new AssetIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.MiscellaneousFiles.Add( options );
            }

            // Package summaries listed inside this package are selected like any other item, with
            // one Packages entry each.
            foreach ( ImportExportPackageSummary<SpaPackageIdentity> item in spaPackageImportExportData.Packages )
			{
				SpaPackageItemImportOptions<SpaPackageIdentity> options = new SpaPackageItemImportOptions<SpaPackageIdentity>();
				options.Identity = new SpaPackageIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.Packages.Add( options );
            }

            // The source PdfGenerationProfiles fills the target PDFGenerationProfiles, and the
            // casing differs between the two property names.
            foreach ( ImportExportPackageSummary<PdfGenerationProfileIdentity> item in spaPackageImportExportData.PdfGenerationProfiles )
			{
				SpaPackageItemImportOptions<PdfGenerationProfileIdentity> options = new SpaPackageItemImportOptions<PdfGenerationProfileIdentity>();
				options.Identity = new PdfGenerationProfileIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.PDFGenerationProfiles.Add( options );
            }

            // DocConversionProfiles on the data side maps to DocumentConversionProfiles on the
            // options side.
            foreach ( ImportExportPackageSummary<DocumentConversionProfileIdentity> item in spaPackageImportExportData.DocConversionProfiles )
			{
				SpaPackageItemImportOptions<DocumentConversionProfileIdentity> options = new SpaPackageItemImportOptions<DocumentConversionProfileIdentity>();
				options.Identity = new DocumentConversionProfileIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.DocumentConversionProfiles.Add( options );
			}
		
			// This loop and several after it assign the summary's Identity without first
			// constructing an instance. The entry still ends up holding the summary's Identity, as
			// in the loops above.
			foreach ( ImportExportPackageSummary<ImportConnectionIdentity> item in spaPackageImportExportData.ImportConnections )
			{
				SpaPackageItemImportOptions<ImportConnectionIdentity> options = new SpaPackageItemImportOptions<ImportConnectionIdentity>();
				options.Identity = item.Identity;
				spaPackageImportOptions.ImportConnections.Add( options );
			}
		
			// ImportSources entries carry an ImportSourceSummary rather than an identity type, and
			// are appended without a duplicate check.
			foreach ( ImportExportPackageSummary<ImportSourceSummary> item in spaPackageImportExportData.ImportSources )
			{
				SpaPackageItemImportOptions<ImportSourceSummary> options = new SpaPackageItemImportOptions<ImportSourceSummary>();
				options.Identity = item.Identity;
				spaPackageImportOptions.ImportSources.Add( options );
			}

			// OAuth server entries hold whole OAuthServer objects, with the type written as
			// Model.OAuthServer.OAuthServer throughout this loop.
			foreach( ImportExportPackageSummary<Model.OAuthServer.OAuthServer> item in spaPackageImportExportData.OAuthServers )
			{
				SpaPackageItemImportOptions<Model.OAuthServer.OAuthServer> oAuthServer = new SpaPackageItemImportOptions<Model.OAuthServer.OAuthServer>();
				oAuthServer.Identity = item.Identity;
				
				// An OAuth server whose Identity.Id already appears in OAuthServers is skipped, so
				// a package listing the same server twice yields one entry, the first one seen.
				if (spaPackageImportOptions.OAuthServers.Find((existing) => existing.Identity.Identity.Id == oAuthServer.Identity.Identity.Id ) == null)
				{
					spaPackageImportOptions.OAuthServers.Add( oAuthServer );
				}
			}

		    // Data models are appended with neither a placeholder instance nor a duplicate check.
		    foreach ( ImportExportPackageSummary<DataModelIdentity> item in spaPackageImportExportData.DataModels )
		    {
		        SpaPackageItemImportOptions<DataModelIdentity> options = new SpaPackageItemImportOptions<DataModelIdentity>();
		        options.Identity = item.Identity;
		        spaPackageImportOptions.DataModels.Add( options );
		    }

		    foreach ( ImportExportPackageSummary<PersonaIdentity> item in spaPackageImportExportData.Personas )
		    {
		        SpaPackageItemImportOptions<PersonaIdentity> options = new SpaPackageItemImportOptions<PersonaIdentity>();
		        options.Identity = new PersonaIdentity();
		        options.Identity = item.Identity;
		        spaPackageImportOptions.Personas.Add( options );
		    }
		
		    // Queries carry QueryInfo objects rather than an identity type. Each one is still
		    // appended unconditionally.
		    foreach ( ImportExportPackageSummary<QueryInfo> item in spaPackageImportExportData.Queries )
		    {
		        SpaPackageItemImportOptions<QueryInfo> options = new SpaPackageItemImportOptions<QueryInfo>();
		        options.Identity = new QueryInfo();
		        options.Identity = item.Identity;
		        spaPackageImportOptions.Queries.Add( options );
		    }

			foreach ( ImportExportPackageSummary<RegularExpressionIdentity> item in spaPackageImportExportData.RegularExpressions )
			{
				SpaPackageItemImportOptions<RegularExpressionIdentity> options = new SpaPackageItemImportOptions<RegularExpressionIdentity>();
				options.Identity = new RegularExpressionIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.RegularExpressions.Add( options );
			}

			foreach ( ImportExportPackageSummary<ResourceIdentity> item in spaPackageImportExportData.Resources )
			{
				SpaPackageItemImportOptions<ResourceIdentity> options = new SpaPackageItemImportOptions<ResourceIdentity>();
				options.Identity = new ResourceIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.Resources.Add( options );
			}

			// Scan, separation and barcode/patchcode profiles follow the plain pattern, one entry
			// per summary in the order the source list enumerates them.
			foreach ( ImportExportPackageSummary<ScanVrsProfileIdentity> item in spaPackageImportExportData.ScanVrsProfiles )
			{
				SpaPackageItemImportOptions<ScanVrsProfileIdentity> options = new SpaPackageItemImportOptions<ScanVrsProfileIdentity>();
				options.Identity = new ScanVrsProfileIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.ScanVrsProfiles.Add( options );
			}

			foreach ( ImportExportPackageSummary<SeparationProfileIdentity> item in spaPackageImportExportData.SeparationProfiles )
			{
				SpaPackageItemImportOptions<SeparationProfileIdentity> options = new SpaPackageItemImportOptions<SeparationProfileIdentity>();
				options.Identity = new SeparationProfileIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.SeparationProfiles.Add( options );
			}

			foreach ( ImportExportPackageSummary<BarcodePatchcodeProfileIdentity> item in spaPackageImportExportData.BarcodePatchcodeProfiles )
			{
				SpaPackageItemImportOptions<BarcodePatchcodeProfileIdentity> options = new SpaPackageItemImportOptions<BarcodePatchcodeProfileIdentity>();
				options.Identity = new BarcodePatchcodeProfileIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.BarcodePatchcodeProfiles.Add( options );
			}
			
			// ServerVariables and ServerVariablesCollection pair up like the global variable
			// lists. Identities go here with no duplicate check, and full Variable objects go into
			// the next list with one.
			foreach( ImportExportPackageSummary<VariableIdentity> item in spaPackageImportExportData.ServerVariables )
			{
				SpaPackageItemImportOptions<VariableIdentity> options = new SpaPackageItemImportOptions<VariableIdentity>();
				options.Identity = new VariableIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.ServerVariables.Add(options);
			}
			
			foreach( ImportExportPackageSummary<Variable> item in spaPackageImportExportData.ServerVariablesCollection )
			{
				SpaPackageItemImportOptions<Variable> variable = new SpaPackageItemImportOptions<Variable>();
				variable.Identity = new Variable();
				variable.Identity = item.Identity;

				// A Variable is added only when no entry with the same Identity.Id exists yet. The
				// check also sees entries added earlier in this loop, so repeats within the one
				// package collapse to the first occurrence.
				if (spaPackageImportOptions.ServerVariablesCollection.Find((existing) => existing.Identity.Identity.Id == variable.Identity.Identity.Id) == null)
				{
					spaPackageImportOptions.ServerVariablesCollection.Add(variable);
				}
			}
			
			// Device settings are the only category whose loop writes to the data it reads:
			// matching password values are rewritten on the summary before the entry is added.
			foreach( ImportExportPackageSummary<DeviceOverridableSettings> item in spaPackageImportExportData.DeviceSettings )
			{
				SpaPackageItemImportOptions<DeviceOverridableSettings> deviceOverridableSettings = new SpaPackageItemImportOptions<DeviceOverridableSettings>();
				deviceOverridableSettings.Identity = new DeviceOverridableSettings();
				deviceOverridableSettings.Identity = item.Identity;

				// A setting counts as a duplicate when both Name and Namespace are equal under C#
				// string equality, which is ordinal and case-sensitive. Name x in namespace a and
				// Name x in namespace b give two entries, while a second x in namespace a is
				// skipped.
				if (spaPackageImportOptions.DeviceSettings.Find((existing) => existing.Identity.Name == deviceOverridableSettings.Identity.Name && existing.Identity.Namespace == deviceOverridableSettings.Identity.Namespace ) == null)
				{
					// Only names ending in the exact lower-case suffix .password with a non-empty
					// Value are decrypted. A name ending in .Password, or an empty value, passes
					// through unchanged. Name must be non-null, since EndsWith is called on it.
					// This check sits inside the duplicate check, so a skipped duplicate is never
					// decrypted.
					if( item.Identity.Name.EndsWith( ".password", StringComparison.Ordinal ) && !string.IsNullOrEmpty( item.Identity.Value ) )
					{
						//we have to decrypt the password.

						item.Identity.Value = DecryptDeviceSettingsValue(item.Identity.Value);

						// The flag is set only after the decrypted Value has been written back. If
						// DecryptDeviceSettingsValue throws, neither the flag nor the entry is
						// added and the method stops.
						item.Identity.PasswordChanged = true;
					}
					
					// The entry is appended after the password handling, so a non-duplicate
					// setting is added whether or not decryption applied.
					spaPackageImportOptions.DeviceSettings.Add(deviceOverridableSettings);
				}
			}

			// Site summaries follow the plain pattern, one Sites entry each.
			foreach( ImportExportPackageSummary<SiteIdentity> item in spaPackageImportExportData.Sites )
			{
				SpaPackageItemImportOptions<SiteIdentity> options = new SpaPackageItemImportOptions<SiteIdentity>();
				options.Identity = new SiteIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.Sites.Add(options);
			}
			
			foreach ( ImportExportPackageSummary<TargetDefinitionIdentity> item in spaPackageImportExportData.Targets )
			{
				SpaPackageItemImportOptions<TargetDefinitionIdentity> options = new SpaPackageItemImportOptions<TargetDefinitionIdentity>();
				options.Identity = new TargetDefinitionIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.Targets.Add( options );
			}

            foreach ( ImportExportPackageSummary<ThemeIdentity> item in spaPackageImportExportData.Themes )
			{
				SpaPackageItemImportOptions<ThemeIdentity> options = new SpaPackageItemImportOptions<ThemeIdentity>();
				options.Identity = new ThemeIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.Themes.Add( options );
            }
			
			foreach ( ImportExportPackageSummary<ThreadPoolIdentity> item in spaPackageImportExportData.ThreadPools )
			{
				SpaPackageItemImportOptions<ThreadPoolIdentity> options = new SpaPackageItemImportOptions<ThreadPoolIdentity>();
				options.Identity = new ThreadPoolIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.ThreadPools.Add(options);
			}

		    foreach ( ImportExportPackageSummary<TagIdentity> item in spaPackageImportExportData.Tags )
		    {
		        SpaPackageItemImportOptions<TagIdentity> options = new SpaPackageItemImportOptions<TagIdentity>();
		        options.Identity = new TagIdentity();
		        options.Identity = item.Identity;
		        spaPackageImportOptions.Tags.Add( options );
		    }

			// WorkTypes entries carry WorkQueueDefinitionIdentity values.
			foreach ( ImportExportPackageSummary<WorkQueueDefinitionIdentity> item in spaPackageImportExportData.WorkTypes )
			{
				SpaPackageItemImportOptions<WorkQueueDefinitionIdentity> options = new SpaPackageItemImportOptions<WorkQueueDefinitionIdentity>();
				options.Identity = new WorkQueueDefinitionIdentity();
				options.Identity = item.Identity;
				spaPackageImportOptions.WorkTypes.Add( options );
            }

            // Capture control layouts are appended one per summary like the plain lists above.
            foreach ( ImportExportPackageSummary<CaptureControlLayoutIdentity> item in spaPackageImportExportData.CaptureControlLayouts ) {
                SpaPackageItemImportOptions<CaptureControlLayoutIdentity> options = new SpaPackageItemImportOptions<CaptureControlLayoutIdentity>();
                options.Identity = new CaptureControlLayoutIdentity();
                options.Identity = item.Identity;
                spaPackageImportOptions.CaptureControlLayouts.Add( options );
            }

            //Agentic
            foreach ( ImportExportPackageSummary<AIProviderIdentity> item in spaPackageImportExportData.AIAgentProviders ) {
                // AI agent providers are the last category handled. As in every loop here, an
                // empty source list adds nothing to its target list.
                SpaPackageItemImportOptions<AIProviderIdentity> options = new SpaPackageItemImportOptions<AIProviderIdentity>();
                options.Identity = new AIProviderIdentity();
                options.Identity = item.Identity;
                spaPackageImportOptions.AIAgentProviders.Add( options );
            }

        }

	}

}
