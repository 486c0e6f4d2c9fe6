/*
 * Defines RPA data contracts for projects, robots, robot settings, robot signatures and robot
 * summaries, each mapped to and from its core counterpart. The two identity classes carry only a
 * name. RPARobotSettings and RPARobotSummary embed those identities, and RPARobotSignature embeds
 * input and output data models. Each ConvertToCoreModel builds a new core object and recurses into
 * its nested contracts. Each ConvertFromCoreModel checks its argument for null, then fills the
 * nested objects created by its constructor in place.
 */
using System.Runtime.Serialization;

using DalsaTix.Core.Model.QuickRPA;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using core = DalsaTix.Core.Model;
using service = Agility.Sdk.Model.Server;
using SdkIntegration = Agility.Sdk.Model.Integration;
#pragma warning disable 1591

namespace Agility.Sdk.Model.QuickRPA
{
    [DataContract(Name = "RPAProjectIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RPAProjectIdentity : IExtensibleDataObject, ICoreModelConvertible<core.QuickRPA.RPAProjectIdentity>
    {
        /// <summary>
        /// Name is stored in this explicit field. Its accessors only read and write it, so it
        /// behaves like the auto-properties elsewhere.
        /// </summary>
        private string name;
        public RPAProjectIdentity()
        {
            // Name starts as an empty string rather than null.
            this.Name = string.Empty;
        }

        [DataMember(Name = "Name", Order = 0, IsRequired = false)]
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public ExtensionDataObject ExtensionData { get; set; }

        public core.QuickRPA.RPAProjectIdentity ConvertToCoreModel()
        {
            // Copies the name into a new core identity on each call.
            return new core.QuickRPA.RPAProjectIdentity()
            {
                Name = this.Name
            };
        }
        public void ConvertFromCoreModel(core.QuickRPA.RPAProjectIdentity coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
        }
    }

    /// <summary>
    /// Gives the list of project identities its own collection contract name. Its element types are
    /// fixed by the BaseCollection type arguments.
    /// </summary>
    [CollectionDataContract(Name = "RPAProjectIdentityCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RPAProjectIdentityCollection : BaseCollection<RPAProjectIdentity, core.QuickRPA.RPAProjectIdentity>
    {
        public RPAProjectIdentityCollection() : base() { }
    }

    [DataContract(Name = "RPARobotIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RPARobotIdentity : IExtensibleDataObject, ICoreModelConvertible<core.QuickRPA.RPARobotIdentity>
    {
        /// <summary>
        /// Like RPAProjectIdentity, the robot identity starts with an empty name.
        /// </summary>
        public RPARobotIdentity()
        {
            this.Name = string.Empty;
        }

        [DataMember(Name = "Name", Order = 0, IsRequired = false)]
        public string Name { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public core.QuickRPA.RPARobotIdentity ConvertToCoreModel()
        {
            return new core.QuickRPA.RPARobotIdentity()
            {
                Name = this.Name
            };
        }
        public void ConvertFromCoreModel(core.QuickRPA.RPARobotIdentity coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
        }
    }

    [DataContract(Name = "RPARobotSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RPARobotSettings : IExtensibleDataObject, ICoreModelConvertible<core.QuickRPA.RPARobotSettings>
    {
        /// <summary>
        /// The site, project and robot identities are created here so ConvertFromCoreModel can fill
        /// them in place. InputDataObjectJson is left null.
        /// </summary>
        public RPARobotSettings()
        {
            this.SiteIdentity = new SdkIntegration.IntegrationSiteIdentity2();
            this.ProjectIdentity = new RPAProjectIdentity();
            this.RobotIdentity = new RPARobotIdentity();
        }

        [DataMember(Name = "SiteIdentity", Order = 0, IsRequired = false)]
        public SdkIntegration.IntegrationSiteIdentity2 SiteIdentity { get; set; }

        [DataMember(Name = "ProjectIdentity", Order = 1, IsRequired = false)]
        public RPAProjectIdentity ProjectIdentity { get; set; }

        [DataMember(Name = "RobotIdentity", Order = 2, IsRequired = false)]
        public RPARobotIdentity RobotIdentity { get; set; }

        /// <summary>
        /// Kept and passed on as an opaque string. Neither conversion method parses it.
        /// </summary>
        [DataMember(Name = "InputDataObjectJson", Order = 3, IsRequired = false)]
        public string InputDataObjectJson { get; set; }

        /// <summary>
        /// This short is cast to ProcessDataObjectItem without a range check, so 3 becomes
        /// (ProcessDataObjectItem)3. ConvertFromCoreModel casts it back to short.
        /// </summary>
        [DataMember(Name = "InputDataFilter", Order = 4, IsRequired = false)]
        public short InputDataFilter { get; set; }

        [DataMember(Name = "MultipleItemsReturned ", Order = 5, IsRequired = false)]
        public bool MultipleItemsReturned { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
        public core.QuickRPA.RPARobotSettings ConvertToCoreModel()
        {
            // SiteIdentity, ProjectIdentity and RobotIdentity are dereferenced with no null check,
            // so they must be non-null when this runs.
            return new core.QuickRPA.RPARobotSettings()
            {
                SiteIdentity = this.SiteIdentity.ConvertToCoreModel(),
                ProjectIdentity = this.ProjectIdentity.ConvertToCoreModel(),
                RobotIdentity = this.RobotIdentity.ConvertToCoreModel(),
                InputDataObjectJson = this.InputDataObjectJson,
                InputDataFilter = (core.Enumerations.ProcessDataObjectItem)this.InputDataFilter,
                MultipleItemsReturned = this.MultipleItemsReturned
            };
        }
        public void ConvertFromCoreModel(core.QuickRPA.RPARobotSettings coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Each identity is filled in place, so the instances made by the constructor are kept.
            this.SiteIdentity.ConvertFromCoreModel(coreModelObject.SiteIdentity);
            this.ProjectIdentity.ConvertFromCoreModel(coreModelObject.ProjectIdentity);
            this.RobotIdentity.ConvertFromCoreModel(coreModelObject.RobotIdentity);
            this.InputDataObjectJson = coreModelObject.InputDataObjectJson;
            this.InputDataFilter = (short)coreModelObject.InputDataFilter;
            this.MultipleItemsReturned = coreModelObject.MultipleItemsReturned;
        }
    }

    [DataContract(Name = "RPARobotSignature", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RPARobotSignature : IExtensibleDataObject, ICoreModelConvertible<core.QuickRPA.RPARobotSignature>
    {
        /// <summary>
        /// Only the two data models are created here. Name and Description start null.
        /// </summary>
        public RPARobotSignature()
        {
            this.InputDataModel = new service.DataModel();
            this.OutputDataModel = new service.DataModel();
        }

        [DataMember(Name = "Name", Order = 0, IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Name = "Description", Order = 1, IsRequired = false)]
        public string Description { get; set; }

        [DataMember(Name = "InputDataModel", Order = 2, IsRequired = false)]
        public service.DataModel InputDataModel { get; set; }

        [DataMember(Name = "OutputDataModel", Order = 3, IsRequired = false)]
        public service.DataModel OutputDataModel { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
        public core.QuickRPA.RPARobotSignature ConvertToCoreModel()
        {
            // Both data models are dereferenced with no null check, so each must be set before
            // conversion.
            return new core.QuickRPA.RPARobotSignature()
            {
                Name = this.Name,
                Description = this.Description,
                InputDataModel = this.InputDataModel.ConvertToCoreModel(),
                OutputDataModel = this.OutputDataModel.ConvertToCoreModel()
            };
        }
        public void ConvertFromCoreModel(core.QuickRPA.RPARobotSignature coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Name = coreModelObject.Name;
            this.Description = coreModelObject.Description;
            // The input and output models are filled in place from their core counterparts rather
            // than replaced.
            this.InputDataModel.ConvertFromCoreModel(coreModelObject.InputDataModel);
            this.OutputDataModel.ConvertFromCoreModel(coreModelObject.OutputDataModel);
        }
    }

    [DataContract(Name = "RPARobotSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RPARobotSummary : IExtensibleDataObject, ICoreModelConvertible<core.QuickRPA.RPARobotSummary>
    {
        public RPARobotSummary()
        {
            // The robot identity is created up front so ConvertFromCoreModel can fill it.
            // IconAsBase64 starts null.
            this.RobotIdentity = new RPARobotIdentity();
        }

        [DataMember(Name = "RobotIdentity", Order = 0, IsRequired = false)]
        public RPARobotIdentity RobotIdentity { get; set; }

        /// <summary>
        /// Passed through in both directions as text. It is not decoded or checked here.
        /// </summary>
        [DataMember(Name = "IconAsBase64", Order = 1, IsRequired = false)]
        public string IconAsBase64 { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
        public core.QuickRPA.RPARobotSummary ConvertToCoreModel()
        {
            // RobotIdentity must be non-null here, because it is converted without a check.
            return new core.QuickRPA.RPARobotSummary()
            {
                RobotIdentity = this.RobotIdentity.ConvertToCoreModel(),
                IconAsBase64 = this.IconAsBase64
            };
        }
        public void ConvertFromCoreModel(core.QuickRPA.RPARobotSummary coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.RobotIdentity.ConvertFromCoreModel(coreModelObject.RobotIdentity);
            this.IconAsBase64 = coreModelObject.IconAsBase64;
        }
    }

    /// <summary>
    /// Gives the list of robot summaries its own collection contract name on the wire.
    /// </summary>
    [CollectionDataContract(Name = "RPARobotSummaryCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class RPARobotSummaryCollection : BaseCollection<RPARobotSummary, core.QuickRPA.RPARobotSummary>
    {
        public RPARobotSummaryCollection() : base() { }
    }
}
