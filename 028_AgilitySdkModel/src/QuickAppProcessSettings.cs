using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;


using Agility.Common;
using Agility.Common.Validation;

using Agility.Sdk.Model.Assets;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Processes;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.WorkQueueDefinitions;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Queries;

namespace
    Agility.Sdk.Model.QuickApps
{
    /// <summary>
    /// Switches for which kinds of process a quick app uses: quick workflow with RPA, and quick
    /// capture.
    /// </summary>
    [DataContract(
        Name = "QuickAppProcessSettings",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class QuickAppProcessSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.QuickApps.QuickAppProcessSettings>
    {
        /// <summary>
        /// Unset members deserialize as false, so an old client sending neither flag turns both
        /// features off.
        /// </summary>
        [DataMember(Name = (AgilityDataContractConstants.NameQuickWorkflowAndRpa), Order = 0, IsRequired = false)]
        public bool QuickWorkflowAndRpa { get; set; }

        [DataMember(Name = (AgilityDataContractConstants.NameQuickCapture), Order = 1, IsRequired = false)]
        public bool QuickCapture { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.QuickApps.QuickAppProcessSettings ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.QuickApps.QuickAppProcessSettings()
            {
                QuickWorkflowAndRpa = this.QuickWorkflowAndRpa,
                QuickCapture = this.QuickCapture
            };
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.QuickApps.QuickAppProcessSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.QuickWorkflowAndRpa = coreModelObject.QuickWorkflowAndRpa;
            this.QuickCapture = coreModelObject.QuickCapture;
        }
    }
}
