using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Licensing;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.RetentionPolicy;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tenants
{
	/// <summary>
	/// Represents a tenant
	///
	/// </summary>
	[DataContract]
	public class Tenant
	{
		/// <summary>
		/// Creates new tenant with associated objects.
		///
		/// </summary>
		public Tenant()
		{
			// Builds the nested objects first, because the Code property reads and writes through
			// Identity and would fail if Identity were null.
			Initialize();
		}

		/// <summary>
		/// Gets or sets the identity of the tenant.
		///
		/// </summary>
		[DataMember]
		public TenantIdentity Identity { get; set; }


		/// <summary>
		/// Gets or sets the description of tenant.
		///
		/// </summary>
		/// <value>The description.</value>
		[DataMember]
		public string Description { get; set; }


		/// <summary>
		/// Initialize does not create this. It stays null until it is assigned or received, as do
		/// the other license, connection-string, data center, storage and misc-data members, so
		/// callers must check for null.
		/// </summary>
		[DataMember]
		public ProductLicenses ProductLicenses { get; set; }

		[DataMember]
		public ProductLicenses DevelopmentLicenses { get; set; }

		/// <summary>
		/// Code has no storage of its own and lives in Identity, so it is serialized twice. With no
		/// Order set, the serializer reads members alphabetically. Code is therefore written into
		/// the Identity built by Initialize, and that Identity is then replaced when Identity is
		/// read, so the Code inside Identity is the one that stays.
		/// </summary>
		[DataMember]
		public string Code
		{
			get
			{
				// Throws if Identity has been set to null.
				return Identity.Code;
			}
			set
			{
				Identity.Code = value;
			}
		}

		/// <summary>
		/// Gets or sets <see cref="TenantData"/> associated with the current tenant.
		///
		/// </summary>
		[DataMember]
		public TenantData TenantData { get; set; }

		[DataMember]
		public short Status { get; set; }

		[DataMember]
		public TenantStatuses TenantStatuses { get; set; }

		/// <summary>
		/// master tenant itself can have the expiry date.
		/// The backup tenants cant have the expiry date local to themselves.
		/// If the tenant has expiry data , tenant automatically deleted after the expiry date.
		///
		/// </summary>
		[DataMember]
		public DateTime? ExpiryDate { get; set; }

		/// <summary>
		/// whole license string in compressed format
		///
		/// </summary>
		[DataMember]
		public string License { get; set; }

		/// <summary>
		/// tenant admin username
		///
		/// </summary>
		[DataMember]
		public string AdministratorUserID { get; set; }

		/// <summary>
		/// tenant admin password
		///
		/// </summary>
		[DataMember]
		public string AdministratorPassword { get; set; }

		/// <summary>
		/// tenant admin resourceidentity
		///
		/// </summary>
		[DataMember]
		public ResourceIdentity Administrator { get; set; }

		/// <summary>
		/// Creation date
		///
		/// </summary>
		[DataMember]
		public DateTime DateStarted { get; set; }

		/// <summary>
		/// date when tenant details was modified, for instance, expiry date
		///
		/// </summary>
		[DataMember]
		public DateTime LastModifiedDate { get; set; }

		/// <summary>
		/// user who modified the tenant details, for instance, expiry date
		///
		/// </summary>
		[DataMember]
		public string LastModifiedUser { get; set; }

		/// <summary>
		/// Gets or sets the connection string used for the tenant.
		///
		/// </summary>
		[DataMember]
		public string ConnectionString { get; set; }

		/// <summary>
		/// Gets or sets the simulator connection strings
		///
		/// </summary>
		/// <value>The simulator connection strings.</value>
		[DataMember]
		public DeploymentConnectionStrings SimulatorConnectionStrings { get; set; }

		/// <summary>
		/// None of the four DeploymentConnectionStrings members is created by Initialize, so each
		/// is null unless set.
		/// </summary>
		[DataMember]
		public DeploymentConnectionStrings ReportingStagingConnectionStrings { get; set; }

		[DataMember]
		public DeploymentConnectionStrings MainConnectionStrings { get; set; }

		[DataMember]
		public DeploymentConnectionStrings ReportingMainConnectionStrings { get; set; }

		/// <summary>
		/// db server information of tenant.
		///
		/// </summary>
		[DataMember]
		public TenantDBServerIdentity TenantDBServerIdentity { get; set; }

		/// <summary>
		/// reporting settings for tenant
		///
		/// </summary>
		[DataMember]
		public TenantReportingSettings TenantReportingSettings { get; set; }

		/// <summary>
		/// Replication specific settings.
		///
		/// </summary>
		[DataMember]
		public IgnoreErrorType IgnoreError { get; set; }

		/// <summary>
		///  Defines date center detail
		///
		/// </summary>
		[DataMember]

#pragma warning disable CA1724
		[SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "DataCenter", Justification = "Not required")]
#pragma warning restore CA1724
		public DataCenter DataCenter { get; set; }

		[DataMember]
		public StorageAccount StorageAccount { get; set; }

		/// <summary>
		/// List of DeploymentLicense will be used while reading data from database. 
		///
		/// </summary>
		[DataMember]
		public DeploymentLicenseAllocationCollection DeploymentLicenseAllocations { get; set; }

		/// <summary>
		/// Provide additional information in case of any kind of failure regarding the current tenant action
		///
		/// </summary>
		[DataMember]
		public string ActionStatusMessage { get; set; }

		/// <summary>
		/// Get or Set the Version of Production-Db if it was updated while updating this tenant to higher version 
		///
		/// </summary>
		[DataMember]
		public string ProductionDBVersion { get; set; }

		[DataMember]
		public TenantMiscEnvDataCollection TenantMiscEnvDataCollection { get; set; }

		[DataMember]
		public bool PasswordChanged { get; set; }

		[DataMember]
		public RetentionPolicyServerSettings RetentionPolicySettings { get; set; }

		/// <summary>
		/// Initialize defaults
		///
		/// </summary>
		private void Initialize()
		{
			// Identity must exist before Code is read or written.
			Identity = new TenantIdentity();
			TenantData = new TenantData();
			TenantDBServerIdentity = new TenantDBServerIdentity();
			// Empty strings rather than null, so these can be shown or compared without null
			// checks.
			LastModifiedUser = string.Empty;
			Administrator = new ResourceIdentity();
			Administrator.AutomaticallyPopulate = false; // do not want to populate this because we use this only to store the user id - one we set it
			TenantReportingSettings = new TenantReportingSettings();
			DeploymentLicenseAllocations = new DeploymentLicenseAllocationCollection();
			ActionStatusMessage = string.Empty;
			RetentionPolicySettings = new RetentionPolicyServerSettings();
		}

		/// <summary>
		/// This function gets called while deserializing the current tenant
		///
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// The data contract serializer does not run the constructor, so the defaults are
			// rebuilt here before any member is read. A member missing from the payload keeps its
			// default instead of being null.
			Initialize();
		}


	}

}
