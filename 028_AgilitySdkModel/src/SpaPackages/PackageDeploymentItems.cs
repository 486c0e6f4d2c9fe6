/*
 * Converts the items that go with a package deployment between the SDK contract and the core
 * model. These are the global and server variables, web service references, device overridable
 * settings, capture project settings and export connector deployment properties, plus a flag to
 * exclude capture project training sets. Each of the six collections is converted only when
 * present: the target collection is created first and then handed to the source collection's
 * conversion method to be filled. The bool is copied in both directions without a check. The two
 * conversions mirror each other member by member, so a member added to one must be added to the
 * other to survive a round trip.
 */
namespace Agility.Sdk.Model.SpaPackages
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.SpaPackages.PackageDeploymentItems"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "PackageDeploymentItems", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PackageDeploymentItems : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.SpaPackages.PackageDeploymentItems>
    {
        /// <summary>
        /// Gets or sets the global variables.
        /// </summary>
        [DataMember(Name = "GlobalVariables", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Variables.SessionVariableCollection GlobalVariables { get; set; }

        /// <summary>
        /// Gets or sets the server variables.
        /// </summary>
        [DataMember(Name = "ServerVariables", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableCollection ServerVariables { get; set; }

        /// <summary>
        /// Gets or sets the web services.
        /// </summary>
        [DataMember(Name = "WebServices", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.References.WebServices.WebServiceReferenceCollection WebServices { get; set; }

        /// <summary>
        /// Gets or sets the device overridable settings.
        /// </summary>
        [DataMember(Name = "DeviceOverridableSettings", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Devices.DeviceOverridableSettingsCollection DeviceOverridableSettings { get; set; }

        /// <summary>
        /// Gets or sets the capture project settings.
        /// </summary>
        [DataMember(Name = "CaptureProjectSettings", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Capture.CaptureProjectSettingsCollection CaptureProjectSettings { get; set; }

        /// <summary>
        /// Gets or sets the export connector deployment properties.
        /// </summary>
        [DataMember(Name = "ExportConnectorDeploymentProperties", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Export.ConnectorDeploymentPropertyCollection ExportConnectorDeploymentProperties { get; set; }

        /// <summary>
        /// Gets or sets the exclude capture project training sets.
        /// </summary>
        [DataMember(Name = "ExcludeCaptureProjectTrainingSets", Order = 7, IsRequired = false)]
        public bool ExcludeCaptureProjectTrainingSets { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.SpaPackages.PackageDeploymentItems ConvertToCoreModel()
        {
            // Each data member is optional on the wire, so any collection may be null after
            // deserialization. Null collections are skipped, and the core member keeps whatever
            // this constructor gives it.
            var coreModelObject = new DalsaTix.Core.Model.SpaPackages.PackageDeploymentItems();
            if (this.GlobalVariables != null)
            {
                // ConvertCollectionToCoreModel is given the target collection, so the core
                // collection has to exist before the call. The same create-then-fill order repeats
                // for every collection below.
                coreModelObject.GlobalVariables = new DalsaTix.Core.Model.Variables.SessionVariableCollection();
                this.GlobalVariables.ConvertCollectionToCoreModel(coreModelObject.GlobalVariables);
            }
            if (this.ServerVariables != null)
            {
                coreModelObject.ServerVariables = new DalsaTix.Core.Model.Variables.VariableCollection();
                this.ServerVariables.ConvertCollectionToCoreModel(coreModelObject.ServerVariables);
            }
            if (this.WebServices != null)
            {
                // The SDK type is WebServiceReferenceCollection but the core target is
                // WebServiceCollection. The conversion method on the SDK collection is what maps
                // one onto the other.
                coreModelObject.WebServices = new DalsaTix.Core.Model.References.WebServices.WebServiceCollection();
                this.WebServices.ConvertCollectionToCoreModel(coreModelObject.WebServices);
            }
            if (this.DeviceOverridableSettings != null)
            {
                coreModelObject.DeviceOverridableSettings = new DalsaTix.Core.Model.Devices.DeviceOverridableSettingsCollection();
                this.DeviceOverridableSettings.ConvertCollectionToCoreModel(coreModelObject.DeviceOverridableSettings);
            }
            if (this.CaptureProjectSettings != null)
            {
                coreModelObject.CaptureProjectSettings = new DalsaTix.Core.Model.Capture.CaptureProjectSettingsCollection();
                this.CaptureProjectSettings.ConvertCollectionToCoreModel(coreModelObject.CaptureProjectSettings);
            }
            if (this.ExportConnectorDeploymentProperties != null)
            {
                coreModelObject.ExportConnectorDeploymentProperties = new DalsaTix.Core.Model.Capture.Export.ConnectorDeploymentPropertyCollection();
                this.ExportConnectorDeploymentProperties.ConvertCollectionToCoreModel(coreModelObject.ExportConnectorDeploymentProperties);
            }
            // This flag is copied with no null check; if the message omitted it, deserialization
            // leaves it false and false is what reaches the core.
            coreModelObject.ExcludeCaptureProjectTrainingSets = this.ExcludeCaptureProjectTrainingSets;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.SpaPackages.PackageDeploymentItems coreModelObject)
        {
            // The argument is checked before any property is set.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core collection is skipped without clearing the property, so calling this on
            // an object that already holds collections keeps the old ones for those members. A
            // non-null core collection always replaces the property with a new collection.
            if (coreModelObject.GlobalVariables != null)
            {
                this.GlobalVariables = new Agility.Sdk.Model.Variables.SessionVariableCollection();
                this.GlobalVariables.ConvertFromCoreModel(coreModelObject.GlobalVariables);
            }
            if (coreModelObject.ServerVariables != null)
            {
                this.ServerVariables = new Agility.Sdk.Model.Variables.VariableCollection();
                this.ServerVariables.ConvertFromCoreModel(coreModelObject.ServerVariables);
            }
            if (coreModelObject.WebServices != null)
            {
                // This mirrors the to-core step: the core WebServiceCollection is read into the
                // SDK's WebServiceReferenceCollection type.
                this.WebServices = new Agility.Sdk.Model.References.WebServices.WebServiceReferenceCollection();
                this.WebServices.ConvertFromCoreModel(coreModelObject.WebServices);
            }
            if (coreModelObject.DeviceOverridableSettings != null)
            {
                this.DeviceOverridableSettings = new Agility.Sdk.Model.Devices.DeviceOverridableSettingsCollection();
                this.DeviceOverridableSettings.ConvertFromCoreModel(coreModelObject.DeviceOverridableSettings);
            }
            if (coreModelObject.CaptureProjectSettings != null)
            {
                this.CaptureProjectSettings = new Agility.Sdk.Model.Capture.CaptureProjectSettingsCollection();
                this.CaptureProjectSettings.ConvertFromCoreModel(coreModelObject.CaptureProjectSettings);
            }
            if (coreModelObject.ExportConnectorDeploymentProperties != null)
            {
                // None of these steps depends on another, since each one writes only its own
                // property.
                this.ExportConnectorDeploymentProperties = new Agility.Sdk.Model.Capture.Export.ConnectorDeploymentPropertyCollection();
                this.ExportConnectorDeploymentProperties.ConvertFromCoreModel(coreModelObject.ExportConnectorDeploymentProperties);
            }
            // The flag is copied last and unconditionally, so after this call it always matches
            // the core object.
            this.ExcludeCaptureProjectTrainingSets = coreModelObject.ExcludeCaptureProjectTrainingSets;
        }
    }
}
