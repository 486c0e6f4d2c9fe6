/*
 * Upgrade code reads stored configuration and metadata through this class, which hands each
 * request to a repository built by RepositoryFactory and returns that repository's result
 * unchanged. Nearly every method follows one pattern: open a TransactionScope from
 * TransactionFactory with TransactionScopeOption.Suppress, call the repository, call Complete, and
 * return once the scope is disposed. Under System.Transactions, Suppress means the read does not
 * join any ambient transaction the caller has open. The class holds no fields, so the methods
 * share no state and can be called in any order; GetSystemSettings alone skips the scope and
 * delegates to ProcessReader.
 */
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Capture.Import;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.LinkedServers;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Tenants;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Processes;
using DalsaTix.Common.Database;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Transactions;
using DalsaTix.Core.Model.Interfaces.Repository;

namespace DalsaTix.Core.Upgrade {
	/// <summary>
	/// A manager class to handle reading data from the database for upgrades.
	/// </summary>
	public class UpgradeReader {
		/// <summary>
		/// Passes the filter to the repository as given; a new upgrade repository is created on
		/// every call, so no repository instance outlives the method.
		/// </summary>
		public VariableCollection GetServerVariablesInfoAndValue(ServerVariablesFilter serverVariablesFilter) {
			// The repository result replaces this empty collection, so the caller receives
			// whatever the repository returns, null included, and not necessarily this instance.
			VariableCollection results = new VariableCollection();
			// With Suppress, the read is neither enlisted in nor rolled back with any transaction
			// the caller holds.
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress)) {
				results = RepositoryFactory.CreateUpgradeRepository().GetServerVariablesInfoAndValue(serverVariablesFilter);
				// If the repository call throws, Complete is skipped and the using block still
				// disposes the scope before the exception reaches the caller.
				scope.Complete();
			}
			return results;
		}

		/// <summary>
		/// CA1024 is suppressed so this stays a method: each call creates a repository and reads
		/// afresh, which a property getter would hide.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should not be a property")]
		public StorageAccountCollection GetStorageAccountsForUpgrade() {
			StorageAccountCollection results = new StorageAccountCollection();
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress)) {
				results = RepositoryFactory.CreateUpgradeRepository().GetStorageAccountsForUpgrade();
				scope.Complete();
			}
			return results;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should not be a property")]
		public TenantDBServerCollection GetDBServersForUpgrade() {
			TenantDBServerCollection results = new TenantDBServerCollection();
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress)) {
				results = RepositoryFactory.CreateUpgradeRepository().GetDBServersForUpgrade();
				scope.Complete();
			}
			return results;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should not be a property")]
		public ExportConnectorMappingForUpgradeCollection GetExportConnectorMappingsForUpgrade() {
			ExportConnectorMappingForUpgradeCollection results = new ExportConnectorMappingForUpgradeCollection();
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress)) {
				results = RepositoryFactory.CreateUpgradeRepository().GetExportConnectorMappingsForUpgrade();
				scope.Complete();
			}
			return results;
		}


		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should not be a property")]
		public LinkedServerCollection GetLinkedServersForUpgrade() {
			LinkedServerCollection results = new LinkedServerCollection();
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress)) {
				results = RepositoryFactory.CreateUpgradeRepository().GetLinkedServersForUpgrade();
				scope.Complete();
			}
			return results;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a Method.")]
		public SystemSettings GetSystemSettings() {
			// Unlike the other readers, no suppressed scope is opened here; a new ProcessReader is
			// created per call and any transaction handling is left to it.
			ProcessReader reader = new ProcessReader();
			return reader.GetSystemSettings();
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should not be a property")]
		public WebServiceCollection GetWebServicesForUpgrade() {
			WebServiceCollection results = new WebServiceCollection();
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress)) {
				results = RepositoryFactory.CreateUpgradeRepository().GetWebServicesForUpgrade();
				scope.Complete();
			}
			return results;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "its ok")]
		public IntegrationSiteInfoCollection GetIntegrationSitesForUpgrade() {
			IntegrationSiteInfoCollection results = new IntegrationSiteInfoCollection();
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress)) {
				// This is the only method here that uses the integration repository rather than
				// the upgrade repository; the scope pattern is otherwise the same.
				results = RepositoryFactory.CreateIntegrationRepository().GetIntegrationSitesForUpgrade();
				scope.Complete();
			}
			return results;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is a Method.")]
		public ImportConnectionCollection GetImportConnectionsForUpgrade() {
			ImportConnectionCollection results = new ImportConnectionCollection();
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress)) {
				results = RepositoryFactory.CreateUpgradeRepository().GetImportConnectionsForUpgrade();
				scope.Complete();
			}
			return results;
		}

		/// <summary>
		/// This method carries no CA1024 suppression, though it is parameterless like the others;
		/// the read pattern is identical.
		/// </summary>
		public SpaPackageCollection GetPackageCollection() {
			SpaPackageCollection results = new SpaPackageCollection();
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress)) {
				results = RepositoryFactory.CreateUpgradeRepository().GetPackageCollection();
				scope.Complete();
			}
			return results;
		}

		/// <summary>
		/// The argument is forwarded to the repository, and the identity the repository returns,
		/// not the argument, becomes the result.
		/// </summary>
		public JobScheduleIdentity GetJobScheduleIdentity(JobScheduleIdentity jobScheduleIdentity) {
			// This new instance is discarded as soon as the repository call returns.
			JobScheduleIdentity results = new JobScheduleIdentity();
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress)) {
				results = RepositoryFactory.CreateUpgradeRepository().GetJobScheduleIdentity(jobScheduleIdentity);
				scope.Complete();
			}
			return results;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is ok")]
		public DotNetActivityCollection GetExpressionNodes() {
			// No empty instance is built first here, unlike the collection methods above; the
			// result is only what the repository supplies.
			DotNetActivityCollection results = null;
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress)) {
				results = RepositoryFactory.CreateUpgradeRepository().GetExpressionNodes();
				scope.Complete();
			}
			return results;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Needs to be a method")]
		public System.Collections.Generic.List<Site> GetAllLegacySites() {
			System.Collections.Generic.List<Site> results = null;
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress)) {
				results = RepositoryFactory.CreateUpgradeRepository().GetAllLegacySites();
				scope.Complete();
			}
			return results;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Needs to be a method")]
		public System.Collections.Generic.List<Theme> GetAllLegacyThemes() {
			System.Collections.Generic.List<Theme> results = null;
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress)) {
				results = RepositoryFactory.CreateUpgradeRepository().GetAllLegacyThemes();
				scope.Complete();
			}
			return results;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Needs to be a method")]
		public WorkQueueDefinitionCollection GetWorkQueueBooleanMetadata() {
			WorkQueueDefinitionCollection results = null;
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress)) {
				results = RepositoryFactory.CreateUpgradeRepository().GetWorkQueueBooleanMetadata();
				scope.Complete();
			}
			return results;
		}

		public string GetCEBPMSettings() {
			// String.Empty is overwritten by the repository value, so the caller gets an empty
			// string only when the repository itself returns one.
			String results = String.Empty;
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress)) {
				results = RepositoryFactory.CreateUpgradeRepository().GetCEBPMSettings();
				scope.Complete();
			}
			return results;
		}

		/// <summary>
		/// The flag goes unchanged to the repository, which chooses the job-history source from it;
		/// this method does no selection of its own.
		/// </summary>
		public JobHistoryCollection GetJobHistory(Boolean getFromArchiveDB) {
			JobHistoryCollection results = null;
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress)) {
				results = RepositoryFactory.CreateUpgradeRepository().GetJobHistory(getFromArchiveDB);
				scope.Complete();
			}
			return results;
		}

		[SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "MFP", Justification = "Required")]
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Method is required")]
		public FormCollection GetAllDocumentTypeForms() {
			FormCollection results = new FormCollection();
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress)) {
				results = RepositoryFactory.CreateUpgradeRepository().GetAllDocumentTypeForms();
				scope.Complete();
			}
			return results;
		}

		/// <summary>
		/// The editor type is forwarded to the repository's GetRules; the public name differs from
		/// the repository method, but no filtering is added here.
		/// </summary>
		public RuleMetaDataCollection GetRulesOfType(DalsaTix.Core.Model.Enumerations.RuleEditorType editorType) {
			RuleMetaDataCollection results = new RuleMetaDataCollection();
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress)) {
				results = RepositoryFactory.CreateUpgradeRepository().GetRules(editorType);
				scope.Complete();
			}
			return results;
		}

		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This is required")]
		public AIProviderCollection GetAIProviders() {
			AIProviderCollection results = new AIProviderCollection();
			using(TransactionScope scope = TransactionFactory.CreateTransaction(TransactionScopeOption.Suppress)) {
				results = RepositoryFactory.CreateUpgradeRepository().GetAIProviders();
				scope.Complete();
			}
			return results;
		}
	}
}
