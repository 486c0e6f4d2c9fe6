/*
 * Represents the core ProcessType enumeration as a BaseEnum data contract, holding the number in
 * Value and converting in both directions by plain casts.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Common;

namespace Agility.Sdk.Model.Processes
{
    [DataContract(Name = "ProcessType", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessType : BaseEnum, ICoreModelConvertible<DalsaTix.Core.Model.Enumerations.ProcessType>
    {
        public ProcessType() { }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        public  DalsaTix.Core.Model.Enumerations.ProcessType ConvertToCoreModel()
        {
            return (DalsaTix.Core.Model.Enumerations.ProcessType)this.Value;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Enumerations.ProcessType coreModelObject)
        {
            this.Value = (short)coreModelObject;
            // Only this direction fills FormattedAsText, from the core enum's description;
            // ConvertToCoreModel reads Value alone, so the text never travels back.
            FormattedAsText = DalsaTix.Core.Model.EnumDescriptor.GetDescription(coreModelObject);
        }
        
    }
}
