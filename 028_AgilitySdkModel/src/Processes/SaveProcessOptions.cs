using System.Xml.Schema;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Text.RegularExpressions;

using Agility.Sdk.Model;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Variables;

using Agility.Sdk.Model;
using Agility.Common.Validation;
using Agility.Sdk.Model.Variables;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Processes
{
	/// <summary>
	/// Defines process details which is necessary while processing SaveProcess command.
	/// </summary>
	[DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SaveProcessOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.SaveProcessOptions>
    {            
        /// <summary>
        /// Gets or sets release
        /// </summary>
        [DataMember(
            Name = "Release",
            Order = 1,
            IsRequired = false)]
        public bool Release { get; set; }
        
        /// <summary>
        /// Gets or sets Whether to considering Save Warnings or not.
        /// </summary>
	[DataMember(
            Name = "IgnoreSaveWarnings",
            Order = 2,
            IsRequired = false)]
        public bool IgnoreSaveWarnings { get; set; }
        /// <summary>
        /// Gets or sets Whether to remove associated Capture Solution or not
        /// </summary>
	[DataMember(
            Name = "RemoveCaptureSolutionAssociation",
            Order = 3,
            IsRequired = false)]
        public bool RemoveCaptureSolutionAssociation { get; set; }

        /// <summary>
        /// Order values 1 to 5 fix the element order on the wire. Changing an Order or Name changes
        /// the serialized contract that the other side reads.
        /// </summary>
        [DataMember(
            Name = "IsCaptureSolutionPublish",
            Order = 4,
            IsRequired = false)]
        public bool IsCaptureSolutionPublish { get; set; }

        /// <summary>
        /// Gets or sets Whether to remove associated "Quick Workflow design" process.
        /// </summary>
	[DataMember(
            Name = "RemoveQuickWorkflowSolutionAssociation",
            Order = 5,
            IsRequired = false)]
        public bool RemoveQuickWorkflowSolutionAssociation { get; set; }

        /// <summary>
        /// The extension data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts SaveProcessOptions to a Core Model SaveProcessOptions object.
        /// </summary>
        /// <returns>Returns a Core Model SaveProcessOptions object.</returns>
        public DalsaTix.Core.Model.Processes.SaveProcessOptions ConvertToCoreModel()
        {
            // This is a plain copy of five flags. A new data member has to be added here and in
            // ConvertFromCoreModel, or it is lost in one direction.
            DalsaTix.Core.Model.Processes.SaveProcessOptions coreSaveProcessOptions = new DalsaTix.Core.Model.Processes.SaveProcessOptions();
            coreSaveProcessOptions.Release = this.Release;          
            coreSaveProcessOptions.IgnoreSaveWarnings = this.IgnoreSaveWarnings;
            coreSaveProcessOptions.RemoveCaptureSolutionAssociation = this.RemoveCaptureSolutionAssociation;
            coreSaveProcessOptions.IsCaptureSolutionPublish = this.IsCaptureSolutionPublish;
            coreSaveProcessOptions.RemoveQuickWorkflowSolutionAssociation = this.RemoveQuickWorkflowSolutionAssociation;

            return coreSaveProcessOptions;
        }    
        
        /// <summary>
        /// Every flag is overwritten, so nothing set earlier on this object survives. All five
        /// members are optional bools, so a flag absent from an incoming message deserializes as
        /// false.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.SaveProcessOptions coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            
            this.Release = coreModelObject.Release;           
            this.IgnoreSaveWarnings = coreModelObject.IgnoreSaveWarnings;
            this.RemoveCaptureSolutionAssociation = coreModelObject.RemoveCaptureSolutionAssociation;
            this.IsCaptureSolutionPublish = coreModelObject.IsCaptureSolutionPublish;
            this.RemoveQuickWorkflowSolutionAssociation = coreModelObject.RemoveQuickWorkflowSolutionAssociation;
          }
    }
}
