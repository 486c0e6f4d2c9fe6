/*
 * Maps the core job type enumeration to a serializable number-and-text pair and back; only the
 * number is used by the return conversion.
 */
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Jobs
{
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobType : BaseEnum, ICoreModelConvertible<DalsaTix.Core.Model.Enumerations.JobType>
    {
        public JobType()
        {

        }

        public ExtensionDataObject ExtensionData
        { get; set; }

        public DalsaTix.Core.Model.Enumerations.JobType ConvertToCoreModel()
        {
            return (DalsaTix.Core.Model.Enumerations.JobType)Value;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Enumerations.JobType coreModelObject)
        {
            // Both fields are overwritten, so a reused instance keeps nothing from its previous
            // value.
            Value = (short)coreModelObject;
            FormattedAsText = DalsaTix.Core.Model.EnumDescriptor.GetDescription(coreModelObject);
        }
    }
}
