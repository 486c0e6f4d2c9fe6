/*
 * Wraps a DeploymentScheduleSettings object in the schedule data contract and converts it to and
 * from the core ScheduleSettings. Both conversions only delegate to DeploymentScheduleSettings's
 * own conversion.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.JobSchedules;
using Agility.Sdk.Model.Variables;
using CoreCategories = DalsaTix.Core.Model.Categories;
using CoreJobSchedulers = DalsaTix.Core.Model.JobSchedulers;
using CoreVariables = DalsaTix.Core.Model.Variables;

namespace Agility.Sdk.Model.JobSchedulers
{
    [DataContract(Name = "ScheduleSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ScheduleSettings : IExtensibleDataObject, ICoreModelConvertible<CoreJobSchedulers.ScheduleSettings>
    {
        public ScheduleSettings()
        {
            // Created eagerly so a new instance always carries deployment settings.
            DeploymentScheduleSettings = new DeploymentScheduleSettings();
        }

        /// <summary>
        /// Order 0 fixes its position in the serialized contract.
        /// </summary>
        [DataMember(Name = "DeploymentScheduleSettings", Order = 0, IsRequired = false)]
        public DeploymentScheduleSettings DeploymentScheduleSettings { get; set; }

        /// <summary>
        /// Preserves unknown XML elements across IExtensibleDataObject round trips.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Each call returns a new core object, and the core deployment settings are always set.
        /// </summary>
        public CoreJobSchedulers.ScheduleSettings ConvertToCoreModel()
        {
            var returnValue = new CoreJobSchedulers.ScheduleSettings();
            // Default deployment settings are used if DeploymentScheduleSettings is null.
            returnValue.DeploymentScheduleSettings = (DeploymentScheduleSettings ?? new DeploymentScheduleSettings()).ConvertToCoreModel();
            return returnValue;

        }

        public void ConvertFromCoreModel(CoreJobSchedulers.ScheduleSettings coreModelObject)
        {
            //validate parameter
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core value keeps the current DeploymentScheduleSettings, which on a new
            // instance is the one the constructor created.
            if (coreModelObject.DeploymentScheduleSettings != null)
            {
                // A fresh instance replaces the current one, so an object the caller still holds
                // is not written into.
                DeploymentScheduleSettings = new DeploymentScheduleSettings();
                DeploymentScheduleSettings.ConvertFromCoreModel(coreModelObject.DeploymentScheduleSettings);
            }

        }
    }
}
