using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Devices;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Variables;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.SpaPackages
{
	/// <summary>
	/// Represents the collection of items that are not specific to a version of any artifact
	/// and may be deployed independently from a SPA package.
	///
	/// </summary>
	[DataContract]
	public class PackageDeploymentItems
	{
		/// <summary>
		/// Creates a new <see cref="PackageDeploymentItems"/> instance.
		///
		/// </summary>
		public PackageDeploymentItems()
		{
			// All six collections start empty and training sets are included by default.
			Initialize();
		}

		/// <summary>
		/// Gets or sets the collection of global variables to include in the export.
		///
		/// </summary>
		[DataMember]
		public SessionVariableCollection GlobalVariables { get; set; }


		/// <summary>
		/// Gets or sets the collection of server variables to include in the export.
		///
		/// </summary>
		[DataMember]
		public VariableCollection ServerVariables { get; set; }

		/// <summary>
		/// Gets or sets the collection of web service references to include in any export that includes this
		/// package deployment.
		///
		/// </summary>
		[DataMember]
		public WebServiceCollection WebServices { get; set; }

		/// <summary>
		/// Gets or sets the collection of device overridable settings to include in the export.
		///
		/// </summary>
		[DataMember]
		public DeviceOverridableSettingsCollection DeviceOverridableSettings { get; set; }

		/// <summary>
		/// Gets or sets the collection of capture project settings to include in the export.
		///
		/// </summary>
		[DataMember]
		public CaptureProjectSettingsCollection CaptureProjectSettings { get; set; }

		/// <summary>
		/// Gets or sets the collection of export connector properties defined for the export connectors in
		/// the selected capture project settings.
		///
		/// </summary>
		[DataMember]
		public ConnectorDeploymentPropertyCollection ExportConnectorDeploymentProperties { get; set; }

		/// <summary>
		/// Gets or sets the option indicating whether to exclude any training sets for capture projects in
		/// the deployment package. This option is ignored if the package does not include any capture
		/// projects.
		///
		/// </summary>
		[DataMember]
		public bool ExcludeCaptureProjectTrainingSets { get; set; }

		/// <summary>
		/// Initializes defaults.
		///
		/// </summary>
		private void Initialize()
		{
			// A deployment that carries none of these kinds of items has empty collections, not
			// null, so callers can iterate without checks.
			GlobalVariables = new SessionVariableCollection();
			ServerVariables = new VariableCollection();
			WebServices = new WebServiceCollection();
			DeviceOverridableSettings = new DeviceOverridableSettingsCollection();
			CaptureProjectSettings = new CaptureProjectSettingsCollection();
			ExportConnectorDeploymentProperties = new ConnectorDeploymentPropertyCollection();
			// False means capture project training sets are kept in the package.
			ExcludeCaptureProjectTrainingSets = false;

		}

		/// <summary>
		/// Called when deserializing.
		///
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			// Runs before members are read because the serializer skips the constructor. Any
			// collection missing from the payload is therefore empty rather than null.
			Initialize();
		}

	}

}
