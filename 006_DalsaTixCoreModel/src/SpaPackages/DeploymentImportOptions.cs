using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{

	/// <summary>
	/// Represents the options to use when importing package items that were exported with the package.
	///
	/// </summary>
	[DataContract]
    public class DeploymentImportOptions
    {
		/// <summary>
		/// Creates new instance of deployment.
		///
		/// </summary>
		public DeploymentImportOptions()
		{
			// Initialize sets nothing, so every option starts false until the caller turns it on.
			Initialize();
		}

		/// <summary>
		/// Gets or sets the option to indicate whether security tokens should be imported.
		///
		/// </summary>
		[DataMember]
		public bool ImportSecurityTokens { get; set; }

		/// <summary>
		/// Gets or sets the option to indicate whether security roles should be imported.
		///
		/// </summary>
		[DataMember]
		public bool ImportSecurityRoles { get; set; }

		/// <summary>
		/// Gets or sets the option to indicate whether users, groups or other roles in a security role
		/// should be imported as well.
		///
		/// </summary>
		[DataMember]
		public bool ImportRoleMembers { get; set; }

		/// <summary>
		/// Gets or sets the option to indicate whether to overwrite the definition of existing security
		/// roles with the role definitions in the deployment.
		///
		/// </summary>
		[DataMember]
		public bool OverwriteExistingRoles { get; set; }

		/// <summary>
		/// Gets or sets the option to overwrite existing server variables with the ones in the deployment.
		///
		/// </summary>
		[DataMember]
		public bool OverwriteExistingServerVariables { get; set; }

        /// <summary>
        /// Gets or sets the option to overwrite existing global variables with the ones in the deployment.
        ///
        /// </summary>
        [DataMember]
        public bool OverwriteExistingGlobalVariables { get; set; }

        /// <summary>
        /// Gets or sets the option to overwrite existing web service references with the ones in the deployment.
        ///
        /// </summary>
        [DataMember]
        public bool OverwriteWebServiceReferences { get; set; }

        /// <summary>
        /// Gets or sets the option to overwrite existing devices with the ones in the deployment.
        ///
        /// </summary>
        [DataMember]
        public bool OverwriteExistingDevices { get; set; }

        /// <summary>
        /// Gets or sets the option to overwrite existing device profiles with the ones in the deployment.
        ///
        /// </summary>
        [DataMember]
        public bool OverwriteExistingDeviceProfiles { get; set; }

        /// <summary>
        /// Gets or sets the option to overwrite existing device settings with the ones in the deployment.
        ///
        /// </summary>
        [DataMember]
        public bool OverwriteExistingDeviceSettings { get; set; }

        /// <summary>
        /// Gets or sets the option to include export connector mappings in the deployment.
        ///
        /// </summary>
        [DataMember]
        public bool IncludeExportConnectorMappings { get; set; }


        /// <summary>
        /// No default is set for this either, so it is false unless the caller or the payload sets
        /// it.
        /// </summary>
        [DataMember]
        public bool OverwriteNonVersionedItems { get; set; }

        /// <summary>
        /// Initializes defaults.
        ///
        /// </summary>
        private void Initialize()
		{

		}

		/// <summary>
		/// Called when deserializing.
		///
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Runs before members are read because the constructor is skipped. Since Initialize
			// assigns nothing, any option absent from the payload ends up false, the field
			// default.
			Initialize();
		}


	}

}
