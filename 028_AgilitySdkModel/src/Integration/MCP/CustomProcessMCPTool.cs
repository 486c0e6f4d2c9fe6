/*
 * Maps a custom-process tool description between the serializable SDK contract and its core-model
 * counterpart, carrying a process id and two variable-description collections. ConvertToCoreModel
 * builds a fresh core object and fills it from this instance. ConvertFromCoreModel writes into
 * this instance instead, creating collections only when they are missing. The collection class
 * extends the base collection with this tool and its core type as item types.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration.MCP
{
    [DataContract(Name = "CustomProcessMCPTool", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class CustomProcessMCPTool : ICoreModelConvertible<DalsaTix.Core.Model.Integration.MCP.CustomProcessMCPTool>
    {
        [DataMember(Name = "ProcessId", Order = 0, IsRequired = false)]
        public string ProcessId { get; set; }

        [DataMember(Name = "InputVariableDescriptions ", Order = 1, IsRequired = false)]
        public VariableDescriptionCollection InputVariableDescriptions { get; set; }

        [DataMember(Name = "OutputVariableDescriptions", Order = 2, IsRequired = false)]
        public VariableDescriptionCollection OutputVariableDescriptions { get; set; }

        #region IConvertible

        public DalsaTix.Core.Model.Integration.MCP.CustomProcessMCPTool ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Integration.MCP.CustomProcessMCPTool();

            coreModelObject.ProcessId = ProcessId;
            // Each collection is converted only when set. The core object's own collection is
            // passed as the argument and no new one is assigned, so a null SDK collection leaves
            // the core collection as the core constructor left it.
            if (InputVariableDescriptions != null)
                InputVariableDescriptions.ConvertCollectionToCoreModel(coreModelObject.InputVariableDescriptions);
            if (OutputVariableDescriptions != null)
                OutputVariableDescriptions.ConvertCollectionToCoreModel(coreModelObject.OutputVariableDescriptions);

            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.MCP.CustomProcessMCPTool coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.ProcessId = coreModelObject.ProcessId;
            // The SDK collection is created only when absent, so an existing instance is reused
            // and the core items are converted into it. Unlike ConvertToCoreModel, the core
            // collections are not tested for null here.
            if (this.InputVariableDescriptions == null)
                this.InputVariableDescriptions = new VariableDescriptionCollection();
            this.InputVariableDescriptions.ConvertFromCoreModel(coreModelObject.InputVariableDescriptions);
            if (this.OutputVariableDescriptions == null)
                this.OutputVariableDescriptions = new VariableDescriptionCollection();
            this.OutputVariableDescriptions.ConvertFromCoreModel(coreModelObject.OutputVariableDescriptions);
        }
        #endregion
    }

    [CollectionDataContract(Name = "CustomProcessMCPToolCollection", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class  CustomProcessMCPToolCollection : BaseCollection <CustomProcessMCPTool, DalsaTix.Core.Model.Integration.MCP.CustomProcessMCPTool> {}
}
