/*
 * Carries two save flags, Release and IgnoreSaveWarnings, on the SDK contract and copies them one
 * to one to and from the core model. Neither direction adds any other logic, and flags that are
 * not set are false.
 */
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Integration.GenerativeAI; 
using System;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Integration.GenerativeAI
{
    [DataContract(Name = "AIProcessSaveOptions", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AIProcessSaveOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.GenerativeAI.AIProcessSaveOptions>
    {
        [DataMember(Name = "Release", Order = 0, IsRequired = false)]
        public bool Release { get; set; }

        [DataMember(Name = "IgnoreSaveWarnings", Order = 1, IsRequired = false)]
        public bool IgnoreSaveWarnings { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts an sdk object to a core model object
        /// </summary>
        /// <returns>Core Model object</returns>
        public DalsaTix.Core.Model.Integration.GenerativeAI.AIProcessSaveOptions ConvertToCoreModel()
        {
            // Returns a new core object on every call, and flags absent from incoming data arrive
            // as false, the bool default.
            return new DalsaTix.Core.Model.Integration.GenerativeAI.AIProcessSaveOptions()
            {
                Release = this.Release,
                IgnoreSaveWarnings = this.IgnoreSaveWarnings
            };
        }

        /// <summary>
        /// Converts a core model object to an sdk object
        /// </summary>
        /// <param name="coreModelObject">Core Model Object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.GenerativeAI.AIProcessSaveOptions coreModelObject)
        {
            // A null argument throws; otherwise both flags overwrite the current values.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            this.Release = coreModelObject.Release;
            this.IgnoreSaveWarnings = coreModelObject.IgnoreSaveWarnings;
        }
    }
}
